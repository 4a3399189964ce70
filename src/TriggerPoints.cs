/*
 * Unity component holding a public hitPoints integer, editable in the Inspector; Start does
 * nothing.
 */
using UnityEngine;

public class TriggerPoints : MonoBehaviour {
	public int hitPoints;

	
	void Start () {

	}


}
