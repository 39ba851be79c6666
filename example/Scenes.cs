// The editor's part: the prefabs and scenes that Unity's editor would hold; and the player's clicks, typing and stick.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab and scene for Host, and plays the player's input into them. Register must
/// run before the first scene is loaded, because it is the only place the builders are registered.
/// </summary>
public static class Scenes
{
    public static readonly string[] Maps = { "Grasslands", "Desert", "Snow", "Ruins" };

    public static void Register()
    {
        // Circle returns the object it is given, so one line names, sizes and keeps each object;
        // only the projectile gets a collider, of radius 0.1.
        GameObject projectile = Circle(Make("Projectile"), 0.1f), treads = Make("Treads"), explosion = Make("Explosion");
        projectile.tag = "Projectile";
        projectile.AddComponent<Projectile>().rig = projectile.AddComponent<Rigidbody2D>();
        // A trigger, so Host sends the contact as OnTriggerEnter2D, the message MineTrap answers.
        GameObject mine = Circle(Make("LiveMine"), 0.5f, true);
        mine.AddComponent<MineTrap>().damage = 2;

        GameObject tank = Circle(Make("Tank"), 0.5f);
        tank.tag = "Tank";
        // Layer 8 gives aiTank.lm the value 1 << 8 = 256 below.
        tank.layer = 8;
        tank.AddComponent<SpriteRenderer>();
        tank.AddComponent<AudioSource>();
        tank.AddComponent<PhotonView>();
        TankController controller = tank.AddComponent<TankController>();
        controller.rig = tank.AddComponent<Rigidbody2D>();
        controller.projectile = projectile;
        controller.treads = treads;
        controller.deathParticleEffect = explosion;
        // The muzzle is a child one unit above the tank's origin; TankController keeps only its
        // transform.
        controller.muzzle = Make("Muzzle", tank, 0, 1).transform;
        // Set reaches the non-public EngineSource field by reflection.
        Set(controller, "EngineSource", Make("Engine", tank).AddComponent<AudioSource>());
        tank.AddComponent<TankTreads>();

        GameObject ai = Circle(Make("AITank"), 0.5f);
        ai.AddComponent<Rigidbody2D>();
        AITank aiTank = ai.AddComponent<AITank>();
        aiTank.explosion = explosion;
        aiTank.projectile = projectile;
        aiTank.reloadSpeed = 1;
        aiTank.lm = 1 << tank.layer;
        // The detection trigger is a child with radius 4. Host skips pairs of colliders under one
        // root, so it never touches its own tank's body.
        Circle(Make("DetectionRadius", ai), 4, true).AddComponent<DetectionRadius>();
        Make("Muzzle", ai, 0, 1);

        // Prefab takes each object out of the live scene and files it under its name, where
        // Resources.Load and PhotonNetwork.Instantiate find it.
        Array.ForEach(new[] { projectile, treads, explosion, mine, tank, ai }, Host.Prefab);
        Host.AddScene("Stats", BuildStats);
        // Every map name shares the one BuildMap builder, so the maps differ only by scene name.
        Array.ForEach(Maps, map => Host.AddScene(map, BuildMap));
    }

    static void BuildStats()
    {
        Make("Lobby").AddComponent<Lobby>();
        Stats stats = Make("Stats").AddComponent<Stats>();
        StatsAccess access = Make("StatsAccess").AddComponent<StatsAccess>();
        // Type sets this field and invokes onEndEdit, which hands the name to StatsAccess.SetName.
        Make("PlayerNameInputField").AddComponent<InputField>().onEndEdit.AddListener(access.SetName);
        Buttons(Make("FirstTimeEnteringPanel"), stats, "Connected");
        stats.playerName = access.playerName = Label("PlayerName", null).gameObject;
        stats.leftbar = access.leftbar = Make("leftbar");
        stats.numOfCoins = Label("Coins", stats.leftbar).gameObject;
        stats.rightbar = access.rightbar = Make("rightbar");
        // Boosts come first and traps last, the order of Lobby's attributeKeys and shadowKeys. So
        // counts[..4] are the four boost labels and counts[4..] the four trap labels.
        string[] items = "AttackBoosts HealthBoosts SpeedBoosts ReloadBoosts BearTraps OilTraps PoisonTraps MineTraps".Split(' ');
        Text[] counts = Array.ConvertAll(items, item => Label(item, stats.rightbar));
        stats.numberOfAttributes = counts[..4];
        stats.numberOfShadows = counts[4..];
        // One panel per Lobby.Panel name in enum order, so (int)panel indexes it: Panel.Maps is 5,
        // giving MapsPanel.
        stats.panels = Array.ConvertAll(Enum.GetNames(typeof(Lobby.Panel)), p => Make(p + "Panel"));
        GameObject Panel(Lobby.Panel panel) => stats.panels[(int)panel];

        GameObject menu = access.menu = Panel(Lobby.Panel.Menu);
        Buttons(menu, stats, "OnOptionSelect OnStoreSelect OnRankingSelect OnCreditsSelect ChooseMap ModeLeft ModeRight QuickPlay");
        stats.modes = new[] { Label("OneVersusOne", menu), Label("AI", menu), Label("FreeForAll", menu) };
        Buttons(Panel(Lobby.Panel.Options), stats, "ChangeAudio ChangeQuality OnReturnToMenu");
        stats.AudioText = Label("AudioText", Panel(Lobby.Panel.Options), "ON");
        stats.QualityText = Label("QualityText", Panel(Lobby.Panel.Options));
        Buttons(Panel(Lobby.Panel.Store), stats, "BuyCoinsPrompt OnReturnToMenu");
        foreach (string item in items)
        {
            // Each buy button keeps its item's prefs key, such as NumberOfBearTraps, and its
            // price: 20 coins for a trap, 10 for a boost.
            ShopInfo info = Button("Buy" + item, Panel(Lobby.Panel.Store), stats.BuyPrompt).gameObject.AddComponent<ShopInfo>();
            info.key = "NumberOf" + item;
            info.price = item.EndsWith("Traps") ? 20 : 10;
        }
        Buttons(Panel(Lobby.Panel.Ranking), stats, "OnReturnToMenu");
        Buttons(Panel(Lobby.Panel.Credits), stats, "OnReturnToMenu");
        Buttons(Panel(Lobby.Panel.Maps), stats, "OnLeft OnRight OnReturnToMenu");
        stats.maps = Array.ConvertAll(Maps, map => Make(map, Panel(Lobby.Panel.Maps)));
        Buttons(Panel(Lobby.Panel.Buy), stats, "Buy Reject");
        Buttons(Panel(Lobby.Panel.BuyCoins), stats, "OnStoreSelect");
        // Hides all panels, both bars and every map and mode but the first, leaving the first map
        // and first mode as the shown choices.
        foreach (GameObject hidden in stats.panels.Concat(stats.maps.Skip(1)).Concat(stats.modes.Skip(1).Select(m => m.gameObject)).Append(stats.leftbar).Append(stats.rightbar))
        {
            hidden.SetActive(false);
        }

        stats.LoadingUI = Make("LoadingUI").AddComponent<Animator>();
        stats.LoadingText = Label("LoadingText", stats.LoadingUI.gameObject);
        GameObject dialog = Make("ConnectionDialog");
        Set(dialog.AddComponent<CheckInternetConnection>(), "DialogUI", Make("DialogUI", dialog));
        GestureUI gesture = Make("GestureUI").AddComponent<GestureUI>();
        Set(gesture, "m_Text", Label("GestureText", gesture.gameObject));
        Set(gesture, "Anim", gesture.gameObject.AddComponent<Animator>());
        Button("Gesture", null, () => gesture.SetText("Good game!"));
    }

    static void BuildMap()
    {
        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        // Two spawn points sit under the manager, at (-3, -4) and (3, -4).
        gm.spawnPoints = new[] { Make("SpawnPoint", gm.gameObject, -3, -4).transform, Make("SpawnPoint", gm.gameObject, 3, -4).transform }.ToList();
        Make("MainCamera").AddComponent<MainCamera>();
        // The AI tank is built from its prefab at (0, 4) and renamed AITank, so GameObject.Find
        // and the show command reach it by that name.
        UnityEngine.Object.Instantiate(Resources.Load("AITank"), new Vector3(0, 4), Quaternion.identity).name = "AITank";
        foreach (string method in "FireByButton BoostAttackByButton BoostHealthByButton BoostSpeedByButton BoostReloadSpeedByButton MineTrapButton".Split(' '))
        {
            // Each pass captures its own method name; a click looks up the public TankController
            // method of that name and runs it on the local tank.
            Button(method, null, () => typeof(TankController).GetMethod(method).Invoke(LocalTank(), null));
        }
    }

    /// <summary>
    /// Returns the tank whose PhotonView owner is this process's player, or null when there is
    /// none.
    /// </summary>
    public static TankController LocalTank() => Array.Find(UnityEngine.Object.FindObjectsOfType<TankController>(), t => t.photonView.isMine);

    public static void Click(string name)
    {
        // Selecting the button first lets BuyPrompt read which store button was clicked.
        EventSystem.current.currentSelectedGameObject = GameObject.Find(name);
        EventSystem.current.currentSelectedGameObject.GetComponent<Button>().onClick.Invoke();
    }

    public static void Type(string name, string text)
    {
        InputField field = GameObject.Find(name).GetComponent<InputField>();
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    public static void Wait(float seconds, Vector2 stick)
    {
        // Runs sixty frames a second, matching the fixed 1/60 deltaTime: 0.5 seconds runs 30
        // frames, and 0.51 runs 31.
        for (int frame = 0; frame < seconds * 60; frame++)
        {
            TankController tank = LocalTank();
            // Forward movement comes from the stick's y and turning from its x. With no local
            // tank, as in the Stats scene, the frames still run.
            tank?.Move(stick.y, stick.x);
            tank?.Turn(stick.y, stick.x);
            Host.Frame();
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        GameObject go = new(name);
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y);
        return go;
    }

    static GameObject Circle(GameObject go, float radius, bool trigger = false)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Button(string name, GameObject parent, Action onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static void Buttons(GameObject parent, Stats stats, string methods)
    {
        foreach (string method in methods.Split(' '))
        {
            // CreateDelegate binds the Stats method of that name and throws when Stats has none to
            // bind.
            Button(method, parent, (Action)Delegate.CreateDelegate(typeof(Action), stats, method));
        }
    }

    /// <summary>
    /// Only non-public instance fields are found; any other name leaves GetField null, and SetValue
    /// then throws.
    /// </summary>
    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
