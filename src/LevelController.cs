using UnityEngine;

/// <summary>
/// Activates the chosen level, moves through its destination points in order, and runs per-level
/// hints, fades and object toggles.
/// </summary>
public class LevelController : GameElements
{

    public int currentDestination;
    bool isControlSwitch;

    private void OnEnable()
    {
    }

    void Start()
    {
        ActivateTheSelectedLevel();
        // Index 0 is the first destination; each ActivateNextDestinationPoint moves one step
        // before checking.
        currentDestination = 0;
    }

    void Update()
    {
    }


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


    public void SetTheActiveLevelStartingPosition()
    {
        game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<Transform>().
            position = game.view.level.level_no[game.model.general.selected_level].starting_point.GetComponent<Transform>().position;

        game.model.general.player_vehicles[game.model.general.selected_vehicle].GetComponent<Transform>().
            rotation = game.view.level.level_no[game.model.general.selected_level].starting_point.GetComponent<Transform>().rotation;
    }


    public void ActivateNextDestinationPoint()
    {
        currentDestination += 1;
        // Going past the last destination completes the level, so a level with a single point
        // completes on its first call.
        if (currentDestination >= game.view.level.level_no[game.model.general.selected_level].destination_point.Length)
        {
            game.controller.general.LevelComplete();
        }
        else
        {
            game.view.level.level_no[game.model.general.selected_level].destination_point[currentDestination].
                    SetActive(true);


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

    void FirstDestination()
    {
        if (game.model.level.isFadeOutEffect)
        {
            game.model.level.FadeInAndOut.gameObject.SetActive(true);
            game.model.level.FadeInAndOut.enabled = true;
            // FadeInOutFalse turns the fade off later, after FadeInOutTime.
            game.model.level.FadeInAndOut.SetBool("isAgain", true);
        }
        PerformChangesBackStage();
    }

    void SecondDestination()
    {
        if (game.model.level.isFadeOutEffect)
        {
            game.model.level.FadeInAndOut.gameObject.SetActive(true);
            game.model.level.FadeInAndOut.enabled = true;
            game.model.level.FadeInAndOut.SetBool("isAgain", true);
        }
        PerformChangesBackStage1();
    }

    void PerformChangesBackStage()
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
            Invoke("ActivationDeactivation", game.model.level.ActivationDeactivationDelayTime);
        }
        else
        {
            ActivationDeactivation();
        }
    }

    void PerformChangesBackStage1()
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
            CancelInvoke("FadeInOutFalse");
            Invoke("FadeInOutFalse", game.model.level.FadeInOutTime);
        }

        if (game.model.level.isActivationDeactivationDelay)
        {
            Invoke("ActivationDeactivation1", game.model.level.ActivationDeactivationDelayTime);
        }
        else
        {
            ActivationDeactivation1();
        }
    }

    void ActivationDeactivation()
    {
        if (game.model.level.is1stDestinationActivation)
        {
            // The per-level arrays are indexed by level and may hold null for levels with nothing
            // to toggle. A short array still throws an index error.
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

    void ActivationDeactivation1()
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
        CancelInvoke("WaitForHintShow");
        Invoke("WaitForHintShow", game.model.level.HintBoxDisplayTime);
    }

    void WaitForHintShow()
    {
        game.model.hints.HintBox.SetActive(false);
    }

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
