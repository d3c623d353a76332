/*
 * Four int edges marshaled in Left, Top, Right, Bottom order.
 */
using System.Runtime.InteropServices;
namespace SceneManagerLib
{
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct tagRECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;
	}
}
