using System.Runtime.InteropServices;

namespace SceneManagerLib
{
	/// <summary>
	/// Coclass interfaces: each names its default interface and the class that implements it.
	/// </summary>
	[ComImport]
	[Guid("143D6D89-3AEA-47A7-AE4E-058BAAB6FE2B")]
	[CoClass(typeof(ArtStudioSceneClass))]
	public interface ArtStudioScene : IArtStudioScene, _IArtStudioSceneEvents_Event
	{
	}

	[ComImport]
	[Guid("D38AFDEA-C00A-4AAA-BD74-5E78A4C31888")]
	[CoClass(typeof(GifAnimationExporterClass))]
	public interface GifAnimationExporter : IAnimationExporter
	{
	}

	[ComImport]
	[Guid("D38AFDEA-C00A-4AAA-BD74-5E78A4C31888")]
	[CoClass(typeof(SwfAnimationExporterClass))]
	public interface SwfAnimationExporter : IAnimationExporter
	{
	}

	[ComImport]
	[Guid("3A1F6C25-5B0E-4C8D-9E47-2D6B81F0A9C3")]
	[CoClass(typeof(SceneRenderParamsClass))]
	public interface SceneRenderParams : ISceneRenderParams
	{
	}

	/// <summary>
	/// Source interface of the scene's events, as the event provider exposes them to managed code.
	/// </summary>
	[ComEventInterface(typeof(_IArtStudioSceneEvents), typeof(_IArtStudioSceneEvents_EventProvider))]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComVisible(false)]
	public interface _IArtStudioSceneEvents_Event
	{
		event _IArtStudioSceneEvents_OnLayerSelectedEventHandler OnLayerSelected;
	}
}
