/*
 * Gives names to two Win32 window message numbers and imports user32's SendMessageW so managed
 * code can send such messages to a window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ArtStudio.Common.Win32
{
    /// <summary>
    /// Window messages the main window handles.
    /// </summary>
    public enum WM
    {
        NCACTIVATE = 0x0086,
        ACTIVATEAPP = 0x001C
    }

    internal static class SafeNativeMethods
    {
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}
