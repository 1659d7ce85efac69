/*
 * Runs a two-step menu: a car carousel whose index is saved under VehicleSelected, then paged
 * level buttons whose choice is saved as a zero-based CurrentLevel before GamePlay loads. carCount
 * and levelPageCount track the car and page on show. Every frame, Update rechecks which arrow
 * buttons can be pressed and copies load progress into the slider. Canvases are switched by hiding
 * everything with DeActiveAllCanvases and then turning on the one wanted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelCarSelectionManager : MonoBehaviour {

    public Transform carPos;
    /// <summary>
    /// Cars in carousel order; the index saved on selection is a position in this array.
    /// </summary>
    public Transform[] cars;
    public Transform carsCanvas;
    public Transform levelsCanvas;

    public Transform loadingCanvas;

    public GameObject NextCarBtn;
    public GameObject PrevCarBtn;

    public GameObject NextPageBtn;
    public GameObject PrevPageBtn;

    /// <summary>
    /// DeactivateLevelBtns touches indices 0 to 14, so this array needs at least 15 entries.
    /// </summary>
    public GameObject[] levelBtns;                  // Holds all level buttons to make them unteractable.

    /// <summary>
    /// Each child is one page of level buttons; the page methods hide one child as they show its
    /// neighbour.
    /// </summary>
    public Transform levelContainer;                // Holds all the levels to create pagination effect.

    public Slider loadingSlider;

    /// <summary>
    /// Null until a load starts; Update reads progress only after that.
    /// </summary>
    AsyncOperation asyncScene;

    int carCount;
    int levelPageCount = 0;

    void Awake ()
    {
        asyncScene = null;
    }

    void Start()
    {
        ShowCarCanvas();
    }

    void Update()
    {
        if(asyncScene != null)
        {
            loadingSlider.value = asyncScene.progress;
        }

        CheckForArrows();
    }

    void CheckForArrows()
    {
        if(carsCanvas.gameObject.activeInHierarchy)
        {
            // Next is disabled on the last car and Prev on the first; the page arrows follow the
            // same rule against levelContainer.childCount.
            if(carCount == cars.Length - 1)
            {
                NextCarBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                NextCarBtn.GetComponent<Button>().interactable = true;
            }

            if(carCount == 0)
            {
                PrevCarBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                PrevCarBtn.GetComponent<Button>().interactable = true;
            }
        }
        else if(levelsCanvas.gameObject.activeInHierarchy)
        {
            if(levelPageCount == levelContainer.childCount-1)
            {
                NextPageBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                NextPageBtn.GetComponent<Button>().interactable = true;
            }

            if(levelPageCount == 0)
            {
                PrevPageBtn.GetComponent<Button>().interactable = false;
            }
            else
            {
                PrevPageBtn.GetComponent<Button>().interactable = true;
            }
        }
    }

    public void ShowCarCanvas()
    {
        DeActiveAllCanvases();
        carsCanvas.gameObject.SetActive( true );

        // Both indices go back to zero and the first car is placed on carPos, so returning here
        // always restarts the carousel at car 0.
        levelPageCount = 0;
        carCount = 0;
        cars[0].parent.gameObject.SetActive( true );       
        cars[0].gameObject.SetActive( true );
        cars[0].position = carPos.position;

    }

    public void SelectCar()
    {
        // Stored under the key that GameManager reads the player's car from.
        PlayerPrefs.SetInt("VehicleSelected", carCount);
        // Hiding the parent of cars[0] takes the carousel out of view while the level canvas is
        // up.
        DeActiveAllCanvases();
        cars[0].parent.gameObject.SetActive( false );

        // To show correct levels.
        DeactivateLevelBtns();
        // All level buttons are first made non-interactable, then ShowLevelCanvas enables only the
        // unlocked ones, so none stay enabled from an earlier state.
        ShowLevelCanvas();
    }

    public void SelectLevel(int levelno)
    {
        // Buttons pass 1-based numbers and the key holds a zero-based index: button 3 stores 2,
        // which GameManager uses as a child index.
        PlayerPrefs.SetInt("CurrentLevel", (levelno-1) );
        DeActiveAllCanvases(); 
        StartCoroutine ( Loading("GamePlay") );
    }

    void ShowLevelCanvas()
    {
        levelsCanvas.gameObject.SetActive( true );
        // Shows the page held in levelPageCount, which ShowCarCanvas reset to 0.
        levelContainer.GetChild( levelPageCount ).gameObject.SetActive( true );
        ActivateLevelBtns();
    }

    void ActivateLevelBtns()
    {
        // "UnLockLevels" holds the highest unlocked index. Buttons 0 through that index become
        // usable, so a stored 0 unlocks one level. The value must be below levelBtns.Length.
        int btnActivated = PlayerPrefs.GetInt("UnLockLevels");
        for(int i = 0; i <= btnActivated; i++)
        {
             levelBtns[i].GetComponent<Button>().interactable = true;
        }
    }

    // Only used when car is selected calll this func.
    void DeactivateLevelBtns()
    {
        for(int i = 0; i <= 14; i++)
        {
             levelBtns[i].GetComponent<Button>().interactable = false;
        }
    }
 
	public void NextCar()
    {

        // Example with three cars: from index 1, Next moves to 2, places that car on carPos, hides
        // car 1 and shows car 2.
        carCount = carCount + 1;
        if(carCount < cars.Length )
        {
            cars[carCount].position = carPos.position;
            cars[carCount - 1].gameObject.SetActive( false );       
            cars[carCount].gameObject.SetActive( true );           

        }
    }

    public void PrevCar()
    {

        carCount = carCount - 1;
        if(carCount >= 0)
        {
            cars[carCount].position = carPos.position;
            cars[carCount + 1].gameObject.SetActive( false );       
            cars[carCount].gameObject.SetActive( true );                  
        }      
    }

    public void NextLevelPage()
    {
        // Hides the current page and shows the next; CheckForArrows disables the arrows at either
        // end of the pages.
        levelPageCount = levelPageCount + 1;
        if(levelPageCount < levelContainer.childCount )
        {
            levelContainer.GetChild( levelPageCount-1 ).gameObject.SetActive( false );       
            levelContainer.GetChild( levelPageCount ).gameObject.SetActive( true );           

        }
    }

    public void PrevLevelPage()
    {

        levelPageCount = levelPageCount - 1;
        if(levelPageCount >= 0)
        {
            levelContainer.GetChild( levelPageCount+1 ).gameObject.SetActive( false );       
            levelContainer.GetChild( levelPageCount ).gameObject.SetActive( true );                  
        }
    }

    public void BackToMain()
    {
        DeActiveAllCanvases();
        StartCoroutine( Loading("MainMenu") );
    }

    void DeActiveAllCanvases()
    {
        // Hides every car and both selection canvases; the loading canvas is left as it is.
        for(int i = 0; i < cars.Length; i++)
        {
             cars[i].gameObject.SetActive( false );
        }
        carsCanvas.gameObject.SetActive( false );
        levelsCanvas.gameObject.SetActive( false );  
    }

    IEnumerator Loading(string SceneName)
    {
        // Enable loading BCG canvas 
        loadingCanvas.gameObject.SetActive( true );

        // Assign Scene load to the "on progress Haha asynScene var.
        asyncScene = SceneManager.LoadSceneAsync(SceneName);

        // Scene activation keeps its default, so the new scene replaces this one as soon as it has
        // loaded.
        yield return asyncScene;
    }

}
