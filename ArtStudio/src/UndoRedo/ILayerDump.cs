using SceneManagerLib;

namespace ArtStudio.UndoRedo
{
    /// <summary>
    /// Content of a layer kept by Action_LayerAddRemove, so a layer that it deletes can be made
    /// again as it was.
    /// </summary>
    public interface ILayerDump
    {
        /// <summary>
        /// Keeps the content of the layer at LayerIndex, before it is deleted.
        /// </summary>
        void Store(ISceneLayer Layer, int LayerIndex);
        /// <summary>
        /// Gives the kept content to a layer just made; may run many times.
        /// </summary>
        void Restore(ISceneLayer Layer);
        /// <summary>
        /// Releases what the dump holds (temporary files).
        /// </summary>
        void Free();
    }
}
