/*
 * Drives the gameplay scene through its public hooks and checks what the player object shows,
 * saves and reports. SceneTest resets every piece of static state, redirects console output into
 * Log and loads a fresh scene before each test. Game.Meet and Game.Do feed the player a touch or
 * collision, and Frames or EngineHost.Frame advance time, optionally with a key held. Results are
 * read back from UI texts, active panels, PlayerPrefs, the Social dictionaries, the Spine track
 * and the captured log.
 */
using System;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays a freshly loaded gameplay scene with time running; the log of the run is kept.
public abstract class SceneTest
{
    protected readonly StringWriter Log = new StringWriter();

    protected SceneTest()
    {
        // Stub Debug.Log output ends up in Log, which is how tests check banner, URL and
        // scene-load calls and their order.
        Console.SetOut(Log);
        PlayerPrefs.DeleteAll();
        Social.scores.Clear();
        Social.progress.Clear();
        // These statics survive a scene load, so without this reset one test's best would leak
        // into the next.
        KromnZero.highScore = 0;
        KromnZero.bestDistance = 0;
        Time.timeScale = 1;
        // The scene must load after the prefs are cleared, because the player reads the saved
        // settings when it starts.
        Game.Start();
    }

    /// <summary>
    /// Read anew on each access: a scene load destroys the old player, so a cached reference would
    /// point at a dead object.
    /// </summary>
    protected static KromnZero Player => Game.Player;
    /// <summary>
    /// The name at the head of track 0, or null if that track was never set.
    /// </summary>
    protected static string Animation => Player.GetComponent<SkeletonAnimation>().state.GetCurrent(0);
    protected static Vector3 Position => Player.transform.position;

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) EngineHost.Frame();
    }
}

public class PlayerTests : SceneTest
{
    [Fact]
    public void StartHidesThePanelsAndAppliesTheSavedSettings()
    {
        PlayerPrefs.SetInt("highScore", 70);
        PlayerPrefs.SetFloat("distanceTravelled", 12.5f);
        PlayerPrefs.SetInt("MusicBoolean", 1);
        // Loads the scene a second time, so that the new player starts from the prefs set just
        // above.
        Game.Start();

        Assert.All(new[] { Player.DeathScreenPanel, Player.GameOverScreen, Player.ExtraLifePopup, Player.ResumeButton }, panel => Assert.False(panel.activeSelf));
        Assert.Equal("0 m", Player.DistanceTravelledText.text);
        Assert.Equal(70, KromnZero.highScore);
        Assert.Equal(12.5f, KromnZero.bestDistance);
        // MusicBoolean 1 means muted: the toggle test saves 1 after muting.
        Assert.All(Object.FindObjectsOfType<AudioSource>(), source => Assert.True(source.mute));
        Assert.Equal(Player.muteImage, Player.SoundButton.GetComponent<Image>().sprite);
    }

    [Fact]
    public void RunningGrowsTheDistanceAndSavesTheBest()
    {
        Player.setMove();
        // The displayed distance builds up over frames: 40 frames show 2 m, and 60 more show 5 m.
        Frames(40);
        Assert.Equal("2 m", Player.DistanceTravelledText.text);
        Frames(60);

        Assert.Equal("5 m", Player.DistanceTravelledText.text);
        Assert.Equal(5, PlayerPrefs.GetFloat("distanceTravelled"), 2);
        // The new best is also posted to the distance leaderboard.
        Assert.Equal(5, Social.scores[testGPGMenu.distanceTravelledLeaderboard]);
    }

    [Fact]
    public void AJumpLiftsThePlayerAndItLandsRunning()
    {
        Player.setMove();
        Frames(10);
        Player.Jump();
        Frames(5);
        Assert.True(Position.y > 1);
        Assert.Equal("G JUMP", Animation);

        Frames(150);
        // After 150 frames the jump has come back down to ground level, and the track has returned
        // to the run.
        Assert.Equal(0, Position.y);
        Assert.Equal("G RUN", Animation);
    }

    [Fact]
    public void SweetsAddToTheScoreAndAreGone()
    {
        var sweets = new[] { Game.Meet("Mudras"), Game.Meet("MainMudras", "BARFI"), Game.Meet("MainMudras", "LADOOS") };
        var kid = Game.Meet("kids");
        Frames(1);

        Assert.Equal("71", Player.CollectibleText.text);
        // A destroyed Unity object converts to false, so this checks that each sweet was removed.
        Assert.All(sweets, sweet => Assert.False(sweet));
        // The same touch that scores a kid also sets the kid's sad flag.
        Assert.True(kid.GetComponentInChildren<Animator>().GetBool("isSad"));
    }

    [Fact]
    public void ThePowerRingKillsEnemiesUntilItEnds()
    {
        Player.setMove();
        Game.Meet("Powerup");
        var enemy = Game.Meet("Enemy");

        // While the ring is up, an enemy is killed and its colliders are switched off, and no
        // popup appears.
        Assert.True(enemy.GetComponentInChildren<Animator>().GetBool("RakshasDead"));
        Assert.All(enemy.GetComponents<BoxCollider2D>(), box => Assert.False(box.enabled));
        Assert.False(Player.ExtraLifePopup.activeSelf);

        // PowerRingScript counts powerUpDuration down in Update and then deactivates itself. Its
        // OnDisable calls CanDie, which is why the next enemy brings up the popup.
        Frames(510);
        Assert.False(Player.ringOfInvinsibility.activeSelf);
        Game.Meet("Enemy");
        Assert.True(Player.ExtraLifePopup.activeSelf);
    }

    [Fact]
    public void AnEnemyStopsTheRunAndShakesTheCamera()
    {
        var camera = Player.cam.transform;
        Player.setMove();
        Frames(10);
        Game.Meet("Enemy");
        var deathPosition = Position;
        Frames(1);
        // One frame after the hit, the camera sits off its rest position. After 30 more frames it
        // is back at rest, and the player has not moved from where it died.
        Assert.NotEqual(default(Vector3), camera.localPosition);

        Frames(30);
        Assert.Equal(deathPosition, Position);
        Assert.Equal(default(Vector3), camera.localPosition);
        Assert.True(Player.ExtraLifePopup.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Each death adds one to the saved attempts counter.
        Assert.Equal(1, PlayerPrefs.GetInt("attempts"));
    }

    [Fact]
    public void AFallReportsTheAchievementsEarned()
    {
        Player.setMove();
        // Enough frames to run past 50 m. The fall then reports only that one achievement, at 100
        // percent.
        Frames(1010);
        Game.Meet("Respawn");

        Assert.True(Player.ExtraLifePopup.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(100, Social.progress[testGPGMenu.achievement50M]);
        Assert.Single(Social.progress);
    }

    [Fact]
    public void EachExtraLifeChoiceLeadsToTheDeathPanel()
    {
        // The ad result popups belong to the sound component on the death panel.
        var popups = Player.DeathScreenPanel.GetComponent<sound>();
        var gamesPlayed = LoadMainMenu.GPCount;
        Game.Meet("kids");
        Game.Meet("Enemy");
        // Skipping the offer opens the death panel with the failed popup, shows the score of one
        // kid (50) and counts one more game played.
        Player.ShowDeathPanel();
        Assert.True(Player.DeathScreenPanel.activeSelf && popups.adFailedPopup.activeSelf);
        Assert.False(Player.ExtraLifePopup.activeSelf || popups.adSuccessfulPopup.activeSelf);
        Assert.Equal("50", Player.DSScoreText.text);
        Assert.Equal(gamesPlayed + 1, LoadMainMenu.GPCount);

        Game.Meet("Enemy");
        // The stub rewarded video rewards and closes at once on Show, which leads to the success
        // popup.
        Player.WatchaVideoAds();
        Assert.True(popups.adSuccessfulPopup.activeSelf);
        Assert.False(Player.ExtraLifePopup.activeSelf || popups.adFailedPopup.activeSelf);

        Game.Meet("Enemy");
        // Sharing opens the share URL, and the panel shows the failed popup.
        Player.GooglePlus();
        Assert.True(popups.adFailedPopup.activeSelf);
        Assert.Contains("Application.OpenURL https://plus.google.com/share?text=Run%20with%20Bal%20Ganesha", Log.ToString());

        Game.Meet("Enemy");
        Player.FacebookInvites();
        Assert.True(Player.DeathScreenPanel.activeSelf);
        Assert.False(Player.ExtraLifePopup.activeSelf);
    }

    [Fact]
    public void ContinuePutsThePlayerBackRunningAboveItsSpawnPoint()
    {
        Player.setMove();
        Frames(10);
        var spawnPoint = Game.Meet("SpawnPoint").transform.position;
        Frames(10);
        Game.Meet("Enemy");
        Player.WatchaVideoAds();
        // Continuing puts the player 5 units above the recorded spawn point, restarts time and
        // counts one revive. The later frames show the run carrying on forward.
        Player.continueGame();

        Assert.Equal(spawnPoint + new Vector3(0, 5), Position);
        Assert.False(Player.DeathScreenPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, Player.reviveCount);
        Frames(10);
        Assert.True(Position.x > spawnPoint.x);
    }

    [Fact]
    public void RestartHomeAndNextLevelLoadTheirScenesAndSaveTheBest()
    {
        Game.Meet("kids");
        Player.Restart();
        Assert.Equal("gameplay", SceneManager.GetActiveScene().name);
        // One kid gives 50, which beats the cleared best, so it is saved and posted.
        Assert.Equal(50, PlayerPrefs.GetInt("highScore"));
        Assert.Equal(50, Social.scores[testGPGMenu.highScoreLeaderboard]);

        Player.setMove();
        Frames(40);
        Game.Meet("kids");
        Game.Meet("kids");
        Player.Home();
        Assert.Equal("New menu opti use", SceneManager.GetActiveScene().name);
        // The restart reset the score, so the two kids after it make 100, and 40 frames make the 2
        // m best.
        Assert.Equal(100, PlayerPrefs.GetInt("highScore"));
        Assert.Equal(2, PlayerPrefs.GetFloat("distanceTravelled"), 2);

        Game.Start();
        Game.Meet("Enemy");
        Player.ShowDeathPanel();
        Player.LoadNextLevel(2);
        Assert.Equal("M1 L32", SceneManager.GetActiveScene().name);
        // The death-screen banner is hidden and destroyed before the next scene loads, and the log
        // keeps that order.
        Assert.Contains("Banner death-screen-banner hidden\nBanner death-screen-banner destroyed\nLoadScene M1 L32", Log.ToString());
    }

    [Fact]
    public void PauseAndResumeByButtonBackKeyAndFocus()
    {
        Player.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Player.gamePaused.activeSelf && Player.ResumeButton.activeSelf && Player.pauseHome.activeSelf);
        Player.Resume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Player.gamePaused.activeSelf || Player.ResumeButton.activeSelf);

        // A frame with Escape held toggles the pause, the same as the buttons do. Losing focus
        // only pauses.
        EngineHost.Frame(KeyCode.Escape);
        Assert.True(Player.gamePaused.activeSelf);
        Assert.Equal(0, Time.timeScale);
        EngineHost.Frame(KeyCode.Escape);
        Assert.False(Player.gamePaused.activeSelf);
        Assert.Equal(1, Time.timeScale);

        Player.gameObject.SendMessage("OnApplicationFocus", false);
        Assert.True(Player.gamePaused.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheSoundToggleMutesAllAudioAndSavesTheSetting()
    {
        // Captured before the toggle, so the same sources are checked for both states.
        var sources = Object.FindObjectsOfType<AudioSource>();
        var menuMusic = GameObject.Find("MenuMusic").GetComponent<AudioSource>();
        Player.SoundControl();
        Assert.All(sources, source => Assert.True(source.mute));
        Assert.False(menuMusic.isPlaying);
        // A saved 1 means muted, and 0 means sound on.
        Assert.Equal(1, PlayerPrefs.GetInt("MusicBoolean"));

        Player.SoundControl();
        Assert.All(sources, source => Assert.False(source.mute));
        Assert.True(menuMusic.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("MusicBoolean"));
    }

    [Fact]
    public void TheBackKeyStepsBackThroughStoryboardPopupAndDeathPanel()
    {
        var storyboard = Player.storyboardPanel.GetComponent<StoryBoardScript>();
        storyboard.transition1 = storyboard.closeStoryBoardPanel = true;
        Player.storyboardPanel.SetActive(true);
        Player.SBPage1.SetActive(false);
        Player.SBPage2.SetActive(true);
        // Back on storyboard page 2 returns to page 1 and clears both flags.
        EngineHost.Frame(KeyCode.Escape);
        Assert.True(Player.SBPage1.activeSelf);
        Assert.False(Player.SBPage2.activeSelf || storyboard.transition1 || storyboard.closeStoryBoardPanel);

        Player.storyboardPanel.SetActive(false);
        Game.Meet("Enemy");
        // With the extra-life popup up, back goes to the death panel. Back again loads the menu
        // scene with time restored to 1.
        EngineHost.Frame(KeyCode.Escape);
        Assert.True(Player.DeathScreenPanel.activeSelf);
        Assert.False(Player.ExtraLifePopup.activeSelf);

        EngineHost.Frame(KeyCode.Escape);
        Assert.Equal("New menu opti use", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EachPlatformSetIsPlacedAheadAndTheOneBeforeGoesFiveSecondsLater()
    {
        Player.setMove();
        Frames(10);
        Game.Meet("PSCT");
        var first = Platforms().Single();
        // Each PSCT touch places a new platform set at the player's position plus minDistance.
        Assert.Equal(Position + Player.minDistance, first.transform.position);

        Frames(100);
        Game.Meet("PSCT");
        Assert.Equal(2, Platforms().Length);
        Frames(240);
        Assert.True(first);
        Frames(20);
        // The earlier set is still there 240 frames after its successor was placed and gone by
        // 260. The starting platform is gone as well, and the player is still at ground level.
        Assert.False(first);
        Assert.False(Player.MainStartingSnowPlatform);
        Assert.Single(Platforms());
        Assert.Equal(0, Position.y);
    }

    /// <summary>
    /// Platform sets are found through their box colliders and the PlatformSet name prefix.
    /// </summary>
    static GameObject[] Platforms() =>
        Object.FindObjectsOfType<BoxCollider2D>().Select(box => box.gameObject).Where(platform => platform.name.StartsWith("PlatformSet")).ToArray();
}
