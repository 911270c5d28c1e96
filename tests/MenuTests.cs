/*
 * Checks the menu scene: level-select labels and buying a level for 1000, store links and ad setup
 * seen on the console, the loading bar during the asynchronous load, and the garage unlocking won
 * parts.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LevelSelectShowsLocksBuysAndPlays()
    {
        Assert.Equal("LEVEL 2", TextOf("Level2Name"));
        Assert.Equal("PLAY", TextOf("Level1State"));
        Assert.Equal("LOCKED   (1000)", TextOf("Level2State"));
        // Exactly the price, so buying leaves 0 and the level turns playable with a green state
        // image; a second click then loads it.
        PlayerPrefs.SetInt("totalMoney", 1000);
        Play("click Level2");
        Assert.Equal("PLAY", TextOf("Level2State"));
        Assert.Equal(Color.green, Find("Level2StateImage").GetComponent<Image>().color);
        Assert.Equal("0", TextOf("TotalMoney"));
        Play("click Level2");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void ALockedLevelNeeds1000()
    {
        PlayerPrefs.SetInt("totalMoney", 999);
        Play("click Level2");
        Assert.Equal("LOCKED   (1000)", TextOf("Level2State"));
        Assert.Equal(999, Pref("totalMoney"));
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void MainMenuInitialisesAdsRatesAndLoadsWithABar()
    {
        // Output is redirected before a second Host.Start, because the constructor's start printed
        // the ad setup to the real console.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Host.Start();
        Play("click Rate", "click MoreGames", "click Play");
        Console.SetOut(console);
        Assert.Contains("mobile ads YOUR_ADMOB_APP_ID", output.ToString());
        Assert.Contains("open https://play.google.com/store/apps/details?id=com.example.drivinggame", output.ToString());
        Assert.Contains("open https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID", output.ToString());
        Assert.Equal(1, Pref("rated"));
        // The async load gains 0.1 progress per frame, so right after Play the bar is only partly
        // filled and the menu is still loaded.
        Assert.InRange(Find("LoadingBar").GetComponent<Image>().fillAmount, 0.01f, 0.99f);
        Assert.Equal(0, Application.loadedLevel);
        // Two seconds is 100 frames, well past the roughly ten the load needs.
        Play("wait 2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void GarageUnlocksWonPartsAndHidesTheOtherMenuItems()
    {
        PlayerPrefs.SetInt("spoiler2", 1);
        Play("click Garage");
        Assert.True(Find("spoiler2").GetComponent<Button>().interactable);
        Assert.Null(Find("spoiler2Lock"));
        Assert.False(Find("tire3").GetComponent<Button>().interactable);
        Assert.NotNull(Find("tire3Lock"));
        Assert.NotNull(Find("GaragePanel"));
        Assert.Null(Find("Rate"));
        Assert.Null(Find("Levels"));
    }
}
