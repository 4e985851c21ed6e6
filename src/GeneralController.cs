/*
 * Runs the gameplay screen's flow: which single UI panel shows, when time is frozen, which audio
 * state plays, and what is saved to PlayerPrefs. UI buttons reach it through btnEvents by string
 * name, LevelController calls LevelComplete after the last destination, and TimesUp and GameOver
 * end a run. The shared flags isGameOver and isLevelComplete keep completion and failure from
 * overriding each other. Delayed steps run through Invoke by method name under scaled time, so
 * they wait while timeScale is 0. Ad loads and shows require the plugin to be initialized, and
 * interstitials also require that ads aren't removed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GeneralController : GameElements
{
    /// <summary>
    /// Preloads a rewarded video with the same argument 5 that ShowRewardVideo later passes.
    /// </summary>
    void Awake()
    {
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
		{
        

		}

		if (PluginsInitialization.isPluginInitialized)
			ConsoliAds.Instance.LoadRewarded (5);
    }


    /// <summary>
    /// Paired with the registration in OnEnable: the reward event is static, so removing the
    /// handler here stops a disabled or destroyed controller from being called when a video
    /// completes.
    /// </summary>
    void OnDisable()
    {
        UnRegisterRewardCallBack();
    }


    void UnRegisterRewardCallBack()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }


    void RegisterRewardCallBack()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }


    void onRewardedVideoCompleted()
    {
        StartTimerAgain();
    }


    /// <summary>
    /// The reward doesn't come back from this call; it arrives later through
    /// onRewardedVideoCompleted.
    /// </summary>
    public void ShowRewardVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
            ConsoliAds.Instance.ShowRewardedVideo(5);
    }

    /// <summary>
    /// Copies the static LevelSelection.levelSelected into the model. Unity runs OnEnable before
    /// Start, so Start can index objectives with it. The saved steering choice is reapplied, with 0
    /// (Buttons) when no Steer key exists yet.
    /// </summary>
    private void OnEnable()
    {
        game.model.general.selected_level = LevelSelection.levelSelected;
        game.model.general.selected_vehicle = 0;
        SteerControlsSet(PlayerPrefs.GetInt("Steer"));
        StartingAI(0);
        RegisterRewardCallBack();
    }


    /// <summary>
    /// Undoes TimesUp: restarts the timer, hides the watch-video offer, shows panel 0, unfreezes
    /// time and switches to gameplay audio.
    /// </summary>
    public void StartTimerAgain()
    {
        game.model.general.timer.StartAgain();
        game.model.general.WatchVideoPanel.SetActive(false);
        activatingPanels(0);
        Time.timeScale = 1;
        game.controller.sound.GamePlay();
    }


    public void CrossPanel(GameObject panel)
    {
        panel.SetActive(false);

        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
            ConsoliAds.Instance.ShowInterstitial(5);
    }


    public void StartingAI(int val)
    {
    }

    void OpenCloseGrappler(bool val)
    {
        game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<BikeFeatures>().GapplerAnim.SetBool("Open", val);
    }


    /// <summary>
    /// Keeps isGapplerOpen, the open animation and the grab trigger on the selected vehicle in
    /// step.
    /// </summary>
    public void toggleGappler()
    {
        if (game.model.general.isGapplerOpen)
        {
            OpenCloseGrappler(false);
            game.model.general.isGapplerOpen = false;
            game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<BikeFeatures>().GrapplerTrigger.enabled = false;
            // The grapple camera is hidden 1.5 seconds of scaled time after closing, not at once.
            Invoke("DeactivateRenderCam", 1.5f);
        }
        else
        {
            // Drops a hide still pending from a recent close; without this, reopening within 1.5
            // seconds would have the camera switched off by that old timer.
            CancelInvoke("DeactivateRenderCam");
            OpenCloseGrappler(true);
            game.model.general.isGapplerOpen = true;
            game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<BikeFeatures>().GrapplerTrigger.enabled = true;
            ActivateDeactivateGrapCam(true);
        }
    }


    public void ActivateDeactivateGrapCam(bool status)
    {
        game.model.general.GrapCameraImage.SetActive(status);
        game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<BikeFeatures>().GrapCamera.SetActive(status);
    }

    /// <summary>
    /// Reached only through Invoke by name, so renaming it breaks the delayed hide without a
    /// compile error.
    /// </summary>
    void DeactivateRenderCam()
    {
        if (game.model.general.GrapCameraImage.activeSelf)
            ActivateDeactivateGrapCam(false);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so while Time.timeScale is 0 the button stays locked
    /// until play resumes.
    /// </summary>
    public void InteractableFalse(Button btn)
    {
        btn.interactable = false;
        StartCoroutine(InteractableTrue(btn, 1.5f));
    }

    IEnumerator InteractableTrue(Button btn, float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        btn.interactable = true;
    }


    public void SkipAnimation1() { SkipAnim1(); }
    public void SkipAnimation2() { SkipAnim2(); }

    void SkipAnim2()
    {
        game.view.level.AllLevels[game.model.general.selected_level].GetComponent<LevelWise>().SkipAnim2();
    }

    void SkipAnim1()
    {
        game.view.level.AllLevels[game.model.general.selected_level].GetComponent<LevelWise>().SkipAnim1();
    }

    /// <summary>
    /// Opens the run on panel 7 with time frozen; play starts when a button such as Ok sets
    /// timeScale back to 1. objectives needs an entry for every level index.
    /// </summary>
    void Start()
    {
        activatingPanels(7);
        Time.timeScale = 0;
        game.model.general.objText.text = game.model.general.objectives[game.model.general.selected_level];
        PlayerPrefs.SetInt("FirstCycle", 1);
        game.controller.sound.ObjectiveMenu();

        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
    }


    void Update()
    {
    }


    /// <summary>
    /// A missing key reads as 0. Example: stored 2 and current 3 stores 3; current 1 leaves 2.
    /// </summary>
    void SetMedals(int lvl_no, int current_medal)
    {
        if (current_medal >= PlayerPrefs.GetInt("Star" + lvl_no))
        {
            PlayerPrefs.SetInt("Star" + lvl_no, current_medal);
        }
    }

    /// <summary>
    /// A stored 0 counts as no record. Example: no record and 47 stores 47; then 41 replaces it,
    /// while 52 does not.
    /// </summary>
    void SetBestTime(int lvl_no, int currentTime)
    {
        if (PlayerPrefs.GetInt("Time" + lvl_no) == 0)
        {
            PlayerPrefs.SetInt("Time" + lvl_no, currentTime);
        }
        else if (currentTime <= PlayerPrefs.GetInt("Time" + lvl_no))
        {
            PlayerPrefs.SetInt("Time" + lvl_no, currentTime);
        }
    }

    /// <summary>
    /// Chooses by the exact string set on each button; an unknown name does nothing.
    /// </summary>
    public void btnEvents(string name)
    {
        if (name == "Pause")
        {
            // Freezing time also holds Invoke timers and scaled coroutines until a resume sets it
            // back to 1.
            Time.timeScale = 0;
            activatingPanels(1);
            game.controller.sound.PauseMenu();
            if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
            {
                ConsoliAds.Instance.ShowInterstitial(4);
            }
        }

        else if (name == "Ok")
        {
            // Leaves the objectives screen like Resume, then asks game.controller.general for
            // panel 6.
            activatingPanels(0);
            Time.timeScale = 1;
            game.controller.general.activatingPanels(6);
            game.controller.sound.GamePlay();
        }

        else if (name == "Resume")
        {
            Time.timeScale = 1;
            activatingPanels(0);
            game.controller.sound.GamePlay();
        }

        else if (name == "Next")
        {
            // The incremented static is read again by OnEnable the next time this controller is
            // enabled.
            LevelSelection.levelSelected++;
            SceneManager.LoadScene("Loading");
        }

        else if (name == "Restart")
        {
            // timeScale is global and survives a scene load, so it is set to 1 before leaving to
            // keep the next scene from starting frozen.
            Time.timeScale = 1;
            SceneManager.LoadScene("GamePlay");
        }

        else if (name == "Home")
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("MainMenu");
        }

        else if (name == "ExitGame")
        {
            Time.timeScale = 1;
            SceneManager.LoadScene("MainMenu");
            AllGameIcons.instance.StopChangingIcons();
        }

        else if (name == "RateUs")
        {
            // Once RateUs is 1, LikeItDialogue no longer offers the dialogue.
            PlayerPrefs.SetInt("RateUs", 1);
            Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        }

        else if (name == "Game1")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.bike.rally");
        }

        else if (name == "Game2")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.crane.site");
        }

        else if (name == "Game3")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.police.chase");
        }
        else if (name == "Dismiss")
        {
            game.model.general.RateUsDialogue.SetActive(false);
        }

        else if (name == "LikeIt")
        {
            PlayerPrefs.SetInt("RateUs", 1);
            game.model.general.RateUsDialogue.SetActive(false);
            Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        }

        else if (name == "Tilt")
        {
            SteerControlsSet(1);
        }

        else if (name == "Buttons")
        {
            SteerControlsSet(0);
        }
    }

    /// <summary>
    /// Shows panel val and hides the rest, so an index outside the array, such as -1, hides every
    /// panel. Indices used here: 0 on resume, 1 pause, 2 and 5 level done, 3 game over, 4 time up,
    /// 6 at completion, 7 objectives.
    /// </summary>
    public void activatingPanels(int val)
    {

        for (int i = 0; i < game.model.general.panels.Length; i++)
        {
            if (i == val)
            {
                game.model.general.panels[i].SetActive(true);
            }
            else
            {
                game.model.general.panels[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Ignored after GameOver. Records medals and best time, then runs the end screen and the
    /// level-end object changes, each at once or after its configured delay. Setting
    /// isLevelComplete keeps a later GameOver from showing the fail panel.
    /// </summary>
    public void LevelComplete()
    {
        if (!game.model.general.isGameOver)
        {
            activatingPanels(6);

            int currentMedal = game.model.general.timer.currentMedals;
            // Seconds are floored before storage: 63.8 becomes 63.
            int currentTime = Mathf.FloorToInt(game.model.general.timer.TimeConsumeInLevel);

            SetMedals(game.model.general.selected_level, currentMedal);
            SetBestTime(game.model.general.selected_level, currentTime);

            game.model.general.timer.isComplete = false;

            if (game.model.level.isLevelEndTime)
            {
                // Invoke goes by method name, so renaming CompletelyLevelEnd or
                // ActivateDeactiveObjectsAtLevelComplete breaks these delays silently.
                Invoke("CompletelyLevelEnd", game.model.level.EndTime);
            }
            else
            {
                CompletelyLevelEnd();
            }

            if (game.model.level.isActivationDeactivationDelay)
            {
                Invoke("ActivateDeactiveObjectsAtLevelComplete", game.model.level.ActivationDeactivationDelayTime);
            }
            else
            {
                ActivateDeactiveObjectsAtLevelComplete();
            }

            if (game.model.level.isLevelCompleteExtraText)
            {
                game.model.level.levelCompleteText.text = game.model.level.CompletedText;
                game.model.level.levelCompleteText.gameObject.SetActive(true);
            }
            else
            {
                game.model.level.levelCompleteText.gameObject.SetActive(false);
            }

            game.model.general.isLevelComplete = true;
        }
    }

    void ActivateDeactiveObjectsAtLevelComplete()
    {
        game.controller.level.ActivateObjectsAfterLevelComplete();
        game.controller.level.DeactivateObjectsAfterLevelComplete();
    }

    void CompletelyLevelEnd()
    {
        LikeItDialogue();
        // Level index 9 gets panel 5 and the icon change instead of panel 2, and it never advances
        // the unlock counter.
        if (game.model.general.selected_level == 9)
        {
            activatingPanels(5);
            AllGameIcons.instance.ChangeRandomIcons();
        }
        else
        {
            // Advances only when the furthest unlocked level is finished. Example: Level is 3;
            // completing 3 stores 4, while replaying 1 leaves 3.
            if (PlayerPrefs.GetInt("Level") == game.model.general.selected_level)
            {
                PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
            }
            activatingPanels(2);
        }
        game.controller.sound.LevelComplete();
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowInterstitial(5);
        }
    }


    /// <summary>
    /// Shows panel 4 and the watch-video offer with time frozen; StartTimerAgain, reached from a
    /// completed rewarded video, clears this state.
    /// </summary>
    public void TimesUp()
    {
        Debug.Log("TimesUp");
        activatingPanels(4);
        Time.timeScale = 0;
        ActivateRewardPanel();
        game.controller.sound.LevelFail();
    }


    public void ActivateRewardPanel()
    {
        game.model.general.WatchVideoPanel.SetActive(true);
    }

    /// <summary>
    /// Makes any later LevelComplete a no-op. The fail panel is skipped if the level was already
    /// completed, but the fail text and the fail sound still apply.
    /// </summary>
    public void GameOver()
    {
        game.model.general.isGameOver = true;

        if (game.model.level.isLevelFailedExtraText)
        {
            game.model.level.levelFailedText.text = game.model.level.FailedText;
            game.model.level.levelFailedText.gameObject.SetActive(true);
        }
        else
        {
            game.model.level.levelFailedText.gameObject.SetActive(false);
        }

        if (!game.model.general.isLevelComplete)
        {
            if (game.model.level.isGameOverDelay)
            {
                Invoke("GameOverDelay", game.model.level.GameOverDelay);
            }
            else
            {
                GameOverDelay();
            }
        }

        game.controller.sound.LevelFail();
    }

    public void GameOverDelay()
    {
        activatingPanels(3);
        game.model.level.FadeInAndOut.gameObject.SetActive(false);
    }

    /// <summary>
    /// An out-of-range val disables every vehicle.
    /// </summary>
    public void ActivateVehicle(int val)
    {
        game.model.general.steerSaved = PlayerPrefs.GetInt("Steer");
        for (int b = 0; b < game.model.general.player_vehicles.Length; b++)
        {
            if (b == val)
            {
                game.model.general.player_vehicles[b].SetActive(true);

            }
            else
            {
                game.model.general.player_vehicles[b].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Example: val 1 gives button 1 its pressed sprite and shows GamePlaySteers[1]; every other
    /// button takes its Button's disabled sprite, and its control is hidden.
    /// </summary>
    public void SteerControlsSet(int val)
    {
        PlayerPrefs.SetInt("Steer", val);

        for (int s = 0; s < game.model.general.steeringControls.Length; s++)
        {
            // steeringControls, pressedSprites and GamePlaySteers must share the same indices.
            if (s == val)
            {
                game.model.general.steeringControls[s].GetComponent<Image>().sprite = game.model.general.pressedSprites[s];
                game.model.general.GamePlaySteers[s].SetActive(true);
            }
            else
            {
                game.model.general.steeringControls[s].GetComponent<Image>().sprite = game.model.general.steeringControls[s].GetComponent<Button>().spriteState.disabledSprite;
                game.model.general.GamePlaySteers[s].SetActive(false);
            }
        }
    }

    /// <summary>
    /// After levels 2 and 6 the dialogue appears while RateUs is still 0; after any other level it
    /// is hidden.
    /// </summary>
    public void LikeItDialogue()
    {
        if (game.model.general.selected_level == 2)
        {
            if (PlayerPrefs.GetInt("RateUs") == 0)
            {
                game.model.general.RateUsDialogue.SetActive(true);
            }
        }
        else if (game.model.general.selected_level == 6)
        {
            if (PlayerPrefs.GetInt("RateUs") == 0)
            {
                game.model.general.RateUsDialogue.SetActive(true);
            }
        }
        else
        {
            game.model.general.RateUsDialogue.SetActive(false);
        }
    }
}
