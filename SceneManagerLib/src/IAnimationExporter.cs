/*
 * Defines the dual COM interface for animation export, implemented by GifAnimationExporterClass.
 * Its seven members take only file paths, numbers and sizes. Each is void, so failures can surface
 * only as COM exceptions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// FDual allows calls either through the vtable or through IDispatch by DispId. Vtable slots
	/// follow declaration order, so reordering members here breaks calls into the native object.
	/// </summary>
	[ComImport]
	[Guid("D38AFDEA-C00A-4AAA-BD74-5E78A4C31888")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface IAnimationExporter
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		void Initialize([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		void SetFPS(double FPS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		void SetDimensions(int Width, int Height);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		void SetQuality(int Quality);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		void AddAudio([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		void AddFrame([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		void Finilize();
	}
}
