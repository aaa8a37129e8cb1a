using UnityEngine;

/// <summary>One BikesParent entry: the bike's root, its painted parts and its number plates.</summary>
[System.Serializable]
public class Bike
{
	public GameObject bikeParent;
	public GameObject[] bikeParts;
	public GameObject[] numberPlate;
}
