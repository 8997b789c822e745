/*
 * Loads a mission or the menu through Play and checks scene behaviours by advancing engine time: a
 * timed self-deactivation, how long the tower fire lasts, spawn placement, button hover colours,
 * and a controller kept across a scene load. Times are probed just before and just after each
 * limit.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneObjectTests
{
    [Fact]
    public void DeactivateObjectTurnsItselfOffAfterItsTimeEachTimeItIsEnabled()
    {
        // The start text is still on at 2.9 seconds and off by 3.1; turning it back on restarts
        // the countdown, so the limit applies on each enable.
        Play.Mission();
        GameObject text = GameObject.Find("MissionStartText");
        Engine.Run(2.9f);
        Assert.True(text.activeSelf);
        Engine.Run(0.2f);
        Assert.False(text.activeSelf);
        text.SetActive(true);
        Engine.Run(3.1f);
        Assert.False(text.activeSelf);
    }

    [Fact]
    public void TowerBlastHidesTheTowersAndKeepsTheFireFiveSecondsAfterTheLastCall()
    {
        Play.Mission();
        TowerBlast blast = Play.Find<TowerBlast>("TowerBlast");
        // SetInitialReferences is sent first, and it hides the towers.
        Play.Send("TowerBlast", "SetInitialReferences");
        Assert.False(blast.Towers.activeSelf);
        Play.Send("TowerBlast", "EnableFireObjects");
        Engine.Run(4);
        // A second call 4 seconds after the first keeps every fire object on at 8 seconds; they go
        // out only 5 seconds after that second call, checked at 9.1.
        Play.Send("TowerBlast", "EnableFireObjects");
        Engine.Run(4);
        Assert.All(blast.AllParticleSystem, p => Assert.True(p.gameObject.activeSelf));
        Engine.Run(1.1f);
        Assert.All(blast.AllParticleSystem, p => Assert.False(p.gameObject.activeSelf));
    }

    [Fact]
    public void PlayerTakesThePlaceAndAnglesOfASpawnPoint()
    {
        Play.Mission();
        PlayerPositionSwitcher player = Play.Find<PlayerPositionSwitcher>("Player");
        // Both the position and the local angles must equal those of a single spawn point.
        Assert.Contains(player.randomPoints, p => p.position.Equals(player.transform.position)
            && p.localEulerAngles.Equals(player.transform.localEulerAngles));
    }

    [Fact]
    public void MenuButtonLabelTurnsBlackOnHoverAndWhiteOnExit()
    {
        Play.Start(Scenes.Menu);
        MenuButtonSwitcher button = Play.Find<MenuButtonSwitcher>("PlayButton");
        Play.Send("PlayButton", "PointerEnter");
        Assert.Equal(Color.black, button.theText.color);
        Play.Send("PlayButton", "PointerExit");
        Assert.Equal(Color.white, button.theText.color);
    }

    [Fact]
    public void FirstTestingControllerOutlivesASceneLoadAndTheCopyDestroysItself()
    {
        // Console output is captured across the menu start and the gameplay load, then sent back
        // to standard output before asserting.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Play.Start(Scenes.Menu);
        testing_gameCnotroller first = testing_gameCnotroller.instance;
        Engine.LoadScene(Scenes.Gameplay);
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        // The menu's instance must survive the load and be the only one left; the Unity bool check
        // on first fails if it was destroyed.
        Assert.True(first == testing_gameCnotroller.instance && first);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<testing_gameCnotroller>());
        string[] lines = output.ToString().Split(Environment.NewLine);
        // The log lines must appear in this order, with one instance line followed by one deleted
        // line.
        Assert.Equal(new[] { "printThisCall by instance", "printThiscall by new instance", "printThisCall by instance again",
            "printThiscall by new instance agian" }, lines.Where(l => l.StartsWith("printThis")));
        Assert.Equal(new[] { "instance", "deleted" }, lines.Where(l => l == "instance" || l == "deleted"));
    }
}
