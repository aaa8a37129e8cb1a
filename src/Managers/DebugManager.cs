using UnityEngine;

namespace Managers{
    /// <summary>Class to manage all calls to debug log</summary>
    public class DebugManager : MonoBehaviour {

    	/// <summary>Checks if debug is enabled so we can only see debug on dev platform</summary>
    	private bool CheckEnabled { get { return Manager.Preference.DebugEnabled; } }


    	/// <summary>Outputs a message to the console</summary>
		public void Display(string message, Extensions.MessageType type)
		{
			// Every overload checks this first so the string work is skipped when debug output is
			// off.
			if (!CheckEnabled) return;

			string color;
			switch(type)
			{
				case Extensions.MessageType.Error: color = "red"; break;
				case Extensions.MessageType.Warning: color = "orange"; break;
				case Extensions.MessageType.Message: color = "teal"; break;
				case Extensions.MessageType.Success: color = "cyan"; break;
				default: color = "green"; break;
			}
			// Unity console rich text; e.g. a Warning prints a bold orange "WARNING:" before the
			// message.
			Debug.Log("<color="+color+"><b>"+type.ToString().ToUpper()+":</b></color> " + message);
		}


		/// <summary>Checks console is enabled and outputs a debug message</summary>
		public void Display(string message)
		{
			if (!CheckEnabled) return;			
			Display(message, Extensions.MessageType.Debug);
		}


		/// <summary>Checks console is enabled and outputs a debug message</summary>
		public void Display(string format, params object[] obj) 
		{	
			if (!CheckEnabled) return;			
			// A format string with more placeholders than arguments throws FormatException here.
			string message = string.Format(format, obj);
			Display(message, Extensions.MessageType.Debug);
		}
	}
}
