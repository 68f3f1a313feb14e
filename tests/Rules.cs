/*
 * Drives the game through a test host: each test sets player or scene state, advances simulated
 * time with Play("wait ..."), and asserts the results. Some tests also tap screen coordinates, and
 * one restarts the host to check what persists.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The rules and branches that the game rests on.
public class Rules : GameTest
{
    [Fact]
    public void TheLastHeartCries50SecondsAndBuyingOneNeeds100()
    {
        PP.Heart = 1;
        PP.Health = 0;
        Play("wait 0.1");
        Assert.Equal(0, PP.Heart);
        // Dropping to zero hearts starts a 50-second timer and opens the buy-heart window.
        Assert.Equal("0:50", S.TimerLabel.text);
        Assert.True(S.Hearts.BuyHeartWindow.activeSelf);
        PP.Money = 50;
        // With 50 money this tap closes the window without buying, so money stays 50 and hearts
        // stay 0.
        Tap(480, 320);
        Assert.False(S.Hearts.BuyHeartWindow.activeSelf);
        Assert.Equal((50, 0), (PP.Money, PP.Heart));
        // 0.1 + 49 seconds is still inside the 50-second timer, so crying continues; one more
        // second passes it, and a heart and full health return.
        Play("wait 49");
        Assert.True(S.Character.Cry);
        Play("wait 1");
        Assert.Equal((1, 100), (PP.Heart, PP.Health));
        Assert.False(S.Character.Cry);
    }

    [Fact]
    public void NoPickupWhileHoldingOrCrouching()
    {
        // Runs once standing with ammo and once crouching without, so both blocking cases are
        // covered.
        foreach (var crouch in new[] { false, true })
        {
            S.Character.Ammo = !crouch;
            S.Character.Crouch = crouch;
            var poop = (GameObject)Object.Instantiate(S.Items.Page1[0].Prefab, new Vector3(S.Beast.transform.position.x + 1.2f, 0.15f, 0), Quaternion.identity);
            poop.GetComponent<Collider>().enabled = true;
            Play("wait 0.1");
            Assert.True(poop == null);
            Play("wait 1");
            Assert.False(S.Character.Poop.activeSelf);
        }
    }

    [Fact]
    public void NoPurchaseWithoutMoneyAndBoughtPricesHidden()
    {
        PP.Money = 10;
        Tap(880, 580);
        Play("wait 0.6");
        Tap(580, 470);
        Assert.Equal(10, PP.Money);
        Assert.False(PP.IsPurchased(S.Items.Page1[2]));
        Assert.StartsWith("Poop", S.Weapon.BulletPrefab.name);
        Assert.Equal(S.Shop.GetComponent<TweenTransform>().to.position, S.Shop.transform.position);

        PP.Purchase(S.Items.Page1[2]);
        // Clearing the engine and starting a new host rebuilds the shop, so prices reflect the
        // saved purchase.
        Engine.Clear();
        var again = new Host(Output);
        again.Wait(0.1f);
        var prices = again.Scene.Shop.GetComponentsInChildren<ShopItemCtrl>().Select(i => i.Price.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, false, true }, prices.Take(4));
    }

    [Fact]
    public void WaterShortensTheCryInsteadOfHurting()
    {
        S.Beast.GetComponent<BeastAnimator>().Speed = 0;
        S.Urine.GetComponent<WaterCtrl>().IsWater = true;
        SwipeWeapon.SetBullet(S.Items.Page3[0].Prefab, S.Items.Page3[0]);
        PP.CryTime = Time.time + 10;
        var cry = PP.CryTime;
        Play("wait 1.6");
        // After 1.6 seconds the cry end has moved 3 seconds earlier and health is unchanged; 2.6
        // seconds later the cry is cleared to 0 and the water stops.
        Assert.Equal(cry - 3, PP.CryTime);
        Assert.Equal(100, PP.Health);
        Play("wait 2.6");
        Assert.Equal(0, PP.CryTime);
        Assert.False(S.Urine.GetComponent<WaterCtrl>().Water.isPlaying);
    }
}
