// Stand-in for the native renderer (SceneManagerLib COM server): what BeginScene reads for one frame.
namespace SceneManagerLib
{
	public class SceneRenderParamsClass : ISceneRenderParams, SceneRenderParams
	{
		/// <summary>The panel's window handle; EndScene puts the frame there.</summary>
		public ulong Handle { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int Dx { get; set; }
		public int Dy { get; set; }
		/// <summary>ARGB colour of the mask overlay.</summary>
		public uint MaskColor { get; set; }
		public int SelectedLayer { get; set; }
	}
}
