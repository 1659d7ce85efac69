/*
 * Runs a vehicle-selection screen that shows one entry of vehicles at a time, chosen by
 * vehicleCount, and keeps unlocks, upgrade levels and coins in PlayerPrefs. After navigation
 * changes which vehicle GameObject is active, isLocked and UpdateVehicleData_Arrow refresh the
 * buttons, coin and price text, upgrade highlights and stat sliders from that vehicle's
 * VehicleStats and saved keys. Coins pay for vehicles and for NOS and armor upgrades. A coin
 * shortfall on a vehicle opens a real-money dialog whose purchase goes through PurchaseController
 * and returns via BoughtVehicleViaCash. Leaving the screen starts an async scene load whose
 * progress FixedUpdate mirrors on a slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using GameAnalyticsSDK;

public class VehicleSelection : MonoBehaviour {

    /// <summary>
    /// Assigned only in Loading, so it stays null until a scene load begins, which is what
    /// FixedUpdate checks before reading progress.
    /// </summary>
    AsyncOperation asyncScene;


    public Transform[] vehicles;
    public Transform loadingDialog;
    public Transform BuyViaCashDialog;

    AudioSource myAudio;
    public Transform nosHighlightPoint;
    public Transform armorHighlightPoint;
    /// <summary>
    /// Index of the shown vehicle, also used to build PlayerPrefs keys, e.g. index 2 gives
    /// "Car2Nos".
    /// </summary>
    int vehicleCount = 0;
    public Text pointsTxt, priceTxt;
    public Button NextVehicleBtn, PrevVehicleBtn;
    public GameObject lockedTxt, notEnoughPointsTxt;
    public GameObject mainCam;

    public LayerMask playerMask, everythingMask;

    public GameObject BuyBtn, SelectBtn;
    public GameObject[] upgradeBtns;
    public Text buyTxt;

    [Header("Vehicle Stats")]
    public Slider accelSlider;
    public Slider damageSlider;
    public Slider gripSlider;

    [Header("Loading Stuff")]
    public Slider loadingSlider;



    void Start () {


        myAudio = GetComponent<AudioSource>();

        // Only the entry at index 0 is switched on here; the other vehicles keep whatever active
        // state the scene gave them.
        vehicles[vehicleCount].gameObject.SetActive(true);
        UpdateVehicleData_Arrow();
        mainCam.GetComponent<Camera>().cullingMask = everythingMask;

        // GetInt returns 0 for a missing key, so on first run car 0 becomes unlocked and the
        // player always has one usable vehicle.
        if (PlayerPrefs.GetInt("Car" + 0 + "Unlocked") == 0)
        {
            PlayerPrefs.SetInt("Car" + 0 + "Unlocked", 1);
        }

        //For Game Analytics
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Vehicle Selection");



        // The interstitial is requested only on Android or iOS and only while RemoveAds is 0 or
        // unset.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                ConsoliAds.Instance.ShowInterstitial(1);
            }
        }
    }


    void FixedUpdate()
    {

        try
        {
            if (asyncScene != null)
            {
                loadingSlider.value = Mathf.Clamp(asyncScene.progress, 0, 1);
            }
        }
        catch (NullReferenceException)
        {
            Debug.Log("Async not loaded!");
        }
    }



    #region Sound Additions
    void PlayClickSound()
    {
        myAudio.Play();
    }
    #endregion Sound Additions

    #region Selection Screen Functions

    public void SelectVehicle()
    {
        PlayClickSound();

        // The shown index is saved under VehicleSelected before the LevelSelection scene starts
        // loading.
        PlayerPrefs.SetInt("VehicleSelected", vehicleCount);
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
              
            }
        }

        StartCoroutine(Loading("LevelSelection"));
    }

    public void NextVehicle()
    {
        PlayClickSound();
        vehicleCount++;

        // The index is incremented first, so the vehicle being hidden is at vehicleCount - 1; the
        // guard keeps both indexes inside the array.
        if(vehicleCount < vehicles.Length)
        {
            vehicles[vehicleCount - 1].gameObject.SetActive(false);
            vehicles[vehicleCount].gameObject.SetActive(true);

            // UpdateVehicleData_Arrow only switches highlight children on, so all three are
            // cleared here first; otherwise the previous vehicle's upgrade levels would stay lit.
            for (int i = 0; i < 3; i++)
            {
                nosHighlightPoint.GetChild(i).gameObject.SetActive(false);
                armorHighlightPoint.GetChild(i).gameObject.SetActive(false);

            }

        }

        isLocked();

        UpdateVehicleData_Arrow();
    }

    public void PrevVehicle()
    {
        PlayClickSound();
        vehicleCount--;

        // Mirror of NextVehicle: the decrement comes first, so the vehicle being hidden is at
        // vehicleCount + 1.
        if (vehicleCount >= 0)
        {
            vehicles[vehicleCount + 1].gameObject.SetActive(false);
            vehicles[vehicleCount].gameObject.SetActive(true);

            for (int i = 0; i < 3; i++)
            {
                nosHighlightPoint.GetChild(i).gameObject.SetActive(false);
                armorHighlightPoint.GetChild(i).gameObject.SetActive(false);
            }

        }

        isLocked();

        UpdateVehicleData_Arrow();

    }

    /// <summary>
    /// A missing unlock key reads as 0, so any car never bought shows Buy and the locked text, with
    /// every upgrade button disabled.
    /// </summary>
    void isLocked()
    {
        if (PlayerPrefs.GetInt ("Car" + vehicleCount + "Unlocked") == 0)
        {
            BuyBtn.SetActive (true);
            SelectBtn.SetActive (false);
            lockedTxt.SetActive (true);

            for (int i = 0; i < upgradeBtns.Length; i++)
            {
                upgradeBtns[i].GetComponent<Button>().interactable = false;
            }

        }
        else
        {
            BuyBtn.SetActive (false);
            SelectBtn.SetActive (true);
            lockedTxt.SetActive (false);

            for (int i = 0; i < upgradeBtns.Length; i++)
            {
                upgradeBtns[i].GetComponent<Button>().interactable = true;
            }

        }
    }

    public void UpgradeNos()
    {
        PlayClickSound();

        // An upgrade needs canUpgrade, at least 1000 coins and a level below 3; e.g. level 2 with
        // 1500 coins becomes level 3 with 500 left, while level 3 with enough coins changes
        // nothing.
        if (vehicles[vehicleCount].GetComponent<VehicleStats>().canUpgrade)
        {
            if (PlayerPrefs.GetInt("Coins") >= 1000)
            {
                if (PlayerPrefs.GetInt("Car" + vehicleCount + "Nos") < 3)
                {
                    PlayerPrefs.SetInt("Car" + vehicleCount + "Nos", PlayerPrefs.GetInt("Car" + vehicleCount + "Nos") + 1);

                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1000);
                    PlayerPrefs.Save();
                    UpdateVehicleData_Arrow();
                }
            }
            else
            {
                // Shown only when coins are short; DisableTxt hides it again after one second.
                notEnoughPointsTxt.SetActive(true);
                Invoke("DisableTxt", 1f);
            }
        }
    }

    public void UpgradeArmor()
    {
        PlayClickSound();

        // Same rules and costs as UpgradeNos, applied to the vehicle's Armor key.
        if (vehicles[vehicleCount].GetComponent<VehicleStats>().canUpgrade)
        {
            if (PlayerPrefs.GetInt("Coins") >= 1000)
            {
                if (PlayerPrefs.GetInt("Car" + vehicleCount + "Armor") < 3)
                {
                    PlayerPrefs.SetInt("Car" + vehicleCount + "Armor", PlayerPrefs.GetInt("Car" + vehicleCount + "Armor") + 1);

                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - 1000);
                    PlayerPrefs.Save();
                    UpdateVehicleData_Arrow();
                }
            }
            else
            {
                notEnoughPointsTxt.SetActive(true);
                Invoke("DisableTxt", 1f);
            }
        }
    }

    void UpdateVehicleData_Arrow()
    {

        pointsTxt.text = PlayerPrefs.GetInt("Coins").ToString();
        priceTxt.text = vehicles[vehicleCount].GetComponent<VehicleStats>().pointsPrice.ToString();

        // Disabling the arrows at the first and last vehicle is what keeps Next and Prev from
        // stepping outside the array.
        if (vehicleCount == vehicles.Length -1)
        {
            NextVehicleBtn.interactable = false;
        }
        else
        {
            NextVehicleBtn.interactable = true;
        }

        if (vehicleCount == 0)
        {
            PrevVehicleBtn.interactable = false;
        }
        else
        {
            PrevVehicleBtn.interactable = true;
        }

        // One highlight child is lit per saved level, e.g. level 2 lights children 0 and 1, so
        // each highlight point needs at least three children.
        for (int i = 0; i < PlayerPrefs.GetInt("Car" + vehicleCount + "Nos"); i++)
        {
            nosHighlightPoint.GetChild(i).gameObject.SetActive(true);
        }

        for (int j = 0; j < PlayerPrefs.GetInt("Car" + vehicleCount + "Armor"); j++)
        {
            armorHighlightPoint.GetChild(j).gameObject.SetActive(true);
        }

        accelSlider.value = vehicles[vehicleCount].GetComponent<VehicleStats>().acceleration;
        damageSlider.value = vehicles[vehicleCount].GetComponent<VehicleStats>().damage;
        gripSlider.value = vehicles[vehicleCount].GetComponent<VehicleStats>().grip;    

    }

    public void BuyVehicleViaPoints()
    {

        PlayClickSound();

        // Equal coins are enough: with a price of 500 and 500 coins the car unlocks and the
        // balance drops to 0.
        if (PlayerPrefs.GetInt("Coins") >= vehicles[vehicleCount].GetComponent<VehicleStats>().pointsPrice)
        {
            PlayerPrefs.SetInt("Car" + vehicleCount + "Unlocked", 1);
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - vehicles[vehicleCount].GetComponent<VehicleStats>().pointsPrice);
            PlayerPrefs.Save();
            isLocked();
            mainCam.GetComponent<Camera>().cullingMask = everythingMask;
            UpdateVehicleData_Arrow();
        }
        else
        {
            notEnoughPointsTxt.SetActive(true);
            // On a shortfall the message appears at once, the cash dialog opens after 0.25 s and
            // the message hides at 1 s.
            Invoke("ShowBuyViaCashDialog", 0.25f);
            Invoke("DisableTxt", 1f);
        }
    }

    #region Buy vehicle via IAP code

    public void ShowBuyViaCashDialog()
    {
        BuyViaCashDialog.gameObject.SetActive(true);
        // While the dialog is open the camera renders only playerMask layers; Cancel and a
        // completed purchase restore everythingMask.
        mainCam.GetComponent<Camera>().cullingMask = playerMask;
        buyTxt.text = "You Donot Have Enough Points.Do you wanna buy this vehicle for $" + vehicles[vehicleCount].GetComponent<VehicleStats>().in_App_Price.ToString();
    }

    public void Accept()
    {
        PlayClickSound();
        // The car's index is its product's index; PurchaseController answers with BoughtVehicleViaCash.
        PurchaseController.Instance.BuyProduct(vehicleCount);
    }

    public void Cancel()
    {
        PlayClickSound();

        BuyViaCashDialog.gameObject.SetActive(false);
        mainCam.GetComponent<Camera>().cullingMask = everythingMask;
    }
     
    /// <summary>
    /// The unlock uses vehicleNum, but the refresh that follows reflects the car at vehicleCount.
    /// </summary>
    public void BoughtVehicleViaCash(int vehicleNum)
    {
        PlayerPrefs.SetInt("Car" + vehicleNum + "Unlocked", 1);
        PlayerPrefs.Save();
        isLocked();
        UpdateVehicleData_Arrow();
        BuyViaCashDialog.gameObject.SetActive(false);
        mainCam.GetComponent<Camera>().cullingMask = everythingMask;
    }
    #endregion Buy vehicle via IAP code


    public void BackBtn()
    {
        PlayClickSound();
        // The camera switches to playerMask before the MainMenu load starts, as it does while
        // dialogs are open.
        mainCam.GetComponent<Camera>().cullingMask = playerMask;
        StartCoroutine(Loading("MainMenu"));
    }

    void DisableTxt()
    {
        notEnoughPointsTxt.SetActive (false);
    }

    #endregion Selection Screen Functions


    #region Loading Information
    /// <summary>
    /// Storing the operation in asyncScene lets FixedUpdate drive loadingSlider; the yield keeps
    /// the coroutine alive until loading finishes.
    /// </summary>
    IEnumerator Loading(string SceneName)
    {
        loadingDialog.gameObject.SetActive(true);

        asyncScene = SceneManager.LoadSceneAsync(SceneName);

        yield return asyncScene;
    }
    #endregion Loading Information

}
