using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Runs the program's code on one UI thread with a message loop, in a program folder laid out as
	/// start.sh lays it out, and answers the modal dialogs it shows.
	/// </summary>
	static class Ui
	{
		static Form host;
		static readonly List<Func<Form, bool>> answers = new List<Func<Form, bool>>();

		static void Start()
		{
			// The program reads its data beside its exe; under the test host that is the host's folder.
			foreach (string dir in new[] { "Effects", "Resources", "html", "samples" })
				CopyTree(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir), Path.Combine(Application.StartupPath, dir));
			CopyTree(AppDomain.CurrentDomain.BaseDirectory, Application.StartupPath, "awtpl.dat");
			if (Environment.GetEnvironmentVariable("TEMP") == null)
				Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
			Environment.SetEnvironmentVariable("MONO_BROWSER_ENGINE", "webkit");

			ManualResetEvent ready = new ManualResetEvent(false);
			Thread thread = new Thread(() =>
			{
				host = new Form();
				IntPtr handle = host.Handle;
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
				timer.Tick += delegate { AnswerDialogs(); };
				timer.Start();
				ready.Set();
				Application.Run();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.IsBackground = true;
			thread.Start();
			ready.WaitOne();
		}

		static void CopyTree(string from, string to, string pattern = "*")
		{
			if (!Directory.Exists(from) || from == to) return;
			Directory.CreateDirectory(to);
			foreach (string file in Directory.GetFiles(from, pattern))
				File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
		}

		static void AnswerDialogs()
		{
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
			{
				if (answers.Count == 0) return;
				// Taken off first: an answer may show the next dialog, answered by a nested call.
				Func<Form, bool> answer = answers[0];
				answers.RemoveAt(0);
				if (!answer(form)) answers.Insert(0, answer);
			}
		}

		/// <summary>
		/// Queues an answer for the next modal form: it returns false to pass a form it does not
		/// expect, else answers it (for example by setting DialogResult) and returns true.
		/// </summary>
		public static void Answer(Func<Form, bool> answer)
		{
			Run(() => answers.Add(answer));
		}

		/// <summary>
		/// Answers the next modal form of type T (or any modal form when T is Form) with result.
		/// </summary>
		public static void Answer<T>(DialogResult result) where T : Form
		{
			Answer(f => { if (!(f is T)) return false; f.DialogResult = result; return true; });
		}

		/// <summary>
		/// Answers the next message box (a modal form whose type the program does not declare).
		/// </summary>
		public static void AnswerMessage(DialogResult result, List<string> texts = null)
		{
			Answer(f =>
			{
				if (f.GetType().Assembly != typeof(Form).Assembly) return false;
				if (texts != null) texts.Add((string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f));
				f.DialogResult = result;
				return true;
			});
		}

		public static int PendingAnswers { get { return Run(() => answers.Count); } }

		public static void Run(Action action)
		{
			Run<object>(() => { action(); return null; });
		}

		public static T Run<T>(Func<T> func)
		{
			lock (answers)
			{
				if (host == null) Start();
			}
			T result = default(T);
			Exception error = null;
			Action call = () => { try { result = func(); } catch (Exception e) { error = e; } };
			if (!host.InvokeRequired)
				call();
			else
			{
				WaitHandle done = host.BeginInvoke(call).AsyncWaitHandle;
				if (!done.WaitOne(TimeSpan.FromSeconds(60)))
				{
					// Cancels the dialogs left open, so that the next tests find the program idle.
					host.BeginInvoke(new Action(() =>
					{
						answers.Clear();
						foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.DialogResult = DialogResult.Cancel;
					}));
					done.WaitOne(TimeSpan.FromSeconds(10));
					throw new TimeoutException("A dialog was not answered.");
				}
			}
			if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
			return result;
		}

		/// <summary>
		/// Lets the UI thread handle its pending messages.
		/// </summary>
		public static void Pump()
		{
			Run(() => Application.DoEvents());
		}
	}

	/// <summary>
	/// The program's main window, started once for all tests as Program.Main starts it, with the
	/// sample project given on the command line and the registration dialog cancelled (trial).
	/// </summary>
	static class App
	{
		static ArtStudio.MainForm form;

		public static string SamplePath { get { return Path.Combine(Application.StartupPath, "samples", "sample.arw"); } }

		public static ArtStudio.MainForm Form
		{
			get
			{
				if (form == null)
				{
					Ui.Answer<ArtStudio.Dialogs.RegistrationDialog>(DialogResult.Cancel);
					Ui.Run(() =>
					{
						form = new ArtStudio.MainForm();
						Assert.True(form.Initialize(SamplePath));
						form.Show();
					});
					Ui.Pump();
				}
				return form;
			}
		}

		/// <summary>
		/// Opens the sample project afresh, discarding the current scene and its history.
		/// </summary>
		public static void OpenSample()
		{
			Form.ToString();
			Ui.Run(() =>
			{
				ArtStudio.Common.Singleton<ArtStudio.Managers.SceneManager>.Instance.FreeScene();
				ArtStudio.Common.Singleton<ArtStudio.Managers.SceneManager>.Instance.LoadSceneFromFile(SamplePath);
			});
		}

		/// <summary>
		/// A private field of the main window (menu items, buttons, the work area).
		/// </summary>
		public static T Get<T>(string field)
		{
			return Get<T>(Form, field);
		}

		public static T Get<T>(object owner, string field)
		{
			return (T)owner.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
		}

		/// <summary>
		/// Clicks a menu item or toolbar button of the main window, as the user does.
		/// </summary>
		public static void Click(string item)
		{
			Ui.Run(() => Get<ToolStripItem>(item).PerformClick());
		}
	}
}
