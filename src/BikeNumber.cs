using UnityEngine;

/// <summary>
/// Produce a bike number.
/// 
/// This has the ability to expand to accepting two characters.
/// </summary>
public class BikeNumber : MonoBehaviour {

	private string _resource = "Numbers/numbers_";
	private int _maxWidth = 85;
	private int _maxHeight = 128;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Builds a 170x128 texture with two 85-wide slots from one or two digit images. Any other
	/// input draws the "x" image instead.
	/// </summary>
	public Texture2D CreateNumberTexture(string str) {
		bool single = true;
		string first = "0";
		string second = "0";

		// NumberStyles.None rejects signs and spaces, so "-1" or " 7" also become "x".
		int number;

		// Validate the passed string
		if (str.Length == 0 || str.Length >= 3 || !int.TryParse(str, System.Globalization.NumberStyles.None, null, out number)) {
			// To use to indicate invalid bitmaps.
			str = "x";
		} 

		first = str[0].ToString();

		if (str.Length == 2) {
			single = false;
			second = str[1].ToString();
		}

		Texture2D texture = new Texture2D (_maxWidth *2, _maxHeight);

		Color[] clearBitmap = new Color[_maxWidth*2* _maxHeight];
		
		// Set all pixels to clear
		for (int p=0;p<clearBitmap.Length;p++) {
			clearBitmap[p] = new Color(1.0f,1.0f,1.0f,0.0f);
		}
		// Reset the bitmap
		texture.SetPixels(0,0, _maxWidth *2, _maxHeight, clearBitmap);
		
		// Load the textures
		Texture2D numberTexture1 = Resources.Load(_resource + first, typeof(Texture2D)) as Texture2D;
		// Centres one digit: a 60-wide image starts at 85 - 30 = 55.
		int startX = _maxWidth - numberTexture1.width /2;
		// Digit images must be readable and at most 128 high, and a pair must be at most 170 wide
		// together.
		Color[] pix1 = numberTexture1.GetPixels();
		
		if(!single) {
			
			Texture2D numberTexture2 = Resources.Load(_resource + second, typeof(Texture2D)) as Texture2D;
			
			// Centres the pair: widths 60 and 50 give (170 - 110) / 2 = 30.
			startX = (_maxWidth*2 - (numberTexture1.width + numberTexture2.width))/2;
			Color[] pix2 = numberTexture2.GetPixels();
			
			texture.SetPixels(startX, 0, numberTexture1.width, numberTexture1.height, pix1);
			texture.SetPixels(startX+numberTexture1.width, 0, numberTexture2.width, numberTexture2.height, pix2);
		} else {
			
			texture.SetPixels(startX, 0, numberTexture1.width, numberTexture1.height, pix1);
		}
		
		texture.Apply();
		return texture;
	}
}
