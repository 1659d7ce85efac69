/*
 * Checks game rules through the GameTest helpers: Set writes saved values, Play and Race load a
 * scene, Do runs scripted steps such as drive, wait, hit and tap, and Find, Shown, Text and Get
 * read back objects, visible UI and saved values. Saved values are always set before the scene
 * loads.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The rules and branches that the jobs rest on, where a job's test would not catch a fault.
public class RuleTests : GameTest
{
    [Fact]
    public void CrashDamage_TheSpeedBandsThenNothingAtFifty()
    {
        Set("Car0Armor", 1);
        PlayerScript player = Race(1, 0, 0);
        EnemyDamage enemy = Find("Enemy1").GetComponent<EnemyDamage>();
        enemy.health = 10000f;
        // Each pair is a drive speed and the damage multiplier expected at that speed.
        foreach ((int kmh, float band) in new[] { (80, 0.25f), (120, 0.35f), (180, 0.4f), (250, 0.5f) })
        {
            Do("drive " + kmh, "wait 4");
            float enemyBefore = enemy.health, playerBefore = player.health;
            Do("hit Enemy1");
            Assert.Equal(band, player.damageMultiplier);
            // For example, at speed 120 with band 0.35, the enemy loses 42 and the player a third
            // of that, 14, compared to two decimals.
            Assert.Equal(enemyBefore - player.speed * band, enemy.health, 2);
            Assert.Equal(playerBefore - player.speed * band / 3, player.health, 2);
        }

        // At 50 the hit must leave the enemy's health unchanged.
        Do("drive 50", "wait 4");
        float health = enemy.health;
        Do("hit Enemy1");
        Assert.Equal(50, player.speed);
        Assert.Equal(health, enemy.health);
    }

    /// <summary>
    /// Rows give the car, its armor level, the expected armor multiplier and whether the NOS button
    /// shows.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0f, true)]
    [InlineData(0, 1, 1f, true)]
    [InlineData(0, 2, 1.3f, true)]
    [InlineData(0, 3, 1.8f, true)]
    [InlineData(5, 3, 1.8f, false)]
    [InlineData(6, 0, 1.8f, false)]
    public void CrashDamage_ArmorLevelsAndCarsFiveAndSix(int car, int armor, float multiplier, bool nosButton)
    {
        Set("VehicleSelected", car);
        Set("Car" + car + "Armor", armor);
        Play("GamePlay");
        Assert.Equal(multiplier, Find("Car" + car).GetComponent<PlayerScript>().armorMultiplier);
        Assert.Equal(nosButton, Shown("NOS"));
        Assert.Equal(car < 5 && armor > 0, Shown("Armor" + armor));
    }

    [Fact]
    public void Timer_MinutesAndSecondsThenOneLossWhenOut()
    {
        Play("GamePlay", "tap StoryOk", "tap MissionOk");
        Timer timer = GameManager.instance.GetComponent<Timer>();
        timer.StartTimer(125f);
        Do("wait 0.5");
        // Half a second after starting at 125, about 124.5 seconds remain and read 02:04, so the
        // fraction is not rounded up.
        Assert.Equal("02:04", Text("Timer"));

        timer.StartTimer(1f);
        Do("wait 3");
        Assert.Equal("00:00", Text("Timer"));
        Assert.True(Shown("LoseDialog"));
        // The wait runs two seconds past zero, yet the failure must be printed only once.
        Assert.Single(Regex.Matches(Printed, "Level 1 Failed"));

        Do("tap MainMenu", "wait 0.1");
        Assert.Equal("MainMenu", Host.SceneName);
    }

    [Fact]
    public void Timer_AWinStopsIt()
    {
        Play("GamePlay", "tap StoryOk", "tap MissionOk");
        GameManager.instance.GetComponent<Timer>().StartTimer(1f);
        // The win comes before the one-second timer runs out, and the wait then passes that point.
        GameManager.instance.GameWin();
        Do("wait 2");
        Assert.False(Shown("LoseDialog"));
    }

    [Theory]
    [InlineData(4, 4, 5)]
    [InlineData(2, 4, 4)]
    [InlineData(14, 14, 14)]
    public void Unlock_GrowsOnlyFromTheHighestAndNotPastTheFifteenth(int level, int unlocked, int expected)
    {
        Set("CurrentLevel", level);
        Set("UnLockLevels", unlocked);
        Play("GamePlay");
        GameManager.instance.GameWin();
        Assert.Equal(expected, Get("UnLockLevels"));
    }
}
