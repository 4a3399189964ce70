/*
 * Reacts to a diamond-tagged collider entering this trigger by updating the current level's
 * LevelsStars entry, then calling GameLoose(0).
 */
using UnityEngine;

public class levelFailed : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("diamond"))
        {
			// The entry at CurrentLevel - 1 goes from 0 to 0.688 and from 0.688 to 0.3; any other
			// value stays unchanged.
			if(SaveData.Instance.LevelsStars[GameManager.Instance.CurrentLevel - 1] == 0f){  
				SaveData.Instance.LevelsStars[GameManager.Instance.CurrentLevel - 1] = 0.688f;
			}
			else if(SaveData.Instance.LevelsStars[GameManager.Instance.CurrentLevel - 1] == 0.688f)
			{
				SaveData.Instance.LevelsStars[GameManager.Instance.CurrentLevel - 1] = 0.3f;
			}
            GameManager.Instance.GameLoose(0);
        }
    }
}
