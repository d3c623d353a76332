using System.Windows.Forms;

using ArtStudio.Common;

namespace ArtStudio.Managers
{
    /// <summary>
    /// Manager for asking user questions in message box.
    /// </summary>
    class MessagesManager : Singleton<MessagesManager>
    {
        /// <summary>
        /// Show warning message to user.
        /// </summary>
        /// <param name="owner">owner window for message box to be model for</param>
        /// <param name="Message">warning message</param>
        public void ShowWarning(IWin32Window owner, string Message)
        {
            MessageBox.Show(owner, Message, Properties.Resources.WarningCaption, 
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Show error message to user.
        /// </summary>
        /// <param name="owner">owner window for message box to be model for</param>
        /// <param name="Error">error message</param>
        public void ShowError(IWin32Window owner, string Error)
        {
            // The box is modal to owner and blocks until the user presses OK. The result is not
            // returned because there is only one choice.
            MessageBox.Show(owner, Error, Properties.Resources.ErrorCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Show information message to user.
        /// </summary>
        /// <param name="owner">owner window for message box to be model for</param>
        /// <param name="Information">information message to show</param>
        public void ShowInformation(IWin32Window owner, string Information)
        {
            // The caption comes from the system report resource string, not an information
            // caption.
            MessageBox.Show(owner, Information, Properties.Resources.SystemReportCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Ask the user a question
        /// </summary>
        /// <param name="owner">owner window for message box to be model for</param>
        /// <param name="Question">question to ask</param>
        /// <param name="bCancel">is there Cancel button available?</param>
        /// <returns>DialogResult answer (e.g. DialogResult.Yes or DialogResult.No)</returns>
        public DialogResult AskUser(IWin32Window owner, string Question, bool bCancel)
        {
            // Callers must handle every button offered. With a Cancel button, closing the box or
            // pressing Esc also returns DialogResult.Cancel. Without one, the box cannot be
            // dismissed that way and the answer is always Yes or No.
            return MessageBox.Show(owner, Question, Properties.Resources.strConfirmation, 
                bCancel ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Ask the user a question
        /// </summary>
        /// <param name="owner">owner window for message box to be model for</param>
        /// <param name="Question">question to ask</param>
        /// <returns>DialogResult answer (e.g. DialogResult.Yes or DialogResult.No)</returns>
        public DialogResult AskUser(IWin32Window owner, string Question)
        {
            // No Cancel button is offered, so callers of this overload only ever get
            // DialogResult.Yes or DialogResult.No.
            return AskUser(owner, Question, false);
        }
    }
}
