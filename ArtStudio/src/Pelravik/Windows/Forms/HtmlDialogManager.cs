/*
 * Shows an HTML page in a modal dialog once its document has loaded, and returns the dialog's
 * result. Each ShowHtml overload creates a dialog in the shared currentDialog field and polls
 * WaitForDocumentLoaded while pumping messages. It then shows the dialog modally and calls
 * HideDialog to close and dispose it. Calling HideDialog during the wait ends it early.
 */
using System.Windows.Forms;
using ArtStudio.Common;
using System.Drawing;

namespace Pelravik.Windows.Forms
{
    public class HtmlResult
    {
        public HtmlResultType Result;
        public string Data = string.Empty;

        public HtmlResult()
        {
        }
        private HtmlResult(HtmlResultType Result, string Data)
        {
            this.Result = Result;
            this.Data = Data;
        }
    }
    public class HtmlDialogManager : Singleton<HtmlDialogManager>
    {
        /// <summary>
        /// Set by HideDialog so a pending load wait returns a default HtmlResult; each ShowHtml
        /// clears it first, or an earlier hide would abort the new wait at once.
        /// </summary>
        private bool bForceBreak = false;
        private HtmlDialog currentDialog;
       
        public HtmlResult ShowHtml(IWin32Window Owner, string HtmlUrl, Size MaximumSize)
        {
            bForceBreak = false;
            HtmlResult data = new HtmlResult();
            // Returned unchanged if HideDialog clears the dialog during loading and the loop ends
            // on the null check.
            data.Result = HtmlResultType.Cancel;
            currentDialog = new HtmlDialog(HtmlUrl);
            // Set before the page loads, so the dialog is fitted to the page within it.
            currentDialog.MaximumSize = MaximumSize;
            while ((currentDialog != null) && !currentDialog.WaitForDocumentLoaded(10))
            {
                if (bForceBreak) return new HtmlResult();
                // Pumps messages so the page can load and HideDialog can run while the wait goes
                // on.
                Application.DoEvents();
            }
            if (currentDialog != null)
            {
                currentDialog.ShowDialog(Owner);
                data = currentDialog.Result;
                HideDialog();
            }
            return data;
        }
        public HtmlResult ShowHtml(IWin32Window Owner, string HtmlUrl)
        {
            bForceBreak = false;

            currentDialog = new HtmlDialog(HtmlUrl);
            while ((currentDialog != null) && !currentDialog.WaitForDocumentLoaded(10))
            {
                if (bForceBreak) return new HtmlResult();
                Application.DoEvents();
            }
            if (currentDialog == null) return new HtmlResult();

            currentDialog.ShowDialog(Owner);
            HtmlResult data = currentDialog.Result;
            HideDialog();

            return data;
        }
        public void HideDialog()
        {
            bForceBreak = true;
            if (currentDialog != null)
            {
                currentDialog.Close();
                currentDialog.Dispose();
                currentDialog = null;
            }
        }
    }
}
