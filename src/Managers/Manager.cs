using UnityEngine;

namespace Managers{
    /// <summary>Class to manage all single class :)</summary>
   public class Manager : MonoBehaviour
   {

    	/// <summary>Debug output to console</summary>
		private static DebugManager _debug;
		public static DebugManager Debug { get { return _debug; } }

		/// <summary>Local file management</summary>
		private static PreferenceManager _preference;
		public static PreferenceManager Preference { get{ return _preference; } }

		/// <summary>Loading and unloading scenes</summary>
		private static SceneManager _scene;
		public static SceneManager Scene { get{ return _scene; } }

		/// <summary>Languages XML file/s</summary>
		private static LanguageManager _language;
		public static LanguageManager Language { get{ return _language; } }

		/// <summary>Sound / Music / FX</summary>
		private static AudioManager _audio;
		public static AudioManager Audio { get{ return _audio; } }

		/// <summary>Game logic</summary>
		private static GameManager _game;
		public static GameManager Game { get{ return _game; } }

		/// <summary>UI Canvas Switcher</summary>
		private static CanvasManager _canvas;
		public static CanvasManager Canvas { get{ return _canvas; } }

		private static PoolManager _pool;
		public static PoolManager Pool { get{ return _pool; } }

		private static NetworkManager _network;
		public static NetworkManager Network { get{ return _network; } }

	   /// <summary>Other scene states for each of the managers</summary>
	   private void Awake()
	   {
	   		// Debug is found first so the error report below can use it.
	   		_debug = GetComponentInChildren<DebugManager>();
			if (!_debug) UnityEngine.Debug.Log("Couldn't find the DebugManager!");

			_preference = GetComponentInChildren<PreferenceManager>();
	  	 	_scene = GetComponentInChildren<SceneManager>();
	   		_language = GetComponentInChildren<LanguageManager>();
	  		_audio = GetComponentInChildren<AudioManager>();
	  		_game = GetComponentInChildren<GameManager>();
	  		_canvas = GetComponentInChildren<CanvasManager>();
	   		_pool = GetComponentInChildren<PoolManager>();
	   		_network = GetComponentInChildren<NetworkManager>();

	   		if (!_preference || !_scene || !_language || !_canvas || !_audio || !_game || !_pool || !_network) 
	   		{
	   			// Logged directly like the DebugManager report above: the DebugManager reads the
	   			// preferences, which may be the missing one.
	   			UnityEngine.Debug.Log("Couldn't find one of the Managers...");
	   		}

	   		// Keep the managers alive across scene loads
	   		DontDestroyOnLoad(gameObject);
	   }	
	}	
}
