/*
 * Lists the levels with buttons enabled up to the stored unlock index. It saves the chosen level
 * as a zero-based CurrentLevel and loads GamePlay after a one-second loading dialog. On mobile it
 * first shows an interstitial ad unless RemoveAds is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class LevelSelection : MonoBehaviour {

    AsyncOperation asyncScene;

    public Transform Levels;

    public Transform loadingDialog;

    public Slider loadingSlider;

    AudioSource myAudio;

    int unLockLevels;

    public AudioClip clickAudio;

    void Start()
    {
        myAudio = GetComponent<AudioSource>();
        unLockLevels = PlayerPrefs.GetInt("UnLockLevels");

        // Children 0 through UnLockLevels become usable, so the default of 0 opens only the first
        // level; Levels needs at least that many children.
        for(int i = 0; i <= unLockLevels; i++)
        {
            Levels.GetChild(i).GetComponent<Button>().interactable = true;
        }

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level Selection");
    }

    void FixedUpdate()
    {
        // A NullReferenceException while updating the slider is logged instead of halting the
        // update.
        try {
        if( asyncScene != null)
            loadingSlider.value = Mathf.Clamp(asyncScene.progress,0f,1f);
        }
        catch(System.NullReferenceException )
        {
            Debug.Log("Async not loaded!");
        }
    }

    void PlayClickSound()
    {
        myAudio.Play();
    }

    public void SelectLevel(int levelNum)
    {
        PlayClickSound();

          // Button 1 stores 0, the zero-based index GameManager reads.
          PlayerPrefs.SetInt("CurrentLevel", ( levelNum-1 ) ); // Set the seleccted level
          
          if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
              if(PlayerPrefs.GetInt("RemoveAds") == 0)
              {
              ConsoliAds.Instance.ShowInterstitial(1); // Ads Before Select Level.
              }
          }

          StartCoroutine ( Loading("GamePlay") );

    }

    public void BackBtn()
    { 
        myAudio.PlayOneShot(clickAudio);
        StartCoroutine ( Loading("VehicleSelection") );
    }

    IEnumerator Loading(string SceneName)
    {
        // Load Loading Canvas.
        loadingDialog.gameObject.SetActive( true );

        yield return new WaitForSeconds(1f);

        // Start Loading Status.
        asyncScene = SceneManager.LoadSceneAsync(SceneName);

        yield return asyncScene;
    }
}
