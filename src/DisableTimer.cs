/*
 * Deactivates its own GameObject disableTime seconds after each time it is enabled.
 */
using UnityEngine;

public class DisableTimer : MonoBehaviour {

	public float disableTime=1;

	void OnEnable(){
		Invoke("DisableObject", disableTime);
	}

	void DisableObject(){
		gameObject.SetActive(false);
	}
}
