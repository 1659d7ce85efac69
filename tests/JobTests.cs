/*
 * Each fact runs one job: it starts a scene with Play, drives it with typed commands (tap, wait,
 * touch, hit, drive, hold, release) and checks the current scene, which objects are shown, button
 * states, texts, PlayerPrefs values and what was printed. Values written with Set before Play are
 * already in PlayerPrefs when the scene starts, so a test can begin with coins, unlocked cars or
 * levels in place. The store answers a purchase as paid only once the test has added its product
 * id to paidInTests. Calling Play again restarts the game at another scene inside the same test.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

// One test a job of shared/jobs.md, in its order.
public class JobTests : GameTest
{
    [Fact]
    public void Job01_Splash()
    {
        // The two waits bracket the switch: still Splash at 5.9 seconds, MainMenu by 6.1.
        Play("Splash", "wait 5.9");
        Assert.Equal("Splash", Host.SceneName);
        Do("wait 0.2");
        Assert.Equal("MainMenu", Host.SceneName);
    }

    [Fact]
    public void Job02_MainMenuToGarage()
    {
        Play("MainMenu", "tap Play");
        Assert.Contains("Ads: banner hidden", Printed);
        Assert.Contains("Ads: interstitial shown (0)", Printed);
        Assert.True(Shown("LoadingDialog"));
        Do("wait 2.5");
        Assert.Equal("VehicleSelection", Host.SceneName);
    }

    [Fact]
    public void Job03_StoreLinks()
    {
        Play("MainMenu", "tap MoreGames", "tap RateUs");
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer?id=", Printed);
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=", Printed);
    }

    [Fact]
    public void Job04_RemoveAdsAndRestore()
    {
        Play("MainMenu", "tap RemoveAds");
        Assert.Contains("Store: purchase of remove_ads: not paid", Printed);
        Assert.Equal(0, Get("RemoveAds"));
        Assert.DoesNotContain("Ads: all ads hidden", Printed);

        NPBinding.Billing.paidInTests.Add("remove_ads");
        Do("tap RemoveAds");
        Assert.Equal(1, Get("RemoveAds"));
        Assert.Contains("Ads: all ads hidden", Printed);

        Set("RemoveAds", 0);
        Do("tap Restore");
        Assert.Equal(1, Get("RemoveAds"));
    }

    [Fact]
    public void Job05_GarageBrowsing()
    {
        // Car1Nos is 2, so the second car shows NosHighlight2 but not NosHighlight3.
        Set("Coins", 700);
        Set("Car1Nos", 2);
        Play("VehicleSelection");
        Assert.Equal("700", Text("Points"));
        Assert.Equal("0", Text("Price"));
        Assert.False(Pressable("Prev"));

        Do("tap Next");
        Assert.False(Shown("Vehicle0"));
        Assert.True(Shown("Vehicle1"));
        Assert.Equal("1500", Text("Price"));
        Assert.True(Shown("NosHighlight2") && !Shown("NosHighlight3"));
        Assert.True(Shown("Buy") && Shown("Locked") && !Shown("Select"));
        Assert.False(Pressable("UpgradeNos"));

        // Five more taps after the first reach Vehicle6, and Next is then no longer pressable
        // there.
        Do("tap Next", "tap Next", "tap Next", "tap Next", "tap Next");
        Assert.True(Shown("Vehicle6"));
        Assert.False(Pressable("Next"));
    }

    [Fact]
    public void Job06_BuyingWithCoins()
    {
        // Exactly the 1500 price of car 1, so buying it leaves 0 coins and makes the next car
        // unaffordable.
        Set("Coins", 1500);
        Play("VehicleSelection", "tap Next", "tap Buy");
        Assert.Equal(1, Get("Car1Unlocked"));
        Assert.Equal(0, Get("Coins"));
        Assert.True(Shown("Select") && !Shown("Buy"));

        Do("tap Next", "tap Buy");
        Assert.True(Shown("NotEnoughPoints"));
        Assert.False(Shown("BuyViaCashDialog"));
        // The cash offer opens only after a short delay behind NotEnoughPoints: absent at once,
        // shown by 0.3 seconds.
        Do("wait 0.3");
        Assert.True(Shown("BuyViaCashDialog"));
        Assert.Equal(0, Get("Car2Unlocked"));
    }

    [Fact]
    public void Job07_BuyingWithCash()
    {
        // Reaches the garage through the main menu and its 2.5-second loading, then tries to buy
        // car 1 with no coins so the cash dialog opens.
        Play("MainMenu", "tap Play", "wait 2.5", "tap Next", "tap Buy", "wait 0.3", "tap Cancel");
        Assert.False(Shown("BuyViaCashDialog"));

        // An unpaid purchase keeps the dialog open and the car locked; only after car_1 is added
        // to paidInTests does Accept unlock it and close the dialog.
        Do("tap Buy", "wait 0.3", "tap Accept");
        Assert.Contains("Store: purchase of car_1: not paid", Printed);
        Assert.Equal(0, Get("Car1Unlocked"));
        Assert.True(Shown("BuyViaCashDialog"));

        NPBinding.Billing.paidInTests.Add("car_1");
        Do("tap Accept");
        Assert.Equal(1, Get("Car1Unlocked"));
        Assert.False(Shown("BuyViaCashDialog"));
        Assert.True(Shown("Select"));
    }

    [Fact]
    public void Job08_Upgrades()
    {
        // With 3500 coins, four NOS taps end at Car0Nos 3 with 500 coins left: three upgrades cost
        // 3000 in all, and the fourth tap changes neither value.
        Set("Coins", 3500);
        Set("Car5Unlocked", 1);
        Play("VehicleSelection", "tap UpgradeNos", "tap UpgradeNos", "tap UpgradeNos", "tap UpgradeNos");
        Assert.Equal(3, Get("Car0Nos"));
        Assert.Equal(500, Get("Coins"));
        Assert.True(Shown("NosHighlight3"));

        // 500 coins are not enough for the armor upgrade, so Car0Armor stays 0 and NotEnoughPoints
        // appears.
        Do("tap UpgradeArmor");
        Assert.Equal(0, Get("Car0Armor"));
        Assert.True(Shown("NotEnoughPoints"));

        Set("Coins", 5000);
        // Five Next taps reach car 5, unlocked above; its armor tap takes none of the 5000 coins
        // and leaves Car5Armor at 0.
        Do("tap Next", "tap Next", "tap Next", "tap Next", "tap Next", "tap UpgradeArmor");
        Assert.Equal(5000, Get("Coins"));
        Assert.Equal(0, Get("Car5Armor"));
    }

    [Fact]
    public void Job09_GarageSelectAndBack()
    {
        Set("Car1Unlocked", 1);
        Play("VehicleSelection", "tap Next", "tap Select", "wait 0.1");
        Assert.Equal(1, Get("VehicleSelected"));
        Assert.Equal("LevelSelection", Host.SceneName);

        // A second Play restarts the game at the garage inside the same test.
        Play("VehicleSelection", "tap Back", "wait 0.1");
        Assert.Equal("MainMenu", Host.SceneName);
    }

    [Fact]
    public void Job10_LevelSelection()
    {
        // UnLockLevels 2 makes buttons up to Level3 pressable; tapping Level3 stores CurrentLevel
        // 2, so that value counts from 0.
        Set("UnLockLevels", 2);
        Play("LevelSelection");
        Assert.True(Pressable("Level3"));
        Assert.False(Pressable("Level4"));
        Do("tap Level3", "wait 1.2");
        Assert.Equal(2, Get("CurrentLevel"));
        Assert.Equal("GamePlay", Host.SceneName);

        Play("LevelSelection", "tap Back", "wait 1.2");
        Assert.Equal("VehicleSelection", Host.SceneName);
    }

    [Fact]
    public void Job11_CarAndLevelPicker()
    {
        // With UnLockLevels 3, Level4 is the last pressable button.
        Set("UnLockLevels", 3);
        Play("LevelCarSelection", "tap NextCar");
        Assert.True(Shown("Car1") && !Shown("Car0"));

        Do("tap SelectCar", "wait 0.1");
        Assert.True(Pressable("Level4"));
        Assert.False(Pressable("Level5"));
        Do("tap NextPage", "wait 0.1");
        // The next page shows Level6 and hides Level1.
        Assert.True(Shown("Level6") && !Shown("Level1"));

        Do("tap PrevPage", "tap Level3", "wait 0.1");
        Assert.Equal("GamePlay", Host.SceneName);
        // The game scene is built from the car and level picked here: Car1 and Level3.
        Assert.True(Shown("Car1") && Shown("Level3"));

        Play("LevelCarSelection", "tap Back", "wait 0.1");
        Assert.Equal("MainMenu", Host.SceneName);
    }

    [Fact]
    public void Job12_GameSetUp()
    {
        // CurrentLevel 1 and VehicleSelected 2 select the objects Level2 and Car2; Car2Armor 2
        // shows Armor2 and gives an armorMultiplier of 1.3.
        Set("CurrentLevel", 1);
        Set("VehicleSelected", 2);
        Set("Car2Armor", 2);
        Play("GamePlay", "wait 0.5");
        Assert.True(Shown("Level2") && Shown("Car2"));
        Assert.Equal(Find("Start").transform.position, Find("Car2").transform.position);
        Assert.True(Shown("Armor2") && !Shown("Armor1"));
        Assert.Equal(1.3f, Find("Car2").GetComponent<PlayerScript>().armorMultiplier);
        Assert.True(Shown("NOS"));
        Assert.Equal(70f, GameManager.instance.targetTime);
        // The story dialog does not appear on level 2, which is why Race taps StoryOk only for
        // level 1.
        Assert.False(Shown("StoryDialog"));
        Assert.Equal(Find("Level2").GetComponent<LevelStats>().levelInstructions, Text("MissionText"));

        AudioSource engine = Find("Audio").GetComponent<AudioSource>();
        // The engine sound stays off until the mission dialog is closed.
        Assert.False(engine.enabled);
        Do("tap MissionOk", "wait 0.1");
        Assert.True(engine.enabled);
    }

    [Fact]
    public void Job13_StartAndCountdown()
    {
        Play("GamePlay");
        Assert.True(Shown("StoryDialog"));
        // Driving is asked for at once, but 2 seconds after the start point is touched the
        // countdown still holds the car below 10 with the timer stopped.
        Do("tap StoryOk", "tap MissionOk", "touch StartPoint", "drive 100", "wait 2");
        PlayerScript player = Find("Car0").GetComponent<PlayerScript>();
        Timer timer = GameManager.instance.GetComponent<Timer>();
        Assert.True(Shown("CountDownLight") && !Shown("Go"));
        Assert.True(player.speed < 10);
        Assert.True(timer.stop);

        // By 4.1 seconds Go replaces the light, drag is back to 0 and the timer runs; 3 seconds
        // later the car is above 90.
        Do("wait 2.1");
        Assert.True(Shown("Go") && !Shown("CountDownLight"));
        Assert.Equal(0f, player.GetComponent<Rigidbody>().drag);
        Assert.False(timer.stop);
        Do("wait 3");
        Assert.True(player.speed > 90);
    }

    [Fact]
    public void Job14_Crashes()
    {
        Set("Car0Armor", 1);
        PlayerScript player = Race(1, 0, 120);
        GameObject enemy = Find("Enemy1");
        Do("hit Enemy1");
        // Damage is 0.35 of the speed: at a speed of 120 it is 42, leaving Enemy1 at 58 and the
        // player at 486, a third of 42 below 500.
        float damage = player.speed * 0.35f;
        Assert.Equal(100f - damage, enemy.GetComponent<EnemyDamage>().health, 3);
        Assert.Equal(500f - damage / 3, player.health, 3);
        Assert.True(enemy.GetComponent<Rigidbody>().velocity.magnitude > 0f);

        Do("touch Radar");
        // A radar touch takes another 250 off the player and leaves a blast clone.
        Assert.Equal(250f - damage / 3, player.health, 3);
        Assert.True(Shown("Blast(Clone)"));
        Do("touch Radar Enemy2");
        // Touching the radar with Enemy2 leaves its health at -10; the blast is removed within 2.1
        // seconds.
        Assert.Equal(-10f, Find("Enemy2").GetComponent<EnemyDamage>().health);
        Do("wait 2.1");
        Assert.False(Shown("Blast(Clone)"));

        // Scenery, which has no EnemyDamage, still leaves the blast.
        Play("GamePlay", "tap StoryOk", "touch Radar StartPoint");
        Assert.True(Shown("Blast(Clone)"));
    }

    [Fact]
    public void Job15_ObjectivesAndWin()
    {
        Set("Car0Armor", 3);
        Set("Coins", 100);
        Race(1, 0, 120);
        Assert.True(Shown("Enemies"));
        // Two hits and 2.6 seconds remove Enemy1 while Enemy2 remains, and there is no win yet.
        Do("hit Enemy1", "hit Enemy1", "wait 2.6");
        Assert.True(!Shown("Enemy1") && Shown("Enemy2"));
        Assert.False(Shown("WinDialog"));

        Do("hit Enemy2", "hit Enemy2", "wait 2.6");
        Assert.True(Shown("WinDialog"));
        // Winning adds 500 to the 100 coins and records UnLockLevels 1.
        Assert.Equal(600, Get("Coins"));
        Assert.Equal(1, Get("UnLockLevels"));

        // NextLevel loads Level2 with CurrentLevel 1.
        Do("tap NextLevel", "wait 0.1");
        Assert.True(Shown("Level2"));
        Assert.Equal(1, Get("CurrentLevel"));
    }

    [Fact]
    public void Job16_Lose()
    {
        Play("GamePlay", "tap StoryOk", "tap MissionOk", "touch Radar");
        Assert.False(Shown("LoseDialog"));
        // The first radar touch leaves the race going; the second shows LoseDialog and takes
        // control away from the car.
        Do("touch Radar");
        Assert.True(Shown("LoseDialog"));
        Assert.False(Find("Car0").GetComponent<RCC_CarControllerV3>().canControl);

        Do("tap Restart", "wait 0.1");
        Assert.True(Shown("StoryDialog") && !Shown("LoseDialog"));
    }

    [Fact]
    public void Job17_Pause()
    {
        Play("GamePlay", "tap StoryOk", "tap MissionOk", "touch StartPoint", "wait 5", "tap Pause");
        Timer timer = GameManager.instance.GetComponent<Timer>();
        float left = timer.timeLeft;
        Do("wait 1");
        Assert.True(Shown("PauseDialog"));
        // timeLeft does not change during a second of pause and falls again after Resume.
        Assert.Equal(left, timer.timeLeft);

        Do("tap Resume", "wait 1");
        Assert.False(Shown("PauseDialog"));
        Assert.True(timer.timeLeft < left);

        // Leaving the pause through Restart or MainMenu still gives a timeScale of 1.
        Do("tap Pause", "tap Restart", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("StoryDialog"));
        Do("tap Pause", "tap MainMenu", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainMenu", Host.SceneName);
    }

    [Fact]
    public void Job18_DrivingReadoutsAndControls()
    {
        PlayerScript player = Race(1, 0, 120);
        Assert.Equal("SPEED: " + player.speed, Text("Speed"));
        Assert.True(player.speed >= 119);
        // The timer reads between 00:50 and 00:59 after the countdown and 3 seconds of driving.
        Assert.Matches("^00:5[0-9]$", Text("Timer"));
        float velocity = player.GetComponent<Rigidbody>().velocity.magnitude;
        // Engine pitch follows velocity: 0.5 plus velocity times 1.5 over 30, so a velocity of 30
        // gives 2.
        Assert.Equal(0.5f + velocity * 1.5f / 30f, Find("Audio").GetComponent<AudioSource>().pitch, 3);

        // The car's first child is active only while NOS is held.
        GameObject nos = player.transform.GetChild(0).gameObject;
        Do("hold NOS");
        Assert.True(nos.activeInHierarchy);
        Do("release NOS");
        Assert.False(nos.activeInHierarchy);

        // Reset puts the car back on the Start object's position.
        Do("tap Reset");
        Assert.Equal(Find("Start").transform.position, player.transform.position);
    }
}
