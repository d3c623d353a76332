/*
 * Adds an audio group to the base export dialog, and derived dialogs read the chosen track from
 * OSound.FileName. Both the file picker and the text box feed that one field: OnOpenAudio writes
 * the picked name into the box, and the box's TextChanged handler copies it back trimmed. The
 * player is created on the first preview, reused after that, and disposed with the form.
 */
using System;
using System.Media;
using System.Windows.Forms;

namespace ArtStudio.Dialogs.Export
{
    /// <summary>
    /// Export dialog with a sound track: OSound holds the chosen file (OSound.FileName, empty for
    /// none), picked with btnOpenAudio or typed in tbxAudio; btnPlayAudio plays it.
    /// </summary>
    class BaseExportDialogWithAudio : BaseExportDialog
    {
        protected GroupBox groupAudio;
        protected TextBox tbxAudio;
        protected Button btnOpenAudio;
        protected Button btnPlayAudio;
        protected OpenFileDialog OSound;

        private SoundPlayer m_Player;

        public BaseExportDialogWithAudio()
        {
            InitializeComponent();
        }

        private void OnOpenAudio(object sender, EventArgs e)
        {
            if (DialogResult.OK == OSound.ShowDialog(this))
            {
                tbxAudio.Text = OSound.FileName;
            }
        }

        private void OnAudioTextChanged(object sender, EventArgs e)
        {
            // Runs on every edit, including the one OnOpenAudio makes; trimming turns a name of
            // only spaces into an empty one, which counts as no audio.
            OSound.FileName = tbxAudio.Text.Trim();
        }

        private void OnPlayAudio(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(OSound.FileName))
            {
                return;
            }
            try
            {
                if (null == m_Player)
                {
                    m_Player = new SoundPlayer();
                }
                m_Player.SoundLocation = OSound.FileName;
                // SoundPlayer.Play returns at once and plays in the background, so the dialog
                // stays responsive during the preview.
                m_Player.Play();
            }
            catch (Exception)
            {
                // Playing is only a preview: a missing sound device, a missing file or a format
                // SoundPlayer cannot play (it plays .wav only) is ignored.
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != m_Player)
                {
                    m_Player.Dispose();
                }
                // OSound is created directly in InitializeComponent, not through a components
                // container, so it has to be disposed here.
                OSound.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupAudio = new System.Windows.Forms.GroupBox();
            this.tbxAudio = new System.Windows.Forms.TextBox();
            this.btnOpenAudio = new System.Windows.Forms.Button();
            this.btnPlayAudio = new System.Windows.Forms.Button();
            this.OSound = new System.Windows.Forms.OpenFileDialog();
            this.groupAudio.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAudio
            // 
            this.groupAudio.BackColor = System.Drawing.Color.Transparent;
            this.groupAudio.Controls.Add(this.tbxAudio);
            this.groupAudio.Controls.Add(this.btnOpenAudio);
            this.groupAudio.Controls.Add(this.btnPlayAudio);
            this.groupAudio.Location = new System.Drawing.Point(12, 12);
            this.groupAudio.Name = "groupAudio";
            this.groupAudio.Size = new System.Drawing.Size(366, 55);
            this.groupAudio.TabIndex = 50;
            this.groupAudio.TabStop = false;
            this.groupAudio.Text = "Audio";
            // 
            // tbxAudio
            // 
            this.tbxAudio.Location = new System.Drawing.Point(7, 19);
            this.tbxAudio.Name = "tbxAudio";
            this.tbxAudio.Size = new System.Drawing.Size(264, 20);
            this.tbxAudio.TabIndex = 0;
            this.tbxAudio.TextChanged += new System.EventHandler(this.OnAudioTextChanged);
            // 
            // btnOpenAudio
            // 
            this.btnOpenAudio.Location = new System.Drawing.Point(277, 13);
            this.btnOpenAudio.Name = "btnOpenAudio";
            this.btnOpenAudio.Size = new System.Drawing.Size(40, 30);
            this.btnOpenAudio.TabIndex = 1;
            this.btnOpenAudio.Text = "...";
            this.btnOpenAudio.UseVisualStyleBackColor = true;
            this.btnOpenAudio.Click += new System.EventHandler(this.OnOpenAudio);
            // 
            // btnPlayAudio
            // 
            this.btnPlayAudio.Location = new System.Drawing.Point(320, 13);
            this.btnPlayAudio.Name = "btnPlayAudio";
            this.btnPlayAudio.Size = new System.Drawing.Size(40, 30);
            this.btnPlayAudio.TabIndex = 2;
            this.btnPlayAudio.Text = "Play";
            this.btnPlayAudio.UseVisualStyleBackColor = true;
            this.btnPlayAudio.Click += new System.EventHandler(this.OnPlayAudio);
            // 
            // OSound
            // 
            this.OSound.Filter = "Sound files (*.wav;*.mp3)|*.wav;*.mp3";
            this.OSound.Title = "Open sound";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(222, 78);
            // 
            // bntCancel
            // 
            this.bntCancel.Location = new System.Drawing.Point(303, 78);
            // 
            // BaseExportDialogWithAudio
            // 
            this.ClientSize = new System.Drawing.Size(390, 113);
            this.Controls.Add(this.groupAudio);
            this.Name = "BaseExportDialogWithAudio";
            this.Controls.SetChildIndex(this.groupAudio, 0);
            this.groupAudio.ResumeLayout(false);
            this.groupAudio.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
