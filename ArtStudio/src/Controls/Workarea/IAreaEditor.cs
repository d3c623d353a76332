using SceneManagerLib;
using ArtStudio.Windows.Forms;

namespace ArtStudio.Controls.Workarea
{
    /// <summary>
    /// Editor of the selected layer in the work area: it draws before and after the scene and
    /// handles the area's mouse with the current tool.
    /// </summary>
    internal interface IAreaEditor
    {
        AreaTool Tool { get; set; }

        void PreRender(IGfx gfx);
        void PostRender(IGfx gfx);
        /// <summary>
        /// Detaches the editor from the work area before another replaces it.
        /// </summary>
        void Release();
    }
}
