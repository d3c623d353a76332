using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

using ArtStudio.Common.Delegates;

namespace ArtStudio.Dialogs
{
    /// <summary>
    /// Modal "please wait" window of SceneManager's operations (load, save, exports). Once shown it
    /// runs the work and then complete on the UI thread, because the work fires notifications that
    /// update controls and shows message boxes, then closes with DialogResult.OK. An exception from
    /// either closes the dialog (DialogResult.Abort) and is thrown again, with its original stack,
    /// from ShowDialog, so it reaches SceneManager's caller as if the work had run there.
    /// </summary>
    class ProcessDialog : Form
    {
        private Label lblStatus;
        private ProgressBar progressBar;

        private readonly VoidDelegate m_Work;
        private readonly VoidDelegate m_Complete;
        private ExceptionDispatchInfo m_Error;
        private bool m_bRunning;

        public ProcessDialog(VoidDelegate work, VoidDelegate complete, bool progress)
        {
            InitializeComponent();
            m_Work = work;
            m_Complete = complete;
            if (!progress)
            {
                // Without progress only the status line is shown.
                progressBar.Visible = false;
                ClientSize = new Size(ClientSize.Width, progressBar.Top);
            }
        }

        /// <summary>
        /// Shows the status text at once. Called from inside the work, so it repaints the label and
        /// lets pending messages run (repaints, the marquee); the other windows are disabled while
        /// this modal dialog is open and it has no close box, so no user command runs meanwhile.
        /// </summary>
        public void SetProgressStatus(string status)
        {
            lblStatus.Text = status;
            lblStatus.Refresh();
            Application.DoEvents();
        }

        /// <summary>Shows the dialog until the work ends; rethrows the work's exception.</summary>
        public new DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        /// <summary>Shows the dialog until the work ends; rethrows the work's exception.</summary>
        public new DialogResult ShowDialog(IWin32Window owner)
        {
            m_Error = null;
            DialogResult result = base.ShowDialog(owner);
            if (null != m_Error)
            {
                m_Error.Throw();
            }
            return result;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Queued so the work starts once the window has been shown and its first messages ran.
            BeginInvoke(new MethodInvoker(RunWork));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The dialog closes only when the work has ended.
            if (m_bRunning)
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private void RunWork()
        {
            Refresh();
            DialogResult result = DialogResult.OK;
            m_bRunning = true;
            try
            {
                if (null != m_Work) { m_Work(); }
                if (null != m_Complete) { m_Complete(); }
            }
            catch (Exception ex)
            {
                m_Error = ExceptionDispatchInfo.Capture(ex);
                result = DialogResult.Abort;
            }
            finally
            {
                m_bRunning = false;
            }
            DialogResult = result;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 12);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(296, 20);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "Please wait...";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 38);
            this.progressBar.MarqueeAnimationSpeed = 50;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(296, 18);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 1;
            // 
            // ProcessDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 68);
            this.ControlBox = false;
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProcessDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Processing";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
