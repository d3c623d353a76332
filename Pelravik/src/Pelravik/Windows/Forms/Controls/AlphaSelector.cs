using System.Drawing;
using System.Drawing.Drawing2D;

namespace Pelravik.Windows.Forms.Controls
{
	/// <summary>
	/// Slider for a transparency, 0 to 1 by default: a gradient from opaque at Minimum to clear at
	/// Maximum over a checkerboard of CellSize squares, with a marker at Value.
	/// </summary>
	public class AlphaSelector : Slider
	{
		int cellSize = 8;

		public AlphaSelector()
		{
			Maximum = 1;
		}

		public int CellSize
		{
			get { return cellSize; }
			set { cellSize = System.Math.Max(1, value); Invalidate(); }
		}

		protected override void DrawSlider(Graphics g)
		{
			Rectangle t = TrackRectangle;
			GraphicsState state = g.Save();
			g.IntersectClip(t);
			g.FillRectangle(Brushes.White, t);
			for (int y = 0; y * cellSize < t.Height; y++)
				for (int x = y % 2; x * cellSize < t.Width; x += 2)
					g.FillRectangle(Brushes.LightGray, t.X + x * cellSize, t.Y + y * cellSize, cellSize, cellSize);
			Color c = Enabled ? ForeColor : SystemColors.GrayText;
			using (Brush b = new LinearGradientBrush(new Rectangle(t.X - 1, t.Y, t.Width + 2, t.Height), Color.FromArgb(255, c), Color.FromArgb(0, c), LinearGradientMode.Horizontal))
				g.FillRectangle(b, t);
			g.Restore(state);
			g.DrawRectangle(SystemPens.ControlDark, t);
			int mx = t.X + (int)(t.Width * Fraction);
			g.FillRectangle(Brushes.White, mx - 2, 0, 5, Height);
			g.DrawRectangle(Pens.Black, mx - 2, 0, 4, Height - 1);
		}
	}
}
