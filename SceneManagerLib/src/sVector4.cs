/*
 * Four floats laid out in x, y, z, w order for interop marshaling.
 */
using System;
using System.Runtime.InteropServices;
namespace SceneManagerLib
{
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("5EF5E15C-4764-47BB-974E-986A2972347F")]
	public struct sVector4
	{
		public float x;
		public float y;
		public float z;
		public float w;
	}
}
