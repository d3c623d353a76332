using System.Drawing;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// Passed to IVirtualControl.VirtualDraw: the host's graphics and the area of the host being redrawn.
	/// </summary>
	public class VirtualControlDrawParams
	{
		public Graphics Graphics { get; private set; }
		public Rectangle ClipRectangle { get; private set; }

		public VirtualControlDrawParams(Graphics graphics, Rectangle clipRectangle)
		{
			Graphics = graphics;
			ClipRectangle = clipRectangle;
		}
	}
}
