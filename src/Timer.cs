using UnityEngine;

/// <summary>
/// Counts the time spent in the level while it is played, gives its medals, and calls TimesUp at
/// the level's limit.
/// </summary>
public class Timer : GameElements
{
    public float[] levelTimes;
    public float TimeConsumeInLevel;
    public int currentMedals = 3;
    public bool isComplete;

    void Update()
    {
        if (isComplete || game.model.general.isLevelComplete || game.model.general.isGameOver)
        {
            return;
        }

        TimeConsumeInLevel += Time.deltaTime;
        float limit = levelTimes[game.model.general.selected_level];
        if (TimeConsumeInLevel < limit / 3)
        {
            currentMedals = 3;
        }
        else if (TimeConsumeInLevel < limit * 2 / 3)
        {
            currentMedals = 2;
        }
        else
        {
            currentMedals = 1;
        }

        if (TimeConsumeInLevel >= limit)
        {
            isComplete = true;
            game.controller.general.TimesUp();
        }
    }

    public void StartAgain()
    {
        isComplete = false;
        TimeConsumeInLevel = 0;
    }
}
