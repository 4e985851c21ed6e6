/*
 * Holds the scene's state as plain serializable objects. A GameApplication owns one GameModel, one
 * GameView and one GameControllers, and field initializers create each nested model at
 * construction, so a builder can fill their fields right after AddComponent. The model carries
 * settings and per-level data, the view the level objects, and GameControllers the controller
 * scripts. GameElements subclasses reach all of it through FindObjectOfType, which finds the root
 * only while its object is active.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene's root: the model holds settings and state, the view the levels, and the controller
/// the scripts that run them.
/// </summary>
public class GameApplication : MonoBehaviour
{
    /// <summary>
    /// Created with the component, so game.model and its nested models are never null.
    /// </summary>
    public GameModel model = new GameModel();
    public GameView view = new GameView();
    public GameControllers controller = new GameControllers();
}

[System.Serializable]
public class GameModel
{
    /// <summary>
    /// Each part of the model is created eagerly, so callers write into it without creating it
    /// first.
    /// </summary>
    public GeneralModel general = new GeneralModel();
    public LevelModel level = new LevelModel();
    public HintsModel hints = new HintsModel();
    public SoundsModel sounds = new SoundsModel();
    public UIModel ui = new UIModel();
}

[System.Serializable]
public class GeneralModel
{
    /// <summary>
    /// Index into every per-level array; Timer reads levelTimes[selected_level].
    /// </summary>
    public int selected_level;
    /// <summary>
    /// Index into player_vehicles; Program.Seen reads the bike at this index.
    /// </summary>
    public int selected_vehicle;
    public int steerSaved;
    public bool isGapplerOpen;
    /// <summary>
    /// While either this or isGameOver is true, Timer stops counting time.
    /// </summary>
    public bool isLevelComplete;
    public bool isGameOver;
    public Timer timer;
    /// <summary>
    /// Program.Seen treats panels[7] as the panel that shows objText.
    /// </summary>
    public GameObject[] panels;
    public GameObject WatchVideoPanel;
    public GameObject RateUsDialogue;
    public GameObject GrapCameraImage;
    public Text objText;
    /// <summary>
    /// One entry per level, indexed by selected_level.
    /// </summary>
    public string[] objectives;
    public GameObject[] player_vehicles;
    /// <summary>
    /// These three arrays are parallel, indexed by the steering choice.
    /// </summary>
    public GameObject[] steeringControls;
    public Sprite[] pressedSprites;
    public GameObject[] GamePlaySteers;
}

[System.Serializable]
public class LevelModel
{
    public bool isSimple;
    public bool isFadeOutEffect;
    public Animator FadeInAndOut;
    /// <summary>
    /// The times in this model are in seconds.
    /// </summary>
    public float FadeInOutTime;

    public bool isDisplayBox;
    public bool isBoxDelay;
    public float HintBoxDelayTime;
    public float HintBoxDisplayTime;

    public bool isActivationDeactivationDelay;
    public float ActivationDeactivationDelayTime;
    /// <summary>
    /// Each flag is paired with the per-level array that follows it.
    /// </summary>
    public bool is1stDestinationActivation;
    public GameObject[] FirstDestinationActivation;
    public bool is1stDestinationDeactivation;
    public GameObject[] FirstDestinationDeactivation;
    public bool is2ndDestinationActivation;
    public GameObject[] SecondDestinationActivation;
    public bool is2ndDestinationDeactivation;
    public GameObject[] SecondDestinationDeactivation;
    public bool isLevelEndActivation;
    public GameObject[] LevelEndActivation;
    public bool isLevelEndDeactivation;
    public GameObject[] LevelEndDeactivation;

    public bool isLevelEndTime;
    public float EndTime;
    public bool isGameOverDelay;
    public float GameOverDelay;
    public bool isLevelCompleteExtraText;
    public Text levelCompleteText;
    public string CompletedText;
    public bool isLevelFailedExtraText;
    public Text levelFailedText;
    public string FailedText;
}

[System.Serializable]
public class HintsModel
{
    public GameObject HintBox;
    public Text hintText;
    /// <summary>
    /// One entry per level in each array.
    /// </summary>
    public string[] hint1;
    public string[] hint2;
}

[System.Serializable]
public class SoundsModel
{
    /// <summary>
    /// Program.Seen reports these six sources in this order.
    /// </summary>
    public AudioSource PanelsSource;
    public AudioSource CameraSource;
    public AudioSource LevelsSource;
    public AudioSource ButtonSource;
    public AudioSource OtherSource1;
    public AudioSource OtherSource2;

    public AudioClip ObjectiveMenu;
    public AudioClip GamePlay;
    public AudioClip PauseMenu;
    public AudioClip LevelComplete;
    public AudioClip LevelFailed;
    public AudioClip ButtonClick;
    public AudioClip OtherClip1;
    public AudioClip OtherClip2;
}

[System.Serializable]
public class UIModel
{
    public Slider musics;
    public Slider sounds;
}

[System.Serializable]
public class GameView
{
    public LevelView level = new LevelView();
}

[System.Serializable]
public class LevelView
{
    public GameObject[] AllLevels;
    /// <summary>
    /// Indexed by level, like AllLevels.
    /// </summary>
    public LevelPoints[] level_no;
}

/// <summary>
/// One level's starting point and its destination points, in order.
/// </summary>
[System.Serializable]
public class LevelPoints
{
    public GameObject starting_point;
    /// <summary>
    /// The destinations in the order a level reaches them.
    /// </summary>
    public GameObject[] destination_point;
}

[System.Serializable]
public class GameControllers
{
    public GeneralController general;
    public SoundController sound;
    public LevelController level;
}
