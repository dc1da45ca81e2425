// Stand-in for Unity's Canvas and CanvasGroup: holders of their values, no rendering or input.
namespace UnityEngine
{
    /// <summary>
    /// Canvas and CanvasGroup only store their settings; nothing here draws, sorts or blocks input
    /// by them.
    /// </summary>
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}
