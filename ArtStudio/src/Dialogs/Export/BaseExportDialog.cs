using System;
using System.Windows.Forms;

using ArtStudio.Common;
using ArtStudio.Managers;

namespace ArtStudio.Dialogs.Export
{
    /// <summary>
    /// Base of the export dialogs. OK asks for the output file (a save dialog with FileFilter) and
    /// closes with DialogResult.OK once one is chosen; the subclass builds Parameters from its
    /// controls and Path. MainForm keeps one instance per dialog type (TypesCache), so the
    /// dialog is shown again with the last choices. The bases set no AutoScaleDimensions: the
    /// export dialog's own InitializeComponent sets them, so its inherited controls scale once.
    /// </summary>
    class BaseExportDialog : Form
    {
        protected Button btnOk;
        protected Button bntCancel;

        private string m_Path = string.Empty;

        public BaseExportDialog()
        {
            InitializeComponent();
        }

        /// <summary>The output file chosen when OK was pressed.</summary>
        public string Path
        {
            get { return m_Path; }
        }

        /// <summary>What the export gets: overridden by every export dialog.</summary>
        public virtual ExportParameters Parameters
        {
            get { return null; }
        }

        /// <summary>The save dialog's filter for the output file.</summary>
        protected virtual string FileFilter
        {
            get { return "All files (*.*)|*.*"; }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            TakeShownNumbers(this);
            using (SaveFileDialog dlg = Singleton<DialogsManager>.Instance.CreateSaveFileDialog(FileFilter))
            {
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    m_Path = dlg.FileName;
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Sets each number box's Value to the number it shows: mono's NumericUpDown may leave a
        /// typed number unparsed (one character typed after its Value was set), and the dialog is
        /// shown again with the last choices.
        /// </summary>
        private static void TakeShownNumbers(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                NumericUpDown number = child as NumericUpDown;
                decimal shown;
                if (number != null && decimal.TryParse(number.Text, out shown))
                {
                    number.Value = Math.Max(number.Minimum, Math.Min(number.Maximum, shown));
                }
                TakeShownNumbers(child);
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.bntCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(132, 65);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 100;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.OnOkClick);
            // 
            // bntCancel
            // 
            this.bntCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bntCancel.Location = new System.Drawing.Point(213, 65);
            this.bntCancel.Name = "bntCancel";
            this.bntCancel.Size = new System.Drawing.Size(75, 23);
            this.bntCancel.TabIndex = 101;
            this.bntCancel.Text = "Cancel";
            this.bntCancel.UseVisualStyleBackColor = true;
            // 
            // BaseExportDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.bntCancel;
            this.ClientSize = new System.Drawing.Size(300, 100);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.bntCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseExportDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
