using System.Reflection;
using ArtStudio.Managers;

namespace ArtStudio.Dialogs.Export
{
    /// <summary>
    /// Export to an AVI video (through AviFile): the GIF dialog's fields, another target and file
    /// type, and no loop by default.
    /// </summary>
    [Obfuscation(Exclude=true)]
    class AviDialog : GifDialog
    {
        override protected ExportTarget Target { get { return ExportTarget.AviVideo; } }

        override protected string FileFilter { get { return "AVI videos (*.avi)|*.avi"; } }

        public AviDialog()
        {
            this.chkLoop.Checked = false;
            this.Name = "AviDialog";
            this.Text = "Export to video (*.avi)";
        }
    }
}
