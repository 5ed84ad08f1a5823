/*
 * A clickable skill slot. OwnStart must run first: it finds the Icon, Lock and LevelText children
 * and hooks the button. After that, the UpdateSkillItem overloads fill or refresh the slot and
 * RemoveSkill empties it. Visibility is switched through CanvasGroup alpha, not by deactivating
 * objects. _id doubles as the occupied marker, so empty means no skill. Subclasses override
 * AddListener or OnSkillClicked to react to clicks.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
/*    基础技能面板
 * 
 *    描述：
 *    由部件INSTANCE、面板INSTANCE加ADDLISTENER组成
 *    提供UPDATE、REMOVE方法供技能面板使用
 */
public class BaseSkillItem : MonoBehaviour
{
    private Text _levelText;
    protected Image _icon;
    private CanvasGroup _iconCanvasGroup;
    private CanvasGroup _lockCanvasGroup;
    protected string _id = string.Empty;

    public string Id { get { return _id; } }

    public int _requireStar;

    /// <summary>
    /// 开始时
    /// </summary>
    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    private void GetInstance()
    {
        Transform icon = transform.Find("Icon");
        _icon = icon.GetComponent<Image>();
        _iconCanvasGroup = icon.GetComponent<CanvasGroup>();
        _lockCanvasGroup = transform.Find("Lock").GetComponent<CanvasGroup>();
        _levelText = icon.Find("LevelText").GetComponent<Text>();
    }
    protected virtual void AddListener()
    {
        transform.GetComponent<Button>().onClick.AddListener(() => 
        {
            OnSkillClicked();
        });
    }

    public virtual void UpdateSkillItem(ConfigMaterial configMaterial, int level, int add)
    {
        _id = configMaterial.id;
        // Loads the atlas through Resources on every call, then picks the sprite named by the
        // config's icon field.
        _icon.sprite = Resources.Load<SpriteAtlas>("Atlas/IconAtlas").GetSprite(configMaterial.icon);
        _levelText.text = OperationTextCreateManager.Instance.CreateSkillTalentLevelText(level, add);
        _iconCanvasGroup.alpha = 1;
    }

    /// <summary>
    /// Refreshes only the level text and keeps the current icon and _id, for when the same skill's
    /// level or bonus changes.
    /// </summary>
    public void UpdateSkillItem(int level, int add)
    {
        _levelText.text = OperationTextCreateManager.Instance.CreateSkillTalentLevelText(level, add);
    }
    /// <summary>
    /// 删除技能
    /// </summary>
    public void RemoveSkill()
    {
        // Clearing _id is what marks the slot as empty. Only the icon group is hidden, so the lock
        // overlay is left as it was.
        _id = string.Empty;
        _iconCanvasGroup.alpha = 0;
    }

    /// <summary>
    /// 解除锁定，启用该技能栏
    /// </summary>
    public void UnLockItemData()
    {
        _lockCanvasGroup.alpha = 0;
    }

    /// <summary>
    /// 锁定
    /// </summary>
    protected void LockItem()
    {
        _lockCanvasGroup.alpha = 1;
        _iconCanvasGroup.alpha = 0;
    }

    protected virtual void OnSkillClicked()
    {
    }
}
