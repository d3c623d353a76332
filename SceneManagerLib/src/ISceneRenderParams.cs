/*
 * Declares a dual COM interface imported by its Guid; early-bound calls go through vtable slots
 * fixed by the declaration order of these members, and the DispId values serve late-bound callers.
 * Reordering or inserting properties therefore breaks calls into the COM object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// What BeginScene needs for one frame: the target window, its size, the scroll offsets, the
	/// mask overlay colour (ARGB) and the selected layer.
	/// </summary>
	[ComImport]
	[Guid("4E0B7F21-96C2-4D4A-8A3B-6F5E2C1D9B70")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	public interface ISceneRenderParams
	{
		/// <summary>
		/// Handle is a 64-bit unsigned value in every process, so a window handle held as IntPtr
		/// needs an explicit conversion, such as through ToInt64, before it is set.
		/// </summary>
		[DispId(1610743808)]
		ulong Handle { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] set; }

		[DispId(1610743810)]
		int Width { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] set; }

		[DispId(1610743812)]
		int Height { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] set; }

		[DispId(1610743814)]
		int Dx { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] set; }

		[DispId(1610743816)]
		int Dy { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743816)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743816)] set; }

		/// <summary>
		/// uint keeps all four ARGB bytes unsigned, so an alpha of 255 does not make the value
		/// negative as it would in an int.
		/// </summary>
		[DispId(1610743818)]
		uint MaskColor { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743818)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743818)] set; }

		[DispId(1610743820)]
		int SelectedLayer { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743820)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743820)] set; }
	}
}
