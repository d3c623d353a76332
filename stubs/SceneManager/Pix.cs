// Stand-in for the native renderer (SceneManagerLib COM server): bitmap helpers shared by its classes.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	internal static class Pix
	{
		/// <summary>A 32bpp ARGB copy of an image, stretched to w x h when they are given.</summary>
		internal static Bitmap Copy(Image img, int w = 0, int h = 0)
		{
			if (w <= 0 || h <= 0 || (w == img.Width && h == img.Height))
				return new Bitmap(img);
			var b = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(b))
			{
				g.CompositingMode = CompositingMode.SourceCopy;
				g.InterpolationMode = InterpolationMode.HighQualityBicubic;
				g.PixelOffsetMode = PixelOffsetMode.HighQuality;
				using (var wrap = new ImageAttributes())
				{
					wrap.SetWrapMode(WrapMode.TileFlipXY); // no transparent fringe at the edges
					g.DrawImage(img, new Rectangle(0, 0, w, h), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, wrap);
				}
			}
			return b;
		}

		/// <summary>Reads a file into a new bitmap and lets the file go at once.</summary>
		internal static Bitmap Load(string file, int w = 0, int h = 0)
		{
			using (var s = new MemoryStream(File.ReadAllBytes(file)))
			using (Image img = Image.FromStream(s))
				return Copy(img, w, h);
		}

		internal static Bitmap FromBase64(string text)
		{
			using (var s = new MemoryStream(Convert.FromBase64String(text)))
			using (Image img = Image.FromStream(s))
				return Copy(img);
		}

		internal static string ToBase64(Image img)
		{
			using (var s = new MemoryStream())
			{
				img.Save(s, ImageFormat.Png);
				return Convert.ToBase64String(s.ToArray());
			}
		}

		internal static Bitmap Filled(int w, int h, Color c)
		{
			var b = new Bitmap(Math.Max(w, 1), Math.Max(h, 1), PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(b))
				g.Clear(c);
			return b;
		}

		internal static int[] Get(Bitmap b)
		{
			int w = b.Width, h = b.Height;
			int[] a = new int[w * h];
			BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < h; y++)
				Marshal.Copy(d.Scan0 + y * d.Stride, a, y * w, w);
			b.UnlockBits(d);
			return a;
		}

		internal static void Set(Bitmap b, int[] a)
		{
			int w = b.Width, h = b.Height;
			BitmapData d = b.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < h; y++)
				Marshal.Copy(a, y * w, d.Scan0 + y * d.Stride, w);
			b.UnlockBits(d);
		}

		internal static Color Argb(uint c) => Color.FromArgb(unchecked((int)c));

		internal static RectangleF Rect(sRectangleF r) =>
			RectangleF.FromLTRB(Math.Min(r.Left, r.Right), Math.Min(r.Top, r.Bottom), Math.Max(r.Left, r.Right), Math.Max(r.Top, r.Bottom));
	}
}
