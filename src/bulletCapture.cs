/*
 * Deactivates each Player-tagged object entering its trigger and tells the platform's
 * userTranslate that one more bullet has returned.
 */
using UnityEngine;

public class bulletCapture : MonoBehaviour {
    public GameObject platform;
    public int tempInc=0;
	// Use this for initialization
	void Start () {
		
	}
	
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Player"))
        {
            col.gameObject.SetActive(false);
            
            platform.GetComponent<userTranslate>().updatetempInc();
        }
    }
}
