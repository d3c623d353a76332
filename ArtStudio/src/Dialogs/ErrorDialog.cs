/*
 * The caller shows the dialog modally and reads the user's choice from the DialogResult it
 * returns. The constructor fills the message and details and decides whether Ignore is offered.
 */
using System;
using System.Windows.Forms;

namespace ArtStudio.Dialogs
{
    /// <summary>
    /// Shows an exception's message and its details. Abort closes with DialogResult.Abort; Ignore,
    /// shown only when the error may be ignored, closes with DialogResult.Ignore.
    /// </summary>
    class ErrorDialog : Form
    {
        private Label lblMessage;
        private TextBox tbxDetails;
        private Button btnIgnore;
        private Button btnAbort;

        public ErrorDialog(Exception exception, bool canIgnore)
        {
            InitializeComponent();
            // AppDomain's handler may pass null when the thrown object is not an Exception.
            lblMessage.Text = (null != exception) ? exception.Message : "An unknown error occurred.";
            // Exception.ToString gives the type, message and stack trace, which the read-only,
            // unwrapped box shows with both scroll bars.
            tbxDetails.Text = (null != exception) ? exception.ToString() : string.Empty;
            btnIgnore.Visible = canIgnore;
            // Esc answers Ignore when ignoring is allowed and Abort otherwise, so Esc never yields
            // Ignore when canIgnore is false.
            CancelButton = canIgnore ? btnIgnore : btnAbort;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.tbxDetails = new System.Windows.Forms.TextBox();
            this.btnIgnore = new System.Windows.Forms.Button();
            this.btnAbort = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(436, 40);
            this.lblMessage.TabIndex = 0;
            // 
            // tbxDetails
            // 
            this.tbxDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxDetails.Location = new System.Drawing.Point(12, 58);
            this.tbxDetails.Multiline = true;
            this.tbxDetails.Name = "tbxDetails";
            this.tbxDetails.ReadOnly = true;
            this.tbxDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbxDetails.Size = new System.Drawing.Size(436, 196);
            this.tbxDetails.TabIndex = 3;
            this.tbxDetails.WordWrap = false;
            // 
            // btnIgnore
            // 
            this.btnIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnIgnore.Location = new System.Drawing.Point(292, 265);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(75, 23);
            this.btnIgnore.TabIndex = 1;
            this.btnIgnore.Text = "Ignore";
            this.btnIgnore.UseVisualStyleBackColor = true;
            // 
            // btnAbort
            // 
            this.btnAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.btnAbort.Location = new System.Drawing.Point(373, 265);
            this.btnAbort.Name = "btnAbort";
            this.btnAbort.Size = new System.Drawing.Size(75, 23);
            this.btnAbort.TabIndex = 2;
            this.btnAbort.Text = "Abort";
            this.btnAbort.UseVisualStyleBackColor = true;
            // 
            // ErrorDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(460, 300);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.tbxDetails);
            this.Controls.Add(this.btnIgnore);
            this.Controls.Add(this.btnAbort);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 200);
            this.Name = "ErrorDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Error";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
