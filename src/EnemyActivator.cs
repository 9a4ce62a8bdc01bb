/*
 * Drives an NPC through the parent's NavMeshAgent and Animator: it idles, then walks to a random
 * Path-tagged point. While a Player-tagged collider stays in its trigger, it runs faster and calls
 * for help. Each enable picks a random look and revives it. Die stops the agent and deactivates
 * the parent three seconds later.
 */
using UnityEngine;

public class EnemyActivator : MonoBehaviour {

	Transform[] paths;
	NavMeshAgent agent;
	Animator anim;
	bool moving;
	float remaining;
	int randomPath;
	float idleTime;
	bool enemyIn;
	CapsuleCollider col;
	float waitToWalk=3;
	int bodyGroup;
	bool dead;

	public GameObject[] bodies;
	public GameObject ponnyTail;
	public GameObject[] hats;

	AudioSource sounder;
	public AudioClip[] maleHelp;
	public AudioClip[] femaleHelp;

	void Awake(){
		sounder=GetComponent<AudioSource>();
		agent=GetComponentInParent<NavMeshAgent>();
		anim=GetComponentInParent<Animator>();
		GameObject[] obj=GameObject.FindGameObjectsWithTag("Path");
		paths=new Transform[obj.Length];
		for(int i=0;i<obj.Length;i++){
			paths[i]=obj[i].transform;
		}
		col=GetComponentInParent<CapsuleCollider>();
	}

	void OnEnable(){
		SetBody();
		col.enabled=true;
		dead=false;
	}

	void SetBody(){
		foreach(GameObject go in bodies){
			go.SetActive(false);
		}
		foreach(GameObject go in hats){
			go.SetActive(false);
		}
		ponnyTail.SetActive(false);
		// Range(0,4) gives 0 to 3. Group 0 is body 0 plus a possible hat. Group 1 is body 1 or 2
		// with a ponytail or hat 3 or 4, and it plays the female help sound. Groups 2 and 3 use
		// bodies 3 to 6 plus a possible hat.
		bodyGroup=Random.Range(0,4);
		switch(bodyGroup){
			case 0:
				bodies[0].SetActive(true);
				SetHat();
			break;
			case 1:
				bodies[Random.Range(1,3)].SetActive(true);
				if(Random.value>0.5f)
					ponnyTail.SetActive(true);
				else
					hats[Random.Range(3,5)].SetActive(true);
			break;
			default:
				bodies[Random.Range(3,7)].SetActive(true);
				SetHat();
			break;
		}
	}

	void SetHat(){
		if(Random.value>0.7f)
			hats[Random.Range(0,3)].SetActive(true);
	}

	void Update(){
		if(dead)
			return;
		if(moving){
			// Arrival counts once under the random 1 to 5 remaining distance. Sending the agent to
			// the parent's own position halts it.
			if(agent.remainingDistance<remaining){
				moving=false;
				anim.SetTrigger("Idle");
				agent.SetDestination(transform.parent.position);
				enemyIn=false;
				idleTime=0;
			}
		}else{
			idleTime+=Time.deltaTime;
			if(idleTime>waitToWalk){
				SetRandomPath();
				anim.SetTrigger("Walk");
				agent.speed=Random.Range(2f,4f);
				idleTime=0;
				waitToWalk=Random.Range(3f,10f);
			}
			if(agent.remainingDistance>1)
				moving=true;
		}
	}

	void OnTriggerStay(Collider other){
		// enemyIn stops the flee from restarting every physics frame. It is cleared on arrival.
		if(!enemyIn&&!dead&&other.tag=="Player"){
			enemyIn=true;
			SetPath();
		}
	}

	void SetPath(){
		// The help call is delayed by up to one second, and Die cancels it.
		Invoke("PlayHelpSoundI",Random.value);
		agent.speed=Random.Range(4f,7f);
		anim.SetTrigger("Run");
		SetRandomPath();
	}

	void PlayHelpSoundI(){
		PlayHelpSound(bodyGroup!=1);
	}

	void SetRandomPath(){
		randomPath=Random.Range(0,paths.Length);
		agent.SetDestination(paths[randomPath].position);
		remaining=Random.Range(1f,5f);
	}

	public void Die(){
		dead=true;
		CancelInvoke("PlayHelpSoundI");
		anim.SetTrigger("Dead");
		col.enabled=false;
		agent.Stop();
		Invoke("DisableEnemy",3);
	}

	void DisableEnemy(){
		transform.parent.gameObject.SetActive(false);
	}

	bool canHelpSound=true;

	void PlayHelpSound(bool male){
		if(canHelpSound){
			canHelpSound=false;
			if(male)
				sounder.PlayOneShot(maleHelp[Random.Range(0, maleHelp.Length)]);
			else
				sounder.PlayOneShot(femaleHelp[Random.Range(0, femaleHelp.Length)]);
			Invoke("SetCanHelpSound",1);
		}
	}

	void SetCanHelpSound(){
		canHelpSound=true;
	}

}
