/*
 * Builds each scene's objects in code: Register puts the menu builder at index 0 and one level
 * builder at 1 to 3, and the engine calls the builder for a loaded index after clearing the old
 * objects. Controller fields and button listeners are wired by direct reference, and the object
 * names chosen here are the ones the host's commands and the tests look up. Objects built inactive
 * are not woken until SetActive(true) is called on them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the saved scenes would hold: scene 0 is the menu, scenes 1-3 the parking levels.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Four entries, so the build has scenes 0 to 3, and levels 1 to 3 share one builder.
        Engine.scenes = new Action[] { Menu, Level, Level, Level };
    }

    /// <summary>
    /// A false active flag also hides every child later created under this object, since
    /// activeInHierarchy checks the parents.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        GameObject go = new GameObject(name, parent);
        go.activeSelf = active;
        return go.AddComponent<T>();
    }

    static Button AddButton(string name, Transform parent, Action onClick)
    {
        Button button = Add<Button>(name, parent);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Builds a disabled button per part, each with a Lock child. For example, Parts("tire", panel,
    /// 5) makes "tires" holding tire0 to tire4, each with a tireNLock; the garage test finds
    /// spoiler2 and spoiler2Lock by these names.
    /// </summary>
    static Transform Parts(string name, Transform parent, int count)
    {
        Transform group = new GameObject(name + "s", parent).transform;
        for (int i = 0; i < count; i++)
        {
            Button part = AddButton(name + i, group, null);
            part.interactable = false;
            new GameObject(name + i + "Lock", part.transform);
        }
        return group;
    }

    static void Menu()
    {
        MenuController menu = new GameObject("Menu").AddComponent<MenuController>();
        // The panel starts inactive, so its bar and text are neither woken nor found until it is
        // shown.
        Image loading = Add<Image>("LoadingPanel", menu.transform, false);
        menu.loadingPanel = loading.gameObject;
        menu.loadingBar = Add<Image>("LoadingBar", loading.transform);
        menu.loadingBar.fillAmount = 0;
        menu.loadingText = Add<Text>("LoadingText", loading.transform);

        Transform items = new GameObject("MenuItems", menu.transform).transform;
        MenuDisplayController garage = Add<MenuDisplayController>("GaragePanel", items, false);
        garage.menu = items;
        garage.spoilers = Parts("spoiler", garage.transform, 4);
        garage.tires = Parts("tire", garage.transform, 5);
        garage.sideStickers = Parts("sideSticker", garage.transform, 5);
        garage.frontStickers = Parts("frontSticker", garage.transform, 5);
        AddButton("Rate", items, menu.OpenStorePage);
        AddButton("MoreGames", items, menu.MoreGames);
        // Play hangs from the menu root rather than from MenuItems, unlike Rate and MoreGames.
        AddButton("Play", menu.transform, () => menu.LoadScene(1));
        // Listeners run in the order they were added: DisableMenuItems first, then the garage
        // panel is activated.
        AddButton("Garage", items, garage.DisableMenuItems).onClick.AddListener(() => garage.gameObject.SetActive(true));

        LoadLevelSelect levels = Add<LoadLevelSelect>("Levels", items);
        levels.loading = loading;
        levels.totalText = Add<Text>("TotalMoney", items);
        // Each level button gets an icon, a name text and a state text nested under a state image.
        // For example, Level2 holds Level2Icon, Level2Name and Level2StateImage, with Level2State
        // inside.
        for (int i = 1; i <= 3; i++)
        {
            Transform button = AddButton("Level" + i, levels.transform, null).transform;
            new GameObject("Level" + i + "Icon", button);
            Add<Text>("Level" + i + "Name", button);
            Add<Text>("Level" + i + "State", Add<Image>("Level" + i + "StateImage", button).transform);
        }
    }

    /// <summary>
    /// The prize name doubles as its prefs key and sprite name, so the quest prize spoiler2 uses
    /// the same key as the garage part spoiler2.
    /// </summary>
    static QuestScriptableObject Quest(int id, string front, float amount, string end, string prize, bool total = false)
    {
        PrizeScriptableObject prizeObj = new PrizeScriptableObject { name = prize, prefName = prize, prizeImg = new Sprite { name = prize } };
        return new QuestScriptableObject { id = id, front_desc = front, requiredAmount = amount, end_desc = end, isDriftTotal = total, prizeObj = prizeObj };
    }

    static Transform QuestUI(string name, Transform parent)
    {
        Transform ui = Add<Text>(name, parent).transform;
        // Alpha 0 keeps the quest text invisible until something raises it.
        ui.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        Add<Image>(name + "PrizeImage", new GameObject(name + "Prize", ui).transform);
        Add<Text>(name + "Amount", ui);
        Add<Text>(name + "End", ui);
        return ui;
    }

    static CanvasGroup CompleteUI(string name, Transform parent, out Text timer)
    {
        CanvasGroup ui = Add<CanvasGroup>(name, parent);
        ui.alpha = 0;
        Add<Image>(name + "PrizeImage", new GameObject(name + "Prize", new GameObject(name + "Frame", ui.transform).transform).transform);
        timer = Add<Text>(name + "Timer", ui.transform);
        return ui;
    }

    static void Level()
    {
        RCC_Camera cam = new GameObject("Camera").AddComponent<RCC_Camera>();
        // Registers the camera as the active player camera on the shared RCC_SceneManager
        // instance.
        RCC_SceneManager.Instance.activePlayerCamera = cam;
        GameObject car = new GameObject("Car");
        LevelController level = car.AddComponent<LevelController>();
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<Rigidbody>();
        level.camController = cam;
        level.clap = Add<AudioSource>("Clap", car.transform);
        // EnderTop and the four zones are root objects. Each zone is tagged with its own name, so
        // "enter Ender1" finds it by name and the car sees the same tag.
        level.enderTop = Add<Renderer>("EnderTop", null).transform;
        for (int i = 1; i <= 4; i++)
            Add<Collider>("Ender" + i, null).gameObject.tag = "Ender" + i;

        Transform canvas = new GameObject("Canvas").transform;
        level.contrBTNs = Add<CanvasGroup>("Controls", canvas);
        level.top = Add<Image>("TopBar", canvas);
        level.bottom = Add<Image>("BottomBar", canvas);
        level.loading = Add<Image>("Loading", canvas, false);
        AddButton("GiveUp", canvas, level.EndFail);

        Transform end = new GameObject("EndPanel", canvas).transform;
        // Built inactive, like the fail and continue panels below, so Find misses it until it is
        // shown.
        end.gameObject.activeSelf = false;
        level.endPanel = end.gameObject;
        level.levelBonusT = Add<Text>("LevelBonus", end);
        level.speedBonusT = Add<Text>("SpeedBonus", end);
        level.timeBonusT = Add<Text>("TimeBonus", end);
        level.totalT = Add<Text>("Total", end);
        level.watchTotalPanel = new GameObject("WatchTotal", end);
        level.watchTotalPanel.activeSelf = false;
        new GameObject("WatchTotalIcon", level.watchTotalPanel.transform);
        Add<Text>("WatchTotalText", level.watchTotalPanel.transform);
        AddButton("WatchAd", end, level.WatchAdClick);
        level.nextLvl = AddButton("Next", end, null);

        Transform fail = new GameObject("EndFailPanel", canvas).transform;
        fail.gameObject.activeSelf = false;
        level.endFailPanel = fail.gameObject;
        new GameObject("FailTitle", fail);
        Transform failButtons = new GameObject("FailButtons", fail).transform;
        for (int i = 0; i < 5; i++)
            new GameObject("FailButton" + i, failButtons);
        Add<Text>("HomeText", AddButton("Home", failButtons, null).transform);
        // Children 0 to 4 are the placeholders, so index 5 is the Home button, which starts
        // hidden.
        failButtons.GetChild(5).gameObject.activeSelf = false;

        GameObject cont = new GameObject("ContinuePanel", canvas);
        cont.activeSelf = false;
        level.contPanel = cont;
        // Clears the crash state first, then hides the panel.
        AddButton("Continue", cont.transform, () =>
        {
            level.ResetCrashBool();
            cont.SetActive(false);
        });

        ObjectiveController objectives = new GameObject("Objectives").AddComponent<ObjectiveController>();
        objectives.completeSound = Add<AudioSource>("CompleteSound", objectives.transform);
        // Drive goals are 500 and 1000 metres; drift goals are 3 seconds in one drift and 10
        // seconds in total, the latter flagged isDriftTotal.
        objectives.driveQuests = new List<QuestScriptableObject> { Quest(1, "DRIVE", 500, "METRES", "spoiler2"), Quest(2, "DRIVE", 1000, "METRES", "tire3") };
        objectives.driftQuests = new List<QuestScriptableObject> { Quest(1, "DRIFT FOR", 3, "SECONDS AT ONCE", "sideSticker3"), Quest(2, "DRIFT", 10, "SECONDS IN TOTAL", "tire4", true) };
        objectives.driveQuestUI = QuestUI("DriveQuest", canvas);
        objectives.driftQuestUI = QuestUI("DriftQuest", canvas);
        objectives.driveCompleteUI = CompleteUI("DriveComplete", canvas, out objectives.driveTimerTxt);
        objectives.driftCompleteUI = CompleteUI("DriftComplete", canvas, out objectives.driftTimerTxt);
        AddButton("FakeComplete", canvas, objectives.FakeCompleteDrift);
    }
}
