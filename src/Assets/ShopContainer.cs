/*
 * Singleton, registered in Awake, holding the shop items in five pages. CharacterCtrl.OnThrow
 * reads Page1 and ShopCtrl builds grids from pages 1 to 4. The ResetShopData context-menu command
 * writes 0 under each item's "shop_" plus prefab-name key in PlayerPrefs, then saves.
 */
using UnityEngine;

public class ShopContainer : MonoBehaviour
{
    public static ShopContainer Instance;
    public ShopItem[] Page1;
    public ShopItem[] Page2;
    public ShopItem[] Page3;
    public ShopItem[] Page4;
    public ShopItem[] Page5;

    public void Awake()
    {
        Instance = this;
    }

    [ContextMenu("Reset shop data")]
    public void ResetShopData()
    {
        foreach (var shop in Page1)
        {
            PlayerPrefs.SetInt("shop_"+shop.Prefab.name, 0);
        }
        foreach (var shop in Page2)
        {
            PlayerPrefs.SetInt("shop_" + shop.Prefab.name, 0);
        }
        foreach (var shop in Page3)
        {
            PlayerPrefs.SetInt("shop_" + shop.Prefab.name, 0);
        }
        foreach (var shop in Page4)
        {
            PlayerPrefs.SetInt("shop_" + shop.Prefab.name, 0);
        }
        foreach (var shop in Page5)
        {
            PlayerPrefs.SetInt("shop_" + shop.Prefab.name, 0);
        }
        PlayerPrefs.Save();
    }
}
