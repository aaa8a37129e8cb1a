/*
 * Drives a leaderboard screen where the player picks a track and a bike class from two tab
 * drawers, asks a Leaderboard component for matching player records, and lays the results out as
 * rows in a scrolling panel. Lookup disables the drawers, clears the old rows, sets
 * waitingForParse and calls GetPlayers. The static Leaderboard.OnLeaderboard event only stores the
 * latest activity, and Update polls that stored value every frame to drive the loading indicator.
 * Rows are built and the drawers re-enabled on UPDATED, while ERROR re-enables the drawers without
 * building rows. Start creates the Leaderboard component, so Lookup depends on Start having run
 * first.
 */
using UnityEngine;
using UnityEngine.UI;

using Extensions;
using Managers;

public class UISubMenuLeaderboard : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private Text textLeaderboardHeader;
	[SerializeField]
	private Button buttonLeaderboardRefresh;
	[SerializeField]
	private Button buttonLeaderboardClose;
	
	[SerializeField]
	private GameObject panelItems;
	[SerializeField]
	private UILeaderboardItem leaderboardItem;
	[SerializeField]
	private UILeaderboardItem leaderboardItemBlank;
	[SerializeField]
	private Scrollbar scrollbar;
	[SerializeField]
	private Image scrollLeaderboardHandle;
	/// <summary>
	/// Found on the same GameObject in Start; used to return to the parent menu on close and,
	/// through its IC member, to fetch flag sprites.
	/// </summary>
	private UIMenuMain parent;

	[SerializeField]
	private UILoadingIndicator loading;
	/// <summary>
	/// True from Lookup until Update sees UPDATED or ERROR; while true, Update polls
	/// leaderboardActivity and OnClickTabDrawer ignores clicks.
	/// </summary>
	private bool waitingForParse = false;

	private Leaderboard leaderboard;
	/// <summary>
	/// Written only by the OnLeaderboard handler and read each frame by Update, so the event and
	/// the polling never touch the UI at the same time.
	/// </summary>
	private LeaderboardActivity leaderboardActivity;

	/// <summary>
	/// Both selections start at their enum's zero value until a selection button changes them, and
	/// they are what Lookup passes to GetPlayers.
	/// </summary>
	private UIGlobals.TrackLocation currentTrack;
	private UIGlobals.BikeClass currentBike;

	[SerializeField]
	private Animator trackTabDrawer;
	[SerializeField]
	private UIButtonTabDrawer buttonTrackSelect;
	[SerializeField]
	private UIButtonSelectable buttonTrack1;
	[SerializeField]
	private UIButtonSelectable buttonTrack2;
	[SerializeField]
	private UIButtonSelectable buttonTrack3;
	/// <summary>
	/// Snapshot of currentTrack taken when the track drawer button is clicked; OnTrackSelect
	/// compares against it to decide whether a new lookup is needed.
	/// </summary>
	private UIGlobals.TrackLocation previousTrack;

	[SerializeField]
	private Animator bikeTabDrawer;
	[SerializeField]
	private UIButtonTabDrawer buttonBikeSelect;
	[SerializeField]
	private UIButtonSelectable buttonBike1;
	[SerializeField]
	private UIButtonSelectable buttonBike2;
	[SerializeField]
	private UIButtonSelectable buttonBike3;
	[SerializeField]
	private UIButtonSelectable buttonBike4;
	private UIGlobals.BikeClass previousBike;
	#endregion

	#region Start & Destroy
	/// <summary>
	/// The events are static, so unsubscribing in OnDisable stops them from calling into a disabled
	/// or destroyed menu.
	/// </summary>
	private void OnEnable()
	{
		LanguageManager.OnLanguageChanged += OnLanguageChanged;
		CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
		Leaderboard.OnLeaderboard += OnLeaderboard;
	}

	private void OnDisable()
	{
		LanguageManager.OnLanguageChanged -= OnLanguageChanged;
		CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
		Leaderboard.OnLeaderboard -= OnLeaderboard;
	}

	private void Start()
	{
		parent = gameObject.GetComponent<UIMenuMain>();

		// The Leaderboard is created here at runtime rather than assigned in the inspector.
		leaderboard = gameObject.AddComponent<Leaderboard>();

		SetTabDrawerLabels();
	}
	#endregion

	#region Update
	/// <summary>
	/// REQUESTING shows the indicator, PROCESSING only changes its text, UPDATED hides it and
	/// builds the rows, and ERROR leaves it visible with the error text.
	/// </summary>
	private void Update()
	{
		if (waitingForParse)
		{
			switch (leaderboardActivity)
			{
				case LeaderboardActivity.REQUESTING:
					{
						loading.Information("Requesting");
						loading.Show();
						break;
					}
				case LeaderboardActivity.PROCESSING:
					{
						loading.Information("Processing");
						break;
					}
				case LeaderboardActivity.UPDATED:
					{
						loading.Information("Updated");
						loading.Hide();
						waitingForParse = false;
						EnableTabDrawers(true);
						BuildList();
						break;
					}
				case LeaderboardActivity.ERROR:
					{
						loading.Information("*** ERROR ***");
						waitingForParse = false;
						EnableTabDrawers(true);
						break;
					}
			}
		}
	}
	#endregion

	#region Commands
	/// <summary>
	/// Close plays the back sound, resets both drawers to standby, hides the indicator and returns
	/// to the parent menu; any other button plays a click, and only refresh goes on to run a new
	/// lookup.
	/// </summary>
	public void OnClick(Button button)
	{
		if (button == buttonLeaderboardClose)
		{
			Manager.Audio.PlayMenuBack();
			// Hide any drawers
			HideTabDrawers();
			loading.Hide();
			parent.ShowParent();
		}
		else
		{
			Manager.Audio.PlayMenuClick();

			if (button == buttonLeaderboardRefresh)
			{
				CloseAnyTabDrawers();
				Lookup();
			}
		}
	}

	/// <summary>
	/// Toggles the clicked drawer, and opening one first closes the other, so at most one drawer is
	/// open at a time.
	/// </summary>
	public void OnClickTabDrawer(UIButtonTabDrawer button)
	{
		if (waitingForParse) { return; }

		Manager.Audio.PlayMenuTabDrawer();

		if (button == buttonTrackSelect)
		{
			previousTrack = currentTrack;

			if (buttonTrackSelect.isOpen)
			{
				trackTabDrawer.Play("MenuTrack_close");
				buttonTrackSelect.Close();
			}
			else
			{
				if (buttonBikeSelect.isOpen)
				{
					bikeTabDrawer.Play("MenuBike_close");
					buttonBikeSelect.Close();
				}

				trackTabDrawer.Play("MenuTrack_open");
				buttonTrackSelect.Open();
			}
		}
		else if (button == buttonBikeSelect)
		{
			previousBike = currentBike;

			if (buttonBikeSelect.isOpen)
			{
				bikeTabDrawer.Play("MenuBike_close");
				buttonBikeSelect.Close();
			}
			else
			{
				if (buttonTrackSelect.isOpen)
				{
					trackTabDrawer.Play("MenuTrack_close");
					buttonTrackSelect.Close();
				}

				bikeTabDrawer.Play("MenuBike_open");
				buttonBikeSelect.Open();
			}
		}
	}

	/// <summary>
	/// The drawers are disabled before the request so the selection cannot change mid-request, and
	/// the flag is set before GetPlayers so Update starts polling on the next frame.
	/// </summary>
	public void Lookup()
	{
		EnableTabDrawers(false);
		RemoveList();
		waitingForParse = true;
		leaderboard.GetPlayers(currentTrack, currentBike);
	}
	#endregion

	#region Subscribers
	/// <summary>
	/// Only a track that differs from previousTrack moves the highlight, relabels the drawer and
	/// runs a lookup, and the drawers close either way. For example, with the drawer opened on
	/// Malaysia, picking Malaysia again only closes it.
	/// </summary>
	public void OnTrackSelect(UIButtonSelectable button)
	{
		Manager.Audio.PlayMenuClick();

		if (button == buttonTrack1) { currentTrack = UIGlobals.TrackLocation.Malaysia; }
		else if (button == buttonTrack2) { currentTrack = UIGlobals.TrackLocation.Indonesia; }
		else if (button == buttonTrack3) { currentTrack = UIGlobals.TrackLocation.Japan; }

		if (currentTrack != previousTrack)
		{
			ClearSelectTrackButtons();

			button.Selected();
			buttonTrackSelect.GetComponentInChildren<Text>().text = currentTrack.ToString();

			Lookup();
		}

		CloseAnyTabDrawers();
	}

	/// <summary>
	/// Works like OnTrackSelect; the display strings chosen here are the same ones used in
	/// SetTabDrawerLabels and BuildList.
	/// </summary>
	public void OnBikeSelect(UIButtonSelectable button)
	{
		Manager.Audio.PlayMenuClick();

		if (button == buttonBike1) { currentBike = UIGlobals.BikeClass.Lagenda; }
		else if (button == buttonBike2) { currentBike = UIGlobals.BikeClass.Petronas; }
		else if (button == buttonBike3) { currentBike = UIGlobals.BikeClass.LC135; }
		else if (button == buttonBike4) { currentBike = UIGlobals.BikeClass.Any; }

		if (currentBike != previousBike)
		{
			ClearSelectBikeButtons();

			button.Selected();
			string theLabel = string.Empty;

			switch (currentBike)
			{
				case UIGlobals.BikeClass.Lagenda: { theLabel = "Lagenda 115Z "; break; }
				case UIGlobals.BikeClass.LC135: { theLabel = "135 LC"; break; }
				case UIGlobals.BikeClass.Petronas: { theLabel = "Petronas Ralleria-CKJ"; break; }
				case UIGlobals.BikeClass.Any: { theLabel = "Any"; break; }
			}

			Text currentLabel = buttonBikeSelect.GetComponentInChildren<Text>();
			currentLabel.text = theLabel;
			// Marks the label for a layout rebuild so the new text width is picked up.
			currentLabel.SetLayoutDirty();

			Lookup();
		}

		CloseAnyTabDrawers();
	}
	#endregion

	#region State Controllers
	private void EnableTabDrawers(bool mode)
	{
		buttonTrackSelect.interactable = mode;
		buttonBikeSelect.interactable = mode;
	}

	private void ClearSelectTrackButtons()
	{
		buttonTrack1.Unselected();
		buttonTrack2.Unselected();
		buttonTrack3.Unselected();
	}

	private void ClearSelectBikeButtons()
	{
		buttonBike1.Unselected();
		buttonBike2.Unselected();
		buttonBike3.Unselected();
		buttonBike4.Unselected();
	}

	/// <summary>
	/// Sets both drawer headers from the current selections, names every option button, and marks
	/// the first track and first bike buttons as selected.
	/// </summary>
	private void SetTabDrawerLabels()
	{
		buttonTrackSelect.GetComponentInChildren<Text>().text = currentTrack.ToString();
		buttonTrack1.GetComponentInChildren<Text>().text = "Malaysia";
		buttonTrack2.GetComponentInChildren<Text>().text = "Indonesia";
		buttonTrack3.GetComponentInChildren<Text>().text = "Japan";
		buttonTrack1.Selected();
		buttonTrack2.Unselected();
		buttonTrack3.Unselected();

		string theLabel = string.Empty;

		switch (currentBike)
		{
			case UIGlobals.BikeClass.Lagenda: { theLabel = "Lagenda 115Z "; break; }
			case UIGlobals.BikeClass.LC135: { theLabel = "135 LC"; break; }
			case UIGlobals.BikeClass.Petronas: { theLabel = "Petronas Ralleria-CKJ"; break; }
			case UIGlobals.BikeClass.Any: { theLabel = "Any"; break; }
		}

		Text currentLabel = buttonBikeSelect.GetComponentInChildren<Text>();
		currentLabel.text = theLabel;
		currentLabel.SetLayoutDirty();

		// buttonBike2 holds Petronas and buttonBike3 holds LC135, matching the mapping in
		// OnBikeSelect.
		buttonBike1.GetComponentInChildren<Text>().text = "Lagenda 115Z ";
		buttonBike3.GetComponentInChildren<Text>().text = "135 LC";
		buttonBike2.GetComponentInChildren<Text>().text = "Petronas Ralleria-CKJ";
		buttonBike4.GetComponentInChildren<Text>().text = "Any";
		buttonBike1.GetComponentInChildren<Text>().SetLayoutDirty();

		buttonBike1.Selected();
		buttonBike2.Unselected();
		buttonBike3.Unselected();
		buttonBike4.Unselected();
	}

	private void CloseAnyTabDrawers()
	{
		if (buttonTrackSelect.isOpen)
		{
			trackTabDrawer.Play("MenuTrack_close");
			buttonTrackSelect.Close();
		}

		if (buttonBikeSelect.isOpen)
		{
			bikeTabDrawer.Play("MenuBike_close");
			buttonBikeSelect.Close();
		}
	}

	/// <summary>
	/// Unlike CloseAnyTabDrawers, this plays the standby states on both drawers unconditionally,
	/// and it is used when leaving the menu.
	/// </summary>
	private void HideTabDrawers()
	{
		trackTabDrawer.Play("MenuTrack_standby");
		bikeTabDrawer.Play("MenuBike_standby");

		buttonTrackSelect.Close();
		buttonBikeSelect.Close();
	}
	#endregion

	#region Subscribers
	private void OnLeaderboard(LeaderboardActivity activity)
	{
		leaderboardActivity = activity;
	}

	/// <summary>
	/// The blank spacer rows are UILeaderboardItem too, so they are removed along with the player
	/// rows; Destroy takes effect at the end of the frame.
	/// </summary>
	private void RemoveList()
	{
		UILeaderboardItem[] items = panelItems.GetComponentsInChildren<UILeaderboardItem>();

		foreach (UILeaderboardItem item in items)
		{
			Destroy(item.gameObject);
		}
	}

	/// <summary>
	/// Builds a blank spacer, then one row per player with a 1-based rank, then a second blank.
	/// </summary>
	private void BuildList()
	{
		bool toggle = true;
		RectTransform panelContainer = panelItems.GetComponent<RectTransform>();
		bool rowToggle = true;

		int itemCount = leaderboard.Players.Count;
		UILeaderboardItem blank = Instantiate(leaderboardItemBlank, Vector3.zero, Quaternion.identity) as UILeaderboardItem;
		blank.transform.SetParent(panelItems.gameObject.transform, false);

		for (int i = 0; i < itemCount; i++)
		{
			UILeaderboardItem item = Instantiate(leaderboardItem, Vector3.zero, Quaternion.identity) as UILeaderboardItem;
			item.transform.SetParent(panelItems.gameObject.transform, false);

			item.Rank = (i + 1).ToString();
			item.Name = leaderboard.Players[i].PlayerName;

			// The bike is matched against enum names as strings; a record matching none of the
			// three keeps whatever Bike text the new row already holds.
			if (leaderboard.Players[i].PlayerBike == UIGlobals.BikeClass.Lagenda.ToString()) { item.Bike = "Lagenda 115Z "; }
			else if (leaderboard.Players[i].PlayerBike == UIGlobals.BikeClass.LC135.ToString()) { item.Bike = "135 LC"; }
			else if (leaderboard.Players[i].PlayerBike == UIGlobals.BikeClass.Petronas.ToString()) { item.Bike = "Petronas Ralleria-CKJ"; }

			item.Flag.sprite = parent.IC.GetFlag(leaderboard.Players[i].PlayerCountryCode);
			item.Country = leaderboard.Players[i].PlayerCountryCode;
			item.Time = TimeDisplay.BuildTimeSpan(leaderboard.Players[i].PlayerTime);

			// XOR with true flips rowToggle every row: the first player row gets 0.9 grey, the
			// second 0.8, and so on alternately.
			rowToggle ^= toggle;
			if (rowToggle)
			{
				item.Background.color = new Color(0.8f, 0.8f, 0.8f);
			}
			else
			{
				item.Background.color = new Color(0.9f, 0.9f, 0.9f);
			}
		}

		UILeaderboardItem blank2 = Instantiate(leaderboardItemBlank, Vector3.zero, Quaternion.identity) as UILeaderboardItem;
		blank2.transform.SetParent(panelItems.gameObject.transform, false);

		itemCount += 2;	// Add the additional blanks.
		// With 10 players, itemCount becomes 12 and the panel height is 12 * 40 = 480.
		panelContainer.sizeDelta = new Vector2(0, (itemCount * 40.0f));	// 40.0f is the row height.
		scrollbar.value = 1.0f;
	}

	private void OnCanvasRefresh()
	{
		// Recolours the scroll handle with the canvas highlight and the first three bike buttons
		// with fixed colours.
		scrollLeaderboardHandle.gameObject.GetComponent<Image>().color = Manager.Canvas.CurrentHilight;
		buttonBike1.GetComponent<Image>().color = UIGlobals.UIColor32.Lagenda;
		buttonBike2.GetComponent<Image>().color = UIGlobals.UIColor32.Obrinor;
		buttonBike3.GetComponent<Image>().color = UIGlobals.UIColor32.LC135;
	}

	private void OnLanguageChanged()
	{
		// The header text is refreshed only when the language-changed event fires.
		textLeaderboardHeader.text = Manager.Language.GetString("labelLeaderboardHeader");
	}
	#endregion
}
