/*
 * Builds the GamePlay scene in code and hands back its GameApplication root. Load creates each
 * GameObject, fills the model's and view's fields, wires up the bike, and adds the three
 * controllers last. Components added to an active object wake at once, so every field the
 * controllers can reach is already set when they wake. Objects that must start hidden are created
 * inactive. Wait then drives the player loop in fixed frames, for Program and any other host.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GamePlay scene in its plainest working form, built in code since engine scenes are not
/// written: every field that the scripts read is set before the controllers wake.
/// </summary>
public static class GamePlayScene
{
    /// <summary>
    /// Every per-level array built here has this length, so selected_level must stay in 0..9.
    /// </summary>
    public const int LevelCount = 10;
    /// <summary>
    /// Seconds of real time per frame; one second of Wait is 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>
    /// The order of steps matters: PluginsInitialization first, the model and view next, the bike
    /// after the level objects, and the controllers at the very end.
    /// </summary>
    public static GameApplication Load()
    {
        // Added to an active object, so its Awake runs here and sets isPluginInitialized before
        // any later component exists.
        new GameObject("PluginsInitialization").AddComponent<PluginsInitialization>();
        AllGameIcons icons = new GameObject("AllGameIcons").AddComponent<AllGameIcons>();
        // Three images and three sprites, numbered from 1; ChangeIcons picks any of the three
        // sprites for each image.
        icons.icons = Enumerable.Range(1, 3).Select(i => Make("Icon" + i).AddComponent<Image>()).ToArray();
        icons.sprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "Game" + i }).ToArray();

        GameApplication game = new GameObject("GameApplication").AddComponent<GameApplication>();
        GeneralModel general = game.model.general;
        // Eight panels, all active at first; Program.Seen prints objective text only while index 7
        // is active.
        general.panels = Enumerable.Range(0, 8).Select(i => Make("Panel" + i)).ToArray();
        // These popups start hidden and show up in Seen only once something activates them.
        general.WatchVideoPanel = Make("WatchVideoPanel", false);
        general.RateUsDialogue = Make("RateUsDialogue", false);
        general.GrapCameraImage = Make("GrapCameraImage", false);
        general.objText = Make("ObjectiveText").AddComponent<Text>();
        // PerLevel passes the level index 0..9, so level 0 reads "Objective of level 0".
        general.objectives = PerLevel(i => "Objective of level " + i);
        // Index 0 is the button control and 1 the tilt control; pressedSprites and GamePlaySteers
        // keep the same order.
        general.steeringControls = new[] { SteeringControl("Buttons"), SteeringControl("Tilt") };
        general.pressedSprites = new[] { new Sprite { name = "ButtonsPressed" }, new Sprite { name = "TiltPressed" } };
        general.GamePlaySteers = new[] { Make("ButtonsSteer"), Make("TiltSteer") };
        general.timer = Make("Timer").AddComponent<Timer>();
        // Every level gets a 90 s limit. Timer then gives 3 medals below 30 s, 2 below 60 s, 1
        // after that, and calls TimesUp at 90 s.
        general.timer.levelTimes = PerLevel(i => 90f);

        LevelModel level = game.model.level;
        // Every optional level effect is switched on, and isSimple is left false.
        level.isFadeOutEffect = level.isDisplayBox = level.isBoxDelay = level.isActivationDeactivationDelay = true;
        level.is1stDestinationActivation = level.is1stDestinationDeactivation = true;
        level.is2ndDestinationActivation = level.is2ndDestinationDeactivation = true;
        level.isLevelEndActivation = level.isLevelEndDeactivation = true;
        level.isLevelEndTime = level.isGameOverDelay = level.isLevelCompleteExtraText = level.isLevelFailedExtraText = true;
        level.FadeInAndOut = Make("Fade", false).AddComponent<Animator>();
        level.FadeInOutTime = 1;
        level.HintBoxDelayTime = 1;
        level.HintBoxDisplayTime = 3;
        level.ActivationDeactivationDelayTime = 0.5f;
        level.EndTime = 2;
        level.GameOverDelay = 2;
        // Activation objects start inactive and deactivation objects start active, so each switch
        // shows as a change of activeSelf.
        level.FirstDestinationActivation = PerLevel(i => Make("Level" + i + "FirstOn", false));
        level.FirstDestinationDeactivation = PerLevel(i => Make("Level" + i + "FirstOff"));
        level.SecondDestinationActivation = PerLevel(i => Make("Level" + i + "SecondOn", false));
        level.SecondDestinationDeactivation = PerLevel(i => Make("Level" + i + "SecondOff"));
        level.LevelEndActivation = PerLevel(i => Make("Level" + i + "EndOn", false));
        level.LevelEndDeactivation = PerLevel(i => Make("Level" + i + "EndOff"));
        level.levelCompleteText = Make("LevelCompleteText", false).AddComponent<Text>();
        level.CompletedText = "Level complete!";
        level.levelFailedText = Make("LevelFailedText", false).AddComponent<Text>();
        level.FailedText = "Level failed!";

        HintsModel hints = game.model.hints;
        hints.HintBox = Make("HintBox", false);
        hints.hintText = Make("HintText").AddComponent<Text>();
        hints.hint1 = PerLevel(i => "First hint of level " + i);
        hints.hint2 = PerLevel(i => "Second hint of level " + i);

        SoundsModel sounds = game.model.sounds;
        sounds.PanelsSource = Make("PanelsSource").AddComponent<AudioSource>();
        sounds.CameraSource = Make("CameraSource").AddComponent<AudioSource>();
        sounds.LevelsSource = Make("LevelsSource").AddComponent<AudioSource>();
        sounds.ButtonSource = Make("ButtonSource").AddComponent<AudioSource>();
        sounds.OtherSource1 = Make("OtherSource1").AddComponent<AudioSource>();
        sounds.OtherSource2 = Make("OtherSource2").AddComponent<AudioSource>();
        sounds.ObjectiveMenu = new AudioClip { name = "ObjectiveMenu" };
        sounds.GamePlay = new AudioClip { name = "GamePlay" };
        sounds.PauseMenu = new AudioClip { name = "PauseMenu" };
        sounds.LevelComplete = new AudioClip { name = "LevelComplete" };
        sounds.LevelFailed = new AudioClip { name = "LevelFailed" };
        sounds.ButtonClick = new AudioClip { name = "ButtonClick" };
        sounds.OtherClip1 = new AudioClip { name = "OtherClip1" };
        sounds.OtherClip2 = new AudioClip { name = "OtherClip2" };
        // Both sliders start at 0, and no listener is attached until the controllers exist.
        game.model.ui.musics = Make("MusicSlider").AddComponent<Slider>();
        game.model.ui.sounds = Make("SoundSlider").AddComponent<Slider>();

        game.view.level.AllLevels = PerLevel(i => Make("Level" + i));
        game.view.level.level_no = PerLevel(i => new LevelPoints());
        // For each level: a LevelWise with its two animation children, a start point and three
        // destination points, all parented to the level's object.
        for (int i = 0; i < LevelCount; i++)
        {
            GameObject levelObject = game.view.level.AllLevels[i];
            LevelPoints points = game.view.level.level_no[i];
            LevelWise levelWise = levelObject.AddComponent<LevelWise>();
            levelWise.Anim1 = Child(levelObject, "Level" + i + "Anim1");
            levelWise.Anim2 = Child(levelObject, "Level" + i + "Anim2");
            points.starting_point = Child(levelObject, "Level" + i + "Start");
            // Start points are 10 units apart along x and face 90° about y; level 3, for example,
            // starts at (30, 0, 0).
            points.starting_point.transform.position = new Vector3(10 * i, 0, 0);
            points.starting_point.transform.rotation = Quaternion.Euler(0, 90, 0);
            points.destination_point = Enumerable.Range(0, 3).Select(d => Child(levelObject, "Level" + i + "Destination" + d)).ToArray();
            // Only destination 0 starts active; destinations 1 and 2 wait to be switched on.
            points.destination_point[1].SetActive(false);
            points.destination_point[2].SetActive(false);
        }

        // The bike wakes once its fields are set, as it would in a loaded scene.
        GameObject bike = Make("Bike", false);
        // The bike is still inactive, so none of these components wakes until SetActive(true)
        // below.
        bike.AddComponent<PlayerController>();
        BikeFeatures features = bike.AddComponent<BikeFeatures>();
        features.GapplerAnim = Child(bike, "Grappler").AddComponent<Animator>();
        features.GrapplerTrigger = features.GapplerAnim.gameObject.AddComponent<Collider>();
        // The grappler's trigger starts off, as does the grab camera below.
        features.GrapplerTrigger.enabled = false;
        features.GrapCamera = Child(bike, "GrapCamera");
        features.GrapCamera.SetActive(false);
        PoliceLights lights = bike.AddComponent<PoliceLights>();
        lights.light1 = Child(bike, "PoliceLight1");
        lights.light2 = Child(bike, "PoliceLight2");
        // Seen finds this source through GetComponentsInChildren on the bike.
        Child(bike, "Engine").AddComponent<AudioSource>();
        // Activation wakes PlayerController, BikeFeatures and PoliceLights in the order they were
        // added.
        bike.SetActive(true);
        // There is a single vehicle, so selected_vehicle must stay 0.
        general.player_vehicles = new[] { bike };

        GameObject controllers = Make("Controllers");
        // Controllers is active, so each controller wakes as it is added, in the order general,
        // sound, level, with every model field already filled.
        game.controller.general = controllers.AddComponent<GeneralController>();
        game.controller.sound = controllers.AddComponent<SoundController>();
        game.controller.level = controllers.AddComponent<LevelController>();
        // The slider's value is dropped; the handler is called with no argument. It fires only
        // when the value actually changes.
        game.model.ui.musics.onValueChanged.AddListener(value => game.controller.sound.onMusicVolumeChange());
        game.model.ui.sounds.onValueChanged.AddListener(value => game.controller.sound.onSoundVolumeChange());
        return game;
    }

    /// <summary>
    /// Runs frames of FrameTime for that many seconds.
    /// </summary>
    public static void Wait(float seconds)
    {
        // The frame count is the rounded quotient, e.g. 1.5 s gives 75 frames, and a negative time
        // gives none. Game time moves FrameTime × timeScale per frame, so at timeScale 0 waiting
        // advances no game time.
        for (int frame = 0; frame < Math.Round(seconds / FrameTime); frame++)
        {
            PlayerLoop.Frame(FrameTime);
        }
    }

    static GameObject Make(string name, bool active = true)
    {
        GameObject made = new GameObject(name);
        // The active state is set before any component is added, so components on an inactive
        // object do not wake when they are added.
        made.SetActive(active);
        return made;
    }

    static GameObject Child(GameObject parent, string name)
    {
        // The child is active itself even under an inactive parent such as the bike.
        GameObject child = Make(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static GameObject SteeringControl(string name)
    {
        GameObject control = Make(name);
        control.AddComponent<Image>();
        // The disabled sprite is named after the control, e.g. "ButtonsDisabled".
        control.AddComponent<Button>().spriteState.disabledSprite = new Sprite { name = name + "Disabled" };
        return control;
    }

    static T[] PerLevel<T>(Func<int, T> make)
    {
        // Builds LevelCount items from the indices 0..9, in order.
        return Enumerable.Range(0, LevelCount).Select(make).ToArray();
    }
}
