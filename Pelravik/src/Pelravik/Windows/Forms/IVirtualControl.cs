using System;
using System.Windows.Forms;
using System.Drawing;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// A virtual control is a control simulated over a control - it is for creating a lot of tiny controls, without the massive hit on performance.
	/// </summary>
	public interface IVirtualControl : IVirtualObject
	{
		/// <summary>
		/// When true, the host should not move selection or focus to this control on a click.
		/// </summary>
		bool CancelSelect { get;}

		event EventHandler VirtualClick;
		event EventHandler VirtualDoubleClick;
		event MouseEventHandler VirtualMouseDown;
		event MouseEventHandler VirtualMouseUp;

		void VirtualOnClick(System.EventArgs e);
		void VirtualOnDoubleClick(System.EventArgs e);
		void VirtualOnMouseDown(System.Windows.Forms.MouseEventArgs e);
		void VirtualOnMouseUp(System.Windows.Forms.MouseEventArgs e);

		void VirtualOnMouseMove(System.Windows.Forms.MouseEventArgs e);
		void VirtualOnMouseEnter(System.EventArgs e);
		void VirtualOnMouseLeave(System.EventArgs e);

		/// <summary>
		/// Called when a mouse capture ends without a matching mouse up, so any pressed state can
		/// be cleared.
		/// </summary>
		void VirtualMouseReleased();

		/// <summary>
		/// Returns true if the specified point exists within the coords of this virtual control.
		/// </summary>
		/// <param name="pt">Mouse cursor position, relative to the host control.</param>
		/// <returns></returns>
		bool PointInArea(Point pt);
		/// <summary>
		/// Drawing happens through the host's graphics, not through a window handle of this
		/// control.
		/// </summary>
		void VirtualDraw(VirtualControlDrawParams pe);
		void VirtualInvalidate();
	}
}
