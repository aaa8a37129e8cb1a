using UnityEngine;

namespace Ralleria.Race
{
	/// <summary>Counts the time bonuses collected in a race.</summary>
	public class Scoring : MonoBehaviour
	{
		private int timeBonus;

		public void AddTimeBonus(int count) { timeBonus += count; }

		public int TimeBonus() { return timeBonus; }

		/// <summary>The count zero-padded to digits, e.g. 3 with 4 digits gives "0003".</summary>
		public string TimeBonusFormatted(int digits)
		{
			return timeBonus.ToString("D" + digits);
		}
	}
}
