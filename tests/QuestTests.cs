/*
 * Tests the drive and drift quests by scripting input through Play, then checking on-screen text,
 * panel alpha and saved PlayerPrefs keys. Some tests set PlayerPrefs before clicking Level1, so
 * they start at a later quest or in a running cooldown.
 */
using System;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    /// <summary>
    /// Assertions compare this to 0 or 1 to tell whether a quest panel is hidden or shown.
    /// </summary>
    static float Alpha(string name) => Find(name).GetComponent<CanvasGroup>().alpha;

    [Fact]
    public void DrivingCountsDownAndWinsThePrizeWithACooldown()
    {
        Play("click Level1");
        Assert.Equal("DRIVE", TextOf("DriveQuest"));
        Assert.Equal("500.0", TextOf("DriveQuestAmount"));
        Play("drive 40");
        Assert.Equal("460.0", TextOf("DriveQuestAmount"));
        // 40 plus 460 reaches the 500 target; the wait lets the completion panel and timer update.
        Play("drive 460", "wait 1");
        Assert.Equal(1, Pref("driveQ1"));
        Assert.Equal(1, Pref("spoiler2"));
        Assert.Equal(0, Alpha("DriveQuest"));
        Assert.Equal(1, Alpha("DriveComplete"));
        // One second into the cooldown the timer reads 29:59, so the cooldown is thirty minutes.
        Assert.Equal("29:59", TextOf("DriveCompleteTimer"));
    }

    [Fact]
    public void ASingleDriftMustLastTheWholeAmount()
    {
        Play("click Level1", "drift 2.9");
        Assert.Equal(0, Pref("driftQ1"));
        // The 2.9 drift is not added to this one: 3 alone completes the quest.
        Play("drift 3", "wait 1");
        Assert.Equal(1, Pref("driftQ1"));
        Assert.Equal(1, Pref("sideSticker3"));
        Assert.Equal("29:59", TextOf("DriftCompleteTimer"));
    }

    [Fact]
    public void TotalDriftsAddUp()
    {
        PlayerPrefs.SetInt("driftQ1", 1);
        // With driftQ1 already done, the second quest adds drifts together: 4 plus 4 leaves 2.0,
        // so the target is 10.
        Play("click Level1", "drift 4", "drift 4");
        Assert.Equal("2.0", TextOf("DriftQuestAmount"));
        Assert.Equal(0, Pref("driftQ2"));
        Play("drift 2");
        Assert.Equal(1, Pref("driftQ2"));
        Assert.Equal(1, Pref("tire4"));
    }

    [Fact]
    public void ARestartResumesTheCooldownThenOffersTheNextQuest()
    {
        PlayerPrefs.SetInt("driveQ1", 1);
        // A completion 600 seconds ago leaves about twenty minutes, so the timer starts with 19:5.
        PlayerPrefs.SetString("driveCompleteTime", DateTime.Now.AddSeconds(-600).ToString());
        Play("click Level1", "wait 1");
        Assert.Equal(1, Alpha("DriveComplete"));
        Assert.StartsWith("19:5", TextOf("DriveCompleteTimer"));
        Play("drive 10");
        Assert.Equal("", TextOf("DriveQuestAmount"));
        // Moving completion back 1800 seconds ends the cooldown, so the restart offers the next
        // drive quest of 1000.
        PlayerPrefs.SetString("driveCompleteTime", DateTime.Now.AddSeconds(-1800).ToString());
        Play("key escape", "click Level1", "wait 1");
        Assert.Equal(0, Alpha("DriveComplete"));
        Assert.Equal(1, Alpha("DriveQuest"));
        Assert.Equal("1000.0", TextOf("DriveQuestAmount"));
    }

    [Fact]
    public void NoQuestIsOfferedOnceAllAreDone()
    {
        PlayerPrefs.SetInt("driftQ1", 1);
        PlayerPrefs.SetInt("driftQ2", 1);
        PlayerPrefs.SetInt("driveQ1", 1);
        Play("click Level1");
        Assert.Equal(0, Alpha("DriftQuest"));
        Assert.Equal("DRIVE", TextOf("DriveQuest"));
        Play("drive 1000");
        string done = DateTime.Now.AddSeconds(-1800).ToString();
        PlayerPrefs.SetString("driveCompleteTime", done);
        Play("wait 1800");
        Assert.Equal(0, Alpha("DriveQuest"));
        Play("drive 1000", "click FakeComplete");
        Assert.Equal(done, PlayerPrefs.GetString("driveCompleteTime"));
        Assert.Equal("0.0", TextOf("DriveQuestAmount"));
    }

    [Fact]
    public void FakeCompleteCompletesBothQuests()
    {
        Play("click Level1", "click FakeComplete");
        Assert.Equal(1, Pref("driveQ1"));
        Assert.Equal(1, Pref("driftQ1"));
    }
}
