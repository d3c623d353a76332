/*
 * Modal dialog that shows a local HTML page and turns clicks on command links into an HtmlResult
 * instead of following them. Each completed page load sizes the dialog to the page content,
 * caching the size per URL. If the page does not fit, scroll bars are added, then the dialog is
 * centered on the primary screen. Finally m_LoadedEvent is signalled so another thread can wait on
 * WaitForDocumentLoaded. A command link closes the dialog with OK; other links navigate normally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms {
    public class HtmlDialog : Form {
        private System.ComponentModel.IContainer components = null;
        private WebBrowser webBrowser;
        private HtmlResult m_Result;
        private System.Threading.ManualResetEvent m_LoadedEvent;
        /// <summary>
        /// The first size measured for a document URL is reused on later loads of that URL.
        /// </summary>
        private Dictionary<Uri, Size> m_SizesCache = new Dictionary<Uri, Size>(); 

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // m_LoadedEvent exists only when the string constructor was used, hence the null
            // check.
            if (disposing && (m_LoadedEvent != null)) {
                m_LoadedEvent.Close();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            this.webBrowser = new WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.AllowWebBrowserDrop = false;
            this.webBrowser.Dock = DockStyle.Fill;
            this.webBrowser.IsWebBrowserContextMenuEnabled = false;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScrollBarsEnabled = false;
            this.webBrowser.Size = new System.Drawing.Size(196, 106);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.webBrowser.WebBrowserShortcutsEnabled = false;
            this.webBrowser.Navigating += new WebBrowserNavigatingEventHandler(OnNavigating);
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(OnDocumentCompleted);
            // 
            // HtmlDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(196, 106);
            this.Controls.Add(this.webBrowser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HtmlDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HtmlDialog";
            this.ResumeLayout(false);

        }

        #endregion

        public HtmlResult Result { get { return m_Result; } }

        internal HtmlDialog() {
            InitializeComponent();
        }

        public HtmlDialog(String strUrl) {
            InitializeComponent();

            m_Result = new HtmlResult();
            m_LoadedEvent = new ManualResetEvent(false);

            // The page path is resolved against the application folder, e.g. "help\start.html"
            // becomes StartupPath\help\start.html.
            this.webBrowser.Navigate(Path.Combine(Application.StartupPath, strUrl));
        }


        /// <summary>
        /// Cancel starts true, so every command branch leaves navigation cancelled; only
        /// unrecognised names reset it and let the browser proceed.
        /// </summary>
        void OnNavigating(object sender, WebBrowserNavigatingEventArgs e) {
            e.Cancel = true;

            String strUrl = Path.GetFileName(e.Url.LocalPath);

            if ("new" == strUrl) {
                m_Result.Result = HtmlResultType.NewProject;
            } else if ("open" == strUrl) {
                m_Result.Result = HtmlResultType.OpenProject;
            } else if ("website" == strUrl) {
                m_Result.Result = HtmlResultType.Navigate;
            } else { // Pass the 'sample#...' url type
                // A name such as "sample#x" splits into exactly two parts with "sample" first, and
                // "x" becomes Data.
                String[] strParts = strUrl.Split('#');
                if (strParts.Length == 2 && "sample" == strParts[0]) {
                    m_Result.Result = HtmlResultType.OpenSampleProject;
                    m_Result.Data = strParts[1];
                } else {
                    e.Cancel = false;
                }
            }

            if (e.Cancel) {
                // On a modal form, setting DialogResult closes it and returns OK to the caller.
                this.DialogResult = DialogResult.OK;
            }
        }

        void OnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            if (this.webBrowser.Document.Body.InnerHtml != null) {
                this.Text = this.webBrowser.DocumentTitle;

                Size dialogSize;

                if (!m_SizesCache.TryGetValue(this.webBrowser.Document.Url, out dialogSize)) {
                    // Resize the dialog according to the body content size
                    Rectangle rectDlg = this.webBrowser.Document.Body.ScrollRectangle;
                    dialogSize = rectDlg.Size;
                    // ScrollRectangle gives the content size, and the frame overhead (outer size
                    // minus client size) is added. For example, content 400x300 with a 6x28 frame
                    // gives 406x328.
                    dialogSize.Width += (Size.Width - this.ClientSize.Width);
                    dialogSize.Height += (Size.Height - this.ClientSize.Height);

                    m_SizesCache.Add(this.webBrowser.Document.Url, dialogSize);
                }
                
                // If the form does not keep the assigned size, the content is larger than allowed.
                // Scroll bars are then turned on and the width grows by two scroll bar widths.
                this.Size = dialogSize;

                // Enable scroll bars if the dialog does not fit the screen
                if (this.Size != dialogSize) {
                    this.webBrowser.ScrollBarsEnabled = true;
                    this.Width += 2 * SystemInformation.VerticalScrollBarWidth;
                } else {
                    this.webBrowser.ScrollBarsEnabled = false;
                }

                // Move on the center
                this.Left = (Screen.PrimaryScreen.WorkingArea.Width - this.Width) / 2;
                // Centering uses only the working area's size, e.g. (1920 - 406) / 2 = 757 for
                // Left.
                this.Top = (Screen.PrimaryScreen.WorkingArea.Height - this.Height) / 2;

                // The event is manual-reset and stays set, so waits after the first completed load
                // return at once.
                m_LoadedEvent.Set();
            }
        }

        /// <summary>
        /// Returns true once any document has loaded, or false if msInterval milliseconds pass
        /// first.
        /// </summary>
        public bool WaitForDocumentLoaded(Int32 msInterval) {
            return m_LoadedEvent.WaitOne(msInterval, false);
        }
    }
}
