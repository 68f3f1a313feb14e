/*
 * Scene assembles, entirely in its constructor, the objects and components the game's scripts
 * expect. It sets public fields directly and private serialized ones through Serialize. Live
 * objects hang under Root, which stays inactive until the constructor's last step. Templates that
 * the game clones (projectiles, effects, the shop item, decal prefabs) hang under Prefabs, which
 * is never activated. Make copies the parent's layer onto each new object, so the parent largely
 * decides which layer an object lands on. BeastAnimator, UiClicks and Click are small behaviours
 * that do the work of the animator controller and of the UI kit's touch handling.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Builds in code the scene that Unity would load from the game's scene file; art and sound are blank placeholders.
// World: main camera at (0, 1, -10) looking along +z, floor top at y 0, the beast at the origin, the back wall at z 3.
// UI: an orthographic camera at x 1000; the UI root is scaled so that one unit is one screen pixel from the screen's centre.
public class Scene
{
    /// <summary>
    /// These layer numbers double as bit positions in the masks built below: 1 &lt;&lt; LevelLayer
    /// is 512 for world decals, 1 &lt;&lt; BeastLayer is 1024 for decals on the beast, and 1
    /// &lt;&lt; UiLayer is 32 for UI raycasts.
    /// </summary>
    public const int UiLayer = 5, TouchLayer = 8, LevelLayer = 9, BeastLayer = 10;

    /// <summary>
    /// Kept as fields so the tests can reach the wired objects without searching the hierarchy.
    /// </summary>
    public readonly GameObject Root, Prefabs, Ui, Beast, PoopSprite, ScreenClear, Urine, Sight, Shop;
    public readonly Camera Cam, UiCam;
    public readonly CharacterCtrl Character;
    public readonly SwipeWeapon Weapon;
    public readonly ThrowWeapon Thrower;
    public readonly HeartCtrl Hearts;
    public readonly UILabel MoneyLabel, TimerLabel, LogLabel;
    public readonly UIToggle SoundToggle;
    public readonly DecalHelper Decals;
    public readonly ShopContainer Items;
    public readonly DecalTest DecalTest;

    public Scene()
    {
        // Created inactive so nothing under it takes part in a frame while the constructor is
        // still filling in references; it is switched on at the very end.
        Root = Make("Scene", null, Vector3.zero);
        Root.SetActive(false);
        // Prefabs is never activated, so the templates kept under it never run or collide
        // themselves.
        Prefabs = Make("Prefabs", Root, Vector3.zero);
        Prefabs.SetActive(false);

        Cam = Add<Camera>(Make("Main Camera", Root, new Vector3(0, 1, -10)));
        // The MainCamera tag is what Camera.main looks for, so it finds this camera and not the UI
        // one.
        Cam.tag = "MainCamera";
        UiCam = Add<Camera>(Make("UI Camera", Root, new Vector3(1000, 0, -10)));
        // With orthographicSize 1 the UI camera sees two units from bottom to top; at the UI
        // root's 1/320 scale that is 640 UI units, the stub screen's 640-pixel height, so one UI
        // unit is one pixel.
        UiCam.orthographic = true;
        UiCam.orthographicSize = 1;
        // UiClicks casts its rays through this camera, so UI buttons must lie in its view around x
        // 1000.
        Add<UiClicks>(UiCam.gameObject).Cam = UiCam;
        Ui = Make("UI Root", Root, new Vector3(1000, 0, 0));
        Ui.layer = UiLayer;
        Ui.transform.localScale = new Vector3(1f / 320, 1f / 320, 1f / 320);

        var floor = Make("Floor", Root, Vector3.zero);
        floor.tag = "floor";
        // LevelLayer puts the floor and the back wall inside the world decal mask set further
        // down, so world decals land on them.
        floor.layer = LevelLayer;
        Box(floor, new Vector3(0, -0.5f, 0), new Vector3(30, 1, 30));
        var back = Make("Back", Root, new Vector3(0, 0, 3.5f));
        back.tag = "Back";
        back.layer = LevelLayer;
        Box(back, new Vector3(0, 5, 0), new Vector3(30, 10, 1));

        // Projectiles and their shop.
        var splash = Effect("Splash");
        // urine is a bare object with no Bullet or collider; it only backs the shop item, while
        // the stream itself is a separate object on the swipe weapon.
        GameObject poop = Projectile("Poop", DecalTypes.PoopBrown, splash), urine = Make("Urine", Prefabs, Vector3.zero);
        poop.tag = "Poop";
        Items = Add<ShopContainer>(Make("ShopContainer", Root, Vector3.zero));
        // Item takes price, prefab, damage and money. The pages hold 4, 2, 1, 2 and 0 items, nine
        // in all, and the poop item costs 0.
        Items.Page1 = new[]
        {
            Item(0, poop, 5, 1), Item(50, Projectile("Tomato", DecalTypes.Tomato, splash), 10, 2),
            Item(100, Projectile("Egg", DecalTypes.Egg, splash), 10, 2),
            Item(150, Projectile("Banana", DecalTypes.Banana, splash, Clip("peel", 1)), 15, 3),
        };
        Items.Page2 = new[] { Item(200, Projectile("Snot", DecalTypes.SnotGreen, splash), 10, 3), Item(300, Projectile("Puke", DecalTypes.PukeGreen, splash), 20, 4) };
        Items.Page3 = new[] { Item(500, urine, 0, 0) };
        Items.Page4 = new[] { Item(400, Projectile("BirdPoo", DecalTypes.BirdPoo, splash), 20, 5), Item(600, Projectile("Garbage", DecalTypes.Garbage, splash), 30, 6) };
        Items.Page5 = new ShopItem[0];

        // The beast: body colliders on its own object, head, finder trigger, hand and the pieces its script is given.
        Beast = Make("Beast", Root, Vector3.zero);
        Beast.tag = "Player";
        Beast.layer = BeastLayer;
        // Gravity is off; BeastAnimator moves the beast by setting its transform.
        Add<Rigidbody>(Beast).useGravity = false;
        Add<Animator>(Beast);
        // BeastAnimator shares this object with CharacterCtrl, so its SendMessage calls reach
        // CharacterCtrl's handlers.
        Character = Add<CharacterCtrl>(Beast);
        Add<BeastAnimator>(Beast);
        // The standing box spans y 0.01 to 1.51 and the crouching one y 0.01 to 0.81; only the
        // standing one starts enabled, and crouching swaps them, as the behaviour test checks.
        Character.StandartCollider = Box(Beast, new Vector3(0, 0.76f, 0), new Vector3(1, 1.5f, 0.6f));
        Character.CrouchCollider = Box(Beast, new Vector3(0, 0.41f, 0), new Vector3(1, 0.8f, 0.6f));
        Character.CrouchCollider.enabled = false;
        // The head box reaches from y 1.52 to 2.12, just above the standing body, and
        // CharacterHead reports to Character.
        var head = Make("Head", Beast, new Vector3(0, 1.82f, 0));
        head.tag = "Player";
        Box(head, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f));
        Add<CharacterHead>(head).Ctrl = Character;
        var finder = Make("Finder", Beast, Vector3.zero);
        // Layer 2 is Unity's Ignore Raycast layer. The trigger spans x -1.5 to 1.5, y 0 to 0.4 and
        // z -1 to 1, so it catches things lying on the floor near the beast, such as a poop at
        // (1.2, 0.15, 0).
        finder.layer = 2;
        Box(finder, new Vector3(0, 0.2f, 0), new Vector3(3, 0.4f, 2)).isTrigger = true;
        Add<CharacterFinder>(finder).Ctrl = Character;
        // Pos is parented to Root, not to the beast, so it stays at x 4 while the beast walks.
        Character.Pos = Make("Pos", Root, new Vector3(4, 0, 0)).transform;
        Character.LeftHand = Make("LeftHand", Beast, new Vector3(-0.5f, 1, 0));
        // The poop in the hand starts hidden and shows once the beast picks one up.
        Character.Poop = Make("PoopInHand", Character.LeftHand, Vector3.zero);
        Character.Poop.SetActive(false);
        var skin = Add<SkinnedMeshRenderer>(Make("BeastMesh", Beast, Vector3.zero));
        // Placeholder skin: an empty mesh and no bones.
        skin.sharedMesh = new Mesh();
        skin.bones = new Transform[0];
        // The sounds object hangs under the inactive Prefabs; CharacterCtrl reaches it only
        // through the Sounds reference.
        var sounds = Add<CharacterSounds>(Make("Sounds", Prefabs, Vector3.zero));
        sounds.Source = Add<AudioSource>(sounds.gameObject);
        sounds.Scream = new[] { Clip("scream", 1), Clip("scream2", 1) };
        sounds.Cry = Clip("cry", 2);
        sounds.Bue = Clip("bue", 1);
        Character.Sounds = sounds;

        // Decals: world decals through DecalCtrl, and a container of six decals on the beast for each decal type.
        Decals = Add<DecalHelper>(Make("DecalHelper", Root, Vector3.zero));
        var world = Add<DecalCtrl>(Decals.gameObject);
        // GetNames returns names in value order, and the projector and container arrays below are
        // built from it, so their index is the DecalTypes value, as the decal tools test assumes
        // for Tomato.
        var uvs = Enum.GetNames(typeof(DecalTypes));
        var decalsPrefab = Add<DS_Decals>(Make("Decals", Prefabs, Vector3.zero));
        // The same names label the prefab's UV rectangles, so rectangle i also belongs to decal
        // type i.
        decalsPrefab.CurrentUvRectangles = uvs;
        Serialize(world, "m_DecalsPrefab", decalsPrefab);
        // 512: world decals land only on level objects.
        world.Mask = 1 << LevelLayer;
        world.LevelMesh = new Mesh();
        world.Level = floor.transform;
        Decals.WorldDecals = world;
        // One Projector template per decal type, kept inactive under Prefabs.
        Decals.Projectors = uvs.Select(n => Add<Projector>(Make(n + "Projector", Prefabs, Vector3.zero)).gameObject).ToArray();
        // One DecalContainer per type, each holding six hidden decals under the beast.
        Decals.CharacterDecals = uvs.Select(n => Container(n)).ToArray();
        var skinnedPrefab = Add<DS_SkinnedDecals>(Make("SkinnedDecals", Prefabs, Vector3.zero));
        skinnedPrefab.CurrentUvRectangles = uvs;
        var skinned = Add<CharacterDecalCtrl>(Make("CharacterDecals", Root, Vector3.zero));
        Serialize(skinned, "m_DecalsPrefab", skinnedPrefab);
        // 1024: character decals project only onto the beast's layer.
        skinned.Mask = 1 << BeastLayer;
        DecalTest = Add<DecalTest>(Make("DecalTest", Root, Vector3.zero));
        DecalTest.Pj = Add<DS_SkinnedDecalProjector>(Make("DecalProjector", Root, Vector3.zero));
        // With index 3 and NeedUpdate set, DecalTest gives its projector rectangle 3 for both UV
        // sets, as the tools test checks.
        DecalTest.index = 3;
        DecalTest.NeedUpdate = true;

        // UI: HUD, buttons, the poop on the screen, the screen wipe, the log and the shop.
        Hearts = Add<HeartCtrl>(Make("HUD", Ui, Vector3.zero));
        Hearts.Health = Label("HealthLabel", Hearts.gameObject, new Vector3(-300, 280, 0));
        // Hearts sit at x -410, -370, -330 and -290 for i = 1 to 4, 40 pixels apart.
        Hearts.Hearts = Enumerable.Range(1, 4).Select(i => Add<UISprite>(Make("Heart" + i, Hearts.gameObject, new Vector3(-450 + 40 * i, 280, 0)))).ToArray();
        Hearts.BuyHeartWindow = Make("BuyHeartWindow", Hearts.gameObject, Vector3.zero);
        // The buy button sits at the window's origin, the screen centre, and calls ResetHeart; the
        // window starts hidden.
        Button("BuyButton", Hearts.BuyHeartWindow, Vector3.zero, Hearts.ResetHeart);
        Hearts.BuyHeartWindow.SetActive(false);
        var money = Add<MoneyCtrl>(Make("Money", Ui, new Vector3(300, 280, 0)));
        // The chained assignment gives the controller its label and keeps a reference for the
        // tests.
        MoneyLabel = money.Label = Add<UILabel>(money.gameObject);
        var timer = Add<TimerCtrl>(Make("Timer", Ui, new Vector3(0, 280, 0)));
        TimerLabel = timer.Label = Add<UILabel>(timer.gameObject);
        var sound = Add<SoundDisabler>(Make("Sound", Ui, new Vector3(-400, 200, 0)));
        SoundToggle = sound.Toggle = Add<UIToggle>(sound.gameObject);
        Button("SoundButton", sound.gameObject, Vector3.zero, () =>
        {
            // The toggle is flipped first, so OnMute is called with it already showing the new
            // state.
            sound.Toggle.value = !sound.Toggle.value;
            sound.OnMute();
        });
        // No action is passed, so no Click is added; the OnClick sent by UiClicks goes to
        // MoreGameButton on this object.
        Add<MoreGameButton>(Button("MoreGames", Ui, new Vector3(400, -260, 0), null));
        var log = Add<Log>(Make("Log", Ui, new Vector3(-300, 0, 0)));
        LogLabel = log.label = Add<UILabel>(log.gameObject);

        // Its box covers the whole 960 by 640 pixel screen; PoopClear handles the taps on it.
        PoopSprite = Button("PoopSprite", Ui, Vector3.zero, null, new Vector3(960, 640, 1));
        Add<PoopClear>(PoopSprite).sprite = Add<UISprite>(PoopSprite);
        PoopSprite.SetActive(false);
        Character.PoopSprite = PoopSprite;

        ScreenClear = Make("ScreenClear", Ui, Vector3.zero);
        var clear = Add<ScreenClear>(ScreenClear);
        clear.Sliders = new[] { Add<UIPanel>(Make("Smear1", ScreenClear, Vector3.zero)), Add<UIPanel>(Make("Smear2", ScreenClear, Vector3.zero)) };
        // The two smears start a screen width to either side: +960 and -960 pixels.
        clear.StartOffset = new[] { 960, -960 };
        // The hand stops at (-480, 100), (480, 100), (480, -100) and (-480, -100): indexes below 2
        // take y 100, the rest y -100.
        clear.HandPositions = new[] { -480, 480, 480, -480 }.Select((x, i) => Make("HandPosition" + i, ScreenClear, new Vector3(x, i < 2 ? 100 : -100, 0)).transform).ToArray();
        clear.Hand = Add<TweenTransform>(Make("Hand", ScreenClear, Vector3.zero));
        clear.Hand.duration = 0.72f;
        clear.Hand.enabled = false;

        // The shop starts 1000 pixels below centre, well past the screen's bottom edge at -320.
        Shop = Make("Shop", Ui, new Vector3(0, -1000, 0));
        var tween = Add<TweenTransform>(Shop);
        tween.from = Make("ShopHidden", Ui, new Vector3(0, -1000, 0)).transform;
        tween.to = Make("ShopShown", Ui, Vector3.zero).transform;
        tween.duration = 0.5f;
        // Disabled, so the shop moves only when the tween is played.
        tween.enabled = false;
        var shopTween = Add<ShopTweenActive>(Shop);
        shopTween.Tween = tween;
        var shop = Add<ShopCtrl>(Shop);
        // Grids stand at x -300 and y 150, 50, -50, -150 and -250. With UIGrid's 200-pixel cells,
        // the second item of Grid1 lands at (-100, 150), screen (380, 470).
        var grids = Enumerable.Range(1, 5).Select(i => Add<UIGrid>(Make("Grid" + i, Shop, new Vector3(-300, 250 - 100 * i, 0)))).ToArray();
        (shop.Grid1, shop.Grid2, shop.Grid3, shop.Grid4, shop.Grid5) = (grids[0], grids[1], grids[2], grids[3], grids[4]);
        // The item template adds no action; its 180 by 90 box is what a tap on a shop cell hits.
        var itemPrefab = Button("ShopItem", Prefabs, Vector3.zero, null, new Vector3(180, 90, 1));
        var itemCtrl = Add<ShopItemCtrl>(itemPrefab);
        itemCtrl.Icon = Add<UISprite>(itemPrefab);
        itemCtrl.Price = Label("Price", itemPrefab, new Vector3(0, -40, 0));
        shop.ItemPrefab = itemPrefab;
        // At UI (400, 260), screen (880, 580): a screen point (x, y) maps to UI (x - 480, y -
        // 320).
        Button("ShopButton", Ui, new Vector3(400, 260, 0), shopTween.Toogle);

        // Weapons: the swipe with its touch area and the urine stream, the charge throw with its sight and side areas.
        Weapon = Add<SwipeWeapon>(Make("SwipeWeapon", Root, Vector3.zero));
        Weapon.BulletPrefab = poop;
        // The weapon starts with the poop and its shop entry, the first item of page 1.
        Weapon.BulletItemData = Items.Page1[0];
        Weapon.Source = Add<AudioSource>(Weapon.gameObject);
        Weapon.Floor = Add<ParticleSystem>(Make("FloorMarker", Weapon.gameObject, new Vector3(0, 0, -5)));
        Weapon.HelpHand = Make("HelpHand", Weapon.gameObject, new Vector3(0, 0.3f, -5));
        Weapon.ShopTween = shopTween;
        Weapon.Effects = new GameObject[0];
        // The stream sits 4.5 units in front of the weapon, half a unit up, pitched by -17 degrees
        // about x, which tilts its forward axis upward; its 5-unit trigger runs along that axis
        // from the stream's origin.
        Urine = Weapon.Urine = Make("UrineStream", Weapon.gameObject, new Vector3(0, 0.5f, -4.5f));
        Urine.transform.localEulerAngles = new Vector3(-17, 0, 0);
        Box(Urine, new Vector3(0, 0, 2.5f), new Vector3(0.4f, 0.4f, 5)).isTrigger = true;
        var water = Add<WaterCtrl>(Urine);
        water.Character = Character;
        water.Water = Add<ParticleSystem>(Make("Stream", Urine, Vector3.zero));
        water.WaterParticles = Add<ParticleSystem>(Make("Drops", Urine, Vector3.zero));
        water.RipplesParticles = Add<ParticleSystem>(Make("Ripples", Urine, Vector3.zero));
        // Hidden until the urine item is chosen.
        Urine.SetActive(false);
        var swipeArea = Make("SwipeArea", Root, new Vector3(0, 1, -5));
        swipeArea.layer = TouchLayer;
        // A thin 2.8 by 6 trigger on TouchLayer, 5 units in front of the main camera; touches on
        // it reach SwipeWeaponEvent.
        Box(swipeArea, Vector3.zero, new Vector3(2.8f, 6, 0.01f)).isTrigger = true;
        Add<SwipeWeaponEvent>(swipeArea).Weapon = Weapon;

        Thrower = Add<ThrowWeapon>(Make("ThrowWeapon", Root, Vector3.zero));
        Thrower.Bullet = Projectile("Stone", DecalTypes.Garbage, splash);
        // The other projectile templates keep their colliders off, but the stone's is switched on
        // in the template itself.
        Thrower.Bullet.GetComponent<Collider>().enabled = true;
        Thrower.Bullet.GetComponent<Bullet>().Damage = 10;
        Thrower.Bullet.GetComponent<Bullet>().Money = 3;
        Thrower.Effects = new[] { Effect("Sparks"), Effect("Smoke") };
        // The sight lives in the UI, and the thrower moves its four edge markers; it stays hidden
        // until a throw area is pressed.
        Sight = Thrower.Snipe = Make("Sight", Ui, Vector3.zero);
        Thrower.SnipeLeft = Make("SightLeft", Sight, Vector3.zero).transform;
        Thrower.SnipeRight = Make("SightRight", Sight, Vector3.zero).transform;
        Thrower.SnipeTop = Make("SightTop", Sight, Vector3.zero).transform;
        Thrower.SnipeBottom = Make("SightBottom", Sight, Vector3.zero).transform;
        Sight.SetActive(false);
        foreach (var left in new[] { true, false })
        {
            // Each area is 8 wide and centred at x -7 or 7, so they cover x -11 to -3 and 3 to 11
            // at z 2.
            var area = Make(left ? "ThrowAreaLeft" : "ThrowAreaRight", Root, new Vector3(left ? -7 : 7, 1, 2));
            area.layer = TouchLayer;
            Box(area, Vector3.zero, new Vector3(8, 14, 0.01f)).isTrigger = true;
            var e = Add<ThrowWeaponEvent>(area);
            e.Weapon = Thrower;
            e.IsLeft = left;
        }

        var input = Add<InputSystem>(Make("InputSystem", Root, Vector3.zero));
        input.Cam = Cam;
        input.UiCam = UiCam;

        // Switching Root on last makes the whole wired scene active together.
        Root.SetActive(true);
    }

    /// <summary>
    /// With a parent, the new object copies that parent's layer at that moment, so changing a
    /// parent's layer later does not reach children already made.
    /// </summary>
    static GameObject Make(string name, GameObject parent, Vector3 localPosition)
    {
        var g = new GameObject(name);
        if (parent != null)
        {
            g.transform.parent = parent.transform;
            g.layer = parent.layer;
        }
        g.transform.localPosition = localPosition;
        return g;
    }

    static T Add<T>(GameObject g) where T : Component, new() => g.AddComponent<T>();

    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size)
    {
        var box = Add<BoxCollider>(g);
        box.center = center;
        box.size = size;
        return box;
    }

    // A UI object that a touch clicks (UiClicks); action stands in for the NGUI notify list that the scene wires to it.
    static GameObject Button(string name, GameObject parent, Vector3 position, Action action, Vector3? size = null)
    {
        var g = Make(name, parent, position);
        // Set explicitly because parents such as Prefabs are on another layer, and UiClicks only
        // hits UiLayer.
        g.layer = UiLayer;
        // Without a size the box is 120 by 80 pixels.
        Box(g, Vector3.zero, size ?? new Vector3(120, 80, 1)).isTrigger = true;
        if (action != null) Add<Click>(g).Action = action;
        return g;
    }

    static UILabel Label(string name, GameObject parent, Vector3 position) => Add<UILabel>(Make(name, parent, position));

    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    GameObject Effect(string name)
    {
        var g = Make(name, Prefabs, Vector3.zero);
        // With playOnAwake the effect starts playing as soon as a clone becomes active.
        Add<ParticleSystem>(g).playOnAwake = true;
        return g;
    }

    GameObject Projectile(string name, DecalTypes decal, GameObject contact, AudioClip dragSound = null)
    {
        var g = Make(name, Prefabs, Vector3.zero);
        var bullet = Add<Bullet>(g);
        bullet.DecalType = decal;
        bullet.ContactEffects = new[] { contact };
        bullet.FlyEffects = new ParticleSystem[0];
        bullet.DragSound = dragSound;
        bullet.ShootSound = Clip("whoosh", 0.5f);
        Add<Rigidbody>(g).useGravity = false;
        // The template's collider is off, and the tests see it enabled once a bullet has been
        // thrown.
        Box(g, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f)).enabled = false;
        return g;
    }

    /// <summary>
    /// The icon name is the prefab's name plus Icon, such as TomatoIcon, which the shop test reads.
    /// </summary>
    static ShopItem Item(int price, GameObject prefab, int damage, int money) =>
        new ShopItem { Price = price, Prefab = prefab, Icon = prefab.name + "Icon", Damage = damage, Money = money };

    DecalContainer Container(string type)
    {
        // Named after the type, such as TomatoDecals, the name the tools test sends messages to;
        // Parse turns the type name back into its enum value.
        var c = Add<DecalContainer>(Make(type + "Decals", Beast, Vector3.zero));
        c.Type = Enum.Parse<DecalTypes>(type);
        GameObject Decal(string place)
        {
            // Each decal is named type plus place, such as PoopBrownFrontBottom, and starts
            // hidden.
            var d = Make(type + place, c.gameObject, Vector3.zero);
            Add<DS_SkinnedDecals>(d);
            d.SetActive(false);
            return d;
        }
        (c.FrontTop, c.FrontCenter, c.FrontBottom) = (Decal("FrontTop"), Decal("FrontCenter"), Decal("FrontBottom"));
        (c.BackTop, c.BackCenter, c.BackBottom) = (Decal("BackTop"), Decal("BackCenter"), Decal("BackBottom"));
        return c;
    }

    // Sets a private [SerializeField] field, as Unity's serializer does when it loads the scene.
    static void Serialize(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}

// Stands in for the beast's animator controller and its clips' events, which the scene's assets hold.
public class BeastAnimator : MonoBehaviour
{
    /// <summary>
    /// Scales the walking speed; the urine test sets it to 0 to keep the beast in place.
    /// </summary>
    public float Speed = 1f;

    void Update()
    {
        var animator = GetComponent<Animator>();
        bool walk = animator.GetBool("Walk");
        int direction = animator.GetInteger("DirectionTarget");
        // Ready is always the opposite of Walk.
        animator.SetBool("Ready", !walk);
        // Walking turns the beast 90 degrees per direction step, e.g. 90 for direction 1 and -90
        // for -1; standing faces forward.
        transform.localEulerAngles = new Vector3(0, walk ? 90 * direction : 0, 0);
        // The beast faces the camera: its right, direction 1, is the world's -x.
        if (walk)
            transform.localPosition -= new Vector3(direction * Speed * animator.speed * Time.deltaTime, 0, 0);
        // Triggers are read as bools; each one found set is reset and answered with a Start
        // message carrying 0.5 to every component on the beast, e.g. Pickup gives
        // StartPickup(0.5).
        foreach (var trigger in new[] { "Pickup", "Throw", "Fall" })
            if (animator.GetBool(trigger))
            {
                animator.ResetTrigger(trigger);
                gameObject.SendMessage("Start" + trigger, 0.5f);
            }
    }
}

// Stands in for NGUI's UICamera: a touch that ends on a UI-layer collider clicks it.
public class UiClicks : MonoBehaviour
{
    public Camera Cam;

    void Update()
    {
        // Only a touch's Ended phase counts, so a button fires on lift; the ray reaches 100 units
        // and tests only mask 32, UiLayer.
        foreach (var touch in Input.touches)
            if (touch.phase == TouchPhase.Ended && Physics.Raycast(Cam.ScreenPointToRay(touch.position), out var hit, 100f, 1 << Scene.UiLayer))
                hit.collider.gameObject.SendMessage("OnClick");
    }
}

// Stands in for an NGUI button's notify list, wired in the scene's assets.
public class Click : MonoBehaviour
{
    public Action Action;

    void OnClick() => Action();
}
