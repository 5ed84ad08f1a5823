/*
 * A paged panel whose pages are the children of Window/Content, shown one at a time, with
 * left/right buttons and an "n/max" label. OwnStart must run before Show or any paging: it binds
 * the controls and sets page 1 and the page count. _presentPageNumber is 1-based while child
 * indices are 0-based, so paging shows child number-1. Show and Hide switch both alpha and raycast
 * blocking; the object stays active.
 */
using UnityEngine;
using UnityEngine.UI;

/*     多页格子面板
 *   本类提供TurnLeft、TurnRight（青石及祭品），
 *   Show、Close（Bag）三种功能
 */
public class PageGridView : MonoBehaviour
{
    private int _presentPageNumber;
    private int _maxPage;

    private Text _pageText;
    private Button _leftButton;
    private Button _rightButton;

    protected Transform _content;
    private GameObject _presentPage;
    private CanvasGroup _canvasGroup;

    public PageGridView() { }
    /// <summary>
    /// 开始时
    /// </summary>
    public virtual void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    /// <summary>
    /// 显示面板
    /// </summary>
    public virtual void Show()
    {
        UpdatePageText();
        UpdateButtonState();
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }

    //关闭面板
    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 绑定
    /// </summary>
    protected virtual void GetInstance()
    {
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        _content = window.Find("Content");
        // Starts at page 1 with child 0 as the current page. Turning a page deactivates only the
        // current page, so the other pages' starting active state comes from the scene.
        _presentPageNumber = 1;
        _maxPage = _content.childCount;
        _presentPage = _content.GetChild(0).gameObject;
        Transform pagination = window.Find("Pagination");
        _leftButton = pagination.Find("LeftBtn").GetComponent<Button>();
        _rightButton = pagination.Find("RightBtn").GetComponent<Button>();
        _pageText = pagination.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// 监听
    /// </summary>
    private void AddListener()
    {
        _leftButton.onClick.AddListener(TurnLeftPage);
        _rightButton.onClick.AddListener(TurnRightPage);
    }
    /// <summary>
    /// 显示指定页面
    /// </summary>
    /// <param name="index"></param>
    private void ShowTargetPage(int index)
    {
        _presentPage.SetActive(false);
        _presentPage = _content.GetChild(index).gameObject;
        _presentPage.SetActive(true);
    }
    

    /// <summary>
    /// 更新页数文本
    /// </summary>
    private void UpdatePageText()
    {
        _pageText.text = _presentPageNumber + "/" + _maxPage;
    }

    /// <summary>
    /// 更新按钮状态
    /// </summary>
    private void UpdateButtonState()
    {
        // Disabling the buttons at either end keeps the page number within 1.._maxPage. For
        // example, with 3 pages, page 3 leaves only the left button enabled.
        _leftButton.interactable = _presentPageNumber > 1;
        _rightButton.interactable = _presentPageNumber < _maxPage;
    }

    /// <summary>
    /// 左翻页
    /// </summary>
    private void TurnLeftPage()
    {
        _presentPageNumber--;
        // Example: turning from page 2 to page 1 shows child index 0.
        ShowTargetPage(_presentPageNumber-1);
        UpdateButtonState();
        UpdatePageText();
    }

    //右翻页
    private void TurnRightPage()
    {
        _presentPageNumber++;
        ShowTargetPage(_presentPageNumber-1);
        UpdateButtonState();
        UpdatePageText();
    }
}
