using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// Button showing a colour swatch; a click lets the user pick a colour in a ColorDialog. The
	/// picked colour keeps Value's alpha. ValueChanged is raised only for a colour the user picked.
	/// </summary>
	public class ColorButton : Control
	{
		Color value = Color.Black;

		public event EventHandler ValueChanged;

		public ColorButton()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public Color Value
		{
			get { return value; }
			set { this.value = value; Invalidate(); }
		}

		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = Color.FromArgb(255, value);
				dlg.FullOpen = true;
				if (dlg.ShowDialog(this) != DialogResult.OK)
					return;
				Color picked = Color.FromArgb(value.A, dlg.Color);
				if (picked.ToArgb() == value.ToArgb())
					return;
				Value = picked;
				OnValueChanged(EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ControlPaint.DrawButton(e.Graphics, ClientRectangle, Enabled ? ButtonState.Normal : ButtonState.Inactive);
			Rectangle r = Rectangle.Inflate(ClientRectangle, -4, -4);
			using (Brush b = new SolidBrush(value))
				e.Graphics.FillRectangle(b, r);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
		}
	}
}
