// Stand-in for the UI graphics (UnityEngine.UI): Graphic, Image, RawImage, Text, VertexHelper, BaseMeshEffect, GraphicRaycaster; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    //------------------------------------------------------------------
    // VertexHelper
    //------------------------------------------------------------------

    /// <summary>The triangles of a mesh, three vertices each, as the game's mesh effects read and write them.</summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_triangles = new List<UIVertex>();

        public void Clear()
        {
            m_triangles.Clear();
        }

        /// <summary>Adds a list in which every three vertices make one triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts != null)
                m_triangles.AddRange(verts);
        }

        /// <summary>Fills the list with the triangles' vertices, three to a triangle.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null)
                return;
            stream.Clear();
            stream.AddRange(m_triangles);
        }
    }

    //------------------------------------------------------------------
    // Graphic
    //------------------------------------------------------------------

    /// <summary>
    /// Base of every UI visual: colour, material, raycast target. Nothing is drawn, so no mesh is built; the
    /// mesh hooks (OnPopulateMesh, a mesh effect's ModifyMesh) are there for the game's classes that override them.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_sharedMaterial;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>The material set on it, else one plain material that every graphic shares.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (!s_sharedMaterial)
                    s_sharedMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return s_sharedMaterial;
            }
            set { m_Material = value; }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        /// <summary>
        /// Whether a screen point hits this graphic: each enabled raycast filter on it and above it (a mask, a
        /// button's hit area, a canvas group that may block raycasts) has to let the point through.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (Component c in t.GetComponents<Component>())
                {
                    if (c is Behaviour b && !b.isActiveAndEnabled)
                        continue;
                    if (c is ICanvasRaycastFilter filter && !filter.IsRaycastLocationValid(sp, eventCamera))
                        return false;
                }
            return true;
        }
    }

    //------------------------------------------------------------------
    // Image / RawImage
    //------------------------------------------------------------------

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1.0f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>How much of a filled image shows, 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        /// <summary>Sizes the rect to the sprite's size in pixels (one canvas unit to a pixel).</summary>
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null)
                return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        /// <summary>The part of the texture shown, in 0-1 texture coordinates.</summary>
        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }

    //------------------------------------------------------------------
    // Text
    //------------------------------------------------------------------

    /// <summary>
    /// A label. With no font renderer, every character is a box half the font size wide and a line is
    /// 1.2 font sizes high; the preferred size follows that rule.
    /// </summary>
    public class Text : Graphic
    {
        private const float CHAR_WIDTH_RATE = 0.5f;
        private const float LINE_HEIGHT_RATE = 1.2f;

        // Rich text tags take no room.
        private static readonly Regex s_RichTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        private string[] GetLines()
        {
            if (string.IsNullOrEmpty(m_Text))
                return new string[0];
            return s_RichTag.Replace(m_Text, "").Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>The longest line's characters times half the font size.</summary>
        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in GetLines())
                    longest = Math.Max(longest, line.Length);
                return longest * m_FontSize * CHAR_WIDTH_RATE;
            }
        }

        /// <summary>The number of lines times 1.2 font sizes.</summary>
        public virtual float preferredHeight
        {
            get { return GetLines().Length * m_FontSize * LINE_HEIGHT_RATE; }
        }
    }

    //------------------------------------------------------------------
    // Mesh effects
    //------------------------------------------------------------------

    /// <summary>Edits the mesh of the graphic on the same object (no mesh is built in the stand-in).</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    //------------------------------------------------------------------
    // GraphicRaycaster
    //------------------------------------------------------------------

    /// <summary>
    /// Hits the raycast-target graphics of its canvas under a screen point, topmost first. The canvases are
    /// screen overlays, so a screen point is a canvas point and no camera is used.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // Children come in drawing order; the last drawn is on top, so the list is walked backwards.
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null)
                    continue;
                if (RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, null) && g.Raycast(eventData.position, null))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }
    }
}
