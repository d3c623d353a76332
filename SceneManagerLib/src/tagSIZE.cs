/*
 * Two ints laid out sequentially, cx then cy, for interop marshaling.
 */
using System.Runtime.InteropServices;
namespace SceneManagerLib
{
	[StructLayout(LayoutKind.Sequential, Pack = 4)]
	public struct tagSIZE
	{
		public int cx;
		public int cy;
	}
}
