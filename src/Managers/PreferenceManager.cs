/*
 * Keeps the player's settings in PreferenceData, whose field initializers act as defaults. Awake
 * overwrites each saved field from PlayerPrefs and falls back to its current value. Start restores
 * the saved language through Manager.Language after every Awake has run. SavePlayerPrefs writes
 * everything back together with the current language, and one shared Steering setting decides
 * which of the two sensitivities the getter and setter use.
 */
using UnityEngine;
using UIGlobals;

namespace Managers
{
	/// <summary>Player settings, kept in PlayerPrefs; the fields' initial values are the defaults.</summary>
	[System.Serializable]
	public class PreferenceData
	{
		public BikeClass CurrentBikeClass = BikeClass.Lagenda;
		public GraphicSetting Graphics = GraphicSetting.Good;
		public UnitSetting Units = UnitSetting.Metric;
		public SteeringControl Steering = SteeringControl.Tilt;
		public HorizonControl Horizon = HorizonControl.None;
		public SteeringHand Hand = SteeringHand.Right;
		/// <summary>
		/// Both sensitivities default to 0 because they have no initializer.
		/// </summary>
		public float TiltSensitivity;
		public float JoystickSensitivity;
		// Build constants, not saved
		public string SoftwareName = "Ralleria";
		public string SoftwareVersion = "1.0.0";
	}

	/// <summary>Build settings and the player's saved preferences.</summary>
	public class PreferenceManager : MonoBehaviour
	{
		/// <summary>
		/// Release, data version and debug flag are serialized settings, never read from or written
		/// to PlayerPrefs.
		/// </summary>
		[SerializeField] private ReleaseSetting release = ReleaseSetting.Published;
		[SerializeField] private int dataVersion = 1;
		[SerializeField] private bool debugEnabled;
		[SerializeField] private PreferenceData data = new PreferenceData();

		public PreferenceData Data { get { return data; } }
		public ReleaseSetting Release { get { return release; } }
		public int DataVersion { get { return dataVersion; } }
		public bool DebugEnabled { get { return debugEnabled; } }

		public string Version()
		{
			return data.SoftwareName + " v" + data.SoftwareVersion;
		}

		private void Awake()
		{
			// Enums are stored as ints; on a first run the key is missing and the default, e.g.
			// Lagenda, is kept.
			data.CurrentBikeClass = (BikeClass)PlayerPrefs.GetInt("CurrentBikeClass", (int)data.CurrentBikeClass);
			data.Graphics = (GraphicSetting)PlayerPrefs.GetInt("Graphics", (int)data.Graphics);
			data.Units = (UnitSetting)PlayerPrefs.GetInt("Units", (int)data.Units);
			data.Steering = (SteeringControl)PlayerPrefs.GetInt("Steering", (int)data.Steering);
			data.Horizon = (HorizonControl)PlayerPrefs.GetInt("Horizon", (int)data.Horizon);
			data.Hand = (SteeringHand)PlayerPrefs.GetInt("Hand", (int)data.Hand);
			data.TiltSensitivity = PlayerPrefs.GetFloat("TiltSensitivity", data.TiltSensitivity);
			data.JoystickSensitivity = PlayerPrefs.GetFloat("JoystickSensitivity", data.JoystickSensitivity);
		}

		/// <summary>Restores the saved language once every manager has woken.</summary>
		private void Start()
		{
			// Without a saved language the game starts in English.
			Manager.Language.SetPrevious((Vernacular)PlayerPrefs.GetInt("Language", (int)Vernacular.English));
		}

		public void SavePlayerPrefs()
		{
			PlayerPrefs.SetInt("CurrentBikeClass", (int)data.CurrentBikeClass);
			PlayerPrefs.SetInt("Graphics", (int)data.Graphics);
			PlayerPrefs.SetInt("Units", (int)data.Units);
			PlayerPrefs.SetInt("Steering", (int)data.Steering);
			PlayerPrefs.SetInt("Horizon", (int)data.Horizon);
			PlayerPrefs.SetInt("Hand", (int)data.Hand);
			PlayerPrefs.SetFloat("TiltSensitivity", data.TiltSensitivity);
			PlayerPrefs.SetFloat("JoystickSensitivity", data.JoystickSensitivity);
			PlayerPrefs.SetInt("Language", (int)Manager.Language.CurrentLanguage);
			PlayerPrefs.Save();
		}

		public void SaveBikeClass()
		{
			PlayerPrefs.SetInt("CurrentBikeClass", (int)data.CurrentBikeClass);
			PlayerPrefs.Save();
		}

		/// <summary>Sets the sensitivity of the current steering mode.</summary>
		public void SetControllerSensitivity(float value)
		{
			// This changes only memory; SavePlayerPrefs must run for the value to persist.
			if (data.Steering == SteeringControl.Tilt) data.TiltSensitivity = value;
			else data.JoystickSensitivity = value;
		}

		public float GetControllerSensitivity()
		{
			return (data.Steering == SteeringControl.Tilt) ? data.TiltSensitivity : data.JoystickSensitivity;
		}
	}
}
