using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Managers {
	/// <summary>Our XML languages file :)</summary>
	public class LanguageManager : MonoBehaviour {

		/// <summary>Something to subscribe for event listening </summary>
		public delegate void LanguageEvent();
		public static event LanguageEvent OnLanguageChanged;

		/// <summary>"DEFAULT" = failsafe language</summary>
		private UIGlobals.Vernacular currentLanguage;

		/// <summary>The variable to hold a collection of all the words</summary>
		private Dictionary<string, string> words;

		public UIGlobals.Vernacular CurrentLanguage { get { return currentLanguage; } }


		/// <summary>There is no actual call here because we go through preferences to load the last language</summary>
		public void SetPrevious(UIGlobals.Vernacular language)
		{
			Manager.Debug.Display("Setting the language...");
			currentLanguage = language;
			LoadLanguage(currentLanguage.ToString());
			PublishEvent();
		}


		/// <summary>Change to a new language</summary>
		public void Change(UIGlobals.Vernacular language)
		{
			Manager.Debug.Display("Changing the language...");
			currentLanguage = language;
			LoadLanguage(currentLanguage.ToString());
			PublishEvent();
		}


		/// <summary>Refresh UI elements only</summary>
		public void Refresh()
		{
			PublishEvent();
		}


		/// <summary>The method to call for any widget wanting to use some language</summary>
		public string GetString(string key)
		{
		  	string result;

		  	// Throws if no language was loaded yet, since words is only created in LoadLanguage.
		  	if (words.TryGetValue(key, out result))
		    {
		    	return result;
		   	} 
		   	else
		    {
		    	// Missing keys show this marker text rather than failing.
		    	return "-key-not-found-";
		    }
		}


		/// <summary>Ok ok this is the crazy method that loads the file.... stop moaning :)</summary>
		private void LoadLanguage(string language)
		{
			// Load the XML file with the translations
			TextAsset textAsset = (TextAsset)Resources.Load("UI/Translations", typeof(TextAsset));
			XmlDocument xmlDocument = new XmlDocument();
			// No resolver, so external entities and DTDs in the file are not fetched.
			xmlDocument.XmlResolver = null;
			// Throws if the Translations resource is missing, as textAsset is then null.
			xmlDocument.LoadXml(textAsset.text);

			// Extract languages
			XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("languages"); // Edit this if changed
			// GetElementsByTagName returns an empty list, not null, when the tag is absent.
			if (xmlNodeList.Count > 0)
			{
				// A fresh dictionary each load, so switching language drops all words from the
				// previous one.
				words = new Dictionary<string, string>();

				// Get the words for the active language here
				XmlNodeList contentNodes = xmlNodeList[0].ChildNodes;
				for (int i = 0; i < contentNodes.Count; ++i)
				{
					// Child nodes[count] == language tags
					if ( contentNodes[i].Name == language )
					{
						// Get language words (child nodes of the language tag)
						XmlNodeList wordNodes = contentNodes[i].ChildNodes;
						for (int j = 0; j < wordNodes.Count; j++)
						{
							// Make sure theres some words
							if (wordNodes[j].Name == "string")
							{
								// Add throws on a duplicate name within one language, and a string
								// element without a name attribute throws too.
								words.Add(wordNodes[j].Attributes["name"].Value, wordNodes[j].InnerText);
							}
						}
					}
				}
			}
			else
			{
				Manager.Debug.Display("Language not found in file");
			}
		}


		private void PublishEvent()
		{
			if (OnLanguageChanged != null) OnLanguageChanged();
		}
	}
}
