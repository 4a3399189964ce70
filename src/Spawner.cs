/*
 * Builds one level's brick wall when the scene starts. Start picks a grid size from the current
 * level, walks the grid row by row, and asks checkForNode whether each cell gets a brick; each
 * brick is a clone of ObjectToSpawn with a random hit count. checkForNode shares row, col and
 * xOffset with Start: it reads the grid size for its shape tests and writes xOffset on misses,
 * which sets how far the next odd row is shifted. The final brick count is handed to
 * GameManager.bricksCounter.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spawner : MonoBehaviour {
   public GameObject ObjectToSpawn;
   public Transform spawnStartPoint;
      /// <summary>
      /// Cursor for the next cell's position; it starts at spawnStartPoint, moves right once per
      /// cell and down once per row.
      /// </summary>
      Vector3 tempPos;
   /// <summary>
   /// Set in Start with integer Random.Range, whose upper bound is exclusive: excludeRowmin is 0 to
   /// 2, excludeRowmax 8 or 9, excludeColmin 3 or 4, excludeColmax always 6.
   /// </summary>
   int excludeRowmin;
   int excludeColmin;
   int excludeRowmax;
    int excludeColmax;
   public int totalLevels=50;

   /// <summary>
   /// Grid size chosen in Start; checkForNode reads these for its centre, quarter and triangle
   /// patterns, so they must be set before the build loop runs.
   /// </summary>
   int row;
   int col;
   /// <summary>
   /// Starts at its Inspector value and is increased once per brick placed; the total goes to
   /// GameManager.bricksCounter.
   /// </summary>
   public int tempBricksCount;
   int temphitPoints;
   /// <summary>
   /// Weights written by probabilityArrayGenerator and read by startEnemySpawn; index i weights
   /// enemy type i.
   /// </summary>
   public float[] enemyUnitProbability;
   public GameObject[] enemyArray;
   /// <summary>
   /// Horizontal shift for odd rows. Start sets 5 only for levels 1 to 4; otherwise it holds
   /// whatever checkForNode last wrote on a miss (5 or 0), and 0 before any miss.
   /// </summary>
   float xOffset;
   /// <summary>
   /// Last answer of checkForNode; every branch writes it before returning.
   /// </summary>
   bool instantiateNode;
   void OnAwake(){

   }
   
   // Use this for initialization
   void Start () {
       Debug.Log("Level no: "+GameManager.Instance.CurrentLevel);
       // The cursor begins at the spawn point; its z is forced to 0 for every cell below.
       tempPos = spawnStartPoint.position;
       excludeRowmin = Random.Range(0, 3);
       excludeRowmax = Random.Range(8, 10);
       excludeColmin = Random.Range(3, 5);
       excludeColmax = Random.Range(6, 7);

    // CurrentLevel - 1 makes case k mean level k+1: levels 1 to 4 get 8 rows by 12 columns, 5 to
    // 11 get 3 by 8, 12 to 18 get 4 by 8, and every other level, including 0 or below, gets 6 by
    // 11.
    switch (GameManager.Instance.CurrentLevel -1) {
            case 0:           
            case 1:
            case 2:
            case 3:
                row = 8;
                col = 12;
                // Only this group sets xOffset here; the other groups rely on checkForNode's
                // misses to set it.
                xOffset = 5f;
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
                row = 3;
                col = 8;              
                break;
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
            case 16:
            case 17:
                row = 4;
                col = 8;              
                break;
            
            default:
                row = 6;
                col = 11;                 
                break;
        }

     // Rows go top to bottom and columns left to right; the cursor moves on every cell, so empty
     // cells leave gaps instead of closing up.
     for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                
           
                tempPos.z = 0;
                // checkForNode may change xOffset on a miss, which takes effect when this row
                // ends.
                if (checkForNode(i, j))
                {
                    

                    // Integer Random.Range excludes its upper bound, so each brick needs 1 to 20
                    // hits.
                    temphitPoints = Random.Range(1, 21);
                    // Cloned as a child of this spawner at the cursor position with no rotation.
                    GameObject tempBrick = Instantiate(ObjectToSpawn, tempPos, Quaternion.identity, transform);
                    // The label is the first child of the brick's first child; it and
                    // TriggerPoints.hitPoints start equal, and triggerPlayer keeps them in step on
                    // each hit.
                    tempBrick.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + temphitPoints;
                    tempBrick.GetComponent<TriggerPoints>().hitPoints = temphitPoints;
                    // The clone is activated explicitly, so an inactive template still yields
                    // visible bricks.
                    tempBrick.SetActive(true);
                    tempBricksCount++;
                    
                }
                // The step is the spawn point's x scale plus 4; with a scale of 10, cells are 14
                // apart and a 12-column row spans 154 from its first cell.
                tempPos.x += spawnStartPoint.localScale.x + 4;
            }
            tempPos.y -= spawnStartPoint.localScale.y + 2; //reducing height Y to create next row
                                                       
            // After an even row the next (odd) row starts xOffset to the right, after an odd row
            // it starts back at the spawn point; with xOffset 5, rows 1, 3 and 5 sit 5 units right
            // of rows 0, 2 and 4, giving a staggered wall.
            if (i % 2 == 0 )
            {

                tempPos.x = spawnStartPoint.position.x + xOffset;
            }
            else
            {
               

                tempPos.x = spawnStartPoint.position.x;
            }
            tempPos.z = 0; //reset Z value for all loops
    
    }
    // Handed over once every row is built; a level whose pattern places nothing reports the
    // starting count.
    GameManager.Instance.bricksCounter=tempBricksCount;
} 

          /// <summary>
          /// Decides whether cell (i, j) gets a brick, using one pattern per level. On a miss it
          /// also sets xOffset, and this side effect changes the layout the caller builds.
          /// </summary>
          bool checkForNode(int i, int j)
        {
               // Levels above 41 take the default, the noise pattern of levels 31 to 41.
               switch (GameManager.Instance.CurrentLevel - 1) 
               {
                         // Level 1 (8 by 12): even columns only, 6 per row, 48 bricks in vertical
                         // stripes.
                         case 0:
                            if (j % 2 == 0)
                                {
                                
                                    instantiateNode = true;
                                    return instantiateNode;    //case 0
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                           
                        // Level 2: even rows only, rows 0, 2, 4 and 6 full, 48 bricks in
                        // horizontal stripes.
                        case 1:
                            if (i % 2 == 0)
                                {
                                   
                                    instantiateNode = true;
                                    return instantiateNode; //case 1
                                }
                            
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        // Level 3: both indices even, a sparse grid of 4 rows by 6 columns, 24
                        // bricks.
                        case 2:
                            if (j % 2 == 0 && i % 2 == 0)
                                {
                                    
                                    instantiateNode = true;
                                    return instantiateNode;  //case 2
                                }
                            
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        // Level 4: either index even; only the 24 cells with an odd row and an odd
                        // column stay empty, so 72 bricks.
                        case 3:
                            if (j % 2 == 0 || i % 2 == 0)
                                {
                                    
                                    instantiateNode = true;
                                    return instantiateNode;  //case 3
                                }
                            
                            instantiateNode = false;
                            xOffset = 5f;
                            // This sets again the 8 by 12 grid that Start gave case 3.
                            row = 8;
                            col = 12;
                            break;


                        // Level 5 uses level 4's rule on the 3 by 8 grid: 24 cells minus row 1's
                        // odd columns 1, 3, 5 and 7, giving 20 bricks.
                        case 4:
                            if (j % 2 == 0 || i % 2 == 0)
                                {
                                    
                                    instantiateNode = true;
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;



                        // Level 6: Perlin noise sampled at (level * j / 70, i * level / 70), kept
                        // where it is at least 0.5. The inputs depend only on level and cell, so a
                        // level always builds the same layout; for cell (2, 7) at level 6 the
                        // sample point is (0.6, about 0.171). Higher levels stretch the sample
                        // points, so the pattern changes faster across the grid.
                        case 5:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                        // Level 7: even columns or odd rows; on 3 by 8 that fills row 1 and
                        // columns 0, 2, 4 and 6 of rows 0 and 2, 16 bricks.
                        case 6:
                            if (j % 2 == 0 || i % 2 == 1 )
                                {
                                
                                    instantiateNode = true;
                                    return instantiateNode;
                                }
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                          // Level 8: the same cells as level 7, but a miss sets xOffset to 0, so
                          // the rows are not staggered.
                          case 7:
                            if (j % 2 == 0 || i % 2 == 1)
                                {
                                
                                    instantiateNode = true;
                                    return instantiateNode;
                                }
                            instantiateNode = false;
                            xOffset =0f;
                            break;

                            // Level 9: main diagonal or even columns; on 3 by 8 that is 12
                            // even-column cells plus (1, 1), 13 bricks.
                            case 8:
                            if (i == j || j % 2 == 0 )
                                {
                                
                                    instantiateNode = true;
                                    return instantiateNode;
                                }
                            
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                         // Level 10: main diagonal or even rows; rows 0 and 2 full plus (1, 1), 17
                         // bricks.
                         case 9:
                            if (i == j || i % 2 == 0)
                                {
                                
                                    instantiateNode = true;
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                        // Level 11: the same noise rule as level 6.
                        case 10:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                         // Level 12 (4 by 8): the diagonal only, cells (0, 0) to (3, 3), 4 bricks.
                         case 11:
                            if (i == j)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                           
                            break;

                          // Level 13: the integer index is compared with half the size as a
                          // double, so a match needs an even size; on 4 by 8 that is column 4 and
                          // row 2, a cross of 11 bricks.
                          case 12:
                            if (j == (col * 0.5) || i == (row * 0.5))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                          // Level 14: right half or lower half; on 4 by 8 only the top-left 2 by 4
                          // block is empty, 24 bricks.
                          case 13:
                            if (j >= (col * 0.5) || i >= (row * 0.5))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                         
                            instantiateNode = false;
                            xOffset = 5f;
                            break;
                             
                        // Level 15: j at least col / 4 and i at least row / 4; on 4 by 8 that
                        // means rows 1 to 3 and columns 2 to 7, 18 bricks.
                        case 14:
                            if (j >= (col * 0.25) && i >= (row * 0.25))
                                {
                                    instantiateNode = true;
                               
                                    return instantiateNode;
                                }
                       
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        // Level 16: the noise rule.
                        case 15:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                        // Level 17: j > i and j < col - i cut a downward-pointing triangle; on 4
                        // by 8 the rows hold 7, 5, 3 and 1 bricks, 16 in all, unstaggered because
                        // a miss sets xOffset 0.
                        case 16:
                            if (j > i && j < (col - i))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                         
                            instantiateNode = false;
                            xOffset = 0f;
                            break;

                        // Level 18: level 17's triangle, kept only in odd columns or even rows: 7,
                        // 2, 3 and 0 bricks per row on 4 by 8, 12 in all.
                        case 17:
                            
                            if (j % 2 == 1 || i % 2 == 0)
                                {
                                 
                                    if (j > i && j < (col - i))
                                {
                                    instantiateNode = true;
                                    
                                    return instantiateNode;
                                }
                            
                                    
                                }
                            
                            instantiateNode = false;
                            xOffset = 0f;
                            break;

                        // Level 19 falls to Start's default 6 by 11 grid; the quarter limits 2.75
                        // and 1.5 mean j from 3 and i from 2. Even rows 2 and 4 keep all 8 such
                        // columns, odd rows 3 and 5 keep columns 3, 5, 7 and 9, giving 24 bricks.
                        case 18:
                            
                            if (j % 2 == 1 || i % 2 == 0)
                                {
                                 
                                   if (j >= (col * 0.25) && i >= (row * 0.25))
                            {
                                instantiateNode = true;
                                
                                return instantiateNode;
                            }
                       
                                
                                    
                                }
                            
                            instantiateNode = false;
                            xOffset = 0f;
                            break;

                        // Level 20 repeats level 19's rule and count.
                        case 19:
                            
                            if (j % 2 == 1 || i % 2 == 0)
                                {
                                 
                                   if (j >= (col * 0.25) && i >= (row * 0.25))
                            {
                                instantiateNode = true;
                                
                                return instantiateNode;
                            }
                       
                                
                                    
                                }
                            
                            instantiateNode = false;
                            xOffset = 0f;
                            break;

                        // Level 21: the noise rule.
                        case 20:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        // Level 22 (6 by 11): odd columns inside the triangle; the rows hold 5, 4,
                        // 3, 2, 1 and 0 bricks, 15 in all.
                        case 21:
                            if (j % 2 == 1 && j > i && j < (col - i))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;
                        // Level 23: the same cells as level 22, unstaggered because a miss sets
                        // xOffset 0.
                        case 22:
                            if (j % 2 == 1 && j > i && j < (col - i))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 0f;
                            break;

                        // Level 24: even rows of the triangle; row 0 has columns 1 to 10, row 2
                        // columns 3 to 8, row 4 columns 5 and 6, 18 bricks.
                        case 23:
                            if (i % 2 == 0 && j > i && j < (col - i))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                            

                        // Level 25: the triangle test with i and j swapped, still bounded by col,
                        // keeps cells left of the diagonal in even rows: 2 in row 2 and 4 in row
                        // 4, 6 bricks.
                        case 24:
                            if (i % 2 == 0 && i > j && i < (col - j))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        // Level 26: the noise rule.
                        case 25:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                        // Level 27: even columns with i > j and i < row - j; column 0 gets rows 1
                        // to 5 and column 2 gets row 3, 6 bricks.
                        case 26:
                            if (j % 2 == 0 && i > j && i < (row - j))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;
                        // Level 28: i < row - i holds only for rows 0 to 2 on a 6-row grid; with
                        // even j > i those rows hold 5, 5 and 4 bricks, 14 in all.
                        case 27:
                            if (j % 2 == 0 && j > i && i < (row - i))
                                {
                                    instantiateNode = true;
                               
                                    return instantiateNode;
                                }
                         
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        

                        // Level 29: every even column (36 cells) plus odd columns in a triangle
                        // bounded by row rather than col: columns 1, 3 and 5 in row 0 and column 3
                        // in rows 1 and 2, 41 bricks.
                        case 28:
                            if (j % 2 == 0 || (j > i && j < (row - i)))
                                {
                                    instantiateNode = true;
                               
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                        // Level 30: rows 0, 2 and 4 full (33 cells) plus columns 2 to 4 of row 1,
                        // 36 bricks.
                        case 29:
                            if (i % 2 == 0 || (j > i && j < (row - i)))
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                         
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        // From level 31 on, every case uses the noise rule; only the level inside
                        // the sample points differs.
                        case 30:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                         
                            instantiateNode = false;
                            xOffset = 5f;
                            break;


                        case 31:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 32:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 33:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                         
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 34:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;
                        
                        case 35:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                           
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 36:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 37:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 38:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 39:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                        case 40:
                        // Levels below 1 also reach this branch, since CurrentLevel - 1 is then
                        // negative.
                        default:
                            if (Mathf.PerlinNoise(GameManager.Instance.CurrentLevel * (j / 70f), i * (GameManager.Instance.CurrentLevel / 70f)) >= 0.5f)
                                {
                                    instantiateNode = true;
                                
                                    return instantiateNode;
                                }
                          
                            instantiateNode = false;
                            xOffset = 5f;
                            break;

                    }
                    // Reached only after a miss, so this returns false.
                    return instantiateNode;
               
        }





        /// <summary>
        /// Gives the first ceil(enemyArray.Length * levelPercentage) entries the rising weights (i
        /// + 1) * levelPercentage and leaves the rest untouched; with 9 enemy types and 0.2 that is
        /// ceil(1.8) = 2 entries, 0.2 and 0.4. enemyUnitProbability must be at least that long.
        /// </summary>
        void probabilityArrayGenerator(float levelPercentage)
        {
            int unitCountToSpawn = Mathf.CeilToInt(enemyArray.Length * levelPercentage);
            for (int i = 0; i < unitCountToSpawn; i++)
            {
                enemyUnitProbability[i] = ((i + 1) * levelPercentage);
            }
        }

        /// <summary>
        /// Weighted random pick repeated enemyCount times: a draw in [0, sum of weights] is walked
        /// through the entries, subtracting each weight it passes, and the entry it falls inside is
        /// chosen. With weights 0.2 and 0.4 and the rest 0, a draw of 0.5 passes entry 0, leaves
        /// 0.3 &lt; 0.4 and picks entry 1; zero weights are never chosen.
        /// </summary>
        void startEnemySpawn(float[] probab, int enemyCount)
        {
            float sumOfProbab = 0;

            foreach (float E in probab)
            {
                sumOfProbab = sumOfProbab + E;
            }

            float randomValue = 0f;
            int enemyIndex = 0;

            for (int i = 0; i < enemyCount; i++)
            {
                randomValue = Random.value * sumOfProbab;

                for (int j = 0; j < probab.Length; j++)
                {
                    // If the draw equals the sum (Random.value can return 1), no entry matches and
                    // enemyIndex keeps its previous value.
                    if (randomValue < probab[j])
                    {
                        enemyIndex = j;
                        break;
                    }
                    else
                    {
                        randomValue -= probab[j];
                    }
                }
            }
        }
}
