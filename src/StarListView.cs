/*
 * Shows the player's star count as child objects created from the "UI/Star" resource under the
 * "StarList" child. InitViewData adds one star per point of PlayerInfo.star. The
 * OnPlayerStarChanged handler adds only as many stars as the new count exceeds the current child
 * count.
 */
using UnityEngine;

public class StarListView : MonoBehaviour
{
    private Transform _grid;

    public void OwnStart()
    {
        GetInstance();
        AddListenter();
    }
    public void InitViewData(PlayerInfo playerInfo)
    {
        int number = playerInfo.star;
        for (int i = 0; i < number; i++)
        {
            AddOneStar();
        }
    }

    #region private
    private void GetInstance()
    {
        _grid = transform.Find("StarList");
    }
    private void AddListenter()
    {
        PlayerInfoManager.Instance.OnPlayerStarChanged += OnPlayerStarChanged;
    }
    private void AddOneStar()
    {
        GameManager.Instance.CreateOneItemToParent("UI/Star", _grid);
    }

    private void OnPlayerStarChanged(PlayerData playerData)
    {
        // The difference between the star count and the existing children; for example, 5 stars
        // with 3 children adds 2. Zero or a negative difference adds nothing.
        var dValue = playerData.GetPlayerInfo().star - _grid.childCount;
        for (int i = 0; i < dValue; i++)
        {
            AddOneStar();
        }
    }
    #endregion
}
