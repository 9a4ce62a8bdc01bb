using UnityEngine;

/// <summary>
/// Lets the creature attack again when the animator leaves this attack state.
/// </summary>
public class AttackOver : StateMachineBehaviour {
	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		animator.GetComponent <Player> ().canAttack = true;
	}
}
