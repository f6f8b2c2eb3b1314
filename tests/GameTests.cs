/*
 * Plays the example scenes through Program and Engine and checks the game through scene objects,
 * PlayerPrefs, store balances and captured console output. Engine, store, market and PlayerPrefs
 * are all static, so the constructor resets them before each test: prefs point at one temp file
 * and are emptied, the market refuses payment, time scale returns to 1 and the console goes to a
 * fresh writer. The assembly attribute turns off parallel runs so tests never share that state at
 * once. Time advances only through Engine.Run, 50 frames a second, and a scene load takes effect
 * on the frame after it is asked for.
 */
using System;
using System.IO;
using System.Linq;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the example's scenes, then the rules they rest on.
/// </summary>
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Points the first PlayerPrefs load and every Save at a temp file instead of
        // playerprefs.txt in the working directory.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "tests-playerprefs.txt"));
        PlayerPrefs.DeleteAll();
        Market.Pays = false;
        Time.timeScale = 1;
        Console.SetOut(output);
    }

    /// <summary>
    /// Throws NullReferenceException when nothing matches the path, failing the test at that line.
    /// </summary>
    static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }

    static string TextOf(string path) { return Find<Text>(path).text; }

    static string Max()
    {
        MaxLevelInfo max = GameManager.Instance.GetHighestLevelCompleted();
        return max.World + " " + max.Scene + " " + max.Level;
    }

    // A level whose intro was seen before.
    static void Replay(string scene)
    {
        PlayerPrefs2.SetBool("FirstAttempt", false);
        Program.Start(scene);
    }

    /// <summary>
    /// 500 frames of play, then GameOver is set and 350 more frames run.
    /// </summary>
    static void Lose()
    {
        Replay("1-1");
        Engine.Run(10);
        ObjectSpawner.GameOver = true;
        Engine.Run(7);
    }

    [Fact]
    public void LoadingScreenHidesOnceProgressIsLoaded()
    {
        Program.Start("Map");
        Assert.False(Find<Canvas>("Loading").enabled);
        Assert.False(Find<Canvas>("Loading/Panel").enabled);
    }

    [Fact]
    public void MenuButtonLoadsItsScene()
    {
        Program.Start("Map");
        Program.Run("click Shop");
        Assert.Equal("Soomla", Application.loadedLevelName);
    }

    [Fact]
    public void RulesCloseWithTheClickSound()
    {
        Program.Start("Map");
        Assert.False(Find<Canvas>("Rules").enabled);
        Program.Run("click ShowRules");
        Program.Run("click Rules/Close");
        Assert.False(Find<Canvas>("Rules").enabled);
        Assert.False(Find<Canvas>("Rules/Panel").enabled);
        Assert.Contains("Rules plays its sound", output.ToString());
    }

    [Fact]
    public void PassedLevelSavesAndShowsProgress()
    {
        Program.Start("1-1");
        Engine.Run(70);
        Assert.Contains("NewItem animates NewItem", output.ToString());
        Assert.Contains("NewItem animates LevelComplete", output.ToString());
        Assert.Equal("1 1 1", Max());
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        Assert.Equal(PointsManager.score.ToString(), TextOf("ScoreValue"));
        Assert.Equal(PointsManager.score.ToString(), TextOf("BestScoreValue"));
        Assert.Equal("star", Find<Image>("LevelStars/Star3").sprite.name);
        // Progress entries are zero-based, so world, scene and level 0,0,0 is the level that Max
        // reports one-based as 1 1 1.
        Assert.Contains("Progress\t0,0,0,", File.ReadAllText(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")));
    }

    [Fact]
    public void LostLevelSpendsAFreeLifeBeforeAPaidOne()
    {
        // One paid life given first, so the second loss below can show it being taken once free
        // lives are gone.
        StoreInventory.GiveItem(GameAssets.PAID_LIVES_CURRENCY.ItemId, 1);
        Lose();
        IAPManager iapMgr = Find<IAPManager>("Main Camera");
        Assert.Contains("NewItem animates GameOver", output.ToString());
        // The default of 3 free lives less the one lost is 2; the paid balance stays 1.
        Assert.Equal(2, iapMgr.getFreeLives());
        Assert.Equal(1, iapMgr.getPaidLives());
        Assert.True(DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("lastPlayed")) < TimeSpan.FromMinutes(1));

        // With 0 free lives and lastPlayed stamped moments ago, the 12-minute wait has not passed,
        // so getFreeLives does not refill and the loss has to spend the paid life.
        PlayerPrefs.SetInt("freeLives", 0);
        Lose();
        Assert.Equal(0, iapMgr.getPaidLives());
    }

    [Fact]
    public void NoLivesLeftSendsThePlayerToNoLives()
    {
        // 0 free lives, a fresh stamp and no paid balance make getTotalLives 0.
        PlayerPrefs.SetInt("freeLives", 0);
        PlayerPrefs.SetString("lastPlayed", DateTime.Now.ToString());
        Program.Start("1-2");
        // The load asked for during the first frame of 1-2 happens only on this frame.
        Engine.Frame();
        Assert.Equal("NoLives", Application.loadedLevelName);
        Assert.Equal("1-2", PlayerPrefs.GetString("LastLevelName"));
    }

    [Fact]
    public void FifthPlayShowsAnInterstitialUnlessAdsAreRemoved()
    {
        // playCount is set so the next play is the fifth, and later the tenth; the log line comes
        // from the interstitial's Show.
        PlayerPrefs.SetInt("playCount", 4);
        Replay("1-1");
        Assert.Contains("Interstitial ad", output.ToString());

        StoreInventory.GiveItem(GameAssets.NO_ADS_LTVG.ItemId, 1);
        PlayerPrefs.SetInt("playCount", 9);
        // Emptied so the assertion below sees only the second replay's output.
        output.GetStringBuilder().Clear();
        Replay("1-1");
        Assert.DoesNotContain("Interstitial ad", output.ToString());
    }

    [Fact]
    public void ScoreboardShowsTheLevelAndHidesDuringTheIntro()
    {
        Program.Start("1-1");
        Engine.Run(1);
        Assert.False(Find<Canvas>("Scoreboard").enabled);
        Engine.Run(10);
        Assert.True(Find<Canvas>("Scoreboard").enabled);
        Assert.NotNull(GameObject.Find("Star(Clone)"));
        Assert.Equal(new[]{"2", "100", "2", "Scene 1", "1/5", "54"},
            new[]{"Left/Stars", "Left/Score", "Left/Attempts", "Right/Scene", "Right/Progress", "Right/Time"}.Select(s => TextOf("Scoreboard/Content/" + s + "/Text")));
    }

    [Fact]
    public void PauseStopsTimeAndResumesAtTheScaleItHad()
    {
        Replay("1-1");
        // Scale set to 0.5 before pausing, so the second click must bring back 0.5, not 1.
        Time.timeScale = 0.5f;
        Program.Run("click Pause");
        string time = TextOf("Scoreboard/Content/Right/Time/Text");
        Assert.Equal("play", Find<Image>("Pause").sprite.name);
        // 250 frames pass while paused; the time text must not move.
        Engine.Run(5);
        Assert.Equal(time, TextOf("Scoreboard/Content/Right/Time/Text"));
        Program.Run("click Pause");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Equal("pause", Find<Image>("Pause").sprite.name);
    }

    [Fact]
    public void DraggedObjectFollowsThePointerWithItsGrabOffset()
    {
        Replay("1-1");
        Engine.Run(1);
        GameObject blot = GameObject.Find("Blot1(Clone)");
        // The pointer is 1 unit left of the blot, a grab offset of +1 in x, so dragging to (3, 4,
        // 0) puts the blot at (4, 4, 0).
        Input.mousePosition = blot.transform.position - new Vector3(1, 0, 0);
        blot.SendMessage("OnMouseDown");
        Input.mousePosition = new Vector3(3, 4, 0);
        blot.SendMessage("OnMouseDrag");
        Assert.Equal(new Vector3(4, 4, 0), blot.transform.position);

        // With time stopped, the drag command to (8, 8, 0) must leave the blot where it was.
        Time.timeScale = 0;
        Program.Run("drag Blot1(Clone) 8 8");
        Assert.Equal(new Vector3(4, 4, 0), blot.transform.position);
    }

    [Fact]
    public void OpeningMutesReleasesAndRestartsTime()
    {
        PlayerPrefs2.SetBool("EnableGameSound", false);
        Time.timeScale = 0;
        Replay("1-1");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(5, Find<Rigidbody2D>("Plank").gravityScale);
        Assert.False(ObjectSpawner.Paused);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NoMoreLivesCountsDownThenReturnsToTheLevel()
    {
        // 11 minutes into the 12-minute wait, just under a minute remains, shown as 00:59 or less.
        PlayerPrefs.SetString("lastPlayed", DateTime.Now.AddMinutes(-11).ToString());
        Program.Start("NoLives");
        Assert.StartsWith("00:5", TextOf("TimerText"));
        Program.Run("click NoMoreLives/Content/Panel/Button");
        Assert.Equal("Soomla", Application.loadedLevelName);

        // Now the wait is over, so NoLives returns to the level saved in LastLevelName once a
        // frame runs.
        PlayerPrefs.SetString("lastPlayed", DateTime.Now.AddMinutes(-12).ToString());
        PlayerPrefs.SetString("LastLevelName", "1-3");
        Program.Run("load NoLives");
        Engine.Frame();
        Assert.Equal("1-3", Application.loadedLevelName);
    }

    [Fact]
    public void ShopBuysOnlyWhatThePlayerPays()
    {
        Program.Start("Soomla");
        Program.Run("click Purchase2/Button");
        Assert.Contains("lives_5pack not paid", output.ToString());
        Assert.Equal("0", TextOf("Shop/Content/Panel/Text"));

        Market.Pays = true;
        // i % 8 + 1 gives buttons 2 to 8 then 1, twice over, so each of the eight is clicked
        // twice.
        for (int i = 1; i <= 16; i++)
            Program.Run("click Purchase" + (i % 8 + 1) + "/Button");
        // 3410 is twice the six pack amounts 5 + 25 + 50 + 125 + 500 + 1000 = 1705.
        Assert.Equal("3410", TextOf("Shop/Content/Panel/Text"));
        Assert.Equal(1, StoreInventory.GetItemBalance(GameAssets.NO_ADS_LTVG.ItemId));
        Assert.Equal(1, StoreInventory.GetItemBalance(GameAssets.UNLOCKED_LTVG.ItemId));
        // Reloads the shop so its buttons are set up with the items now owned.
        Program.Run("load Soomla");
        Assert.False(Find<Button>("Purchase1/Button").enabled);

        // Off Android, the same click must leave the balance unchanged.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Program.Run("click Purchase2/Button");
        Assert.Equal("3410", TextOf("Shop/Content/Panel/Text"));
    }

    [Fact]
    public void RestoreGivesBackLifetimeItemsBought()
    {
        Market.Pays = true;
        // Leaves the unlock marked bought with balance 0, the case RestoreTransactions gives back.
        StoreInventory.BuyItem(GameAssets.UNLOCKED_LTVG.ItemId);
        StoreInventory.TakeItem(GameAssets.UNLOCKED_LTVG.ItemId, 1);
        Market.Pays = false;
        Program.Start("Soomla");
        Program.Run("click Restore");
        Assert.Contains("Restore plays its sound", output.ToString());
        Assert.Equal(1, StoreInventory.GetItemBalance(GameAssets.UNLOCKED_LTVG.ItemId));
    }

    [Fact]
    public void LevelResumesAfterTheHighestCompletedInItsScene()
    {
        Program.Start("Map");
        // Zero-based level 2 of world 0, scene 0 is level 3 of scene 1, so 1-1 resumes at 4/5
        // while 1-2 stays at 1/5.
        GameManager.Instance.SetLevelProgress(0, 0, 2, 100, 5, true);
        GameManager.Instance.ReportAllProgress();
        Replay("1-2");
        Assert.Equal("1/5", TextOf("Progress/Text"));
        Replay("1-1");
        Assert.Equal("4/5", TextOf("Progress/Text"));
    }

    [Fact]
    public void LastLevelOfASceneLeadsToTheNextScene()
    {
        PlayerPrefs.SetInt("Level", 5);
        Replay("1-2");
        Engine.Run(62);
        Assert.Equal(3, PlayerPrefs.GetInt("NextScene"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void SpawnIntervalAndObjectTypesFollowTheLevel()
    {
        Replay("1-1");
        Engine.Run(17);
        Assert.Equal(300, PointsManager.score);
        Assert.All(Engine.Objects.Where(o => o.name.StartsWith("Blot")), o => Assert.Equal("Blot1(Clone)", o.name));

        PlayerPrefs.SetInt("Level", 5);
        Replay("1-2");
        Engine.Run(17);
        Assert.Equal(400, PointsManager.score);
    }

    [Fact]
    public void FreeLivesComeBackAfterTheWaitAndPaidLivesAreTheBalance()
    {
        Program.Start("Soomla");
        IAPManager iapMgr = Find<IAPManager>("Main Camera");
        // Spends all 3 free lives; useFreeLives sets no stamp, so the test writes lastPlayed
        // itself.
        iapMgr.useFreeLives(3);
        PlayerPrefs.SetString("lastPlayed", DateTime.Now.AddMinutes(-11).ToString());
        Assert.Equal(0, iapMgr.getFreeLives());
        // 12 minutes back puts lastPlayed plus the wait at or before now, even with the seconds
        // lost in ToString, so the lives refill to 3.
        PlayerPrefs.SetString("lastPlayed", DateTime.Now.AddMinutes(-12).ToString());
        Assert.Equal(3, iapMgr.getFreeLives());

        StoreInventory.GiveItem(GameAssets.PAID_LIVES_CURRENCY.ItemId, 5);
        Assert.Equal(5, iapMgr.getPaidLives());
        // 3 free plus 5 paid.
        Assert.Equal(8, iapMgr.getTotalLives());
    }

    [Fact]
    public void BestProgressIsKeptAndLoadedBack()
    {
        Program.Start("Map");
        Assert.Equal("0 0 0", Max());
        GameManager.Instance.SetLevelProgress(0, 1, 2, 500, 3, true);
        // A lower score and fewer stars leave the 500 and 3 kept by SetLevelProgress.
        GameManager.Instance.SetLevelProgress(0, 1, 2, 200, 1, true);
        // Max compares world, then scene, then level among completed entries: (0,1,2) beats
        // (0,0,4) on scene, and (0,3,0) is not completed, so the result is 1 2 3.
        GameManager.Instance.SetLevelProgress(0, 0, 4, 900, 9, true);
        GameManager.Instance.SetLevelProgress(0, 3, 0, 100, 1, false);
        GameManager.Instance.ReportAllProgress();
        // Reloading Map makes a new GameManager whose Awake reads the saved Progress string back.
        Program.Run("load Map");
        Assert.Equal(500, GameManager.Instance.GetHighestScore(0, 1, 2));
        Assert.Equal("1 2 3", Max());
    }
}
