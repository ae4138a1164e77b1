// One test a job of the game, through the example's scene and the engine stand-in's frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// The stub's Debug writes through Console, so every log line, the game's print calls included,
    /// lands here for the asserts on log text.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    static UIManager Ui => UIManager.Instance;
    static GameManager Game => GameManager.Instance;

    public JobTests()
    {
        // Output is redirected before Load, so lines written at launch are already captured when
        // the launch test reads them.
        Console.SetOut(log);
        Scene.Load();
        // This first frame calls Start on every behaviour of the active objects, so each test
        // begins after the game's launch.
        EngineLoop.RunFrame(0.25f);
    }

    static void Run(double seconds)
    {
        // One 0.25 s frame per step, rounded up: Run(3.75) runs 15 frames and Run(4) runs 16; 0.25
        // is exact in binary, so t sums without drift.
        for (var t = 0.0; t < seconds; t += 0.25) EngineLoop.RunFrame(0.25f);
    }

    static void Escape()
    {
        // The key is down only during this one frame, after which Input.GetKeyDown is false again.
        EngineLoop.PressKey(KeyCode.Escape);
        EngineLoop.RunFrame(0.25f);
    }

    /// <summary>
    /// Null while no copy is bowled or once it is destroyed, since Find skips objects removed from
    /// the scene.
    /// </summary>
    static GameObject Ball => GameObject.Find("Ball(Clone)");

    void StartInnings()
    {
        Ui.HomePlayTapped();
        Ui.ChallengePlayTapped();
    }

    [Fact]
    public void Launch_ShowsHomeWithBannerAndInitializesUnityAds()
    {
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.HomeScreen.activeSelf);
        Assert.NotNull(Game.bannerView);
        Assert.Contains("AdMob: banner shown", log.ToString());
        Assert.True(Advertisement.isInitialized);
    }

    [Fact]
    public void NewChallenge_RollsTargetInRangeAndFillsTexts()
    {
        Ui.HomePlayTapped();
        Assert.Equal(ScreenState.ChallengeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.ChallengeScreen.activeSelf);
        Assert.False(Ui.HomeScreen.activeSelf);
        Assert.NotNull(Game.interstitial);
        Assert.Contains("Analytics: screen Interstitial Requested", log.ToString());
        for (var roll = 0; roll < 50; roll++)
        {
            var balls = Game.TargetBalls;
            Assert.InRange(balls, 12, 30);
            Assert.InRange(Game.TargetWickets, 1, 7);
            // Accepted targets are Math.Round(r * (balls / 6)) for r from 10 to 19: with 18 balls
            // that is 30, 33 and so on up to 57.
            Assert.Contains((int)Game.TargetScore, Enumerable.Range(10, 10).Select(r => (int)Math.Round(r * (balls / 6))));
            Assert.Equal("Chase " + Game.TargetScore + " runs in " + balls + " balls with " + Game.TargetWickets + " wickets in hand", Ui.ChallengeText.text);
            Assert.Equal(balls.ToString(), Ui.CurrentBallsLeft.text);
            Assert.Equal(Game.TargetWickets.ToString(), Ui.CurrentWicketInHand.text);
            Assert.Equal("0", Ui.CurrentScoreText.text);
            Assert.Equal(Game.TargetScore.ToString(), Ui.TargetScoreText.text);
            Assert.Equal(Game.TargetScore.ToString(), Ui.RunTargetter.text);
            Assert.Equal(balls.ToString(), Ui.WicketTargetter.text);
            Game.SetChallenge();
        }
    }

    [Fact]
    public void BackFromChallenge_ByButtonOrEscape_ShowsHome()
    {
        Ui.HomePlayTapped();
        Ui.ChallengeBackTapped();
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.HomeScreen.activeSelf);
        Assert.False(Ui.ChallengeScreen.activeSelf);

        Ui.HomePlayTapped();
        Escape();
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);
        Assert.False(Ui.ChallengeScreen.activeSelf);
        Assert.False(EngineLoop.QuitCalled);
    }

    [Fact]
    public void StartInnings_ShowsGameWithStumpsAndHidesBanner()
    {
        StartInnings();
        Assert.Equal(ScreenState.InGameScreen, Ui.CurrentScreenState);
        Assert.True(Ui.InGameScreen.activeSelf);
        Assert.False(Ui.VideoAdPanel.activeSelf);
        Assert.Equal("StumpsParent(Clone)", Game.StumpsInstantiate.name);
        Assert.EndsWith("AdMob: banner hidden" + Environment.NewLine + "Analytics: screen Started Game"
            + Environment.NewLine + "Analytics: screen Challenge play tapped" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void Bowling_EveryFourSeconds_UntilTargetReachedThenVideoPanel()
    {
        StartInnings();
        var balls = Game.TargetBalls;
        // Fifteen frames of 0.25 s bowl nothing; the sixteenth, at 4 s, bowls the first ball and
        // takes one off the count.
        Run(3.75);
        Assert.Null(Ball);
        Run(0.25);
        var first = Ball;
        var stumps = Game.StumpsInstantiate;
        Assert.NotNull(first);
        Assert.Equal(balls - 1, Game.CurrentBalls);
        Assert.Equal((balls - 1).ToString(), Ui.CurrentBallsLeft.text);

        Run(4);
        // Assert.Null would test the raw reference, which is still set; the stub's == treats a
        // destroyed object as null, so these show the old ball and stumps were destroyed.
        Assert.True(first == null);
        Assert.True(stumps == null);
        Assert.NotNull(Ball);
        Assert.Equal(balls - 2, Game.CurrentBalls);
        Assert.Equal((balls - 2).ToString(), Ui.CurrentBallsLeft.text);

        // Once the score reaches the target, the next 4 s bowl no ball, and the panel opens 3 s
        // later: closed at 2.75 s, open at 3 s.
        Game.CurrentScore = Game.TargetScore;
        Run(4);
        Assert.Null(Ball);
        Run(2.75);
        Assert.False(Ui.VideoAdPanel.activeSelf);
        Run(0.25);
        Assert.True(Ui.VideoAdPanel.activeSelf);
        Assert.Equal(balls - 2, Game.CurrentBalls);
        Assert.Equal("0", Ui.RunTargetter.text);
    }

    [Fact]
    public void PlayShot_ActivatesBatAndSetsTheShot()
    {
        StartInnings();
        // Each shot is paired with the Shot integer the animator must hold, Stanze giving 0.
        foreach (var (shot, value) in new[] { (Shot.Plade, 1), (Shot.Backfoot, 2), (Shot.Straight, 3), (Shot.BackfootPower, 4), (Shot.Stanze, 0) })
        {
            Game.PlayerShot = shot;
            Ui.InGamePlayTapped();
            Assert.True(Game.BatCollider.activeSelf);
            Assert.Equal(value, Game.Anim.GetInteger("Shot"));
        }
    }

    [Fact]
    public void PauseAndResume_BowlsNoBallWhilePausedThenGoesOn()
    {
        StartInnings();
        Run(2);
        Ui.InGamePauseTapped();
        Assert.Equal(ScreenState.ResumeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.ResumeScreen.activeSelf);
        Run(10);
        Assert.Null(Ball);

        Ui.ResumeResumeTapped();
        Assert.Equal(ScreenState.InGameScreen, Ui.CurrentScreenState);
        Run(1.75);
        Assert.Null(Ball);
        // 2 s before the pause and 2 s after it add up to the 4 s wait, so the paused time is not
        // counted.
        Run(0.25);
        Assert.NotNull(Ball);
        Assert.Equal(Game.TargetBalls - 1, Game.CurrentBalls);
    }

    [Fact]
    public void HomeFromPause_ByButtonOrEscape_NextGameBowlsAsNew()
    {
        StartInnings();
        Run(2);
        Ui.InGamePauseTapped();
        Ui.ResumeHomeTapped();
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.HomeScreen.activeSelf);
        Assert.False(Ui.ResumeScreen.activeSelf);

        StartInnings();
        Ui.InGamePauseTapped();
        Escape();
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);

        StartInnings();
        var balls = Game.TargetBalls;
        // Leaving mid-innings leaves no bowling behind: the new innings again waits the full 4 s
        // and counts down from its own TargetBalls.
        Run(3.75);
        Assert.Null(Ball);
        Run(0.25);
        Assert.NotNull(Ball);
        Assert.Equal(balls - 1, Game.CurrentBalls);
        Run(4);
        Assert.Equal(balls - 2, Game.CurrentBalls);
    }

    [Fact]
    public void WatchVideo_GivesOneMoreBallOnceUnityAdsIsReady()
    {
        // Loading anew without a frame leaves Unity Ads uninitialized, since Reset clears
        // isInitialized, so the tap gives no ball.
        Scene.Load();
        Ui.WatchVideoAdTapped();
        Assert.Equal(0, Game.CurrentBalls);
        Assert.DoesNotContain("Video Ad loaded to show", log.ToString());

        // After this frame Unity Ads is initialized, as in the launch test, so the stub's IsReady
        // holds.
        EngineLoop.RunFrame(0.25f);
        StartInnings();
        // With no balls left, seven seconds are enough for the video panel to open.
        Game.CurrentBalls = 0;
        Run(7);
        Assert.True(Ui.VideoAdPanel.activeSelf);
        Ui.WatchVideoAdTapped();
        Assert.Contains("Unity Ads: rewardedVideo played to its end", log.ToString());
        Assert.Equal(1, Game.CurrentBalls);
        Assert.Equal("1", Ui.CurrentBallsLeft.text);
        Assert.False(Ui.VideoAdPanel.activeSelf);
        // The extra ball is not bowled at once; it comes within the next 4 s and takes the count
        // back to 0.
        Assert.Null(Ball);
        Run(4);
        Assert.NotNull(Ball);
        Assert.Equal(0, Game.CurrentBalls);
    }

    [Fact]
    public void Leave_WithTargetReached_PlayerWonAndInterstitialShown()
    {
        StartInnings();
        Game.CurrentScore = Game.TargetScore;
        // The wicket count goes into the message: 3 gives "Player Won By 3 Wickets!".
        Game.CurrentWicket = 3;
        Ui.LeaveTapped();
        Assert.Equal("Player Won By 3 Wickets!", Ui.ConclusionText.text);
        Assert.Equal("Player Won By 3 Wickets!", Ui.ConclusionShadowText.text);
        Assert.Equal(ScreenState.GameOverScreen, Ui.CurrentScreenState);
        Assert.True(Ui.GameOverScreen.activeSelf);
        Assert.Contains("AdMob: interstitial shown", log.ToString());
        Assert.Equal("", Game.statusLabel.text);
        // These must be the last two lines written: the banner returns before the analytics hit.
        Assert.EndsWith("AdMob: banner shown" + Environment.NewLine + "Analytics: screen Leave Tapped" + Environment.NewLine, log.ToString());
        Run(10);
        Assert.Null(Ball);
    }

    [Fact]
    public void Leave_ShortOfTarget_PlayerLostAndNoSecondInterstitial()
    {
        StartInnings();
        // Seven runs short gives "Player Lost By 7 Runs!".
        Game.CurrentScore = Game.TargetScore - 7;
        Ui.LeaveTapped();
        Assert.Equal("Player Lost By 7 Runs!", Ui.ConclusionText.text);
        Assert.Equal("Player Lost By 7 Runs!", Ui.ConclusionShadowText.text);

        // The first tap showed the interstitial, and the stub's IsLoaded is false after Show, so
        // this tap ends with the not-loaded status text.
        Ui.LeaveTapped();
        Assert.Equal("Ad not loaded. Click load to request an ad.", Game.statusLabel.text);
    }

    [Fact]
    public void AfterGame_ReplayRollsNewChallenge_HomeAndEscapeGoHome()
    {
        StartInnings();
        Ui.LeaveTapped();
        var shown = Game.interstitial;
        Ui.GameOverReplayTapped();
        Assert.Equal(ScreenState.ChallengeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.ChallengeScreen.activeSelf);
        Assert.False(Ui.GameOverScreen.activeSelf);
        // Replay requests a new interstitial, which the stub reports loaded at once.
        Assert.NotSame(shown, Game.interstitial);
        Assert.True(Game.interstitial.IsLoaded());

        Ui.ChallengePlayTapped();
        Ui.LeaveTapped();
        Ui.GameOverHomeTapped();
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);
        Assert.False(Ui.GameOverScreen.activeSelf);

        Ui.HomePlayTapped();
        Ui.ChallengePlayTapped();
        Ui.LeaveTapped();
        Escape();
        Assert.Equal(ScreenState.HomeScreen, Ui.CurrentScreenState);
        Assert.True(Ui.HomeScreen.activeSelf);
    }

    [Fact]
    public void Escape_QuitsOnHomeAndDoesNothingDuringPlay()
    {
        StartInnings();
        Escape();
        Assert.Equal(ScreenState.InGameScreen, Ui.CurrentScreenState);
        Assert.False(EngineLoop.QuitCalled);

        Scene.Load();
        // After Load the home screen is up, and one Escape frame calls Application.Quit, seen here
        // through QuitCalled.
        Escape();
        Assert.True(EngineLoop.QuitCalled);
    }

    [Fact]
    public void RequestRewardBasedVideo_SubscribesHandlersAndShowsSteps()
    {
        Game.RequestRewardBasedVideo();
        Assert.Same(GoogleMobileAds.Api.RewardBasedVideoAd.Instance, Game.rewardBasedVideo);
        Assert.Equal("2", Game.statusLabel.text);
        // The stub raises OnAdLoaded inside LoadAd, so the "OnAdLoaded event received." line is
        // expected only from the second request, not the first.
        Assert.DoesNotContain("OnAdLoaded event received.", log.ToString());

        Game.RequestRewardBasedVideo();
        Assert.Contains("OnAdLoaded event received.", log.ToString());
    }
}
