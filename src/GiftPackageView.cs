/*
 * Redeems a typed code for a gift package and shows the player's key in the window header.
 * OwnStart must run before anything else: it stores the singleton, caches child components, wires
 * the exchange button and subscribes to GiftPackageManager.OnCDKeyChanged. A click picks one of
 * three redemption paths by code length. Each path applies rewards into a StringBuilder through
 * GiftPackageManager, saves the reloaded PlayerData and shows the built text.
 */
using Assets.Scripts.Constants;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GiftPackageView : MonoBehaviour
{
    /// <summary>
    /// Alpha and blocksRaycasts are set together, so a hidden window neither shows nor takes
    /// clicks.
    /// </summary>
    private CanvasGroup _canvasGroup;

    private Text _CDKeyText;
    private InputField _inputField;

    #region 单例
    private static GiftPackageView _giftPackageView;

    /// <summary>
    /// Null until OwnStart runs; another OwnStart call would overwrite it with the newer caller.
    /// </summary>
    public static GiftPackageView Instance
    {
        get
        {
            return _giftPackageView;
        }
    }
    #endregion

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    public void InitViewData(PlayerData playerData)
    {
        UpdateCDkeyText(playerData.CDKey);
    }

    public void Show()
    {
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _giftPackageView = this;

        _canvasGroup = transform.GetComponent<CanvasGroup>();

        // A renamed child makes Find return null, so the following Find or GetComponent call
        // throws.
        Transform window = transform.Find("Window");
        Transform content = window.Find("Content");
        _inputField = content.Find("CDKeyInput").GetComponent<InputField>();
        _CDKeyText = window.Find("WindowText").GetComponent<Text>();
        content.Find("Button").GetComponent<Button>().onClick.AddListener(OnExchangeButtongClicked);
    }

    private void AddListener()
    {
        GiftPackageManager.Instance.OnCDKeyChanged += UpdateCDkeyText;
    }

    private void UpdateCDkeyText(string cdKey)
    {
        _CDKeyText.text = "赞助编号：" + cdKey + "\n入群福利更多：<color=#9F79EE>123456789</color>";
    }

    private void OnExchangeButtongClicked()
    {
        string idKey = _inputField.text;
        // Only the exact empty string returns silently; whitespace-only input still reaches the
        // length switch.
        if (idKey == string.Empty)
        {
            return;
        }
        // Length alone picks the kind: 4 characters for update, 6 for normal, 10 for VIP. For
        // example, a 5-character code shows the invalid-code message without any config lookup.
        switch (idKey.Length)
        {
            case 4:
                ReceiveUpdateGiftPackage(idKey);
                break;
            case 6:
                ReceiveNormalGiftPackage(idKey);
                break;
            case 10:
                ReceiveVipGiftPackage(idKey);
                break;
            default:
                GameManager.Instance.ShowOptionWindow("提示", "输入的兑换码无效", MainSceneUIRoot.Instance.transform);
                break;
        }
    }

    private void ReceiveUpdateGiftPackage(string key)
    {
        ConfigGiftPackage pack = ConfigDataManager.Instance.GetConfigGiftPackage(key);
        if (pack != null)
        {
            PlayerData data = DataManager.Instance.LoadJonData();
            // The update package uses one received flag, not a per-key record, so after any
            // 4-character code is claimed every other 4-character code is refused.
            if (data.GetReceiveGiftInfo().update)
            {
                GameManager.Instance.ShowOptionWindow("提示", "您已经领取过该礼包", MainSceneUIRoot.Instance.transform);
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                // Rewards and the received flag are both written to the same loaded object before
                // a single save persists them together.
                GiftPackageManager.Instance.ReceiveOneNormalGiftPackage(data, pack, builder);
                GiftPackageManager.Instance.UpdateReceiveUpdateGiftData(data);
                DataManager.Instance.SaveJsonData(data);
                GameManager.Instance.ShowOptionWindow("领取成功",builder.ToString(), MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "输入的兑换码无效", MainSceneUIRoot.Instance.transform);
        }
    }

    private void ReceiveNormalGiftPackage(string key)
    {
        ConfigGiftPackage pack = ConfigDataManager.Instance.GetConfigGiftPackage(key);
        if (pack != null)
        {
            PlayerData data = DataManager.Instance.LoadJonData();
            // Normal packages are recorded per key, so each distinct 6-character code can be
            // claimed once.
            if (GiftPackageManager.Instance.CheckIsGiftHasReceived(data, key))
            {
                GameManager.Instance.ShowOptionWindow("提示", "您已经领取过该礼包", MainSceneUIRoot.Instance.transform);
            }
            else
            {
                StringBuilder builder = new StringBuilder();
                GiftPackageManager.Instance.ReceiveOneNormalGiftPackage(data, pack, builder);
                GiftPackageManager.Instance.UpdateReceiveGiftData(data, key);
                DataManager.Instance.SaveJsonData(data);
                GameManager.Instance.ShowOptionWindow("领取成功", builder.ToString(), MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "输入的兑换码无效", MainSceneUIRoot.Instance.transform);
        }
    }

    private void ReceiveVipGiftPackage(string key)
    {
        // Data is loaded before the lookup because GetConfigVipPackage takes it as well as the
        // key; no separate already-received check is made on this path.
        PlayerData data = DataManager.Instance.LoadJonData();
        ConfigGiftPackage pack = ConfigDataManager.Instance.GetConfigVipPackage(data, key);
        if (pack != null)
        {
            StringBuilder builder = new StringBuilder();
            GiftPackageManager.Instance.ReceiveOneVipGiftPackage(data, pack, builder);
            DataManager.Instance.SaveJsonData(data);
            GameManager.Instance.ShowOptionWindow("领取成功", builder.ToString(), MainSceneUIRoot.Instance.transform);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "输入的兑换码无效", MainSceneUIRoot.Instance.transform);
        }
    }
}
