/*
 * At Start, adds one ItemPrefab child per item of ShopContainer pages 1 to 4 to the matching grid,
 * sets its icon and price, then asks each grid to reposition. The price label is hidden for free
 * or already purchased items. The static ShopActive holds this object's ShopTweenActive, which
 * ShopItemCtrl uses to hide the shop. ShopContainer.Instance must already be registered by its
 * Awake.
 */
using UnityEngine;

public class ShopCtrl : MonoBehaviour
{
    public static ShopTweenActive ShopActive;

    public GameObject ItemPrefab;

    public UIGrid Grid1;
    public UIGrid Grid2;
    public UIGrid Grid3;
    public UIGrid Grid4;
    public UIGrid Grid5;
    public GameObject ComingSoon;

    public void Start()
    {
        ShopActive = GetComponent<ShopTweenActive>();
        AddItems(Grid1, ShopContainer.Instance.Page1);
        AddItems(Grid2, ShopContainer.Instance.Page2);
        AddItems(Grid3, ShopContainer.Instance.Page3);
        AddItems(Grid4, ShopContainer.Instance.Page4);
    }

    private void AddItems(UIGrid grid, ShopItem[] items)
    {
        for (int i = 0; i < items.Length; i++)
        {
            AddItem(grid.gameObject, items[i]);
        }
        grid.repositionNow = true;
    }

    private void AddItem(GameObject grid, ShopItem item)
    {
        var obj = NGUITools.AddChild(grid, ItemPrefab);
        var ctrl = obj.GetComponent<ShopItemCtrl>();
        ctrl.Item = item;
        ctrl.Icon.spriteName = item.Icon;
        ctrl.Price.text = item.Price + "$";
        ctrl.Price.gameObject.SetActive(!(PP.IsPurchased(item) || item.Price == 0));
    }
}
