/*
 * Drives the running main window and its managers through the App and Ui helpers, touching
 * controls on the UI thread. Scene and history changes go through the SceneManager and
 * UndoRedoManager singletons. Rename registers a layer-rename action, which is how the tests make
 * a project dirty so that New, Open and Exit ask before discarding. Message boxes and dialogs are
 * answered by Ui answers queued before the click that shows them. The later tests build managers
 * on their own: notifications, the recent list, settings, trial protection and export parameters.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ArtStudio;
using ArtStudio.Common;
using ArtStudio.Controls.RecentFiles;
using ArtStudio.Dialogs;
using ArtStudio.Managers;
using ArtStudio.Notifications;
using ArtStudio.UndoRedo;
using ArtStudio.Windows.Forms;
using SceneManagerLib;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		static SceneManager Scenes { get { return Singleton<SceneManager>.Instance; } }
		static UndoRedoManager History { get { return Singleton<UndoRedoManager>.Instance; } }

		static string TempFile(string name)
		{
			// The prefix shows up in the caption, which names the open file.
			return Path.Combine(Path.GetTempPath(), "artstudio-tests-" + name);
		}

		static void Rename(string name, int layer = 0)
		{
			// Going through the history marks the project dirty and allows undo; the old name is
			// read from the layer first.
			History.RegisterAction(new Action_LayerNameChanged(layer, Scene.Instance.GetLayer(layer).Name, name));
		}

		[Fact]
		public void Start_ShowsPanelsAndOpensTheFileGivenOnTheCommandLine()
		{
			MainForm form = App.Form;
			ToolStripMenuItem tools = null;
			Ui.Run(() =>
			{
				// No answer is left over from an earlier test, and the tools window is visible at
				// start.
				Assert.Equal(0, Ui.PendingAnswers);
				Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is ArtStudio.HUD.ToolsWindow && f.Visible);
				ToolStripMenuItem windows = App.Get<ToolStripMenuItem>("panelsWindowsToolStripMenuItem");
				// Panel items are the ones tagged with their form; four are checked, and each
				// click toggles its form's visibility.
				List<ToolStripMenuItem> panels = windows.DropDownItems.OfType<ToolStripMenuItem>().Where(i => i.Tag is Form).ToList();
				Assert.Equal(4, panels.Count(i => i.Checked));
				tools = panels.First(i => i.Tag is ArtStudio.HUD.ToolsWindow);
				tools.PerformClick();
				Assert.False(((Form)tools.Tag).Visible);
				tools.PerformClick();
				Assert.True(((Form)tools.Tag).Visible);
			});
			App.OpenSample();
			Ui.Run(() =>
			{
				Assert.Equal("ArtStudio : sample.arw", form.Text);
				Assert.Equal(2, Scene.Instance.LayersCount);
			});
		}

		[Fact]
		public void LoadWorkingImage_ShowsItAndHidesTheButton()
		{
			string image = TempFile("image.png");
			using (Bitmap bmp = new Bitmap(64, 48)) bmp.Save(image);
			App.OpenSample();
			Ui.Run(() =>
			{
				// With no scene the open-image button shows, and loading an image hides it.
				Scenes.FreeScene();
				Assert.True(App.Get<Button>("bnImageOpenHelper").Visible);
				Scenes.LoadSceneImageFromFile(image);
				Assert.False(App.Get<Button>("bnImageOpenHelper").Visible);
				Assert.True(Scene.Instance.ImageExists);
				Assert.Equal(64, Scene.Instance.RealImageInfo.cx);
			});
		}

		[Fact]
		public void New_AsksWhileTheSceneHasLayers()
		{
			App.OpenSample();
			// No keeps the layers; Yes clears them and names the project noname.arw.
			Ui.AnswerMessage(DialogResult.No);
			App.Click("newToolStripMenuItem");
			Ui.Run(() => Assert.Equal(2, Scene.Instance.LayersCount));
			Ui.AnswerMessage(DialogResult.Yes);
			App.Click("bnNew");
			Ui.Run(() =>
			{
				Assert.Equal(0, Scene.Instance.LayersCount);
				Assert.Equal("ArtStudio : noname.arw", App.Form.Text);
			});
			// With no layers New asks nothing, so no answer is used.
			App.Click("newToolStripMenuItem");
			Assert.Equal(0, Ui.PendingAnswers);
		}

		[Fact]
		public void SaveAndOpen_KeepTheCaptionTheDirtyMarkAndTheRecentList()
		{
			string copy = TempFile("copy.arw");
			File.Delete(copy);
			App.OpenSample();
			Ui.Run(() =>
			{
				// Saving as renames the caption, and any change then appends "*".
				Scenes.SaveSceneToFile(copy);
				Assert.Equal("ArtStudio : artstudio-tests-copy.arw", App.Form.Text);
				Rename("Renamed");
				Assert.EndsWith("*", App.Form.Text);
			});
			// Save writes to the copy and drops the mark.
			App.Click("saveToolStripMenuItem");
			Ui.Run(() =>
			{
				Assert.Equal("ArtStudio : artstudio-tests-copy.arw", App.Form.Text);
				Rename("Again", 1);
			});
			// Opening another project asks first: Cancel keeps the modified one.
			Ui.AnswerMessage(DialogResult.Cancel);
			// Cancel on the save question keeps the modified project, so layer 1 is still "Again".
			Ui.Run(() => Scenes.LoadSceneFromFile(App.SamplePath));
			Ui.Run(() => Assert.Equal("Again", Scene.Instance.GetLayer(1).Name));
			// No discards the change, and the drop then opens the sample.
			Ui.AnswerMessage(DialogResult.No);
			Ui.Run(() =>
			{
				// A dropped project opens like one chosen in the open dialog.
				DataObject data = new DataObject(DataFormats.FileDrop, new[] { App.SamplePath });
				Panel box = App.Get<Panel>(App.Get<WorkAreaPanel>("WorkArea"), "plBox");
				// OnDragDrop is private, so it is invoked through reflection with the drop box as
				// sender and a file-drop DataObject.
				typeof(WorkAreaPanel).GetMethod("OnDragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(object), typeof(DragEventArgs) }, null)
					.Invoke(App.Get<WorkAreaPanel>("WorkArea"), new object[] { box, new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.All) });
			});
			Ui.Run(() =>
			{
				Assert.Equal("ArtStudio : sample.arw", App.Form.Text);
				// The copy holds the saved "Renamed" but not the later, unsaved "Again".
				Assert.Contains("Renamed", File.ReadAllText(copy));
				Scenes.LoadSceneFromFile(copy);
				Assert.Equal("Renamed", Scene.Instance.GetLayer(0).Name);
				// The recent list has the copy first, then the sample, whose entry opens it.
				ToolStripItemCollection file = App.Get<ToolStripMenuItem>("fileToolStripMenuItem").DropDownItems;
				// Recent entries begin after the top separator; first + 1 is the second entry, the
				// sample.
				int first = file.IndexOf(App.Get<ToolStripItem>("toolSeparatorRecentTop")) + 1;
				Assert.Equal(new[] { copy, App.SamplePath }, App.Get<RecentProjectsManager>("m_Recents").RecentFiles.Take(2));
				file[first + 1].PerformClick();
				Assert.Equal("ArtStudio : sample.arw", App.Form.Text);
			});
		}

		[Fact]
		public void Open_WarnsAboutEffectsThatAreNotInstalled()
		{
			string missing = TempFile("missing.arw");
			// The project names an effect that is not installed.
			File.WriteAllText(missing, File.ReadAllText(App.SamplePath).Replace("effect\tbrightness", "effect\tnosuch"));
			List<string> texts = new List<string>();
			App.OpenSample();
			// A warning offers OK alone.
			Ui.Answer(f => { if (f.GetType().Assembly != typeof(Form).Assembly) return false; texts.Add(App.Get<MessageBoxButtons>(f, "msgbox_buttons") + ": " + App.Get<string>(f, "msgbox_text")); f.DialogResult = DialogResult.OK; return true; });
			Ui.Run(() => Scenes.LoadSceneFromFile(missing));
			Ui.Run(() =>
			{
				// The warning offers OK alone and names the missing effect, and the project still
				// opens.
				Assert.Contains(texts, t => t.StartsWith("OK: ") && t.Contains("nosuch"));
				Assert.Equal("ArtStudio : artstudio-tests-missing.arw", App.Form.Text);
			});
		}

		[Fact]
		public void Zoom_ScalesTheImageAndTheScrollBarsFollow()
		{
			App.OpenSample();
			WorkAreaPanel area = App.Get<WorkAreaPanel>("WorkArea");
			// The largest zoom is 125 %, at which the surface is 400 wide.
			App.Click("bnZoomMax");
			Ui.Run(() =>
			{
				Assert.Equal("125%", App.Get<ToolStripComboBox>("cbZoom").Text);
				sRectangleF r = Scene.Instance.SurfaceWorkArea;
				Assert.Equal(400f, r.Right - r.Left, 1);
			});
			// Four zoom steps reach 300 %, where the horizontal bar has room to scroll.
			App.Click("zoomToolStripMenuItem");
			App.Click("zoomToolStripMenuItem");
			App.Click("zoomToolStripMenuItem");
			App.Click("zoomToolStripMenuItem");
			Ui.Run(() =>
			{
				Assert.Equal("300%", App.Get<ToolStripComboBox>("cbZoom").Text);
				Assert.True(area.ScrollH.Enabled && area.ScrollH.Maximum - area.ScrollH.LargeChange > 0);
				area.ScrollH.Value = area.ScrollH.Maximum - area.ScrollH.LargeChange; // at the right end
			});
			App.Click("zoomOutToolStripMenuItem");
			// The image fits its width: the bar goes back to the start.
			Ui.Run(() => Assert.Equal("200%|0", App.Get<ToolStripComboBox>("cbZoom").Text + "|" + area.ScrollH.Value));
			// Zoom all returns to 100 %.
			App.Click("bnZoomAll");
			Ui.Run(() => Assert.Equal("100%", App.Get<ToolStripComboBox>("cbZoom").Text));
		}

		[Fact]
		public void Exit_AsksAndCancelKeepsTheProgramWithItsPanelPlaces()
		{
			App.OpenSample();
			// Answering No to the first question keeps the program open.
			Ui.AnswerMessage(DialogResult.No);
			App.Click("exitToolStripMenuItem");
			Ui.Run(() =>
			{
				Assert.True(App.Form.Visible);
				Rename("Changed");
			});
			List<string> texts = new List<string>();
			// After a change, Cancel on the save question keeps it open too, and the message asks
			// to save.
			Ui.AnswerMessage(DialogResult.Cancel, texts);
			App.Click("exitToolStripMenuItem");
			Ui.Run(() =>
			{
				Assert.True(App.Form.Visible);
				Assert.Contains(texts, t => t.Contains(ArtStudio.Properties.Resources.SaveOnExitMessage));
				Form tools = Application.OpenForms.OfType<ArtStudio.HUD.ToolsWindow>().Single();
				// After the cancelled exit, the settings hold the tools window's bounds.
				Assert.Equal(tools.DesktopBounds, SettingsHolder.Instance.ToolsToolRect);
			});
		}

		[Fact]
		public void Help_RegistrationAndAboutShowTheirDialogs()
		{
			App.Form.ToString();
			List<string> texts = new List<string>();
			Ui.Answer(f =>
			{
				if (!(f is RegistrationDialog)) return false;
				// A key that is refused: the click is posted, its message is answered OK and
				// recorded, and the next registration dialog is cancelled.
				App.Get<TextBox>(f, "tbxKey").Text = "AAAA-BBBB-CCCC";
				// Posted, so that the message box it shows is answered after this answer returns.
				f.BeginInvoke(new Action(() => App.Get<Button>(f, "btnOk").PerformClick()));
				return true;
			});
			Ui.AnswerMessage(DialogResult.OK, texts);
			Ui.Answer<RegistrationDialog>(DialogResult.Cancel);
			App.Click("tsbRegistration");
			// One message, and registration is still offered.
			Assert.Single(texts);
			Assert.True(Ui.Run(() => App.Get<ToolStripMenuItem>("tsbRegistration").Available));
			string about = null;
			Ui.Answer(f =>
			{
				if (!(f is AboutDialog)) return false;
				about = string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text));
				f.DialogResult = DialogResult.OK;
				return true;
			});
			App.Click("aboutToolStripMenuItem");
			Assert.Contains("1.0.0", about);
			// Online help is clicked with no answer queued.
			App.Click("onlineHelpToolStripMenuItem");
		}

		[Fact]
		public void UnhandledException_ShowsTheErrorDialog_IgnoreGoesOnAndAbortCloses()
		{
			MainForm form = App.Form;
			// Ignore keeps the main form, and Abort makes HandleException return true.
			Ui.Answer<ErrorDialog>(DialogResult.Ignore);
			Ui.Run(() => form.UnhandledException(this, new ThreadExceptionEventArgs(new InvalidOperationException("test"))));
			Ui.Run(() => Assert.True(form.Visible));
			Ui.Answer<ErrorDialog>(DialogResult.Abort);
			Assert.True(Ui.Run(() => MainForm.HandleException(new InvalidOperationException("test"), true)));
		}

		[Fact]
		public void LoadSceneFromFile_SkipsTheOpenProject()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				Rename("Kept");
				// The path differs only in case, so it names the open project, which is not
				// reloaded: the unsaved rename stays and no question is asked.
				Scenes.LoadSceneFromFile(App.SamplePath.ToUpper());
				Assert.Equal("Kept", Scene.Instance.GetLayer(0).Name);
			});
			Assert.Equal(0, Ui.PendingAnswers);
		}

		[Fact]
		public void DirtyFlag_FollowsTheSavedState()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				// Dirty means the current history position differs from the saved one: undo moves
				// away from it, redo back.
				Assert.False(History.IsDirty);
				Rename("One");
				Assert.True(History.IsDirty);
				History.SetCurrentStateAsSaved();
				Assert.False(History.IsDirty);
				History.Undo();
				Assert.True(History.IsDirty);
				History.Redo();
				Assert.False(History.IsDirty);
				Rename("Two"); // merged into the saved entry
				Assert.True(History.IsDirty);
				History.SetCurrentStateAsSaved();
				// Undoing and then adding a new action replaces the saved entry, so the project is
				// dirty.
				History.Undo();
				Rename("Three", 1); // in place of the saved entry
				Assert.True(History.IsDirty);
			});
		}

		[Fact]
		public void Notifications_ReachEveryHandler_WhileOneUnsubscribesItself()
		{
			NotificationManager notifications = new NotificationManager();
			List<string> called = new List<string>();
			NotificationHandler<ToolSelectedNotification> once = null;
			// once removes itself while Fire runs; always still runs that time, and the second
			// Fire reaches only always.
			once = (s, n) => { called.Add("once"); notifications.Unsubscribe(once); };
			notifications.Subscribe(once);
			notifications.Subscribe<ToolSelectedNotification>((s, n) => called.Add("always"));
			notifications.Fire(this, new ToolSelectedNotification(AreaTool.Paint));
			notifications.Fire(this, new ToolSelectedNotification(AreaTool.Paint));
			Assert.Equal(new[] { "once", "always", "always" }, called);
		}

		[Fact]
		public void RecentList_PutsTheNewestFirstAndKeepsAtMostItsCap()
		{
			ToolStripMenuItem menu = new ToolStripMenuItem();
			ToolStripSeparator top = new ToolStripSeparator(), bottom = new ToolStripSeparator();
			menu.DropDownItems.AddRange(new ToolStripItem[] { top, bottom });
			// Cap of 3: AddRange keeps a before b and c goes first; adding b again moves it to the
			// front without a duplicate, giving b, c, a, and d then pushes out a.
			RecentProjectsManager recents = new RecentProjectsManager(top, bottom, 3);
			recents.AddRange(new[] { "a", "b" });
			recents.Add("c", true);
			recents.Add("b", true);
			Assert.Equal(new[] { "b", "c", "a" }, recents.RecentFiles);
			recents.Add("d", true);
			Assert.Equal(new[] { "d", "b", "c" }, recents.RecentFiles);
			Assert.Equal(6, menu.DropDownItems.Count);
		}

		[Fact]
		public void Settings_AreSavedToSettingsXmlAndLoadedBack()
		{
			System.Reflection.BindingFlags any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
			Func<SettingsHolder> load = () =>
			{
				// The constructor is not public, so CreateInstance is told to use a non-public
				// one; a fresh instance loads what Save wrote.
				SettingsHolder s = (SettingsHolder)Activator.CreateInstance(typeof(SettingsHolder), true);
				typeof(SettingsHolder).GetMethod("Load", any).Invoke(s, new object[] { "ArtStudioTests", "Settings" });
				return s;
			};
			SettingsHolder saved = load();
			saved.RecentProjects = new[] { "/x/one.arw", "/x/two.arw" };
			saved.ToolsToolRect = new Rectangle(10, 20, 30, 40);
			typeof(SettingsHolder).GetMethod("Save", any).Invoke(saved, null);
			SettingsHolder loaded = load();
			Assert.Equal(saved.RecentProjects, loaded.RecentProjects);
			Assert.Equal(new Rectangle(10, 20, 30, 40), loaded.ToolsToolRect);
		}

		[Fact]
		public void Protection_RefusesKeysAndCountsTheTrialDays()
		{
			Protection protection = Singleton<Protection>.Instance;
			// A refused key returns nothing and leaves no license.
			Assert.Empty(protection.Initialize("AAAA-BBBB-CCCC"));
			Assert.False(protection.CheckLicense());
			Microsoft.Win32.RegistryKey key = protection.GetLicenseRegistryKey();
			object kept = key.GetValue("RegBinary");
			try
			{
				// The trial start is stored as Base64 of UTF-16 text: the day's ticks, a colon and
				// a number. Three days after that day 4 trial days remain, and nine days after it
				// none.
				string started = string.Format("{0}:{1}", DateTime.Today.AddDays(-3).Ticks, 7);
				key.SetValue("RegBinary", Convert.ToBase64String(Encoding.Unicode.GetBytes(started)));
				Assert.Equal(4, protection.GetTrialDays());
				started = string.Format("{0}:{1}", DateTime.Today.AddDays(-9).Ticks, 7);
				key.SetValue("RegBinary", Convert.ToBase64String(Encoding.Unicode.GetBytes(started)));
				Assert.Equal(0, protection.GetTrialDays());
			}
			finally
			{
				// The original value is put back even if an assertion fails.
				key.SetValue("RegBinary", kept);
			}
		}

		[Fact]
		public void ExportParameters_ConvertTheirValues()
		{
			ExportParameters parameters = new ExportParameters(ExportTarget.Gif);
			parameters.SetParameter("fps", 25);
			parameters.SetParameter("loop", true);
			// A stored int reads as int or double; a missing key throws KeyNotFoundException, and
			// a bool read as int throws FormatException.
			Assert.Equal(25, parameters.GetValue<int>("fps"));
			Assert.Equal(25.0, parameters.GetValue<double>("fps"));
			Assert.True(parameters.GetValue<bool>("loop"));
			Assert.False(parameters.ContainsValue("path"));
			Assert.Throws<KeyNotFoundException>(() => parameters.GetValue<string>("path"));
			Assert.Throws<FormatException>(() => parameters.GetValue<int>("loop"));
		}
	}
}
