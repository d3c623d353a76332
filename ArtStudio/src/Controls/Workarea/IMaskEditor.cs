using System;

namespace ArtStudio.Controls.Workarea
{
    /// <summary>
    /// Mask commands of the editor of a filter layer; each works on the selected layer.
    /// </summary>
    internal interface IMaskEditor
    {
        event EventHandler MaskChanged;

        void CopyMask(int FromLayer);
        void FillMask();
        void ClearMask();
        void LoadMask(string FileName);
        void ExportMask(string FileName);
    }
}
