using System;
using System.Threading;
using System.Windows.Forms;

namespace ArtStudio
{    
    internal static class Program
    {
        /// <summary>
        /// Starts the application
        /// </summary>
        [STAThread]
        static void Main(params String[] args)
        {
            try
            {
                // Enabling Windows XP visual effects before any controls are created
                Application.EnableVisualStyles();
                // Must be called before any window is created, otherwise Windows Forms throws.
                Application.SetCompatibleTextRenderingDefault(false);

                // Set unhandled exception mode to catch both (handled in a different way)
                Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);

                // Run the MainForm
                String startupFile = args.Length > 0 ? args[0] : null;

                MainForm f = new MainForm();
                if (f.Initialize(startupFile))
                {
					// Handlers are attached only after Initialize succeeds, so errors during
					// initialization reach the catch below instead.
					Application.ThreadException += new ThreadExceptionEventHandler(f.UnhandledException);
	                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(f.AppDomainUnhandledException);

					Application.Run(f);
                }

				// Cleaning shared temp files
				ArtStudio.Common.Singleton<ArtStudio.Managers.SharedTemp>.Instance.Cleanup();
            }
            catch (Exception e)
            {
                // Last resort for exceptions thrown before or outside the message loop.
                MainForm.HandleException(e, false);
            }	
        }
    }
}
