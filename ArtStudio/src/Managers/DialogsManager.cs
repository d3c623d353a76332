/*
 * Each factory builds a fresh dialog, hands it to Prepare with a filter and a remembered path from
 * SettingsHolder, and returns it unshown for the caller to show and dispose. Only the open-image
 * dialog writes back to the settings, through its FileOk handler; the scene and save dialogs only
 * read LastOpenedProject or CurrentProjectPath.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ArtStudio.Common;

namespace ArtStudio.Managers
{
    /// <summary>
    /// Creates the file dialogs; each starts in the folder of the file last chosen with it, and
    /// the settings keep that file.
    /// </summary>
    class DialogsManager : Singleton<DialogsManager>
    {
        private const string ImageFilter = "Images (*.bmp;*.jpg;*.jpeg;*.png;*.gif)|*.bmp;*.jpg;*.jpeg;*.png;*.gif|All files (*.*)|*.*";
        private const string SceneFilter = "ArtStudio projects (*.arw)|*.arw";

        public OpenFileDialog CreateOpenImageDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            Prepare(dlg, ImageFilter, SettingsHolder.Instance.LastOpenedImage);
            // FileOk fires only when the user confirms a file, so cancelling leaves
            // LastOpenedImage unchanged.
            dlg.FileOk += (sender, e) => SettingsHolder.Instance.LastOpenedImage = dlg.FileName;
            return dlg;
        }

        public OpenFileDialog CreateOpenSceneDialog()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            Prepare(dlg, SceneFilter, SettingsHolder.Instance.LastOpenedProject);
            return dlg;
        }

        public SaveFileDialog CreateSaveSceneDialog()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            Prepare(dlg, SceneFilter, SettingsHolder.Instance.CurrentProjectPath);
            // The folder comes from CurrentProjectPath through Prepare, while CurrentFileTitle
            // fills the name box.
            dlg.FileName = SettingsHolder.Instance.CurrentFileTitle;
            return dlg;
        }

        public SaveFileDialog CreateSaveFileDialog(string filter)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            Prepare(dlg, filter, SettingsHolder.Instance.LastOpenedProject);
            return dlg;
        }

        private void Prepare(FileDialog dlg, string filter, string lastFile)
        {
            dlg.Filter = filter;
            dlg.RestoreDirectory = true;
            // With no remembered file InitialDirectory stays unset and the dialog opens in its own
            // default folder; RestoreDirectory puts the process's current directory back after the
            // dialog closes.
            if (!String.IsNullOrEmpty(lastFile))
            {
                dlg.InitialDirectory = Path.GetDirectoryName(lastFile);
            }
        }
    }
}
