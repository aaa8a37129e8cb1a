/*
 * Plain enumerations for the bikes, tracks, colours, scenes and settings the game chooses between;
 * none sets explicit values, so members number from zero in declared order.
 */
namespace UIGlobals
{
	// Member order matters: StageData stores these as int and the options cycle them by index.
	public enum BikeClass { Lagenda, LC135, Petronas, Any }
	public enum TrackLocation { Malaysia, Indonesia, Japan, Any }
	public enum BikeColors { Lagenda_Orange, Lagenda_Red, Lagenda_White, Lagenda_ZR, LC135_Black, LC135_Blue, LC135_Orange, Petronas }
	public enum RiderColors { Lagenda_Orange, LC135, Obrinor }
	public enum ReleaseSetting { Published, Test, Beta }
	public enum UpgradedStage { None, NewTrack, NewBike, Completed_Stage, Completed_All }
	public enum Vernacular { English, BahasaMalaysia }
	public enum SceneNames { MenuStart, MenuLoading, MenuMain, MenuEnd, TrackMalaysia, TrackIndonesia, TrackJapan, GameHUD }
	/// <summary>
	/// The int value of GraphicSetting indexes QualityMode.qualityLevels, so Fast, Good and
	/// Advanced pick entries 0, 1 and 2, which are levels 1, 3 and 5 by default.
	/// </summary>
	public enum GraphicSetting { Fast, Good, Advanced }
	public enum UnitSetting { Metric, US }
	public enum SteeringControl { Tilt, Joystick }
	public enum HorizonControl { None, KeepLevel }
	public enum SteeringHand { Left, Right }
}
