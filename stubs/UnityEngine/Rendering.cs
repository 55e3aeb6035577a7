// Stand-in for Camera, Canvas, CanvasGroup and renderers (UnityEngine): draw nothing, keep settings, do plain orthographic/perspective maths.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The game's cameras are orthographic: the view is orthographicSize high on each side of the centre.</summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Normalised viewport rectangle on the screen.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        Rect PixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, Mathf.RoundToInt(Screen.width * rect.width), Mathf.RoundToInt(Screen.height * rect.height));

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in StandIn.EnumerateSceneObjects(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.m_enabled && c.m_gameObject.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }

        // Half extents of the view in camera space.
        Vector2 HalfExtents()
        {
            Rect pr = PixelRect;
            return new Vector2(pr.height == 0f ? orthographicSize : orthographicSize * pr.width / pr.height, orthographicSize);
        }

        /// <summary>
        /// This always uses orthographic maths, even when orthographic is false, where Unity
        /// projects with perspective, so this and ViewportToWorldPoint differ from Unity for a
        /// perspective camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 half = HalfExtents();
            float vx = half.x == 0f ? 0.5f : local.x / (2f * half.x) + 0.5f;
            float vy = half.y == 0f ? 0.5f : local.y / (2f * half.y) + 0.5f;
            return new Vector3(vx, vy, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Vector2 half = HalfExtents();
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return t.position + t.rotation * local;
        }

        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = PixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pr = PixelRect;
            return new Vector3(pr.width == 0f ? 0f : (position.x - pr.x) / pr.width, pr.height == 0f ? 0f : (position.y - pr.y) / pr.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));
        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
    }

    public sealed class Canvas : Behaviour
    {
        float m_scaleFactor = 1f;

        /// <summary>Kept for the game; the canvases are screen overlays, so raycasts use no camera.</summary>
        public Camera worldCamera { get; set; }
        public float scaleFactor { get => m_scaleFactor; set { m_scaleFactor = value <= 0f ? 1f : value; FitToScreen(); } }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.m_parent; (object)t != null; t = t.m_parent)
                    if (t.m_gameObject.GetComponent<Canvas>() != null) return false;
                return true;
            }
        }

        internal override void OnStandInCreated()
        {
            gameObject.AddComponent<RectTransform>();
            FitToScreen();
        }

        void OnEnable() => FitToScreen();

        /// <summary>A root canvas covers the screen: its rect is the screen size (divided by scaleFactor), world units are pixels.</summary>
        internal void FitToScreen()
        {
            if ((object)m_gameObject == null || !isRootCanvas) return;
            if (!(transform is RectTransform rt) || (object)rt.m_parent != null) return;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / m_scaleFactor, Screen.height / m_scaleFactor);
            rt.localScale = new Vector3(m_scaleFactor, m_scaleFactor, m_scaleFactor);
            rt.anchoredPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) => blocksRaycasts;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>World-space bounds; a plain renderer is a point at its transform.</summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>
    /// With no mesh, its bounds stay a zero-size box at the transform position, unlike Unity, where
    /// they enclose the rendered mesh.
    /// </summary>
    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        public override Bounds bounds
        {
            get
            {
                if ((object)sprite == null) return new Bounds(transform.position, Vector3.zero);
                // Only the sprite's size is scaled by lossyScale and rotation is not applied to
                // the extents, so a rotated sprite keeps its unrotated size, whereas Unity gives
                // the axis-aligned box around the rotated sprite.
                Bounds local = sprite.bounds;
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(local.center), new Vector3(Mathf.Abs(local.size.x * s.x), Mathf.Abs(local.size.y * s.y), Mathf.Abs(local.size.z * s.z)));
            }
        }
    }

    [Serializable]
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public sealed class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }

        static Vector3 ScreenToPlane(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (cam == null) return new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            Vector3 camLocal = Quaternion.Inverse(cam.transform.rotation) * (rect.position - cam.transform.position);
            return cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, camLocal.z));
        }

        /// <summary>
        /// This always returns true and takes the screen point at the rectangle's depth along the
        /// camera's forward axis, whereas Unity intersects the screen ray with the rectangle's
        /// plane and returns false when they do not meet.
        /// </summary>
        static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 p = rect.InverseTransformPoint(ScreenToPlane(rect, screenPoint, cam));
            localPoint = new Vector2(p.x, p.y);
            return true;
        }

        internal static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local);
            return rect.rect.Contains(local);
        }
    }
}
