/*
 * Builds the menu and gameplay scenes in code for Engine. Register hands each builder to Engine,
 * which runs it in LoadScene while waking is held back, so every field set here is in place before
 * any Awake runs; afterwards, components wake in the order they were created. Add fills the UI and
 * panel references that scripts expect, without prefab data. Make gives bare objects, and
 * BuildLevel and Enemy fill the gameplay levels that GameMaster later picks from.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The two scenes, built in code as the engine would load them from the project's scene files.</summary>
public static class Scenes
{
    public const string Menu = "Menu";
    public const string Gameplay = "ModernArmySniper";

    public static void Register()
    {
        Engine.RegisterScene(Menu, BuildMenu);
        Engine.RegisterScene(Gameplay, BuildGameplay);
    }

    /// <summary>
    /// The order matters: the store Text labels take entries 1 to 5, and Guns[..5] drops Grenade
    /// for weapon lists. The names must equal GunStoreController's GunName values, which lookups
    /// compare exactly.
    /// </summary>
    static readonly string[] Guns = { "Rifle M20", "ShotGun", "MP5", "M4", "AK47", "Grenade" };

    static void BuildMenu()
    {
        // Created first, so AdsManager.Instance, set in its Awake, exists before any later
        // script's Awake runs.
        Add<AdsManager>("AdsManager");
        Sounds();
        Add<GunStoreController>("GunStoreController");
        // Its Awake reads the GameData resource, so that resource must exist when the menu loads.
        Add<GameDataReader>("GameData");
        GameController canvas = Add<GameController>("GameController");
        canvas.gameObject.AddComponent<UIEffects>();
        // The popup is the asset object itself, kept out of the scene, and not a scene copy.
        canvas.popup = Add<PopUp>(Engine.Asset("Popup")).gameObject;

        GameObject play = Add<MenuButtonSwitcher>("PlayButton").gameObject;
        play.AddComponent<ButtonClickActions>();
        // ButtonClickActions.click plays through GetComponent<AudioSource>, so the source must sit
        // on this same object.
        play.AddComponent<AudioSource>();

        UIManager levels = Add<UIManager>("UIManager");
        levels.gameObject.AddComponent<AudioSource>();
        levels.LoadingObj = Engine.Asset("Loading");
        levels.LoadingObj.AddComponent<Loading>();
        // One named sprite per gun, in the same order as Guns.
        levels.GunSprites = Array.ConvertAll(Guns, gun => new Sprite { name = gun });
        // DAILY_TIME, which Add filled as a UIManager child, moves under DailyUIObj so it shows
        // and hides with that panel; CONTRACTS likewise goes under SupportUIObj.
        levels.DAILY_TIME.transform.SetParent(levels.DailyUIObj.transform);
        levels.CONTRACTS.transform.SetParent(levels.SupportUIObj.transform);

        GunStoreUICnotroller store = Add<GunStoreUICnotroller>("GunStore", canvas.transform);
        // GameController.OpenMenu activates menus by object name, so OpenMenu("GunStore") shows
        // this store.
        canvas.menus = new[] { store.gameObject };
        store.WeaponArray = Array.ConvertAll(Guns, gun => Make(gun, store.transform));
        Text[] gunNames = { store.ShotGunText, store.MP5Text, store.M4Text, store.AK47Text, store.GrenadeText };
        // Label i takes Guns[i + 1]: ShotGunText gets "ShotGun" and GrenadeText gets "Grenade";
        // "Rifle M20" has no label here.
        for (int i = 0; i < gunNames.Length; i++) gunNames[i].text = Guns[i + 1];
        // These panels start hidden and appear only when something activates them.
        foreach (GameObject panel in new[] { store.SkinPanel, store.NotEnoughMoney, store.PurchaseTimeUp, store.EarnedCash, store.VideoNotAvaible })
            panel.SetActive(false);
        store.ItemName.transform.SetParent(store.PurchaseTimeUp.transform);

        StoreMangerDirect direct = Add<StoreMangerDirect>("StoreDirect");
        // Guns[..5] is the first five names, Rifle M20 to AK47.
        direct.WeaponArray = Array.ConvertAll(Guns[..5], gun => Make(gun, direct.transform));

        Add<testing_gameCnotroller>("TestingController");
        Add<testing2>("Testing");
        MainMenu menu = Add<MainMenu>("MainMenu");
        menu.isStoreActive = true;
        // The menu scene has no ActivityPlayer, so its air strike store gets null for it.
        AirStrikeStore(menu, null);
    }

    /// <summary>
    /// A single AudioSource on the object plays all three clips; the clips carry only names.
    /// </summary>
    static SoundsGame Sounds()
    {
        SoundsGame sounds = Add<SoundsGame>("__SoundsGame");
        sounds.oneshotSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.objectiveSound = new AudioClip { name = "objective" };
        sounds.hintSound = new AudioClip { name = "hint" };
        sounds.buttonClickSound = new AudioClip { name = "click" };
        return sounds;
    }

    /// <summary>
    /// Shared by both scenes; only the gameplay scene passes an ActivityPlayer.
    /// </summary>
    static void AirStrikeStore(MainMenu menu, ActivityPlayer activity)
    {
        Store_AirStrike store = Add<Store_AirStrike>("Store_AirStrike");
        store.mainmenu = menu;
        store.activityPlayer = activity;
        store.wMenu = new GUIStyle();
        store.bgPause = new Texture { name = "bgPause" };
        store.openIabTest = store.gameObject.AddComponent<OpenIABTest>();
    }

    static void BuildGameplay()
    {
        Add<testing_gameCnotroller>("TestingController");
        Add<AdsManager>("AdsManager");
        Add<Greyman.OffScreenIndicator>("OffScreenIndicator");
        SoundsGame sounds = Sounds();
        // InputControl.GetGunName indexes this list by Constants.gunIndex, so only indexes 0 to 3
        // name a gun.
        Add<GunSelectionScript>("GunSelection").guns = new[] { "Rifle M20", "M4", "AK47", "MP5" };

        PlayerPositionSwitcher player = Add<PlayerPositionSwitcher>("Player");
        player.tag = "Player";
        player.randomPoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            player.randomPoints[i] = Make("SpawnPoint" + (i + 1)).transform;
            // i = 0, 1, 2 give x = -10, 0, 10 at height 10, each turned -5, 0 or 5 degrees about
            // the vertical axis.
            player.randomPoints[i].position = new Vector3(i * 10 - 10, 10, 0);
            player.randomPoints[i].localEulerAngles = new Vector3(0, i * 5 - 5, 0);
        }
        ApplySkinHandler gun = Add<ApplySkinHandler>("Gun", player.transform);
        gun.meshes = new[] { gun.gameObject.AddComponent<MeshRenderer>() };
        gun.originalSkin = new Texture { name = "OriginalSkin" };
        gun.newSkin = new Texture { name = "NewSkin" };
        PlayerWeapons weapons = player.gameObject.AddComponent<PlayerWeapons>();
        GameObject weaponSet = Make("Weapons", player.transform);
        weapons.weaponOrder = Array.ConvertAll(Guns[..5], name => Make(name, weaponSet.transform));
        // Only weaponOrder[0] stays active, which matches InputControl starting with currentWeapon
        // 0.
        for (int i = 1; i < weapons.weaponOrder.Length; i++) weapons.weaponOrder[i].SetActive(false);

        GameMaster master = Add<GameMaster>("GameMaster");
        master.playerObj = player.gameObject;
        master.gameplaySounds = sounds;
        // The objective count sets how many levels are built, so this resource must load.
        master.objectiveManager = Resources.Load<ObjectiveManager>("GameObjectives");
        // GameMaster.GameOver sets this text and shows the panel, so the text belongs under it.
        master.gameOverText.transform.SetParent(master.gameOverPanel.transform);
        master.gameOverPanel.SetActive(false);
        // levelCompletePanel was filled by Add<GameMaster>, so the label can be parented to it
        // here.
        Add<Text>("LevelCompleteText", master.levelCompletePanel.transform).text = "Mission complete";
        master.levelCompletePanel.SetActive(false);
        GameObject ragdoll = Engine.Asset("Ragdoll");
        master.levels = new GameObject[master.objectiveManager.objectives.Count];
        // GameMaster's Awake needs levels filled, and it runs only after this builder returns; it
        // then activates only the level saved in prefs.
        for (int i = 0; i < master.levels.Length; i++) master.levels[i] = BuildLevel(i, ragdoll);

        Objectives objectives = Add<Objectives>("ObjectivesPanel");
        master.objectives = objectives;
        // The hint items come from an asset object that is kept out of the scene.
        objectives.itemPrefab = Add<ObjectiveItem>(Engine.Asset("ObjectiveItem"));
        objectives.uiGroup = Make("Hints", objectives.transform).transform;
        objectives.waitBeforeNextHint = 3;

        TowerBlast blast = Add<TowerBlast>("TowerBlast");
        blast.Towers = Make("Towers");
        blast.AllParticleSystem = new[] { Add<ParticleSystem>("Fire1", blast.transform), Add<ParticleSystem>("Fire2", blast.transform) };
        // The fires start hidden.
        foreach (ParticleSystem fire in blast.AllParticleSystem) fire.gameObject.SetActive(false);

        Text start = Add<Text>("MissionStartText");
        start.text = "Mission started";
        start.gameObject.AddComponent<DeactivateObject>();
        Add<TimerManager>("TimerManager");

        MainMenu menu = Add<MainMenu>("MainMenu");
        GameObject strike = Engine.Asset("AirStrike");
        strike.AddComponent<air_strike_movement>();
        // set runs before Add's filling loop, so AirStrikePrefab is already non-null and Add makes
        // no empty child for it.
        InGameController game = Add<InGameController>("InGameController", null, c => c.AirStrikePrefab = strike);
        // InputControl looks up PlayerWeapons and GunSelectionScript in its Awake, and both are
        // built above by then.
        game.inputcontroller = player.gameObject.AddComponent<InputControl>();
        game.menucontroller = menu;
        game.playerweapons = weapons;
        game.AirStrikeText.transform.SetParent(game.AirStrikePopUp.transform);
        game.AirStrikeText.text = "No air strikes left";
        // The popup starts hidden, with its text already under it.
        game.AirStrikePopUp.SetActive(false);
        AirStrikeStore(menu, Add<ActivityPlayer>("ActivityPlayer"));
    }

    /// <summary>Levels take turns: a target among people, a target mission of armed enemies, a sniper.</summary>
    static GameObject BuildLevel(int index, GameObject ragdoll)
    {
        GameObject level = Make("Level" + (index + 1));
        // Inactive, so LoadScene's waking pass skips its enemies until GameMaster activates this
        // level.
        level.SetActive(false);
        Level info = level.AddComponent<Level>();
        // index % 3 picks the kind: 0 gives a target, 1 a target mission, 2 a sniper; for example,
        // Level5 (index 4) is a target mission.
        info.isTargetMission = index % 3 == 1;
        if (index % 3 == 0)
        {
            EnemyHandler target = Enemy("Target", level, EnemyHandler.EnemyType.Target, ragdoll);
            target.alertOthers = target.indicate = true;
            target.gameObject.AddComponent<SWS.splineMove>();
            // Killing this civilian ends the game.
            Enemy("Civilian", level, EnemyHandler.EnemyType.NPC, ragdoll).isGameOverOnKill = true;
            Enemy("Guard", level, EnemyHandler.EnemyType.Guard, ragdoll).gameObject.AddComponent<SWS.splineMove>();
            Enemy("Underling", level, EnemyHandler.EnemyType.UnderlingIdle, ragdoll);
        }
        else if (info.isTargetMission)
        {
            // GameMaster counts EnemyActive enemies into Constants.targetEnemies, so this branch
            // adds two.
            Enemy("Enemy1", level, EnemyHandler.EnemyType.EnemyActive, ragdoll).shoot = true;
            Enemy("Enemy2", level, EnemyHandler.EnemyType.EnemyActive, ragdoll).alertOthers = true;
            Enemy("Civilian", level, EnemyHandler.EnemyType.NPC, ragdoll).isGameOverOnKill = true;
        }
        else
        {
            Enemy("Sniper", level, EnemyHandler.EnemyType.TargetSniper, ragdoll).indicate = true;
            Enemy("Thug", level, EnemyHandler.EnemyType.NonTargetEnemy, ragdoll);
        }
        return level;
    }

    static EnemyHandler Enemy(string name, GameObject level, EnemyHandler.EnemyType type, GameObject ragdoll)
    {
        EnemyHandler enemy = Make(name, level.transform).AddComponent<EnemyHandler>();
        // childCount already includes this enemy, so the first, second and third enemies sit at x
        // = -8, 0 and 8, each 100 units ahead.
        enemy.transform.position = new Vector3(level.transform.childCount * 8 - 16, 0, 100);
        enemy.enemyType = type;
        enemy.anim = enemy.gameObject.AddComponent<Animator>();
        enemy.ragdoll = ragdoll;
        enemy.sniperShot = new AudioClip { name = "sniperShot" };
        return enemy;
    }

    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        // Passing false keeps the default local transform, and a null parent leaves the object at
        // the root.
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A new object holding T, with a child named after each of T's public Text, Image, Button and
    /// GameObject fields that is still empty.</summary>
    public static T Add<T>(string name, Transform parent = null, Action<T> set = null) where T : Component, new()
    {
        return Add<T>(Make(name, parent), set);
    }

    /// <summary>
    /// set runs before the fields are filled, so any field it assigns is left alone.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> set = null) where T : Component, new()
    {
        T component = go.AddComponent<T>();
        if (set != null) set(component);
        // Public instance fields include inherited ones; only exact GameObject, Text, Image or
        // Button types are filled, and arrays and other types stay null.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(component) != null) continue;
            if (field.FieldType == typeof(GameObject)) field.SetValue(component, Make(field.Name, component.transform));
            else if (field.FieldType == typeof(Text) || field.FieldType == typeof(Image) || field.FieldType == typeof(Button))
                field.SetValue(component, Make(field.Name, component.transform).AddComponent(field.FieldType));
        }
        return component;
    }
}
