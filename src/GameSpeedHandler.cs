using UnityEngine;
using I2.Loc;

/// <summary>
/// Moves through the ordered speed levels as rows are reached and applies each level's time scale,
/// music pitch and low-pass cutoff.
/// </summary>
public class GameSpeedHandler : MonoBehaviour
{
    private const float DEFAULT_TIME_SCALE = 1f;

    private int speedLevelIndex;
    private int currentSpeedLevel;
    private int modulesPlaced;

    private GameObject spawnedSpeedUpGoal;
    
    public void ResetGameSpeed()
    {
        speedLevelIndex = 0;
        currentSpeedLevel = 0;
        modulesPlaced = 0;

        // Time.timeScale is global, so this restores normal speed for every scaled system.
        Time.timeScale = DEFAULT_TIME_SCALE;
        SoundManager.Instance.musicSource.pitch = 1;
    }

    public bool CheckRow(int row)
    {
        bool gameSpeedIncreased = false;

        //If there are more levels to process
        if(modulesPlaced != GameManager.Instance.gameSettingsDefault.difficulty.gameSpeedLevels.Length)
        {
            //Go through all speed levels and see if current row fits spawn requirement
            for (int i = speedLevelIndex; i < GameManager.Instance.gameSettingsDefault.difficulty.gameSpeedLevels.Length; i++)
            {
                //If this level is spawnable (and all preceding was spawnable, then the forloop bound idx wont trigger)
                if (row >= GameManager.Instance.gameSettingsDefault.difficulty.gameSpeedLevels[i].spawnAtRow)
                {
                    // This can advance several levels in one call when a row skips past their
                    // thresholds.
                    gameSpeedIncreased = true;
                    speedLevelIndex++;
                }
                else
                {
                    //Going from lowest level to highest, if the lowest level is not spawnable the following levels cannot be either
                    break;
                }
            }

            if (gameSpeedIncreased)
            {
                // Counts at most one per call, even if several levels were passed. This is why
                // modulesPlaced can trail speedLevelIndex.
                modulesPlaced++;
            }
        }       

        return gameSpeedIncreased;
    }

    /// <summary>
    /// Applies levels one at a time through currentSpeedLevel, separately from CheckRow's index.
    /// Calling it more times than there are levels is out of range.
    /// </summary>
    public void IncreaseGameSpeed() {
        //Visual FX
        GuiManager.Instance.sideLabel.Show(ScriptLocalization.Get("Ingame/Speed up"), true);

        //Sound FX
        SoundManager.Instance.PlaySoundOneShot(SoundManager.Instance.soundBank.speedUpEffect);

        //Apply TimeScale factor
        Time.timeScale = GameManager.Instance.gameSettingsDefault.difficulty.gameSpeedLevels[currentSpeedLevel].timeScale;
        SoundManager.Instance.musicSource.pitch = GameManager.Instance.gameSettingsDefault.difficulty.gameSpeedLevels[currentSpeedLevel].timeScale;

        //Apply LowFilter values
        SoundManager.Instance.lowPassFilter.cutoffFrequency = GameManager.Instance.gameSettingsDefault.difficulty.gameSpeedLevels[currentSpeedLevel].lowPassFilterValue;     

        currentSpeedLevel++;
    }
}
