using UnityEngine;

// The range's first person controls: how they are driven (screen, thumbstick, tilt, gun selection), the reticle they
// put on the menu's UI, which goes with them, and the range UI's buttons, whose presses they hand to the range's gun:
// the fire button fires each frame it is held, the reload, grenade and fire mode buttons act on a tap, and a drag on the
// look pad turns the player's view; in the screen style, which hides the look pad, a finger dragged on the screen turns
// the camera (ClampCameraRotation keeps either within its bounds).
[System.Serializable]
public class FirstPersonControls : MonoBehaviour
{
	public static ControlType controlType;
	public GameObject reticle;
	private bool firing;
	private UIButton fireButton;
	private UIButton lookPad;
	private UIButton reloadButton;
	private UIButton grenadeButton;
	private UIButton fireModeButton;

	public virtual void Awake()
	{
		Transform ui = GameObject.Find("UI-Master").transform;
		reticle = (GameObject)Instantiate(Resources.Load("Interface/RangeReticle"));
		reticle.transform.parent = ui;
		GlobalControl.CURRENTTHUMBSTICKCONTROLS = this;
		fireButton = (UIButton)ui.Find("RangeUI-Started/FireBackgroundParent/Background_Fire").GetComponent(typeof(UIButton));
		lookPad = (UIButton)ui.Find("RangeUI-Started/JoyBackgroundParent/Background_Joystick").GetComponent(typeof(UIButton));
		reloadButton = (UIButton)ui.Find("RangeUI-Started/FireBackgroundParent/Button_ReloadRing").GetComponent(typeof(UIButton));
		grenadeButton = (UIButton)ui.Find("RangeUI-Started/FireBackgroundParent/RSUI_Btn_Grenade").GetComponent(typeof(UIButton));
		fireModeButton = (UIButton)ui.Find("RangeUI-Started/RSUI_FireMode_Holder/RSUI_FireMode").GetComponent(typeof(UIButton));
		fireButton.AddInputDelegate(FireInput);
		lookPad.AddInputDelegate(LookInput);
		reloadButton.AddValueChangedDelegate(Reload);
		grenadeButton.AddValueChangedDelegate(Grenade);
		fireModeButton.AddValueChangedDelegate(FireMode);
	}

	public virtual void Update()
	{
		if (firing) GlobalControl.CURRENTGUNHANDLER.Fire();
		if (controlType == ControlType.Screen)
			foreach (Touch touch in Input.touches)
				if (touch.phase == TouchPhase.Moved) Turn(Camera.main.transform, touch.deltaPosition);
	}

	public virtual void FireInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			firing = true;
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			firing = false;
			GlobalControl.CURRENTGUNHANDLER.HandleRelease();
		}
	}

	public virtual void LookInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG) Turn(transform, ptr.inputDelta);
	}

	// Turns the view by a finger's move, scaled by the joystick sensitivity and inverted as the Y axis setting says.
	private void Turn(Transform view, Vector2 delta)
	{
		Vector3 angles = view.localEulerAngles;
		angles.y += delta.x * GlobalControl.JOYSTICK_SENSITIVITY;
		angles.x += (GlobalControl.INVERTY ? delta.y : -delta.y) * GlobalControl.JOYSTICK_SENSITIVITY;
		view.localEulerAngles = angles;
	}

	public virtual void Reload(IUIObject obj)
	{
		GlobalControl.CURRENTGUNHANDLER.ReloadButtonTap();
	}

	public virtual void Grenade(IUIObject obj)
	{
		GlobalControl.CURRENTGUNHANDLER.FireGrenade();
	}

	public virtual void FireMode(IUIObject obj)
	{
		GlobalControl.CURRENTGUNHANDLER.ChangeFireMode();
	}

	public virtual void OnDestroy()
	{
		Destroy(reticle);
		fireButton.RemoveInputDelegate(FireInput);
		lookPad.RemoveInputDelegate(LookInput);
		reloadButton.RemoveValueChangedDelegate(Reload);
		grenadeButton.RemoveValueChangedDelegate(Grenade);
		fireModeButton.RemoveValueChangedDelegate(FireMode);
	}
}
