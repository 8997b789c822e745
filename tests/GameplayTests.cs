/*
 * Checks mission play on the stub engine: which level a mission opens, objective hints, how
 * enemies are set up and what killing each kind leads to. It also covers rewards and unlocks in
 * PlayerPrefs, the sniper's timer, the daily mission, the smoking wait, gun skins and slow motion.
 * Tests drive the scene through Play and Engine.Run. They read state from GameMaster.Instance,
 * enemy Animator parameters, the sounds played and static settings.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    static EnemyHandler Enemy(string name) { return Play.Find<EnemyHandler>(name); }
    /// <summary>
    /// Names of the clips played one-shot, in order, on the gameplay sound source.
    /// </summary>
    static string[] Played() { return GameMaster.Instance.gameplaySounds.oneshotSource.played.Select(c => c.name).ToArray(); }
    static Objectives Panel { get { return GameMaster.Instance.objectives; } }

    [Fact]
    public void MissionIsTheLevelChosenInTheMenuWithItsActiveEnemiesCounted()
    {
        // Set first so the test can see that starting a mission clears it.
        Level.truckReached = true;
        Play.Mission(level: 2);
        // Level 2 is kept as mission 1, one less than the level number.
        Assert.Equal(1, Constants.currentMission);
        Assert.Equal(new[] { "Level2" }, GameMaster.Instance.levels.Where(l => l.activeSelf).Select(l => l.name));
        Assert.Equal(2, Constants.targetEnemies);
        Assert.False(Level.truckReached);
        Assert.StartsWith("Mission 2:", Panel.mainObjective.text);
    }

    [Fact]
    public void ObjectivesShowTheMainObjectiveThenAHintEveryWait()
    {
        Play.Mission();
        Assert.Equal("ObjectiveIcon", Panel.mainObjIcon.sprite.name);
        // No hint is up at 2.9 s and both are by 6.1 s, with the objective sound first and one
        // hint sound each.
        Engine.Run(2.9f);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<ObjectiveItem>());
        Engine.Run(3.2f);
        ObjectiveItem[] hints = UnityEngine.Object.FindObjectsOfType<ObjectiveItem>();
        Assert.Equal(new[] { "The target wears a red cap.", "Do not hit the civilians." }, hints.Select(h => h.hintText.text));
        Assert.All(hints, h => Assert.Equal("HintIcon", h.hintIcon.sprite.name));
        Assert.Equal(new[] { "objective", "hint", "hint" }, Played());
    }

    [Fact]
    public void EnemiesTakeTheirPoseAimAndIndicatorOnEnable()
    {
        Play.Mission();
        Assert.Equal(0f, Enemy("Target").anim.GetFloat("AnimId"));
        Assert.Same(GameMaster.Instance.playerObj.transform, Enemy("Guard").enemyTarget);
        Assert.Equal(new[] { Enemy("Target").transform }, Greyman.OffScreenIndicator.instance.targets);
        Play.Mission(level: 2);
        Assert.True(Enemy("Enemy1").anim.GetBool("Fire"));
        Assert.False(Enemy("Enemy2").anim.GetBool("Fire"));
    }

    [Fact]
    public void KillingTheTargetAlertsTheOthersAndCompletesTheLevelOnce()
    {
        // With 10 cash before the start, 135 at the end means 125 was added in total, even though
        // LevelComplete is then called once more by hand.
        Play.Mission(before: () => PlayerPrefs.SetInt("total_cash", 10));
        Play.Send("Target", "TakeDamage", "100");
        Assert.Null(GameObject.Find("Target"));
        Assert.NotNull(GameObject.Find("Ragdoll"));
        Assert.Empty(Greyman.OffScreenIndicator.instance.targets);
        // The civilian and guard react at once, before any frame runs; the underling is only
        // checked for facing the player after Engine.Run(0).
        Assert.True(Enemy("Civilian").anim.GetBool("Scared"));
        Assert.False(Enemy("Guard").GetComponent<SWS.splineMove>().moving);
        Engine.Run(0);
        Vector3 toPlayer = GameMaster.Instance.playerObj.transform.position - Enemy("Underling").transform.position;
        // Facing is checked by matching forward.x to the unit vector toward the player, to 3
        // decimals.
        Assert.Equal(toPlayer.x / toPlayer.magnitude, Enemy("Underling").transform.forward.x, 3);
        Assert.True(Enemy("Guard").anim.GetBool("Fire") && Enemy("Underling").anim.GetBool("Fire"));
        Assert.True(GameMaster.Instance.levelCompletePanel.activeSelf);
        Assert.Equal("CompletedIcon", Panel.mainObjIcon.sprite.name);
        GameMaster.Instance.LevelComplete();
        Assert.Equal(135, PlayerPrefs.GetInt("total_cash"));
        Assert.Equal(3, PlayerPrefs.GetInt("GlasgowPrimary_LevelComp"));
    }

    [Fact]
    public void ReplayingALowerLevelUnlocksNothing()
    {
        // With 5 already recorded, winning the level started from the menu leaves the record at 5.
        Play.Start(Scenes.Menu, () => PlayerPrefs.SetInt("GlasgowPrimary_LevelComp", 5));
        Play.Send("UIManager", "nextLevel");
        Play.Send("PlayButton", "PlaGame");
        Play.Send("Target", "TakeDamage", "100");
        Assert.Equal(5, PlayerPrefs.GetInt("GlasgowPrimary_LevelComp"));
    }

    [Fact]
    public void KillingAWrongTargetEndsTheGame()
    {
        Play.Mission();
        Play.Send("Civilian", "TakeDamage", "100");
        Assert.True(GameMaster.Instance.gameOverPanel.activeSelf);
        Assert.StartsWith("You Hit The Wrong Target", GameMaster.Instance.gameOverText.text);
        Assert.False(GameMaster.Instance.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void TargetMissionClearsWhenTheLastActiveEnemyIsDown()
    {
        Play.Mission(level: 2);
        Play.Send("Enemy1", "TakeDamage", "100");
        // 60 damage leaves Enemy2 standing and a second 60 downs it, so its health is more than 60
        // and at most 120.
        Play.Send("Enemy2", "TakeDamage", "60");
        Assert.False(GameMaster.Instance.levelCompletePanel.activeSelf);
        Play.Send("Enemy2", "TakeDamage", "60");
        Assert.Equal(0, Constants.targetEnemies);
        Assert.True(GameMaster.Instance.levelCompletePanel.activeSelf);
    }

    [Fact]
    public void ASniperLeftAliveForTwentySecondsTakesHisShot()
    {
        Play.Mission(level: 3);
        Engine.Run(19.9f);
        Assert.False(GameMaster.Instance.gameOverPanel.activeSelf);
        Engine.Run(0.2f);
        Assert.Equal("Take Out The Sniper Before He Takes His Shot", GameMaster.Instance.gameOverText.text);
        Assert.Contains("sniperShot", Played());
    }

    [Fact]
    public void CompletingADailyLevelStartsTheDailyTimerInTheMenu()
    {
        Play.Mission("Daily");
        Play.Send("Target", "TakeDamage", "100");
        Assert.Equal("Done", GameConstants.getDailyMission());
        Engine.LoadScene(Scenes.Menu);
        // The countdown shown in the menu after a second reads 23h:59m and a seconds value in the
        // fifties, close to a full day.
        Engine.Run(1);
        UIManager ui = UnityEngine.Object.FindObjectOfType<UIManager>();
        Assert.True(ui.canPlayDailyMission);
        Assert.StartsWith("23h:59m:5", ui.DAILY_TIME.text);
    }

    [Fact]
    public void SmokingTriggersOnceUntilItsWaitIsOver()
    {
        Play.Mission();
        EnemyHandler guard = Enemy("Guard");
        guard.SomkeHere(2);
        // The trigger stays set in the stub until reset, so it is cleared here to tell whether the
        // second call sets it again.
        guard.anim.ResetTrigger("Smoking");
        guard.SomkeHere(2);
        Assert.False(guard.anim.GetBool("Smoking"));
        Engine.Run(2.1f);
        guard.SomkeHere(2);
        Assert.True(guard.anim.GetBool("Smoking"));
    }

    [Fact]
    public void GunWearsTheNewSkinOnlyWhenItIsApplied()
    {
        Constants.gunIndex = 1;
        Constants.applySkin[1] = true;
        Play.Mission();
        Assert.Equal("NewSkin", Play.Find<ApplySkinHandler>("Gun").meshes[0].material.mainTexture.name);
        Constants.applySkin[1] = false;
        Play.Mission();
        Assert.Equal("OriginalSkin", Play.Find<ApplySkinHandler>("Gun").meshes[0].material.mainTexture.name);
    }

    [Fact]
    public void SlowMotionComesBackToNormalOverItsLengthOfRealTime()
    {
        Play.Mission();
        Play.Send("TimerManager", "DoSlowMotion");
        // A linear return from 0.05 over about 2 s would give 0.05 + 0.95 × 0.5 = 0.525 after 1 s,
        // inside the checked 0.5 to 0.6.
        Assert.Equal(0.05f, Time.timeScale);
        Engine.Run(1);
        Assert.InRange(Time.timeScale, 0.5f, 0.6f);
        Engine.Run(1.1f);
        Assert.Equal(1f, Time.timeScale);
    }
}
