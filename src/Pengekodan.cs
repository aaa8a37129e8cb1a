/*
 * Encrypts and decrypts strings with Rijndael in CBC mode, using key material drawn from this
 * device's unique identifier. Create and Reveal derive the same 32-byte key, so text is only
 * readable on the device that produced it. Output is Base64 text.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

public class Pengekodan {

	private Keys keys;
	
	public Pengekodan() {
		
		string NUID = SystemInfo.deviceUniqueIdentifier;
		
		keys = new Keys(NUID);
		
	}
	
	#region Public Functions
	public string Create(string input){
		byte[] inputBytes = Encoding.UTF8.GetBytes(input);
		byte[] outputBytes;
		// Rfc2898DeriveBytes produces a 32-byte key from the identifier and its first 8
		// characters; Reveal repeats this exact derivation.
		byte[] key = new Rfc2898DeriveBytes(keys.word, Encoding.ASCII.GetBytes(keys.salt)).GetBytes(32);
		
		// Set up the encryption objects
		using (RijndaelManaged rij = new RijndaelManaged	() { 
			// Zero padding fills the last block with zero bytes. Reveal decrypts without padding
			// and trims trailing zeros, which also strips any zero characters at the end of the
			// input.
			Mode = CipherMode.CBC, 
			Padding = PaddingMode.Zeros}) {
			
			
			ICryptoTransform cryptoTransform = rij.CreateEncryptor(key, Encoding.ASCII.GetBytes(keys.vector));
			
			using (MemoryStream mStream = new MemoryStream()) {
				using (CryptoStream cStream = new CryptoStream(mStream, cryptoTransform, CryptoStreamMode.Write)) {
					cStream.Write (inputBytes, 0, inputBytes.Length);
					cStream.FlushFinalBlock();
					outputBytes = mStream.ToArray();
					cStream.Close();
				}
				mStream.Close();
			}
		}
		
		return System.Convert.ToBase64String(outputBytes);
	}
	
	public string Reveal(string input){
		
		byte[] inputBytes = System.Convert.FromBase64String(input);
		byte[] key = new Rfc2898DeriveBytes(keys.word, Encoding.ASCII.GetBytes(keys.salt)).GetBytes(32);
		
		// Set up the decryption objects
		using (RijndaelManaged rij = new RijndaelManaged() { 
			Mode = CipherMode.CBC, 
			Padding = PaddingMode.None}) {
			
			ICryptoTransform cryptoTransform = rij.CreateDecryptor(key, Encoding.ASCII.GetBytes(keys.vector));
			MemoryStream mStream = new MemoryStream(inputBytes);
			CryptoStream cStream = new CryptoStream(mStream, cryptoTransform, CryptoStreamMode.Read);
			// The decrypted length never exceeds the ciphertext length, so a buffer of that size
			// is large enough.
			byte[] tmp = new byte[inputBytes.Length];
			
			int bytes = cStream.Read (tmp, 0, tmp.Length);
			
			mStream.Close();
			cStream.Close();
			
			return Encoding.UTF8.GetString (tmp, 0, bytes).TrimEnd("\0".ToCharArray());
		}
	}
	#endregion
}

/// <summary>
/// Splits one identifier string into a password, an 8-character salt and a 16-character IV. Shorter
/// identifiers throw.
/// </summary>
public class Keys {
	
	public readonly string word,salt,vector;
	
	public Keys(string str) {
		word = str;
		salt = str.Substring(0, 8);
		// Remove(16) keeps the first 16 characters, which ASCII-encode to the 16-byte IV that
		// Rijndael's default 128-bit block requires.
		vector = str.Remove(16);
	}
}
