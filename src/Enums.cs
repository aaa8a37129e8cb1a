/// <summary>
/// Shared enums for audio, leaderboard, keyboard, engine and profile states; Track places
/// collectables of the Time, Logo and Boost kinds.
/// </summary>
public enum AudioActivity { Standby, Chorus_Starts, Chorus_Ends }
public enum CollectableType { Time, Logo, Boost }
public enum LeaderboardActivity { REQUESTING, PROCESSING, UPDATED, ERROR }
public enum KeyboardInput { Username, Numeric, AlphaNumeric }
public enum ENGINE_STATE { Idle, Accelerate, Brake, EngineBrake, Rev }
public enum ProfileActivity
{
	LoginSessionCurrent, LoginSessionExpired, LoginSuccess, LoginError, LogoutSuccess,
	UserCreateSuccess, UserCreateError, UserSaveSuccess, UserSaveError, UserUpdateLocalSuccess,
	ServerError, ConnectionError, UnknownConnectionError
}
