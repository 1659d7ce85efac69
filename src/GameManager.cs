/*
 * Runs one gameplay session. At start it reads the stored level and vehicle indices, turns on the
 * matching children of levels and cars, places the car on the level's start transform, and sets
 * its armor, nitrous and damage multiplier. It also copies the level time. When PlayerScript hits
 * the start trigger, StartDrag holds the car with growing drag through a four-pass light
 * countdown, then ReleaseDrag frees it and starts the Timer. Objectives advance one at a time
 * through UpdateObjective, which updateOnce guards, and passing the last one calls GameWin;
 * GameWin and GameLose both hand off to UIManager.GameOverUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake and read through the class by PlayerScript, UIManager and Timer; if several
    /// GameManagers wake, the last one is kept.
    /// </summary>
    public static GameManager instance;

    public GameObject rcc_MobileInput;

    /// <summary>
    /// The stored vehicle index picks a child by position, so child order must match the order of
    /// the selection carousel.
    /// </summary>
    public Transform cars;                                              // Array of allcars.
    /// <summary>
    /// The stored zero-based level index picks a child by position, so it must stay below the child
    /// count.
    /// </summary>
    public Transform levels;                                            // Array of all levels.

    public RCC_Camera rcc_Cam;                                          // Reference to the RCC Camera.

    public GameObject activePlayer;                                     // Activated player car.

    public GameObject activeLevel;                                      // Activated Level.
    /// <summary>
    /// Filled from the level's LevelStats in SetLevel; when completed, entry 0 only loses its
    /// BoxCollider, while later entries are deactivated.
    /// </summary>
    public GameObject[] objectives;                                     // All Objectives of a level.

    public AudioClip GoSFX;
    public AudioClip winSFX;
    public AudioClip loseSFX;
    public AudioClip countDownSFX;

    AudioSource _audioSource;

    [HideInInspector]
    UIManager uiManRef;

    [HideInInspector]
    public LevelStats levelStats;

    [HideInInspector]
    Transform playerPos;                                                // Reference to the position of player starting at dragRacing.

    [HideInInspector]
    int ObjCount = 0;                                                   // Objective Counter.
    [HideInInspector]
    int trackCountDown;                                                 // Count down Counter.

    [HideInInspector]
    public bool updateOnce;                                             // Prevent onetime call.

    public int carNum;
    public int levelNum;
    /// <summary>
    /// PlayerScript reads this to choose its explosion force; it is only written here for vehicles
    /// other than 5 and 6.
    /// </summary>
    public int armorLevel;

    [HideInInspector]
    GameObject vehicleNOS;                                              // Nitrous Oxide.

    // Audio Source holds all vehicle Audios.
    [HideInInspector]
    public Transform vehicleAudios;

    // Vehicle Armor and Others.
    [HideInInspector]
    public Transform vehicleArmor;
    public GameObject nosBtn;

    public float targetTime;

    public Transform countDownLight;

    bool dragging = false;
    public Text goTxt;
    public bool carAudio = false;
    /// <summary>
    /// Lets only the first TrackCountDown pass switch on the parent of the countdown lights.
    /// </summary>
    bool doOnce = true;

    public GameObject rcc_dashboard_needles;

	// Initialize
	void Awake () {
        // Assign the reference.
        instance = this;

        uiManRef = GetComponent<UIManager>();
        _audioSource = GetComponent<AudioSource>();

        // Mobile players get on-screen controls and the Windows editor gets the keyboard; every
        // other platform keeps the controller type RCC_Settings already holds.
        if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }
        else if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        }
        carAudio = false;
    }

    void Start()
    {
        // SetLevel must run first, because SetPlayer reads the start transform from activeLevel
        // and SetTimer reads levelStats, and SetLevel assigns both.
        SetLevel();
        SetPlayer();
        SetTimer();
    }
	
	void FixedUpdate () {
		
        if(dragging)
        {
            // Drag grows by 0.2 every physics step while dragging is true, holding the car during
            // the countdown.
            activePlayer.GetComponent<Rigidbody>().drag += 0.2f;
        } 
	}

    void SetLevel()
    {
        levelNum = PlayerPrefs.GetInt("CurrentLevel");
        // A stored 2 selects the third child, and the analytics event reports Level 3 because it
        // adds one to the zero-based index.
        activeLevel = levels.GetChild(levelNum).gameObject;
        levelStats = activeLevel.GetComponent<LevelStats>();

        activeLevel.SetActive( true );

        //  Get Objectives of each Levels.
        objectives = activeLevel.GetComponent<LevelStats>().levelObjectives;

        // Enable first Objective.
        objectives[ObjCount].SetActive( true );

        // Send Analytics.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "Level "+(levelNum+1) +" Started");
    }

    // Set Player.
    void SetPlayer()
    {
        // SelectCar writes this as the carousel position, so it indexes cars' children in the same
        // order.
        carNum = PlayerPrefs.GetInt("VehicleSelected");

        // Activate the player car.
        activePlayer = cars.GetChild(carNum).gameObject;

        activePlayer.SetActive( true );                                                 // Enable playerCar.

        playerPos = activeLevel.GetComponent<LevelStats>().startingPos;                // Player Starting position.

        // Assign the playerPos.
        activePlayer.transform.position = playerPos.position;
        activePlayer.transform.rotation = playerPos.rotation;

        // Tell the camera to man the new camera.
        rcc_Cam.SetPlayerCar(activePlayer);
        // Control is granted at once, because the countdown holds the car with drag rather than by
        // taking control away.
        activePlayer.GetComponent<RCC_CarControllerV3>().canControl = true;

        Set_Armor_NOS_Audios();

        carAudio = true;
                        
    }

    void SetTimer()
    {
        // The limit is only copied here; the Timer starts counting from it in StartTimerNow, after
        // the countdown.
        targetTime = levelStats.levelTime;
    }

    // Set Nitrous Oxide, Armour, Audio With Armour multiplier.
    void Set_Armor_NOS_Audios()
    {
        // The car is expected to hold its nitrous object as child 0 and, except for vehicles 5 and
        // 6, its armor container as child 1.
        vehicleNOS = activePlayer.transform.GetChild(0).gameObject;

        // Takes the first AudioSource under the car and keeps its parent as the container of the
        // vehicle's sounds.
        vehicleAudios = activePlayer.GetComponentInChildren<AudioSource>().transform.parent;

        // Set Armor for all vehicles except 5 and 6.
        if(carNum != 5 && carNum != 6)
        {
            float armorMul = 0.0f;

            vehicleArmor = activePlayer.transform.GetChild(1);

            // Get Armor Level.
            armorLevel = PlayerPrefs.GetInt("Car"+ carNum +"Armor");
            
            // The armor level picks both the visible armor child and the multiplier PlayerScript
            // applies to damage dealt and taken. Level 0 gives 0 and no armor, 1 gives 1.0 with
            // child 0, 2 gives 1.3 with child 1, and 3 gives 1.8 with child 2. Any other value
            // keeps 0 and shows no armor.
            if(armorLevel == 0)
            {
                armorMul = 0.0f;
            }
            else if(armorLevel == 1)
            {
                armorMul = 1f;
                vehicleArmor.GetChild(armorLevel-1).gameObject.SetActive(true);
            }
            else if(armorLevel == 2)
            {
                armorMul = 1.3f;
                vehicleArmor.GetChild(armorLevel-1).gameObject.SetActive(true);
            }
            else if(armorLevel == 3)
            {
                armorMul = 1.8f;
                vehicleArmor.GetChild(armorLevel-1).gameObject.SetActive(true);
            }

            // Show NOS Button.
            nosBtn.SetActive( true );

            activePlayer.GetComponent<PlayerScript>().armorMultiplier = armorMul;
        }
        else
        {
            // Hide NOS Button.
            nosBtn.SetActive( false );
            // Vehicles 5 and 6 get the top multiplier of 1.8 and no NOS button, whatever their
            // stored armor level.
            activePlayer.GetComponent<PlayerScript>().armorMultiplier = 1.8f;
        }
    }

    public void UpdateObjective()
    {
        // Without the updateOnce flag set, a call does nothing, so each time the flag is set at
        // most one objective advances.
        if (updateOnce)
        {
            updateOnce = false;
            if (ObjCount == 0)
                objectives[ObjCount].GetComponent<BoxCollider>().enabled = false;
            else
                objectives[ObjCount].SetActive(false);
            
            ObjCount++;
            // Example with three objectives: finishing index 2 moves ObjCount to 3, which equals
            // the length, so GameWin runs instead of showing a next objective.
            if (ObjCount < objectives.Length)
                objectives[ObjCount].SetActive(true);
            else
                GameWin();
        }
    }

    public void checkSubObjUpdate()
    {
        // Runs UpdateSubObjective by name after half a second, so renaming that method breaks this
        // call.
        Invoke("UpdateSubObjective", 0.5f);
    }

    public void UpdateSubObjective()
    {
        // The current objective counts as done once it has no child objects left. After the last
        // one is won there is none to check.
        if (ObjCount < objectives.Length && objectives[ObjCount].transform.childCount <= 0)
        {
            updateOnce = true;
            UpdateObjective();
        }
    }

    public void StartDrag()
    {
        dragging = true;
        // Each TrackCountDown pass waits one second and then starts the next, for four passes in
        // all.
        StartCoroutine( TrackCountDown() );
    }

    IEnumerator TrackCountDown()
    {
        if(doOnce)
        {
            doOnce = false;
            countDownLight.gameObject.SetActive( true );
        }
        yield return new WaitForSeconds( 1f );
        // Passes with the counter at 0, 1 and 2 play the countdown sound and light children 0, 1
        // and 2. The pass at 3 plays the go sound, raises the counter to 4 and ends the chain, so
        // countDownLight needs at least three children.
        if(trackCountDown <= 2)
        {
             _audioSource.PlayOneShot(countDownSFX);
        }
        else if(trackCountDown == 3)
        {
            _audioSource.PlayOneShot(GoSFX);
        }
        trackCountDown++;

        if(trackCountDown != 4)
        {
             countDownLight.GetChild(trackCountDown-1).gameObject.SetActive( true );
             StartCoroutine( TrackCountDown() );
        }
        else
        {
             // At 4 the lights are hidden, the go text shows for one second, and the car is
             // released.
             countDownLight.gameObject.SetActive( false );
             goTxt.gameObject.SetActive( true );
             Invoke("DisableGo", 1f);
             ReleaseDrag();
        }
    }

    void DisableGo()
    {
        goTxt.gameObject.SetActive( false );
    }

    void ReleaseDrag()
    {
        dragging = false;
        // Setting drag to 0 removes all the drag FixedUpdate added during the countdown; the level
        // timer starts only now.
        activePlayer.GetComponent<Rigidbody>().drag = 0;
        StartTimerNow();
    }

    public void ResetCarPos()
    {
        // Moves the car back to the start transform stored in SetPlayer; only position and
        // rotation are set.
        activePlayer.transform.position = playerPos.position;
        activePlayer.transform.rotation = playerPos.rotation;
    }

    public void ActivateNOS()
    {
        // Shows the nitrous object taken from child 0 of the car in Set_Armor_NOS_Audios.
        vehicleNOS.SetActive( true );
    }

    public void DeActivateNOS()
    {
        vehicleNOS.SetActive( false );   
    }

    public void GameLose()
    {
        // Both end states go through GameOverUI, which stops the timer, sound and car control.
        uiManRef.GameOverUI("lose");
        GetComponent<AudioSource>().PlayOneShot(loseSFX);
    }

    public void GameWin()
    {
        uiManRef.GameOverUI("win");
        GetComponent<AudioSource>().PlayOneShot(winSFX);
    }

    public void StartTimerNow()
    {
        // Counts down from the level time copied in SetTimer, then hands the player's car
        // controller to the dashboard inputs component's spawn handler.
        GetComponent<Timer>().StartTimer(targetTime);
        rcc_dashboard_needles.GetComponent<RCC_DashboardInputs>().RCC_CarControllerV3_OnRCCSpawned(activePlayer.GetComponent<RCC_CarControllerV3>());
    }


}
