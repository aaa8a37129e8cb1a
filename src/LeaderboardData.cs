/*
 * Plain record for one leaderboard entry: a racing name, a bike class, a country code and a time.
 * It can be built empty or filled through the constructor, and its properties get and set the
 * fields without any checks.
 */
using UnityEngine;

public class LeaderboardData {

	private string playerName;
	private string playerBike;
	private string playerCountryCode;
	private float playerTime;

	#region Constructors
	/// <summary>
	/// Empty strings and a zero time, so readers never see null from an empty record.
	/// </summary>
	public LeaderboardData() {
		playerName = string.Empty;
		playerBike = string.Empty;
		playerCountryCode = string.Empty;
		playerTime = 0.0f;
	}

	public LeaderboardData(string playerName, string playerBike, string playerCountryCode, float playerTime) {
		this.playerName = playerName;
		this.playerBike = playerBike;
		this.playerCountryCode = playerCountryCode;
		this.playerTime = playerTime;
	}
	#endregion

	public string PlayerName 
	{
		get {
			return playerName;
		}
		set {
			playerName = value;
		}
	}

	public string PlayerBike 
	{
		get {
			return playerBike;
		}
		set {
			playerBike = value;
		}
	}

	public string PlayerCountryCode 
	{
		get {
			return playerCountryCode;
		}
		set {
			playerCountryCode = value;
		}
	}

	/// <summary>
	/// Holds the time in seconds as read from the leaderboard query; no rounding or validation is
	/// applied.
	/// </summary>
	public float PlayerTime 
	{
		get {
			return playerTime;
		}
		set {
			playerTime = value;
		}
	}
}
