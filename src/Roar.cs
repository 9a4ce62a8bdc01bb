/*
 * Animator state behaviour that plays the main menu's roar sound each time its state is entered.
 */
using UnityEngine;

public class Roar : StateMachineBehaviour {
	Main main;

	void Awake () {
		main = GameObject.FindObjectOfType <Main> ();
	}

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		main.WolfRoar ();
	}
}
