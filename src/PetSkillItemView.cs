/*
 * Shows one pet skill slot, greying its icon until the pet's star count reaches the slot's
 * required star. On click it opens the removal window for a filled slot or a help message for an
 * empty one.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class PetSkillItemView : BaseSkillItem
{

    public void InitViewData(string id, int level, int star)
    {
        UnLockItemData();
        // An empty id leaves the slot as cleared by UnLockItemData and skips the material lookup,
        // but the active state is still applied.
        if (id != string.Empty)
        {
            UpdateSkillItem(ConfigDataManager.Instance.GetConfigMaterial(id), level,0);
        }
        UpdateActiveState(star);
    }

    public void UpdateActiveState(int star)
    {
        if (star >= _requireStar)
        {
            ActiveSkill();
        }
        else
        {
            DeactiveSkill();
        }
    }

    private void DeactiveSkill()
    {
        _icon.color = Color.grey;
    }

    private void ActiveSkill()
    {
        _icon.color = Color.white;
    }

    protected override void OnSkillClicked()
    {
        base.OnSkillClicked();
        if (_id != string.Empty)
        {
            SkillRemoveView.Instance.Show(_id, SkillRemoveType.Pet);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "可以通过特定道具获得技能\n\n所有宠物通用技能栏，高星级宠物能激活更多技能。", MainSceneUIRoot.Instance.transform);
        }
        
    }
}
