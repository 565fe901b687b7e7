/*
 * Reads touch or mouse input every frame and turns it into dealer screen actions: pinches switch
 * fullscreen, drags tilt the camera in fullscreen, horizontal swipes over a "WeaponCollider" page
 * cases, and double taps inspect an item. Update runs GetInput, then ParseInput, then
 * HandleRelease. They share state through fields: GetInput fills inputActionPerformed,
 * touchPosition, inputDelta and the tap count, and ParseInput and CastRay act on them. The
 * per-gesture caches (pinch base distance, first hit point, hit object) live until HandleRelease
 * clears them. Other components gate input through the Lock and SetPurchaseLock methods.
 */
using UnityEngine;

[System.Serializable]
public class DealerInputManager : MonoBehaviour {
	/// <summary>
	/// This static flag is shared by all instances. It picks HandleMouse over HandleTouch in
	/// GetInput.
	/// </summary>
	[System.NonSerialized]
	public static bool USEMOUSECONTROLS;

	//Other internal components
	private MenuInterface menuInterface;
	private UIManager uiManager;

	//Outside components
	private Camera activeCamera;
	private Transform cameraTarget;

	//Private bools
	public bool OFFSETDONE = false;
	/// <summary>
	/// Any of inputLocked, inputLockedUntilRelease or purchaseActive being set makes GetInputLocked
	/// true. inputLockedUntilRelease is the only one that HandleRelease clears by itself.
	/// </summary>
	private bool inputLocked;
	private bool inputLockedUntilRelease;
	private bool tapLocked;
	private bool multiTouchLocked;
	private bool purchaseActive;
	private bool hitCollider;
	private bool hitColliderCached;
	private GameObject triggerHit;
	private Vector2 triggerHitPoint;
	private Vector3 initialHitPoint;
	private bool initialHitPointCached;
	private bool released;
	private Vector2 touchPosition;
	private float inputDelta;
	private int singleFingerTaps;
	private bool releaseLocked;

	//Pinch vars
	private bool multiTouchActive;
	/// <summary>
	/// Both distances are in screen pixels. initialDistance is the finger gap when the pinch
	/// started, and pinchDistance is how far that gap must change before a pinch counts.
	/// </summary>
	private float initialDistance = 0;
	private float pinchDistance = 50;

	private DealerManager dealerManager;

	/// <summary>
	/// A drag must move more than 250 pixels from its first hit point before CheckForSwipe switches
	/// case.
	/// </summary>
	private int swipeResistance = 250;

	private InputAction inputActionPerformed;

	public void Start() {
		inputActionPerformed = InputAction.Released;
		activeCamera = GameObject.Find("DealerCamera").GetComponent(typeof(Camera)) as Camera;
		cameraTarget = activeCamera.gameObject.transform.parent;
		dealerManager = gameObject.GetComponent(typeof(DealerManager)) as DealerManager;
		
		//Store other components
		menuInterface = GameObject.Find("UI-Master").GetComponent(typeof(MenuInterface)) as MenuInterface;
		uiManager = GameObject.Find("UIManager").GetComponent("UIManager") as UIManager;
	}

	/// <summary>
	/// While two fingers are tracked only pinches act, and single-touch handling resumes once every
	/// finger has lifted.
	/// </summary>
	public void ParseInput() {
		//Get state of interface
		bool isFullscreen = dealerManager.GetFullscreenState();

		if(multiTouchActive) {
			//Pinch in (zoom out)
			if(!multiTouchLocked) {
				switch(inputActionPerformed) {
					case InputAction.PinchedOut:
						// Each branch toggles only toward the state the pinch asks for, so
						// pinching out while already fullscreen does nothing.
						if(!isFullscreen) StartCoroutine(dealerManager.ToggleFullscreen());
						break;
					case InputAction.PinchedIn:
						if(isFullscreen) StartCoroutine(dealerManager.ToggleFullscreen());
						break;
				}
			}
		} else {
			//Single touch actions
			switch(inputActionPerformed) {
				case InputAction.Began:
				case InputAction.Dragged:
					// Clearing releaseLocked lets the next release run HandleRelease once more.
					released = false;
					releaseLocked = false;

					// Touches that land on UI are ignored here, so they neither tilt the camera
					// nor swipe cases.
					if(!uiManager.DidAnyPointerHitUI()) {
						//Check for fullscreen... lock input if true (unless we're acually dragging things)
						if(isFullscreen) TiltCamera();

						if(!GetInputLocked()) {
							//Cast a ray
							CastRay(touchPosition);
							if(hitCollider) {
								CheckForSwipe();
							}
						}
					}
					break;
				case InputAction.Stationary:
					return;
				// Update then runs HandleRelease; releaseLocked keeps it to one run per release.
				case InputAction.Released:
					released = true;
					break;
			}
		}
	}

	//Executed every frame, checks for and parses input if it's on
	public void Update() {
		GetInput();
		ParseInput();

		if(released) HandleRelease();
	}

	public void GetInput() {
		if(USEMOUSECONTROLS) HandleMouse();
		else HandleTouch();
	}

	/// <summary>
	/// With one touch, Ended or Canceled leaves the action as it was and only stores the tap count;
	/// Released is set only when no touches remain. Three or more touches change nothing.
	/// </summary>
	public void HandleTouch() {
		Touch touch;
		int touchCount = Input.touchCount;
		
		//No touch
		if(touchCount == 0) {
			multiTouchActive = false;
			inputActionPerformed = InputAction.Released;
		
		//Single touch
		} else if(touchCount == 1) {
			touch = Input.GetTouch(0);
			touchPosition = touch.position;

			switch(touch.phase) {
				case TouchPhase.Began:
					inputActionPerformed = InputAction.Began;
					break;
				case TouchPhase.Stationary:
					inputActionPerformed = InputAction.Stationary;
					break;
				case TouchPhase.Moved:
					inputActionPerformed = InputAction.Dragged;
					inputDelta = touch.deltaPosition.y * 0.05f;
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					singleFingerTaps = touch.tapCount;
					break;
			}

		//Multi touch
		} else if(touchCount == 2) {
			// multiTouchActive stays true when one finger of a pinch lifts and is cleared only at
			// zero touches.
			multiTouchActive = true;
			HandleMultiTouch(Input.GetTouch(0).position, Input.GetTouch(1).position);
		}
	}

	/// <summary>
	/// The first frame of a pinch stores the base gap. For example, a 300-pixel base shrinking to
	/// 240 gives 60 &gt; 50, which is PinchedIn, and growing to 360 gives -60 &lt; -50, which is
	/// PinchedOut.
	/// </summary>
	public void HandleMultiTouch(Vector2 touch0, Vector2 touch1) {
		float distance;

		//Calculate distance between zoom points
		distance = Vector2.Distance(touch0, touch1);

		//Initial distance test
		if(!OFFSETDONE) {
			//Set bools to avoid looping
			OFFSETDONE = true;
			
			//Set the first touch... Knuckles is our base point
			initialDistance = distance;
		}
		
		//Sanity test... have to be either above or below threshold
		if(initialDistance - distance > pinchDistance) inputActionPerformed = InputAction.PinchedIn;
		else if(initialDistance - distance < -pinchDistance) inputActionPerformed = InputAction.PinchedOut;
	}

	/// <summary>
	/// The mouse never reports Began: holding the left button counts as Dragged and releasing it as
	/// Released. Mouse movement is scaled by 0.2, where touch deltas are scaled by 0.05.
	/// </summary>
	public void HandleMouse() {
		touchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		if(Input.GetMouseButton(0)) {
			inputActionPerformed = InputAction.Dragged;
			inputDelta = Input.GetAxis("Mouse Y") * 0.2f;
		}

		if(Input.GetMouseButtonUp(0)) inputActionPerformed = InputAction.Released;

		//Taps using right mouse button
		if(Input.GetMouseButton(1)) singleFingerTaps = 2;
		// Holding the right button fakes a double tap for HandleRelease, and releasing it clears
		// the count.
		if(Input.GetMouseButtonUp(1)) singleFingerTaps = 0;
	}

	/// <summary>
	/// The ray reaches 200 units. Only "WeaponCollider" hits set hitCollider, and a hit on any
	/// other tag leaves it unchanged.
	/// </summary>
	public void CastRay(Vector2 touchPos) {
		RaycastHit hit;

		// RAYCAST::
		if(Physics.Raycast(activeCamera.ScreenPointToRay(touchPos), out hit, 200)) {
			GameObject parentController = hit.collider.gameObject;

			string tag = parentController.tag;
			
			if(tag == "WeaponCollider") {
				hitCollider = true;
				triggerHitPoint = activeCamera.WorldToScreenPoint(hit.point);

				// The first hit of a gesture becomes the swipe origin until a release or
				// RecacheHitPoint clears the cache.
				if(!initialHitPointCached) {
					initialHitPointCached = true;
					initialHitPoint = triggerHitPoint;
				}
				
				if(!hitColliderCached) {
					hitColliderCached = true;
					triggerHit = hit.collider.gameObject;
				}
			}
		} else {
			hitCollider = false;
		}
	}

	/// <summary>
	/// Two or more taps call HandleTap unless taps are locked. Then every per-gesture cache is
	/// reset, so the next touch starts a new pinch base and swipe origin.
	/// </summary>
	public void HandleRelease() {
		if(!releaseLocked) {
			releaseLocked = true;
			
			//Check if we need to inspect an item
			if(!tapLocked && singleFingerTaps >= 2) {
				singleFingerTaps = 0;
				dealerManager.HandleTap();
			}

			inputLockedUntilRelease = false;
			OFFSETDONE = false;
			hitCollider = false;
			initialHitPointCached = false;
			hitColliderCached = false;
		}
	}

	/// <summary>
	/// Euler x wraps around 360, so small upward tilts read as 352–360 and downward ones as 0–14,
	/// and each band is clamped separately.
	/// </summary>
	public void TiltCamera() {
		if(Mathf.Abs(inputDelta) > 0.025f) {
			//Get initial rotation
			float newAngle = cameraTarget.localEulerAngles.x + inputDelta * -1;

			//Do actual camera tilt
			cameraTarget.localRotation = Quaternion.Euler(new Vector3(newAngle, 0, 0));
			
			//Clamp the camera angle
			if(cameraTarget.localEulerAngles.x < 180 ) {
				float y = Mathf.Clamp(cameraTarget.localEulerAngles.x, 0, 14);
				Vector3 clampedLow = cameraTarget.localEulerAngles;
				clampedLow.x = y;
				cameraTarget.localEulerAngles = clampedLow;
			} else {
				float z = Mathf.Clamp(cameraTarget.localEulerAngles.x, 352, 360);
				Vector3 clampedHigh = cameraTarget.localEulerAngles;
				clampedHigh.x = z;
				cameraTarget.localEulerAngles = clampedHigh;
			}

			//Tilt FOV (comes in again as it is acutal camera, not target)
			float angle = cameraTarget.localEulerAngles.x;
			// A clamped 5 becomes 365, so TiltFOV gets one continuous range from 352 to 374.
			if(angle < 180) angle = angle + 360; //Correct for initial + step
			dealerManager.TiltFOV(angle);
		}
	}

	public Vector2 GetTriggerHitPoint() {
		return triggerHitPoint;
	}

	public void LockMultiTouch(bool locked) {
		multiTouchLocked = locked;
	}

	public void LockTap(bool locked) {
		tapLocked = locked;
	}

	public void LockInput(bool locked) {
		inputLocked = locked;
	}

	public void LockInputUntilRelease() {
		inputLockedUntilRelease = true;
	}

	public int GetTapCount() {
		return singleFingerTaps;
	}

	public void RecacheHitPoint() {
		initialHitPointCached = false;
	}

	/// <summary>
	/// Only x is compared, and Up and Down always return false here. Left is reported when the hit
	/// point has moved more than swipeResistance pixels toward larger x, and Right when it has
	/// moved toward smaller x.
	/// </summary>
	public bool TestForSwipe(float swipeResistance, Direction directionToTest) {
		float currentPos;
		float initialPos;
		bool didSwipe = false;
		currentPos = GetTriggerHitPoint().x;
		initialPos = initialHitPoint.x;
		switch(directionToTest) {
			case Direction.Left:	if(currentPos > initialPos + swipeResistance) didSwipe = true;
						break;
			case Direction.Right:	if(currentPos < initialPos - swipeResistance) didSwipe = true;
						break;
		}
		return didSwipe;
	}

	/// <summary>
	/// This runs on every frame of a drag over the collider, so the case keeps switching while the
	/// point stays past 250 pixels and input is unlocked.
	/// </summary>
	public void CheckForSwipe() {
		if(TestForSwipe(swipeResistance, Direction.Right)) dealerManager.NextCase();
		if(TestForSwipe(swipeResistance, Direction.Left)) dealerManager.PrevCase();
	}

	public bool GetInputLocked() {
		bool isLocked = true;
		bool lockInput = false;
		if(inputLockedUntilRelease == isLocked || inputLocked == isLocked || purchaseActive == isLocked) lockInput = true;
		return lockInput;
	}

	public void SetPurchaseLock(bool isOn) {
		purchaseActive = isOn;
	}
}
