/*
 * Reuses ScrDialog's controls for an executable target, changing the default name and the logo
 * caption, and adds a windowed and a show-logo check box. Parameters builds a new
 * executable-target set, copies the shared keys from the base set, turns screensaver off and adds
 * the two new choices.
 */
using System.Reflection;
using System.Windows.Forms;
using ArtStudio.Managers;

namespace ArtStudio.Dialogs.Export
{
    /// <summary>
    /// Export to a stand-alone executable: ScrDialog's resolution, name, copyright, description,
    /// logo and audio, plus the windowed and show-logo choices, with screensaver false.
    /// </summary>
    [Obfuscation(Exclude=true)]
    class ExeDialog : ScrDialog
    {
        private GroupBox groupOptions;
        private CheckBox chkWindowed;
        private CheckBox chkShowLogo;

        // What ScrDialog.Parameters reads from the shared controls (and its temporary logo file).
        private static readonly string[] SharedParameters =
            { "path", "name", "copyright", "description", "width", "height", "audio", "logo" };

        override public ExportParameters Parameters
        {
            get {
                // ExportParameters cannot change its target, so ScrDialog's values are copied.
                ExportParameters scr = base.Parameters;
                ExportParameters pars = new ExportParameters(ExportTarget.Executable);
                // Any key added to ScrDialog.Parameters must also be added to SharedParameters, or
                // the executable export will not receive it.
                foreach (string name in SharedParameters)
                {
                    pars.SetParameter(name, scr[name]);
                }
                // screensaver is not among the copied keys, so it is set to false here on its own.
                pars.SetParameter("screensaver", false);
                pars.SetParameter("windowed", chkWindowed.Checked);
                pars.SetParameter("showlogo", chkShowLogo.Checked);
                return pars;
            }
        }

        override protected string FileFilter { get { return "Executables (*.exe)|*.exe"; } }

        public ExeDialog()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupOptions = new System.Windows.Forms.GroupBox();
            this.chkWindowed = new System.Windows.Forms.CheckBox();
            this.chkShowLogo = new System.Windows.Forms.CheckBox();
            this.groupOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbxName
            // 
            this.tbxName.Text = "ArtStudio Application";
            // 
            // label1
            // 
            this.label1.Text = "Program logo, shown when \"Show logo\" is checked";
            // 
            // groupOptions
            // 
            this.groupOptions.BackColor = System.Drawing.Color.Transparent;
            this.groupOptions.Controls.Add(this.chkWindowed);
            this.groupOptions.Controls.Add(this.chkShowLogo);
            this.groupOptions.Location = new System.Drawing.Point(9, 168);
            this.groupOptions.Name = "groupOptions";
            this.groupOptions.Size = new System.Drawing.Size(104, 108);
            this.groupOptions.TabIndex = 41;
            this.groupOptions.TabStop = false;
            this.groupOptions.Text = "Options";
            // 
            // chkWindowed
            // 
            this.chkWindowed.Location = new System.Drawing.Point(7, 20);
            this.chkWindowed.Name = "chkWindowed";
            this.chkWindowed.Size = new System.Drawing.Size(91, 17);
            this.chkWindowed.TabIndex = 0;
            this.chkWindowed.Text = "Windowed";
            this.chkWindowed.UseVisualStyleBackColor = true;
            // 
            // chkShowLogo
            // 
            this.chkShowLogo.Checked = true;
            this.chkShowLogo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowLogo.Location = new System.Drawing.Point(7, 43);
            this.chkShowLogo.Name = "chkShowLogo";
            this.chkShowLogo.Size = new System.Drawing.Size(91, 17);
            this.chkShowLogo.TabIndex = 1;
            this.chkShowLogo.Text = "Show logo";
            this.chkShowLogo.UseVisualStyleBackColor = true;
            // 
            // ExeDialog
            // 
            // No AutoScaleDimensions here: ScrDialog's InitializeComponent sets them, and setting
            // them again would scale the inherited controls a second time.
            this.Controls.Add(this.groupOptions);
            this.Name = "ExeDialog";
            this.Text = "Export to Executable (*.exe)";
            this.groupOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
