/*
 * Shows one UI panel at a time, records which one is showing in CurrentScreenState, and passes
 * game actions on to GameManager.Instance. A typical run goes Home, then Challenge (SetChallenge
 * picks random targets), then InGame (StartGame bowls), then optionally Resume.
 * GameManager.EndGame brings up GameOver by calling ShowGameOverScreen. The Escape key picks its
 * action from CurrentScreenState, so each handler that swaps panels has to update that field as
 * well. Most handlers catch any exception and log only its message.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
    
    private static int instances;
    
    /// <summary>
    /// Update reads this to decide what Escape does, so a panel change that skips updating it
    /// leaves the back key acting on the wrong screen.
    /// </summary>
    public ScreenState CurrentScreenState = ScreenState.HomeScreen;
    // Handles the screens of the UI and their references.
    private static UIManager myInstance = null;
    public static UIManager Instance
    {
        get
        {
            // Searches the scene on every access instead of reusing myInstance, and returns null
            // if no active UIManager is found.
            myInstance = GameObject.FindObjectOfType(typeof(UIManager)) as UIManager;
            return myInstance;

        }
    }
    
    #region
    public GameObject HomeScreen, ChallengeScreen, InGameScreen, ResumeScreen, GameOverScreen;
    
    public UnityEngine.UI.Text CurrentScoreText, TargetScoreText, CurrentWicketInHand, TargetWickets, TargetBalls, CurrentBallsLeft,RequiredRR;

    public UnityEngine.UI.Text ChallengeText, ConclusionText, ConclusionShadowText, RunTargetter, WicketTargetter;
    public UnityEngine.UI.Text ShotText;
    public GameObject VideoAdPanel;
    #endregion Variables




    // Update is called once per frame
    void Update()
    {
        try
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {

                // In the InGameScreen case Escape does nothing, so the back key neither pauses nor
                // leaves an innings in play.
                switch (CurrentScreenState)
                {
                    case ScreenState.HomeScreen:
                        Application.Quit();
                        break;
                    case ScreenState.ChallengeScreen:
                        ChallengeBackTapped();
                        break;
                    case ScreenState.InGameScreen:
                        break;
                    case ScreenState.ResumeScreen:
                        ResumeHomeTapped();
                        break;
                    case ScreenState.GameOverScreen:
                        GameOverHomeTapped();
                        break;
                }
            }
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }




    #region HomePlayTapped()

    public void HomePlayTapped()
    {
        try
        {
            HomeScreen.SetActive(false);
            ChallengeScreen.SetActive(true);
            CurrentScreenState = ScreenState.ChallengeScreen;
            // SetChallenge writes this manager's ChallengeText and stat Text fields and requests
            // an interstitial, so those references must be assigned before the button is tapped.
            GameManager.Instance.SetChallenge();

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    #endregion HomePlayTapped()

    #region ChallengeBackTapped(), ChallengePlayTapped()

    public void ChallengeBackTapped()
    {

        try
        {
            HomeScreen.SetActive(true);
            ChallengeScreen.SetActive(false);
            CurrentScreenState = ScreenState.HomeScreen;
            GoogleAnalytics.instance.LogScreen("Challenge back tapped");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    public void ChallengePlayTapped()
    {
        try
        {
            ChallengeScreen.SetActive(false);
            InGameScreen.SetActive(true);
            CurrentScreenState = ScreenState.InGameScreen;
            // StartGame hides the video panel, rebuilds the stumps and starts ThrowBallDelay,
            // which bowls the first ball after a 4 second wait.
            GameManager.Instance.StartGame();
            GoogleAnalytics.instance.LogScreen("Challenge play tapped");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    #endregion ChallengePlayTapped()

    #region InGamePauseTapped()

    public void InGamePauseTapped()
    {
        try
        {
            InGameScreen.SetActive(false);
            ResumeScreen.SetActive(true);
            CurrentScreenState = ScreenState.ResumeScreen;
            // ThrowBallDelay waits with WaitForSeconds, which runs on scaled time, so a time scale
            // of 0 holds the next ball until resume.
            Time.timeScale = 0;
            GoogleAnalytics.instance.LogScreen("In game pause tapped");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    #endregion GameScreen

    #region ResumeResumeTapped()

    public void ResumeResumeTapped()
    {
        try
        {
            ResumeScreen.SetActive(false);
            InGameScreen.SetActive(true);
            CurrentScreenState = ScreenState.InGameScreen;
            // Restoring scale 1 lets the pending WaitForSeconds in ThrowBallDelay finish counting.
            Time.timeScale = 1;
            GoogleAnalytics.instance.LogScreen("Resume tapped");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    
    public void ResumeHomeTapped()
    {
        try
        {
            ResumeScreen.SetActive(false);
            HomeScreen.SetActive(true);
            CurrentScreenState = ScreenState.HomeScreen;
            // Leaving the innings unfreezes time and drops its pending ball, so the next game bowls anew.
            Time.timeScale = 1;
            // The string form stops only coroutines started with the same name, which matches how
            // ThrowBall and ThrowBallDelay start it.
            GameManager.Instance.StopCoroutine("ThrowBallDelay");
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }


    #endregion ResumeResumeTapped()

    #region GameOver

    public void ShowGameOverScreen()
    {
        try
        {
            // GameManager.EndGame calls this rather than a button, so CurrentScreenState is set
            // here for the Escape handling.
            GameOverScreen.SetActive(true);
            CurrentScreenState = ScreenState.GameOverScreen;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

    }

    public void GameOverReplayTapped()
    {
        try
        {
            GameOverScreen.SetActive(false);
            ChallengeScreen.SetActive(true);
            CurrentScreenState = ScreenState.ChallengeScreen;
            // A replay rolls a fresh random challenge and resets the current score, balls and
            // wickets, so nothing from the last innings carries over.
            GameManager.Instance.SetChallenge();
            GoogleAnalytics.instance.LogScreen("Replay tapped");

        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
    
    public void GameOverHomeTapped()
    {
        try
        {
            GameOverScreen.SetActive(false);
            HomeScreen.SetActive(true);
            CurrentScreenState = ScreenState.HomeScreen;
            GoogleAnalytics.instance.LogScreen("Game Over home tapped");
            
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }


    #endregion GameOver
    
    public void WatchVideoAdTapped()
    {
        GoogleAnalytics.instance.LogScreen("WatchVideoTapped");
        
        GameManager.Instance.statusLabel.text = "11";
        // Nothing happens unless Unity Ads reports an ad ready. The coroutine runs on GameManager,
        // and a Finished result adds one ball, refreshes the stats, restarts ThrowBallDelay and
        // hides VideoAdPanel.
        if (UnityEngine.Advertisements.Advertisement.IsReady())
        {
            GameManager.Instance.statusLabel.text = "12";
            GameManager.Instance.StartCoroutine(GameManager.Instance.ShowRewardVideo());
            GoogleAnalytics.instance.LogScreen("Video Ad loaded to show");

        }
    }

    public void LeaveTapped()
    {
        // EndGame treats CurrentScore >= TargetScore as a win and anything lower as a loss shown
        // by the run gap, then stops bowling and shows the game over screen and ads.
        GameManager.Instance.EndGame();
        GoogleAnalytics.instance.LogScreen("Leave Tapped");
    }

    public void InGamePlayTapped()
    {
        GameManager.Instance.BatCollider.SetActive(true);
        // Matches on the enum name as a string, so Straight gives 3, while Stanze and any
        // unmatched name fall to the default 0.
        switch(GameManager.Instance.PlayerShot.ToString())
        {
            case "Plade":
                GameManager.Instance.Anim.SetInteger("Shot", 1);
                break;
            case "Backfoot":
                GameManager.Instance.Anim.SetInteger("Shot", 2);
                break;
            case "Straight":
                GameManager.Instance.Anim.SetInteger("Shot", 3);
                break;
            case "BackfootPower":
                GameManager.Instance.Anim.SetInteger("Shot", 4);
                break;
            default:
                GameManager.Instance.Anim.SetInteger("Shot", 0);
                break;
        }
    }

}

#region ENUM



public enum ScreenState
{
    /// <summary>
    /// Starting at 1 makes the members 1 to 5, so default(ScreenState) is 0 and matches no named
    /// screen.
    /// </summary>
    HomeScreen =1,
    ChallengeScreen,
    InGameScreen,
    ResumeScreen,
    GameOverScreen
}



/// <summary>
/// InGamePlayTapped reads these by name, so renaming a member changes which animation value it
/// picks.
/// </summary>
public enum Shot
{
   Plade,
   Backfoot,
   Straight,
   Stanze,
    BackfootPower
}

#endregion ENUM
