/*
 * Receives calls from the Android side by method name. An attack request starts a battle directly.
 */
using UnityEngine;

/// <summary>
/// Unity与Android的交互
/// </summary>
public class UnityAndroidInfoExchanger : MonoBehaviour
{
    public UnityAndroidInfoExchanger() { }

    public void OnAndroidDoAttack()
    {
        BattleView.Instance.DoBattleDirectly();
    }

    public void OnAskUnityRunInForeground()
    {
    }
}
