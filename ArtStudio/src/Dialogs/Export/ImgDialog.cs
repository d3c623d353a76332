/*
 * Collects size, JPEG quality and optional sequence timing for an image export and returns them
 * from Parameters, which reads the controls fresh on each call. The sequence check box drives
 * OnSequenceChanged, which enables the frame-rate and duration groups. Both groups start disabled
 * to match the box starting unchecked. Parameters always includes fps and duration, even when a
 * single image is chosen.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using ArtStudio.Managers;

namespace ArtStudio.Dialogs.Export
{
    /// <summary>
    /// Export to images: the extension of the chosen path (.jpg, .png or .bmp) picks the format.
    /// Without sequence one still image is written at that path; with it, duration × fps numbered
    /// files (name000.ext, name001.ext, ...) beside it.
    /// </summary>
    [Obfuscation(Exclude=true)]
    class ImgDialog : BaseExportDialog
    {
        private GroupBox groupSize;
        private NumericUpDown numWidth;
        private Label labelTimes;
        private NumericUpDown numHeight;
        private GroupBox groupQuality;
        private NumericUpDown numQuality;
        private CheckBox chkSequence;
        private GroupBox groupFps;
        private NumericUpDown numFps;
        private GroupBox groupDuration;
        private NumericUpDown numDuration;

        override public ExportParameters Parameters
        {
            get {
                ExportParameters pars = new ExportParameters(ExportTarget.Images);
                pars.SetParameter("path", Path);
                // Quality ranges from 1 to 100 and defaults to 80; it is sent for every format,
                // not only for .jpg.
                pars.SetParameter("quality", (int)numQuality.Value);
                pars.SetParameter("width", (int)numWidth.Value);
                pars.SetParameter("height", (int)numHeight.Value);
                pars.SetParameter("fps", (int)numFps.Value);
                // With sequence checked and the defaults of 5 seconds at 25 fps, 5 × 25 = 125
                // files are written, name000 through name124.
                pars.SetParameter("duration", (int)numDuration.Value);
                pars.SetParameter("sequence", chkSequence.Checked);
                return pars;
            }
        }

        // SceneManager accepts exactly the lower-case extensions .jpg, .png and .bmp.
        override protected string FileFilter
        {
            get { return "JPEG images (*.jpg)|*.jpg|PNG images (*.png)|*.png|Bitmap images (*.bmp)|*.bmp"; }
        }

        public ImgDialog()
        {
            InitializeComponent();
        }

        private void OnSequenceChanged(object sender, EventArgs e)
        {
            // Frame rate and duration only matter for a sequence.
            groupFps.Enabled = chkSequence.Checked;
            // Disabling a group also disables the NumericUpDown inside it, so its value can't be
            // edited.
            groupDuration.Enabled = chkSequence.Checked;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupSize = new System.Windows.Forms.GroupBox();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.labelTimes = new System.Windows.Forms.Label();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.groupQuality = new System.Windows.Forms.GroupBox();
            this.numQuality = new System.Windows.Forms.NumericUpDown();
            this.chkSequence = new System.Windows.Forms.CheckBox();
            this.groupFps = new System.Windows.Forms.GroupBox();
            this.numFps = new System.Windows.Forms.NumericUpDown();
            this.groupDuration = new System.Windows.Forms.GroupBox();
            this.numDuration = new System.Windows.Forms.NumericUpDown();
            this.groupSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            this.groupQuality.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numQuality)).BeginInit();
            this.groupFps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFps)).BeginInit();
            this.groupDuration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(132, 195);
            // 
            // bntCancel
            // 
            this.bntCancel.Location = new System.Drawing.Point(213, 195);
            // 
            // groupSize
            // 
            this.groupSize.Controls.Add(this.numWidth);
            this.groupSize.Controls.Add(this.labelTimes);
            this.groupSize.Controls.Add(this.numHeight);
            this.groupSize.Location = new System.Drawing.Point(12, 9);
            this.groupSize.Name = "groupSize";
            this.groupSize.Size = new System.Drawing.Size(276, 47);
            this.groupSize.TabIndex = 0;
            this.groupSize.TabStop = false;
            this.groupSize.Text = "Size in pixels (width x height)";
            // 
            // numWidth
            // 
            this.numWidth.Location = new System.Drawing.Point(7, 19);
            this.numWidth.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.numWidth.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numWidth.Name = "numWidth";
            this.numWidth.Size = new System.Drawing.Size(120, 20);
            this.numWidth.TabIndex = 0;
            this.numWidth.Value = new decimal(new int[] { 640, 0, 0, 0 });
            // 
            // labelTimes
            // 
            this.labelTimes.Location = new System.Drawing.Point(130, 21);
            this.labelTimes.Name = "labelTimes";
            this.labelTimes.Size = new System.Drawing.Size(13, 13);
            this.labelTimes.TabIndex = 1;
            this.labelTimes.Text = "x";
            // 
            // numHeight
            // 
            this.numHeight.Location = new System.Drawing.Point(148, 19);
            this.numHeight.Maximum = new decimal(new int[] { 4096, 0, 0, 0 });
            this.numHeight.Minimum = new decimal(new int[] { 16, 0, 0, 0 });
            this.numHeight.Name = "numHeight";
            this.numHeight.Size = new System.Drawing.Size(120, 20);
            this.numHeight.TabIndex = 2;
            this.numHeight.Value = new decimal(new int[] { 480, 0, 0, 0 });
            // 
            // groupQuality
            // 
            this.groupQuality.Controls.Add(this.numQuality);
            this.groupQuality.Location = new System.Drawing.Point(12, 62);
            this.groupQuality.Name = "groupQuality";
            this.groupQuality.Size = new System.Drawing.Size(276, 47);
            this.groupQuality.TabIndex = 1;
            this.groupQuality.TabStop = false;
            this.groupQuality.Text = "JPEG quality (1-100)";
            // 
            // numQuality
            // 
            this.numQuality.Location = new System.Drawing.Point(7, 19);
            this.numQuality.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numQuality.Name = "numQuality";
            this.numQuality.Size = new System.Drawing.Size(120, 20);
            this.numQuality.TabIndex = 0;
            this.numQuality.Value = new decimal(new int[] { 80, 0, 0, 0 });
            // 
            // chkSequence
            // 
            this.chkSequence.Location = new System.Drawing.Point(19, 115);
            this.chkSequence.Name = "chkSequence";
            this.chkSequence.Size = new System.Drawing.Size(269, 17);
            this.chkSequence.TabIndex = 2;
            this.chkSequence.Text = "Sequence of numbered files (name000.ext, ...)";
            this.chkSequence.UseVisualStyleBackColor = true;
            this.chkSequence.CheckedChanged += new System.EventHandler(this.OnSequenceChanged);
            // 
            // groupFps
            // 
            this.groupFps.Controls.Add(this.numFps);
            this.groupFps.Enabled = false;
            this.groupFps.Location = new System.Drawing.Point(12, 138);
            this.groupFps.Name = "groupFps";
            this.groupFps.Size = new System.Drawing.Size(135, 47);
            this.groupFps.TabIndex = 3;
            this.groupFps.TabStop = false;
            this.groupFps.Text = "Frames per second";
            // 
            // numFps
            // 
            this.numFps.Location = new System.Drawing.Point(7, 19);
            this.numFps.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numFps.Name = "numFps";
            this.numFps.Size = new System.Drawing.Size(120, 20);
            this.numFps.TabIndex = 0;
            this.numFps.Value = new decimal(new int[] { 25, 0, 0, 0 });
            // 
            // groupDuration
            // 
            this.groupDuration.Controls.Add(this.numDuration);
            this.groupDuration.Enabled = false;
            this.groupDuration.Location = new System.Drawing.Point(153, 138);
            this.groupDuration.Name = "groupDuration";
            this.groupDuration.Size = new System.Drawing.Size(135, 47);
            this.groupDuration.TabIndex = 4;
            this.groupDuration.TabStop = false;
            this.groupDuration.Text = "Duration (seconds)";
            // 
            // numDuration
            // 
            this.numDuration.Location = new System.Drawing.Point(7, 19);
            this.numDuration.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.numDuration.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDuration.Name = "numDuration";
            this.numDuration.Size = new System.Drawing.Size(120, 20);
            this.numDuration.TabIndex = 0;
            this.numDuration.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // ImgDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 230);
            this.Controls.Add(this.groupSize);
            this.Controls.Add(this.groupQuality);
            this.Controls.Add(this.chkSequence);
            this.Controls.Add(this.groupFps);
            this.Controls.Add(this.groupDuration);
            this.Name = "ImgDialog";
            this.Text = "Export to images (*.jpg, *.png, *.bmp)";
            this.groupSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            this.groupQuality.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numQuality)).EndInit();
            this.groupFps.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFps)).EndInit();
            this.groupDuration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
