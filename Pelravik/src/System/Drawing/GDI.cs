/*
 * Gives RECT, a sequential-layout struct of four ints matching the Win32 RECT, filled from a
 * Rectangle's edges for interop.
 */
using System.Runtime.InteropServices;

namespace System.Drawing
{
	public static class GDI
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public RECT(Rectangle r)
			{
				left = r.Left;
				top = r.Top;
				right = r.Right;
				bottom = r.Bottom;
			}
		}
	}
}
