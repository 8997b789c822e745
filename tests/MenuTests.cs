/*
 * Drives the menu scene through the Play helper and checks the level screen, the gun store and the
 * direct store against what they leave in PlayerPrefs and in their UI fields. Each test resets the
 * engine, seeds PlayerPrefs in the callback that Play.Start runs before the scene loads, then
 * delivers clicks with Play.Send, which ends a frame after each message. Every test shares
 * PlayerPrefs and the engine, and the assembly disables parallel test runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looked up again on every read instead of cached, so after a scene load or a Destroy the
    /// property returns whatever object the scene holds at that moment.
    /// </summary>
    static UIManager Levels { get { return UnityEngine.Object.FindObjectOfType<UIManager>(); } }
    static GunStoreUICnotroller Store { get { return UnityEngine.Object.FindObjectOfType<GunStoreUICnotroller>(); } }

    /// <summary>
    /// The stored counter is one past the highest playable level: the default 2 leaves only level 1
    /// open, and 4 opens levels 1 to 3.
    /// </summary>
    static void Start(int primaryLevelComp = 2, int cash = 0)
    {
        // Written inside the callback so both keys exist before the menu's startup code reads
        // them.
        Play.Start(Scenes.Menu, () =>
        {
            PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", primaryLevelComp);
            PlayerPrefs.SetInt("total_cash", cash);
        });
    }

    [Fact]
    public void LevelScreenOpensOnTheHighestUnlockedLevelAndWrapsThroughUnlockedOnes()
    {
        Start(4);
        Assert.Equal("3/15", Levels.LEVEL.text);
        string[] seen = new string[4];
        // From level 3, two nextLevel presses wrap past the last open level to 1 and then 2; two
        // prevLevel presses then go to 1 and wrap back to 3, so locked levels 4 to 15 are never
        // shown.
        for (int i = 0; i < 2; i++) { Play.Send("UIManager", "nextLevel"); seen[i] = Levels.LEVEL.text; }
        for (int i = 2; i < 4; i++) { Play.Send("UIManager", "prevLevel"); seen[i] = Levels.LEVEL.text; }
        Assert.Equal(new[] { "1/15", "2/15", "1/15", "3/15" }, seen);
        // The chosen level is saved under its own key, back at 3 after the four presses.
        Assert.Equal(3, PlayerPrefs.GetInt("GlasgowPrimary_Level"));
    }

    [Fact]
    public void DrawSwitchesSeriesAndSupportShowsTheContracts()
    {
        Play.Start(Scenes.Menu, () => PlayerPrefs.SetInt("GameContracts", 7));
        // Draw takes the series name as its message argument; Support shows only its own panel and
        // prints the seeded contract count.
        Play.Send("UIManager", "Draw", "Support");
        Assert.True(Levels.SupportUIObj.activeSelf && !Levels.PrimaryUIObj.activeSelf && !Levels.DailyUIObj.activeSelf);
        Assert.Equal("7", Levels.CONTRACTS.text);
        Play.Send("UIManager", "Draw", "Daily");
        Assert.True(Levels.DailyUIObj.activeSelf && !Levels.SupportUIObj.activeSelf);
        // The series switch is saved under GPSeries, and the daily series opens on level 1 of 3.
        Assert.Equal("Daily", PlayerPrefs.GetString("GPSeries"));
        Assert.Equal("1/3", Levels.LEVEL.text);
    }

    [Fact]
    public void DrawUIFillsTheLevelWithRewardsPlusAQuarterAndMarksLockedLevels()
    {
        Start();
        Engine.Run(3);
        UIManager ui = Levels;
        // Level 1 of the primary series: a 2:30 limit, 125 cash, 12 gold, 50 XP, and a single
        // space as the status of an open level.
        Assert.Equal(new[] { "1/15", "Primary mission 1: take out the marked target.", "00:02:30", "125", "12", "50", "Rifle M20", " " },
            new[] { ui.LEVEL.text, ui.OBJECTIVE.text, ui.LEVEL_TIME.text, ui.CASH.text, ui.GOLD.text, ui.XP.text, ui.GUN.text, ui.LEVEL_STATUS.text });
        Assert.Equal("Rifle M20", ui.GUN_IMG.sprite.name);
        // The bar fills by level over level count, 1/15 here, compared to four decimal places.
        Assert.Equal(1f / 15, ui.STATUS_BAR.fillAmount, 4);
        // Drawing level 3 directly while only level 1 is open marks it Locked in red.
        ui.DrawUI("Glasgow", "Primary", 3);
        Assert.Equal("Locked", ui.LEVEL_STATUS.text);
        Assert.Equal(Color.red, ui.LEVEL_STATUS.color);
    }

    [Fact]
    public void PlayOnALockedLevelOpensThePopupAndOnAnUnlockedOneLoadsTheMission()
    {
        Start();
        Levels.DrawUI("Glasgow", "Primary", 2);
        // Level 2 is past the single open level, so Play opens the popup titled Locked and the
        // menu scene stays active.
        Play.Send("PlayButton", "PlaGame");
        Assert.Equal("Locked", GameObject.Find("title").GetComponent<Text>().text);
        Assert.Equal(Scenes.Menu, Engine.ActiveScene);
        // Moves back to the open level 1 before the store's Play button starts the mission.
        Play.Send("UIManager", "prevLevel");
        // Kept in a local so its banner flag can still be read once the gameplay scene is active.
        AdsManager ads = AdsManager.Instance;
        Play.Send("GunStore", "PlayButtonPressed");
        // Starting the mission copies level 1's rewards and its limit in seconds, 150 for
        // 00:02:30, into PlayerPrefs.
        Assert.Equal(125, PlayerPrefs.GetInt("CashReward"));
        Assert.Equal(12, PlayerPrefs.GetInt("GoldReward"));
        Assert.Equal(150f, PlayerPrefs.GetFloat("GPTime"));
        Assert.False(ads.bannerShown);
        Assert.Equal(Scenes.Gameplay, Engine.ActiveScene);
    }

    [Fact]
    public void EquipOpensTheStoreOnTheRecommendedGun()
    {
        Start(3);
        // The store is hidden first so the test sees EquipAction reopen it.
        Play.Send("GunStore", "DisableStore");
        Play.Send("UIManager", "EquipAction");
        Assert.True(Store.gameObject.activeSelf);
        // With levels 1 to 3 open the screen is on level 3, whose recommended gun is the ShotGun;
        // it is neither first nor last, so both arrows show.
        Assert.Equal("ShotGun", Store.GunNameText.text);
        Assert.True(Store.leftArrow.activeSelf && Store.rightArrow.activeSelf);
    }

    [Fact]
    public void RemoveAdsAndUnlockAllChangeNothingUnpaidAndSaveTheirGoodsPaid()
    {
        Start();
        Play.Send("UIManager", "RemeveAds");
        Play.Send("UIManager", "UnlockAll");
        // Without a paid purchase, neither request writes its key.
        Assert.False(PlayerPrefs.HasKey("RemoveAds") || PlayerPrefs.HasKey("UnlockAll"));
        AdsManager.Instance.purchasesPaid = true;
        // Once purchasesPaid is set, one UnlockAll also writes RemoveAds, raises the primary
        // counter to 16 so all 15 levels open, and saves gun_3 as owned.
        Play.Send("UIManager", "UnlockAll");
        Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
        Assert.Equal("Secessfull", PlayerPrefs.GetString("UnlockAll"));
        Assert.Equal(16, PlayerPrefs.GetInt("GlasgowPrimary_LevelComp"));
        Assert.Equal(1, PlayerPrefs.GetInt("gun_3"));
    }

    /// <summary>
    /// Marks the daily mission done and saves the remaining seconds together with a save moment
    /// savedSecondsAgo in the past, as a DateTime binary string.
    /// </summary>
    static void StartDaily(float remaining, double savedSecondsAgo)
    {
        Play.Start(Scenes.Menu, () =>
        {
            GameConstants.setDailyMission("Done");
            PlayerPrefs.SetString("DailyMissionTime", DateTime.Now.AddSeconds(-savedSecondsAgo).ToBinary().ToString());
            PlayerPrefs.SetFloat("DailyMissionRemainingTime", remaining);
        });
    }

    [Fact]
    public void DailyTimerCountsDownFromTheSavedTimeAndIsSavedOnQuitAndPause()
    {
        StartDaily(1000, 99.5);
        Engine.Run(1);
        // 1000 saved, minus 99.5 seconds since saving and one second of frames, leaves about
        // 899.5; the label reads 899 seconds as 14 minutes 59 seconds.
        Assert.InRange(Levels.dailyMissionRemainingTime, 898.9f, 899.6f);
        Assert.Equal("00h:14m:59s", Levels.DAILY_TIME.text);
        // Quitting saves the current remaining time; ten more seconds and then a pause save about
        // 889.5.
        Engine.Quit();
        Assert.InRange(PlayerPrefs.GetFloat("DailyMissionRemainingTime"), 898.9f, 899.6f);
        Engine.Run(10);
        Engine.Pause(true);
        Assert.InRange(PlayerPrefs.GetFloat("DailyMissionRemainingTime"), 888.9f, 889.6f);
    }

    [Fact]
    public void DailyTimerRunningOutFlipsToNotDoneAndResetsToAFullDay()
    {
        // Only 0.5 seconds remain once the 100 seconds since saving are subtracted, so one second
        // of frames runs the timer out.
        StartDaily(100.5f, 100);
        Engine.Run(1);
        Assert.Equal("NotDone", GameConstants.getDailyMission());
        // Running out sets the mission to NotDone and saves a full day, 86400 seconds, as the new
        // remaining time.
        Assert.Equal(86400f, PlayerPrefs.GetFloat("DailyMissionRemainingTime"));
        Assert.False(Levels.canPlayDailyMission);
    }

    [Fact]
    public void StoreBrowseClampsAtBothEndsAndShowsPricesStatsAndTime()
    {
        // 125 saved seconds on the first gun read as REMAINING 02:05.
        Play.Start(Scenes.Menu, () => PlayerPrefs.SetFloat("Rifle M20_Time", 125));
        GunStoreUICnotroller store = Store;
        Assert.Equal(new[] { "Rifle M20", "40%", "PAY $ 100 FOR 10 MIN", "REMAINING 02:05" },
            new[] { store.GunNameText.text, store.FireRateText.text, store.priceText.text, store.RemainingTimeText.text });
        Assert.Equal(0.7f, store.RangeFiller.fillAmount, 4);
        // A left press on the first gun keeps it selected and hides the left arrow.
        Play.Send("GunStore", "LeftSelectionPressed");
        Assert.Equal("Rifle M20", store.CurrentGunName);
        Assert.False(store.leftArrow.activeSelf);
        // Six right presses end on Grenade, the last entry, whose price names a count and whose
        // time field shows the grenade total; the right arrow hides and only one weapon model
        // stays active.
        for (int i = 0; i < 6; i++) Play.Send("GunStore", "RightSelectionPressed");
        Assert.Equal(new[] { "Grenade", "PAY $ 200 FOR 2 Grenade", "Total 0" },
            new[] { store.GunNameText.text, store.priceText.text, store.RemainingTimeText.text });
        Assert.False(store.rightArrow.activeSelf);
        Assert.True(store.leftArrow.activeSelf);
        Assert.Single(store.WeaponArray, w => w.activeSelf);
    }

    [Fact]
    public void AfterUnlockAllTheStoreShowsPurchasedAndHidesTheBuyButton()
    {
        // With UnlockAll saved as Secessfull, the first gun shows as Purchased with Unlimited time
        // and the buy button object inactive.
        Play.Start(Scenes.Menu, () => PlayerPrefs.SetString("UnlockAll", "Secessfull"));
        Assert.Equal("Purchased", Store.priceText.text);
        Assert.Equal("Unlimited", Store.RemainingTimeText.text);
        Assert.False(Store.HideBuyButton.activeSelf);
    }

    [Fact]
    public void BuyingAGunAsksBillingAndSavesItOnlyWhenPaid()
    {
        Start();
        // One right press selects the gun saved as gun_1, and BuyGun saves it only after
        // purchasesPaid is set.
        Play.Send("GunStore", "RightSelectionPressed");
        Play.Send("GunStore", "BuyGun");
        Assert.Equal(0, PlayerPrefs.GetInt("gun_1"));
        AdsManager.Instance.purchasesPaid = true;
        Play.Send("GunStore", "BuyGun");
        Assert.Equal(1, PlayerPrefs.GetInt("gun_1"));
        // The direct store has its own selection: two right presses and OnBuyClick save gun_2.
        Play.Send("StoreDirect", "RightSelectionPressed");
        Play.Send("StoreDirect", "RightSelectionPressed");
        Play.Send("StoreDirect", "OnBuyClick");
        Assert.Equal(1, PlayerPrefs.GetInt("gun_2"));
    }

    [Fact]
    public void GrenadesAreBoughtWithCashOrTheNotEnoughMoneyPopupOpens()
    {
        Start(cash: 500);
        // 500 cash buys grenades at 200 for 2, leaving 300 in PlayerPrefs and in the
        // GameController cash label.
        Store.getDataForGun("", "Grenade");
        Play.Send("GunStore", "BuyGun");
        Assert.Equal(new[] { "300", "Total 2" }, new[] { PlayerPrefs.GetInt("total_cash").ToString(), Store.RemainingTimeText.text });
        Assert.Equal("300", UnityEngine.Object.FindObjectOfType<GameController>().cashTxt.text);
        Assert.True(Store.PurchaseTimeUp.activeSelf);
        // The next buy takes 300 to 100 and the count to 4; the third finds 100 below 200, opens
        // NotEnoughMoney and closes PurchaseTimeUp.
        Play.Send("GunStore", "BuyGun");
        Play.Send("GunStore", "BuyGun");
        Assert.Equal(4, PlayerPrefs.GetInt("GrenadeCount"));
        Assert.True(Store.NotEnoughMoney.activeSelf && !Store.PurchaseTimeUp.activeSelf);
    }

    [Fact]
    public void PlayTimeIsBoughtWithCashOrTheNotEnoughMoneyPopupOpens()
    {
        Start(cash: 150);
        // 150 cash pays 100 for ten minutes, leaving 50 and saving 600 seconds on Rifle M20.
        Play.Send("GunStore", "AddGunTime");
        Assert.Equal(50, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal("REMAINING 10:00", Store.RemainingTimeText.text);
        Assert.Equal("WEAPON PLAY TIME ADDED ON Rifle M20", Store.ItemName.text);
        // The second attempt with 50 cash opens NotEnoughMoney and leaves the saved time at 600.
        Play.Send("GunStore", "AddGunTime");
        Assert.True(Store.NotEnoughMoney.activeSelf);
        Assert.Equal(600f, PlayerPrefs.GetFloat("Rifle M20_Time"));
    }

    [Fact]
    public void RewardVideoEarnsCashOrSaysNoVideoWithoutAnAdsManager()
    {
        Start();
        // With an ads manager present, the reward video adds 500 cash to a zero total and shows
        // EarnedCash.
        Play.Send("GunStore", "RewardVideoClicked");
        Assert.Equal(500, PlayerPrefs.GetInt("total_cash"));
        Assert.True(Store.EarnedCash.activeSelf);
        // After the manager's object is destroyed and DisableThis closes the popup, the next click
        // shows VideoNotAvaible instead.
        UnityEngine.Object.Destroy(AdsManager.Instance.gameObject);
        Play.Send("GunStore", "DisableThis");
        Play.Send("GunStore", "RewardVideoClicked");
        Assert.True(Store.VideoNotAvaible.activeSelf && !Store.EarnedCash.activeSelf);
    }

    [Fact]
    public void SkinPanelAndCloseHideTheStore()
    {
        Start();
        GunStoreUICnotroller store = Store;
        // OpenSkinPanel shows the skin panel and hides the store; the store is then reactivated by
        // hand so DisableStore can be seen hiding it.
        Play.Send("GunStore", "OpenSkinPanel");
        Assert.True(store.SkinPanel.activeSelf && !store.gameObject.activeSelf);
        store.gameObject.SetActive(true);
        Play.Send("GunStore", "DisableStore");
        Assert.False(store.gameObject.activeSelf);
    }

    [Fact]
    public void DirectStoreShowsBuyForGunsNotOwnedAndEquippedForOwnedOnes()
    {
        // Only gun_2 is seeded as owned before the menu loads.
        Play.Start(Scenes.Menu, () => PlayerPrefs.SetInt("gun_2", 1));
        StoreMangerDirect direct = UnityEngine.Object.FindObjectOfType<StoreMangerDirect>();
        Play.Send("StoreDirect", "RightSelectionPressed");
        // The second gun shows ShotGun, 90% damage and Buy, with the select button hidden.
        Assert.Equal(new[] { "ShotGun", "90%", "Buy" }, new[] { direct.GunNameText.text, direct.DamageText.text, direct.priceText.text });
        Assert.False(direct.SelectButton.activeSelf);
        // The owned gun_2 shows equipped with the select button; two left presses return to the
        // first gun, also shown as equipped, with the left arrow hidden.
        Play.Send("StoreDirect", "RightSelectionPressed");
        Assert.Equal("equipped", direct.priceText.text);
        Assert.True(direct.SelectButton.activeSelf);
        Play.Send("StoreDirect", "LeftSelectionPressed");
        Play.Send("StoreDirect", "LeftSelectionPressed");
        Assert.Equal("equipped", direct.priceText.text);
        Assert.False(direct.leftArrow.activeSelf);
        Assert.True(direct.SelectButton.activeSelf);
    }
}
