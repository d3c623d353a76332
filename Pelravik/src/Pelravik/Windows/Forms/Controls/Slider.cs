using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms.Controls
{
	/// <summary>
	/// Horizontal bar filled up to Value, set by pressing or dragging with the left button.
	/// ValueChanged is raised only for changes made by the user, not when Value is assigned.
	/// </summary>
	public class Slider : Control
	{
		float minimum, maximum = 100, value;

		public event EventHandler ValueChanged;

		public Slider()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		/// <summary>
		/// Raising Minimum above Maximum moves Maximum with it; Value is kept inside the range.
		/// </summary>
		public float Minimum
		{
			get { return minimum; }
			set
			{
				minimum = value;
				maximum = Math.Max(maximum, value);
				SetValue(this.value, false);
				Invalidate();
			}
		}

		public float Maximum
		{
			get { return maximum; }
			set
			{
				maximum = value;
				minimum = Math.Min(minimum, value);
				SetValue(this.value, false);
				Invalidate();
			}
		}

		public float Value
		{
			get { return value; }
			set { SetValue(value, false); }
		}

		protected Rectangle TrackRectangle
		{
			get { return new Rectangle(2, 2, Math.Max(1, Width - 5), Math.Max(1, Height - 5)); }
		}

		/// <summary>
		/// Position of Value in the range, from 0 to 1.
		/// </summary>
		protected float Fraction
		{
			get { return maximum > minimum ? (value - minimum) / (maximum - minimum) : 0; }
		}

		protected void SetValue(float v, bool byUser)
		{
			v = Math.Max(minimum, Math.Min(maximum, v));
			if (v == value)
				return;
			value = v;
			Invalidate();
			if (byUser)
				OnValueChanged(EventArgs.Empty);
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		/// <summary>
		/// Called with the pointer's x on a left press (start true) and on each move while it is held.
		/// </summary>
		protected virtual void Drag(int x, bool start)
		{
			Rectangle t = TrackRectangle;
			SetValue(minimum + (maximum - minimum) * Math.Max(0, Math.Min(1, (x - t.X) / (float)t.Width)), true);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				Drag(e.X, true);
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				Drag(e.X, false);
			base.OnMouseMove(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			DrawSlider(e.Graphics);
		}

		protected virtual void DrawSlider(Graphics g)
		{
			Rectangle t = TrackRectangle;
			Color fill = Enabled ? SystemColors.Highlight : SystemColors.ControlDark;
			g.FillRectangle(SystemBrushes.Window, t);
			using (Brush b = new SolidBrush(Color.FromArgb(128, fill)))
				g.FillRectangle(b, t.X, t.Y, t.Width * Fraction, t.Height);
			g.DrawRectangle(SystemPens.ControlDark, t);
			TextRenderer.DrawText(g, value.ToString("0.##"), Font, t, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}
	}
}
