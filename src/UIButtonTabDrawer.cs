using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[AddComponentMenu("UI/Button Tab Drawer", 31)]
[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(Image))]
public class UIButtonTabDrawer : Button
{
	/// <summary>
	/// openGraphic shows while the drawer is closed and closeGraphic while it is open, so each
	/// shows the next action.
	/// </summary>
	public bool isOpen = false;
	public Image openGraphic;
	public Image closeGraphic;
	
	// Start is called just before any of the Update methods is called the first time.
	protected override void Start ()
	{
		base.Start ();
		// Every drawer starts closed whatever isOpen was set to in the inspector.
		Close ();
	}

	// Manual
	public void Open()
	{
		isOpen = true;
		openGraphic.enabled = false;
		closeGraphic.enabled = true;
	}
	
	public void Close()
	{
		isOpen = false;
		openGraphic.enabled = true;
		closeGraphic.enabled = false;
	}
}
