// Stand-in for Unity's engine (UI part): UnityEngine.UI graphics and their value types, CanvasGroup, Animator,
// UnityEngine.EventSystems and UnityEngine.SceneManagement as the project uses them. Nothing is drawn: a
// graphic is its state and its mesh. Adding a UI component gives its GameObject a RectTransform.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public sealed class CanvasGroup : Behaviour
    {
        /// <summary>
        /// These values are only stored here; in Unity they fade the group's graphics and gate its
        /// input.
        /// </summary>
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public class RuntimeAnimatorController : Object { }

    // Holds its controller; no animation is played.
    public sealed class Animator : Behaviour
    {
        [field: SerializeField] public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    // The project only names this namespace; the stand-in has one scene and no scene loading.
    public static class SceneManager { }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class PointerEventData
    {
        public enum FramePressState { Pressed = 0, Released = 1, PressedAndReleased = 2, NotChanged = 3 }
    }

    public abstract class PointerInputModule : UIBehaviour
    {
        public class MouseButtonEventData
        {
            public PointerEventData.FramePressState buttonState;
            public PointerEventData buttonData;
            public bool PressedThisFrame()
            {
                return buttonState == PointerEventData.FramePressState.Pressed || buttonState == PointerEventData.FramePressState.PressedAndReleased;
            }
            public bool ReleasedThisFrame()
            {
                return buttonState == PointerEventData.FramePressState.Released || buttonState == PointerEventData.FramePressState.PressedAndReleased;
            }
        }
    }
}

namespace UnityEngine.UI
{
    // A graphic is a canvas element: enabling it queues a graphic rebuild, which makes its mesh (its rect
    // as two triangles in its colour) and lets the object's mesh effects modify it. Nothing draws the mesh;
    // `mesh` keeps it for the host.
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        readonly List<UIVertex> m_Mesh = new List<UIVertex>();
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public List<UIVertex> mesh { get { return m_Mesh; } }
        public virtual void SetNativeSize() { }
        void OnEnable() { SetVerticesDirty(); }
        /// <summary>
        /// The graphic is queued even while inactive; Unity's SetVerticesDirty returns at once
        /// unless IsActive() is true.
        /// </summary>
        public void SetVerticesDirty() { CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this); }

        public void Rebuild(CanvasUpdate executing)
        {
            if (executing != CanvasUpdate.PreRender) return;
            // The quad ignores sprite, fillAmount, text and texture, so Image, Text and RawImage
            // all get a plain rectangle, unlike Unity, where each builds its own mesh from them.
            Rect r = rectTransform.rect;
            Vector3[] corners = { new Vector3(r.x, r.y, 0), new Vector3(r.x, r.yMax, 0), new Vector3(r.xMax, r.yMax, 0), new Vector3(r.xMax, r.y, 0) };
            List<UIVertex> quad = new List<UIVertex>();
            foreach (int i in new int[] { 0, 1, 2, 2, 3, 0 })
            {
                UIVertex v = new UIVertex();
                v.position = corners[i];
                v.color = color;
                quad.Add(v);
            }
            VertexHelper vh = new VertexHelper();
            vh.AddUIVertexTriangleStream(quad);
            foreach (Component c in gameObject.m_Components)
                if (c is BaseMeshEffect) ((BaseMeshEffect)c).ModifyMesh(vh);
            vh.GetUIVertexStream(m_Mesh);
        }
        public void LayoutComplete() { }
        public void GraphicUpdateComplete() { }
        public bool IsDestroyed() { return this == null; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] float m_FillAmount = 1f;
        [field: SerializeField] public Sprite sprite { get; set; }
        [field: SerializeField] public bool preserveAspect { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        // The size becomes the sprite's size in pixels.
        public override void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        [field: SerializeField] public Texture texture { get; set; }
        public override void SetNativeSize()
        {
            if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public string text { get; set; } = "";
        [field: SerializeField] public Font font { get; set; }
        [field: SerializeField] public TextAnchor alignment { get; set; }
        [field: SerializeField] public int resizeTextMaxSize { get; set; } = 40;
        [field: SerializeField] public bool resizeTextForBestFit { get; set; }
    }

    public class Selectable : UIBehaviour { }

    /// <summary>
    /// No onClick event or interaction state is kept; Unity's Button and Selectable carry both.
    /// </summary>
    public class Button : Selectable { }

    // Turning an effect on or off queues its graphic's rebuild.
    public abstract class BaseMeshEffect : UIBehaviour
    {
        void OnEnable() { SetDirty(); }
        void OnDisable() { SetDirty(); }
        void SetDirty()
        {
            Graphic graphic = GetComponent<Graphic>();
            if (graphic != null) graphic.SetVerticesDirty();
        }
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    // Vertices plus triangle indices, as a graphic's mesh is built.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();
        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (UIVertex v in verts) { m_Indices.Add(m_Verts.Count); m_Verts.Add(v); }
        }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock c = new ColorBlock();
                c.normalColor = new Color32(255, 255, 255, 255);
                c.highlightedColor = new Color32(245, 245, 245, 255);
                c.pressedColor = new Color32(200, 200, 200, 255);
                c.disabledColor = new Color32(200, 200, 200, 128);
                c.colorMultiplier = 1f;
                c.fadeDuration = 0.1f;
                return c;
            }
        }

        public bool Equals(ColorBlock o)
        {
            return normalColor == o.normalColor && highlightedColor == o.highlightedColor && pressedColor == o.pressedColor
                && disabledColor == o.disabledColor && colorMultiplier == o.colorMultiplier && fadeDuration == o.fadeDuration;
        }
        public override bool Equals(object o) { return o is ColorBlock && Equals((ColorBlock)o); }
        public override int GetHashCode() { return normalColor.GetHashCode() ^ highlightedColor.GetHashCode() ^ pressedColor.GetHashCode() ^ disabledColor.GetHashCode(); }
        public static bool operator ==(ColorBlock a, ColorBlock b) { return a.Equals(b); }
        public static bool operator !=(ColorBlock a, ColorBlock b) { return !a.Equals(b); }
    }

    public class FontData
    {
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public bool bestFit { get; set; }
        public int minSize { get; set; }
        public int maxSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool alignByGeometry { get; set; }
        public bool richText { get; set; }
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public float lineSpacing { get; set; }

        // A new FontData with the settings a new Text starts with, on each read.
        public static FontData defaultFontData
        {
            get
            {
                FontData d = new FontData();
                d.fontSize = 14;
                d.lineSpacing = 1f;
                d.minSize = 10;
                d.maxSize = 40;
                d.richText = true;
                return d;
            }
        }
    }

    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    // Keeps the elements queued for rebuild; at the end of each Engine.Frame null and destroyed elements leave
    // the queues, then the layout queue is rebuilt
    // (Prelayout, Layout, PostLayout, then LayoutComplete), then the graphic queue (PreRender, LatePreRender,
    // then GraphicUpdateComplete), and the rebuilt elements leave their queue.
    public class CanvasUpdateRegistry
    {
        static readonly CanvasUpdateRegistry s_Instance = new CanvasUpdateRegistry();
        readonly List<ICanvasElement> m_Layout = new List<ICanvasElement>();
        readonly List<ICanvasElement> m_Graphic = new List<ICanvasElement>();
        bool m_RebuildingLayout, m_RebuildingGraphics;

        protected CanvasUpdateRegistry() { }
        public static CanvasUpdateRegistry instance { get { return s_Instance; } }

        public static void RegisterCanvasElementForLayoutRebuild(ICanvasElement element) { TryRegisterCanvasElementForLayoutRebuild(element); }
        public static bool TryRegisterCanvasElementForLayoutRebuild(ICanvasElement element)
        {
            if (s_Instance.m_Layout.Contains(element)) return false;
            s_Instance.m_Layout.Add(element);
            return true;
        }
        public static void RegisterCanvasElementForGraphicRebuild(ICanvasElement element) { TryRegisterCanvasElementForGraphicRebuild(element); }
        public static bool TryRegisterCanvasElementForGraphicRebuild(ICanvasElement element)
        {
            if (s_Instance.m_RebuildingGraphics)
            {
                Debug.LogError("Trying to add " + element + " for graphic rebuild while we are already inside a graphic rebuild loop.");
                return false;
            }
            if (s_Instance.m_Graphic.Contains(element)) return false;
            s_Instance.m_Graphic.Add(element);
            return true;
        }
        public static void UnRegisterCanvasElementForRebuild(ICanvasElement element)
        {
            s_Instance.m_Layout.Remove(element);
            s_Instance.m_Graphic.Remove(element);
        }
        public static bool IsRebuildingLayout() { return s_Instance.m_RebuildingLayout; }
        public static bool IsRebuildingGraphics() { return s_Instance.m_RebuildingGraphics; }

        internal static void PerformUpdate()
        {
            s_Instance.m_RebuildingLayout = true;
            // The layout queue is rebuilt in the order it was filled; Unity first sorts it so that
            // elements with fewer parents come first.
            Rebuild(s_Instance.m_Layout, CanvasUpdate.Prelayout, CanvasUpdate.PostLayout, true);
            s_Instance.m_RebuildingLayout = false;
            s_Instance.m_RebuildingGraphics = true;
            Rebuild(s_Instance.m_Graphic, CanvasUpdate.PreRender, CanvasUpdate.LatePreRender, false);
            s_Instance.m_RebuildingGraphics = false;
        }

        static void Rebuild(List<ICanvasElement> queue, CanvasUpdate first, CanvasUpdate last, bool layout)
        {
            queue.RemoveAll(e => e == null || e.IsDestroyed());
            ICanvasElement[] items = queue.ToArray();
            for (CanvasUpdate u = first; u <= last; u++)
                foreach (ICanvasElement e in items) Run(() => e.Rebuild(u));
            foreach (ICanvasElement e in items)
            {
                if (layout) Run(e.LayoutComplete); else Run(e.GraphicUpdateComplete);
                queue.Remove(e);
            }
        }

        static void Run(System.Action a)
        {
            try { a(); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        internal static void Clear()
        {
            s_Instance.m_Layout.Clear();
            s_Instance.m_Graphic.Clear();
        }
    }
}
