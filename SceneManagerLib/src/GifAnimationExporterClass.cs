/*
 * Declares a COM-imported exporter class whose extern InternalCall members forward to the native
 * object created under its Guid. Through IAnimationExporter, callers set a file name, frame rate,
 * dimensions and quality, add audio and frames by file path, and then call Finilize. Every member
 * is a void call, so none of them return a status to the caller.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// FCanCreate together with ComImport lets new GifAnimationExporterClass() activate the native
	/// exporter. The DispIds repeat those of IAnimationExporter one for one.
	/// </summary>
	[ComImport]
	[Guid("292321AB-E20B-46F6-A09D-C059838C4A89")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	public class GifAnimationExporterClass : IAnimationExporter, GifAnimationExporter
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		public virtual extern void Initialize([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		public virtual extern void SetFPS(double FPS);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		public virtual extern void SetDimensions(int Width, int Height);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743811)]
		public virtual extern void SetQuality(int Quality);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743812)]
		public virtual extern void AddAudio([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		public virtual extern void AddFrame([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		public virtual extern void Finilize();
	}
}
