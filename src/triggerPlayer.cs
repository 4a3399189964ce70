/*
 * On hitting a diamond-tagged brick, plays a sound, lowers the brick's hitPoints by one and shows
 * the new value on its label; at zero the brick is hidden, this object's first child is shown, and
 * GameManager's star and brick updates run.
 */
using UnityEngine;
using UnityEngine.UI;

public class triggerPlayer : MonoBehaviour {
    int temphitPoints;
	// Use this for initialization
	void Start () {
		
	}
	
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.CompareTag("diamond"))
        {
            
            GetComponent<AudioSource>().Play();
            temphitPoints = --col.collider.gameObject.GetComponent<TriggerPoints>().hitPoints;
            col.collider.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "" + temphitPoints;
            if (temphitPoints==0)
            {
                transform.GetChild(0).gameObject.SetActive(true);
                col.collider.gameObject.SetActive(false);
                
                GameManager.Instance.updateStars();
                GameManager.Instance.bricksCount();

            }
        }


    }
}
