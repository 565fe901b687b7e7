/*
 * Turns the player's aim toward the nearest live target close to the screen centre. Awake removes
 * the component during playback or challenge play, and Start disables it when aim assist is off
 * globally or in certain range modes. Start then runs Init, which polls every half second until
 * the reticle, range handler and both cameras are found. Each frame, Update projects every ready
 * target into viewport space, stretches x by the HUD aspect, and locks the closest one inside
 * lockOnThreshold of the centre. It then yaws this transform and pitches the view camera toward
 * it. OnDrawGizmos draws the lock-on zones and the aim line.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using UnityEngine;
namespace UnityEngine
{
	[System.Serializable]
	public class AimAssist : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Lock-on radius in aspect-corrected viewport units, where the screen height spans 0 to 1,
		/// so 0.025 is 2.5% of the height.
		/// </summary>
		public float lockOnThreshold;
		/// <summary>
		/// Scales the turn speed toward a locked target; zero or less stops the turning.
		/// </summary>
		public float lockOnForce;
		public bool assistActive;
		/// <summary>
		/// When true, a locked target also moves the reticle and points correctedAimVector at the
		/// target.
		/// </summary>
		private bool reticleSnapToTarget;
		private UnityEngine.Camera viewCamera;
		private UnityEngine.Transform reticle;
		private SpawnedRangeHandler rangeHandler;
		private UnityEngine.Camera hudCamera;
		private UnityEngine.Vector3 reticleDefaultLocalPos;
		/// <summary>
		/// Screen centre with x multiplied by the HUD aspect, so distances use the same unit on
		/// both axes.
		/// </summary>
		private UnityEngine.Vector3 reticleDefaultLocalPos_AspectCorrected;
		private UnityEngine.Vector3 reticleLockedPos;
		private UnityEngine.Vector3 correctedAimVector;
		public AimAssist()
		{
			lockOnThreshold = 0.025f;
			lockOnForce = 1f;
			assistActive = true;
			reticleDefaultLocalPos = new UnityEngine.Vector3(0.5f, 0.5f, 0f);
		}
		public virtual void Awake()
		{
			if (PlaybackHandler.PLAYBACK_isPlayback || PlaybackHandler.PLAYBACK_isChallenge)
			{
				UnityEngine.Object.Destroy(this);
			}
		}
		public virtual void Start()
		{
			if (!(GlobalControl.AIMASSISTENABLED))
			{
				((UnityEngine.Behaviour)this).enabled = false;
			}
			switch (GlobalControl.CURRENTGAMEMODE)
			{
				case GameMode.Zombie:
				case GameMode.MarksmanRange:
				case GameMode.MultiTargetRange:
				{
					((UnityEngine.Behaviour)this).enabled = false;
					break;
				}
			}
			// Runs even when the checks above have disabled the component.
			StartCoroutine(Init());
		}
		public virtual IEnumerator Init()
		{
			// Update and OnDrawGizmos return early until all four references are found.
			while (!reticle || !rangeHandler || !viewCamera || !hudCamera)
			{
				UnityEngine.GameObject retobj = UnityEngine.GameObject.Find("RangeReticle(Clone)");
				if (retobj)
				{
					reticle = retobj.transform;
				}
				rangeHandler = GlobalControl.CURRENTRANGEHANDLER;
				viewCamera = (UnityEngine.Camera)UnityEngine.Camera.main.gameObject.GetComponent(typeof(UnityEngine.Camera));
				hudCamera = (UnityEngine.Camera)UnityEngine.GameObject.Find("UI-Master").GetComponent(typeof(UnityEngine.Camera));
				yield return new UnityEngine.WaitForSeconds(0.5f);
			}
			reticleDefaultLocalPos = new UnityEngine.Vector3(0.5f, 0.5f, 0f);
			// With a 16:9 HUD (aspect about 1.78) this is about (0.889, 0.5, 0).
			reticleDefaultLocalPos_AspectCorrected = new UnityEngine.Vector3(reticleDefaultLocalPos.x * hudCamera.aspect, reticleDefaultLocalPos.y, reticleDefaultLocalPos.z);
			yield break;
		}
		public virtual void Update()
		{
			if (!reticle || !rangeHandler || !viewCamera || !hudCamera || !(assistActive))
			{
				return;
			}
			else
			{
				// Puts the reticle back at the centre each frame, so it moves only while a target
				// is locked and snapping is on.
				reticle.localPosition = ScreenToEZGUI(reticleDefaultLocalPos);
				correctedAimVector = viewCamera.transform.forward;
				// Starts far above the threshold, so the first target in range is taken.
				float shortestDistance = 100f;
				UnityEngine.Vector3 lockedScreenPosHUD = UnityEngine.Vector3.zero;
				int i = 0;
				while (i < rangeHandler.liveTargets.Length)
				{
					if (rangeHandler.liveTargets[i].isReady)
					{
						UnityEngine.Vector3 screenPos = viewCamera.WorldToViewportPoint(rangeHandler.liveTargets[i].targetCentre.position);
						UnityEngine.Vector3 screenPosHUD = new UnityEngine.Vector3(screenPos.x * hudCamera.aspect, screenPos.y, 0f);
						float screenDistance = (screenPosHUD - reticleDefaultLocalPos_AspectCorrected).magnitude;
						// A target counts only if it is inside the threshold and closer than any
						// earlier one. For example, at aspect 1.78 a target at viewport (0.51,
						// 0.5) is 0.0178 away, which locks under the default 0.025.
						if (!(screenDistance >= lockOnThreshold) && !(screenDistance >= shortestDistance))
						{
							reticleLockedPos = screenPos;
							lockedScreenPosHUD = screenPosHUD;
							shortestDistance = screenDistance;
							if (reticleSnapToTarget)
							{
								correctedAimVector = (rangeHandler.liveTargets[i].targetCentre.position - viewCamera.transform.position).normalized;
							}
						}
					}
					i++;
				}
				UnityEngine.Vector3 rotateToTarget;
				// Only falls below the threshold if the loop locked a target.
				if (!(shortestDistance >= lockOnThreshold))
				{
					if (reticleSnapToTarget)
					{
						reticle.localPosition = ScreenToEZGUI(reticleLockedPos);
					}
					// Skips turning when the target sits within 0.001 of the centre, where the
					// direction vector would be close to zero length.
					if (!(lockOnForce <= 0) && !(shortestDistance <= 0.001f))
					{
						// The turn rate is fixed at 2 × lockOnForce degrees per second along the
						// on-screen direction, whatever the distance. x yaws this transform about
						// world up. y pitches the camera, negated because a positive rotation
						// about x tilts the view down.
						rotateToTarget = (lockedScreenPosHUD - reticleDefaultLocalPos_AspectCorrected).normalized * lockOnForce * 2f * UnityEngine.Time.deltaTime;
						this.transform.Rotate(0f, rotateToTarget.x, 0f, UnityEngine.Space.World);
						viewCamera.transform.Rotate(-rotateToTarget.y, 0f, 0f);
					}
				}
				else
				{
					correctedAimVector = viewCamera.transform.forward;
				}
				return;
			}
		}
		public virtual UnityEngine.Vector3 ScreenToEZGUI(UnityEngine.Vector3 inputVec)
		{
			// Adds a fixed offset to move a viewport position into the reticle's local space, so
			// the centre (0.5, 0.5) becomes (500, 0).
			return inputVec + new UnityEngine.Vector3(499.5f, -0.5f, 0f);
		}
		public virtual void OnDrawGizmos()
		{
			if (!reticle || !rangeHandler || !viewCamera || !hudCamera)
			{
				return;
			}
			UnityEngine.Gizmos.color = (UnityEngine.Color.magenta + UnityEngine.Color.red) * 0.5f;
			for (int i = 0; i < rangeHandler.liveTargets.Length; i++)
			{
				if (rangeHandler.liveTargets[i].isReady)
				{
					UnityEngine.Vector3 screenPos = viewCamera.WorldToViewportPoint(rangeHandler.liveTargets[i].targetCentre.position);
					// Bottom-left corner of the orthographic HUD view, half a unit in front of the
					// camera. The viewport coordinates below are then scaled by the full view
					// width and height.
					UnityEngine.Vector3 centreOfScreenHUD = hudCamera.transform.position + hudCamera.transform.forward * 0.5f - new UnityEngine.Vector3(hudCamera.aspect * hudCamera.orthographicSize, hudCamera.orthographicSize, 0f);
					UnityEngine.Vector3 liveTargetScreenPosHUD = centreOfScreenHUD;
					liveTargetScreenPosHUD.x += screenPos.x * hudCamera.aspect * hudCamera.orthographicSize * 2f;
					liveTargetScreenPosHUD.y += screenPos.y * hudCamera.orthographicSize * 2f;
					DrawGizmoCircle(liveTargetScreenPosHUD, lockOnThreshold * 2f);
				}
			}
			UnityEngine.Gizmos.color = UnityEngine.Color.green;
			UnityEngine.Gizmos.DrawLine(viewCamera.transform.position, viewCamera.transform.position + correctedAimVector * 10f);
		}
		public virtual void DrawGizmoCircle(UnityEngine.Vector3 centrePos, float radius)
		{
			// Steps 18 degrees at a time from the left-hand point all the way round back to it.
			int circleSegments = 20;
			UnityEngine.Vector3 lastPos = centrePos + radius * -UnityEngine.Vector3.right;
			for (int i = 1; i <= circleSegments; i++)
			{
				UnityEngine.Vector3 newPos = centrePos + radius * (UnityEngine.Quaternion.Euler(0f, 0f, i * 360f / circleSegments) * -UnityEngine.Vector3.right);
				UnityEngine.Gizmos.DrawLine(lastPos, newPos);
				lastPos = newPos;
			}
		}
		public virtual void Main()
		{
		}
	}
}
