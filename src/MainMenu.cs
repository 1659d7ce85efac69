/*
 * Runs the main menu screen. On mobile without ad removal it shows a banner, and it keeps the
 * screen awake. Play shows an interstitial, waits two seconds behind a loading dialog, and loads
 * VehicleSelection with activation held back. FixedUpdate mirrors progress into the slider and
 * lets the scene activate once loading reaches 0.9. The other buttons play the click sound and
 * pass restore or purchase requests to PurchaseController, or open store pages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class MainMenu : MonoBehaviour {

    AsyncOperation asyncScene;

    public Transform loadingDialog;
    public Slider loadingSlider;    // holds the slider value
    AudioSource myAudio;
    /// <summary>
    /// Makes ActivateLoadedScene run only once, since FixedUpdate keeps seeing progress at 0.9
    /// until the switch happens.
    /// </summary>
    bool callonce = true;
    
    void Start()
    {
        myAudio = GetComponent<AudioSource>();
                
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Main Menu");

         if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
              if(PlayerPrefs.GetInt("RemoveAds") == 0)
              {
                  ConsoliAds.Instance.ShowBanner(0);
              }
        }

        // This setting is app-wide and lasts after this scene is gone.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

        //checks progress / process of loading the scene in the background

    void FixedUpdate()
    {
        try 
        {     
        if( asyncScene != null)
        {
            loadingSlider.value = Mathf.Clamp(asyncScene.progress,0f,1f);

            // When Loaded.
            if(asyncScene.progress >= 0.9f)
            {
                 // While allowSceneActivation is false, Unity holds reported progress at 0.9, so
                 // that value marks a finished load and the slider is forced to full.
                 loadingSlider.value = 1;

                 if(callonce)
                 {
                     callonce = false;
                     ActivateLoadedScene();
                 }
            }
        }
        }
        catch(System.NullReferenceException )
        {
            Debug.Log("Async not loaded!");
        }
    }

    void ActivateLoadedScene()
    {
        // Lifting the hold lets the scene that has already loaded replace this one.
        asyncScene.allowSceneActivation = true;

    }

    void PlayClickSound()
    {
        myAudio.Play();
    }

    public void Play()
    {
        PlayClickSound();

        // The banner is hidden before the interstitial; both steps are skipped off mobile and once
        // RemoveAds is nonzero.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
              if(PlayerPrefs.GetInt("RemoveAds") == 0)
              {
                  ConsoliAds.Instance.HideBanner();
              }
        }

    if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
    {
          if(PlayerPrefs.GetInt("RemoveAds") == 0)
          {
              ConsoliAds.Instance.ShowInterstitial(0); // First Play Ads.
          }
    }

       StartCoroutine( Loading("VehicleSelection") );

    }

    // Restore.
    public void Restore()
    {
        PlayClickSound();
        // The restore and purchase flows belong to PurchaseController; this menu only starts them.
        PurchaseController.Instance.RestoreProduct();
    }

    // Remove Ads.
    public void RemoveAds()
    {
        PlayClickSound();
        PurchaseController.Instance.BuyProduct( PurchaseController.ProductId.RemoveAdsServer );
    }

    public void MoreGames()
    { 
        PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games");
    } 

    public void RateUs()
    {
        PlayClickSound();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.car.crash.engine");
    }

    // Load Next Scene Asynchronously to avoid lag.
    IEnumerator Loading(string SceneName)
    {
        // Activate Loading Dialog
        loadingDialog.gameObject.SetActive( true );
      
        // Delay some Secs.
        yield return new WaitForSeconds( 2f );

        // Setup ASync Operation.
        asyncScene = SceneManager.LoadSceneAsync(SceneName);

        // Don't let the Scene activate, until you allow it
        asyncScene.allowSceneActivation = false;

        yield return asyncScene;
    }

}
