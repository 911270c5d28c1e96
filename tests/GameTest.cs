using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the menu with empty prefs and plays typed commands through the host.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Advertisement.result = ShowResult.Finished;
        Host.Start();
    }

    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
            Host.Execute(line);
    }

    protected static void Park(int seconds)
    {
        Play("click Level1", "wait " + seconds, "enter Ender1", "enter Ender2", "enter Ender3", "enter Ender4");
    }

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
}
