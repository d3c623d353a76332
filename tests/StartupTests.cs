/*
 * Tests the startup dialog on the main window that all tests share. Each test queues its answers
 * through Ui before the action that shows the modal HtmlDialog. It then checks that no answer is
 * left pending, which proves every expected dialog appeared and was answered, and checks the scene
 * or the title. Tests that change the scene end with App.OpenSample so the next test finds the
 * sample loaded. The last test builds its own pages in a temporary folder and drives the dialog's
 * WebBrowser directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArtStudio;
using ArtStudio.Common;
using ArtStudio.Controls;
using ArtStudio.Managers;
using Pelravik.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The startup dialog (html/startup.html in an HtmlDialog, on the mono-webkit stand-in engine),
	/// shown when the program starts without a file and from View → Windows → Startup dialog.
	/// </summary>
	public class StartupTests
	{
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		static IEnumerable<Control> All(Control c)
		{
			// Depth-first: each control is followed by all of its descendants, so the engine's
			// labels are reached inside its scrolling panel.
			return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
		}

		/// <summary>
		/// Answers the next startup dialog by clicking its link to href, after noting what it shows.
		/// </summary>
		static void Choose(string href, List<string> shown = null)
		{
			Ui.Answer(f =>
			{
				if (!(f is HtmlDialog)) return false;
				if (shown != null)
					shown.AddRange(new[] { f.Text, f.ClientSize.ToString(), App.Get<WebBrowser>(f, "webBrowser").Document.Body.ScrollRectangle.Size.ToString() });
				// Matches on the LinkData the engine stores for each link, that is, the href as
				// written in the page, before it is resolved.
				LinkLabel link = All(f).OfType<LinkLabel>().FirstOrDefault(l => (string)l.Links[0].LinkData == href);
				// With no matching link the dialog is closed and the answer still counts as used,
				// so the test fails on its assertions rather than waiting for the 60-second
				// timeout.
				if (link == null) f.Close();
				else typeof(LinkLabel).GetMethod("OnLinkClicked", Private).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
				return true;
			});
		}

		/// <summary>
		/// Called on the UI thread inside Ui.Run, so it must pump messages itself for the engine's
		/// posted loads to run; after 10 seconds it stops and leaves the verdict to the following
		/// Assert.
		/// </summary>
		static void PumpUntil(Func<bool> done)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!done() && watch.ElapsedMilliseconds < 10000) Application.DoEvents();
		}

		[Fact]
		public void StartWithoutAFile_ShowsThePageSizedToIt_AndTheSampleLinkOpensTheSample()
		{
			MainForm form = App.Form;
			List<string> shown = new List<string>();
			// With the scene freed, the sample link's effect shows in the window title and the
			// layers list.
			Ui.Run(() => Singleton<SceneManager>.Instance.FreeScene());
			Ui.Answer<ArtStudio.Dialogs.RegistrationDialog>(DialogResult.Cancel);
			Choose("sample#sample.arw", shown);
			Ui.Run(() =>
			{
				// The form's Load handler, as Program.Main's start reaches it with no file given.
				SettingsHolder.Instance.StartupFile = "";
				form.GetType().GetMethod("OnMainFormLoad", Private).Invoke(form, new object[] { form, EventArgs.Empty });
				SettingsHolder.Instance.StartupFile = App.SamplePath;
			});
			Assert.Equal(0, Ui.PendingAnswers);
			// The page's title, and the dialog's client area the size of the page's body.
			Assert.Equal(new[] { "Welcome to ArtStudio", shown[2], shown[2] }, shown);
			Ui.Run(() =>
			{
				Assert.Equal("ArtStudio : sample.arw", form.Text);
				LayersList layers = App.Get<LayersList>(App.Get<Form>(Singleton<HUDManager>.Instance, "m_LayersWindow"), "lbLayers");
				Assert.Equal(new[] { "Glow", "Ball" }, layers.Items.Select(i => i.Text));
			});
		}

		[Fact]
		public void StartupDialogMenu_ShowsItAgain_AndNewOpenAndWebsiteApply()
		{
			MainForm form = App.Form;
			List<string> asked = new List<string>(), opened = new List<string>();
			Choose("new");
			Ui.AnswerMessage(DialogResult.Yes, asked);
			App.Click("tsmiStartupDialog");
			Assert.Equal(0, Ui.PendingAnswers);
			Assert.Contains("will be closed", asked.Single());
			Assert.Equal("ArtStudio : noname.arw", Ui.Run(() => form.Text));
			Assert.Equal(0, Ui.Run(() => Scene.Instance.LayersCount));

			Choose("open");
			Ui.Answer(f => { if (f is HtmlDialog) return false; opened.Add(f.Text); f.DialogResult = DialogResult.Cancel; return true; });
			App.Click("tsmiStartupDialog");
			Assert.Equal(0, Ui.PendingAnswers);
			Assert.Equal("Open", opened.Single());

			// No browser starts here (mono finds none): the failure is ignored.
			Choose("website");
			App.Click("tsmiStartupDialog");
			Assert.Equal(0, Ui.PendingAnswers);
			Assert.Equal("ArtStudio : noname.arw", Ui.Run(() => form.Text));
			App.OpenSample();
		}

		[Fact]
		public void ClosingTheStartupDialog_ClearsTheSceneAsCancelLeads()
		{
			Assert.NotNull(App.Form); // started (and its dialogs answered) before the answers below are queued
			List<string> asked = new List<string>();
			// Form.Close is what the close box's WM_CLOSE does.
			Ui.Answer(f => { if (!(f is HtmlDialog)) return false; f.Close(); return true; });
			Ui.AnswerMessage(DialogResult.Yes, asked);
			App.Click("tsmiStartupDialog");
			Assert.Equal(0, Ui.PendingAnswers);
			Assert.Contains("will be closed", asked.Single());
			Assert.Equal(0, Ui.Run(() => Scene.Instance.LayersCount));
			App.OpenSample();
		}

		[Fact]
		public void LinkNames_SampleNeedsExactlyOneHash_OtherNamesNavigateInside()
		{
			string dir = Path.Combine(Path.GetTempPath(), "StartupTests");
			Directory.CreateDirectory(dir);
			// The names have no extension. "sample" and "sample#a#b" exist as files, so the engine
			// keeps them as whole paths and loads them as pages inside the dialog.
			string[] inside = { "page.html", "other", "sample", "sample#a#b" };
			foreach (string name in inside)
				File.WriteAllText(Path.Combine(dir, name), "<html><head><title>" + name + "</title></head><body>text</body></html>");
			Ui.Run(() =>
			{
				using (HtmlDialog dialog = new HtmlDialog(Path.Combine(dir, "page.html")))
				{
					WebBrowser web = App.Get<WebBrowser>(dialog, "webBrowser");
					foreach (string name in inside)
					{
						// The first page is already loading from the dialog's constructor.
						if (name != inside[0]) web.Navigate(Path.Combine(dir, name));
						PumpUntil(() => dialog.Text == name);
						Assert.Equal(name, dialog.Text);
						Assert.Equal(DialogResult.None, dialog.DialogResult);
					}
					// No such file exists. With one '#', the dialog is expected to end with
					// OpenSampleProject and the part after '#'.
					web.Navigate(Path.Combine(dir, "sample#demo.arw"));
					PumpUntil(() => dialog.DialogResult != DialogResult.None);
					Assert.Equal(DialogResult.OK, dialog.DialogResult);
					Assert.Equal(HtmlResultType.OpenSampleProject, dialog.Result.Result);
					Assert.Equal("demo.arw", dialog.Result.Data);
					// The title is unchanged, so the sample request replaced no page.
					Assert.Equal("sample#a#b", dialog.Text);
				}
			});
			Directory.Delete(dir, true);
		}
	}
}
