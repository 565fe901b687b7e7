using UnityEngine;

// The dealer's stats panel: one stat bar for each of a weapon's characteristics.
[System.Serializable]
public class StatsManager : MonoBehaviour
{
	public virtual void UpdateStatsDisplay(Weapon weapon)
	{
		StatisticDiffer[] bars = (StatisticDiffer[])GetComponentsInChildren<StatisticDiffer>();
		for (int i = 0; i < bars.Length; i++)
		{
			CharacteristicInfo info = GlobalControl.SELFREFERENCE.GetCharacteristicInfo(weapon.weaponID, i);
			StartCoroutine(bars[i].LerpBar(info.name, bars[i].barValue * info.maxValue, info.currentValue, info.maxValue, 0.5f, false));
		}
	}
}
