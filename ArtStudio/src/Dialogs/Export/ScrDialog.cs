using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Properties;

namespace ArtStudio.Dialogs.Export
{
    [Obfuscation(Exclude=true)]
    class ScrDialog : BaseExportDialogWithAudio
    {
        private System.ComponentModel.IContainer components;
        public TextBox tbxName;
        private GroupBox groupBox2;
        private PictureBox pictureBox1;
        private GroupBox groupBox4;
        public TextBox tbxDescription;
        private ComboBox comboResolution;
        private GroupBox groupBox1;
        private GroupBox groupBox3;
        public TextBox tbxCopyright;
        private PictureBox pictureLogo;
        private GroupBox groupImages;
        private Button btnLoadLogo;
        protected Label label1;


        override public ExportParameters Parameters
        {
            get {
                // The logo is written to a new temporary BMP on every read of this property, and
                // the path is handed on as the "logo" parameter.
                string path = System.IO.Path.GetTempFileName();

                // pictureLogo.Image is never null here: it starts as the built-in default logo,
                // and OnLoadLogo only ever replaces it with a new bitmap.
                pictureLogo.Image.Save(path, System.Drawing.Imaging.ImageFormat.Bmp);

                ExportParameters pars = new ExportParameters(ExportTarget.ScreenSaver);

                // Path and OSound come from the audio export base class.
                pars.SetParameter("path", Path);
                pars.SetParameter("name", tbxName.Text);
                pars.SetParameter("description", tbxDescription.Text);
                pars.SetParameter("copyright", tbxCopyright.Text);
                pars.SetParameter("audio", OSound.FileName);
                pars.SetParameter("logo", path);
                // These three flags are fixed for this target; only the text fields, audio, logo
                // and size depend on the user's input.
                pars.SetParameter("windowed", false);
                pars.SetParameter("showlogo", false);
                pars.SetParameter("screensaver", true);

                // parsing resolution string
                string[] res = comboResolution.SelectedItem.ToString().Split(new char[] { 'x' });
                // The combo is a drop-down list, so SelectedItem is one of the listed "WxH"
                // strings; "1024x768" splits into width "1024" and height "768", which are passed
                // on as strings.
                pars.SetParameter("width", res[0]);
                pars.SetParameter("height", res[1]);

                return pars;
            }
        }

        override protected string FileFilter { get { return Resources.ScreenSaverFilter; } }

        public ScrDialog()
        {
            InitializeComponent();
            // Index 2 selects "1024x768" as the default; this depends on the item order set up in
            // InitializeComponent.
            comboResolution.SelectedIndex = 2;
        }


        /// <summary>
        /// A cancelled file dialog leaves the current logo untouched, and the file dialog itself is
        /// disposed when the using block ends.
        /// </summary>
        private void OnLoadLogo(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = Singleton<DialogsManager>.Instance.CreateOpenImageDialog())
            {
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    // The source is disposed once it has been scaled into a new 64x64 bitmap, so
                    // the loaded file is not kept open.
                    using (Image img = Image.FromFile(dlg.FileName))
                    {
                        // The logo is always stored at 64x64, matching the size of pictureLogo,
                        // whatever the source's aspect ratio.
                        Image oldLogo = pictureLogo.Image;
                        pictureLogo.Image = new Bitmap(img, new Size(64, 64));
                        // The new bitmap is assigned before the old one is disposed, so the
                        // picture box never holds a disposed image.
                        if (oldLogo != null) oldLogo.Dispose();
                    }
                }    
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// groupAudio, tbxAudio, btnPlayAudio, btnOpenAudio, btnOk and bntCancel belong to the base
        /// dialog; here they are only moved and resized to fit this layout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScrDialog));
            this.tbxName = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tbxDescription = new System.Windows.Forms.TextBox();
            this.comboResolution = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tbxCopyright = new System.Windows.Forms.TextBox();
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.groupImages = new System.Windows.Forms.GroupBox();
            this.btnLoadLogo = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupAudio.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.groupImages.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAudio
            // 
            this.groupAudio.Location = new System.Drawing.Point(119, 221);
            this.groupAudio.Size = new System.Drawing.Size(366, 55);
            // 
            // tbxAudio
            // 
            this.tbxAudio.Size = new System.Drawing.Size(264, 20);
            // 
            // btnPlayAudio
            // 
            this.btnPlayAudio.Location = new System.Drawing.Point(320, 13);
            // 
            // btnOpenAudio
            // 
            this.btnOpenAudio.Location = new System.Drawing.Point(277, 13);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(329, 292);
            // 
            // bntCancel
            // 
            this.bntCancel.Location = new System.Drawing.Point(410, 292);
            // 
            // tbxName
            // 
            this.tbxName.Location = new System.Drawing.Point(7, 19);
            this.tbxName.MaxLength = 21;
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new System.Drawing.Size(168, 20);
            this.tbxName.TabIndex = 0;
            this.tbxName.Text = "ArtStudio Screen Saver";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.tbxName);
            this.groupBox2.Location = new System.Drawing.Point(119, 59);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(181, 47);
            this.groupBox2.TabIndex = 34;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Name";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new System.Drawing.Point(9, 13);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 100);
            this.pictureBox1.TabIndex = 33;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.Controls.Add(this.tbxDescription);
            this.groupBox4.Location = new System.Drawing.Point(120, 168);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(365, 47);
            this.groupBox4.TabIndex = 32;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Description";
            // 
            // tbxDescription
            // 
            this.tbxDescription.Location = new System.Drawing.Point(7, 19);
            this.tbxDescription.MaxLength = 125;
            this.tbxDescription.Name = "tbxDescription";
            this.tbxDescription.Size = new System.Drawing.Size(352, 20);
            this.tbxDescription.TabIndex = 0;
            this.tbxDescription.Text = "No description";
            // 
            // comboResolution
            // 
            this.comboResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboResolution.FormattingEnabled = true;
            this.comboResolution.Items.AddRange(new object[] {
            "640x480",
            "800x600",
            "1024x768",
            "1152x864",
            "1280x720",
            "1280x768",
            "1280x800 ",
            "1280x960",
            "1280x1024",
            "1360x768",
            "1360x1024",
            "1680x1050",
            "1920x1080",
            "1920x1200"});
            this.comboResolution.Location = new System.Drawing.Point(6, 17);
            this.comboResolution.Name = "comboResolution";
            this.comboResolution.Size = new System.Drawing.Size(169, 21);
            this.comboResolution.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.comboResolution);
            this.groupBox1.Location = new System.Drawing.Point(119, 9);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(181, 44);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Resolution";
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.tbxCopyright);
            this.groupBox3.Location = new System.Drawing.Point(120, 113);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(181, 47);
            this.groupBox3.TabIndex = 37;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Copyright";
            // 
            // tbxCopyright
            // 
            this.tbxCopyright.Location = new System.Drawing.Point(7, 19);
            this.tbxCopyright.MaxLength = 125;
            this.tbxCopyright.Name = "tbxCopyright";
            this.tbxCopyright.Size = new System.Drawing.Size(168, 20);
            this.tbxCopyright.TabIndex = 0;
            this.tbxCopyright.Text = "Copyright (c)";
            // 
            // pictureLogo
            // 
            this.pictureLogo.BackColor = System.Drawing.Color.Transparent;
            this.pictureLogo.Image = global::ArtStudio.Properties.Resources.ArtViewDefaultLogo;
            this.pictureLogo.Location = new System.Drawing.Point(55, 15);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(64, 64);
            this.pictureLogo.TabIndex = 38;
            this.pictureLogo.TabStop = false;
            // 
            // groupImages
            // 
            this.groupImages.BackColor = System.Drawing.Color.Transparent;
            this.groupImages.Controls.Add(this.btnLoadLogo);
            this.groupImages.Controls.Add(this.label1);
            this.groupImages.Controls.Add(this.pictureLogo);
            this.groupImages.Location = new System.Drawing.Point(306, 9);
            this.groupImages.Name = "groupImages";
            this.groupImages.Size = new System.Drawing.Size(179, 151);
            this.groupImages.TabIndex = 39;
            this.groupImages.TabStop = false;
            this.groupImages.Text = "Logo";
            // 
            // btnLoadLogo
            // 
            this.btnLoadLogo.Location = new System.Drawing.Point(55, 118);
            this.btnLoadLogo.Name = "btnLoadLogo";
            this.btnLoadLogo.Size = new System.Drawing.Size(64, 26);
            this.btnLoadLogo.TabIndex = 40;
            this.btnLoadLogo.Text = "Load logo";
            this.btnLoadLogo.UseVisualStyleBackColor = true;
            this.btnLoadLogo.Click += new System.EventHandler(this.OnLoadLogo);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(6, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(167, 33);
            this.label1.TabIndex = 39;
            this.label1.Text = "ScreenSaver logo, displayed in \"About\" section";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ScrDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 327);
            this.Controls.Add(this.groupImages);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ScrDialog";
            this.Text = "Export to Screen Saver (*.scr)";
            this.Controls.SetChildIndex(this.groupAudio, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox4, 0);
            this.Controls.SetChildIndex(this.pictureBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.btnOk, 0);
            this.Controls.SetChildIndex(this.bntCancel, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupImages, 0);
            this.groupAudio.ResumeLayout(false);
            this.groupAudio.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.groupImages.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
