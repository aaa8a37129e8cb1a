/*
 * Keeps a UIGlobals.TrackLocation field preset to Japan, alongside a public debug method.
 */
using UnityEngine;
using Parse;
using System.Xml.Serialization;

public class TestLeaderboard : MonoBehaviour
{
	UIGlobals.TrackLocation track = UIGlobals.TrackLocation.Japan;
	
	#region Debug
	public void CreateDummyEntries()
	{
	}
	
	#endregion
}
