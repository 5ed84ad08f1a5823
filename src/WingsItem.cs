/*
 * Controls one wing-stat row, whose stat is chosen by _type. UpdateView turns the stored upgrade
 * level of that stat into a bonus through WingsManager and writes it to _value. OnAddButtonClicked
 * previews the next level's bonus and feather cost in an option window and passes the matching
 * upgrade handler as its callback. Each handler reloads the saved data, checks feathers against
 * the cost of the next level, then deducts feathers, raises the level, recalculates the cooked
 * properties, saves and refreshes this row. If the player lacks feathers, it shows a message
 * instead.
 */
using UnityEngine.UI;
using UnityEngine;
using Assets.Scripts.Constants;

public class WingsItem : MonoBehaviour {
    /// <summary>
    /// Chosen in the inspector, and it decides which WingsData field the row reads and upgrades.
    /// </summary>
    public WingsItemType _type;
    /// <summary>
    /// The label that receives the formatted bonus.
    /// </summary>
    public Text _value;

    public void UpdateView(WingsData wings) {
        // Stays 0 if _type matches no case, in which case the text is left unchanged.
        int add = 0;
        switch (_type) {
            case WingsItemType.Attack:
                // Attack, armor, hp and shield bonuses are shown as whole numbers, for example 120
                // gives "+120".
                add = WingsManager.Instance.GetWingsAttack(wings.attack);
                _value.text = "+" + add;
                break;
            case WingsItemType.Armor:
                add = WingsManager.Instance.GetWingsArmor(wings.armor);
                _value.text = "+" + add;
                break;
            case WingsItemType.Hp:
                add = WingsManager.Instance.GetWingsHp(wings.hp);
                _value.text = "+" + add;
                break;
            case WingsItemType.Shield:
                add = WingsManager.Instance.GetWingsShield(wings.shield);
                _value.text = "+" + add;
                break;
            case WingsItemType.Hit:
                // Hit, avoid and critical share one curve. Their bonus is in tenths of a percent,
                // for example 25 gives "+2.5%".
                add = WingsManager.Instance.GetWingsHitAvoidCritical(wings.hit);
                _value.text = "+" + (add / 10f).ToString("0.0") + "%";
                break;
            case WingsItemType.Avoid:
                add = WingsManager.Instance.GetWingsHitAvoidCritical(wings.avoid);
                _value.text = "+" + (add / 10f).ToString("0.0") + "%";
                break;
            case WingsItemType.Critical:
                add = WingsManager.Instance.GetWingsHitAvoidCritical(wings.critical);
                _value.text = "+" + (add / 10f).ToString("0.0") + "%";
                break;
        }
    }

    #region button click
    public void OnAddButtonClicked() {
        // Works from a fresh load of the saved data, so the preview reflects the stored levels.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int add = 0;
        int feather = 0;
        string content = null;
        switch (_type) {
            case WingsItemType.Attack:
                // Both the bonus and the cost are taken at the current level + 1, that is, the
                // level the upgrade would reach.
                add = WingsManager.Instance.GetWingsAttack(wings.attack + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.attack + 1);
                // Builds a rich-text line: the cost in one colour, followed by the feather unit,
                // then the resulting bonus in another.
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + add + "</color>";
                // OnAttackUp is passed as the callback. This method changes nothing itself.
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnAttackUp);
                break;
            case WingsItemType.Armor:
                add = WingsManager.Instance.GetWingsArmor(wings.armor + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.armor + 1);
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + add + "</color>";
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnArmorUp);
                break;
            case WingsItemType.Hp:
                add = WingsManager.Instance.GetWingsHp(wings.hp + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.hp + 1);
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + add + "</color>";
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnHpUp);
                break;
            case WingsItemType.Shield:
                add = WingsManager.Instance.GetWingsShield(wings.shield + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.shield + 1);
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + add + "</color>";
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnShieldUp);
                break;
            case WingsItemType.Hit:
                add = WingsManager.Instance.GetWingsHitAvoidCritical(wings.hit + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.hit + 1);
                // Uses the same tenths-of-percent formatting as UpdateView, placed inside the
                // colour tag.
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + (add / 10f).ToString("0.0") + "%</color>";
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnHitUp);
                break;
            case WingsItemType.Avoid:
                add = WingsManager.Instance.GetWingsHitAvoidCritical(wings.avoid + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.avoid + 1);
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + (add / 10f).ToString("0.0") + "%</color>";
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnAvoidUp);
                break;
            case WingsItemType.Critical:
                add = WingsManager.Instance.GetWingsHitAvoidCritical(wings.critical + 1);
                feather = WingsManager.Instance.GetFeatherCost(wings.critical + 1);
                content = "花费<color=#FF50FF>" + feather + "翎</color>提升到<color=#999900>+" + (add / 10f).ToString("0.0") + "%</color>";
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, OnCriticalUp);
                break;
        }
    }

    private void OnAttackUp() {
        // Loads the data again instead of reusing the preview's values, so the cost and check use
        // the state at confirmation time.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.attack + 1);
        // Feathers equal to the cost are enough. For example, 10 feathers against a cost of 10
        // leaves 0.
        if (playerData.GetPlayerInfo().feather >= feather) {
            // Deduct, raise the level, recalculate, save, then refresh. All steps work on the same
            // playerData, so the save sees the raised level and the recalculation.
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            wings.attack = wings.attack + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            // Refreshes only this row's value.
            UpdateView(wings);
        } else {
            // On shortage nothing is deducted, raised or saved.
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    private void OnArmorUp() {
        // Same flow as OnAttackUp, but applied to the armor level.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.armor + 1);
        if (playerData.GetPlayerInfo().feather >= feather) {
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            // Raised only after the feathers are deducted.
            wings.armor = wings.armor + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(wings);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    private void OnHpUp() {
        // Same flow, applied to the hp level.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.hp + 1);
        if (playerData.GetPlayerInfo().feather >= feather) {
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            wings.hp = wings.hp + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(wings);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    private void OnShieldUp() {
        // Same flow, applied to the shield level.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.shield + 1);
        if (playerData.GetPlayerInfo().feather >= feather) {
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            wings.shield = wings.shield + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(wings);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    private void OnHitUp() {
        // Same flow for hit. The refreshed text uses the percent format.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.hit + 1);
        if (playerData.GetPlayerInfo().feather >= feather) {
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            wings.hit = wings.hit + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(wings);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    private void OnAvoidUp() {
        // Same flow for avoid, with its cost taken at avoid + 1.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.avoid + 1);
        if (playerData.GetPlayerInfo().feather >= feather) {
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            wings.avoid = wings.avoid + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(wings);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    private void OnCriticalUp() {
        // Same flow for critical, with its cost taken at critical + 1.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        WingsData wings = playerData.GetWingsData();
        int feather = WingsManager.Instance.GetFeatherCost(wings.critical + 1);
        if (playerData.GetPlayerInfo().feather >= feather) {
            PlayerInfoManager.Instance.ChangePlayerFeather(playerData, -feather);
            // The recalculation, save and view refresh that follow use this new level.
            wings.critical = wings.critical + 1;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(wings);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
        }
    }
    #endregion
}
