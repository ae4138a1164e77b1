using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

    private static GameManager myInstance;
    public static GameManager Instance
    {
        get
        {
            if (myInstance == null)
            {
                myInstance = GameObject.FindObjectOfType(typeof(GameManager)) as GameManager;
            }
            return myInstance;
        }
    }

    public float TargetBalls;
    public float TargetWickets;
    public GameObject Ball;
    public float CurrentBalls;
    
    public float CurrentWicket;
    public float CurrentScore;

    public float TargetScore;

    public bool CanOut = true;
    public Shot PlayerShot;
    public Animator Anim;
    public bool RunStateEnabler;
    private GameObject previousBall;
    public GameObject BatCollider;
    public GameObject[] Stumps;
    public GameObject StumpsInstantiate;
    public GameObject StumpsParent;
    public GoogleMobileAds.Api.BannerView bannerView;
    public GoogleMobileAds.Api.InterstitialAd interstitial;

    private void OnGUI()
    {
    }


    public void RepositionStumps()
    {
        Destroy(Instance.StumpsInstantiate);
        StumpsInstantiate = Instantiate(StumpsParent);
    }

    public void SetChallenge()
    {
        TargetBalls = Random.Range(12, 31);
        TargetWickets = Random.Range(1, 8);
        TargetScore = Mathf.RoundToInt((Random.Range(10, 20))*(TargetBalls / 6));
        CurrentBalls = TargetBalls;
        CurrentWicket = TargetWickets;
        CurrentScore = 0;

        UIManager.Instance.ChallengeText.text = "Chase " + TargetScore + " runs in " + TargetBalls + " balls with " + TargetWickets + " wickets in hand";
        RefreshStats();
        LoadAd();
    }

    public void RefreshStats()
    {
        UIManager.Instance.CurrentBallsLeft.text = CurrentBalls.ToString();
        UIManager.Instance.CurrentWicketInHand.text = CurrentWicket.ToString();
        UIManager.Instance.CurrentScoreText.text = CurrentScore.ToString();
        UIManager.Instance.TargetScoreText.text = TargetScore.ToString();
        UIManager.Instance.RunTargetter.text = (Instance.TargetScore - Instance.CurrentScore).ToString();
        UIManager.Instance.WicketTargetter.text = Instance.CurrentBalls.ToString();
    }
    public void StartGame()
    {
        UIManager.Instance.VideoAdPanel.SetActive(false);
        RepositionStumps();
        ThrowBall();
        HideBanner();
        GoogleAnalytics.instance.LogScreen("Started Game");
    }
    public void EndGame()
    {
        if(CurrentScore >= TargetScore)
        {
            UIManager.Instance.ConclusionText.text = "Player Won By " + CurrentWicket + " Wickets!";
            UIManager.Instance.ConclusionShadowText.text = "Player Won By " + CurrentWicket + " Wickets!";
            GoogleAnalytics.instance.LogScreen("Player Won By " + CurrentWicket + " Wickets!");
            StopCoroutine("ThrowBallDelay");
            UIManager.Instance.ShowGameOverScreen();
            ShowAd();
            ShowBanner();
        }
        else
        {
            UIManager.Instance.ConclusionText.text = "Player Lost By " + (TargetScore - CurrentScore) + " Runs!";
            UIManager.Instance.ConclusionShadowText.text = "Player Lost By " + (TargetScore - CurrentScore) + " Runs!";
            GoogleAnalytics.instance.LogScreen("Player Lost By " + (TargetScore - CurrentScore) + " Runs!");
            StopCoroutine("ThrowBallDelay");
            UIManager.Instance.ShowGameOverScreen();
            ShowAd();
            ShowBanner();
        }
    }
    public void ThrowBall()
    {
        StartCoroutine("ThrowBallDelay");
    }
    public IEnumerator ThrowBallDelay()
    {
        yield return new WaitForSeconds(4f);
        GameManager.Instance.RepositionStumps();
        DestroyBall();
        CanOut = true;
        RunStateEnabler = false;
        if (CurrentWicket > 0 && CurrentScore <TargetScore && CurrentBalls > 0)
        {
          
            // A ball is bowled only while the innings goes on, and each one bowled is counted.
            previousBall = Instantiate(Ball);
            StartCoroutine("ThrowBallDelay");
            CurrentBalls--;
          
        }
        else
        {

            yield return new WaitForSeconds(3.0f);
            UIManager.Instance.VideoAdPanel.SetActive(true);
        }
        if(CurrentBalls >= 0)
            RefreshStats();
    }
    

    public void DestroyBall()
    {
        Destroy(previousBall);
    }


    #region Admob
    public void RequestBannerAdmob()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";

#elif UNITY_ANDROID

        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
      
     
        // Create a 320x50 banner at the top of the screen.
#elif UNITY_IPHONE
        string adUnitId = "YOUR_ADMOB_BANNER_AD_UNIT_ID";
      
#else
        string adUnitId = "unexpected_platform";
#endif
        bannerView = new GoogleMobileAds.Api.BannerView(adUnitId, GoogleMobileAds.Api.AdSize.Banner, GoogleMobileAds.Api.AdPosition.Top);
        // Create an empty ad request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);

        GoogleAnalytics.instance.LogScreen("BannerView Requested");
        
        bannerView.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

   
        // Called when an ad is opened.
        bannerView.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
    }
    public void RequestInterstitialAdmob()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID" ;
#elif UNITY_IPHONE
        string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif
        // Release the previous interstitial.
        if (interstitial != null)
            interstitial.Destroy();
        // Initialize an InterstitialAd.
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        // Create an empty ad request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Load the interstitial with the request.
        interstitial.LoadAd(request);
        GoogleAnalytics.instance.LogScreen("Interstitial Requested");
        interstitial.OnAdLoaded += this.HandleOnAdLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;
        // Called when an ad is opened.
        interstitial.OnAdOpening += this.HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        interstitial.OnAdClosed += this.HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
    }

    #region AdmobHandlers
    public void HandleOnAdFailedToLoad(object sender, GoogleMobileAds.Api.AdFailedToLoadEventArgs args)
    {
     
        print("Interstitial Failed to load: " + args.Message);
        GoogleAnalytics.instance.LogScreen("Ad failed to load");
        // Handle the ad failed to load event.
    }
    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {

        print("OnAdLoaded event received.");
        GoogleAnalytics.instance.LogScreen("Ad Loaded");
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {

        print("OnAdLoaded event received.");
        GoogleAnalytics.instance.LogScreen("Ad opened by user");

    }
    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {

        print("OnAdLoaded event received.");
        GoogleAnalytics.instance.LogScreen("Ad closed by user");

    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {

        print("OnAdLoaded event received.");
        GoogleAnalytics.instance.LogScreen("Ad left application");

    }
 
    #endregion

    #endregion Admob

    #region UnityVideo
    
    public IEnumerator ShowRewardVideo()
    {
        // Wait until Advertisement initialization is complete.
        while (!UnityEngine.Advertisements.Advertisement.isInitialized ||
            !UnityEngine.Advertisements.Advertisement.IsReady())
        {
            yield return new WaitForSeconds(0.5f);
        }

        // Configure options to receive a callback for this
        // particular ad.
        var options = new UnityEngine.Advertisements.ShowOptions ( );
        options.resultCallback = HandleShowResult;

        // Show the ad, passing the ShowOptions instance as
        // the second parameter.
        UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        GoogleAnalytics.instance.LogScreen("Show ad video rewarded called");
    }

    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("Video completed. User rewarded 1 Ball.");
                GoogleAnalytics.instance.LogScreen("Completed rewarded ad watching");
                // Load additional Ball
                CurrentBalls+=1;
                RefreshStats();
                StartCoroutine("ThrowBallDelay");
                Adseen = true;
                UIManager.Instance.VideoAdPanel.SetActive(false);
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                GoogleAnalytics.instance.LogScreen("Failed video ad");
                break;
        }
    }
    #endregion UnityVideo

    #region addmobVideo
    public bool isLoaded;
    public void RequestRewardBasedVideo()
    {
#if UNITY_EDITOR
        string adUnitId = "unused";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_ADMOB_REWARDED_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "ca-app-pub-xxxxxxxxxxxxxxxxxxxxxxxxxx";
#else
        string adUnitId = "unexpected_platform";
#endif

        statusLabel.text = adUnitId;

        rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
        // Create an empty ad request.
        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();
        // Load the rewarded video ad with the request.
        rewardBasedVideo.LoadAd(request, adUnitId);
        statusLabel.text = "1";

        // Add event handlers for the events of interest. These allow you to
        // track the lifecycle of the ad: load, show, click, dismiss, etc.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
        statusLabel.text = "2";
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
    }

    public void HandleRewardBasedVideoLoaded(object sender, System.EventArgs args)
    {
        try
        {
            MonoBehaviour.print("OnAdLoaded event received.");
            statusLabel.text = "3";
        }
        catch (System.Exception er)
        {
            statusLabel.text = er.Message;
        }
        
    }
    

    public void HandleRewardBasedVideoFailedToLoad(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
        statusLabel.text = "4";
    }

    public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
        statusLabel.text = "5";
    }

    public void HandleRewardBasedVideoStarted(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
        statusLabel.text = "6";
    }

    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        MonoBehaviour.print("OnAdLoaded event received.");
        statusLabel.text = "7";
    }

    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        statusLabel.text = "8";
    }

    #endregion addmobVideo

    public bool Adseen;
    public GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

    public GameObject Player;
    GameObject playerInstance;
    public Transform InGame;

    public void LoadAd()
    {
        RequestInterstitialAdmob();
    }

    public void ShowAd()
    {
        ShowInterstitial();
    }

    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
            statusLabel.text = "";
            GoogleAnalytics.instance.LogScreen("Interstital Shown function called");
        }
        else
        {
            statusLabel.text = "Ad not loaded. Click load to request an ad.";
        }
    }

    public void ShowBanner()
    {
        bannerView.Show();
    }

    public void HideBanner()
    {
        GoogleAnalytics.instance.LogScreen("Hide banner view");
        bannerView.Hide();
    }


    // Use this for initialization
    void Start()
    {
        RequestBannerAdmob();
        ShowBanner();
#if UNITY_IPHONE
        GoogleMobileAds.Api.MobileAds.SetiOSAppPauseOnBackground(true);
#endif
        if (UnityEngine.Advertisements.Advertisement.isSupported)
        {
            UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public UnityEngine.UI.Text statusLabel;
}
