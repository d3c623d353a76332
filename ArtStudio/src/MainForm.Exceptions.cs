using System;
using System.Windows.Forms;

using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Dialogs;

namespace ArtStudio
{
	partial class MainForm
	{
		#region Handling

		/// <summary>
		/// Function shows an error message about an occured exception.
		/// </summary>
		/// <param name="exception">Occured exception.</param>
		/// <param name="CanIgnore">Specify whether the user may ignore the exception.</param>
		/// <returns>Returns whether the user chose to abort.</returns>
		public static bool HandleException(Exception exception, bool CanIgnore)
		{
			using (ErrorDialog Dlg = new ErrorDialog(exception, CanIgnore))
			{
				// Returns true only when the user chose Abort.
				return (DialogResult.Abort==Dlg.ShowDialog());
			}
		}

		#endregion

		#region Application exceptions.

		/// <summary>
		/// Function handles the unhandled windows form exceptions.
		/// </summary>
		/// <param name="sender">The event's sender.</param>
		/// <param name="e">Specify application thread exception's information.</param>
		public void UnhandledException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			// Abort closes the form without the exit question. Any other choice lets the
			// application keep running.
			if (HandleException(e.Exception, true)) {CloseWithoutConfirmation();}
		}

		/// <summary>
		/// Function handles app domain unhandled exceptions.
		/// </summary>
		/// <param name="sender">The event's sender.</param>
		/// <param name="e">Specify the unhandled exception event's data.</param>
		public void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
            // The exception cannot be ignored here, so the dialog result is not used.
            HandleException(e.ExceptionObject as Exception, false);
        }

		#endregion
}
}
