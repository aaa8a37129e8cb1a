// Stand-in for the game engine's scripting API: Resources.Load (host-registered assets, then files under
// EngineHost.ResourcesPath: text as TextAsset, PNG as Texture2D/Sprite) and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public byte[] bytes { get; internal set; } = new byte[0];
		public string text => new StreamReader(new MemoryStream(bytes)).ReadToEnd();
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		/// <summary>
		/// Only these extensions become TextAsset here; Unity also imports other text formats, such
		/// as .html and .yaml.
		/// </summary>
		static readonly string[] textExts = { ".xml", ".txt", ".json", ".csv", ".bytes", "" };

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			if (registered.TryGetValue(path, out Object asset))
			{
				if (type.IsInstanceOfType(asset)) return asset;
				if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			}
			if (cache.TryGetValue((path, type), out Object hit) && hit) return hit;
			Object o = FromFile(Path.Combine(EngineHost.ResourcesPath, path), type);
			if (o != null) { o.name = Path.GetFileName(path); cache[(path, type)] = o; }
			return o;
		}

		static Object FromFile(string file, Type type)
		{
			string png = file + ".png";
			bool wantsImage = type == typeof(Sprite) || typeof(Texture).IsAssignableFrom(type);
			if (!wantsImage && type.IsAssignableFrom(typeof(TextAsset)))
			{
				string f = textExts.Select(e => file + e).FirstOrDefault(File.Exists);
				if (f != null) return new TextAsset { bytes = File.ReadAllBytes(f) };
			}
			// Only a .png file becomes an image in this stub, while Unity also loads textures
			// imported from formats such as JPEG.
			if (!File.Exists(png) || !(wantsImage || type == typeof(Object))) return null;
			ImageResult img = ImageResult.FromMemory(File.ReadAllBytes(png), ColorComponents.RedGreenBlueAlpha);
			var pixels = new Color32[img.Width * img.Height];
			for (int y = 0; y < img.Height; y++)
				for (int x = 0; x < img.Width; x++)
				{
					int i = ((img.Height - 1 - y) * img.Width + x) * 4;
					pixels[y * img.Width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
				}
			var tex = new Texture2D(img.Width, img.Height);
			tex.SetPixels32(pixels);
			tex.Apply();
			tex.name = Path.GetFileName(file);
			if (type != typeof(Sprite)) return tex;
			return Sprite.Create(tex, new Rect(0, 0, img.Width, img.Height), new Vector2(0.5f, 0.5f));
		}
	}
}
