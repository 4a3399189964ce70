/*
 * 3D hit handler: on hitting a diamond-tagged object it plays a sound, shows its own first child,
 * and lowers hitPoints, hiding the object once they reach zero or below; the label is left
 * unchanged.
 */
using UnityEngine;

public class triggerPlayer1 : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
    private void OnCollisionEnter(Collision col)
    {
        if (col.collider.CompareTag("diamond"))
        {
            GetComponent<AudioSource>().Play();
            transform.GetChild(0).gameObject.SetActive(true);
            col.collider.gameObject.GetComponent<TriggerPoints>().hitPoints--;
            if(col.collider.gameObject.GetComponent<TriggerPoints>().hitPoints<=0)
            {
                col.collider.gameObject.SetActive(false);
            }
            
        }


    }
}
