// Stand-in for the game engine's scripting API: UI graphics (Graphic, Text, Image, RawImage), vertex effects
// (BaseVertexEffect, Shadow, Outline), Canvas, CanvasGroup, CanvasRenderer and the grid layout.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}

	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}

	public sealed class CanvasRenderer : Component { }
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine.UI
{
	/// <summary>A drawn UI element: a quad of its rect in its colour, passed through the enabled vertex effects on
	/// its object; rebuilt at LateUpdate when dirty and on each read of Vertices.</summary>
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		List<UIVertex> _vertices = new List<UIVertex>();
		bool _dirty = true;

		public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public CanvasRenderer canvasRenderer
		{
			get { var r = GetComponent<CanvasRenderer>(); return r ? r : gameObject.AddComponent<CanvasRenderer>(); }
		}
		public List<UIVertex> Vertices { get { Rebuild(); return _vertices; } }

		public virtual void SetVerticesDirty() { _dirty = true; }
		public virtual void SetLayoutDirty() { }
		public virtual void SetAllDirty() { _dirty = true; }

		public void Rebuild()
		{
			_dirty = false;
			_vertices.Clear();
			Rect r = rectTransform != null ? rectTransform.rect : default;
			Color32 c = color;
			_vertices.Add(new UIVertex { position = new Vector3(r.xMin, r.yMin, 0), color = c, uv0 = new Vector2(0, 0) });
			_vertices.Add(new UIVertex { position = new Vector3(r.xMin, r.yMax, 0), color = c, uv0 = new Vector2(0, 1) });
			_vertices.Add(new UIVertex { position = new Vector3(r.xMax, r.yMax, 0), color = c, uv0 = new Vector2(1, 1) });
			_vertices.Add(new UIVertex { position = new Vector3(r.xMax, r.yMin, 0), color = c, uv0 = new Vector2(1, 0) });
			foreach (var effect in GetComponents<BaseVertexEffect>())
				if (effect.enabled) effect.ModifyVertices(_vertices);
		}

		protected virtual void LateUpdate() { if (_dirty) Rebuild(); }
	}

	public abstract class MaskableGraphic : Graphic { }

	/// <summary>
	/// Draws only the plain rect quad in this stub, not a quad per glyph as Unity does, so its
	/// vertices don't depend on the string.
	/// </summary>
	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { if (m_Text == value) return; m_Text = value ?? ""; SetVerticesDirty(); } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] float m_FillAmount = 1f;
		public bool preserveAspect;
		public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
		/// <summary>
		/// fillAmount never changes the quad here; Unity cuts the mesh by it when the image type is
		/// Filled.
		/// </summary>
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] Texture m_Texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
		public Texture texture { get { return m_Texture; } set { m_Texture = value; SetAllDirty(); } }
	}

	/// <summary>Rewrites the vertices of the graphic on its object at each rebuild.</summary>
	public abstract class BaseVertexEffect : EventSystems.UIBehaviour
	{
		public abstract void ModifyVertices(List<UIVertex> verts);
	}

	/// <summary>Puts a copy of the vertices, shifted by effectDistance and in effectColor, under them.</summary>
	public class Shadow : BaseVertexEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
		public bool useGraphicAlpha = true;

		protected void ApplyShadow(List<UIVertex> verts, int start, int end, float x, float y)
		{
			for (int i = start; i < end; i++)
			{
				UIVertex v = verts[i];
				verts.Add(v);
				Color32 c = effectColor;
				if (useGraphicAlpha) c.a = (byte)(c.a * v.color.a / 255);
				v.position = new Vector3(v.position.x + x, v.position.y + y, v.position.z);
				v.color = c;
				verts[i] = v;
			}
		}

		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (IsActive()) ApplyShadow(verts, 0, verts.Count, effectDistance.x, effectDistance.y);
		}
	}

	/// <summary>Four shadows, one towards each diagonal.</summary>
	public class Outline : Shadow
	{
		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive()) return;
			float x = effectDistance.x, y = effectDistance.y;
			int start = 0, end = verts.Count;
			ApplyShadow(verts, start, end, x, y);
			start = end; end = verts.Count;
			ApplyShadow(verts, start, end, x, -y);
			start = end; end = verts.Count;
			ApplyShadow(verts, start, end, -x, y);
			start = end; end = verts.Count;
			ApplyShadow(verts, start, end, -x, -y);
		}
	}

	/// <summary>Places its active children in rows of constraintCount cells from its top left, at LateUpdate.</summary>
	public class GridLayoutGroup : EventSystems.UIBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100), spacing;
		public int constraintCount = 2;

		protected virtual void LateUpdate()
		{
			int columns = Mathf.Max(1, constraintCount), i = 0;
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf) continue;
				// Only positions are set here, from the group's own origin; Unity also sizes each
				// child to cellSize and applies padding, alignment and the children's pivots.
				child.localPosition = new Vector3(i % columns * (cellSize.x + spacing.x), -(i / columns) * (cellSize.y + spacing.y), 0);
				i++;
			}
		}
	}
}
