/*
 * Declares the state shared by virtual items and their hosters: the owning hoster, area, absolute
 * position and size, visibility, enabled and mouse-over flags, plus an attached object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Pelravik.Windows.Forms
{
	public interface IVirtualObject
	{
		IVirtualHoster HostOwner { get; set; }
	
		Rectangle AreaRect { get; set;}
		Rectangle AbsoluteRect { get; }
		Point AbsoluteOffset { get; }

		int AreaWidth { get; set;}
		int AreaHeight { get; set;}

		bool Visible { get; set;}
		bool Enabled { get; set;}
		bool MouseOver { get; }

		object Object {get; set;}
	}
}
