/*
 * A paid item not yet owned is bought if PP.Money covers its price; otherwise the click does
 * nothing. Owned, free or just-bought items are then passed to SwipeWeapon.SetBullet, and the shop
 * is hidden.
 */
using UnityEngine;

public class ShopItemCtrl : MonoBehaviour
{
    public UISprite Icon;
    public ShopItem Item;
    public UILabel Price;

    public void OnClick()
    {
        if (Item.Price != 0 && !PP.IsPurchased(Item))
        {
            if (PP.Money >= Item.Price)
            {
                PP.Money -= Item.Price;
                PP.Purchase(Item);
                Price.gameObject.SetActive(false);
            } else
                return;
        }
        SwipeWeapon.SetBullet(Item.Prefab, Item);
        ShopCtrl.ShopActive.Hide();
    }

}
