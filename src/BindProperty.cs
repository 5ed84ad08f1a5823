using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 绑定Int属性
/// </summary>
public class BindProperty : MonoBehaviour
{
    /// <summary>
    /// 绑定的Int值
    /// </summary>
    public int intProperty;
}
