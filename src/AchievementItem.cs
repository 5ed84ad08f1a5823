/*
 * Displays one achievement entry. The case chosen in UpdateAchievement depends on this item's own
 * _type, and OwnStart must run first to cache the Text label.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour
{
    /// <summary>
    /// Public, so each item is set in the inspector; every item receives the same data and this
    /// value picks the case that applies.
    /// </summary>
    public AchieveMentType _type;

    private Text _achievementContent;

    public void OwnStart()
    {
        _achievementContent = transform.Find("Text").GetComponent<Text>();
    }
    public void UpdateAchievement(AchievementData achievement)
    {
        switch (_type)
        {
            case AchieveMentType.PlayerLevel:
                break;
            case AchieveMentType.AllProperty:
                break;
            case AchieveMentType.Power:
                break;
            case AchieveMentType.Agile:
                break;
            case AchieveMentType.Magic:
                break;
        }
    }
    public void OnItemClicked()
    {
    }
}
