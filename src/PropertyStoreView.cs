/*
 * Store page that extends PageGridView, publishing itself as Instance and initializing every
 * PropertyGiftItemView under _content.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropertyStoreView : PageGridView
{
    private static PropertyStoreView _propertyStoreView;
    public static PropertyStoreView Instance
    {
        get { return _propertyStoreView; }
    }


    public override void OwnStart()
    {
        base.OwnStart();
        // Passing true includes inactive children, so hidden gift items are initialized too.
        PropertyGiftItemView[] propertyGiftItemViews = _content.GetComponentsInChildren<PropertyGiftItemView>(true);
        for (int i = 0; i < propertyGiftItemViews.Length; i++)
        {
            propertyGiftItemViews[i].OwnStart();
        }
    }
    protected override void GetInstance()
    {
        _propertyStoreView = this;
        base.GetInstance();
    }
}
