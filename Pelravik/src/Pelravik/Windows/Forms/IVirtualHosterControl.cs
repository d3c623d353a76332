namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// A virtual control that can be registered with an IVirtualHoster.
	/// </summary>
	public interface IVirtualHosterControl : IVirtualControl
	{
	}
}
