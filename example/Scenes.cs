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

    static readonly string[] Guns = { "Rifle M20", "ShotGun", "MP5", "M4", "AK47", "Grenade" };

    static void BuildMenu()
    {
        Add<AdsManager>("AdsManager");
        Add<GunStoreController>("GunStoreController");
        Add<GameDataReader>("GameData");
        GameController canvas = Add<GameController>("GameController");
        canvas.gameObject.AddComponent<UIEffects>();
        canvas.popup = Add<PopUp>(Engine.Asset("Popup")).gameObject;

        GameObject play = Add<MenuButtonSwitcher>("PlayButton").gameObject;
        play.AddComponent<ButtonClickActions>();
        play.AddComponent<AudioSource>();

        UIManager levels = Add<UIManager>("UIManager");
        levels.gameObject.AddComponent<AudioSource>();
        levels.LoadingObj = Engine.Asset("Loading");
        levels.LoadingObj.AddComponent<Loading>();
        levels.GunSprites = Array.ConvertAll(Guns, gun => new Sprite { name = gun });
        levels.DAILY_TIME.transform.SetParent(levels.DailyUIObj.transform);
        levels.CONTRACTS.transform.SetParent(levels.SupportUIObj.transform);

        GunStoreUICnotroller store = Add<GunStoreUICnotroller>("GunStore", canvas.transform);
        canvas.menus = new[] { store.gameObject };
        store.WeaponArray = Array.ConvertAll(Guns, gun => Make(gun, store.transform));
        Text[] gunNames = { store.ShotGunText, store.MP5Text, store.M4Text, store.AK47Text, store.GrenadeText };
        for (int i = 0; i < gunNames.Length; i++) gunNames[i].text = Guns[i + 1];
        foreach (GameObject panel in new[] { store.SkinPanel, store.NotEnoughMoney, store.PurchaseTimeUp, store.EarnedCash, store.VideoNotAvaible })
            panel.SetActive(false);
        store.ItemName.transform.SetParent(store.PurchaseTimeUp.transform);

        StoreMangerDirect direct = Add<StoreMangerDirect>("StoreDirect");
        direct.WeaponArray = Array.ConvertAll(Guns[..5], gun => Make(gun, direct.transform));

        Add<testing_gameCnotroller>("TestingController");
        Add<testing2>("Testing");
    }

    static void BuildGameplay()
    {
        Add<testing_gameCnotroller>("TestingController");

        PlayerPositionSwitcher player = Add<PlayerPositionSwitcher>("Player");
        player.tag = "Player";
        player.randomPoints = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            player.randomPoints[i] = Make("SpawnPoint" + (i + 1)).transform;
            player.randomPoints[i].position = new Vector3(i * 50, 10, 100);
            player.randomPoints[i].localEulerAngles = new Vector3(0, i * 90, 0);
        }

        TowerBlast blast = Add<TowerBlast>("TowerBlast");
        blast.Towers = Make("Towers");
        blast.AllParticleSystem = new[] { Add<ParticleSystem>("Fire1", blast.transform), Add<ParticleSystem>("Fire2", blast.transform) };
        foreach (ParticleSystem fire in blast.AllParticleSystem) fire.gameObject.SetActive(false);

        Text start = Add<Text>("MissionStartText");
        start.text = "Mission started";
        start.gameObject.AddComponent<DeactivateObject>();
    }

    public static GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A new object holding T, with a child named after each of T's public Text, Image, Button and
    /// GameObject fields that is still empty.</summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Add<T>(Make(name, parent));
    }

    public static T Add<T>(GameObject go) where T : Component, new()
    {
        T component = go.AddComponent<T>();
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
