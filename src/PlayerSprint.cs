/*
 * Sprints while the pointer rests on the UI element this is attached to. It sets the Player's
 * sprinting flag on enter and clears it on exit, and Player adds 0.5 to speed while the flag is
 * set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerSprint : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	Player playerScript;

	void Awake () {
		playerScript = GameObject.FindWithTag ("Player").GetComponent <Player> ();
	}

	public void OnPointerEnter (PointerEventData data) {
		playerScript.sprinting = true;
	}

	public void OnPointerExit (PointerEventData data) {
		playerScript.sprinting = false;
	}
}
