using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;

public class Leaderboard : MonoBehaviour {

	public delegate void LeaderboardEvent(LeaderboardActivity action);

	public static event LeaderboardEvent OnLeaderboard;

	private List<LeaderboardData> players;

	public List<LeaderboardData> Players {
		get { return players; }
	}

	#region Mono
	// Use this for initialization
	void Start () {
	
	}
	#endregion

	/// <summary>
	/// Gets the players.  Builds a list of player names on the current track.  Nothing will fire when a new track is added.. so 
	/// don't call it until there should be something in the leaderboard.
	/// </summary>
	public void GetPlayers (UIGlobals.TrackLocation trackEnum, UIGlobals.BikeClass bikeEnum) {

		// Initialise some steps in processing
		PublishEvent(LeaderboardActivity.REQUESTING);
		
		// The new list replaces Players at once and is filled in place. Readers can see it empty
		// or partly filled until UPDATED.
		List<LeaderboardData> list = players = new List<LeaderboardData> ();

		string trackClass = trackEnum.ToString ();
		string bikeClass = bikeEnum.ToString ();

		// Make the query
		ParseQuery<ParseObject> query;

		// Fetches up to 100 rows from the class named after the track, fastest time first.
		if (bikeEnum == UIGlobals.BikeClass.Any) { 
			query = ParseObject.GetQuery (trackClass).OrderBy ("timeSecs").Limit (100);
		} else {
			query = ParseObject.GetQuery (trackClass).WhereEqualTo ("bikeClass", bikeClass).OrderBy ("timeSecs").Limit (100);
		}

		// Async query 
		query.FindAsync().ContinueWith(task =>  {

			// A later GetPlayers has replaced this lookup: its answer belongs to no list shown.
			if (list != players) return;

			// Raises ERROR, or PROCESSING then UPDATED. REQUESTING was raised before the query.
			if (task.IsCanceled || task.IsFaulted) {
				PublishEvent(LeaderboardActivity.ERROR);
			} else {

				PublishEvent(LeaderboardActivity.PROCESSING);

				// Retrieve the objects
                IEnumerable<ParseObject> results = task.Result;

				// This is the data we want to rank at this point.
				foreach (ParseObject obj in results) {
					list.Add(new LeaderboardData 				{ 
						PlayerName = obj.Get<string> ("racingName"), 
						PlayerBike = obj.Get<string>("bikeClass"), 
						PlayerCountryCode = obj.Get<string>("countryCode"), 
						PlayerTime = obj.Get<float>("timeSecs")
					});
				}
				PublishEvent(LeaderboardActivity.UPDATED);
			}
		});
	}

	private void PublishEvent(LeaderboardActivity action) {
		if (OnLeaderboard != null) { OnLeaderboard(action); }
	}
}
