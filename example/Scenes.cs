// The host's part: the game's four scenes, built from code with the objects and fields their
// scripts use.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each of the four scenes is a builder method, registered in Register under its scene name. It
/// creates its objects and fills in the public fields that the game's scripts read.
/// </summary>
public static class Scenes
{
    public const string Identifier = "com.example.constructionsim";

    public static void Register()
    {
        Application.identifier = Identifier;
        Host.RegisterScene("Splash", Splash);
        Host.RegisterScene("MainMenu", MainMenu);
        Host.RegisterScene("LoadingScene", LoadingScene);
        Host.RegisterScene("GamePlay", GamePlay);
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the child's local position, rotation and scale
    /// relative to its new parent. SetActive runs after parenting, so a child made with active
    /// false starts hidden.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the added component, not its GameObject; callers reach the object through its
    /// gameObject or transform.
    /// </summary>
    static T Make<T>(string name, Transform parent, bool active = true) where T : Component =>
        Make(name, parent, active).AddComponent<T>();

    static Text Label(string name, Transform parent) => Make<Text>(name, parent);

    static AdSequence Sequence(bool skipFirst, AdNetwork failOver, params AdNetwork[] networks)
    {
        // CreateInstance with nonPublic true builds an AdSequence even if its constructor is not
        // public. The fields are then set directly, and failOver2 is always EMPTY.
        var s = (AdSequence)Activator.CreateInstance(typeof(AdSequence), true);
        s.adSequence = networks;
        s.skipFirst = skipFirst;
        s.failOver = failOver;
        s.failOver2 = AdNetwork.EMPTY;
        return s;
    }

    /// <summary>The cross-promo prefab: a canvas holding the promo with its title and picture.</summary>
    public static GameObject CrossPromoPrefab()
    {
        GameObject root = Host.Prefab("ZalrefenCrossPromo");
        root.AddComponent<Canvas>();
        GameObject promo = Make("CrossPromo", root.transform);
        promo.AddComponent<CanvasGroup>();
        var crossPromo = promo.AddComponent<CrossPromo>();
        crossPromo.txtTitle = Label("_t8t_title", promo.transform);
        crossPromo.imgPromo512 = Make<RawImage>("_promo512", promo.transform);
        return root;
    }

    public static ZalrefenSdk Sdk()
    {
        // The SDK object has no parent. It carries the banner settings, the cross-promo prefab and
        // three ad sequences.
        var sdk = Make("ZalrefenSdk").AddComponent<ZalrefenSdk>();
        sdk.admobBanner = true;
        sdk.admobBannerSize = BannerSize.SmartBanner;
        sdk.admobBannerPosition = AdPosition.Bottom;
        sdk.gpMoreFunURL = "https://play.google.com/store/apps/developer?id=Example+Studio";
        sdk.ZalrefenCrossPromo = CrossPromoPrefab();
        // By index, 0 is a plain AdMob interstitial and 1 is the same with skipFirst set. Index 2
        // has UnityVideo as its failOver.
        sdk.adSequences = new[]
        {
            Sequence(false, AdNetwork.EMPTY, AdNetwork.ADMOBINTERSTITIAL),
            Sequence(true, AdNetwork.EMPTY, AdNetwork.ADMOBINTERSTITIAL),
            Sequence(false, AdNetwork.UnityVideo, AdNetwork.ADMOBINTERSTITIAL),
        };
        return sdk;
    }

    static void Splash()
    {
        // The SDK object is built before the SplashScene object in the same scene.
        Sdk();
        Make("Splash").AddComponent<SplashScene>();
    }

    static void MainMenu()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        var ui = Make<MainMenuUI>("MainMenuUI", canvas.transform);
        ui.BtnClickClip = new AudioClip { name = "click" };
        ui.MainMenu = Make("MainMenu", canvas.transform);
        // Help, ExitPanel and LevelSelection start inactive, so at first the printed panel list
        // holds only MainMenuUI and MainMenu.
        ui.helpScreen = Make("Help", canvas.transform, false);
        ui.exit_Panel = Make("ExitPanel", canvas.transform, false);
        ui.panelLevel = Make("LevelSelection", canvas.transform, false);

        var levels = ui.panelLevel.AddComponent<LevelSelection>();
        levels.mainMenu = ui.MainMenu;
        levels.levelSelection = ui.panelLevel;
        levels.lockSprite = new Sprite { name = "lock" };
        levels.levelPart = Make("LevelPart", ui.panelLevel.transform);
        levels.levelPart.transform.position = new Vector3(990, 0, 0);
        // Makes ten buttons named Level1 to Level10 at indices 0 to 9, each with an Image added
        // beside the Button.
        levels.levels = Enumerable.Range(1, 10).Select(i =>
        {
            var b = Make<Button>("Level" + i, levels.levelPart.transform);
            b.gameObject.AddComponent<Image>();
            return b;
        }).ToArray();
        levels.next = Make<Button>("Next", ui.panelLevel.transform);
        levels.previous = Make<Button>("Previous", ui.panelLevel.transform);
        // Eleven objects, Player0 to Player10, all inactive, against ten level buttons.
        levels.players = Enumerable.Range(0, 11).Select(i => Make("Player" + i, ui.panelLevel.transform, false)).ToArray();
        levels.btPlay = Make("Play", ui.panelLevel.transform, false);
    }

    static void LoadingScene()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        var loading = Make<Loading>("Loading", canvas.transform);
        loading.load = Make<Slider>("Bar", loading.transform);
        loading.fillImage = Make<Image>("Fill", loading.load.transform);
        // The loading fill starts empty.
        loading.fillImage.fillAmount = 0;
        loading.pnBlackScreen = Make("BlackScreen", canvas.transform, false);
    }

    /// <summary>
    /// Entry i holds the text for level i + 1, so index 0 is level 1 and index 9 is level 10.
    /// </summary>
    public static readonly string[] Missions =
    {
        "Level 1: carry the gravel to the site and fill the area",
        "Level 2: load the gravel and bring it to the mixer",
        "Level 3: clear the sand and fill the foundation",
        "Level 4: bring concrete to the construction area",
        "Level 5: place the structure supports with the mobile crane",
        "Level 6: pump concrete into the frame",
        "Level 7: lift the roof parts onto the building",
        "Level 8: carry the bricks with the pallet jack",
        "Level 9: pour the floor and lift the second roof",
        "Level 10: finish the building",
    };

    static void GamePlay()
    {
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<AudioSource>();
        // GameManager, LevelManager and MissionAI have no parent, not even the canvas, so they
        // never show in the printed panel list, which lists only the canvases' children.
        var gm = Make<GameManager>("GameManager", null);
        gm.buttonClick = new AudioClip { name = "click" };
        gm.pnGamePlay = Make("GamePlayPanel", canvas.transform);
        gm.pnPause = Make("PausePanel", canvas.transform, false);
        gm.pnLevelComplete = Make("LevelCompletePanel", canvas.transform, false);
        gm.nextButton = Make("Next", gm.pnLevelComplete.transform);
        gm.pnGameOver = Make("GameOverPanel", canvas.transform, false);
        gm.fadScreen = Make("FadeScreen", canvas.transform, false);
        gm.fadAnimation = gm.fadScreen.AddComponent<Animation>();
        gm.pnPleaseWait = Make("PleaseWait", canvas.transform);
        gm.pnPleaseWait.AddComponent<Image>();

        var levels = Make<LevelManager>("LevelManager", null);
        // Ten root objects, Level1 to Level10, all inactive.
        levels.Levels = Enumerable.Range(1, 10).Select(i => Make("Level" + i, null, false)).ToArray();
        gm.levelManager = levels;

        // This single Controls object is given to both MissionAI and ProgressBar. Its children
        // DriveControls and CraneControls start inactive.
        GameObject allControls = Make("Controls", canvas.transform);
        var missionUI = Make<MissionUI>("MissionUI", canvas.transform);
        missionUI.panelMission = Make("MissionText", canvas.transform, false);
        missionUI.txtMission = Label("Mission", missionUI.panelMission.transform);
        missionUI.missions = Missions;

        var ai = Make<MissionAI>("MissionAI", null);
        // The vehicle starts inactive and carries the car controller.
        ai.player = Make("Vehicle", null, false);
        ai.player.AddComponent<RCC_CarControllerV3>();
        ai.playerPosition = Make("PlayerPosition").transform;
        ai.playerPosition.position = new Vector3(10, 0, 5);
        ai.missionPanel = Make("Briefing", canvas.transform);
        ai.txtStory = Label("Story", ai.missionPanel.transform);
        ai.levelStory = "Follow the arrows and finish the mission";
        ai.driveControls = Make("DriveControls", allControls.transform, false);
        ai.allControls = allControls;
        ai.taskToDo = 2;

        var progress = Make<ProgressBar>("ProgressBar", gm.pnGamePlay.transform);
        // The bar lies under GamePlayPanel and starts hidden. Its count label and fill image are
        // its children, so they show only once it is active.
        progress.progressBar = Make("Bar", progress.transform, false);
        progress.progressCount = Label("ProgressCount", progress.progressBar.transform);
        progress.fillImage = Make<Image>("ProgressFill", progress.progressBar.transform);
        progress.zalrefenCredits = Make("Credits", canvas.transform, false);
        progress.allControls = allControls;
        progress.craneConstrols = Make("CraneControls", allControls.transform, false);
    }
}
