/*
 * Caches player progress in static fields backed by PlayerPrefs. Each int property reads its key
 * on first access, and every set writes and saves the value at once. Shop purchases are stored as
 * flags keyed by the item prefab's name.
 */
using UnityEngine;

public class PP
{
    public static float CryTime;
    public static float BonusTime;

    /// <summary>
    /// -1 means not yet loaded, so a stored value of -1 is re-read from PlayerPrefs on every get.
    /// </summary>
    static int _health = -1;
    static int _heart = -1;
    static int _money = -1;
    public static int BonusMoney = 1;

    public static int Health
    {
        get
        {
            if (_health == -1)
                _health = PlayerPrefs.GetInt("Health", 100);
            return _health;
        }
        set
        {
            _health = value;
            PlayerPrefs.SetInt("Health", value);
            PlayerPrefs.Save();
        }
    }
    public static int Heart
    {
        get
        {
            if (_heart == -1)
                _heart = PlayerPrefs.GetInt("Heart", 4);
            return _heart;
        }
        set
        {
            // Caps hearts at 4: setting 6 stores 4, while lower values pass through unchanged.
            _heart = Mathf.Min(value, 4);
            PlayerPrefs.SetInt("Heart", _heart);
            PlayerPrefs.Save();
        }
    }
    public static int Money
    {
        get
        {
            if (_money == -1)
                _money = PlayerPrefs.GetInt("money", 100);
            return _money;
        }
        set
        {
            _money = value;
            PlayerPrefs.SetInt("money", value);
            PlayerPrefs.Save();
        }
    }

    public static bool IsPurchased(ShopItem item)
    {
        // Items whose prefabs share a name share one purchase flag.
        return PlayerPrefs.GetInt("shop_" + item.Prefab.name, 0) == 1;
    }

    public static void Purchase(ShopItem item)
    {
        PlayerPrefs.SetInt("shop_" + item.Prefab.name, 1);
        PlayerPrefs.Save();
    }
}
