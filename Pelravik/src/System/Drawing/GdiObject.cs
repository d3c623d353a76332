/*
 * Wraps native GDI and UxTheme handles for drawing through Win32 instead of System.Drawing.
 * GdiObject owns a GDI handle and deletes it on Dispose, and GdiPen fills that handle with a pen
 * built from a managed colour, width and dash style. Theme opens theme data for a window and class
 * list, draws backgrounds and text into a device context, and closes the data on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Drawing
{
	public class GdiObject : IDisposable
	{
		internal IntPtr handle;

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		public GdiObject()
		{
		}

		public GdiObject(IntPtr h)
		{
			handle = h;
		}
		public void Dispose()
		{
			// The static pens in GdiPen are shared instances, so disposing one deletes the handle
			// that every other user of that field draws with.
			DeleteObject(handle);
		}

		public static uint RGB(Color c)
		{
			// Packs the colour as a COLORREF with red in the low byte, then green, then blue, and
			// drops alpha; R 255, G 128, B 0 gives 0x000080FF.
			return (uint)((((c.R) | ((c.G << 8))) | (c.B << 16)));
		}
	}

	public class GdiPen: GdiObject
	{
		[System.Runtime.InteropServices.DllImport("Gdi32.dll")]
		static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);
		[StructLayout(LayoutKind.Sequential)]
		struct LOGBRUSH
		{
			int lbStyle;
			uint lbColor;
			IntPtr lbHatch;

			public LOGBRUSH(uint lc)
			{
				lbColor = lc;
				lbStyle = 0;
				lbHatch = IntPtr.Zero;
			}
		}
		[System.Runtime.InteropServices.DllImport("Gdi32.dll")]
		static extern IntPtr ExtCreatePen(int dwPenStyle, int dwWidth, ref LOGBRUSH lplb, int dwStyleCount, IntPtr lpStyle);
		/// <summary>
		/// Style 0 is a solid pen; only the colour and the width are used, and the width is
		/// truncated, so 1.5 becomes 1.
		/// </summary>
		public GdiPen(Pen p) : base(CreatePen(0, (int)p.Width,GdiObject.RGB(p.Color)))
		{
		}

		public static GdiPen Black = new GdiPen(Color.Black);
		public static GdiPen Blue = new GdiPen(Color.Blue);
		public static GdiPen DarkGray = new GdiPen(Color.DarkGray);
		public static GdiPen LightGray = new GdiPen(Color.LightGray);
		public static GdiPen Red = new GdiPen(Color.Red);

		/// <summary>
		/// A width of 0 gives a one-pixel solid pen.
		/// </summary>
		public GdiPen(Color c) : base(CreatePen(0, 0, GdiObject.RGB(c)))
		{
		}

		/// <summary>
		/// Maps the managed dash style to the Win32 PS_ style code; Solid, Custom and any other
		/// value fall back to 0, which is solid.
		/// </summary>
		private static int GetDashStyle(Drawing2D.DashStyle c)
		{
			switch(c)
			{
				case Drawing2D.DashStyle.Dash:
					return 1;
				case Drawing2D.DashStyle.DashDot:
					return 3;
				case Drawing2D.DashStyle.DashDotDot:
					return 4;
				case Drawing2D.DashStyle.Dot:
					return 2;
				default:
					return 0;
			}
		}

		public GdiPen(Color c, int Width, System.Drawing.Drawing2D.DashStyle ds)
		{
			LOGBRUSH lb = new LOGBRUSH(GdiObject.RGB(c));

			// ORs the dash code with PS_GEOMETRIC, PS_JOIN_BEVEL and PS_ENDCAP_FLAT, so Width is
			// in logical units; DashStyle.Dot gives 0x11202.
			handle = ExtCreatePen(GetDashStyle(ds) | 0x10000 | 0x1000 |0x000000200, Width, ref lb, 0, IntPtr.Zero);
		}

	}

	public class Theme : IDisposable 
	{
		public class Parts
		{
			/// <summary>
			/// Values start at 1 and rise by one, so SBP_SIZEBOX is 10, matching the part ids
			/// passed as iPartId.
			/// </summary>
			public enum Scrollbar 
			{
				SBP_ARROWBTN = 1,
				SBP_THUMBBTNHORZ,
				SBP_THUMBBTNVERT,
				SBP_LOWERTRACKHORZ,
				SBP_UPPERTRACKHORZ,
				SBP_LOWERTRACKVERT,
				SBP_UPPERTRACKVERT,
				SBP_GRIPPERHORZ,
				SBP_GRIPPERVERT,
				SBP_SIZEBOX
			}
		
		}


		public class States
		{
			public enum Scrollbar
			{
				ABS_UPNORMAL=1,
				ABS_UPHOT,
				ABS_UPPRESSED,
				ABS_UPDISABLED,

				ABS_DOWNNORMAL,
				ABS_DOWNHOT,
				ABS_DOWNPRESSED,
				ABS_DOWNDISABLED,

				ABS_LEFTNORMAL,
				ABS_LEFTHOT,
				ABS_LEFTPRESSED,
				ABS_LEFTDISABLED,

				ABS_RIGHTNORMAL,
				ABS_RIGHTHOT,
				ABS_RIGHTPRESSED,
				ABS_RIGHTDISABLED
			}
		}


		private IntPtr hTheme;

		[System.Runtime.InteropServices.DllImport("UxTheme.dll")]
		private static extern int CloseThemeData(IntPtr hTheme);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern IntPtr OpenThemeData(IntPtr hwnd, string pszClassList);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll")]
		private static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, ref GDI.RECT pRect, ref GDI.RECT pClipRect);
		[System.Runtime.InteropServices.DllImport("UxTheme.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		private static extern int DrawThemeText(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, string pszText, int iCharCount, uint dwTextFlags, uint dwTextFlags2, ref GDI.RECT pRect);


		public Theme(IntPtr hwnd, string ClassList)
		{
			hTheme = OpenThemeData(hwnd, ClassList);
		}

		public void Dispose()
		{
			CloseThemeData(hTheme);
		}


		public int DrawThemeBackground(IntPtr hdc, int iPartId, int iStateId, Rectangle pRect)
		{
			GDI.RECT lp = new GDI.RECT(pRect);
			// The same rectangle is also passed as the clip rectangle, so drawing stays inside
			// pRect.
			return DrawThemeBackground(hTheme, hdc, iPartId, iStateId, ref lp, ref lp);
		}


		public int DrawThemeText(IntPtr hdc, int iPartId, int iStateId, string pszText, int iCharCount, uint dwTextFlags, uint dwTextFlags2, Rectangle pRect)
		{
			GDI.RECT lp = new GDI.RECT(pRect);
			return DrawThemeText(this.hTheme, hdc, iPartId, iStateId, pszText, iCharCount, dwTextFlags, dwTextFlags2, ref lp);
		}
	}
}
