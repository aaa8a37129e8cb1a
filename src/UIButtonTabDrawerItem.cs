/*
 * A tab drawer button with separate lock and selection flags, each paired with a graphic that its
 * methods show or hide together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(CanvasRenderer))]
[AddComponentMenu("UI/Button Tab Drawer Item", 33)]
public class UIButtonTabDrawerItem : Button
{
	public bool isLocked = false;
	public Image lockedGraphic;

	public bool isSelected = false;
	public Image selectedGraphic;

	public bool Locked {
		get { 
			return isLocked;
		} 
		set { 
			isLocked = value;
			lockedGraphic.enabled = isLocked;
			// Locking through the property also deselects, while Lock() alone leaves the selection
			// as it is.
			if (isLocked) {
				Unselected();
			}
		}
	}

	// Manual
	public void Lock()
	{
		isLocked = true;
		lockedGraphic.enabled = true;
	}
	
	public void Unlock()
	{
		isLocked = false;
		lockedGraphic.enabled = false;
	}

	public void Selected()
	{
		isSelected = true;
		selectedGraphic.enabled = true;
	}
	
	public void Unselected()
	{
		isSelected = false;
		selectedGraphic.enabled = false;
	}
}
