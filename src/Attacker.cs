/*
 * Kills any Enemy-tagged collider entering this trigger, after reporting its position to the
 * Manager object's GameManager.
 */
using UnityEngine;

public class Attacker : MonoBehaviour {

	GameManager manager;

	void Awake(){
		manager=GameObject.Find("Manager").GetComponent<GameManager>();
	}


	void OnTriggerEnter(Collider other){
		if(other.tag=="Enemy"){
			manager.KilledEnemy(other.transform.position);
			other.GetComponentInChildren<EnemyActivator>().Die();
		}

	}
}
