using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ArtStudio.HUD {
    /// <summary>
    /// Base of the tool windows that float beside the main window, which owns them. HUDManager
    /// creates them, lists them under View → Windows and only hides them when the user closes one.
    /// </summary>
    internal class ToolPanel : Form {
        #region Constructor

        public ToolPanel() {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Title shown on the window's caption bar; the menu item takes it when the panel is created.
        /// </summary>
        [Category("Appearance")]
        public string Caption {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// Image of the panel's item in the View → Windows menu.
        /// </summary>
        [Browsable(false)]
        public virtual Image MenuImage {
            get { return null; }
        }

        /// <summary>
        /// Keeps the tool-window look: a fixed border becomes FixedToolWindow and a sizable one
        /// SizableToolWindow (None stays None).
        /// </summary>
        public new FormBorderStyle FormBorderStyle {
            get { return base.FormBorderStyle; }
            set {
                switch (value) {
                    case FormBorderStyle.FixedSingle:
                    case FormBorderStyle.Fixed3D:
                    case FormBorderStyle.FixedDialog:
                        value = FormBorderStyle.FixedToolWindow;
                        break;
                    case FormBorderStyle.Sizable:
                        value = FormBorderStyle.SizableToolWindow;
                        break;
                }
                base.FormBorderStyle = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gives the focus back to the main window (the owner), so its menus and shortcut keys
        /// work again after the user used the panel.
        /// </summary>
        public void OnRelinquishFocus() {
            if (Owner != null && Owner.Visible) {
                Owner.Activate();
            }
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ToolPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 200);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ToolPanel";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
