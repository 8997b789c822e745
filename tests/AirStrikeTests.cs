/*
 * Tests the air strike, its stock popup, gun selection and the air strike store on the stub
 * engine. Each test starts a scene through Play, sends messages to objects by name and moves
 * simulated time with Engine.Run. It then reads back UI components, PlayerPrefs, Time.timeScale
 * and the labels drawn. A before callback sets PlayerPrefs ahead of the scene start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AirStrikeTests
{
    static InGameController Game { get { return Play.Find<InGameController>("InGameController"); } }

    [Fact]
    public void AnAirStrikeFliesOffTheWayThePlayerFacesAndHitsEnemiesInItsRadius()
    {
        Play.Mission();
        Assert.Equal("2", Game.AirStrikeCount.text);
        // Moved 1000 units along z so the civilian stays outside the strike's radius and must
        // survive it.
        GameObject.Find("Civilian").transform.position = new Vector3(0, 0, 1000);
        Play.Send("InGameController", "FireAirStrike");
        Assert.False(Game.AirStrikeButton.interactable);
        Assert.Equal("1", Game.AirStrikeCount.text);
        Assert.Equal(1, PlayerPrefs.GetInt("TotalAirStrike"));
        // The strike lands between 1.9 s and 2.1 s after firing: the target is still there at 1.9
        // s and gone by 2.1 s.
        Engine.Run(1.9f);
        Assert.NotNull(GameObject.Find("Target"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Target"));
        Assert.Null(GameObject.Find("AirStrike"));
        Assert.NotNull(GameObject.Find("Civilian"));
        Engine.Run(1);
        Assert.True(Game.AirStrikeButton.interactable);
    }

    [Fact]
    public void WithNoStockThePopupStopsTimeUntilItIsClosed()
    {
        Play.Mission(before: () => PlayerPrefs.SetInt("TotalAirStrike", 0));
        Play.Send("InGameController", "FireAirStrike");
        Assert.True(Game.AirStrikePopUp.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Play.Send("InGameController", "CloseAirStrikePop");
        Assert.False(Game.AirStrikePopUp.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AVideoRefillsTheStockAndClosesThePopup()
    {
        Play.Mission(before: () => PlayerPrefs.SetInt("TotalAirStrike", 0));
        Play.Send("InGameController", "FireAirStrike");
        Play.Send("InGameController", "WatchVideo");
        Assert.Equal(2, PlayerPrefs.GetInt("TotalAirStrike"));
        Assert.Equal("2", Game.AirStrikeCount.text);
        Assert.False(Game.AirStrikePopUp.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PickingAGunLoadsAllWeaponsSwitchesToItThenRemovesTheOthers()
    {
        Play.Mission();
        GameObject[] weapons = Play.Find<PlayerWeapons>("Player").weaponOrder;
        Play.Send("GunSelection", "SelectGun", "2");
        Assert.Equal(2, Constants.gunIndex);
        // At 0.6 s weapons 1 and 4 are both active, as every weapon is loaded first; by 2.1 s only
        // the chosen AK47 is left.
        Engine.Run(0.6f);
        Assert.True(weapons[1].activeSelf && weapons[4].activeSelf);
        Engine.Run(1.5f);
        Assert.Equal(new[] { "AK47" }, weapons.Where(w => w.activeSelf).Select(w => w.name));
        Play.Send("InGameController", "ChangeWeapon");
        Assert.Equal(new[] { "Rifle M20" }, weapons.Where(w => w.activeSelf).Select(w => w.name));
    }

    [Fact]
    public void TheMenuStoreAsksBillingForAirStrikesAndBackClosesIt()
    {
        Play.Start(Scenes.Menu);
        Assert.Contains("Buy Air Strikes", Engine.Labels);
        // Engine.Click queues a point that GUI.Button reads in the next frame, so an Engine.Run(0)
        // follows each click.
        Engine.Click(200, 400);
        Engine.Run(0);
        // The buy button reaches billing but grants nothing itself, so the stock key is still
        // absent.
        Assert.False(PlayerPrefs.HasKey("TotalAirStrike"));
        Engine.Click(1300, 100);
        Engine.Run(0);
        Assert.Equal(new[] { "click", "click" }, Play.Find<SoundsGame>("__SoundsGame").oneshotSource.played.Select(c => c.name));
        // The store is still drawn in the frame that handles Back, so one more frame runs before
        // no labels are left.
        Engine.Run(0);
        Assert.Empty(Engine.Labels);
    }

    [Fact]
    public void InAMatchTheStoreShowsForTheActivityAndBackResumesTime()
    {
        Play.Mission();
        Play.Find<ActivityPlayer>("ActivityPlayer").isStoreActive = true;
        Time.timeScale = 0;
        Engine.Run(0);
        Assert.Contains("Buy Air Strikes", Engine.Labels);
        Engine.Click(1300, 100);
        Engine.Run(0);
        Assert.False(Play.Find<ActivityPlayer>("ActivityPlayer").isStoreActive);
        Assert.Equal(1f, Time.timeScale);
    }
}
