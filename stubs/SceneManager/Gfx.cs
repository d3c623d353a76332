// Stand-in for the native renderer (SceneManagerLib COM server): IGfx draws with System.Drawing into
// the scene's back buffer, between BeginScene and EndScene (outside them it draws nothing).
// Colours are ARGB (0xAARRGGBB); coordinates are panel pixels.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SceneManagerLib
{
	public class SceneGfx : IGfx
	{
		private readonly ArtStudioSceneClass m_Scene;
		private float m_LineWidth = 1f;

		internal SceneGfx(ArtStudioSceneClass scene)
		{
			m_Scene = scene;
		}

		public void SetLineWidth(float NewWidth) => m_LineWidth = NewWidth;

		public void DrawLine(float x0, float y0, float x1, float y1, uint LineColor)
		{
			using (var pen = new Pen(Pix.Argb(LineColor), m_LineWidth))
				m_Scene.Target?.DrawLine(pen, x0, y0, x1, y1);
		}

		/// <summary>An ellipse centred on (x, y) with radii a and b, as a polygon of DivCount sides.</summary>
		public void DrawEllipse(float x, float y, float a, float b, int DivCount, uint CircleColor)
		{
			int n = Math.Max(DivCount, 3);
			var pts = new PointF[n];
			for (int i = 0; i < n; i++)
				pts[i] = new PointF(x + a * (float)Math.Cos(2 * Math.PI * i / n), y + b * (float)Math.Sin(2 * Math.PI * i / n));
			using (var pen = new Pen(Pix.Argb(CircleColor), m_LineWidth))
				m_Scene.Target?.DrawPolygon(pen, pts);
		}

		public void FillRectangle(sRectangleF Rect, uint RectColor)
		{
			using (var brush = new SolidBrush(Pix.Argb(RectColor)))
				m_Scene.Target?.FillRectangle(brush, Pix.Rect(Rect));
		}

		public void DrawRectangle(sRectangleF Rect, uint RectColor)
		{
			RectangleF r = Pix.Rect(Rect);
			using (var pen = new Pen(Pix.Argb(RectColor), m_LineWidth))
				m_Scene.Target?.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
		}

		/// <summary>
		/// colors are the corners top-left, top-right, bottom-right, bottom-left; drawn as a vertical
		/// gradient from the mean of the top two to the mean of the bottom two.
		/// </summary>
		public void DrawGradient(sRectangleF Rect, uint[] colors)
		{
			RectangleF r = Pix.Rect(Rect);
			if (m_Scene.Target == null || r.Width <= 0 || r.Height <= 0)
				return;
			Color top = Mean(colors[0], colors[1]), bottom = Mean(colors[2], colors[3]);
			using (var brush = new LinearGradientBrush(new RectangleF(r.X, r.Y - 1, r.Width, r.Height + 2), top, bottom, LinearGradientMode.Vertical))
				m_Scene.Target.FillRectangle(brush, r);
		}

		/// <summary>Draws an image of the scene's table stretched into Rect, its channels multiplied by Color.</summary>
		public void DrawImage(uint hTexture, sRectangleF Rect, uint Color)
		{
			Bitmap b = m_Scene.Image(hTexture);
			if (m_Scene.Target == null || b == null)
				return;
			RectangleF r = Pix.Rect(Rect);
			if (Color == 0xFFFFFFFF)
			{
				m_Scene.Target.DrawImage(b, r);
				return;
			}
			var m = new ColorMatrix { Matrix00 = ((Color >> 16) & 255) / 255f, Matrix11 = ((Color >> 8) & 255) / 255f, Matrix22 = (Color & 255) / 255f, Matrix33 = (Color >> 24) / 255f };
			using (var attrs = new ImageAttributes())
			{
				attrs.SetColorMatrix(m);
				m_Scene.Target.DrawImage(b, new[] { r.Location, new PointF(r.Right, r.Top), new PointF(r.Left, r.Bottom) },
					new RectangleF(0, 0, b.Width, b.Height), GraphicsUnit.Pixel, attrs);
			}
		}

		private static Color Mean(uint a, uint b)
		{
			Color x = Pix.Argb(a), y = Pix.Argb(b);
			return System.Drawing.Color.FromArgb((x.A + y.A) / 2, (x.R + y.R) / 2, (x.G + y.G) / 2, (x.B + y.B) / 2);
		}
	}
}
