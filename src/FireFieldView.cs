/*
 * Shows the fire-field panel and handles its two paid actions: entering the fire-field level for
 * experience, or a mop-up that spends experience and diamonds, grants 120 fire and then opens the
 * rebirth panel. OwnStart must run first, because it publishes Instance and looks up the buttons
 * that AddListener wires. Each handler loads player data, checks costs, changes the data through
 * the managers, saves it, then hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireFieldView : MonoBehaviour
{
    private static FireFieldView _fireFieldView;
    public static FireFieldView Instance
    {
        get { return _fireFieldView; }
    }


    private Button _getInButton;
    private Button _mopUpButton;

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void GetInstance()
    {
        // Instance stays null until OwnStart runs, and other views such as RebirthView reach this
        // panel only through it.
        _fireFieldView = this;

        var content                 = transform.Find("Window/Content");
        _getInButton                = content.Find("GetInButton").GetComponent<Button>();
        _mopUpButton                = content.Find("MopUpButton").GetComponent<Button>();
    }

    private void AddListener()
    {
        _getInButton.onClick.AddListener(OnGetInButtonClicked);
        _mopUpButton.onClick.AddListener(OnMopUpButtonClicked);
        // Clicking the Mask backdrop closes the panel, the same as Hide.
        transform.Find("Mask").GetComponent<Button>().onClick.AddListener(Hide);
    }

    private void OnGetInButtonClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();

        var costExp = LevelManager.Instance.GetFireFieldExpCost();
        var playerExp = playerData.GetPlayerInfo().present_exp;
        // Equal experience is enough: with 300 exp and a cost of 300, entry goes ahead and leaves
        // 0.
        if(playerExp >= costExp)
        {
            var currentLevel = playerData.GetBattleInfo().GetLevelData();
            // Nothing is spent when the saved level is already fire-field level 1; the player gets
            // a notice and stays put.
            if(currentLevel.level_id == 1 && currentLevel.type == Assets.Scripts.Constants.LevelType.FireField)
            {
                GameManager.Instance.ShowOptionWindow("提示", "你已经在该地图中了", MainSceneUIRoot.Instance.transform, null);
                return;
            }

            PlayerInfoManager.Instance.ChangePlayerExp(playerData, -costExp);
            LevelManager.Instance.ChangeToFireFieldLevel(playerData);

            // Saved only after both the experience cost and the level change are applied, so a
            // failed check leaves stored data untouched.
            DataManager.Instance.SaveJsonData(playerData);

            Hide();
            BottomView.Instance.ChangeToBattleView();
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "经验不足", MainSceneUIRoot.Instance.transform, null);
        }

    }

    private void OnMopUpButtonClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var costExp = LevelManager.Instance.GetFireFieldExpCost();
        var costDiamond = LevelManager.Instance.GetFireFieldDiamondCost();
        if(playerData.GetPlayerInfo().present_exp >= costExp && playerData.GetPlayerInfo().diamond >= costDiamond)
        {
            PlayerInfoManager.Instance.ChangePlayerExp(playerData, -costExp);
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -costDiamond);
            PlayerInfoManager.Instance.ChangePlayerFire(playerData, 120);

            DataManager.Instance.SaveJsonData(playerData);

            Hide();
            RebirthView.Instance.Show();
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "经验或钻石不足", MainSceneUIRoot.Instance.transform, null);
        }
    }
}
