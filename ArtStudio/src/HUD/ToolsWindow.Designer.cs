namespace ArtStudio.HUD {
    partial class ToolsWindow {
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
            this.alphaSelector = new Pelravik.Windows.Forms.Controls.AlphaSelector();
            this.panelParams = new System.Windows.Forms.Panel();
            this.sliderSize = new Pelravik.Windows.Forms.Controls.Slider();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolsMatrix = new ArtStudio.Controls.ToolsMatrix();
            this.panelParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // alphaSelector
            // 
            this.alphaSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.alphaSelector.BackColor = System.Drawing.Color.Transparent;
            this.alphaSelector.CellSize = 8;
            this.alphaSelector.Location = new System.Drawing.Point(2, 60);
            this.alphaSelector.Maximum = 1;
            this.alphaSelector.Minimum = 0;
            this.alphaSelector.Name = "alphaSelector";
            this.alphaSelector.Size = new System.Drawing.Size(116, 24);
            this.alphaSelector.TabIndex = 9;
            this.alphaSelector.Text = "alphaSelector1";
            this.alphaSelector.Value = 0;
            this.alphaSelector.ValueChanged += new System.EventHandler(this.OnBrushParameterChanged);
            this.alphaSelector.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseEventEnd);
            // 
            // panelParams
            // 
            this.panelParams.BackColor = System.Drawing.Color.Transparent;
            this.panelParams.Controls.Add(this.sliderSize);
            this.panelParams.Controls.Add(this.label2);
            this.panelParams.Controls.Add(this.label1);
            this.panelParams.Controls.Add(this.alphaSelector);
            this.panelParams.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelParams.Location = new System.Drawing.Point(1, 143);
            this.panelParams.Name = "panelParams";
            this.panelParams.Size = new System.Drawing.Size(121, 90);
            this.panelParams.TabIndex = 10;
            this.panelParams.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseEventEnd);
            // 
            // sliderSize
            // 
            this.sliderSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sliderSize.Location = new System.Drawing.Point(2, 20);
            this.sliderSize.Maximum = 250;
            this.sliderSize.Minimum = 5;
            this.sliderSize.Name = "sliderSize";
            this.sliderSize.Size = new System.Drawing.Size(116, 24);
            this.sliderSize.TabIndex = 12;
            this.sliderSize.Text = "slider1";
            this.sliderSize.Value = 15;
            this.sliderSize.ValueChanged += new System.EventHandler(this.OnBrushParameterChanged);
            this.sliderSize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseEventEnd);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(1, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "Size:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(1, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "Transparency:";
            this.label1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseEventEnd);
            // 
            // toolsMatrix
            // 
            this.toolsMatrix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.toolsMatrix.BackColor = System.Drawing.Color.Transparent;
            this.toolsMatrix.Columns = 2;
            this.toolsMatrix.IconsSize = new System.Drawing.Size(42, 42);
            this.toolsMatrix.Location = new System.Drawing.Point(1, 21);
            this.toolsMatrix.MatrixPadding = 2;
            this.toolsMatrix.Name = "toolsMatrix";
            this.toolsMatrix.SelectedTool = ArtStudio.Windows.Forms.AreaTool.Paint;
            this.toolsMatrix.Size = new System.Drawing.Size(120, 122);
            this.toolsMatrix.TabIndex = 11;
            this.toolsMatrix.Text = "toolsMatrix1";
            this.toolsMatrix.ToolSelected += new System.EventHandler(this.OnToolSelected);
            this.toolsMatrix.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseEventEnd);
            // 
            // ToolsWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Caption = "Tools";
            this.ClientSize = new System.Drawing.Size(123, 234);
            this.Controls.Add(this.toolsMatrix);
            this.Controls.Add(this.panelParams);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MinimumSize = new System.Drawing.Size(123, 190);
            this.Name = "ToolsWindow";
            this.Controls.SetChildIndex(this.panelParams, 0);
            this.Controls.SetChildIndex(this.toolsMatrix, 0);
            this.panelParams.ResumeLayout(false);
            this.panelParams.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Pelravik.Windows.Forms.Controls.AlphaSelector alphaSelector;
        private System.Windows.Forms.Panel panelParams;
        private System.Windows.Forms.Label label1;
        private ArtStudio.Controls.ToolsMatrix toolsMatrix;
        private System.Windows.Forms.Label label2;
        private Pelravik.Windows.Forms.Controls.Slider sliderSize;
    }
}
