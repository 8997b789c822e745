using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene as the example does and delivers the player's clicks.</summary>
static class Play
{
    public static void Start(string scene, System.Action before = null)
    {
        Engine.Reset();
        if (before != null) before();
        Scenes.Register();
        Engine.LoadScene(scene);
        Engine.Run(0);
    }

    /// <summary>Chooses the level in the menu, with the levels before it unlocked, and presses Play.</summary>
    public static void Mission(string series = "Primary", int level = 1, System.Action before = null)
    {
        Start(Scenes.Menu, () =>
        {
            PlayerPrefs.SetInt("Glasgow" + series + "_LevelComp", level + 1);
            if (before != null) before();
        });
        Send("UIManager", "Draw", series);
        Send("PlayButton", "PlaGame");
        Engine.Run(0);
    }

    public static void Send(string objectName, string method, object arg = null)
    {
        GameObject.Find(objectName).SendMessage(method, arg);
        Engine.EndFrame();
    }

    public static T Find<T>(string objectName) where T : Component
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }
}
