/*
 * Defines the dual COM interface through which managed code drives the native scene. It covers
 * device and graphics setup, viewport and zoom, the BeginScene/DrawScene/EndScene calls, layer
 * management by index, image handles, coordinate conversion, and loading and saving scenes. Every
 * member is InternalCall with a DispId, and ArtStudioSceneClass implements it with identical
 * DispIds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// FDual exposes the members both through the vtable and through IDispatch. For vtable calls
	/// the slot comes from declaration order, so inserting, removing or reordering members breaks
	/// calls into the native object.
	/// </summary>
	[ComImport]
	[Guid("143D6D89-3AEA-47A7-AE4E-058BAAB6FE2B")]
	[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
	[ComConversionLoss]
	public interface IArtStudioScene
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743808)]
		void PutRegData([MarshalAs(UnmanagedType.BStr)] string regData, [MarshalAs(UnmanagedType.BStr)] string lcName, int iDays);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743809)]
		int LoadGraphicsLibrary();

		/// <summary>
		/// hwWindow is a ulong rather than an IntPtr, so the same declaration compiles and marshals
		/// as 64 bits in both 32-bit and 64-bit processes.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743810)]
		bool InitDevice(ulong hwWindow, [MarshalAs(UnmanagedType.BStr)] string strWorkDirectory, bool bDrawWatermark);

		[DispId(1610743811)]
		bool IsGraphicsLibraryLoaded { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

		[DispId(1610743812)]
		IGfx Gfx { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743812)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743813)]
		void SetViewport(tagRECT ViewportRect);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743814)]
		void ComputeScreenRect(int Width, int Height, int Dx, int Dy);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743815)]
		bool BeginScene([MarshalAs(UnmanagedType.Interface)] SceneRenderParams RenderParams);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743816)]
		void DrawScene();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743817)]
		void EndScene();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743818)]
		void ScreenShot(double time, ulong dc, int Width, int Height);

		/// <summary>
		/// Get-only and returned by value, so changing the returned sRectangleF has no effect on
		/// the scene.
		/// </summary>
		[DispId(1610743819)]
		sRectangleF SurfaceWorkArea { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] get; }

		[DispId(1610743820)]
		double Zoom { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743820)] set; }

		[DispId(1610743821)]
		bool MaskVisible { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] set; }

		[DispId(1610743822)]
		bool IsEditAllowed { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743822)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743823)]
		void FreeScene();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743824)]
		void UpdateLayers();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743825)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISceneLoadingInfo LoadScene([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743826)]
		bool SaveScene([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743827)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISceneFilterLayer AddFilterLayer([MarshalAs(UnmanagedType.BStr)] string LayerName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743828)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISceneSpriteLayer AddSpriteLayer([MarshalAs(UnmanagedType.BStr)] string LayerName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743829)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISceneLayer AddLayer([MarshalAs(UnmanagedType.BStr)] string LayerName, LayerType Type);

		/// <summary>
		/// Layers are addressed by int index here and in MoveLayer, GetLayer, SaveMask and
		/// SelectedLayerIndex, and LayersCount reports how many exist.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743830)]
		void DeleteLayer(int LayerIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743831)]
		void MoveLayer(int FromIndex, int ToIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743832)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISceneLayer GetLayer(int LayerIndex);

		[DispId(1610743833)]
		int LayersCount { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743833)] get; }

		/// <summary>
		/// This is the only property in the interface with both a getter and a setter. The two
		/// accessors share one DispId as a COM property get and put pair.
		/// </summary>
		[DispId(1610743834)]
		int SelectedLayerIndex { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743834)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743834)] set; }

		[DispId(1610743835)]
		ISceneLayer SelectedLayer { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743835)] get; }

		[DispId(1610743836)]
		bool ImageExists { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743836)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743839)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ISceneEffect GetBaseEffect([MarshalAs(UnmanagedType.BStr)] string effectName);

		[DispId(1610743840)]
		int WorkingImageIndex { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743840)] get; }

		/// <summary>
		/// Returns a device-context value as IntPtr. UnlockImageCanvas takes no image index, so
		/// nothing in the managed signatures ties the unlock to a particular lock.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743841)]
		[return: ComAliasName("SceneManagerLib.wireHDC")]
		IntPtr LockImageCanvas(int ImageIndex);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743842)]
		void UnlockImageCanvas();

		/// <summary>
		/// Images are identified by plain uint handles rather than wrappers, so the runtime does
		/// not release them; FreeImage takes the same handle.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743843)]
		uint LoadImage([MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743844)]
		uint CreateImage(int Width, int Height, bool bAlpha);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743845)]
		void FreeImage(uint hImage);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743846)]
		void SaveMask(int LayerIndex, [MarshalAs(UnmanagedType.BStr)] string FileName);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743847)]
		tagSIZE GetImageInfo(uint hImage);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743848)]
		void LoadBaseImage([MarshalAs(UnmanagedType.BStr)] string FileName, int RealWidth, int RealHeight);

		/// <summary>
		/// RealImageInfo and TextureImageInfo are get-only tagSIZE values returned by copy.
		/// </summary>
		[DispId(1610743849)]
		tagSIZE RealImageInfo { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743849)] get; }

		[DispId(1610743850)]
		tagSIZE TextureImageInfo { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743850)] get; }

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743854)]
		sVector2 VectorToScene(sVector2 Vec);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743855)]
		sVector2 PointToScreen(sVector2 Point);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743856)]
		sRectangleF RectToScreen(sRectangleF Rect);

		/// <summary>
		/// Both paths cross as BSTRs. pParams is passed by reference, so fields the native side
		/// writes are visible in the caller's struct afterwards.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610743857)]
		bool SaveToExe([MarshalAs(UnmanagedType.BStr)] string TemplateSource, [MarshalAs(UnmanagedType.BStr)] string FileName, ref sSaveMemoryProp pParams);
	}
}
