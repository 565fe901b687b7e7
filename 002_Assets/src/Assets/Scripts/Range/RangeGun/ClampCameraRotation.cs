using UnityEngine;

// The limits of the range camera's turn, in degrees: wide in the ranges, narrowed to the targets' window when a
// marksman scopes in.
[System.Serializable]
public class ClampCameraRotation : MonoBehaviour
{
	public static Vector2 horizontalCameraBounds = new Vector2(-60f, 60f);
	public static Vector2 verticalCameraBounds = new Vector2(-30f, 30f);

	public static void RestoreCameraBounds()
	{
		horizontalCameraBounds = new Vector2(-60f, 60f);
		verticalCameraBounds = new Vector2(-30f, 30f);
	}

	public static void RestrictMarksmanCamera()
	{
		horizontalCameraBounds = new Vector2(-10f, 8.25f);
		verticalCameraBounds = new Vector2(-5.5f, 2f);
	}

	public virtual void LateUpdate()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.y = Mathf.Clamp(Mathf.DeltaAngle(0, angles.y), horizontalCameraBounds.x, horizontalCameraBounds.y);
		angles.x = Mathf.Clamp(Mathf.DeltaAngle(0, angles.x), verticalCameraBounds.x, verticalCameraBounds.y);
		transform.localEulerAngles = angles;
	}
}
