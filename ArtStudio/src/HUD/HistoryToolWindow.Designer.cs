using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ArtStudio.HUD {
    partial class HistoryToolWindow {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer components are released only on an explicit dispose; the base class is always
        /// called.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.historyList = new ArtStudio.Controls.HistoryList();
            this.SuspendLayout();
            // 
            // historyList
            // 
            this.historyList.AvoidEmptySelection = false;
            this.historyList.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
            this.historyList.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.historyList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.historyList.DrawSelection = true;
            this.historyList.DropIndex = 0;
            this.historyList.ItemHeight = 25;
            this.historyList.Location = new System.Drawing.Point(1, 21);
            this.historyList.MultiSelect = false;
            this.historyList.Name = "historyList";
            this.historyList.SelectedIndex = -1;
            this.historyList.Size = new System.Drawing.Size(190, 200);
            this.historyList.TabIndex = 0;
            this.historyList.SelectedChanged += new System.EventHandler(this.OnActionSelected);
            this.historyList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            // 
            // HistoryToolWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "History";
            this.ClientSize = new System.Drawing.Size(192, 222);
            this.Controls.Add(this.historyList);
            this.MaximumSize = new System.Drawing.Size(300, 600);
            this.MinimumSize = new System.Drawing.Size(150, 200);
            this.Name = "HistoryToolWindow";
            this.Controls.SetChildIndex(this.historyList, 0);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// AvoidEmptySelection is false, so the list can report index -1. OnActionSelected maps
        /// that index back to the current entry.
        /// </summary>
        private ArtStudio.Controls.HistoryList historyList;
    }
}
