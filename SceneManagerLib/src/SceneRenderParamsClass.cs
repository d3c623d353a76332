/*
 * Exposes the native render-parameters COM class to managed code. Every property is an extern
 * InternalCall accessor, so each get and set goes to the COM object through runtime interop, and
 * nothing is stored or checked on the managed side. The class implements both the interface and
 * the coclass interface, so code typed to either one reaches the same accessors.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// Runtime-callable wrapper of the native render parameters object.
	/// </summary>
	[ComImport]
	[Guid("9C2D5E47-0B81-4F36-A5D9-71E3B84C6F12")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	public class SceneRenderParamsClass : ISceneRenderParams, SceneRenderParams
	{
		[DispId(1610743808)]
		public virtual extern ulong Handle { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] set; }

		[DispId(1610743810)]
		public virtual extern int Width { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] set; }

		[DispId(1610743812)]
		public virtual extern int Height { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] set; }

		[DispId(1610743814)]
		public virtual extern int Dx { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] set; }

		[DispId(1610743816)]
		public virtual extern int Dy { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743816)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743816)] set; }

		/// <summary>
		/// This is an unsigned 32-bit colour. Turning it into a System.Drawing.Color needs an
		/// unchecked cast to int, because values with the high bit set are above int.MaxValue.
		/// </summary>
		[DispId(1610743818)]
		public virtual extern uint MaskColor { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743818)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743818)] set; }

		[DispId(1610743820)]
		public virtual extern int SelectedLayer { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743820)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743820)] set; }
	}
}
