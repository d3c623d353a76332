using System;
using System.Drawing;
using System.Windows.Forms;
using Pelravik.Windows.Forms.Controls;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// Button showing Value. Dragging across the button's width moves Value through the whole
	/// range, relative to where the press started; a wheel notch moves it by a hundredth of the range.
	/// </summary>
	public class NumericButton : Slider
	{
		int dragX;
		float dragValue;
		bool pressed;

		protected override void Drag(int x, bool start)
		{
			if (start)
			{
				dragX = x;
				dragValue = Value;
				pressed = true;
				Invalidate();
			}
			else
				SetValue(dragValue + (x - dragX) * (Maximum - Minimum) / Math.Max(1, Width), true);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			pressed = false;
			Invalidate();
			base.OnMouseUp(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			SetValue(Value + Math.Sign(e.Delta) * (Maximum - Minimum) / 100, true);
			base.OnMouseWheel(e);
		}

		protected override void DrawSlider(Graphics g)
		{
			Rectangle r = ClientRectangle;
			ControlPaint.DrawButton(g, r, !Enabled ? ButtonState.Inactive : pressed ? ButtonState.Pushed : ButtonState.Normal);
			TextRenderer.DrawText(g, Value.ToString("0.###"), Font, r, Enabled ? ForeColor : SystemColors.GrayText,
				TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}
	}
}
