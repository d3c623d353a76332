using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ArtStudio.Common
{
    public static class Utils
    {
        /// <summary>
        /// Collects garbage including the objects that wait for their finalizers.
        /// </summary>
        public static void FullCollect()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Returns whether a circle of the given radius around center touches the rectangle.
        /// </summary>
        public static bool CircleInRect(RectangleF rect, PointF center, float radius)
        {
            float dx = center.X - Math.Max(rect.Left, Math.Min(center.X, rect.Right));
            float dy = center.Y - Math.Max(rect.Top, Math.Min(center.Y, rect.Bottom));
            return dx * dx + dy * dy <= radius * radius;
        }
    }

    public static class Win32Utils
    {
        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hdcDest, int xDest, int yDest, int width, int height, IntPtr hdcSrc, int xSrc, int ySrc, uint rop);
    }
}
