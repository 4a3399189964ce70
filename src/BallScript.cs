/*
 * Holds a ball until Space is released, then launches it; touching a hell-tagged object destroys
 * the ball and takes a life through the UI manager.
 */
using UnityEngine;

public class BallScript : MonoBehaviour {
    public UIManager ui;
    public Rigidbody2D rbb;
    public float ballForce;
    private bool gameOn;
	// Use this for initialization
	void Start () {
        
        ui = GameObject.FindWithTag("ui").GetComponent<UIManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Space) && !gameOn)
        {
            gameOn = true;
            // Detaching from the parent and turning off kinematic let the equal x and y force
            // launch the ball at 45 degrees.
            transform.SetParent(null);
            rbb.isKinematic = false;
            rbb.AddForce(new Vector2(ballForce, ballForce));
        }
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "hell")
        {
            Destroy(gameObject);
            ui.DecrementLives();
        }
    }
}
