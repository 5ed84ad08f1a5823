/*
 * Drives one slot of the material bag grid. It shows or hides a material through the icon's
 * CanvasGroup alpha and remembers the shown material id. OwnStart must run before any other
 * method, because it caches the slot's child components and wires its Button. UpdateItem fills the
 * slot from a MaterialInfo, and ResetItem empties it and moves it to the end of the grid. A click
 * opens a detail view chosen from the stored id.
 */
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class BagMatItemView : MonoBehaviour
{
    //材料 Id
    private string           _id = string.Empty;

    //窗口组件
    private Image            _icon;
    private Image            _quality;
    private Text             _numberText;
    private CanvasGroup      _iconCanvasGroup;

    public void OwnStart()
    {
        // Children are found by name, so the prefab must have Icon with children Quality and
        // NumberText, and Icon must carry both an Image and a CanvasGroup.
        Transform iconContainer = transform.Find("Icon");
        _icon = iconContainer.GetComponent<Image>();
        _quality = iconContainer.Find("Quality").GetComponent<Image>();
        _iconCanvasGroup = iconContainer.GetComponent<CanvasGroup>();
        _numberText = iconContainer.Find("NumberText").GetComponent<Text>();

        Button button = transform.GetComponent<Button>();
        button.onClick.AddListener(() =>
        {
            OnButtonClicked();
        });
    }

    public void UpdateItem(MaterialInfo matInfo)
    {
        // The id is kept so that OnButtonClicked can choose a view without the material being
        // passed again.
        _id = matInfo.id;
        
        UpdateItemNumberText(matInfo);
        UpdateItemIcon(matInfo);
        
        // A filled slot is made visible through alpha only, and ResetItem sets it back to 0; the
        // GameObject stays active and keeps its place.
        _iconCanvasGroup.alpha = 1.0f;          //设置可视性为 true
    }

    public void UpdateItemNumberText(MaterialInfo matInfo)
    {
        _numberText.text = matInfo.number.ToString();
    }

    public void UpdateItemIcon(MaterialInfo matInfo)
    {
        // The config entry for the id supplies the atlas sprite name and the quality. The atlas is
        // requested from Resources on every call.
        ConfigMaterial configMaterial = ConfigDataManager.Instance.GetConfigMaterial(matInfo.id);

        _icon.sprite = Resources.Load<SpriteAtlas>("Atlas/IconAtlas").GetSprite(configMaterial.icon);
        _quality.color = BagMaterialManager.Instance.GetMaterialColor(configMaterial.quality);
    }

    public void ResetItem()
    {
        // Detaching and then reattaching to Grid makes this slot Grid's last child, so emptied
        // slots gather behind filled ones. BagMaterialView.OnGetMaterialWhenNone relies on this
        // when it takes child Count-1 as the first free slot.
        transform.SetParent(null);
        transform.SetParent(BagMaterialView.Instance.Grid);         //设置父级位置信息
        _id = string.Empty;

        _iconCanvasGroup.alpha = 0f;
    }

    private void OnButtonClicked()
    {
        // An empty id marks a blank slot, so clicks on blank slots do nothing.
        if (_id != string.Empty)
        {
            //当且仅当 材料Id == 1.2.3.5.6.8.9.10.11.12.13.14.15.16 的某一项时 查看技能材料
            switch (_id)
            {
                #region Check SkillMaterial
                // These ids open SkillMaterialView with freshly loaded player data and the clicked
                // id.
                case "1":
                case "2":
                case "3":
                case "5":
                case "6":
                case "8":
                case "9":
                case "10":
                case "11":
                case "12":
                case "13":
                case "14":
                case "15":
                case "16":
                    {
                        //查看技能材料藏书界面 SkillMaterialView
                        SkillMaterialView.Instance.Show(DataManager.Instance.LoadJonData(), _id);
                        break;
                    }
                #endregion

                #region Check TalentMaterial
                // This group opens TalentMaterialView in the same way.
                case "62":
                case "61":
                case "64":
                case "63":
                case "65":
                case "66":
                case "67":
                case "68":
                    {
                        //查看天赋材料藏书界面 TalentMaterialView
                        TalentMaterialView.Instance.Show(DataManager.Instance.LoadJonData(), _id);
                        break;
                    }
                #endregion

                // Any other id shows a plain option window with the configured name and
                // introduction and no callback.
                default:
                    // The id must exist in the material config, because configMaterial is used
                    // without a null check.
                    ConfigMaterial configMaterial = ConfigDataManager.Instance.GetConfigMaterial(_id);
                    GameManager.Instance.ShowOptionWindow(configMaterial.name, configMaterial.introduction,MainSceneUIRoot.Instance.transform,null);
                    break;
            }
        }
    }

}
