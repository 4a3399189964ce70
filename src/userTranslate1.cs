using UnityEngine;

public class userTranslate1 : MonoBehaviour {
    public GameObject ball;
    GameObject tempBall;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // This moves by a fixed half unit per frame at full axis input, so the speed depends on
        // the frame rate.
        transform.Translate(Input.GetAxis("Horizontal") * 0.5F, 0, 0);
	}
    public void shootBall()
    {
        tempBall = Instantiate(ball, transform.position, transform.rotation, null );
        // Each shot makes a new instance, and nothing here ever destroys it.
        tempBall.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 40400);
    }
}
