/*
 * Each fact starts from the fresh scene that GameTest builds and drives it through the host's text
 * commands, taps and direct calls into game scripts. It then checks the objects that Scene
 * exposes, the PP values, PlayerPrefs or the console output. Waits let the game's timers run, so
 * the timing asserts pair with the delays and tween durations set up in Scene. A tap's screen
 * point maps to a UI point by subtracting the screen centre (480, 320), which is how each tap
 * targets a button. One fact runs the Play host as a separate process to check that saved progress
 * survives a restart.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// One test for each thing the game does, played through the host example's scene.
public class Gameplay : GameTest
{
    [Fact]
    public void SwipeThrowsTheBullet()
    {
        var bullet = S.Weapon.BulletObject;
        // While the full-screen poop sprite is shown, neither the tap nor the swipe throws: the
        // same bullet is still held.
        Tap(600, 242);
        S.Character.ShowPoopSprite();
        Play("swipe 480 242 480 330 0.06");
        Assert.Same(bullet, S.Weapon.BulletObject);
        S.PoopSprite.SetActive(false);

        // Dragging raises the held bullet; releasing throws it up and forward with gravity and
        // collider on, and the swipe hints switch off.
        Play("touch 480 242", "drag 480 290");
        Assert.True(bullet.transform.position.y > 0.6f);
        Play("lift 480 330");
        var body = bullet.GetComponent<Rigidbody>();
        Assert.True(body.velocity.y > 0 && body.velocity.z > 0 && body.useGravity);
        Assert.True(bullet.GetComponent<Collider>().enabled);
        Assert.False(S.Weapon.HelpHand.activeSelf || S.Weapon.Floor.isPlaying);
        // The hand is empty during the flight and holds a new bullet a little later.
        Play("wait 0.7");
        Assert.Null(S.Weapon.BulletObject);
        Play("wait 0.1");
        Assert.NotNull(S.Weapon.BulletObject);

        // Straight after switching to the banana a swipe does not throw; half a second later it
        // does.
        SwipeWeapon.SetBullet(S.Items.Page1[3].Prefab, S.Items.Page1[3]);
        var banana = S.Weapon.BulletObject;
        Play("swipe 480 242 480 330 0.06");
        Assert.Same(banana, S.Weapon.BulletObject);
        Play("wait 0.5", "swipe 480 242 480 330 0.06");
        Assert.Null(S.Weapon.BulletObject);
    }

    [Fact]
    public void HitTheBeast()
    {
        // Health drops by 5, matching the poop item's damage, and the hit shows the brown
        // front-bottom decal on the beast.
        Play("swipe 480 242 480 330 0.06", "wait 1");
        Assert.Equal(95, PP.Health);
        Assert.Equal(103, PP.Money);
        Assert.StartsWith("scream", S.Character.Sounds.Source.clip.name);
        Assert.Equal("PoopBrownFrontBottom", S.Decals.CurrentFrontBottomDecal.name);
        Assert.True(S.Decals.CurrentFrontBottomDecal.activeSelf);
        // The thrown bullet is gone; only the held one remains.
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        // The contact effect placed on the beast stops within 2.5 seconds.
        var effect = S.Beast.GetComponentsInChildren<ParticleDisabler>().Single().GetComponent<ParticleSystem>();
        Assert.True(effect.isPlaying);
        Play("wait 2.5");
        Assert.False(effect.isPlaying);

        // Nine more tomato hits on the head, ten hits in all, turn Bue on; it stays off before
        // each of them.
        for (int hit = 2; hit <= 10; hit++)
        {
            Assert.False(S.Character.Bue);
            var bullet = (GameObject)Object.Instantiate(S.Items.Page1[1].Prefab, new Vector3(0, 1.8f, 0), Quaternion.identity);
            S.Character.OnHeadCollisionEnter(new Collision { gameObject = bullet });
        }
        Assert.True(S.Character.Bue);
    }

    [Fact]
    public void Miss()
    {
        // A short, fast swipe falls short: the bullet lies on the floor, one world decal projector
        // is added, and no Projector object appears.
        Play("swipe 480 242 480 300 0.04", "wait 1");
        var lying = Object.FindObjectsOfType<Bullet>().Single(b => b.gameObject != S.Weapon.BulletObject);
        Assert.Equal(new[] { 0f }, Bullet.Points);
        Assert.Single(Object.FindObjectsOfType<DS_Decals>().Single().DecalsMesh.Projectors);
        Assert.Empty(Object.FindObjectsOfType<Projector>());
        // The lying bullet shrinks after 15 seconds and is gone by 18.
        Play("wait 15");
        Assert.True(lying.transform.localScale.x < 1);
        Play("wait 3");
        Assert.True(lying == null);

        // A long swipe leaves no bullet lying and the world decal count at one.
        Play("swipe 480 242 480 450 0.04", "wait 1");
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.Single(Object.FindObjectsOfType<DS_Decals>().Single().DecalsMesh.Projectors);

        // A bullet that hits the camera object is destroyed within a frame and leaves one
        // Projector object.
        var stray = (GameObject)Object.Instantiate(S.Items.Page1[1].Prefab, new Vector3(0, 1, 1), Quaternion.identity);
        stray.SendMessage("OnCollisionEnter", new Collision { gameObject = S.Cam.gameObject });
        Play("wait 0.02");
        Assert.True(stray == null);
        Assert.Single(Object.FindObjectsOfType<Projector>());
    }

    [Fact]
    public void BeastBehaviour()
    {
        // 5000 frames of 0.02 seconds are 100 seconds of play; each flag only has to be seen once,
        // and the beast must never stray past MaxDistance plus 0.1.
        bool walked = false, stopped = false, turned = false, crouched = false;
        int direction = 0;
        for (int frame = 0; frame < 5000; frame++)
        {
            Play("wait 0.02");
            var c = S.Character;
            stopped |= walked && !c.IsMove;
            walked |= c.IsMove;
            turned |= direction != 0 && c.Direction != direction;
            direction = c.Direction;
            crouched |= c.IsCrouch && c.CrouchCollider.enabled && !c.StandartCollider.enabled;
            Assert.True(System.Math.Abs(S.Beast.transform.position.x) < c.MaxDistance + 0.1f);
        }
        Assert.Equal((true, true, true, true), (walked, stopped, turned, crouched));

        // Put at x 4 and half a unit up, the beast walks back toward the middle and ends on the
        // floor.
        S.Beast.transform.position = new Vector3(4, 0.5f, 0);
        Play("wait 0.5");
        Assert.True(S.Character.IsMove && S.Beast.transform.position.x < 4);
        Assert.Equal(0, S.Beast.transform.position.y);
    }

    [Fact]
    public void CryHeartsAndHud()
    {
        // Losing all health costs a heart (4 to 3) and starts a five-second cry shown on the
        // timer.
        PP.Health = 0;
        Play("wait 0.1");
        Assert.Equal(3, PP.Heart);
        Assert.True(S.Character.Cry);
        Assert.Equal("cry", S.Character.Sounds.Source.clip.name);
        Assert.Equal("0:05", S.TimerLabel.text);
        Assert.Equal("0", S.Hearts.Health.text);
        // With three hearts left, the first three use one sprite and the lost fourth the other.
        Assert.Equal(new[] { "health01", "health01", "health01", "health02" }, S.Hearts.Hearts.Select(h => h.spriteName));
        Play("wait 3");
        Assert.True(S.Character.Sounds.Source.isPlaying);
        // At five seconds the cry ends and health is back to 100.
        Play("wait 2");
        Assert.False(S.Character.Cry || S.Character.Sounds.Source.isPlaying);
        Assert.Equal(100, PP.Health);
        Assert.Equal("", S.TimerLabel.text);

        // With no hearts left the buy window opens; the screen centre (480, 320) is UI (0, 0),
        // where its button sits, and buying spends all 100 money.
        PP.Heart = 0;
        PP.Health = 50;
        Play("wait 0.1");
        Assert.True(S.Hearts.BuyHeartWindow.activeSelf);
        Tap(480, 320);
        Assert.Equal("0$", S.MoneyLabel.text);
        Assert.False(S.Hearts.BuyHeartWindow.activeSelf);

        Play("send HUD OnClick");
        Assert.Equal((1, 1), (PP.Heart, PP.Health));
    }

    [Fact]
    public void BeastThrowsBackAndTheScreenIsCleaned()
    {
        // The poop is placed at (1.2, 0.15, 0), inside the beast's floor finder, so the moving
        // beast takes it as ammo and then holds it.
        S.Character.Move = true;
        Play("wait 0.02");
        var poop = (GameObject)Object.Instantiate(S.Items.Page1[0].Prefab, new Vector3(1.2f, 0.15f, 0), Quaternion.identity);
        poop.GetComponent<Collider>().enabled = true;
        Play("wait 0.1");
        Assert.True(S.Character.Ammo);
        Play("wait 0.5");
        Assert.True(poop == null && S.Character.Poop.activeSelf);

        // Standing still, the beast throws it back toward the camera (negative z velocity), and
        // the poop sprite covers the screen.
        S.Character.Move = false;
        Play("wait 6");
        Assert.False(S.Character.Poop.activeSelf);
        Assert.Contains(Object.FindObjectsOfType<Bullet>(), b => b.GetComponent<Rigidbody>().velocity.z < 0);
        Assert.True(S.PoopSprite.activeSelf);
        // Four taps fade the sprite to an alpha of 0.4, and the fifth removes it.
        for (int tap = 0; tap < 4; tap++) Tap(480, 320);
        Assert.Equal(0.4f, S.PoopSprite.GetComponent<UISprite>().alpha, 3);
        Tap(480, 320);
        Assert.False(S.PoopSprite.activeSelf);

        var clear = S.ScreenClear.GetComponent<ScreenClear>();
        // Each OnClick advances the wipe one step: after the first, the first smear sits at -960
        // and the hand at its second stop; after the second, the wipe is hidden.
        Play("send ScreenClear OnClick", "wait 1");
        Assert.Equal((1, -960f), (clear.Step, clear.Sliders[0].clipOffset.x));
        Assert.Equal(clear.HandPositions[1].position, clear.Hand.transform.position);
        Play("send ScreenClear OnClick", "wait 1");
        Assert.False(S.ScreenClear.activeSelf);
    }

    [Fact]
    public void Shop()
    {
        // Screen (880, 580) is the shop button; the wait outlasts the 0.5-second slide.
        Tap(880, 580);
        Play("wait 0.6");
        var items = S.Shop.GetComponentsInChildren<ShopItemCtrl>();
        // Nine items, one per entry on the five pages; the free poop shows no price.
        Assert.Equal(9, items.Length);
        Assert.Equal(("TomatoIcon", "50$", true), (items[1].Icon.spriteName, items[1].Price.text, items[1].Price.gameObject.activeSelf));
        Assert.False(items[0].Price.gameObject.activeSelf);
        // Screen (380, 470) is UI (-100, 150), the second cell of the first grid: the tomato at
        // 50, paid from 100.
        Tap(380, 470);
        Assert.Equal(50, PP.Money);
        Assert.Equal(1, PlayerPrefs.GetInt("shop_Tomato"));
        Assert.False(items[1].Price.gameObject.activeSelf);
        Assert.StartsWith("Tomato", S.Weapon.BulletObject.name);
        // After the purchase the shop slides back to its hidden spot.
        Play("wait 0.6");
        Assert.Equal(S.Shop.GetComponent<TweenTransform>().from.position, S.Shop.transform.position);

        Play("send ShopContainer ResetShopData");
        Assert.Equal(0, PlayerPrefs.GetInt("shop_Tomato"));
    }

    [Fact]
    public void UrineStream()
    {
        // Speed 0 keeps the beast at the origin in front of the stream; money 1000 pays for the
        // 500 stream.
        S.Beast.GetComponent<BeastAnimator>().Speed = 0;
        PP.Money = 1000;
        Tap(880, 580);
        Play("wait 0.6");
        // Screen (180, 270) is UI (-300, -50), the first cell of the third grid, the urine item;
        // taking it empties the hand.
        Tap(180, 270);
        Assert.True(S.Urine.activeSelf);
        Assert.True(S.Weapon.BulletObject == null);
        var water = S.Urine.GetComponent<WaterCtrl>();
        // After about two seconds of stream the beast has lost 4 health.
        Play("wait 2.05");
        Assert.Equal(96, PP.Health);
        Assert.True(water.WaterParticles.isPlaying);

        // After the tilt the drops stop and no more health is lost.
        Play("tilt 0.3 0 0", "wait 1");
        Assert.False(water.WaterParticles.isPlaying);
        Assert.Equal(96, PP.Health);

        // Choosing a projectile again puts the stream away between 0.4 and 0.6 seconds later.
        SwipeWeapon.SetBullet(S.Items.Page1[0].Prefab, S.Items.Page1[0]);
        Play("wait 0.4");
        Assert.True(S.Urine.activeSelf);
        Play("wait 0.2");
        Assert.False(S.Urine.activeSelf);
    }

    [Fact]
    public void SoundOnOff()
    {
        // Screen (80, 520) is UI (-400, 200), the sound button; the mute is saved as sounds=0 when
        // the scene is cleared, and a new host reads it back.
        Tap(80, 520);
        Assert.Equal((0f, false), (AudioListener.volume, S.SoundToggle.value));
        Engine.Clear();
        Assert.Equal(0, PlayerPrefs.GetInt("sounds", 1));
        var again = new Host(Output);
        Assert.Equal((0f, false), (AudioListener.volume, again.Scene.SoundToggle.value));
        Tap(80, 520);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void MoreGames()
    {
        // Screen (880, 60) is UI (400, -260), the more-games button; the Chartboost stub only
        // prints a line.
        Tap(880, 60);
        Assert.Contains("Chartboost: the more-apps page was asked for", Output.ToString());
    }

    [Fact]
    public void ChargeThrow()
    {
        // Screen (150, 320) lies in the left throw area; pressing it shows the sight, whose right
        // marker spreads to about 160 pixels in a second.
        Play("touch 150 320");
        Assert.True(S.Sight.activeSelf);
        Play("wait 1");
        Assert.InRange(S.Thrower.SnipeRight.localPosition.x, 155, 165);
        // The release throws a stone from (2, 1, -3.73) at about 3 units a second, with one
        // particle system attached, and each step is traced.
        Play("lift 150 320");
        Assert.False(S.Sight.activeSelf);
        var stone = Object.FindObjectsOfType<Bullet>().Single(b => b.name == "Stone(Clone)");
        Assert.Equal(new Vector3(2, 1, -3.73f), stone.transform.position);
        Assert.InRange(stone.GetComponent<Rigidbody>().velocity.magnitude, 2.9f, 3.2f);
        Assert.Single(stone.GetComponentsInChildren<ParticleSystem>());
        Assert.All(new[] { "OnLeftPress", "OnLeftRelease", "ThrowLeft" }, step => Assert.Contains(step, Output.ToString()));

        // A touch with no lift still ends in a throw within 2.6 seconds and hides the sight.
        Play("touch 800 320", "wait 2.6");
        Assert.False(S.Sight.activeSelf);
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Count(b => b.name == "Stone(Clone)"));
    }

    [Fact]
    public void OnScreenLog()
    {
        for (int i = 1; i <= 12; i++) Log.Trace("line " + i);
        var lines = S.LogLabel.text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(11, lines.Length);
        Assert.Equal(("line 2", "line 12"), (lines[0], lines[10]));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        // Both runs share one prefs file, named through PLAYERPREFS; deleting it first starts them
        // from nothing.
        var prefs = Path.Combine(Path.GetTempPath(), "beasties-restart-prefs.txt");
        File.Delete(prefs);
        string Start(string commands)
        {
            // Play.dll runs as its own process; closing its input ends the loop, and the program's
            // final Engine.Clear saves PlayerPrefs.
            var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Play.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
            info.Environment["PLAYERPREFS"] = prefs;
            using var play = Process.Start(info);
            play.StandardInput.Write(commands);
            play.StandardInput.Close();
            var output = play.StandardOutput.ReadToEnd();
            play.WaitForExit();
            return output;
        }
        // The first run sends OnClick to the HUD, buys the tomato and mutes; the second run only
        // reports the saved state.
        Start("send HUD OnClick\ntouch 880 580\nlift 880 580\nwait 0.6\ntouch 380 470\nlift 380 470\ntouch 80 520\nlift 80 520\n");
        var shown = Start("wait 0.1\nshow\n");
        Assert.Contains("money 50$ | health 1 | hearts health01 health02 health02 health02", shown);
        Assert.Contains("volume 0", shown);
        Assert.Contains("shop_Tomato=1", File.ReadAllText(prefs));

        // This runs in the test's own scene and prefs file, not the child's: ResetHeart restores
        // four hearts.
        Play("send HUD ResetHeart");
        Assert.Equal(4, PlayerPrefs.GetInt("Heart", 0));
    }

    [Fact]
    public void EditorAndDebugTools()
    {
        // CharacterDecals is indexed by the DecalTypes value.
        var container = S.Decals.CharacterDecals[(int)DecalTypes.Tomato];
        var decals = new[] { container.FrontTop, container.FrontCenter, container.FrontBottom, container.BackTop, container.BackCenter, container.BackBottom };
        Play("send TomatoDecals ShowAll");
        Assert.All(decals, d => Assert.True(d.activeSelf));
        Play("send TomatoDecals HideAll", "send TomatoDecals SetNames");
        Assert.All(decals, d => Assert.False(d.activeSelf));
        Assert.Equal("Assets/Decals", container.BackBottom.GetComponent<DS_SkinnedDecals>().MeshAssetFolder);
        Assert.Equal((3, 3), (S.DecalTest.Pj.uv1RectangleIndex, S.DecalTest.Pj.uv2RectangleIndex));

        // Skinned sums the projectors of every skinned decal component that has a mesh; World
        // reads the one world decal component.
        int Skinned() => Object.FindObjectsOfType<DS_SkinnedDecals>().Sum(d => d.DecalsMesh?.Projectors.Count ?? 0);
        int World() => Object.FindObjectsOfType<DS_Decals>().Single().DecalsMesh.Projectors.Count;
        // Key F with the mouse set, then a short swipe, yields one skinned and one world
        // projector; key C removes both.
        Play("mouse 480 309", "key F", "swipe 480 242 480 300 0.04", "wait 1");
        Assert.Equal((1, 1), (Skinned(), World()));
        Play("key C");
        Assert.Equal((0, 0), (Skinned(), World()));
    }
}
