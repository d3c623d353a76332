/*
 * Reads the trial days from the Protection singleton while the dialog is built, and on OK sends
 * the trimmed key to Protection, writing the returned bytes to the registry value "settings"
 * before setting DialogResult. The OK button has no DialogResult of its own, so only that last
 * step closes the dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

using ArtStudio.Common;
using ArtStudio.Managers;

namespace ArtStudio.Dialogs
{
    /// <summary>
    /// Shows the trial days left and takes a registration key. OK closes with DialogResult.OK only
    /// for a key that Protection accepts, after storing its licence data where CheckLicense reads
    /// it; Cancel goes on with the trial.
    /// </summary>
    class RegistrationDialog : Form
    {
        private Label lblTrial;
        private Label lblKey;
        private TextBox tbxKey;
        private Button btnOk;
        private Button btnCancel;

        public RegistrationDialog()
        {
            InitializeComponent();
            int daysLeft = Singleton<Protection>.Instance.GetTrialDays();
            // A count of zero or less picks the expired text, so 0 days reads as expired and never
            // as "0 day(s) left".
            lblTrial.Text = (daysLeft > 0)
                ? string.Format("This is a trial version: {0} day(s) left.", daysLeft)
                : "The trial period has expired.";
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            // Initialize gives the licence data for a valid key and nothing for any other.
            byte[] license = Singleton<Protection>.Instance.Initialize(tbxKey.Text.Trim());
            // An empty array marks a rejected key; returning here leaves DialogResult unset, so
            // the dialog stays open for another try.
            if (license.Length == 0)
            {
                MessagesManager.Instance.ShowError(this, "The registration key is not valid.");
                tbxKey.Focus();
                return;
            }
            using (RegistryKey appKey = Singleton<Protection>.Instance.GetLicenseRegistryKey())
            {
                appKey.SetValue("settings", license, RegistryValueKind.Binary);
            }
            DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblTrial = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.Label();
            this.tbxKey = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTrial
            // 
            this.lblTrial.Location = new System.Drawing.Point(12, 12);
            this.lblTrial.Name = "lblTrial";
            this.lblTrial.Size = new System.Drawing.Size(336, 20);
            this.lblTrial.TabIndex = 0;
            // 
            // lblKey
            // 
            this.lblKey.Location = new System.Drawing.Point(12, 44);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new System.Drawing.Size(336, 17);
            this.lblKey.TabIndex = 1;
            this.lblKey.Text = "Registration key:";
            // 
            // tbxKey
            // 
            this.tbxKey.Location = new System.Drawing.Point(12, 64);
            this.tbxKey.Name = "tbxKey";
            this.tbxKey.Size = new System.Drawing.Size(336, 20);
            this.tbxKey.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(192, 98);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.OnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 98);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RegistrationDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 133);
            this.Controls.Add(this.lblTrial);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.tbxKey);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Product registration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
