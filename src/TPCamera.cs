using UnityEngine;

/// <summary>
/// Third-person camera. Player writes the angles each LateUpdate; the camera turns to them (mouseY
/// pitch, mouseX yaw) and stands behind and above the creature, looking at it.
/// </summary>
public class TPCamera : MonoBehaviour {
	public float MouseSensitivity = 2;
	public float X_MinLimit = -360, X_MaxLimit = 360;
	public float Y_MinLimit = -20, Y_MaxLimit = 60;
	public float distance = 6, height = 2;

	[HideInInspector]
	public float mouseX, mouseY = 10;

	Transform target;

	void Start () {
		target = GameObject.FindWithTag ("Player").transform;
		// Starts behind the creature's own facing.
		mouseX = target.eulerAngles.y;
	}

	void LateUpdate () {
		transform.rotation = Quaternion.Euler (mouseY, mouseX, 0);
		transform.position = target.position + Vector3.up * height - transform.forward * distance;
	}
}
