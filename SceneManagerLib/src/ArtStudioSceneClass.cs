/*
 * Declares a COM-imported class with no managed bodies. Every method and property is extern with
 * InternalCall, so the runtime forwards each call to the native scene object registered under the
 * class Guid. Creating the class with new activates that native object. Calls then go through the
 * IArtStudioScene members it implements: strings are marshaled as BSTRs, and interface results
 * come back as runtime-callable wrappers. OnLayerSelected reaches managed handlers through the
 * _IArtStudioSceneEvents source interface. Each member carries the same DispId as the matching
 * IArtStudioScene member, so the two declarations must change together.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// ComImport plus the Guid make new ArtStudioSceneClass() create the native object rather than
	/// a managed one. ClassInterfaceType.None exposes no generated class interface, so clients
	/// reach the object only through the interfaces listed on the class. The ComSourceInterfaces
	/// string is a null-separated list naming the event interface.
	/// </summary>
	[ComImport]
	[Guid("6304C192-B264-4751-920D-BAFDF1893D21")]
	[TypeLibType(TypeLibTypeFlags.FCanCreate)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces("SceneManagerLib._IArtStudioSceneEvents\0\0")]
	public class ArtStudioSceneClass : IArtStudioScene, ArtStudioScene, _IArtStudioSceneEvents_Event
	{
		/// <summary>
		/// Adding or removing a handler goes through _IArtStudioSceneEvents_Event. Its connection
		/// to the native event source delivers OnLayerSelected with the selected layer index as the
		/// only argument.
		/// </summary>
		public virtual extern event _IArtStudioSceneEvents_OnLayerSelectedEventHandler OnLayerSelected;

		/// <summary>
		/// Both strings cross as BSTRs, so the native side receives marshaled copies rather than
		/// the managed string objects.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		public virtual extern void PutRegData([MarshalAs(UnmanagedType.BStr)] string regData, [MarshalAs(UnmanagedType.BStr)] string lcName, int iDays);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		public virtual extern int LoadGraphicsLibrary();

		/// <summary>
		/// The window handle travels as a 64-bit unsigned integer, so a caller holding an IntPtr
		/// converts it first, for example (ulong)handle.ToInt64(). Under default COM marshaling,
		/// bool parameters and results cross as VARIANT_BOOL.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		public virtual extern bool InitDevice(ulong hwWindow, [MarshalAs(UnmanagedType.BStr)] string strWorkDirectory, bool bDrawWatermark);

		[DispId(1610743811)]
		public virtual extern bool IsGraphicsLibraryLoaded { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		/// <summary>
		/// The getter returns a COM interface, so callers receive a runtime-callable wrapper around
		/// the native graphics object, not a managed implementation.
		/// </summary>
		[DispId(1610743812)]
		public virtual extern IGfx Gfx { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		public virtual extern void SetViewport(tagRECT ViewportRect);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		public virtual extern void ComputeScreenRect(int Width, int Height, int Dx, int Dy);

		/// <summary>
		/// RenderParams crosses as an interface pointer, so the native side works with the caller's
		/// object itself rather than a copy.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743815)]
		public virtual extern bool BeginScene([MarshalAs(UnmanagedType.Interface)] SceneRenderParams RenderParams);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743816)]
		public virtual extern void DrawScene();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		public virtual extern void EndScene();

		/// <summary>
		/// Like the window handle in InitDevice, the device context is carried as a ulong, so an
		/// IntPtr must be converted before the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743818)]
		public virtual extern void ScreenShot(double time, ulong dc, int Width, int Height);

		[DispId(1610743819)]
		public virtual extern sRectangleF SurfaceWorkArea { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] get; }

		/// <summary>
		/// Write-only, because there is no getter; code that needs the current zoom has to keep its
		/// own copy. The same holds for MaskVisible below.
		/// </summary>
		[DispId(1610743820)]
		public virtual extern double Zoom { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743820)] set; }

		[DispId(1610743821)]
		public virtual extern bool MaskVisible { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] set; }

		[DispId(1610743822)]
		public virtual extern bool IsEditAllowed { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743822)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743823)]
		public virtual extern void FreeScene();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743824)]
		public virtual extern void UpdateLayers();

		/// <summary>
		/// The loading result comes back as an interface wrapper, unlike SaveScene, which reports
		/// only a bool.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743825)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ISceneLoadingInfo LoadScene([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743826)]
		public virtual extern bool SaveScene([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743827)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ISceneFilterLayer AddFilterLayer([MarshalAs(UnmanagedType.BStr)] string LayerName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743828)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ISceneSpriteLayer AddSpriteLayer([MarshalAs(UnmanagedType.BStr)] string LayerName);

		/// <summary>
		/// LayerType is an enum, so it crosses the boundary as its underlying integer value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743829)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ISceneLayer AddLayer([MarshalAs(UnmanagedType.BStr)] string LayerName, LayerType Type);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743830)]
		public virtual extern void DeleteLayer(int LayerIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743831)]
		public virtual extern void MoveLayer(int FromIndex, int ToIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743832)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ISceneLayer GetLayer(int LayerIndex);

		[DispId(1610743833)]
		public virtual extern int LayersCount { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743833)] get; }

		/// <summary>
		/// This is a read-write property. The getter and setter share one DispId, acting as the COM
		/// property get and put pair.
		/// </summary>
		[DispId(1610743834)]
		public virtual extern int SelectedLayerIndex { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743834)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743834)] set; }

		[DispId(1610743835)]
		public virtual extern ISceneLayer SelectedLayer { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743835)] get; }

		[DispId(1610743836)]
		public virtual extern bool ImageExists { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743836)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743839)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern ISceneEffect GetBaseEffect([MarshalAs(UnmanagedType.BStr)] string effectName);

		[DispId(1610743840)]
		public virtual extern int WorkingImageIndex { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743840)] get; }

		/// <summary>
		/// The result is a raw pointer-sized value, aliased wireHDC in the type library. The
		/// marshaler neither wraps nor releases it.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743841)]
		[return: ComAliasName("SceneManagerLib.wireHDC")]
		public virtual extern IntPtr LockImageCanvas(int ImageIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743842)]
		public virtual extern void UnlockImageCanvas();

		/// <summary>
		/// The uint returned here and by CreateImage is the value that FreeImage and GetImageInfo
		/// take as hImage.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743843)]
		public virtual extern uint LoadImage([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743844)]
		public virtual extern uint CreateImage(int Width, int Height, bool bAlpha);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743845)]
		public virtual extern void FreeImage(uint hImage);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743846)]
		public virtual extern void SaveMask(int LayerIndex, [MarshalAs(UnmanagedType.BStr)] string FileName);

		/// <summary>
		/// tagSIZE is returned by value, so the caller gets its own copy of the width and height.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743847)]
		public virtual extern tagSIZE GetImageInfo(uint hImage);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743848)]
		public virtual extern void LoadBaseImage([MarshalAs(UnmanagedType.BStr)] string FileName, int RealWidth, int RealHeight);

		[DispId(1610743849)]
		public virtual extern tagSIZE RealImageInfo { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743849)] get; }

		[DispId(1610743850)]
		public virtual extern tagSIZE TextureImageInfo { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743850)] get; }

		/// <summary>
		/// sVector2 and sRectangleF in these conversion methods are structs passed and returned by
		/// value. The input argument is never changed by the call.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743854)]
		public virtual extern sVector2 VectorToScene(sVector2 Vec);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743855)]
		public virtual extern sVector2 PointToScreen(sVector2 Point);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743856)]
		public virtual extern sRectangleF RectToScreen(sRectangleF Rect);

		/// <summary>
		/// pParams is passed by reference, so any fields the native side writes are visible in the
		/// caller's struct after the call returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743857)]
		public virtual extern bool SaveToExe([MarshalAs(UnmanagedType.BStr)] string TemplateSource, [MarshalAs(UnmanagedType.BStr)] string FileName, ref sSaveMemoryProp pParams);
	}
}
