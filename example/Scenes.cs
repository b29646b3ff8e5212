// The host's part that Unity's scene files would hold: the splash, the menu and five levels, built
// from the game's own classes. Art is blank placeholder sprites that carry only a name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene from plain objects and the game's components. The two dictionaries hold the
/// wiring that Host reads for its slide and click commands, and each menu or level build clears
/// them in Basics.
/// </summary>
public static class Scenes
{
    /// <summary>What each slider's change event calls, as the scene would wire it.</summary>
    public static readonly Dictionary<Slider, Action> SliderEvents = new Dictionary<Slider, Action>();

    /// <summary>The button objects that the scene wires to each panel method that has one, and the name a click reports when none is shown.</summary>
    public static readonly Dictionary<(GameObject panel, string method), (string name, GameObject[] buttons)> Buttons =
        new Dictionary<(GameObject panel, string method), (string name, GameObject[] buttons)>();

    /// <summary>
    /// Splash is added first and Menu second, so Host.Start's LoadLevel(0) comes right after. All
    /// five levels share the one Level builder, so they have the same layout and differ only in
    /// their names.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Splash", Splash);
        Engine.AddScene("Menu", Menu);
        for (int i = 1; i <= 5; i++)
            Engine.AddScene("Level" + i, Level);
    }

    static void Splash()
    {
        DemoSplashLoad splash = Make<DemoSplashLoad>("Splash");
        // The overlay image is a child of the splash object.
        splash.AlphaImage = Make<Image>("Overlay", splash.transform);
    }

    static void Menu()
    {
        // Basics runs first, so SoundMgr and Game exist before any menu object, and the wiring
        // dictionaries start empty.
        Basics();
        Transform prefabs = Prefabs();

        // Dressed gives the menu figure an OutfitSwitcher with a child renderer for each of its
        // empty fields.
        GameObject player = Dressed(Make("MenuPlayer")).gameObject;
        MenuMgr menu = Make<MenuMgr>("MenuMgr");

        // Panel tags the object TagMenu. Host.Show names the first active TagMenu object as the
        // open panel.
        MenuMain main = Panel<MenuMain>(menu, "Main");
        main.Player = player;
        main.Enemy = Make("MenuEnemy");
        // Player and Enemy are set above, so Fill skips them as non-null and creates children only
        // for the remaining fields.
        Fill(main);
        // After this, Host.Click sends a wired method only while its button object is active.
        // Otherwise it prints "no active" with the button's name.
        Wire(main, ("GoogleButton", "OnGoogleButton"), ("PlayButton", "OnLevelButton"), ("OptionButton", "OnOptionButton"),
            ("StoreButton", "OnStoreButton"), ("AdButton", "OnAdButton"));

        MenuLevelSelect levels = Panel<MenuLevelSelect>(menu, "Levels");
        levels.Grid = Make("Grid", levels.transform).transform;
        // Fill gives the prefab children for its fields, such as the Label and Treasure that
        // Host.Show reads for each level entry.
        LevelButton button = Fill(Make<LevelButton>("LevelButton", prefabs));
        // The Button and Animation go on the prefab itself, after Fill, because Fill fills fields
        // and does not add components to the owner.
        button.gameObject.AddComponent<Button>();
        button.gameObject.AddComponent<Animation>();
        levels.LevelButtonPrefab = button.gameObject;

        MenuOptions options = Fill(Panel<MenuOptions>(menu, "Options"));
        // Fill created the sliders. The slide command sets a slider's value and then calls the
        // action stored here, as the scene's change event would.
        SliderEvents[options.MusicSlider] = options.OnSetMusicVolume;
        SliderEvents[options.SoundSlider] = options.OnSetSoundVolume;

        // The menu's store has no Next or Restart: that is how it knows it is not in a level.
        MenuStore store = Panel<MenuStore>(menu, "Store");
        store.OutfitSwitch = Dressed(Make("StorePlayer", store.transform));
        // NextButton and RestartButton stay null here, yet WireStore still wires them. The value
        // null becomes the array {null}, so the recorded name falls back to the field name, and
        // clicking OnNext prints "no active NextButton".
        WireStore(Fill(store, "NextButton", "RestartButton"));

        Wire(Fill(Panel<MenuReward>(menu, "Reward")), ("ActionButton", "OnGameContinue"));
        // The Ad panel gets no Fill, so its fields stay as the component leaves them.
        Panel<MenuAd>(menu, "Ad");
    }

    /// <summary>
    /// One level, left to right: the start with its tutorial hint, a platform with the treasure
    /// above it, a dark zone, a human, portal A, a plate, the door it opens, portal B, a second
    /// human and a zombie in a pen.
    /// </summary>
    static void Level()
    {
        Game game = Basics();
        Transform prefabs = Prefabs();
        Make<GatherInput>("Input");

        // At x=0, y=0, with the camera's orthographicSize of 5 and aspect of 4/3, the view spans x
        // from about -6.67 to 6.67 and y from -5 to 5.
        game.Camera3D = Make<Camera>("Camera3D", null, 0, 0);
        game.Camera3D.transform.position = new Vector3(0, 0, -10);
        // The prefab gets a Follow and an Animation after Fill has made children for its fields.
        UIHealthBar bar = Fill(Make<UIHealthBar>("HealthBar", prefabs));
        bar.gameObject.AddComponent<Follow>();
        bar.gameObject.AddComponent<Animation>();
        game.HealthBarPrefab = bar.gameObject;
        game.BloodSystemPrefab = Make<ParticleSystem>("Blood", prefabs).gameObject;
        game.PortalSystemPrefab = Make<ParticleSystem>("PortalBurst", prefabs).gameObject;

        Transform canvas = Make("Canvas").transform;
        game.HealthBarPanel = Make("HealthBars", canvas);
        game.ActionMenu = Make("ActionMenu", canvas);
        game.LeftActionImage = Make<Image>("LeftAction", game.ActionMenu.transform);
        game.RightActionImage = Make<Image>("RightAction", game.ActionMenu.transform);
        // The action menu starts hidden, and Host.Show lists it only while it is active.
        game.ActionMenu.SetActive(false);
        game.EnterPortal = new Sprite { name = "EnterPortal" };
        game.EnterZombie = new Sprite { name = "EnterZombie" };

        // Boxes are centred on their objects, so the ground's top is at y -3.5 and the walls'
        // inner faces are at x -15 and 15.
        Solid("Ground", 0, -4, 40, 1);
        Solid("LeftWall", -17, 0, 4, 12);
        Solid("RightWall", 17, 0, 4, 12);
        // The platform's top is at y -1.7, below the treasure at -1.2.
        Solid("Platform", -10, -1.8f, 2, 0.2f).layer = LayerMask.NameToLayer("Platform");
        // The pen wall stands between the second human at x 10 and the zombie at x 14.
        Solid("PenWall", 12.5f, -2.75f, 0.5f, 1.5f);

        Text hint = Make<Text>("Hint", canvas);
        hint.text = "Arrows walk, Up jumps, Space acts";
        hint.gameObject.SetActive(false);
        // The hint starts inactive and is handed to the tutorial trigger as its object to show.
        Trigger<TutorialTrigger>("Tutorial", -13, -3, 3, 2).TutorialObjects = new[] { hint.gameObject };
        Trigger<DarkZone>("DarkZone", -6, -2.5f, 3, 3);
        game.Treasure = Trigger<TreasureTrigger>("Treasure", -10, -1.2f, 0.6f, 0.6f).gameObject;
        // The treasure starts inactive; Game.SpawnTreasure turns it on.
        game.Treasure.SetActive(false);

        // The door hangs from its top, so opening squashes it up out of the way.
        Door door = Make<Door>("Door", null, 5.5f, 1.5f);
        // With the pivot at y 1.5, the offset puts the box from y 1.5 down to -3.5, the ground's
        // top. Host.Show reports the height as size.y times localScale.y, so a shrinking scale
        // shows as a shrinking height.
        Box(door.gameObject, 1, 5).offset = new Vector2(0, -2.5f);
        WeightedTrigger plate = Trigger<WeightedTrigger>("Plate", 3.5f, -3.4f, 1.2f, 0.4f);
        // The plate gets an Art child holding a Fill renderer.
        Make<SpriteRenderer>("Fill", Make("Art", plate.transform).transform);
        plate.TargetDoors = new[] { door };
        plate.ResetTime = 2;

        Tube portalA = Portal("PortalA", 1);
        Tube portalB = Portal("PortalB", 7.5f);
        // Each portal's destination is the other one. A at x 1 and B at x 7.5 lie on either side
        // of the door at 5.5.
        portalA.Dest = portalB.transform;
        portalB.Dest = portalA.transform;

        // The player starts at x -13, inside the tutorial trigger, which spans x -14.5 to -11.5.
        GameObject player = Body("Player", -13, "Player", 100, 20, 3);
        player.tag = "TagPlayer";
        player.AddComponent<PlayerControls>();
        Dressed(player);
        // The JumpCollider is pointed back at the player's own Entity.
        player.AddComponent<JumpCollider>().ParentEntity = player.GetComponent<Entity>();
        game.Player = player;

        // The zombie is built like a human but on the Zombie layer. Game.FindTarget only counts
        // Humans entries that are on that layer.
        GameObject zombie = Human("Zombie", 14, "Zombie");
        GameObject trigger = Make("ZombieTrigger", zombie.transform);
        Box(trigger, 4, 2, true);
        trigger.AddComponent<ZombieTrigger>();
        zombie.AddComponent<ZombieControls>().ZombieTrigger = trigger;
        // The zombie is the third entry, so Take(2) gives HumanControls to the two humans only.
        game.Humans = new[] { Human("Human1", -2, "Human"), Human("Human2", 10, "Human"), zombie };
        foreach (GameObject human in game.Humans.Take(2))
            human.AddComponent<HumanControls>();

        MenuMgr menu = Make<MenuMgr>("MenuMgr", canvas);
        MenuGame play = Panel<MenuGame>(menu, "Game");
        // AdButtons is set before Fill, so Fill leaves it alone. Wiring the array records every ad
        // button, named after the first one.
        play.AdButtons = new[] { Make("AdButton", play.transform) };
        Wire(Fill(play), ("NextWindow", "OnNext"), ("AdButtons", "OnAdButton"));
        Make<Text>("TreasureCount", play.transform).gameObject.AddComponent<TreasureCounter>();
        // These two extra TagMenu objects have no panel component.
        Make("Panel1", menu.transform).tag = "TagMenu";
        Make("Panel2", menu.transform).tag = "TagMenu";
        MenuStore store = Panel<MenuStore>(menu, "Store");
        // The level's store dresses the player itself. Fill runs with no skips here, so Next and
        // Restart buttons exist in a level.
        store.OutfitSwitch = player.GetComponent<OutfitSwitcher>();
        WireStore(Fill(store));
        Wire(Fill(Panel<MenuReward>(menu, "Reward")), ("ActionButton", "OnGameContinue"));
        Panel<MenuAd>(menu, "Ad");
    }

    /// <summary>SoundMgr first, with one clip per SoundID, then the Game with its outfits.</summary>
    static Game Basics()
    {
        SliderEvents.Clear();
        Buttons.Clear();
        SoundMgr sound = Make<SoundMgr>("SoundMgr");
        // There is one blank clip per SoundID name, in the enum's value order.
        sound.SFXList = Enum.GetNames(typeof(SoundID)).Select(n => new AudioClip { name = n }).ToArray();
        sound.Sounds = new List<GameObject>();

        Game game = Make<Game>("GameControl");
        // The Demon is at index 0 and is the only free outfit.
        game.OutfitList = new[]
        {
            Outfit("Demon", 0, 0, 0, 0, "Your own skin."),
            Outfit("Knight", 500, 0.5f, 0, 0, "Half as tough again."),
            Outfit("Pirate", 1500, 0, 0.5f, 0.2f, "Hits harder, runs faster."),
        };
        return game;
    }

    /// <summary>A free outfit comes unlocked; the bonuses go to demon and zombies alike.</summary>
    static Outfit Outfit(string name, int cost, float health, float damage, float speed, string details)
    {
        // A cost of 0 unlocks all four pieces. Knight pieces cost 500 each and start locked. Game
        // gives a quarter of the bonuses per piece worn, so two Knight pieces add 0.25 health.
        return new Outfit
        {
            Name = name, DetailText = details,
            Head = new Sprite { name = name + "Head" }, Mouth = new Sprite { name = name + "Mouth" }, Eye = new Sprite { name = name + "Eye" },
            Hand = new Sprite { name = name + "Hand" }, Foot = new Sprite { name = name + "Foot" }, Body = new Sprite { name = name + "Body" },
            HeadCost = cost, BodyCost = cost, HandsCost = cost, FeetCost = cost,
            HeadUnlocked = cost == 0, BodyUnlocked = cost == 0, HandsUnlocked = cost == 0, FeetUnlocked = cost == 0,
            DemonHealthBonus = health, DemonDamageBonus = damage, DemonSpeedBonus = speed,
            ZombieHealthBonus = health, ZombieDamageBonus = damage, ZombieSpeedBonus = speed,
        };
    }

    /// <summary>Prefabs are active objects under an inactive root, so they never run themselves.</summary>
    static Transform Prefabs()
    {
        GameObject root = Make("Prefabs");
        // Because the root is inactive, nothing under it is active in the hierarchy, though the
        // children's own flags stay on.
        root.SetActive(false);
        return root.transform;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // The position is set after parenting, so it is local to the parent. With a null parent it
        // is the world position.
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static T Panel<T>(MenuMgr menu, string name) where T : Component
    {
        T panel = Make<T>(name, menu.transform);
        panel.gameObject.tag = "TagMenu";
        return panel;
    }

    /// <summary>
    /// Fills a component's still-empty object fields with new children named after the fields;
    /// a plain GameObject gets an Animation for the menus' intros.
    /// </summary>
    static T Fill<T>(T owner, params string[] skip) where T : Component
    {
        // Only fields that are still null and not named in skip are filled, so fields set
        // beforehand survive. Value-type fields are never null and are left as they are.
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.GetValue(owner) == null && !skip.Contains(f.Name)))
        {
            if (f.FieldType == typeof(GameObject))
                f.SetValue(owner, Make<Animation>(f.Name, owner.transform).gameObject);
            else if (f.FieldType == typeof(Transform))
                f.SetValue(owner, Make(f.Name, owner.transform).transform);
            else if (f.FieldType.IsSubclassOf(typeof(Component)))
                f.SetValue(owner, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(f.FieldType).Invoke(Make(f.Name, owner.transform), null));
        }
        return owner;
    }

    static void WireStore(MenuStore store)
    {
        foreach (string piece in new[] { "Head", "Body", "Hands", "Feet" })
            Wire(store, (piece + "UseButton", "On" + piece + "Button"), (piece + "BuyButton", "On" + piece + "BuyButton"));
        Wire(store, ("NextButton", "OnNext"), ("RestartButton", "OnRestart"), ("BackButton", "OnBackButton"));
    }

    /// <summary>Records the button object (or objects) in each field as the one that carries the method.</summary>
    static T Wire<T>(T panel, params (string button, string method)[] links) where T : Component
    {
        foreach (var (button, method) in links)
        {
            // Each button string must name a public field of T.
            object value = typeof(T).GetField(button).GetValue(panel);
            // A single object is wrapped in a one-element array, so Click can test any kind of
            // entry the same way.
            GameObject[] buttons = value as GameObject[] ?? new[] { value as GameObject };
            // Entries are keyed by the panel object and the method. Wiring the same pair again
            // replaces the earlier entry.
            Buttons[(panel.gameObject, method)] = (buttons[0]?.name ?? button, buttons);
        }
        return panel;
    }

    static OutfitSwitcher Dressed(GameObject body)
    {
        return Fill(body.AddComponent<OutfitSwitcher>());
    }

    static BoxCollider2D Box(GameObject go, float width, float height, bool trigger = false)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Solid(string name, float x, float y, float width, float height)
    {
        GameObject go = Make(name, null, x, y);
        Box(go, width, height);
        return go;
    }

    static T Trigger<T>(string name, float x, float y, float width, float height) where T : Component
    {
        T t = Make<T>(name, null, x, y);
        Box(t.gameObject, width, height, true);
        return t;
    }

    static Tube Portal(string name, float x)
    {
        Tube tube = Trigger<Tube>(name, x, -3, 1, 2);
        for (int i = 0; i < tube.PortalGraphics.Length; i++)
            tube.PortalGraphics[i] = Make("Ring" + i, tube.transform);
        return tube;
    }

    /// <summary>An entity standing on the ground, with its Art (Animator) child.</summary>
    static GameObject Body(string name, float x, string layer, float health, float attack, float speed)
    {
        // At y -3 with a box 1 high, the body's bottom sits at -3.5, exactly on the ground's top.
        GameObject go = Make(name, null, x, -3);
        go.layer = LayerMask.NameToLayer(layer);
        go.AddComponent<Rigidbody2D>();
        Box(go, 0.8f, 1);
        Entity entity = go.AddComponent<Entity>();
        entity.MaxHealth = health;
        entity.Attack = attack;
        entity.Speed = speed;
        entity.ImpactForce = 4;
        entity.Art = Make("Art", go.transform);
        // The Animator goes on the Art child, where HumanControls looks for it.
        entity.Art.AddComponent<Animator>();
        return go;
    }

    /// <summary>A human facing left, towards the start, with its sprite sets and its gun.</summary>
    static GameObject Human(string name, float x, string layer)
    {
        GameObject go = Body(name, x, layer, 40, 5, 2);
        // Facing left means FindTarget only sees targets at a lower x than the human.
        go.GetComponent<Entity>().Facing = -Vector2.right;
        AnimEvent gun = go.GetComponent<Entity>().Art.AddComponent<AnimEvent>();
        gun.Damage = 10;
        gun.ImpactForce = 50;
        HumanSprites sprites = go.AddComponent<HumanSprites>();
        sprites.Human = new[] { Make<SpriteRenderer>("HumanSprite", gun.transform) };
        sprites.Zombie = new[] { Make<SpriteRenderer>("ZombieSprite", gun.transform) };
        sprites.Guard = new[] { Make<SpriteRenderer>("GuardSprite", gun.transform) };
        sprites.PlayerZombie = new[] { Make<SpriteRenderer>("PlayerZombieSprite", gun.transform) };
        // Only the human sprite starts enabled; the zombie, guard and player-zombie sets start
        // hidden.
        foreach (SpriteRenderer r in sprites.Zombie.Concat(sprites.Guard).Concat(sprites.PlayerZombie))
            r.enabled = false;
        return go;
    }
}
