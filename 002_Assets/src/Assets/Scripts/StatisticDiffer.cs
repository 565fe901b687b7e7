/*
 * Runs a bar's width from one value to another in a coroutine. Each frame sets the scale to the
 * interpolated value over maxValue, clamped to 0–1. barValue keeps the last fraction shown, so a
 * later run can start from it.
 */
using System.Collections;
using UnityEngine;

// A stat bar of the purchase popups: it shows a statistic's name and runs its bar from one value to another.
[System.Serializable]
public class StatisticDiffer : MonoBehaviour
{
	public SpriteText decscriptionText;
	public SpriteText statName;
	public Transform bar;
	public float barValue;
	public bool barShown = true;

	public virtual IEnumerator LerpBar(string name, float fromValue, float toValue, float maxValue, float time, bool hideAfter)
	{
		Show(true);
		if (statName) statName.Text = name;
		float startTime = Time.time;
		float progress = 0;
		while (progress < 1)
		{
			// A time of zero or less finishes in one step. From 2 to 6 of 10 over 0.5 s, at 0.25 s
			// the value is 4 and the bar is 0.4 wide.
			progress = time > 0 ? Mathf.Clamp01((Time.time - startTime) / time) : 1;
			SetBar(Mathf.Lerp(fromValue, toValue, progress) / maxValue);
			yield return null;
		}
		if (hideAfter) Show(false);
	}

	public virtual void Show(bool showBar)
	{
		barShown = showBar;
		if (bar) bar.gameObject.SetActive(showBar);
	}

	public virtual void Show(bool showBar, string description)
	{
		Show(showBar);
		if (decscriptionText) decscriptionText.Text = description;
	}

	private void SetBar(float value)
	{
		barValue = Mathf.Clamp01(value);
		if (bar)
		{
			Vector3 scale = bar.localScale;
			scale.x = barValue;
			bar.localScale = scale;
		}
	}
}
