using UnityEngine;
using Managers;

namespace Ralleria.Race
{
	/// <summary>Sets the engine quality level from the graphics preference, and puts back the previous one.</summary>
	public class QualityMode : MonoBehaviour
	{
		/// <summary>Quality level for each UIGlobals.GraphicSetting (Fast, Good, Advanced).</summary>
		[SerializeField] private int[] qualityLevels = { 1, 3, 5 };
		private int previousLevel = -1;

		public void SetGraphics()
		{
			previousLevel = QualitySettings.GetQualityLevel();
			QualitySettings.SetQualityLevel(qualityLevels[(int)Manager.Preference.Data.Graphics]);
		}

		public void Revert()
		{
			if (previousLevel < 0) return;
			QualitySettings.SetQualityLevel(previousLevel);
			previousLevel = -1;
		}
	}
}
