using UnityEngine;

namespace Cinemachine.Utility
{
    public static class UnityRectExtensions
    {
        /// <summary>
        /// Inflate a rect about its center
        /// </summary>
        /// <param name="r">The Rect</param>
        /// <param name="delta">The inflation amount</param>
        public static Rect Inflated(this Rect r, Vector2 delta)
        {
            // Each side moves out by delta, so the size grows by twice delta. For example, x 5,
            // width 10 and delta.x 2 give x 3 and width 14. A negative delta shrinks the rect.
            return new Rect(r.xMin - delta.x, r.yMin - delta.y, r.width + delta.x * 2, r.height + delta.y * 2);
        }
    }
}
