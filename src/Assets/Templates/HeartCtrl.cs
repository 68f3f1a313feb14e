/*
 * Shows PP.Health as a number and PP.Heart as sprites, redrawing only when a value differs from
 * the last one drawn; the -1 starting values force a first draw. Hearts with an index below
 * PP.Heart use health01 and the rest health02. For example, with Heart 2 the first two sprites are
 * full. With no hearts and at least 100 money the buy window opens, and it closes once a heart is
 * back.
 */
using UnityEngine;

public class HeartCtrl : MonoBehaviour
{
    public GameObject BuyHeartWindow;
    public UILabel Health;
    public UISprite[] Hearts;

    private int lastHp = -1;
    private int lastLive = -1;

    public void Start()
    {
        Health.text = "100";
        Hearts[0].spriteName = "health01";
        Hearts[1].spriteName = "health01";
        Hearts[2].spriteName = "health01";
        Hearts[3].spriteName = "health02";
    }

    public void Update()
    {
        if (PP.Health < 0)
            PP.Health = 0;

        if (lastLive != PP.Heart)
        {
            lastLive = PP.Heart;
            for (int i = 0; i < Hearts.Length; i++)
            {
                Hearts[i].spriteName = i < lastLive  ? "health01" : "health02";
            }
            if (BuyHeartWindow.activeSelf && PP.Heart > 0)
                BuyHeartWindow.SetActive(false);
            if (PP.Heart == 0 && PP.Money >= 100 && !BuyHeartWindow.activeSelf)
            {
                BuyHeartWindow.SetActive(true);
            }
        }

        if (lastHp != PP.Health)
        {
            lastHp = PP.Health;
            Health.text = lastHp.ToString();
        }
    }

    /// <summary>
    /// With no hearts, sets four hearts, 100 health and 100000 money, and sets PP.CryTime one
    /// second ahead, which CharacterCtrl.Update treats as a cry ending then. Otherwise sets one
    /// heart and 1 health.
    /// </summary>
    public void OnClick()
    {
        if (PP.Heart == 0)
        {
            PP.Heart = 4;
            PP.CryTime = Time.time + 1;
            PP.Health = 100;
            PP.Money = 100000;
        }
        else
        {
            PP.Heart = 1;
            PP.Health = 1;
        }
    }

    /// <summary>
    /// Costs 100 money; with less, it only closes the window. Health 0 with CryTime 0 makes the
    /// next CharacterCtrl.Update consume a heart (5 to 4) and start a 5 s cry, after which health
    /// is 100.
    /// </summary>
    public void ResetHeart()
    {
        if (PP.Money < 100)
        {
            BuyHeartWindow.SetActive(false);
            return;
        }
        PP.Money -= 100;
        PP.Heart = 5;
        PP.CryTime = 0;
        PP.Health = 0;
    }

}
