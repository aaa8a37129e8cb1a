using UnityEngine;

/// <summary>
/// Start is empty, so this component does nothing when attached.
/// </summary>
public class TestKeyboard : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
}
