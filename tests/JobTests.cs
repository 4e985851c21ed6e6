/*
 * These tests play the GamePlay scene through the GameApplication that GamePlayScene.Load returns,
 * and every test starts from the same state. The constructor sends console output to a buffer,
 * wipes saved preferences, clears the remove-ads flag and loads level 0. Tests then press buttons
 * by name through the general controller, call controller methods directly, and advance game time
 * with GamePlayScene.Wait or PlayerLoop.Frame. Results are read back from panel visibility,
 * Time.timeScale, audio sources, PlayerPrefs and the captured text, where lines such as
 * "ShowInterstitial 3" or "OpenURL" mark calls the scripts made.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job that the scripts do, then the rules they rest on, each played through
/// the example's GamePlay scene from nothing.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Load replaces this on every call, so the properties below always read the current load.
    /// Values captured earlier still refer to the previous load's objects.
    /// </summary>
    GameApplication game;
    /// <summary>
    /// Load clears this, so text assertions only see output written since the latest load.
    /// </summary>
    StringWriter printed = new StringWriter();

    /// <summary>
    /// Output is redirected and preferences wiped before the first Load, so the startup prints are
    /// captured and the scene starts from default settings.
    /// </summary>
    public JobTests()
    {
        Console.SetOut(printed);
        PlayerPrefs.DeleteAll();
        // One test sets this static flag to true. Resetting it here keeps ad calls visible to the
        // tests that run after it.
        PluginsInitialization.isRemoveAds = false;
        Load(0);
    }

    GeneralModel general
    {
        get { return game.model.general; }
    }

    GeneralController generalController
    {
        get { return game.controller.general; }
    }

    /// <summary>
    /// Index 0 is also the index ActivateVehicle uses to show this bike.
    /// </summary>
    GameObject bike
    {
        get { return general.player_vehicles[0]; }
    }

    /// <summary>
    /// Single throws unless there is exactly one AudioSource on the bike and its children, so the
    /// mute and volume checks cannot read the wrong source.
    /// </summary>
    AudioSource engine
    {
        get { return bike.GetComponentsInChildren<AudioSource>().Single(); }
    }

    /// <summary>
    /// levelSelected must be set before GamePlayScene.Load, because the scene picks its level while
    /// starting; Load(3) shows only AllLevels[3] active. Waiting one frame lets first-frame setup
    /// run before the test looks.
    /// </summary>
    void Load(int level)
    {
        PlayerLoop.Unload();
        printed.GetStringBuilder().Clear();
        LevelSelection.levelSelected = level;
        game = GamePlayScene.Load();
        GamePlayScene.Wait(GamePlayScene.FrameTime);
    }

    /// <summary>
    /// Presses go through the same string dispatch btnEvents uses, not through UI objects.
    /// </summary>
    void Press(string button)
    {
        generalController.btnEvents(button);
    }

    /// <summary>
    /// Ok comes first because the objective panel keeps Time.timeScale at 0, and game-time delays
    /// do not elapse while frozen. The 2.1 second wait covers the delay after LevelComplete before
    /// the end panel appears.
    /// </summary>
    void Finish()
    {
        Press("Ok");
        generalController.LevelComplete();
        GamePlayScene.Wait(2.1f);
    }

    /// <summary>
    /// Indexes come back in ascending order, so comparing with a one-element array checks that
    /// exactly that panel is shown. An empty result means all panels are hidden.
    /// </summary>
    int[] Shown()
    {
        return Enumerable.Range(0, general.panels.Length).Where(i => general.panels[i].activeSelf).ToArray();
    }

    /// <summary>
    /// Returning null for a stopped source lets one assertion check both that the source plays and
    /// which clip it plays.
    /// </summary>
    static string Playing(AudioSource source)
    {
        return source.isPlaying ? source.clip.name : null;
    }

    [Fact]
    public void LevelStartShowsTheObjectiveWithTimeFrozenAndTheSavedSteering()
    {
        // Steer is saved before reloading because the scene reads it at start. Value 1 selects
        // GamePlaySteers[1], the same value the Tilt button saves.
        PlayerPrefs.SetInt("Steer", 1);
        Load(3);
        Assert.Equal(new[] { 3 }, Enumerable.Range(0, 10).Where(i => game.view.level.AllLevels[i].activeSelf));
        Assert.Equal(new[] { 7 }, Shown());
        Assert.Equal("Objective of level 3", general.objText.text);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("ObjectiveMenu", Playing(game.model.sounds.PanelsSource));
        Assert.True(engine.mute);
        Assert.False(bike.GetComponent<PoliceLights>().enabled);
        Assert.True(general.GamePlaySteers[1].activeSelf);
        Assert.False(general.GamePlaySteers[0].activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstCycle"));
        // The numbers after these call names differ by place: loading prints ShowInterstitial 3,
        // pausing prints 4 and a cross panel prints 5.
        Assert.Contains("LoadRewarded 5", printed.ToString());
        Assert.Contains("ShowInterstitial 3", printed.ToString());
    }

    [Fact]
    public void OkStartsPlay()
    {
        // Ok shows panel 6, while Resume later shows panel 0.
        Press("Ok");
        Assert.Equal(new[] { 6 }, Shown());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", Playing(game.model.sounds.CameraSource));
        Assert.False(engine.mute);
        Assert.True(bike.GetComponent<PoliceLights>().enabled);
    }

    [Fact]
    public void PauseFreezesAndResumeRunsAgain()
    {
        Press("Ok");
        Press("Pause");
        Assert.Equal(new[] { 1 }, Shown());
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("PauseMenu", Playing(game.model.sounds.PanelsSource));
        Assert.True(engine.mute);
        Assert.False(bike.GetComponent<PoliceLights>().enabled);
        Assert.Contains("ShowInterstitial 4", printed.ToString());
        Press("Resume");
        Assert.Equal(new[] { 0 }, Shown());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", Playing(game.model.sounds.CameraSource));
    }

    [Fact]
    public void LeavingTheLevelAsksForTheNextScene()
    {
        // Next moves levelSelected from 0 to 1 and requests the Loading scene. requestedScene only
        // records the request, so the same scene keeps taking presses. Home, pressed while paused,
        // sets timeScale back to 1 so the next scene is not frozen.
        Press("Next");
        Assert.Equal(1, LevelSelection.levelSelected);
        Assert.Equal("Loading", SceneManager.requestedScene);
        Press("Restart");
        Assert.Equal("GamePlay", SceneManager.requestedScene);
        Press("Pause");
        Press("Home");
        Assert.Equal("MainMenu", SceneManager.requestedScene);
        Assert.Equal(1, Time.timeScale);
        Press("Pause");
        // The icons get sprites first, so the later null check shows that ExitGame cleared them
        // within five seconds rather than that they were never set.
        AllGameIcons.instance.ChangeRandomIcons();
        Press("ExitGame");
        Assert.Equal(1, Time.timeScale);
        GamePlayScene.Wait(5);
        Assert.All(AllGameIcons.instance.icons, icon => Assert.Null(icon.sprite));
    }

    [Fact]
    public void RateUsDialogueOpensAfterLevelTwo()
    {
        // Finishing the level at index 2 opens the dialogue. Dismiss only closes it, and only
        // RateUs saves RateUs as 1.
        Load(2);
        Finish();
        Assert.True(general.RateUsDialogue.activeSelf);
        Press("Dismiss");
        Assert.False(general.RateUsDialogue.activeSelf);
        Press("RateUs");
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        Assert.Contains("OpenURL " + ConsoliAds.Instance.RateUsURL(), printed.ToString());
    }

    [Fact]
    public void RateUsDialogueOpensOnlyAfterLevelsTwoAndSixWhileNotRated()
    {
        // selected_level is set directly to reach LikeItDialogue's checks. Level 6 opens the
        // dialogue, and once RateUs is saved it stays closed.
        general.selected_level = 6;
        generalController.LikeItDialogue();
        Assert.True(general.RateUsDialogue.activeSelf);
        Press("LikeIt");
        Assert.False(general.RateUsDialogue.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("RateUs"));
        generalController.LikeItDialogue();
        Assert.False(general.RateUsDialogue.activeSelf);
        // The dialogue is forced on first, so the level 5 check proves that LikeItDialogue hides
        // it, not merely that it leaves it closed.
        general.RateUsDialogue.SetActive(true);
        general.selected_level = 5;
        generalController.LikeItDialogue();
        Assert.False(general.RateUsDialogue.activeSelf);
    }

    [Fact]
    public void CrossPromotionOpensTheStoresAndHidesPanels()
    {
        Press("Game1");
        Press("Game2");
        Press("Game3");
        // Three distinct https lines mean each of the three buttons opens a different store
        // address.
        Assert.Equal(3, printed.ToString().Split('\n').Where(line => line.StartsWith("OpenURL https://")).Distinct().Count());
        // CrossPanel hides every panel, including the one passed in, and also asks for an
        // interstitial.
        generalController.CrossPanel(general.panels[7]);
        Assert.Empty(Shown());
        Assert.Contains("ShowInterstitial 5", printed.ToString());
    }

    [Fact]
    public void SteeringModeShowsTheChosenControl()
    {
        Press("Tilt");
        Assert.Equal(1, PlayerPrefs.GetInt("Steer"));
        // The chosen control shows its pressed sprite, and the other control falls back to its
        // Button's disabled sprite.
        Assert.Same(general.pressedSprites[1], general.steeringControls[1].GetComponent<Image>().sprite);
        Assert.Same(general.steeringControls[0].GetComponent<Button>().spriteState.disabledSprite, general.steeringControls[0].GetComponent<Image>().sprite);
        Assert.True(general.GamePlaySteers[1].activeSelf);
        Assert.False(general.GamePlaySteers[0].activeSelf);
        Press("Buttons");
        Assert.Equal(0, PlayerPrefs.GetInt("Steer"));
        Assert.Same(general.pressedSprites[0], general.steeringControls[0].GetComponent<Image>().sprite);
        Assert.True(general.GamePlaySteers[0].activeSelf);
    }

    [Fact]
    public void LevelCompleteSavesTheResultAndShowsTheCompletePanel()
    {
        Press("Ok");
        // After 10.5 seconds of play, Time0 stores 10 because the fraction is dropped. Star0
        // stores 3 because the run ended inside the first third of the timer.
        GamePlayScene.Wait(10.5f);
        generalController.LevelComplete();
        // Right after LevelComplete, the in-game text is already up while the play panel stays.
        // Only after the 2.1 second delay do panel 2, the unlock of Level to 1, the sound and the
        // LevelEnd object swaps happen.
        Assert.Equal(new[] { 6 }, Shown());
        Assert.Equal(3, PlayerPrefs.GetInt("Star0"));
        Assert.Equal(10, PlayerPrefs.GetInt("Time0"));
        Assert.Equal("Level complete!", game.model.level.levelCompleteText.text);
        Assert.True(game.model.level.levelCompleteText.gameObject.activeSelf);
        Assert.False(game.model.level.LevelEndActivation[0].activeSelf);
        GamePlayScene.Wait(2.1f);
        Assert.Equal(new[] { 2 }, Shown());
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        Assert.Equal("LevelComplete", Playing(game.model.sounds.LevelsSource));
        Assert.True(game.model.level.LevelEndActivation[0].activeSelf);
        Assert.False(game.model.level.LevelEndDeactivation[0].activeSelf);
    }

    [Fact]
    public void MedalsKeepTheHighestAndTheBestTimeTheLowestWholeSeconds()
    {
        // The 42.9 second run stores 42. The worse run (1 medal, 50 seconds) changes neither key,
        // and the better run (3 medals, 30 seconds) replaces both.
        general.timer.currentMedals = 2;
        general.timer.TimeConsumeInLevel = 42.9f;
        generalController.LevelComplete();
        general.timer.currentMedals = 1;
        general.timer.TimeConsumeInLevel = 50;
        generalController.LevelComplete();
        Assert.Equal(2, PlayerPrefs.GetInt("Star0"));
        Assert.Equal(42, PlayerPrefs.GetInt("Time0"));
        general.timer.currentMedals = 3;
        general.timer.TimeConsumeInLevel = 30;
        generalController.LevelComplete();
        Assert.Equal(3, PlayerPrefs.GetInt("Star0"));
        Assert.Equal(30, PlayerPrefs.GetInt("Time0"));
    }

    [Fact]
    public void ReplayingAnEarlierLevelUnlocksNothing()
    {
        // Finishing level 1 would unlock level 2, which is below the saved 3, so Level keeps the
        // higher value.
        PlayerPrefs.SetInt("Level", 3);
        Load(1);
        Finish();
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void LastLevelShowsChangingIconsAndUnlocksNothing()
    {
        // Index 9 is the last level, so panel 5 replaces panel 2, Level stays at 9 and every icon
        // gets a sprite.
        PlayerPrefs.SetInt("Level", 9);
        Load(9);
        Finish();
        Assert.Equal(new[] { 5 }, Shown());
        Assert.Equal(9, PlayerPrefs.GetInt("Level"));
        Assert.All(AllGameIcons.instance.icons, icon => Assert.NotNull(icon.sprite));
    }

    [Fact]
    public void FinishAndFailureExcludeEachOther()
    {
        // After GameOver, LevelComplete saves nothing, and the objective panel stays because Ok
        // was never pressed. In the second half the order is reversed, and three seconds later the
        // complete panel 2 shows, not the fail panel 3.
        generalController.GameOver();
        generalController.LevelComplete();
        Assert.Equal(0, PlayerPrefs.GetInt("Star0"));
        Assert.Equal(new[] { 7 }, Shown());
        Load(0);
        Press("Ok");
        generalController.LevelComplete();
        generalController.GameOver();
        GamePlayScene.Wait(3);
        Assert.Equal(new[] { 2 }, Shown());
    }

    [Fact]
    public void PanelOutsideTheArrayHidesThemAll()
    {
        // Index 8 lies outside panels, and the call hides every panel without throwing.
        generalController.activatingPanels(8);
        Assert.Empty(Shown());
    }

    [Fact]
    public void TimesUpOffersTheRewardedVideoThatStartsTheTimerAgain()
    {
        Press("Ok");
        // At 91 seconds the timer has run out. Time freezes, panel 4 and the video offer show, and
        // the fail sound plays.
        GamePlayScene.Wait(91);
        Assert.Equal(new[] { 4 }, Shown());
        Assert.Equal(0, Time.timeScale);
        Assert.True(general.WatchVideoPanel.activeSelf);
        Assert.Equal("LevelFailed", Playing(game.model.sounds.LevelsSource));
        generalController.ShowRewardVideo();
        Assert.False(general.WatchVideoPanel.activeSelf);
        Assert.Equal(new[] { 0 }, Shown());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("GamePlay", Playing(game.model.sounds.CameraSource));
        GamePlayScene.Wait(1);
        // One second after the reward the reading is about 1, with one decimal of precision, so
        // the reward restarts the timer from zero rather than continuing past the limit.
        Assert.Equal(1, general.timer.TimeConsumeInLevel, 1);
    }

    [Fact]
    public void TimerGivesMedalsByThirdsCallsTimesUpOnceAndStopsWhenFrozenOrEnded()
    {
        Press("Ok");
        // The medal count drops from 3 to 2 between 29 and 31 seconds and reaches 1 by 61 seconds.
        GamePlayScene.Wait(29);
        Assert.Equal(3, general.timer.currentMedals);
        GamePlayScene.Wait(2);
        Assert.Equal(2, general.timer.currentMedals);
        GamePlayScene.Wait(30);
        Assert.Equal(1, general.timer.currentMedals);
        Press("Pause");
        GamePlayScene.Wait(5);
        // Five paused seconds leave the time at 61, because the timer counts game time and pausing
        // sets timeScale to 0.
        Assert.Equal(61, general.timer.TimeConsumeInLevel, 0);
        Press("Resume");
        GamePlayScene.Wait(31);
        // The timer runs on past the limit here, to about 92 seconds, yet TimesUp is printed
        // exactly once.
        Assert.Single(printed.ToString().Split('\n'), line => line.Trim() == "TimesUp");
        Load(0);
        Press("Ok");
        // Completing the level right after Ok stops the timer, so a further second of play still
        // reads exactly 0.
        generalController.LevelComplete();
        GamePlayScene.Wait(1);
        Assert.Equal(0, general.timer.TimeConsumeInLevel);
    }

    [Fact]
    public void AdsNeedInitializedPluginsAndRemovedAdsKeepTheRewardedVideo()
    {
        // With plugins not initialized, pausing asks for no interstitial, and ShowRewardVideo
        // leaves the pause panel up, so no reward is given.
        PluginsInitialization.isPluginInitialized = false;
        Press("Pause");
        generalController.ShowRewardVideo();
        Assert.DoesNotContain("ShowInterstitial 4", printed.ToString());
        Assert.Equal(new[] { 1 }, Shown());
        PluginsInitialization.isPluginInitialized = true;
        // With ads removed, the interstitial is still skipped, but the rewarded video works and
        // play resumes on panel 0.
        PluginsInitialization.isRemoveAds = true;
        Press("Pause");
        generalController.ShowRewardVideo();
        Assert.DoesNotContain("ShowInterstitial 4", printed.ToString());
        Assert.Equal(new[] { 0 }, Shown());
    }

    [Fact]
    public void GameOverShowsTheFailPanelAfterItsDelay()
    {
        Press("Ok");
        // The fade is forced on to show that the fail path turns it off when the fail panel
        // appears.
        game.model.level.FadeInAndOut.gameObject.SetActive(true);
        generalController.GameOver();
        // The text and sound come at once, while panel 6 stays until the 2.1 second delay shows
        // panel 3.
        Assert.Equal("Level failed!", game.model.level.levelFailedText.text);
        Assert.True(game.model.level.levelFailedText.gameObject.activeSelf);
        Assert.Equal("LevelFailed", Playing(game.model.sounds.LevelsSource));
        Assert.Equal(new[] { 6 }, Shown());
        GamePlayScene.Wait(2.1f);
        Assert.Equal(new[] { 3 }, Shown());
        Assert.False(game.model.level.FadeInAndOut.gameObject.activeSelf);
    }

    [Fact]
    public void GrapplerOpensAndItsCameraHidesLaterOnClosing()
    {
        BikeFeatures features = bike.GetComponent<BikeFeatures>();
        Press("Ok");
        // Opening sets the animator's Open flag, enables the trigger and shows both cameras at
        // once. Closing clears the flag and trigger at once, but the camera hides only between 1.4
        // and 1.6 seconds later.
        generalController.toggleGappler();
        Assert.True(features.GapplerAnim.GetBool("Open"));
        Assert.True(features.GrapplerTrigger.enabled);
        Assert.True(features.GrapCamera.activeSelf);
        Assert.True(general.GrapCameraImage.activeSelf);
        generalController.toggleGappler();
        Assert.False(features.GapplerAnim.GetBool("Open"));
        Assert.False(features.GrapplerTrigger.enabled);
        GamePlayScene.Wait(1.4f);
        Assert.True(features.GrapCamera.activeSelf);
        GamePlayScene.Wait(0.2f);
        Assert.False(features.GrapCamera.activeSelf);
        Assert.False(general.GrapCameraImage.activeSelf);
        // Here the grappler closes, reopens one second later and is checked one second after that.
        // The close's pending hide falls in that window, so the final asserts show it does not
        // hide the reopened grappler's camera.
        generalController.toggleGappler();
        generalController.toggleGappler();
        GamePlayScene.Wait(1);
        generalController.toggleGappler();
        GamePlayScene.Wait(1);
        Assert.True(features.GrapCamera.activeSelf);
        Assert.True(general.GrapCameraImage.activeSelf);
    }

    [Fact]
    public void LockedButtonUnlocksAfterOneAndAHalfSecondsOfGameTime()
    {
        Button tilt = general.steeringControls[1].GetComponent<Button>();
        // Three seconds before Ok pass with timeScale at 0 and leave the button locked, so the 1.5
        // second unlock counts game time only.
        generalController.InteractableFalse(tilt);
        GamePlayScene.Wait(3);
        Assert.False(tilt.interactable);
        Press("Ok");
        GamePlayScene.Wait(1.4f);
        Assert.False(tilt.interactable);
        GamePlayScene.Wait(0.2f);
        Assert.True(tilt.interactable);
    }

    [Fact]
    public void SkippingEndsTheSelectedLevelsAnimations()
    {
        // The skips act on the LevelWise of the selected level, index 2. Skipping the first
        // animation hands over to the second, and skipping the second ends both.
        Load(2);
        LevelWise levelWise = game.view.level.AllLevels[2].GetComponent<LevelWise>();
        generalController.SkipAnimation1();
        Assert.False(levelWise.Anim1.activeSelf);
        Assert.True(levelWise.Anim2.activeSelf);
        generalController.SkipAnimation2();
        Assert.False(levelWise.Anim2.activeSelf);
    }

    [Fact]
    public void ActivateVehicleShowsOnlyTheChosenBike()
    {
        // Choosing index 1 deactivates vehicle 0, and choosing 0 shows it again.
        generalController.ActivateVehicle(1);
        Assert.False(bike.activeSelf);
        generalController.ActivateVehicle(0);
        Assert.True(bike.activeSelf);
    }

    [Fact]
    public void BikeStartsAtTheSelectedLevelsStartingPoint()
    {
        Load(4);
        // Position and rotation both come from level_no[4].starting_point, the entry matching the
        // selected level.
        game.controller.level.SetTheActiveLevelStartingPosition();
        Transform start = game.view.level.level_no[4].starting_point.transform;
        Assert.Equal(start.position, bike.transform.position);
        Assert.Equal(start.rotation, bike.transform.rotation);
    }

    [Fact]
    public void DestinationsShowTheHintsAndObjectsThenCompleteTheLevel()
    {
        LevelModel level = game.model.level;
        HintsModel hints = game.model.hints;
        GameObject[] points = game.view.level.level_no[0].destination_point;
        Press("Ok");
        // The first call shows destination_point[1], starts the fade and sets the first hint, but
        // the hint box appears only after about one second. At that point the fade ends and the
        // first destination's activation and deactivation lists are applied.
        game.controller.level.ActivateNextDestinationPoint();
        Assert.True(points[1].activeSelf);
        Assert.True(level.FadeInAndOut.gameObject.activeSelf);
        Assert.Equal("First hint of level 0", hints.hintText.text);
        Assert.False(hints.HintBox.activeSelf);
        GamePlayScene.Wait(1.1f);
        Assert.True(hints.HintBox.activeSelf);
        Assert.False(level.FadeInAndOut.gameObject.activeSelf);
        Assert.True(level.FirstDestinationActivation[0].activeSelf);
        Assert.False(level.FirstDestinationDeactivation[0].activeSelf);
        // The hint box closes again within three seconds.
        GamePlayScene.Wait(3);
        Assert.False(hints.HintBox.activeSelf);
        game.controller.level.ActivateNextDestinationPoint();
        Assert.True(points[2].activeSelf);
        Assert.Equal("Second hint of level 0", hints.hintText.text);
        GamePlayScene.Wait(1.1f);
        Assert.True(hints.HintBox.activeSelf);
        Assert.True(level.SecondDestinationActivation[0].activeSelf);
        Assert.False(level.SecondDestinationDeactivation[0].activeSelf);
        // A third call goes past level 0's destination points and completes the level.
        game.controller.level.ActivateNextDestinationPoint();
        Assert.Equal(new[] { 6 }, Shown());
        Assert.True(general.isLevelComplete);
    }

    [Fact]
    public void SimpleLevelsSkipTheStagesNullEntriesAreSkippedAndOnePointCompletes()
    {
        Press("Ok");
        // In a simple level the next point still appears, but the fade, the hint and the
        // deactivation list are all skipped.
        game.model.level.isSimple = true;
        game.controller.level.ActivateNextDestinationPoint();
        GamePlayScene.Wait(1.1f);
        Assert.True(game.view.level.level_no[0].destination_point[1].activeSelf);
        Assert.False(game.model.level.FadeInAndOut.gameObject.activeSelf);
        Assert.False(game.model.hints.HintBox.activeSelf);
        Assert.True(game.model.level.FirstDestinationDeactivation[0].activeSelf);
        Load(0);
        Press("Ok");
        // A null entry in the activation list is passed over without throwing, and the
        // deactivation list is still applied.
        game.model.level.FirstDestinationActivation[0] = null;
        game.controller.level.ActivateNextDestinationPoint();
        GamePlayScene.Wait(1.1f);
        Assert.False(game.model.level.FirstDestinationDeactivation[0].activeSelf);
        Load(0);
        // With a single point there is no next point, so the first call completes the level.
        game.view.level.level_no[0].destination_point = new[] { game.view.level.level_no[0].destination_point[0] };
        game.controller.level.ActivateNextDestinationPoint();
        Assert.True(general.isLevelComplete);
    }

    [Fact]
    public void MusicAndEffectsFollowTheState()
    {
        SoundController sound = game.controller.sound;
        SoundsModel sounds = game.model.sounds;
        sound.ButtonClick();
        Assert.Equal("ButtonClick", Playing(sounds.ButtonSource));
        // Starting OtherSource2 leaves OtherSource1 playing, since each clip has its own source.
        sound.OtherSource1();
        sound.OtherSource2();
        Assert.Equal("OtherClip1", Playing(sounds.OtherSource1));
        sound.OtherSource2Stop();
        Assert.Null(Playing(sounds.OtherSource2));
        // The level-complete sound also stops the panel music and mutes OtherSource1.
        sound.LevelComplete();
        Assert.Equal("LevelComplete", Playing(sounds.LevelsSource));
        Assert.Null(Playing(sounds.PanelsSource));
        Assert.True(sounds.OtherSource1.mute);
        sound.LevelFail();
        Assert.Equal("LevelFailed", Playing(sounds.LevelsSource));
    }

    [Fact]
    public void VolumesDefaultToHalfThenFollowTheSavedSliders()
    {
        // With preferences wiped in the constructor, both sliders and the volumes start at 0.5.
        Assert.Equal(0.5f, game.model.ui.sounds.value);
        Assert.Equal(0.5f, game.model.ui.musics.value);
        Assert.Equal(0.5f, game.model.sounds.CameraSource.volume);
        Assert.Equal(0.5f, engine.volume);
        // Moving a slider saves its value and applies it at once. The sound slider drives the
        // engine and LevelsSource, and the music slider drives CameraSource and, after a reload,
        // PanelsSource.
        game.model.ui.sounds.value = 0.8f;
        game.model.ui.musics.value = 0.3f;
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(0.8f, engine.volume);
        Assert.Equal(0.8f, game.model.sounds.LevelsSource.volume);
        Assert.Equal(0.3f, game.model.sounds.CameraSource.volume);
        Load(0);
        Assert.Equal(0.8f, game.model.ui.sounds.value);
        Assert.Equal(0.8f, engine.volume);
        Assert.Equal(0.3f, game.model.sounds.PanelsSource.volume);
    }

    [Fact]
    public void DrivingTurnsAndMovesTheBikeWhateverTheFrameRate()
    {
        Press("Ok");
        // Full throttle for two seconds moves the bike 10 units along z, which is 5 units per
        // second.
        Input.SetAxis("Vertical", 1);
        GamePlayScene.Wait(2);
        Assert.Equal(10, bike.transform.position.z, 1);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        // Nine 0.1 second frames of steering with no throttle turn the bike a quarter turn without
        // moving it.
        for (int frame = 0; frame < 9; frame++)
        {
            PlayerLoop.Frame(0.1f);
        }
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 1);
        // One second of throttle split into a hundred frames then moves it 5 units along x, the
        // same rate as before, so both turning and moving scale with frame time.
        for (int frame = 0; frame < 100; frame++)
        {
            PlayerLoop.Frame(0.01f);
        }
        Assert.Equal(5, bike.transform.position.x, 1);
        Assert.Equal(10, bike.transform.position.z, 1);
    }

    [Fact]
    public void PoliceLightsFlashWhileEnabled()
    {
        PoliceLights lights = bike.GetComponent<PoliceLights>();
        Press("Ok");
        // After 0.3 seconds the two lights differ, and after 0.26 more seconds light1 has flipped.
        // Pausing disables the lights component and turns both lights off.
        GamePlayScene.Wait(0.3f);
        bool first = lights.light1.activeSelf;
        Assert.NotEqual(first, lights.light2.activeSelf);
        GamePlayScene.Wait(0.26f);
        Assert.NotEqual(first, lights.light1.activeSelf);
        Press("Pause");
        Assert.False(lights.light1.activeSelf);
        Assert.False(lights.light2.activeSelf);
    }
}
