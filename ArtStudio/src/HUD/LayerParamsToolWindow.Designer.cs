namespace ArtStudio.HUD {
    partial class LayerParamsToolWindow {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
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
            this.tbLayerName = new System.Windows.Forms.TextBox();
            this.lblLayerName = new System.Windows.Forms.Label();
            this.panelEditor = new System.Windows.Forms.Panel();
            this.panelLayerName = new System.Windows.Forms.Panel();
            this.panelLayerName.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbLayerName
            // 
            this.tbLayerName.AcceptsReturn = true;
            this.tbLayerName.AcceptsTab = true;
            this.tbLayerName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tbLayerName.Location = new System.Drawing.Point(0, 19);
            this.tbLayerName.MaxLength = 32;
            this.tbLayerName.Name = "tbLayerName";
            this.tbLayerName.ShortcutsEnabled = false;
            this.tbLayerName.Size = new System.Drawing.Size(198, 20);
            this.tbLayerName.TabIndex = 27;
            this.tbLayerName.WordWrap = false;
            this.tbLayerName.TextChanged += new System.EventHandler(this.OnLayerNameChanged);
            // 
            // lblLayerName
            // 
            this.lblLayerName.AutoSize = true;
            this.lblLayerName.BackColor = System.Drawing.Color.Transparent;
            this.lblLayerName.Location = new System.Drawing.Point(0, 3);
            this.lblLayerName.Name = "lblLayerName";
            this.lblLayerName.Size = new System.Drawing.Size(65, 13);
            this.lblLayerName.TabIndex = 28;
            this.lblLayerName.Text = "Layer name:";
            // 
            // panelEditor
            // 
            this.panelEditor.AutoScroll = true;
            this.panelEditor.BackColor = System.Drawing.SystemColors.Control;
            this.panelEditor.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
            this.panelEditor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEditor.Location = new System.Drawing.Point(1, 60);
            this.panelEditor.Name = "panelEditor";
            this.panelEditor.Size = new System.Drawing.Size(198, 261);
            this.panelEditor.TabIndex = 29;
            // 
            // panelLayerName
            // 
            this.panelLayerName.BackColor = System.Drawing.Color.Transparent;
            this.panelLayerName.Controls.Add(this.tbLayerName);
            this.panelLayerName.Controls.Add(this.lblLayerName);
            this.panelLayerName.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLayerName.Enabled = false;
            this.panelLayerName.Location = new System.Drawing.Point(1, 21);
            this.panelLayerName.Name = "panelLayerName";
            this.panelLayerName.Size = new System.Drawing.Size(198, 39);
            this.panelLayerName.TabIndex = 30;
            // 
            // LayerParamsToolWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Caption = "No layer selected";
            this.ClientSize = new System.Drawing.Size(200, 322);
            this.Controls.Add(this.panelEditor);
            this.Controls.Add(this.panelLayerName);
            this.DoubleBuffered = true;
            this.MaximumSize = new System.Drawing.Size(350, 700);
            this.MinimumSize = new System.Drawing.Size(200, 250);
            this.Name = "LayerParamsToolWindow";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Controls.SetChildIndex(this.panelLayerName, 0);
            this.Controls.SetChildIndex(this.panelEditor, 0);
            this.panelLayerName.ResumeLayout(false);
            this.panelLayerName.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TextBox tbLayerName;
        private System.Windows.Forms.Label lblLayerName;
        private System.Windows.Forms.Panel panelEditor;
        private System.Windows.Forms.Panel panelLayerName;
    }
}
