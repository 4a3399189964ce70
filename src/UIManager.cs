using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the lives of the paddle-and-ball mode. Sits on the object tagged "ui", where BallScript
/// finds it.
/// </summary>
public class UIManager : MonoBehaviour {
    public int lives = 3;
    public Text livesText;
    public GameObject ball;
    /// <summary>
    /// A child of the paddle, where a new ball waits.
    /// </summary>
    public Transform ballPoint;

    /// <summary>
    /// A launched ball is never reset, so while lives remain a new one is placed on the paddle,
    /// where BallScript waits for Space.
    /// </summary>
    public void DecrementLives()
    {
        lives--;
        livesText.text = "" + lives;
        if (lives > 0)
        {
            Instantiate(ball, ballPoint.position, ballPoint.rotation, ballPoint.parent);
        }
        else
        {
            GameManager.Instance.GameLoose(0);
        }
    }
}
