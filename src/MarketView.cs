/*
 * Market page built on PageGridView. After the base setup, OwnStart starts every
 * MarketGiftItemView under _content, including inactive ones, and exposes the page through a
 * static Instance.
 */
using UnityEngine;

public class MarketView : PageGridView
{
    private static MarketView _marketView;
    public static MarketView Instance
    {
        get
        {
            return _marketView;
        }
    }

    public override void OwnStart()
    {
        base.OwnStart();

        var itemViews = _content.GetComponentsInChildren<MarketGiftItemView>(true);
        for (int i = 0; i < itemViews.Length; i++)
        {
            itemViews[i].OwnStart();
        }
    }

    protected override void GetInstance()
    {
        // The static is assigned before the base GetInstance runs.
        _marketView = this;
        base.GetInstance();
    }
}
