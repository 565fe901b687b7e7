/*
 * Forwards the range UI's button events to the current range handler and sets the range's texts
 * and controls. Button handlers start the handler's coroutines on this MonoBehaviour, and the
 * score feeds start UpdateScoreFeed with a fixed label. LoadShootingRange fades out, closes the
 * tab bar, hides the showcase, spawns the event's scene, then fades in.
 */
using System;
using System.Collections;
using UnityEngine;

// The range's UI: the score feeds, the paper target's controls, the fire mode and zoom texts, loading a range.
public partial class MenuInterface : UnityEngine.MonoBehaviour
{
	public virtual void HeadshotScoreFeed (int points){
		// The three feeds differ only in label; each passes the same fixed position and count with
		// its points.
		StartCoroutine(UpdateScoreFeed(string.Empty, Vector3.zero, "HEADSHOT", 1, points, 0));
	}

	public virtual void BullsEyeScoreFeed (int points){
		StartCoroutine(UpdateScoreFeed(string.Empty, Vector3.zero, "BULLSEYE", 1, points, 0));
	}

	public virtual void CivilianScoreFeed (int points){
		StartCoroutine(UpdateScoreFeed(string.Empty, Vector3.zero, "CIVILIAN", 1, points, 0));
	}

	public virtual void InitFloatingText (){
		// The prefab is only loaded here, not instantiated; the flag records that it has been
		// loaded.
		fallingText = (GameObject)Resources.Load("UI-Prefabs/FallingText");
		fallingTextInit = true;
	}

	public virtual void InitRangeText (){
		rangeFallingText = (GameObject)Resources.Load("UI-Prefabs/RangeFallingText");
		rangeFallingTextInit = true;
	}

	public virtual void SetRangeDistance (int distance){
		simpleTargetDistanceText.Text = distance + "m";
	}

	public virtual void ToggleTargetRecieve (bool isTargetForward){
		// The in and out controls take opposite states: a target that is forward shows the out
		// control.
		simpleRangeTargetIn.SetActive(!isTargetForward);
		simpleRangeTargetOut.SetActive(isTargetForward);
	}

	public virtual void TargetRangeButton (IUIObject obj){
		// The coroutine runs on this object, so it stops if this object is deactivated or
		// destroyed.
		StartCoroutine(GlobalControl.CURRENTRANGEHANDLER.TargetRangeButton());
	}

	public virtual void GetNewTargetPositionUp (IUIObject obj){
		StartCoroutine(GlobalControl.CURRENTRANGEHANDLER.MovePaperTargetPosition(true));
	}

	public virtual void GetNewTargetPositionDown (IUIObject obj){
		StartCoroutine(GlobalControl.CURRENTRANGEHANDLER.MovePaperTargetPosition(false));
	}

	public virtual void TogglePaperControls (bool showControls){
		// Unlike ToggleTargetRecieve, this shows or hides both target controls together.
		simpleRangeTargetIn.SetActive(showControls);
		simpleRangeTargetOut.SetActive(showControls);
		simpleRangeDistance.gameObject.SetActive(showControls);
		simpleRangeReset.SetActive(showControls);
	}

	public virtual void ToggleStatDisplay (bool showStats){
		scoreTitle.SetActive(showStats);
		scoreValue.SetActive(showStats);
		timeCountGUI.SetActive(showStats);
	}

	public virtual void SetRangeFireModeText (string fireMode){
		rangeFireModeBtn.Text = fireMode;
	}

	public virtual void ShowRangeFireMode (){
		rangeFireModeBtn.Hide(false);
	}

	public virtual void HideRangeFireMode (){
		rangeFireModeBtn.Hide(true);
	}

	public virtual void InitialiseZoomText (){
		// Shows the magnification with an x prefix: a level of 4 reads x4.
		zoomText.Text = "x" + GlobalControl.magnificationLevel;
	}

	public virtual void InitialiseNoScopeText (){
		zoomText.Text = string.Empty;
	}

	public virtual void OverrideZoomText (string text){
		zoomText.Text = text;
	}

	public virtual void LoadRange (LadderEvent rangeEvent){
		// The event is stored in GlobalControl before PackHandler spawns its scene; the scene
		// handler is searched for only until it is found.
		GlobalControl.CURRENTACTIVEEVENT = rangeEvent;
		if(!SceneHandler)
			SceneHandler = (MenuSceneHandler)FindObjectOfType(typeof(MenuSceneHandler));
		PackHandler.SpawnScene(rangeEvent, SceneHandler);
	}

	public virtual IEnumerator LoadShootingRange (LadderEvent rangeEvent){
		FadeOut();
		// Each wait matches a fade, so the tab bar closes, the showcase hides and the range loads
		// while the screen is faded out.
		yield return new WaitForSeconds(mainFadeTime);
		CloseTabBar();
		if(showcaseHandler)
			showcaseHandler.SetShowcaseSceneActive(false);
		LoadRange(rangeEvent);
		yield return new WaitForSeconds(loadFadeTime);
		FadeIn();
	}
}
