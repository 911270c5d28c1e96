/*
 * Plays level scenes through host commands and checks the parking result screen, the time and
 * speed bonuses, rewarded-ad doubling, payout on Next, escape, crashes and giving up. Each test
 * starts from the menu with empty prefs.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void ParkingInAllZonesEndsTheLevelWithItsBonuses()
    {
        // Park(12) clicks Level1, waits 12 s of frames and enters all four zones in order.
        Park(12);
        Assert.NotNull(Find("EndPanel"));
        int speed = int.Parse(TextOf("SpeedBonus"));
        Assert.InRange(speed, 50, 149);
        Assert.Equal("150", TextOf("LevelBonus"));
        Assert.Equal("500", TextOf("TimeBonus"));
        // The total is the level bonus of 150 plus the time bonus of 500 plus the speed bonus,
        // whose exact value the test does not fix.
        Assert.Equal((650 + speed).ToString(), TextOf("Total"));
        Assert.Equal(1, Pref("level2unlocked"));
        Assert.False(Find("Car").GetComponent<RCC_CarControllerV3>().canControl);
        Assert.Equal(RCC_Camera.CameraMode.CINEMATIC, Find("Camera").GetComponent<RCC_Camera>().cameraMode);
        Assert.Equal(Color.green.g, Find("EnderTop").GetComponent<Renderer>().material.colors["_Color"].g);
        // One more second lets the bars and controls settle at their end values.
        Play("wait 1");
        Assert.Equal(-88, Find("TopBar").transform.position.y);
        Assert.Equal(88, Find("BottomBar").transform.position.y);
        Assert.Equal(0, Find("Controls").GetComponent<CanvasGroup>().alpha);
    }

    [Theory]
    [InlineData(40, "400")]
    [InlineData(61, "300")]
    public void SlowerParkingEarnsLessTimeBonus(int seconds, string bonus)
    {
        Park(seconds);
        Assert.Equal(bonus, TextOf("TimeBonus"));
    }

    [Fact]
    public void LeavingAZoneUndoesIt()
    {
        // Leaving Ender2 before the other zones are entered keeps the level from ending; entering
        // it again completes it.
        Play("click Level1", "enter Ender1", "enter Ender2", "exit Ender2", "enter Ender3", "enter Ender4");
        Assert.Null(Find("EndPanel"));
        Play("enter Ender2");
        Assert.NotNull(Find("EndPanel"));
    }

    [Theory]
    [InlineData(ShowResult.Finished, 2)]
    [InlineData(ShowResult.Skipped, 1)]
    public void OnlyAFinishedRewardedAdDoublesThePayout(ShowResult result, int factor)
    {
        Advertisement.result = result;
        Park(12);
        int total = int.Parse(TextOf("Total"));
        Play("click WatchAd");
        // WatchTotal is active only after a finished ad; a skipped ad pays the plain total.
        Assert.Equal(factor == 2, Find("WatchTotal") != null);
        if (factor == 2)
            Assert.Equal("=" + 2 * total, TextOf("WatchTotalText"));
        Play("click Next");
        Assert.Equal(factor * total, Pref("totalMoney"));
    }

    [Fact]
    public void NextPaysAndLoadsTheNextLevel()
    {
        Park(12);
        int total = int.Parse(TextOf("Total"));
        Play("click Next");
        Assert.Equal(total, Pref("totalMoney"));
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void NextOnTheLastLevelPaysAndGoesToTheMenu()
    {
        // Unlocking through prefs lets the test start level 3 directly, and the zones are entered
        // with no wait.
        PlayerPrefs.SetInt("level3unlocked", 1);
        Play("click Level3", "enter Ender1", "enter Ender2", "enter Ender3", "enter Ender4");
        int total = int.Parse(TextOf("Total"));
        Play("click Next");
        Assert.Equal(total, Pref("totalMoney"));
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        Play("click Level1", "key escape");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void ACrashStopsTheCarUntilContinueReArmsIt()
    {
        Play("click Level1");
        LevelController level = Find("Car").GetComponent<LevelController>();
        Find("Car").GetComponent<Rigidbody>().velocity = new Vector3 { z = 9 };
        Play("hit 10");
        Assert.Equal(0, Find("Car").GetComponent<Rigidbody>().velocity.z);
        Assert.NotNull(Find("ContinuePanel"));
        // After Continue, the crash flag still holds at 4 s and is cleared by 6 s.
        Play("click Continue", "wait 4");
        Assert.Null(Find("ContinuePanel"));
        Assert.True(level.crashed);
        Play("wait 2");
        Assert.False(level.crashed);
    }

    [Fact]
    public void OtherLayersAreNoCrash()
    {
        // A hit on layer 0 brings no continue panel, unlike the layer 10 hit above.
        Play("click Level1", "hit 0");
        Assert.Null(Find("ContinuePanel"));
    }

    [Fact]
    public void GivingUpShowsHomeWhichGoesToTheMenu()
    {
        Play("click Level1", "click GiveUp");
        Assert.NotNull(Find("EndFailPanel"));
        Assert.Equal("HOME", TextOf("HomeText"));
        Play("click Home");
        Assert.Equal(0, Application.loadedLevel);
    }
}
