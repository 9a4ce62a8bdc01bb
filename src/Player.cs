/*
 * Controls the player character. It turns stick or keyboard input into camera-relative movement
 * through a CharacterController and feeds look input into the third-person camera. It also plays
 * attacks and footsteps and reports coin pickups to GameManager. GameManager calls GameFinished
 * here, which stops movement and disables this component.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	#region VARIABLES
	[Header ("STATS")]
	[Range (3,10)] public float moveSpeed;	
	float speed;
	#endregion

	#region START
	GameManager manager;
	Animator anim;
	CharacterController controller;
	
	AudioSource sounder;
	
	void Start () {
		manager = GameObject.Find ("Manager").GetComponent <GameManager> ();
		sounder = GetComponent <AudioSource> ();
		controller = GetComponent <CharacterController> ();
		anim = GetComponent <Animator> ();
		tpCamera = Camera.main.GetComponent <TPCamera> ();		
	}
	#endregion

	#region UPDATE
	/// <summary>
	/// Runs after Update, so the camera angles use this frame's look input. Each axis is wrapped
	/// into ±360 and clamped to the camera's limits.
	/// </summary>
	void LateUpdate () {
		tpCamera.mouseX += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Mouse X") * tpCamera.MouseSensitivity;
		tpCamera.mouseY -= UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Mouse Y") * tpCamera.MouseSensitivity;

		tpCamera.mouseY = ClampAngle (tpCamera.mouseY, tpCamera.Y_MinLimit, tpCamera.Y_MaxLimit);
		tpCamera.mouseX = ClampAngle (tpCamera.mouseX, tpCamera.X_MinLimit, tpCamera.X_MaxLimit);			
	}
	
	void Update () {
		ControllerInput();
		ControlLocomotion();
	}

	void ControllerInput() {
		// Normalizing makes every nonzero input length 1, so a partial stick tilt moves at the
		// full rate.
		input = new Vector2 (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Horizontal"), UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis ("Vertical"));
		input.Normalize ();
	}
	
	void OnTriggerEnter (Collider other) {
		// Each coin is hidden at once so its trigger fires only once, then GameManager counts it.
		if (other.tag == "Collect") {
			other.gameObject.SetActive (false);
			manager.CollectCoin ();
		}
	}

	/// <summary>
	/// speed is the sum of the absolute input components, clamped to 1. A diagonal of (0.707,
	/// 0.707) gives 1.414, which clamps to 1. Sprinting adds 0.5 after the clamp, giving 1.5.
	/// </summary>
	void ControlLocomotion() {
		speed = Mathf.Abs (input.x) + Mathf.Abs (input.y);
		speed = Mathf.Clamp (speed, 0, 1); 
		
		if (input != Vector2.zero) {
			if (sprinting)
				speed += 0.5f;

			_rotation = Quaternion.LookRotation (targetDirection, Vector3.up);  
			_rotation = Quaternion.LookRotation (targetDirection.normalized);   
			// The body turns toward the camera-relative direction at rotationSpeed per second but
			// moves along its current forward, so it curves into a new heading.
			transform.rotation = Quaternion.Slerp (transform.rotation, _rotation, rotationSpeed * Time.deltaTime);
			
			controller.Move (transform.forward * (speed * moveSpeed * Time.deltaTime));
		}
		
		// While airborne, the controller is pushed down one unit per frame, not scaled by
		// deltaTime.
		if (!controller.isGrounded) {
			controller.Move (Vector3.down);
		}

		anim.SetFloat ("Speed", speed);		
	}

	public void Attack1 () {
		Attack (0);
	}

	public void Attack2 () {
		Attack (1);
	}

	/// <summary>
	/// skill selects the Attack0 or Attack1 trigger and the matching sound. canAttack blocks
	/// further attacks until something sets it true again.
	/// </summary>
	public void Attack (int skill) {
		if (canAttack) {
			anim.SetTrigger ("Attack" + skill);
			canAttack = false;
			
			sounder.PlayOneShot (attackSounds [skill]);
		}
	}

	/// <summary>
	/// Camera forward is flattened onto the ground plane. With input (0, 1), the player heads where
	/// the camera looks, ignoring its pitch.
	/// </summary>
	Vector3 targetDirection {
		get {		
			Vector3 forward = tpCamera.transform.TransformDirection (Vector3.forward);
			forward.y = 0;
			
			Vector3 right = tpCamera.transform.TransformDirection (Vector3.right);
			return input.x * right + input.y * forward;
		}
	}

	Quaternion _rotation;
	TPCamera tpCamera;	
	float rotationSpeed = 7;
	
	[HideInInspector]
	public bool sprinting;

	Vector2 input;

	/// <summary>
	/// Wraps the angle by 360 until it lies within ±360, then clamps it. For example, 450 becomes
	/// 90 before clamping.
	/// </summary>
	float ClampAngle (float angle, float min, float max) {
		do {
			if (angle < -360) angle += 360;
			if (angle > 360) angle -= 360;
		} while (angle < -360 || angle > 360);
		
		return Mathf.Clamp (angle, min, max);
	}
	#endregion

	#region SOUNDS
	[Header ("SOUNDS")][Space (5)]
	public AudioSource footSounder;
	public AudioClip[] footsteps;
	bool canFootStep = true;

	/// <summary>
	/// Limited to one footstep per 0.2 seconds, with a random clip chosen each time.
	/// </summary>
	void PlayFootStep () {
		if (canFootStep) {
			footSounder.PlayOneShot (footsteps [Random.Range (0, footsteps.Length)]);
			
			canFootStep = false;
			Invoke ("CanFootStep", 0.2f);
		}
	}

	void CanFootStep () {
		canFootStep = true;
	}
	
	public AudioClip[] attackSounds;

	public AudioClip dieSound, roarSound;
	#endregion

	#region END
	[HideInInspector]
	public bool canAttack = true;

	public SphereCollider attack1, attack2;

	/// <summary>
	/// Enables the attack sphere only for an argument of 1. Any other value disables it.
	/// </summary>
	void EnableAttack1 (int i) {
		attack1.enabled = (i == 1);
	}

	void EnableAttack2 (int i) {
		attack2.enabled = (i == 1);
	}

	/// <summary>
	/// Cancelling the pending CanFootStep call keeps canFootStep false, so no footstep plays after
	/// the end. Disabling the controller and this component stops movement, input and camera
	/// updates.
	/// </summary>
	public void GameFinished (bool win) {
		CancelInvoke ("CanFootStep");
		canFootStep = false;
		
		anim.SetTrigger (win ? "Roar" : "Die");
		sounder.PlayOneShot (win ? roarSound : dieSound);

		controller.enabled = false;
		enabled = false;
	}
	#endregion
}
