/*
 * A record of five integers and seven strings for interop, laid out in declaration order with
 * 4-byte packing, so reordering fields breaks the native layout.
 */
using System;
using System.Runtime.InteropServices;
namespace SceneManagerLib
{
	[StructLayout(LayoutKind.Sequential, Pack = 4), Guid("4CA45531-7B35-4DC8-BA09-39769AA391BA")]
	public struct sSaveMemoryProp
	{
		public int ResolutionX;
		public int ResolutionY;
		public int Windowed;
		public int ScreenSaver;
		public int ShowLogo;
		/// <summary>
		/// Each string marshals as a COM BSTR.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string Name;
		[MarshalAs(UnmanagedType.BStr)]
		public string Description;
		[MarshalAs(UnmanagedType.BStr)]
		public string Copyright;
		[MarshalAs(UnmanagedType.BStr)]
		public string OutFile;
		[MarshalAs(UnmanagedType.BStr)]
		public string IconFile;
		[MarshalAs(UnmanagedType.BStr)]
		public string LogoFile;
		[MarshalAs(UnmanagedType.BStr)]
		public string SoundFile;
	}
}
