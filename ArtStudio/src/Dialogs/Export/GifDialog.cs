/*
 * Collects size, frame rate, duration and the loop choice for a GIF export and returns them from
 * Parameters, which is built anew from the current control values on each read. Target is virtual
 * and chkLoop is protected, so a subclass can reuse these controls for another export target.
 */
using System.Reflection;
using System.Windows.Forms;
using ArtStudio.Managers;

namespace ArtStudio.Dialogs.Export
{
    /// <summary>
    /// Export to an animated GIF: duration × fps frames at the chosen size; with loop set, the
    /// last second is blended into the first frames.
    /// </summary>
    [Obfuscation(Exclude=true)]
    class GifDialog : BaseExportDialog
    {
        private GroupBox groupSize;
        private NumericUpDown numWidth;
        private Label labelTimes;
        private NumericUpDown numHeight;
        private GroupBox groupFps;
        private NumericUpDown numFps;
        private GroupBox groupDuration;
        private NumericUpDown numDuration;
        protected CheckBox chkLoop;

        override public ExportParameters Parameters
        {
            get {
                ExportParameters pars = new ExportParameters(Target);
                pars.SetParameter("path", Path);
                // Width and height each range from 16 to 4096 and start at 640 by 480.
                pars.SetParameter("width", (int)numWidth.Value);
                pars.SetParameter("height", (int)numHeight.Value);
                pars.SetParameter("fps", (int)numFps.Value);
                // Duration ranges from 1 to 3600 seconds and fps starts at 1; the defaults of 5
                // seconds at 25 fps give 5 × 25 = 125 frames.
                pars.SetParameter("duration", (int)numDuration.Value);
                pars.SetParameter("loop", chkLoop.Checked);
                return pars;
            }
        }

        virtual protected ExportTarget Target { get { return ExportTarget.Gif; } }

        override protected string FileFilter { get { return "GIF animations (*.gif)|*.gif"; } }

        public GifDialog()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupSize = new System.Windows.Forms.GroupBox();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.labelTimes = new System.Windows.Forms.Label();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.groupFps = new System.Windows.Forms.GroupBox();
            this.numFps = new System.Windows.Forms.NumericUpDown();
            this.groupDuration = new System.Windows.Forms.GroupBox();
            this.numDuration = new System.Windows.Forms.NumericUpDown();
            this.chkLoop = new System.Windows.Forms.CheckBox();
            this.groupSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            this.groupFps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numFps)).BeginInit();
            this.groupDuration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(132, 142);
            // 
            // bntCancel
            // 
            this.bntCancel.Location = new System.Drawing.Point(213, 142);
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
            // groupFps
            // 
            this.groupFps.Controls.Add(this.numFps);
            this.groupFps.Location = new System.Drawing.Point(12, 62);
            this.groupFps.Name = "groupFps";
            this.groupFps.Size = new System.Drawing.Size(135, 47);
            this.groupFps.TabIndex = 1;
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
            this.groupDuration.Location = new System.Drawing.Point(153, 62);
            this.groupDuration.Name = "groupDuration";
            this.groupDuration.Size = new System.Drawing.Size(135, 47);
            this.groupDuration.TabIndex = 2;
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
            // chkLoop
            // 
            this.chkLoop.Checked = true;
            this.chkLoop.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLoop.Location = new System.Drawing.Point(19, 115);
            this.chkLoop.Name = "chkLoop";
            this.chkLoop.Size = new System.Drawing.Size(269, 17);
            this.chkLoop.TabIndex = 3;
            this.chkLoop.Text = "Loop (blend the end into the first frames)";
            this.chkLoop.UseVisualStyleBackColor = true;
            // 
            // GifDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 177);
            this.Controls.Add(this.groupSize);
            this.Controls.Add(this.groupFps);
            this.Controls.Add(this.groupDuration);
            this.Controls.Add(this.chkLoop);
            this.Name = "GifDialog";
            this.Text = "Export to GIF animation (*.gif)";
            this.groupSize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            this.groupFps.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numFps)).EndInit();
            this.groupDuration.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numDuration)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
