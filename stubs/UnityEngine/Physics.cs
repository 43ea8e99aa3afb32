// Stands in for the engine's 2D physics queries and UI rect helpers: they find nothing here.
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] _builtinLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = System.Array.IndexOf(_builtinLayers, layerName);
                if (layer >= 0 && layerName != "") mask |= 1 << layer;
            }
            return mask;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public Vector2 point { get; }
    }

    public static class Physics2D
    {
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results) => 0;

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) => new Collider2D[0];
    }

    public static class RectTransformUtility
    {
        /// <summary>The rect in the transform's own space, from its size and pivot.</summary>
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas)
        {
            Vector2 size = rectTransform.sizeDelta;
            return new Rect(-rectTransform.pivot.x * size.x, -rectTransform.pivot.y * size.y, size.x, size.y);
        }
    }
}
