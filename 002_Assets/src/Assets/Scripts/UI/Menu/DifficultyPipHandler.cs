using UnityEngine;

/// <summary>
/// Difficulty pip handler.
/// Basic class that handles difficulty visualisation using predetermined arrays of UI buttons (which function as sprites).
/// </summary>

[System.Serializable]
public class DifficultyPipHandler : MonoBehaviour {
	public UIButton[] pipsBkg;
	public UIButton[] pipsMain;
	public Color[] pipColours;

	/// <summary>
	/// Sets the difficulty.
	/// </summary>
	/// <param name="newDiff">New difficulty.</param>
	public virtual void SetDifficulty(int newDiff) {
		// First make sure the pip arrays are the same size.

		if (pipsBkg.Length != pipsMain.Length || pipsBkg.Length != pipColours.Length) {
			Debug.Log("Error: Difficulty pip arrays have differing lengths - could not continue setting difficulty.");
			return;
		} else {
			// then, clamp our new difficulty value
			newDiff = Mathf.Clamp(newDiff, 0, pipsBkg.Length - 1);

			// and iterate through both sets of sprites, setting the background ones to the appropriate color, and the freground ones to the appropriate colour OR hiding them.
			for (int i = 0; i < pipsBkg.Length; i++) {
				pipsBkg[i].SetColor(pipColours[newDiff]);
				pipsMain[i].SetColor(pipColours[newDiff]);

				if (i > newDiff) pipsMain[i].SetColor(Color.clear);				// if this is beyond the current level then obscure it.
			}
		}
	}
}
