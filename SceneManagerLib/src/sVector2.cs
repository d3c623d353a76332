/*
 * Two floats, x then y, laid out sequentially for interop marshaling.
 */
using System;
using System.Runtime.InteropServices;
namespace SceneManagerLib
{
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("7828F788-1770-43F3-B566-AFB4FB21EB94")]
	public struct sVector2
	{
		public float x;
		public float y;
	}
}
