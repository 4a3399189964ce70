using UnityEngine;
using ConsoliDLL;

/// <summary>
/// Holds the level being played and the weapon in use, counts the bricks left and ends the level:
/// the next level unlocked and the complete panel on a win, a loose panel on a loss.
/// </summary>
public class GameManager : MonoBehaviour {
    public static GameManager Instance;
    /// <summary>
    /// One-based, as Spawner reads it.
    /// </summary>
    public int CurrentLevel;
    public int CurrentPlayer;
    public int bricksCounter;
    public GameObject levelCompletePanel;
    public GameObject[] loosePanels;

    void Awake () {
        Instance = this;
        GSF_SaveLoad.LoadProgress();
        CurrentLevel = SaveData.Instance.Level;
    }

    /// <summary>
    /// Called for each broken brick before bricksCount: the last brick gives 1 star when the level
    /// has no failure stored, and keeps the 0.688 or 0.3 that levelFailed stored otherwise.
    /// </summary>
    public void updateStars()
    {
        if (bricksCounter == 1 && SaveData.Instance.LevelsStars[CurrentLevel - 1] == 0f)
        {
            SaveData.Instance.LevelsStars[CurrentLevel - 1] = 1f;
        }
    }

    public void bricksCount()
    {
        bricksCounter--;
        if (bricksCounter == 0)
        {
            // LevelsStars holds 40 levels, so the last one unlocks nothing more.
            if (CurrentLevel + 1 > SaveData.Instance.Level && CurrentLevel < SaveData.Instance.LevelsStars.Length)
            {
                SaveData.Instance.Level = CurrentLevel + 1;
            }
            GSF_SaveLoad.SaveProgress();
            levelCompletePanel.SetActive(true);
        }
    }

    public void GameLoose(int panelIndex)
    {
        GSF_SaveLoad.SaveProgress();
        loosePanels[panelIndex].SetActive(true);
    }
}
