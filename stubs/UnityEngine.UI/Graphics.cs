// Stand-in for the UI graphics (UnityEngine.UI): Graphic, Image, RawImage, Text, VertexHelper, BaseMeshEffect, GraphicRaycaster; meshes are built on Rebuild, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    //------------------------------------------------------------------
    // VertexHelper
    //------------------------------------------------------------------

    /// <summary>A vertex list and a triangle index list, filled by OnPopulateMesh and edited by mesh effects.</summary>
    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public VertexHelper() { }

        public void Clear()
        {
            m_Vertices.Clear();
            m_Indices.Clear();
        }

        public int currentVertCount { get { return m_Vertices.Count; } }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            UIVertex v = UIVertex.simpleVert;
            v.position = position;
            v.color = color;
            v.uv0 = uv0;
            m_Vertices.Add(v);
        }

        public void AddVert(UIVertex v)
        {
            m_Vertices.Add(v);
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        /// <summary>Four corners in order, split into the triangles (0,1,2) and (2,3,0).</summary>
        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int startIndex = currentVertCount;
            for (int i = 0; i < 4; i++)
                AddVert(verts[i]);
            AddTriangle(startIndex, startIndex + 1, startIndex + 2);
            AddTriangle(startIndex + 2, startIndex + 3, startIndex);
        }

        /// <summary>Adds a list in which every three vertices make one triangle.</summary>
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            if (verts == null)
                return;
            int start = m_Vertices.Count;
            for (int i = 0; i < verts.Count; i++)
            {
                m_Vertices.Add(verts[i]);
                m_Indices.Add(start + i);
            }
        }

        /// <summary>Writes the triangles out as a stream: one vertex per index.</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            if (stream == null)
                return;
            stream.Clear();
            for (int i = 0; i < m_Indices.Count; i++)
                stream.Add(m_Vertices[m_Indices[i]]);
        }

        public void Dispose()
        {
            Clear();
        }
    }

    //------------------------------------------------------------------
    // Graphic
    //------------------------------------------------------------------

    /// <summary>Base of every UI visual: colour, material, raycast target and the mesh it would draw.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [NonSerialized] private RectTransform m_RectTransform;
        [NonSerialized] private bool m_VertsDirty;
        [NonSerialized] private bool m_MaterialDirty;
        [NonSerialized] private readonly VertexHelper m_VertexHelper = new VertexHelper();

        protected Graphic() { }

        /// <summary>The material used when none is set (one shared material).</summary>
        public static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null)
                    s_DefaultUI = Canvas.GetDefaultCanvasMaterial();
                return s_DefaultUI;
            }
        }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                    m_RectTransform = transform as RectTransform;
                return m_RectTransform;
            }
        }

        /// <summary>The nearest Canvas on this object or above it.</summary>
        public Canvas canvas
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.isActiveAndEnabled)
                        return c;
                    t = t.parent;
                }
                return null;
            }
        }

        public virtual Material defaultMaterial
        {
            get { return defaultGraphicMaterial; }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
        }

        public virtual void SetMaterialDirty()
        {
            m_MaterialDirty = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        /// <summary>The canvas update: before rendering, a dirty mesh is built again.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender)
                return;
            if (m_VertsDirty)
            {
                UpdateGeometry();
                m_VertsDirty = false;
            }
            if (m_MaterialDirty)
            {
                m_MaterialDirty = false;
            }
        }

        /// <summary>OnPopulateMesh, then every mesh effect on the object in turn.</summary>
        protected virtual void UpdateGeometry()
        {
            m_VertexHelper.Clear();
            if (rectTransform != null && rectTransform.rect.width >= 0 && rectTransform.rect.height >= 0)
                OnPopulateMesh(m_VertexHelper);

            BaseMeshEffect[] effects = GetComponents<BaseMeshEffect>();
            for (int i = 0; i < effects.Length; i++)
                effects[i].ModifyMesh(m_VertexHelper);
        }

        /// <summary>One quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public Rect GetPixelAdjustedRect()
        {
            return rectTransform != null ? rectTransform.rect : new Rect();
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

    public abstract class MaskableGraphic : Graphic
    {
    }

    //------------------------------------------------------------------
    // Image / RawImage
    //------------------------------------------------------------------

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1.0f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        /// <summary>How much of a filled image shows, 0 to 1.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount == v) return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }

        /// <summary>Sprite pixels per canvas unit.</summary>
        public float pixelsPerUnit
        {
            get
            {
                float spritePixelsPerUnit = 100;
                if (sprite != null)
                    spritePixelsPerUnit = sprite.pixelsPerUnit;
                float referencePixelsPerUnit = 100;
                Canvas c = canvas;
                if (c != null)
                    referencePixelsPerUnit = c.referencePixelsPerUnit;
                return spritePixelsPerUnit / referencePixelsPerUnit;
            }
        }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null)
                return;
            float w = sprite.rect.width / pixelsPerUnit;
            float h = sprite.rect.height / pixelsPerUnit;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(w, h);
            SetAllDirty();
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        /// <summary>The part of the texture shown, in 0-1 texture coordinates.</summary>
        public Rect uvRect
        {
            get { return m_UVRect; }
            set
            {
                if (m_UVRect == value) return;
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = GetPixelAdjustedRect();
            Color32 color32 = color;
            Rect uv = m_UVRect;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(uv.xMin, uv.yMin));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(uv.xMin, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(uv.xMax, uv.yMax));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(uv.xMax, uv.yMin));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    //------------------------------------------------------------------
    // Text
    //------------------------------------------------------------------

    /// <summary>
    /// A label. With no font renderer, every character is a box half the font size wide and a line is
    /// 1.2 font sizes high; the preferred size and the mesh both follow that rule.
    /// </summary>
    public class Text : MaskableGraphic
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
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                }
            }
        }

        public Font font
        {
            get { return m_Font; }
            set
            {
                if (m_Font == value) return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize == value) return;
                m_FontSize = value;
                SetVerticesDirty();
            }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set
            {
                if (m_Alignment == value) return;
                m_Alignment = value;
                SetVerticesDirty();
            }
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

        /// <summary>One quad per visible character (corners top-left, top-right, bottom-right, bottom-left), placed by the alignment.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            string[] lines = GetLines();
            if (lines.Length == 0)
                return;

            Rect r = GetPixelAdjustedRect();
            Color32 color32 = color;
            float charW = m_FontSize * CHAR_WIDTH_RATE;
            float lineH = m_FontSize * LINE_HEIGHT_RATE;
            float alignX = ((int)m_Alignment % 3) * 0.5f;
            float alignY = ((int)m_Alignment / 3) * 0.5f;
            float top = r.yMax - (r.height - lines.Length * lineH) * alignY;

            UIVertex[] quad = new UIVertex[4];
            for (int l = 0; l < lines.Length; l++)
            {
                string line = lines[l];
                float left = r.xMin + (r.width - line.Length * charW) * alignX;
                float yTop = top - l * lineH;
                float yBottom = yTop - m_FontSize;
                for (int c = 0; c < line.Length; c++)
                {
                    if (char.IsWhiteSpace(line[c]))
                        continue;
                    float x0 = left + c * charW;
                    float x1 = x0 + charW;
                    quad[0] = MakeVert(x0, yTop, color32, 0f, 1f);
                    quad[1] = MakeVert(x1, yTop, color32, 1f, 1f);
                    quad[2] = MakeVert(x1, yBottom, color32, 1f, 0f);
                    quad[3] = MakeVert(x0, yBottom, color32, 0f, 0f);
                    vh.AddUIVertexQuad(quad);
                }
            }
        }

        private static UIVertex MakeVert(float x, float y, Color32 color, float u, float v)
        {
            UIVertex vert = UIVertex.simpleVert;
            vert.position = new Vector3(x, y, 0f);
            vert.color = color;
            vert.uv0 = new Vector2(u, v);
            return vert;
        }
    }

    //------------------------------------------------------------------
    // Mesh effects
    //------------------------------------------------------------------

    /// <summary>Edits the mesh of the graphic on the same object after it is built.</summary>
    public abstract class BaseMeshEffect : UIBehaviour
    {
        [NonSerialized] private Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                    m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (graphic != null)
                graphic.SetVerticesDirty();
        }

        protected override void OnDisable()
        {
            if (graphic != null)
                graphic.SetVerticesDirty();
            base.OnDisable();
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    //------------------------------------------------------------------
    // GraphicRaycaster
    //------------------------------------------------------------------

    /// <summary>Hits the raycast-target graphics of its canvas under a screen point, topmost first.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        [NonSerialized] private Canvas m_Canvas;

        private Canvas canvas
        {
            get
            {
                if (m_Canvas == null)
                    m_Canvas = GetComponent<Canvas>();
                return m_Canvas;
            }
        }

        /// <summary>The canvases are screen overlays: screen points are canvas points, no camera.</summary>
        public override Camera eventCamera
        {
            get { return null; }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (canvas == null)
                return;

            Camera cam = eventCamera;
            // Children come in drawing order; the last drawn is on top, so the list is walked backwards.
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            int depth = 0;
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null)
                    continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam))
                    continue;
                if (!g.Raycast(eventData.position, cam))
                    continue;

                RaycastResult result = new RaycastResult();
                result.gameObject = g.gameObject;
                result.module = this;
                result.distance = 0;
                result.index = resultAppendList.Count;
                result.depth = graphics.Length - depth++;
                result.screenPosition = eventData.position;
                resultAppendList.Add(result);
            }
        }
    }
}
