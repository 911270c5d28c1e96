/*
 * Runs the game from standard input: the engine starts on the menu scene, then every line read
 * until end of input goes to Host.Execute, which turns its first word into a player action on the
 * current scene and then runs one frame. An exception from any command is printed and the loop
 * goes on. The inner exception's message is preferred because engine callbacks such as Update are
 * invoked by reflection, which wraps what they throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

Host.Start();
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Host.Execute(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + (e.InnerException ?? e).Message);
    }
}

/// <summary>
/// Does the engine's part: loads the menu, then turns each typed command into a player's event and runs a frame.
/// </summary>
public static class Host
{
    public static void Start()
    {
        // Scenes must be registered before Reset, which loads scene 0 by calling its builder.
        Scenes.Register();
        Engine.Reset();
        Engine.Frame();
    }

    public static void Execute(string line)
    {
        // Splits at the first space only, so the argument keeps any further spaces; an empty line
        // gives one empty word and falls through to the help text.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // Looked up for each command in whatever scene is loaded; in the menu both are null and
        // the ?. calls below do nothing.
        GameObject car = GameObject.Find("Car");
        ObjectiveController objectives = GameObject.Find("Objectives")?.GetComponent<ObjectiveController>();
        switch (words[0])
        {
            case "click":
                Button button = GameObject.Find(arg)?.GetComponent<Button>();
                if (button != null && button.interactable)
                    button.onClick.Invoke();
                else
                    Console.WriteLine("no button " + arg);
                break;
            case "enter":
            case "exit":
                Collider zone = GameObject.Find(arg)?.GetComponent<Collider>();
                if (zone != null)
                    car?.SendMessage(words[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", zone);
                break;
            case "hit":
                car?.SendMessage("OnCollisionEnter", new Collision { gameObject = new GameObject("Obstacle") { layer = int.Parse(arg) } });
                break;
            case "key":
                // The key stays pressed for the next frame only, since Frame clears Input.pressed
                // after running the Updates.
                Input.pressed = Enum.Parse<KeyCode>(arg, true);
                break;
            case "wait":
                // Seconds become frames of 0.02 s, so "wait 1" runs 50 frames before the one frame
                // every command ends with.
                Engine.Run(float.Parse(arg));
                break;
            case "drive":
                objectives?.UpdateDriveAmount(float.Parse(arg));
                break;
            case "drift":
                objectives?.UpdateDriftAmount(float.Parse(arg));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: click NAME, enter TAG, exit TAG, hit LAYER, key escape, wait SECONDS, drive METRES, drift SECONDS, show");
                break;
        }
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel);
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string s = t.gameObject.name;
            if (t.GetComponent<Text>() is Text text)
                s += $" text=\"{text.text}\"";
            if (t.GetComponent<Image>() is Image image)
                s += $" color={image.color} fill={image.fillAmount}";
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group)
                s += $" alpha={group.alpha}";
            if (t.GetComponent<Button>() is Button button)
                s += $" interactable={button.interactable}";
            if (t.GetComponent<Renderer>() is Renderer renderer && renderer.material.colors.TryGetValue("_Color", out Color color))
                s += $" color={color}";
            Console.WriteLine(s);
        }
        foreach (var pref in PlayerPrefs.values)
            Console.WriteLine(pref.Key + "=" + pref.Value);
    }
}
