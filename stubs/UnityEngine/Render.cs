// Stand-in for the game engine's scripting API: rendering (renderers, materials, textures, sprites, meshes, text
// meshes, lights, particles, cameras, quality settings, the immediate-mode GUI). Values set are kept; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		/// <summary>
		/// Unity returns null for a shader name it cannot find. This stub always returns a new
		/// Shader with that name.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Named colours, textures and floats; "_Color" and "_MainTex" back color and mainTexture.</summary>
	public class Material : Object
	{
		readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
		internal Renderer owner;
		public Shader shader;

		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_colors = new Dictionary<string, Color>(source._colors);
			_textures = new Dictionary<string, Texture>(source._textures);
			_floats = new Dictionary<string, float>(source._floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return _colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { _textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return _textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return _floats.TryGetValue(propertyName, out f) ? f : 0f; }
	}

	/// <summary>sharedMaterial(s) are the assigned ones; material(s) give this renderer its own copies on first use.</summary>
	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];
		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { Put(0, value); }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); } }

		public Material material
		{
			get { if (m_Materials.Length == 0) Put(0, null); return Own(0); }
			set { sharedMaterial = value; if (value != null) value.owner = this; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) Own(i); return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); foreach (var m in m_Materials) if (m != null) m.owner = this; }
		}

		// Writes go to a new array: a clone made by Instantiate may share the old one.
		void Put(int i, Material m)
		{
			var a = new Material[Mathf.Max(m_Materials.Length, i + 1)];
			m_Materials.CopyTo(a, 0);
			a[i] = m;
			m_Materials = a;
		}

		Material Own(int i)
		{
			var m = m_Materials[i];
			if (m != null && m.owner == this) return m;
			m = m == null ? new Material((Shader)null) : new Material(m);
			m.owner = this;
			Put(i, m);
			return m;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels stored bottom row first, as the engine does.</summary>
	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			_pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are clamped to the edge here. Unity clamps or repeats
			// according to the texture's wrap mode, and a new Texture2D repeats by default.
			x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1);
			return _pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) _pixels[y * width + x] = color; }
		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public Color32[] GetPixels32()
		{
			var r = new Color32[_pixels.Length];
			for (int i = 0; i < r.Length; i++) r[i] = _pixels[i];
			return r;
		}
		public void SetPixels32(Color32[] colors) { for (int i = 0; i < _pixels.Length; i++) _pixels[i] = colors[i]; }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
		}
	}

	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		int[] _triangles = new int[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		public Vector3[] vertices { get { return (Vector3[])_vertices.Clone(); } set { _vertices = (Vector3[])value.Clone(); } }
		public int[] triangles { get { return (int[])_triangles.Clone(); } set { _triangles = (int[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])_uv.Clone(); } set { _uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])_colors.Clone(); } set { _colors = (Color[])value.Clone(); } }
		public void Clear() { _vertices = new Vector3[0]; _triangles = new int[0]; _uv = new Vector2[0]; _colors = new Color[0]; }
		/// <summary>
		/// Unity computes normals and bounds from the vertices and triangles here. This stub stores
		/// neither, so both methods do nothing.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public sealed class MeshFilter : Component
	{
		/// <summary>
		/// In Unity, reading mesh gives the filter its own copy of the shared mesh on first access.
		/// In this stub, mesh and sharedMesh are the same field, so edits through either reach
		/// every filter that holds that Mesh.
		/// </summary>
		public Mesh mesh;
		public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
	}

	public sealed class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public sealed class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f, range = 10f;
	}

	public sealed class ParticleSystem : Component
	{
		public float emissionRate = 10f, startLifetime = 5f;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Clear() { }
	}

	/// <summary>Point conversions are plain projection math from the transform, fieldOfView / orthographicSize and the screen's aspect.</summary>
	public sealed class Camera : Behaviour
	{
		static readonly List<Camera> _enabled = new List<Camera>();
		public float fieldOfView = 60f, depth, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				_enabled.RemoveAll(c => c == null);
				foreach (var c in _enabled) if (c.CompareTag("MainCamera")) return c;
				// Unity's Camera.main returns null when no enabled camera is tagged MainCamera.
				// This stub falls back to the first enabled camera.
				return _enabled.Count > 0 ? _enabled[0] : null;
			}
		}

		void OnEnable() { if (!_enabled.Contains(this)) _enabled.Add(this); }
		void OnDisable() { _enabled.Remove(this); }

		float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			var local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class QualitySettings
	{
		static int _level = 3;
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return _level; }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { _level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	/// <summary>Editor gizmos: draw nothing.</summary>
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	/// <summary>Immediate-mode GUI: draws nothing; a slider returns the value it is given.</summary>
	public static class GUI
	{
		public static void Label(Rect position, string text) { }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
	}
}
