/*
 * Checks the player's rules at their limits: how many jumps it gets, when distance counts, when
 * bests change, when pausing is refused, how slides and sweets interact, and how the power ring
 * ends. It uses the same fresh scene and helpers as PlayerTests.
 */
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    /// <summary>
    /// Read on each access, like Player, since the body belongs to the current player.
    /// </summary>
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();

    [Fact]
    public void OneJumpInTheAirAndNoThirdUntilLanding()
    {
        Frames(1);
        for (int landing = 0; landing < 2; landing++)
        {
            Player.Jump();
            Frames(5);
            var rising = Body.velocity.y;
            Player.Jump();
            // The one allowed air jump adds 14 to the rising speed.
            Assert.Equal(rising + 14, Body.velocity.y, 3);

            Frames(5);
            rising = Body.velocity.y;
            EngineHost.Frame(KeyCode.Space);
            Player.Jump();
            // A third jump, by key or by call, adds no lift, so gravity keeps slowing the rise.
            // Running the loop twice shows that landing restores both jumps.
            Assert.True(Body.velocity.y < rising);
            Frames(400);
            Assert.Equal(0, Position.y);
        }
        EngineHost.Frame(KeyCode.Space);
        Assert.True(Body.velocity.y > 0);
    }

    [Fact]
    public void DistanceCountsOnlyWhileRunningAtFullMoveAndTime()
    {
        // A tap alone does not start the run, and a paused run adds no distance. After Resume, 40
        // frames give the same 2 m as an uninterrupted run.
        Player.Tap();
        Frames(40);
        Assert.Equal("0 m", Player.DistanceTravelledText.text);
        Player.setMove();
        Player.Pause();
        Frames(40);
        Assert.Equal("0 m", Player.DistanceTravelledText.text);

        Player.Resume();
        Frames(40);
        Assert.Equal("2 m", Player.DistanceTravelledText.text);
    }

    [Fact]
    public void HighScoreAndBestDistanceChangeOnlyWhenBeaten()
    {
        PlayerPrefs.SetInt("highScore", 100);
        PlayerPrefs.SetFloat("distanceTravelled", 50);
        Game.Start();
        Game.Meet("kids");
        Player.setMove();
        Frames(40);
        // The run's 50 points and its roughly 2 m are below the stored bests, so nothing is saved
        // and nothing is posted.
        Player.Restart();

        Assert.Equal(100, PlayerPrefs.GetInt("highScore"));
        Assert.Equal(50, PlayerPrefs.GetFloat("distanceTravelled"));
        Assert.Empty(Social.scores);
    }

    [Fact]
    public void PauseDoesNothingWhileTheDeathPanelOrAStoryboardPageIsUp()
    {
        Player.storyboardPanel.SetActive(true);
        Player.Pause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Player.gamePaused.activeSelf);

        Player.storyboardPanel.SetActive(false);
        // Pause is refused while the storyboard panel or the death panel is showing.
        Player.ShowDeathPanel();
        Player.Pause();
        Assert.Equal(1, Time.timeScale);
        Assert.False(Player.gamePaused.activeSelf);
    }

    [Fact]
    public void ASlopePlaysTheSlideAndASweetEatenWhileSlidingKeepsIt()
    {
        Player.setMove();
        Frames(1);
        Game.Do("collide Slope");
        Assert.Equal("G SLIDE", Animation);
        Game.Meet("Mudras");
        Frames(5);
        // The slide goes on after a sweet is eaten mid-slide. Only touching the ground switches
        // back to the run.
        Assert.Equal("G SLIDE", Animation);

        Game.Do("collide Ground");
        Assert.Equal("G RUN", Animation);
    }

    [Fact]
    public void BarfiAndLadoosAreCountedApart()
    {
        for (int i = 0; i < 50; i++) Game.Meet("MainMudras", "BARFI");
        Frames(1);
        Game.Meet("Respawn");
        // Fifty barfi earn nothing, but fifty ladoos complete the laddoo achievement, so the two
        // are counted separately.
        Assert.Empty(Social.progress);

        for (int i = 0; i < 50; i++) Game.Meet("MainMudras", "LADOOS");
        Frames(1);
        Game.Meet("Respawn");
        Assert.Equal(100, Social.progress[testGPGMenu.achievement50Laddoos]);
    }

    [Fact]
    public void AFallTakesThePowerRingAwayAndTheContinuedPlayerCanDie()
    {
        Game.Meet("SpawnPoint");
        Game.Meet("Powerup");
        // The fall deactivates the ring, and its OnDisable makes the player mortal again. The
        // continued player therefore gets the popup when it meets an enemy.
        Game.Meet("Respawn");
        Assert.False(Player.ringOfInvinsibility.activeSelf);

        Player.WatchaVideoAds();
        Player.continueGame();
        Game.Meet("Enemy");
        Assert.True(Player.ExtraLifePopup.activeSelf);
    }
}
