// Stand-in for the Unity engine: Canvas, CanvasGroup, CanvasRenderer and RenderMode (UI roots; nothing is drawn).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;

        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }

        // The host calls this once a frame, after LateUpdate, as the engine does before rendering.
        internal static void SendWillRenderCanvases()
        {
            willRenderCanvases?.Invoke();
            UI.Graphic.RebuildDirty();
        }
    }

    /// <summary>Alpha and interaction settings shared by a UI sub-tree.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        bool m_Interactable = true, m_BlocksRaycasts = true, m_IgnoreParentGroups;

        public float alpha { get { return m_Alpha; } set { var v = Mathf.Clamp01(value); if (m_Alpha != v) { m_Alpha = v; Changed(); } } }
        public bool interactable { get { return m_Interactable; } set { if (m_Interactable != value) { m_Interactable = value; Changed(); } } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { if (m_BlocksRaycasts != value) { m_BlocksRaycasts = value; Changed(); } } }
        public bool ignoreParentGroups { get { return m_IgnoreParentGroups; } set { if (m_IgnoreParentGroups != value) { m_IgnoreParentGroups = value; Changed(); } } }

        // The engine tells every UI component below the group that the group changed.
        void Changed()
        {
            foreach (var b in GetComponentsInChildren<UIBehaviour>(true)) b.SendCanvasGroupChanged();
        }
    }

    /// <summary>Holds what a UI graphic would draw: its last mesh (as a triangle list) and its colour.</summary>
    public sealed class CanvasRenderer : Component
    {
        internal readonly List<UIVertex> vertices = new List<UIVertex>();
        Color m_Color = Color.white;
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public void Clear() { vertices.Clear(); }
    }
}
