using System;
using UnityEngine;

namespace Modules
{
	/// <summary>Opens the game's web addresses (settings) in the browser.</summary>
	public class SocialModule : MonoBehaviour
	{
		[SerializeField] private string fansPageAddress = "https://example.com/fans";
		[SerializeField] private string shareAddress = "https://example.com/share";
		[SerializeField] private string betaGroupAddress = "https://example.com/beta";
		[SerializeField] private string websiteAddress = "https://example.com/";
		/// <summary>The escaped message is appended to this address.</summary>
		[SerializeField] private string shareWinnerAddress = "https://example.com/share?text=";

		public void OpenRalleriaFansPage() { Application.OpenURL(fansPageAddress); }
		public void OpenShareBrowser() { Application.OpenURL(shareAddress); }
		public void OpenBetaGroup() { Application.OpenURL(betaGroupAddress); }
		public void OpenRalleriaWebsite() { Application.OpenURL(websiteAddress); }

		public void OpenShareWinner(string text)
		{
			// The message is escaped so it stays a single query value. For example, "a b&c"
			// becomes a%20b%26c.
			Application.OpenURL(shareWinnerAddress + Uri.EscapeDataString(text));
		}
	}
}
