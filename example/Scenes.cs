// The game's scenes, built in code as Unity would load them (shared/scenes.md): only the objects
// and fields that the scripts reference, buttons wired to the scripts' methods, art left out.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Plays the part of Unity's EventTrigger on a button that acts while it is held.
class HoldButton : Behaviour
{
    public UnityAction down, up;
}

static class Scenes
{
    public static readonly string[] Names = { "Splash", "MainMenu", "VehicleSelection", "LevelSelection", "GamePlay", "LevelCarSelection" };

    // Product 0 removes ads; product n is car n.
    public static readonly string[] Products = { "remove_ads", "car_1", "car_2", "car_3", "car_4", "car_5", "car_6" };

    public static void Register()
    {
        Action[] builds = { Splash, Menu, Garage, Levels, GamePlay, Picker };
        for (int i = 0; i < Names.Length; i++)
        {
            Host.AddScene(Names[i], builds[i]);
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent)
        {
            go.transform.parent = parent.transform;
        }
        go.SetActive(active);
        return go;
    }

    static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
    {
        return Make(name, parent, active).AddComponent<T>();
    }

    static Button Button(string name, GameObject parent, UnityAction onClick, bool interactable = true)
    {
        Button button = Make<Button>(name, parent);
        button.interactable = interactable;
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static Transform Loading(string name, out Slider slider)
    {
        GameObject dialog = Make(name, null, false);
        slider = Make<Slider>("LoadingSlider", dialog);
        return dialog.transform;
    }

    static void Splash()
    {
        Make<StartNextScene>("Splash");
    }

    static void Menu()
    {
        MainMenu menu = Make<MainMenu>("MainMenu");
        menu.gameObject.AddComponent<AudioSource>();
        Make<PurchaseController>("PurchaseController").PurchaseId = Products;
        Button("Play", null, menu.Play);
        Button("Restore", null, menu.Restore);
        Button("RemoveAds", null, menu.RemoveAds);
        Button("MoreGames", null, menu.MoreGames);
        Button("RateUs", null, menu.RateUs);
        menu.loadingDialog = Loading("LoadingDialog", out menu.loadingSlider);
    }

    static void Garage()
    {
        VehicleSelection garage = Make<VehicleSelection>("VehicleSelectionManager");
        garage.gameObject.AddComponent<AudioSource>();
        GameObject vehicles = Make("Vehicles");
        garage.vehicles = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            VehicleStats stats = Make<VehicleStats>("Vehicle" + i, vehicles, false);
            stats.pointsPrice = i * 1500;
            stats.in_App_Price = 0.99f + i;
            stats.acceleration = 0.3f + i * 0.1f;
            stats.damage = 0.6f - i * 0.05f;
            stats.grip = 0.4f + i * 0.08f;
            stats.canUpgrade = i < 5;
            garage.vehicles[i] = stats.transform;
        }
        garage.mainCam = Make<Camera>("Camera").gameObject;
        garage.playerMask = 1 << 8;
        garage.everythingMask = -1;
        garage.pointsTxt = Make<Text>("Points");
        garage.priceTxt = Make<Text>("Price");
        garage.lockedTxt = Make("Locked", null, false);
        garage.notEnoughPointsTxt = Make("NotEnoughPoints", null, false);
        garage.NextVehicleBtn = Button("Next", null, garage.NextVehicle);
        garage.PrevVehicleBtn = Button("Prev", null, garage.PrevVehicle);
        garage.BuyBtn = Button("Buy", null, garage.BuyVehicleViaPoints).gameObject;
        garage.BuyBtn.SetActive(false);
        garage.SelectBtn = Button("Select", null, garage.SelectVehicle).gameObject;
        garage.upgradeBtns = new[] { Button("UpgradeNos", null, garage.UpgradeNos).gameObject, Button("UpgradeArmor", null, garage.UpgradeArmor).gameObject };
        Button("Back", null, garage.BackBtn);
        garage.nosHighlightPoint = Highlights("NosHighlight");
        garage.armorHighlightPoint = Highlights("ArmorHighlight");
        garage.accelSlider = Make<Slider>("Accel");
        garage.damageSlider = Make<Slider>("Damage");
        garage.gripSlider = Make<Slider>("Grip");
        GameObject dialog = Make("BuyViaCashDialog", null, false);
        garage.BuyViaCashDialog = dialog.transform;
        garage.buyTxt = Make<Text>("BuyText", dialog);
        Button("Accept", dialog, garage.Accept);
        Button("Cancel", dialog, garage.Cancel);
        garage.loadingDialog = Loading("LoadingDialog", out garage.loadingSlider);
    }

    static Transform Highlights(string name)
    {
        GameObject highlights = Make(name);
        for (int i = 1; i <= 3; i++)
        {
            Make(name + i, highlights, false);
        }
        return highlights.transform;
    }

    static void Levels()
    {
        LevelSelection menu = Make<LevelSelection>("LevelSelection");
        menu.gameObject.AddComponent<AudioSource>();
        menu.clickAudio = new AudioClip();
        GameObject levels = Make("Levels");
        menu.Levels = levels.transform;
        for (int n = 1; n <= 15; n++)
        {
            int level = n;
            Button("Level" + n, levels, () => menu.SelectLevel(level), false);
        }
        Button("Back", null, menu.BackBtn);
        menu.loadingDialog = Loading("LoadingDialog", out menu.loadingSlider);
    }

    static void GamePlay()
    {
        GameObject manager = Make("GameManager");
        GameManager game = manager.AddComponent<GameManager>();
        UIManager ui = manager.AddComponent<UIManager>();
        Timer timer = manager.AddComponent<Timer>();
        manager.AddComponent<AudioSource>();
        game.GoSFX = new AudioClip();
        game.winSFX = new AudioClip();
        game.loseSFX = new AudioClip();
        game.countDownSFX = new AudioClip();

        timer.timerText = Make<Text>("Timer");
        Text speed = Make<Text>("Speed");
        game.goTxt = Make<Text>("Go", null, false);
        game.goTxt.text = "GO!";
        GameObject lights = Make("CountDownLight", null, false);
        for (int i = 1; i <= 3; i++)
        {
            Make("Light" + i, lights, false);
        }
        game.countDownLight = lights.transform;

        GameObject cars = Make("Cars");
        game.cars = cars.transform;
        ui.stopAudios = new AudioSource[7];
        for (int i = 0; i < 7; i++)
        {
            GameObject car = Make("Car" + i, cars, false);
            car.tag = "Player";
            Rigidbody body = car.AddComponent<Rigidbody>();
            car.AddComponent<BoxCollider>();
            car.AddComponent<RCC_CarControllerV3>();
            PlayerScript player = car.AddComponent<PlayerScript>();
            player.health = 500;
            player.speedTxt = speed;
            Make("NOS", car, false);
            if (i < 5)
            {
                GameObject armor = Make("Armor", car);
                for (int k = 1; k <= 3; k++)
                {
                    Make("Armor" + k, armor, false);
                }
            }
            VehicleSound sound = Make<VehicleSound>("Audio", car);
            ui.stopAudios[i] = sound.gameObject.AddComponent<AudioSource>();
            sound.rb = body;
            sound.minPitch = 0.5f;
            sound.maxPitch = 2f;
            sound.minVelocity = 0f;
            sound.maxVelocity = 30f;
        }

        GameObject levels = Make("Levels");
        game.levels = levels.transform;
        for (int n = 1; n <= 15; n++)
        {
            GameObject level = Make("Level" + n, levels, false);
            LevelStats stats = level.AddComponent<LevelStats>();
            stats.startingPos = Make("Start", level).transform;
            stats.startingPos.position = new Vector3(n * 1000f, 0f, 0f);
            GameObject start = Make("StartPoint", level, false);
            start.tag = "StartPoint";
            start.AddComponent<BoxCollider>();
            GameObject enemies = Make("Enemies", level, false);
            for (int e = 1; e <= 2; e++)
            {
                GameObject enemy = Make("Enemy" + e, enemies);
                enemy.tag = "Enemy";
                enemy.transform.position = new Vector3(n * 1000f + e * 10f, 0f, 40f);
                enemy.AddComponent<BoxCollider>();
                enemy.AddComponent<Rigidbody>();
                enemy.AddComponent<EnemyDamage>().health = 90 + n * 10;
            }
            stats.levelObjectives = new[] { start, enemies };
            stats.levelTime = 50 + n * 10;
            stats.levelPoints = 400 + n * 100;
            stats.levelInstructions = "Level " + n + ": wreck both enemy cars within " + stats.levelTime + " seconds.";
            GameObject radar = Make("Radar", level);
            radar.AddComponent<BoxCollider>();
            radar.AddComponent<Destroy>().blastEffect = Make("Blast", radar, false);
        }

        game.rcc_Cam = Make<RCC_Camera>("RCCCamera");
        game.rcc_dashboard_needles = Make<RCC_DashboardInputs>("Dashboard").gameObject;
        game.rcc_MobileInput = Make("MobileInput");
        Button("Pause", null, ui.OnPause);
        Button("Reset", null, game.ResetCarPos);
        HoldButton nos = Button("NOS", null, null).gameObject.AddComponent<HoldButton>();
        nos.down = game.ActivateNOS;
        nos.up = game.DeActivateNOS;
        game.nosBtn = nos.gameObject;

        ui.storyDialog = Make("StoryDialog", null, false).transform;
        Button("StoryOk", ui.storyDialog.gameObject, ui.StoryOk);
        GameObject mission = Make("MissionDialog", null, false);
        ui.missionDialog = mission.transform;
        ui.missionInstructionTxt = Make<Text>("MissionText", mission);
        Button("MissionOk", mission, ui.MissionOk);
        GameObject pause = Make("PauseDialog", null, false);
        ui.pauseDialog = pause.transform;
        Button("Resume", pause, ui.OnResume);
        Button("Restart", pause, ui.OnRestart);
        Button("MainMenu", pause, ui.GoToMainMenu);
        GameObject win = Make("WinDialog", null, false);
        ui.winDialog = win.transform;
        Button("NextLevel", win, ui.NextLevel);
        Button("MainMenu", win, ui.GoToMainMenu);
        GameObject lose = Make("LoseDialog", null, false);
        ui.loseDialog = lose.transform;
        Button("Restart", lose, ui.OnRestart);
        Button("MainMenu", lose, ui.GoToMainMenu);
        ui.loadingDialog = Make("LoadingDialog", null, false).transform;
    }

    static void Picker()
    {
        LevelCarSelectionManager picker = Make<LevelCarSelectionManager>("LevelCarSelectionManager");
        picker.carPos = Make("CarPos").transform;
        picker.carPos.position = new Vector3(0f, 0f, 5f);
        GameObject cars = Make("Cars", null, false);
        picker.cars = new Transform[7];
        for (int i = 0; i < 7; i++)
        {
            picker.cars[i] = Make("Car" + i, cars, false).transform;
        }
        GameObject carsCanvas = Make("CarsCanvas");
        picker.carsCanvas = carsCanvas.transform;
        picker.NextCarBtn = Button("NextCar", carsCanvas, picker.NextCar).gameObject;
        picker.PrevCarBtn = Button("PrevCar", carsCanvas, picker.PrevCar).gameObject;
        Button("SelectCar", carsCanvas, picker.SelectCar);
        Button("Back", carsCanvas, picker.BackToMain);
        GameObject levelsCanvas = Make("LevelsCanvas", null, false);
        picker.levelsCanvas = levelsCanvas.transform;
        picker.NextPageBtn = Button("NextPage", levelsCanvas, picker.NextLevelPage).gameObject;
        picker.PrevPageBtn = Button("PrevPage", levelsCanvas, picker.PrevLevelPage).gameObject;
        GameObject container = Make("LevelContainer", levelsCanvas);
        picker.levelContainer = container.transform;
        picker.levelBtns = new GameObject[15];
        for (int n = 1; n <= 15; n++)
        {
            GameObject page = n % 5 == 1 ? Make("Page" + (n / 5 + 1), container, false) : picker.levelBtns[n - 2].transform.parent.gameObject;
            int level = n;
            picker.levelBtns[n - 1] = Button("Level" + n, page, () => picker.SelectLevel(level)).gameObject;
        }
        GameObject loading = Make("LoadingCanvas", null, false);
        picker.loadingCanvas = loading.transform;
        picker.loadingSlider = Make<Slider>("LoadingSlider", loading);
    }
}
