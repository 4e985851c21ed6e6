/*
 * Drives a level's route: it shows the selected level object and then steps through that level's
 * destination points one at a time. When a point is reached, the next one is activated; reaching
 * past the last one hands off to GeneralController.LevelComplete. On levels that aren't marked
 * isSimple, the first and second steps also run a fade, a hint box and per-level object toggles,
 * each at once or after a configured delay. Every timed step goes through Invoke by method name on
 * scaled time.
 */
using UnityEngine;

public class LevelController : GameElements
{

    /// <summary>
    /// Index into the selected level's destination_point array; Start sets it to 0, and only
    /// ActivateNextDestinationPoint moves it, always forward.
    /// </summary>
    public int currentDestination;

    private void OnEnable()
    {
    }

    void Start()
    {
        ActivateTheSelectedLevel();
        currentDestination = 0;
    }

    void Update()
    {
    }


    /// <summary>
    /// AllLevels and level_no are both indexed by selected_level; only that entry of AllLevels ends
    /// active.
    /// </summary>
    public void ActivateTheSelectedLevel()
    {
        for (int i = 0; i < game.view.level.AllLevels.Length; i++)
        {
            if (i == game.model.general.selected_level)
            {
                game.view.level.AllLevels[i].SetActive(true);
            }
            else
            {
                game.view.level.AllLevels[i].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Copies both position and rotation of the level's starting_point onto the selected vehicle.
    /// </summary>
    public void SetTheActiveLevelStartingPosition()
    {
        game.model.general.player_vehicles[game.model.general.selected_vehicle].transform.position =
            game.view.level.level_no[game.model.general.selected_level].starting_point.transform.position;

        game.model.general.player_vehicles[game.model.general.selected_vehicle].transform.rotation =
            game.view.level.level_no[game.model.general.selected_level].starting_point.transform.rotation;
    }


    /// <summary>
    /// Example with three points: successive calls move the index to 1 and 2, showing each point
    /// and running the first and second mission steps; the third call reaches 3 and completes the
    /// level. The reached point isn't hidden here.
    /// </summary>
    public void ActivateNextDestinationPoint()
    {
        currentDestination += 1;
        if (currentDestination >= game.view.level.level_no[game.model.general.selected_level].destination_point.Length)
        {
            game.controller.general.LevelComplete();
        }
        else
        {
            game.view.level.level_no[game.model.general.selected_level].destination_point[currentDestination].SetActive(true);


            //For mission changes or anything special for missions.

            if (!game.model.level.isSimple)
            {
                if (currentDestination == 1)
                {
                    FirstDestination();
                }
                else if (currentDestination == 2)
                {
                    SecondDestination();
                }
            }
        }
    }

    /// <summary>
    /// Restarts the fade by enabling its animator with isAgain true; FadeInOutFalse switches it off
    /// after FadeInOutTime.
    /// </summary>
    void FirstDestination()
    {
        if (game.model.level.isFadeOutEffect)
        {
            game.model.level.FadeInAndOut.gameObject.SetActive(true);
            game.model.level.FadeInAndOut.enabled = true;
            game.model.level.FadeInAndOut.SetBool("isAgain", true);
        }
        PerformFirstDestinationChanges();
    }

    void SecondDestination()
    {
        if (game.model.level.isFadeOutEffect)
        {
            game.model.level.FadeInAndOut.gameObject.SetActive(true);
            game.model.level.FadeInAndOut.enabled = true;
            game.model.level.FadeInAndOut.SetBool("isAgain", true);
        }
        PerformSecondDestinationChanges();
    }

    /// <summary>
    /// Shows this level's hint1 now or after HintBoxDelayTime, schedules the end of the fade, and
    /// toggles the first-destination objects now or after the shared delay.
    /// </summary>
    void PerformFirstDestinationChanges()
    {
        if (game.model.level.isDisplayBox)
        {
            game.model.hints.hintText.text = game.model.hints.hint1[game.model.general.selected_level];
            if (game.model.level.isBoxDelay)
            {
                Invoke("DisplayBox", game.model.level.HintBoxDelayTime);
            }
            else
            {
                DisplayBox();
            }
        }
        if (game.model.level.isFadeOutEffect)
        {
            Invoke("FadeInOutFalse", game.model.level.FadeInOutTime);
        }

        if (game.model.level.isActivationDeactivationDelay)
        {
            Invoke("FirstDestinationActivationDeactivation", game.model.level.ActivationDeactivationDelayTime);
        }
        else
        {
            FirstDestinationActivationDeactivation();
        }
    }

    void PerformSecondDestinationChanges()
    {
        if (game.model.level.isDisplayBox)
        {
            game.model.hints.hintText.text = game.model.hints.hint2[game.model.general.selected_level];
            if (game.model.level.isBoxDelay)
            {
                Invoke("DisplayBox", game.model.level.HintBoxDelayTime);
            }
            else
            {
                DisplayBox();
            }
        }
        if (game.model.level.isFadeOutEffect)
        {
            // Removes the end-of-fade timer left over from the first destination, so that earlier
            // timer can't cut this fade short.
            CancelInvoke("FadeInOutFalse");
            Invoke("FadeInOutFalse", game.model.level.FadeInOutTime);
        }

        if (game.model.level.isActivationDeactivationDelay)
        {
            Invoke("SecondDestinationActivationDeactivation", game.model.level.ActivationDeactivationDelayTime);
        }
        else
        {
            SecondDestinationActivationDeactivation();
        }
    }

    /// <summary>
    /// Entries in these per-level arrays may be null when a level has nothing to toggle, but each
    /// array must still reach selected_level.
    /// </summary>
    void FirstDestinationActivationDeactivation()
    {
        if (game.model.level.is1stDestinationActivation)
        {
            if (game.model.level.FirstDestinationActivation[game.model.general.selected_level] != null)
            {
                game.model.level.FirstDestinationActivation[game.model.general.selected_level].SetActive(true);
            }
        }

        if (game.model.level.is1stDestinationDeactivation)
        {
            if (game.model.level.FirstDestinationDeactivation[game.model.general.selected_level] != null)
            {
                game.model.level.FirstDestinationDeactivation[game.model.general.selected_level].SetActive(false);
            }
        }
    }

    void SecondDestinationActivationDeactivation()
    {
        if (game.model.level.is2ndDestinationActivation)
        {
            if (game.model.level.SecondDestinationActivation[game.model.general.selected_level] != null)
            {
                game.model.level.SecondDestinationActivation[game.model.general.selected_level].SetActive(true);
            }
        }

        if (game.model.level.is2ndDestinationDeactivation)
        {
            if (game.model.level.SecondDestinationDeactivation[game.model.general.selected_level] != null)
            {
                game.model.level.SecondDestinationDeactivation[game.model.general.selected_level].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Invoked by name, as are DisplayBox, HideHintBox and both ActivationDeactivation methods;
    /// renaming any of them breaks its delay without a compile error.
    /// </summary>
    void FadeInOutFalse()
    {
        game.model.level.FadeInAndOut.gameObject.SetActive(false);
        game.model.level.FadeInAndOut.SetBool("isAgain", false);

    }

    void DisplayBox()
    {
        game.model.hints.HintBox.SetActive(true);
        // The hint box hides itself after HintBoxDisplayTime; a second call before then restarts
        // the wait.
        CancelInvoke("HideHintBox");
        Invoke("HideHintBox", game.model.level.HintBoxDisplayTime);
    }

    void HideHintBox()
    {
        game.model.hints.HintBox.SetActive(false);
    }

    /// <summary>
    /// Called by GeneralController at level end, either at once or after its configured delay.
    /// </summary>
    public void ActivateObjectsAfterLevelComplete()
    {
        if (game.model.level.isLevelEndActivation)
        {
            if (game.model.level.LevelEndActivation[game.model.general.selected_level] != null)
            {
                game.model.level.LevelEndActivation[game.model.general.selected_level].SetActive(true);
            }
        }
    }

    public void DeactivateObjectsAfterLevelComplete()
    {
        if (game.model.level.isLevelEndDeactivation)
        {
            if (game.model.level.LevelEndDeactivation[game.model.general.selected_level] != null)
            {
                game.model.level.LevelEndDeactivation[game.model.general.selected_level].SetActive(false);
            }
        }
    }
}
