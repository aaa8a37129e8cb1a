/*
 * On each F1 press, looks up and logs the country name for code MY. It then counts the names
 * containing Aus and logs the single matching code, "Nothing found", or the number of matches.
 */
using UnityEngine;

public class TestInternational : MonoBehaviour 
{
private InternationalCodes ic;
private string countryName = string.Empty;
private string countryCode = string.Empty;

	void Start()
	{
		ic = this.gameObject.AddComponent<InternationalCodes>();
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F1))
		{
			string code = "MY";
			string namePart1 = "Aus";

			if(ic.IsCountryCode(code))
				countryName = ic.GetCountryName(code);
			Debug.Log("Country Name: "+countryName);
			
			int results = ic.FindContainsMatch(namePart1);
			if(results == 1)	
			{
				Debug.Log("Country Code: "+ic.GetCountryCode(namePart1));
			}
			else if(results == 0)
				Debug.Log("Nothing found");
			else
			{
				Debug.Log("Mulitple matches found "+results);
			}
		}
	}

}
