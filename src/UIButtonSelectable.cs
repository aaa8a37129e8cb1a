/*
 * A Button whose Selected and Unselected calls set isSelected and show or hide selectedGraphic
 * together; selectedGraphic must be assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(Image))]
[AddComponentMenu("UI/Button Selectable", 32)]
public class UIButtonSelectable : Button
{
	public bool isSelected = false;
	public Image selectedGraphic;
	
	// Manual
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
