/*
 * Defines the message types that implement INotification; each holds only what its constructor
 * receives, behind properties with private setters. FileNotification and LayerNotification hold
 * the file name or layer index their subclasses share, and LayerAddedNotification extends
 * LayerNameChangedNotification, so it also carries the name. EngineLoadedNotification and
 * BrushParamsChangedNotification carry no data, so their type alone is the message.
 */
using System.Collections.Generic;
using ArtStudio.Windows.Forms;

namespace ArtStudio.Notifications
{
    /// <summary>
    /// Base of the notifications that name a scene file.
    /// </summary>
    public class FileNotification : INotification
    {
        public FileNotification(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
    }

    public class SceneLoadedNotification : FileNotification
    {
        public SceneLoadedNotification(string fileName) : base(fileName) { }
    }

    public class SceneWorkingImageLoadedNotification : FileNotification
    {
        public SceneWorkingImageLoadedNotification(string fileName) : base(fileName) { }
    }

    /// <summary>
    /// Base of the notifications about one layer.
    /// </summary>
    public class LayerNotification : INotification
    {
        public LayerNotification(int layerIndex) { LayerIndex = layerIndex; }
        public int LayerIndex { get; private set; }
    }

    public class LayerSelectedNotification : LayerNotification
    {
        /// <summary>
        /// The second argument goes to the base as LayerIndex, the first is kept as PreviousIndex;
        /// swapping them at a call site compiles but reverses the meaning.
        /// </summary>
        public LayerSelectedNotification(int previousIndex, int layerIndex) : base(layerIndex) { PreviousIndex = previousIndex; }
        public int PreviousIndex { get; private set; }
    }

    public class WantSelectLayerNotification : LayerNotification
    {
        public WantSelectLayerNotification(int layerIndex) : base(layerIndex) { }
    }

    public class LayerRemovedNotification : LayerNotification
    {
        public LayerRemovedNotification(int layerIndex) : base(layerIndex) { }
    }

    public class LayerNameChangedNotification : LayerNotification
    {
        public LayerNameChangedNotification(int layerIndex, string layerName) : base(layerIndex) { LayerName = layerName; }
        public string LayerName { get; private set; }
    }

    public class LayerAddedNotification : LayerNameChangedNotification
    {
        /// <summary>
        /// Because it derives from LayerNameChangedNotification, a handler that tests for that type
        /// with is or as also matches every LayerAddedNotification, so such handlers must check for
        /// the added case first if they treat it differently.
        /// </summary>
        public LayerAddedNotification(int layerIndex, string layerName) : base(layerIndex, layerName) { }
    }

    /// <summary>
    /// Stands apart from LayerNotification: it carries two positions and no single LayerIndex.
    /// </summary>
    public class LayerMovedNotification : INotification
    {
        /// <summary>
        /// The constructor takes the old position first, though the properties are declared with
        /// the new position first.
        /// </summary>
        public LayerMovedNotification(int oldPosition, int newPosition) { OldPosition = oldPosition; NewPosition = newPosition; }
        public int NewPosition { get; private set; }
        public int OldPosition { get; private set; }
    }

    public class EngineLoadedNotification : INotification
    {
    }

    public class BrushParamsChangedNotification : INotification
    {
    }

    public class ToolSelectedNotification : INotification
    {
        public ToolSelectedNotification(AreaTool tool) { Tool = tool; }
        public AreaTool Tool { get; private set; }
    }

    public class AvailableToolsChangedNotification : INotification
    {
        /// <summary>
        /// The list is stored by reference, so changes made to it after the notification is created
        /// show through ToolsList.
        /// </summary>
        public AvailableToolsChangedNotification(List<AreaTool> toolsList) { ToolsList = toolsList; }
        public List<AreaTool> ToolsList { get; private set; }
    }

    public class ApplicationStatusChangedNotification : INotification
    {
        public ApplicationStatusChangedNotification(bool active) { Active = active; }
        public bool Active { get; private set; }
    }
}
