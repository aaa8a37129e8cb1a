/*
 * Saves an object to a file under Application.persistentDataPath by binary-serializing it,
 * Base64-encoding the bytes and passing that text through Pengekodan.Create, and loads it by the
 * reverse steps with Pengekodan.Reveal. Both operations catch every exception and report failure
 * as false instead of throwing.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Utilities
{
	/// <summary>CRYPTO: BinaryFormatter bytes, Base64, then encrypted by Pengekodan.</summary>
	public enum MODE { CRYPTO }

	/// <summary>Saves and loads objects to files in Application.persistentDataPath.</summary>
	public static class FileSerializer
	{
		private static string FullPath(string file)
		{
			return Path.Combine(Application.persistentDataPath, file);
		}

		public static bool Exists(string file)
		{
			return File.Exists(FullPath(file));
		}

		public static bool Serialize(string file, object data, MODE mode)
		{
			try
			{
				using (MemoryStream stream = new MemoryStream())
				{
					new BinaryFormatter().Serialize(stream, data);
					// The folder is created before writing because File.WriteAllText fails when
					// the directory does not exist; the call does nothing if it already does.
					Directory.CreateDirectory(Application.persistentDataPath);
					File.WriteAllText(FullPath(file), new Pengekodan().Create(Convert.ToBase64String(stream.ToArray())));
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>False when the file is missing, corrupt or of another layout.</summary>
		public static bool DeSerialize<T>(string file, MODE mode, out T data)
		{
			// An out parameter must be set on every path, so data is set before anything that can
			// throw.
			data = default(T);
			try
			{
				byte[] bytes = Convert.FromBase64String(new Pengekodan().Reveal(File.ReadAllText(FullPath(file))));
				using (MemoryStream stream = new MemoryStream(bytes))
				{
					data = (T)new BinaryFormatter().Deserialize(stream);
				}
				return true;
			}
			catch (Exception)
			{
				data = default(T);
				return false;
			}
		}
	}
}
