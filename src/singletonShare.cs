/*
 * Runs a level's economy and HUD: it spawns the player's units for coins, spawns enemies by
 * level-weighted chance, and updates the coin, team-count, health and rank displays. Start sets
 * the static share1 to this instance, so other scripts must not use it before Start runs. Coin
 * changes go through setCoins, which writes the balance to SaveData and refreshes the spawn
 * buttons, enabling each one only when its unit is affordable. If the enemy reaches the base
 * before any unit is spawned, the level is lost after five seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using ConsoliDLL;

public class singletonShare : MonoBehaviour {

    public static singletonShare share1;
    public bool hasSpawned;
    public GameObject friendlybase, timer, timerAudio;
    public GameObject[] units;
    public Transform spawnPoint;

    public int unitCount, tempUnitCount;

    public int[] UnitCosts;

    public int tempUnitIndex;

    public AudioSource spawnAudio, enemyLootAudio; 

    public Transform[] enemySpawnPoints;
    public int enemyCount;

    public GameObject[] enemyArray;
    public int[] enemyArrayIndexes;
    public float[] enemyUnitProbability;

    public Text userCountText, coinText, levelCoinsText;
    public int coinAmount, tempCoinsCollected;
    public Text teamHealthPerc;

    public Button[] unitButtons;
    public Text rankDisplay;
    int tempRank;
    public int totalLevels=50;

    private singletonShare() {
    }

    // Use this for initialization
    void Start () {

        share1 = this;
        // UnitCosts[i] is the price of units[i] and also gates unitButtons[i], so the three arrays
        // share indexes.
        UnitCosts = new int[] { 50, 150, 100, 250, 250, 350, 350,200,400 };
        enemyUnitProbability = new float[9];
        // The float cast prevents integer division; without it, any level below totalLevels
        // would give a percentage of 0.
        probabilityArrayGenerator((float)GameManager.Instance.CurrentLevel / totalLevels);
        // Example: level 10 of 50 gives 0.2; with 9 enemy prefabs the first two weights become 0.2
        // and 0.4 and the rest stay 0, so only the first two types spawn, the second twice as
        // often.
        startEnemySpawn(enemyUnitProbability, enemyCount);
        tempCoinsCollected = 0;
        tempRank = 0;
        // The balance comes from the save; 250 or less is raised to 500, so every level starts with
        // enough coins for at least a few units.
        coinAmount = SaveData.Instance.Coins;
        if (coinAmount<= 250)
        {
            coinAmount = 500;
        }
        
        setCoins(0, false);
        setSpawnButtonInteraction();
        

    }

    public void spawnUnit(int unitIndex)
    {
     if(coinAmount>= UnitCosts[unitIndex])
        {
            // Caps spawns at 25 per scene; at the cap the coins are kept and only the buttons
            // refresh.
            if (tempUnitCount < 25)
            {
                spawnAudio.Play();
                hasSpawned = true;
                // The first spawn sets hasSpawned, which stops enemyAttackBase from ending the
                // level, and hides the timer.
                timer.SetActive(false);
                timerAudio.SetActive(false);
                unitCount++;
                tempUnitCount++;
                Instantiate(units[unitIndex], spawnPoint.position, spawnPoint.rotation);
                setCoins(-UnitCosts[unitIndex], false);
            }
            
        }
        setSpawnButtonInteraction();
    }
    public void setSpawnButtonInteraction()
    {
        // Walks unitButtons by index against UnitCosts, so there must be no more buttons than
        // costs.
        for (int i= 0; i<unitButtons.Length;i++)
        {
            if(UnitCosts[i]> coinAmount)
            {
                unitButtons[i].interactable=false;
            }
            else if( UnitCosts[i] <= coinAmount)
            {
                unitButtons[i].interactable=true;
            }
        }
        
    }
    public void setCoins(int amount, bool onLevel)
    {
        // Only coins earned in the level count toward tempCoinsCollected, which feeds rankCal;
        // spending passes onLevel as false.
        if (onLevel)
        {
            tempCoinsCollected = tempCoinsCollected + amount;
            
        }
        coinAmount = coinAmount + amount;
        SaveData.Instance.Coins = coinAmount;
        levelCoinsText.text = "" + tempCoinsCollected;
        coinText.text = "" + coinAmount;
        setSpawnButtonInteraction();

    }
    public void rankCal(int teamCount)
    {
        // Rank is ceil(level * coins collected / teamCount), with a float cast so the ratio keeps
        // its fraction; level 4, 30 coins and a team of 8 give ceil(15.0) = 15. Progress is saved
        // only for a positive rank.
        tempRank = Mathf.CeilToInt(GameManager.Instance.CurrentLevel * (tempCoinsCollected /(float)teamCount));
        rankDisplay.text = "" + tempRank;
        if(tempRank >0)
        {
            GSF_SaveLoad.SaveProgress();
        }
    }
    public void coinCal()
    {
        GSF_SaveLoad.SaveProgress();
    }
    public void setTeamHealth(float health)
    {
        health = Mathf.Clamp(health, 0F,1F);
        // Health is clamped to 0 to 1 and truncated to a whole percent: 0.25 shows 25 % in red,
        // 0.5 shows 50 % plain.
        if (health <= 0.25f) {
            teamHealthPerc.text = " <color=#ff0000ff>" + (int)(health * 100) + " % </color>";
        } else if (health > 0.25f) {
            teamHealthPerc.text = "" + (int)(health * 100) + " %";
        }
        
        // Full health fires the pop trigger; anything lower fires popexit.
        if (health == 1)
        {
            teamHealthPerc.GetComponent<Animator>().SetTrigger("pop");
        }else if (health < 1)
        {
            teamHealthPerc.GetComponent<Animator>().SetTrigger("popexit");
        }
    }
    public void setTeamCounts(int teamA, int teamB)
    {
        userCountText.text = "" + teamA + " : " + teamB;
    }

    public void enemyAttackBase()
    {
        if (!hasSpawned)
        {
            for (int i = 0; i < unitButtons.Length; i++)
            {
                unitButtons[i].interactable = false;
            }
            teamHealthPerc.gameObject.SetActive(false);
            // The buttons are disabled and the health text hidden at once; the loss call follows
            // five seconds later through Invoke by method name.
            Invoke("baseAttack", 5f);
        }
    }

    void baseAttack()
    {
        GameManager.Instance.GameLoose(0);
    }

    void probabilityArrayGenerator(float levelPercentage) // level% to Float 
    {
        int unitCountToSpawn = Mathf.CeilToInt(enemyArray.Length * levelPercentage);
        for (int i = 0; i < unitCountToSpawn; i++) // scaling up the units
        {
            enemyUnitProbability[i] = ((i + 1) * levelPercentage); // based on the number of units, we chose the probability distribution
        }

    }

    void startEnemySpawn(float[] probab, int enemyCount)
    {
        float sumOfProbab = 0;

        foreach (float E in probab) // simple loop to find the sum
        {
            sumOfProbab = sumOfProbab + E;
        }

        float randomValue = 0f;
        int enemyIndex = 0;

        for (int i = 0; i < enemyCount; i++)
        {
            randomValue = Random.value * sumOfProbab; // randomly take a value from the distribution

            for (int j = 0; j < probab.Length; j++)
            {
                if (randomValue < probab[j])
                {
                    enemyIndex = j; // index of the arrayToSpawn according to probabilityArray
                    break;
                }
                else
                {
                    randomValue -= probab[j];
                }
            }

            // Enemy i appears at enemySpawnPoints[i], so there must be at least enemyCount spawn
            // points.
            Instantiate(enemyArray[enemyIndex], enemySpawnPoints[i].position, enemySpawnPoints[i].rotation);
        }
    }
}
