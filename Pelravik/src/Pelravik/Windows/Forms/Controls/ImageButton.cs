/*
 * Paints everything itself, double-buffered, from two flags, hot and pressed, which the mouse
 * overrides change through SetState; every call invalidates, so OnPaint redraws. The highlight is
 * drawn first and the image over it, centred, shifted one pixel right and down while pressed.
 * Disabling clears both flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms.Controls
{
	/// <summary>
	/// Flat button showing an image centred, highlighted under the pointer and greyed while disabled.
	/// </summary>
	public class ImageButton : Control
	{
		Image image;
		bool hot, pressed;

		public ImageButton()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
		}

		public Image Image
		{
			get { return image; }
			set { image = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Enabled && (hot || pressed))
			{
				// Width - 1 and Height - 1 keep the outline's right and bottom edges inside the
				// client area.
				Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
				// Alpha 96 when pressed and 48 when only hovered, so the pressed tint is twice as
				// opaque.
				using (Brush b = new SolidBrush(Color.FromArgb(pressed ? 96 : 48, SystemColors.Highlight)))
					e.Graphics.FillRectangle(b, r);
				e.Graphics.DrawRectangle(SystemPens.Highlight, r);
			}
			if (image == null)
				return;
			// Integer division centres the image: a 24-pixel control with a 16-pixel image gives x
			// = 4. An image larger than the control gets negative offsets and is clipped.
			int x = (Width - image.Width) / 2, y = (Height - image.Height) / 2;
			if (!Enabled)
				ControlPaint.DrawImageDisabled(e.Graphics, image, x, y, Color.Transparent);
			else if (pressed)
				e.Graphics.DrawImage(image, x + 1, y + 1, image.Width, image.Height);
			else
				e.Graphics.DrawImage(image, x, y, image.Width, image.Height);
		}

		void SetState(bool hot, bool pressed)
		{
			this.hot = hot;
			this.pressed = pressed;
			Invalidate();
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			SetState(true, pressed);
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			SetState(false, pressed);
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				SetState(hot, true);
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Any button release clears pressed, though only the left button sets it.
			SetState(hot, false);
			base.OnMouseUp(e);
		}

		protected override void OnEnabledChanged(System.EventArgs e)
		{
			SetState(false, false);
			base.OnEnabledChanged(e);
		}
	}
}
