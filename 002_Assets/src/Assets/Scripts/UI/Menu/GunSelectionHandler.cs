using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Gun selection handler.
/// The primary function calling point for the gun-select menu item.
/// </summary>
[System.Serializable]
public class GunSelectionHandler : MonoBehaviour
{
	public bool gunSelected;										// Boolean val. that defines if the gun is currently selected.
	private bool useMouseControls = true;

	private bool released;											// Checking for control releases
	private Transform selectedWeaponPivot;							// The pivot around which the gun rotates.

	private Transform activeGunTransform;							// Current instance of the gun object
	private Transform returnTransform;								// Where the gun should return to
	private Camera sceneCamera;										// The camera this is attached to.
	private Vector3 touchPosition;									// Current touch position
	private bool lockSelection;										// Prevent touches as items are moving.

	// Lerp variables
	private int lerpRate = 5;

	private GameObject returnObjectControl;							// Collider of the return-to control - to enable and disable.
	private GameObject downSelected;								// The gun that was selected

	// Scene scrolling variables
	private bool shouldPan = true;									// Determine if the camera scene should pan left to right? Set as true to give 'breathing room' to the scene.
	private float panOriginalPosition = 0.12f;						// Default scene position
	private float panOffset;										// Offset variable so the camera can know where it is in the 'tween' in the past
	private float manualPanOffset;									// Variable to assess how much manual pan has occurred.
	private Vector2 panOffsetBounds = new Vector2(-10, 10);			// Max/min bounds to check against.
	private float panOffsetMultiplier = 1;							// Multiply the pan by this value to control speed. Combined with panning speed factor to make it go very slowly.
	private float timeMultiplier = 0.1f;							// Multiply the time elapsed by this number to control how fast the pan over time occurs.
	private float panTimeValue;										// Time changed to determine panning mark.
	private float panCurrentPosition;								// Current point of pan - as the pan could be interrupted by manual, it woudl be dumb to use this in any actual calculations. This is for reference.
	private float panOriginalTouch;									// First position of manual pan check.
	private float manualPanMultiplier = 0.0025f;					// Multiply the values for a manual pan by this
	private float panningSpeedFactor = 32;							// Slow down the panning by dividing the input time by this number.

	// rotation variables
	private float rotationTimeValue;								// Time changed to determine rotation speed
	private bool shouldRotate = true;								// Determine if the ship should be rotating.
	private float rotationOffset;									// Offset variable so the camera can know where it is in the 'rotation' in the past.
	private float rotationMultiplier = 35;							// Multipler value.
	private Vector3 selectedWeaponPivotOriginalRotation;			// get the starting position/rotation

	public bool menuInputOnly;										// If true, it only recieves menu hit information.
	private MenuInterface menuInterface;							// Reference to the menu interface

	private GlobalControl globalControl;							// Reference to global control

	public bool rotated = false;									// checks if the gun is vertical or horizontal
	public int rotateRate = 5;										// rotate direction

	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start() {
		// ensure we have references to our needed variables.
		globalControl = (GlobalControl) GameObject.Find("/_GlobalControl").GetComponent(typeof(GlobalControl));
		// Start finds scene objects by exact name and path ("/_GlobalControl", "/UI-Master",
		// "SelectedGunPivot", "ReturnGunObject"). If one is renamed, Find returns null and the
		// following member access throws.
		menuInterface = (MenuInterface) GameObject.Find("/UI-Master").GetComponent(typeof(MenuInterface));

		// This component has to sit on the camera object, because every raycast below is cast from
		// sceneCamera.
		sceneCamera = (Camera) gameObject.GetComponent(typeof(Camera));							// Grab the Scene Camera, and also the Pivot around which the weapon rotates
		selectedWeaponPivot = GameObject.Find("SelectedGunPivot").transform;

		float i = 0;																			// Zero-out the weapon in the scene position to centralise it.
		Vector3 vector5 = selectedWeaponPivot.position;
		vector5.x = i;
		selectedWeaponPivot.position = vector5;

		selectedWeaponPivot.rotation = Quaternion.Euler(new Vector3(0,90,0));					// Set the rotation of the gun.
		// This is read after the world rotation is set, so it holds the pivot's starting facing.
		selectedWeaponPivotOriginalRotation = selectedWeaponPivot.localEulerAngles;
		panCurrentPosition = panOriginalPosition;												// Set the scene position.

		returnObjectControl = GameObject.Find("ReturnGunObject");
	}

	/// <summary>
	/// Magic Update function here.
	/// </summary>
	public virtual void Update() {
		HandleMouse();																			// Handle inputs
		// The gun only spins once it has arrived (gunSelected), never mid-tween (lockSelection),
		// and not once a return has begun (shouldRotate).
		if (gunSelected == true && lockSelection == false && shouldRotate == true) PivotSelection();										// Rotate the currently selected gun.
		if (shouldPan == true) AutomaticPan();													// Handle scene panning.
	}

	/// <summary>
	/// Pivot the gun object on the selected object. This is done by simply making a "pivot" transform straight ahead of the camera and then changing where the gun is frequently to that position.
	/// </summary>
	public virtual void PivotSelection() {
		// The position is snapped to the pivot every frame, so the gun follows the pivot while it
		// spins.
		activeGunTransform.position = selectedWeaponPivot.position;

		// The yaw ping-pongs between 80 and 100 degrees around the pivot's 90. At 5 degrees a
		// second, one sweep takes about 4 seconds.
		if (rotated == false) {
			if (activeGunTransform.eulerAngles.y >= 100) {
				rotated = true;
				rotateRate *= -1;
			}
		} else {
			if (activeGunTransform.eulerAngles.y <= 80) {
				rotated = false;
				rotateRate = 5;
			}
		}

		activeGunTransform.Rotate(Vector3.up * (Time.deltaTime * rotateRate));
	}

	/// <summary>
	/// Automatically pan the scene in a sinusoidal fashion.
	/// </summary>
	public virtual void AutomaticPan() {
		panTimeValue += Time.deltaTime;															// calculate the new pan offset multiplier;
		// With panningSpeedFactor 32, one full sine cycle takes about 201 seconds. With multiplier
		// 1 the camera x swings between -0.88 and 1.12.
		panOffset = Mathf.Sin(panTimeValue/panningSpeedFactor) * panOffsetMultiplier;
		float f = panOriginalPosition + panOffset;												// move the scene along at the new desired offset.
		Vector3 vector5 = this.transform.localPosition;
		vector5.x = f;
		this.transform.localPosition = vector5;
	}

	/// <summary>
	/// Pan the camera according to manual touch.
	/// </summary>
	/// <param name="touchPosition">Vector 2 touchposition</param>
	public virtual void ManualPan(Vector2 touchPosition) {
		// On the first frame of a drag, auto pan stops and the camera x and touch x are anchored.
		// Later frames measure from that anchor.
		if (shouldPan == true) {																// Reset for a manual pan - make it snap to where the player wants to go!
			shouldPan = false;
			panCurrentPosition = this.transform.localPosition.x;
			panOriginalTouch = touchPosition.x;
		}
		
		// A rightward drag gives a negative offset and moves the camera left. For example, 400 px
		// right times 0.0025 moves it 1.0 units.
		manualPanOffset = panOriginalTouch - touchPosition.x;

		// using the manual pan offset as the absolute position here is known as a dirty hack.
		// basically, the multiplication of 'manualPanOffset' is basically a sensitivity modifier.

		float f = Mathf.Clamp(panCurrentPosition + (manualPanOffset * manualPanMultiplier), panOffsetBounds.x, panOffsetBounds.y);
		// The camera x is clamped to the -10..10 bounds.
		Vector3 vector5 = this.transform.localPosition;
		float f1 = f;
		vector5.x = f1;
		this.transform.localPosition = vector5;

		// panOffset is kept relative to panOriginalPosition so that ResetTouch can find the
		// matching point on the sine.
		panOffset = this.transform.localPosition.x - panOriginalPosition;						// Pan offset is equal to the current position minus the original position.
	}

	/// <summary>
	/// Handle touch input.
	/// </summary>
	public virtual void HandleTouch() {
		int touchCount = Input.touchCount;
		if (touchCount == 0) released = true;													// No touches.
		else if (touchCount == 1) {																// One touch only. (we don't care about anything else atm.)
			Touch touch = Input.GetTouch(0);													// Grab touch data and phase to check for the end of the touch.
			TouchPhase phase = touch.phase;
			if (phase == TouchPhase.Ended) {
				released = false;

				RaycastHit hit = new RaycastHit();
				if (Physics.Raycast(sceneCamera.ScreenPointToRay(touch.position), out hit, 200))	// Raycast to the firemode switch object, handle input from there
				{
					GameObject gameObject = hit.collider.gameObject;
					string tag = gameObject.tag;

					// The hit collider is expected to sit two levels below the gun object it
					// selects.
					if (tag == "WeaponSelection") WeaponHit(gameObject.transform.parent.parent.gameObject);
					else if (tag == "SelectionControl") StartCoroutine(ReturnToPosition());
				}
			}
		}
	}

	/// <summary>
	/// Handle mouse input.
	/// </summary>
	public virtual void HandleMouse() {
		RaycastHit hit = new RaycastHit();														// Call a raycast for familiarity with touch
		GameObject gameObject = null;															// start with a null game object to avoid possible errors or having something active that isn't

		// This is true on every held frame, including the press frame, so a click also pans.
		if (Input.GetMouseButton(0)) {															// Left Click - Mouse down. (Literally the same as on touch release, so I've just copied that.)
			touchPosition = Input.mousePosition;
			released = false;
			// Manual pan is blocked here, but shouldPan is untouched, so auto pan carries on.
			if (menuInputOnly == false) ManualPan(touchPosition);								// if this isn't supposed to be idle, pan the scene.

		}

		if (Input.GetMouseButtonDown(0)) {														// Down click, storeback what was hit into 'downSelected'
			touchPosition = Input.mousePosition;
			if (Physics.Raycast(sceneCamera.ScreenPointToRay(touchPosition), out hit, 200))		// Raycast to the firemode switch object, handle input from there
			{
				gameObject = hit.collider.gameObject;
				string tag = gameObject.tag;

				// Collider names carry "M_". The gun is found as "gunParent_" plus the rest, e.g.
				// "M_Rifle" maps to "gunParent_Rifle". Replace strips every "M_" in the name, not
				// only the prefix.
				if (tag == "WeaponSelection") downSelected = GameObject.Find("gunParent_" + gameObject.name.Replace("M_", String.Empty));
			}
		}
		
		if (Input.GetMouseButtonUp(0)) {														// Release click, do the actual calls here.
			touchPosition = Input.mousePosition;

			// This runs on every release, even one that lands on a gun or the return control, so
			// auto pan resumes from wherever the drag left the camera.
			ResetTouch();																		// Reset for another return trip. 
			if (Physics.Raycast(sceneCamera.ScreenPointToRay(touchPosition), out hit, 200))		// Raycast to the firemode switch object, handle input from there
			{
				gameObject = hit.collider.gameObject;
				string tag = gameObject.tag;

				if (tag == "WeaponSelection") {
					gameObject = GameObject.Find("gunParent_" + gameObject.name.Replace("M_", String.Empty));
					// WeaponHit acts only if this matches the object found on press. Pressing one
					// gun and releasing on another does nothing.
					WeaponHit(gameObject);
				}
				else if (tag == "SelectionControl") StartCoroutine(ReturnToPosition());			// Return to position in the scene.
			}
		}
	}

	/// <summary>
	/// Reset touch properties.
	/// </summary>
	public virtual void ResetTouch() {
		bool flag = true;
		released = true;
		panCurrentPosition = this.transform.localPosition.x;									// Work out where this thing is right now.
		panOriginalTouch = 0;
		float f = Mathf.Clamp(panOffset/panOffsetMultiplier, -1, 1);
		// This inverts AutomaticPan's sine so the next frame continues from the current x without
		// a jump. For example, x 0.62 gives offset 0.5, Asin 0.5236, and panTimeValue about 16.76.
		// The clamp keeps Asin's input in -1..1, so a drag beyond that snaps back to the sine's
		// edge. Asin lands where cosine is positive, so auto pan resumes moving toward +x.
		panTimeValue = Mathf.Asin(f) * panningSpeedFactor;										// Calculate time for resuming the auto-sin from that position
		if (released == flag) shouldPan = true;
	}

	/// <summary>
	/// Hit event occurs if a weapon was hit with a click or a touch.
	/// </summary>
	/// <param name="gameObject">Game object that was hit.</param>
	public virtual void WeaponHit(GameObject gameObject) {
		if (downSelected == gameObject)
		{																						// Confirm this is the same item as mouse or touch down.
			if (lockSelection == false && menuInputOnly == false)																			// Only if Locked Selection is false...
			{
				downSelected = gameObject;
				// Hitting any gun while one is shown sends the shown gun back rather than
				// switching to the new one.
				if (gunSelected == true)														// If there is a current wepon active
				{
					StartCoroutine(ReturnToPosition());											// Return to the start position.
				} else {																		// Otherwise, bring this weapon to the front.
					// The gun object must carry ItemInfo. ACTIVEWEAPON is set before the tween
					// starts.
					GlobalControl.ACTIVEWEAPON = ((ItemInfo) gameObject.GetComponent(typeof(ItemInfo))).weaponInfo;
					activeGunTransform = gameObject.transform;
					// A new scene object is made per selection; ReturnToPosition destroys it.
					returnTransform = CreateReturnPosition(activeGunTransform);					// Make the return position.
					StartCoroutine(BringToCamera());											// Bring the weapon to the camera.
				}
			}
		}
	}

	/// <summary>
	/// Brings the weapon to camera.
	/// </summary>
	public virtual IEnumerator BringToCamera() {
		// The lock blocks WeaponHit and PivotSelection until the tween completes.
		lockSelection = true;
		menuInterface.SpawnRangeRibbon();
		if (!selectedWeaponPivot) selectedWeaponPivot = GameObject.Find("SelectedGunPivot").transform;
		yield return StartCoroutine(MoveGun(activeGunTransform, selectedWeaponPivot));			// Tween the weapon toward the pivot position.
		if (!returnObjectControl) returnObjectControl = GameObject.Find("ReturnGunObject");
		((BoxCollider) returnObjectControl.GetComponent(typeof(BoxCollider))).enabled = true;	// enabled the return collider
		gunSelected = true;																		// Lockdown due to gun being there.
		lockSelection = false;																	// Allow selection again.
		shouldRotate = true;
	}

	/// <summary>
	/// Creates the return position.
	/// </summary>
	/// <returns>Return position.</returns>
	/// <param name="returnPosition">Return position.</param>
	public virtual Transform CreateReturnPosition(Transform returnPosition) {
		GameObject gameObject = new GameObject("returnPos");
		Transform transform = gameObject.transform;												// Make a new position at the gun's current location.

		transform.position = returnPosition.position;
		transform.rotation = returnPosition.rotation;
		return transform;
	}

	/// <summary>
	/// Move the gun object (Passing a 'return to camera' object or a 'return to weapon select object').
	/// </summary>
	/// <param name="from">From.</param>
	/// <param name="to">To.</param>
	public virtual IEnumerator MoveGun(Transform from, Transform to) {
		Quaternion initRot = from.rotation;
		Vector3 initPos = from.position;
		float i = 0;
		while (i < 1) {
			// At lerpRate 5 a tween lasts about 0.2 s. The last step may push i past 1, but Lerp
			// and Slerp clamp t, so the final frame lands exactly on the target.
			i += Time.deltaTime * lerpRate;
			// The target is read every frame, so a moving target is still reached.
			from.position = Vector3.Lerp(initPos, to.position, i);
			from.rotation = Quaternion.Slerp(initRot, to.rotation, i);
			yield return null;
		}
	}

	/// <summary>
	/// Returns to the original traversal position.
	/// It accomplishes this by tweening the gun along the reverse of the original traversal, resetting its values, and deleting the return point.
	/// </summary>
	public virtual IEnumerator ReturnToPosition() {
		// Both flags stop PivotSelection, which would otherwise snap the gun back to the pivot
		// every frame during the return.
		shouldRotate = false;
		lockSelection = true;
		((BoxCollider) returnObjectControl.GetComponent(typeof(BoxCollider))).enabled = false;	// disable the return collider

		menuInterface.DestroyRibbon();															// Hide the range ribbon

		yield return StartCoroutine(MoveGun(activeGunTransform, returnTransform));				// Tween the weapon back to its original place in the world
		// This is destroyed only after the tween, because MoveGun reads its position each frame.
		Destroy(returnTransform.gameObject);													// Destroy the return point.

		rotationTimeValue = 0;																	// Reset it back to zero so it continues to proceed in the correct way.
		gunSelected = false;
		lockSelection = false;																	// Unlock It.
	}
}
