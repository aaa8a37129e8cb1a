using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Country code to name lookup, loaded from a resource on first use.
/// </summary>
public class InternationalCodes : MonoBehaviour {

	private Dictionary<string, string> _codes;

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// Determines if supplied code is a country code.
	/// </summary>
	/// <returns><c>true</c> if this instance is country code the specified code; otherwise, <c>false</c>.</returns>
	/// <param name="code">Code.</param>
	public bool IsCountryCode(string code) {
		if (_codes == null) {
			CreateCodeList();
		}

		// Case-sensitive, exactly as the codes appear in the file.
		if (_codes.ContainsKey(code)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Determines if supplied string is a country name.
	/// </summary>
	/// <returns><c>true</c> if this instance is country name the specified country; otherwise, <c>false</c>.</returns>
	/// <param name="country">Country.</param>
	public bool IsCountryName(string country) {
		if (_codes == null) {
			CreateCodeList();
		}
		
		if (_codes.ContainsValue(country)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Gets the name of the country from a country code, or returns empty for no match
	/// </summary>
	/// <returns>The country name.</returns>
	/// <param name="code">Code.</param>
	public string GetCountryName(string code) {
		if (_codes == null) {
			CreateCodeList();
		}
		
		if (_codes.ContainsKey(code)) {
			return _codes[code];
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the code from country name, or returns empty for no match.
	/// </summary>
	/// <returns>The country code.</returns>
	/// <param name="country">Country.</param>
	public string GetCountryCode(string country) {
		if (_codes == null) {
			CreateCodeList();
		}
		
		if (_codes.ContainsValue(country)) {

			// Exact, case-sensitive name match. If two codes share a name, dictionary enumeration
			// order decides which is returned.
			return _codes.FirstOrDefault(x => x.Value == country).Key;
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns the flag sprite from the country code.
	/// </summary>
	/// <returns>The flag.</returns>
	/// <param name="code">Code.</param>
	public Sprite GetFlag(string code) {
		if (IsCountryCode(code)) {
			// Flag files are named by lower-case code, e.g. "GB" loads "UI/Flags/128/gb".
			return Resources.Load("UI/Flags/128/"+code.ToLower(), typeof(Sprite)) as Sprite;
		}
		return Resources.Load("UI/Flags/blank", typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Finds the starts with matches in the list of countries
	/// </summary>
	/// <returns>The starts with match.</returns>
	/// <param name="str">String.</param>
	public int FindStartsWithMatch(string str) {
		if (_codes == null) {
			CreateCodeList();
		}
		List<string> results = new List<string>();
		// Case-insensitive prefix match, so an empty string matches every country.
		results = _codes.Values.Where(value => value.ToLower().StartsWith(str.ToLower())).ToList();

		return results.Count;
	}

	/// <summary>
	/// Find a single string that starts the same as the supplied one.  returns string.empty if more than one found / none.
	/// </summary>
	/// <returns>The starts with match.</returns>
	/// <param name="str">String.</param>
	public string StringStartsWithMatch(string str) {
		if (_codes == null) {
			CreateCodeList();
		}
		List<string> results = new List<string>();
		results = _codes.Values.Where(value => value.ToLower().StartsWith(str.ToLower())).ToList();
		// Returns a name only when exactly one country matches.
		if (results.Count==1) {
			return results[0];
		}
		return string.Empty;
	}

	/// <summary>
	/// Gets the list of results that the string starts with
	/// </summary>
	/// <returns>The string starts with match.</returns>
	/// <param name="str">String.</param>
	public List<string> ListStartsWithMatch(string str) {
		if (_codes == null) {
			CreateCodeList();
		}
		List<string> results = new List<string>();
		results = _codes.Values.Where(value => value.ToLower().StartsWith(str.ToLower())).ToList();
		return results;
	}

	/// <summary>
	/// Finds results start with matches in the list of countries
	/// </summary>
	/// <returns>The starts with match.</returns>
	/// <param name="str">String.</param>
	public int FindContainsMatch(string str) {
		if (_codes == null) {
			CreateCodeList();
		}
		List<string> results = new List<string>();

		results = _codes.Values.Where(value => value.ToLower().Contains(str.ToLower())).ToList();

		return results.Count;
	}

	/// <summary>
	/// Returns the flag sprite from the country code.
	/// </summary>
	/// <returns>The flag.</returns>
	/// <param name="code">Code.</param>
	public Sprite GetFlag(int code) {
		return Resources.Load("UI/Flags/128/jr", typeof(Sprite)) as Sprite;
	}



	public bool IsGenuine {
		get { 
			// Treated as not genuine where the check is unavailable.
			if (Application.genuineCheckAvailable) {
				return Application.genuine;
			} else {
				return false;
			}
		}
	}

	private void CreateCodeList() {
		_codes = new Dictionary<string, string>();
		
		TextAsset codesText = Resources.Load("UI/Flags/CountryCodes_ISO2", typeof(TextAsset)) as TextAsset;
		
		// Each line must be "code,name". A line without a comma, such as an empty last line,
		// throws, and so does a repeated code. Only the name is trimmed, which removes a trailing
		// carriage return.
		_codes = codesText.text.Split('\n')   // split into lines
			.Select(s => s.Split(','))        // split into values
				.ToDictionary(a => a[0], a => a[1].Trim());  // into a dictionary
	}
}
