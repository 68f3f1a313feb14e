/*
 * Serializable data for one shop entry: price, prefab, icon sprite name, damage and money.
 */
using UnityEngine;

[System.Serializable]
public class ShopItem
{
    public int Price;
    public GameObject Prefab;
    public string Icon;

    public int Damage;
    public int Money;
}
