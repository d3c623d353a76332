using System.Drawing;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// A virtual control hoster is typically a Control or object that can provide a graphics or fake-graphics object, hosting virtual controls must implement this in order to register/unregister virtual controls.
	/// </summary>
	public interface IVirtualHoster : IVirtualObject
	{

		

		/// <summary>
		/// A control must be registered before the host will draw it, hit test it or route mouse
		/// events to it.
		/// </summary>
		void Register(IVirtualHosterControl _control);
		void Unregister(IVirtualHosterControl _control);

		/// <summary>
		/// Requests an invalidation of every virtual control with the host, though should only invalidate those that overlap with this control's boundaries.
		/// </summary>
		void VirtualInvalidate(IVirtualHosterControl _control);


		/// <summary>
		/// Requests that this host invalidates a rectangular area of the control for redrawing, relative to the hoster's rectangle, NOT at the control's position.
		/// </summary>
		/// <param name="relative_rectangle"></param>
		void VirtualInvalidate(Rectangle relative_rectangle);
	}
}
