/*
 * A Button with a lock overlay and a passed state. The Locked and Passed setters keep
 * lockedGraphic and socialWinner in step with the flags, so both references must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(Image))]
[AddComponentMenu("UI/Button Lockable", 30)]
public class UIButtonLockable : Button
{
	public bool isLocked = false;
	public Image lockedGraphic;

	public bool isPassed = false;
	public Button socialWinner;

	public bool Locked {
		get { 
			return isLocked;
		} 
		set { 
			isLocked = value;
			lockedGraphic.enabled = isLocked;
			// Locking clears isPassed only; socialWinner keeps its interactable value until Passed
			// is set.
			if (isLocked) {
				isPassed = false;
			}
		}
	}

	public bool Passed {
		get { 
			return isPassed;
		} 
		set { 
			isPassed = value;
			socialWinner.interactable = isPassed;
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
}
