/*
 * Redraws the label as the amount followed by "$", only when PP.Money changes; -1 forces the first
 * draw.
 */
using UnityEngine;

public class MoneyCtrl : MonoBehaviour
{
    public UILabel Label;

    private int lastMoney = -1;

    public void Update()
    {
        if (lastMoney != PP.Money)
        {
            lastMoney = PP.Money;
            Label.text = PP.Money + "$";
        }
    }
}
