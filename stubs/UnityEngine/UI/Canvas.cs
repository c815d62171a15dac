// Stand-in for UnityEngine.Canvas, RenderMode, CanvasGroup and RectTransformUtility (Unity engine, not rebuilt here).
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;
        [SerializeField] private Camera m_Camera;

        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The screen point goes to world space through cam (as is when cam is null, an overlay canvas), then into
        /// rect's local plane by inverting rect.TransformPoint (position, rotation about z and scale).
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam,
            out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            Vector3 o = rect.TransformPoint(new Vector3(0f, 0f, 0f));
            Vector3 a = rect.TransformPoint(new Vector3(1f, 0f, 0f)) - o,
                b = rect.TransformPoint(new Vector3(0f, 1f, 0f)) - o, d = world - o;
            float det = a.x * b.y - a.y * b.x;
            localPoint = new Vector2((d.x * b.y - d.y * b.x) / det, (a.x * d.y - a.y * d.x) / det);
            return det != 0f;
        }
    }
}
