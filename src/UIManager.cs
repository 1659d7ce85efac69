/*
 * Handles the in-game dialogs and the end of a level. The listed audio sources are disabled on
 * Awake and re-enabled only when the mission dialog is dismissed; level 0 shows the story dialog
 * first. GameOverUI freezes the timer, sound and car control, and on a win adds the level's coins,
 * saves them and may unlock the next level. A second later it logs the result and, on mobile
 * without RemoveAds, shows an interstitial. Pausing sets timeScale to 0, so each way out of the
 * pause sets it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;
using GameAnalyticsSDK;

public class UIManager : MonoBehaviour {

    AsyncOperation asyncScene; 

    public Transform winDialog;
    public Transform loseDialog;
    public Transform storyDialog;
    public Transform pauseDialog;
    public Transform missionDialog;

    public Transform loadingDialog;

    /// <summary>
    /// StopAllSounds disables all of these together and ResumeAllSounds enables them together.
    /// </summary>
    public AudioSource[] stopAudios;

    public Text missionInstructionTxt;

    AudioSource myAudio;

    public bool enableAudio;

    void Awake()
    {
        StopAllSounds();
    }

	// Use this for initialization
	void Start () {
        myAudio = GetComponent<AudioSource>();

        // On level 0 the story comes first, and StoryOk then opens the same mission dialog that
        // other levels open directly.
        if(GameManager.instance.levelNum == 0)
        {
            storyDialog.gameObject.SetActive( true );
        }
        else
        {
            ShowMissionDialog();
        }
	}

    void PlaySound()
    {
        myAudio.Play();
    }

    public void OnPause()
    {
        PlaySound();
        // A time scale of 0 also halts the Timer, physics and Invoke delays until OnResume.
        Time.timeScale = 0f;
        pauseDialog.gameObject.SetActive( true );

         if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                  if(PlayerPrefs.GetInt("RemoveAds") == 0)
                  {
                      ConsoliAds.Instance.ShowInterstitial(2); // 3rd time ads to consider.
                  }
            }
    }
    public void OnResume()
    {
        PlaySound();
        Time.timeScale = 1f;
        pauseDialog.gameObject.SetActive( false );
    }

    public void OnRestart()
    {
        PlaySound();
        // Time scale carries across scene loads, so it is reset before reloading.
        Time.timeScale = 1f;
        StartCoroutine(Loading("GamePlay"));
     }

    public void GoToMainMenu()
    {
        PlaySound();
        Time.timeScale = 1f;
       StartCoroutine(Loading("MainMenu"));
    }

    public void GameOverUI(string status)
    {
        GameManager.instance.gameObject.GetComponent<Timer>().stop = true;
        StopAllSounds();
        GameManager.instance.activePlayer.GetComponent<RCC_CarControllerV3>().canControl = false;

        // A status other than win or lose still stops the timer, sound and control, but shows no
        // dialog.
        if( string.Compare(status, "win") == 0 )
        {

            // Coins grow by the level's levelPoints and are saved at once, before the unlock is
            // written.
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + GameManager.instance.levelStats.levelPoints); // Earn Coins
            PlayerPrefs.Save();

            UnlockNextLevel();
            winDialog.gameObject.SetActive( true );
            Invoke("WinDelay" , 1f);
        }
        else
        if( string.Compare(status, "lose") == 0 )
        {
           loseDialog.gameObject.SetActive( true );
           Invoke("LoseDelay", 1f);
        }
    }

    void UnlockNextLevel()
    {
        // Unlocks only when the level just won is the highest unlocked one and is not the last
        // index, 14. Winning index 3 with UnLockLevels at 3 raises it to 4, while replaying index
        // 1 changes nothing.
        if(PlayerPrefs.GetInt("CurrentLevel") < 14) // 15 Levels only.
        {
            if(PlayerPrefs.GetInt("UnLockLevels") == PlayerPrefs.GetInt("CurrentLevel"))
            {
                PlayerPrefs.SetInt("UnLockLevels", PlayerPrefs.GetInt("UnLockLevels") + 1);
            }
        }
    }

    public void NextLevel()
    {
        PlaySound();
        Time.timeScale = 1f;
        // Moves to the next zero-based level and reloads GamePlay, whose GameManager reads the new
        // index.
        PlayerPrefs.SetInt("CurrentLevel", PlayerPrefs.GetInt("CurrentLevel") + 1);
        StartCoroutine(Loading("GamePlay")); // Instead of Level Selection for smoother effect.
    }

    void WinDelay()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level "+(GameManager.instance.levelNum+1) +" Win");
         if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
              if(PlayerPrefs.GetInt("RemoveAds") == 0)
              {
                  ConsoliAds.Instance.ShowInterstitial(3);
              }
        }
    }

    void LoseDelay()
    {
         GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level "+(GameManager.instance.levelNum+1) +" Failed");
         if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
              if(PlayerPrefs.GetInt("RemoveAds") == 0)
              {
                  ConsoliAds.Instance.ShowInterstitial(4);
              }
        }
    }

    public void StoryOk()
    {
        PlaySound();
        storyDialog.gameObject.SetActive( false );
        ShowMissionDialog();
    }

    public void ShowMissionDialog()
    {
        missionDialog.gameObject.SetActive( true );
        missionInstructionTxt.text = GameManager.instance.levelStats.levelInstructions;
    }

    public void MissionOk()
    {
        PlaySound();
        missionDialog.gameObject.SetActive( false );
        // Audio comes back only here, so gameplay sounds stay off while the story and mission
        // dialogs are open.
        ResumeAllSounds();
    }

    public void ResumeAllSounds()
    {
        enableAudio = true;
        for(int i=0; i<stopAudios.Length; i++)
        {
            stopAudios[i].enabled = true;
        }

        
    }
    public void StopAllSounds()
    {
        enableAudio = false;
        for(int i=0; i<stopAudios.Length; i++)
        {
            stopAudios[i].enabled = false;
        }
    }

     IEnumerator Loading(string SceneName)
    {
        // Scene activation keeps its default, so the scene switches as soon as it has loaded, and
        // no loading dialog is shown.
        asyncScene = SceneManager.LoadSceneAsync(SceneName);
        yield return asyncScene;
    }
}
