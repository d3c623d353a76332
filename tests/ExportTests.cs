/*
 * Drives every export target end to end against the sample project. A test queues a Ui answer that
 * fills the export dialog's controls and private path. It then either clicks the menu item (Menu)
 * or passes the dialog's Parameters straight to SceneManager.ExportScene (Direct), and parses the
 * written file by hand: SWF tags, AVI chunks, GIF frames, or line-based text holding base64
 * images. Watermarking is judged by brightness against a clean render of the scene. Each instance
 * points TEMP at its own fresh folder and reopens the sample, and Dispose undoes both, so work
 * folders and outputs never outlive the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.Dialogs;
using ArtStudio.Dialogs.Export;
using ArtStudio.Managers;
using ArtStudio.Properties;
using ArtStudio.Windows.Forms;
using SceneManagerLib;
using Xunit;

namespace Tests
{
	/// <summary>
	/// File → Export on the sample project in trial mode: each dialog is answered as its OK answers
	/// it (its controls set, Path the file a save dialog would give), then the files are read back.
	/// </summary>
	public class ExportTests : IDisposable
	{
		/// <summary>
		/// Field initializers run before the constructor body, so this folder is created under the
		/// temp path as it was before TEMP is redirected to it; the GUID keeps repeated runs apart.
		/// </summary>
		readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "artstudio-export-" + Guid.NewGuid().ToString("N"))).FullName;
		readonly string temp = Environment.GetEnvironmentVariable("TEMP");

		public ExportTests()
		{
			// The exports' work folder is made under TEMP: here a folder of the test's own.
			Environment.SetEnvironmentVariable("TEMP", dir);
			// Every test starts from the unmodified sample, which also discards whatever a
			// previous test left in the scene.
			App.OpenSample();
		}

		public void Dispose()
		{
			// TEMP is restored before the folder goes, and the recursive delete removes every
			// exported file and any work folder left behind.
			Environment.SetEnvironmentVariable("TEMP", temp);
			Directory.Delete(dir, true);
		}

		string Out(string name) { return Path.Combine(dir, name); }

		/// <summary>Sets the dialog's controls (by name) and its Path as OK does after the save dialog.</summary>
		static T Fill<T>(Form dialog, string path, object[] values) where T : BaseExportDialog
		{
			// The field is private to BaseExportDialog, so it is looked up on that type rather
			// than on T; a null path stores null.
			typeof(BaseExportDialog).GetField("m_Path", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dialog, path);
			// values holds name/value pairs, so an odd count throws when values[i + 1] is read.
			for (int i = 0; i < values.Length; i += 2)
			{
				// Searches nested containers too; a name that matches nothing throws at [0].
				Control c = dialog.Controls.Find((string)values[i], true)[0];
				// The control's type picks the conversion; any other control is cast to
				// NumericUpDown, and Convert.ToDecimal lets plain ints be passed, though a value
				// outside its Minimum..Maximum throws.
				if (c is CheckBox) ((CheckBox)c).Checked = (bool)values[i + 1];
				else if (c is TextBox) c.Text = (string)values[i + 1];
				else ((NumericUpDown)c).Value = Convert.ToDecimal(values[i + 1]);
			}
			return (T)dialog;
		}

		static T Dialog<T>() { return (T)Singleton<TypesCache>.Instance.GetTypeInstance(typeof(T)); }

		static void Answer<T>(string path, object[] values) where T : BaseExportDialog
		{
			// Returning false leaves other forms to other answers; setting DialogResult closes the
			// modal dialog as OK would.
			Ui.Answer(f => { if (!(f is T)) return false; Fill<T>(f, path, values); f.DialogResult = DialogResult.OK; return true; });
		}

		/// <summary>Clicks the File → Export item (MainForm.OnExportScene) and answers its dialog.</summary>
		static void Menu<T>(string item, string path, params object[] values) where T : BaseExportDialog
		{
			// The answer must be queued first, because the click shows the dialog modally and
			// returns only once it is answered.
			Answer<T>(path, values);
			App.Click(item);
		}

		/// <summary>Hands the dialog's Parameters to SceneManager.ExportScene.</summary>
		static void Direct<T>(string path, params object[] values) where T : BaseExportDialog
		{
			// No menu and no save dialog are involved: the cached dialog is filled on the UI
			// thread and its Parameters go to the exporter directly.
			Ui.Run(() => Singleton<SceneManager>.Instance.ExportScene(Fill<T>(Dialog<T>() as Form, path, values).Parameters));
		}

		/// <summary>Mean of a channel over the middle half of an image.</summary>
		static double Mean(Image image, Func<Color, int> channel)
		{
			// Copying into a Bitmap makes GetPixel available for any Image, including the frame a
			// GIF has selected.
			using (Bitmap b = new Bitmap(image))
			{
				double sum = 0;
				// The middle half runs from a quarter to three quarters of each side, end
				// excluded: for 120 rows, y = 30 to 89.
				for (int y = b.Height / 4; y < b.Height * 3 / 4; y++)
					for (int x = b.Width / 4; x < b.Width * 3 / 4; x++)
						sum += channel(b.GetPixel(x, y));
				// Divides by the same row and column counts the loops visit: at 160 × 120 that is
				// 80 × 60 = 4800 pixels.
				return sum / (b.Height * 3 / 4 - b.Height / 4) / (b.Width * 3 / 4 - b.Width / 4);
			}
		}

		static double Light(Image image) { return Mean(image, c => (c.R + c.G + c.B) / 3); }

		/// <summary>The watermark's white text makes a frame lighter than the scene drawn without it.</summary>
		static void AssertWatermarked(Image frame)
		{
			using (Bitmap clean = new Bitmap(frame.Width, frame.Height))
			{
				Ui.Run(() =>
				{
					using (Graphics g = Graphics.FromImage(clean))
					{
						IntPtr dc = g.GetHdc();
						Scene.Instance.ScreenShot(1, (ulong)dc.ToInt64(), clean.Width, clean.Height);
						// The device context is released before the Graphics is disposed, since
						// the Graphics cannot be used while it holds one.
						g.ReleaseHdc(dc);
					}
				});
				// The exported frame must be at least 4 brightness levels lighter than the clean
				// render of the same size.
				Assert.InRange(Light(frame) - Light(clean), 4, 255);
			}
		}

		static Bitmap SceneImage(string file)
		{
			// The first line starting with "image" and a tab holds the base64 image; First throws
			// if there is none.
			string line = File.ReadAllText(file).Split('\n').First(l => l.StartsWith("image\t"));
			// Substring(6) skips the five letters and the tab, and Trim drops a trailing carriage
			// return.
			return new Bitmap(new MemoryStream(Convert.FromBase64String(line.Substring(6).Trim())));
		}

		static int[] Pixels(Bitmap b)
		{
			// Locking as 32bpp ARGB converts any source format, so two bitmaps compare value by
			// value; each row is then exactly Width × 4 bytes, which lets one copy take the whole
			// image.
			BitmapData d = b.LockBits(new Rectangle(Point.Empty, b.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			int[] px = new int[b.Width * b.Height];
			Marshal.Copy(d.Scan0, px, 0, px.Length);
			b.UnlockBits(d);
			return px;
		}

		[Fact]
		public void Executable_WritesTemplateSceneAndProperties_WithoutTemplateShowsAWTPLNotFound()
		{
			string template = Path.Combine(Application.StartupPath, "awtpl.dat"), saved = Out("saved.arw");
			Menu<ExeDialog>("bnToExe", Out("app.exe"), "chkWindowed", true, "chkShowLogo", false);
			string text = File.ReadAllText(Out("app.exe"));
			// The executable is the template with the project text appended, so the file's text
			// begins with the template's.
			Assert.StartsWith(File.ReadAllText(template), text);
			// Each property must stand on its own line; windowed and no-logo come from the answer,
			// the rest are the dialog's defaults.
			foreach (string property in new[] { "ResolutionX=1024", "ResolutionY=768", "Windowed=1", "ScreenSaver=0", "ShowLogo=0", "Name=ArtStudio Application" })
				Assert.Contains("\n" + property + "\n", text);
			// The scene in the file has the watermark; the working image is the sample's again.
			Ui.Run(() => Scene.Instance.SaveScene(saved));
			// Three images: the one embedded in the executable, the working scene saved after
			// exporting, and the sample's own.
			using (Bitmap exported = SceneImage(Out("app.exe")), now = SceneImage(saved), sample = SceneImage(App.SamplePath))
			{
				Assert.InRange(Light(exported) - Light(sample), 4, 255);
				// The watermark goes into the export only: the working scene's pixels are still
				// exactly the sample's.
				Assert.Equal(Pixels(sample), Pixels(now));
			}
			List<string> texts = new List<string>();
			// The template's bytes are kept and written back in finally, so later tests find it
			// even if this part throws.
			byte[] kept = File.ReadAllBytes(template);
			File.Delete(template);
			try
			{
				// With no values the dialog is confirmed as it stands; the message that follows is
				// answered with OK and its text collected.
				Answer<ExeDialog>(Out("none.exe"), new object[0]);
				Ui.AnswerMessage(DialogResult.OK, texts);
				App.Click("bnToExe");
			}
			finally
			{
				File.WriteAllBytes(template, kept);
			}
			// Exactly one message, the missing-template one, and no executable is written.
			Assert.Equal(new[] { Resources.AWTPLNotFound }, texts);
			Assert.False(File.Exists(Out("none.exe")));
		}

		[Fact]
		public void ScreenSaver_WritesTheScrWithTheChosenLogoAndSound_AndDeletesTheLogoFile()
		{
			string sound = Out("sound.wav");
			// A few arbitrary bytes serve as the sound file, to be found again unchanged inside
			// the export.
			File.WriteAllBytes(sound, new byte[] { 82, 73, 70, 70, 0, 1, 2 });
			ExportParameters parameters = Ui.Run(() =>
			{
				ScrDialog dialog = Dialog<ScrDialog>();
				// As "Load logo" does: the chosen image scaled to 64x64.
				using (Bitmap logo = new Bitmap(100, 80))
				{
					using (Graphics g = Graphics.FromImage(logo)) g.Clear(Color.Red);
					((PictureBox)dialog.Controls.Find("pictureLogo", true)[0]).Image = new Bitmap(logo, new Size(64, 64));
				}
				return Fill<ScrDialog>(dialog, Out("saver.scr"), new object[] { "tbxAudio", sound }).Parameters;
			});
			// Building Parameters wrote the logo to a file whose path is held under "logo"; the
			// export is expected to delete it.
			string logoFile = parameters["logo"];
			Ui.Run(() => Singleton<SceneManager>.Instance.ExportScene(parameters));
			string[] lines = File.ReadAllText(Out("saver.scr")).Split('\n');
			Assert.Contains("ScreenSaver=1", lines);
			Assert.Contains("OutFile=" + Out("saver.scr"), lines);
			Assert.False(File.Exists(logoFile));
			// Decodes the base64 after the tab on the single line that starts with the name and a
			// tab; Single throws on none or several.
			Func<string, byte[]> embedded = name => Convert.FromBase64String(lines.Single(l => l.StartsWith(name + "\t")).Substring(name.Length + 1));
			using (Bitmap logo = new Bitmap(new MemoryStream(embedded("logo"))))
			{
				Assert.Equal(new Size(64, 64), logo.Size);
				// The centre pixel is still pure red, so the logo is embedded as given.
				Assert.Equal(Color.Red.ToArgb(), logo.GetPixel(32, 32).ToArgb());
			}
			Assert.Equal(File.ReadAllBytes(sound), embedded("sound"));
		}

		[Fact]
		public void Flash_WritesDurationTimesFpsJpegFramesAtTheChosenSize()
		{
			Menu<SwfDialog>("bnToSwf", Out("movie.swf"), "numWidth", 160, "numHeight", 120, "numFps", 5, "numDuration", 2, "chkLoop", true);
			byte[] s = File.ReadAllBytes(Out("movie.swf"));
			// An uncompressed SWF: three signature bytes, a version byte and a 4-byte length, so
			// the frame rectangle starts at byte 8, where its top 5 bits give n, the width of each
			// field.
			Assert.Equal("FWS", Encoding.ASCII.GetString(s, 0, 3));
			// The frame rectangle (in twips): 5 bits of field size, then xmin, xmax, ymin, ymax.
			int n = s[8] >> 3;
			// Field k (0 xmin, 1 xmax, 2 ymin, 3 ymax) is n bits read most significant first from
			// bit 5 + k × n; bit i lies in byte 8 + i / 8 at position 7 − i % 8. With n = 14, xmax
			// spans bits 19 to 32, bytes 10 to 12.
			Func<int, int> field = k =>
			{
				int v = 0;
				for (int i = 5 + k * n; i < 5 + (k + 1) * n; i++) v = (v << 1) | ((s[8 + i / 8] >> (7 - i % 8)) & 1);
				return v;
			};
			// A pixel is 20 twips: 160 × 20 = 3200 and 120 × 20 = 2400.
			Assert.Equal(new[] { 160 * 20, 120 * 20 }, new[] { field(1), field(3) });
			// The rectangle ends after 5 + 4n bits, rounded up to whole bytes; next come the frame
			// rate, 8.8 fixed point with its whole part second, then the frame count, which the
			// loop's p += 4 skips.
			int p = 8 + (5 + 4 * n + 7) / 8, frames = 0;
			Assert.Equal(5, s[p + 1]);
			Image first = null;
			for (p += 4; p < s.Length; )
			{
				// A tag header is 16 bits little-endian: the upper 10 bits are the type, the lower
				// 6 the length.
				int code = BitConverter.ToUInt16(s, p) >> 6, length = BitConverter.ToUInt16(s, p) & 0x3F;
				p += 2;
				// A length of 0x3F marks the long form, with the real length in the next 32 bits.
				if (length == 0x3F) { length = BitConverter.ToInt32(s, p); p += 4; }
				// Type 1 marks a shown frame; type 21 holds a JPEG whose first two bytes are the
				// character id, skipped when the image is read.
				if (code == 1) frames++;
				if (code == 21 && first == null) first = Image.FromStream(new MemoryStream(s, p + 2, length - 2));
				p += length;
			}
			Assert.Equal(10, frames);
			Assert.Equal(new Size(160, 120), first.Size);
			AssertWatermarked(first);
			// The work folder was made under TEMP, which is this test's folder, and the export
			// removes it.
			Assert.False(Directory.Exists(Out("ArtStudio rendering temp")));
		}

		[Fact]
		public void Gif_WritesDurationTimesFpsFrames_ShowingFrameNOfMWhileTheWorkAreaWaits()
		{
			Timer render = App.Get<Timer>(App.Get<WorkAreaPanel>("WorkArea"), "timerRender");
			string status = null;
			bool rendering = true;
			Answer<GifDialog>(Out("anim.gif"), new object[] { "numWidth", 160, "numHeight", 120, "numFps", 25, "numDuration", 2, "chkLoop", true });
			// A second answer waits for the progress dialog to report rendering, then records its
			// status and whether the work area's render timer was running at that moment.
			Ui.Answer(f =>
			{
				if (!(f is ProcessDialog) || !f.Controls["lblStatus"].Text.StartsWith("Rendering")) return false;
				status = f.Controls["lblStatus"].Text;
				rendering = render.Enabled;
				return true;
			});
			App.Click("bnToGif");
			Assert.Matches("^Rendering frame [0-9]+ of 50$", status);
			Assert.False(rendering);
			Assert.True(Ui.Run(() => render.Enabled));
			using (Image gif = Image.FromFile(Out("anim.gif")))
			{
				Assert.Equal(50, gif.GetFrameCount(FrameDimension.Time));
				Assert.Equal(new Size(160, 120), gif.Size);
				AssertWatermarked(gif);
			}
			Assert.False(Directory.Exists(Out("ArtStudio rendering temp")));
		}

		[Fact]
		public void Avi_WritesAnUncompressedVideoOfDurationTimesFpsFrames()
		{
			Menu<AviDialog>("tsbExportToVideo", Out("video.avi"), "numWidth", 96, "numHeight", 64, "numFps", 6, "numDuration", 2, "chkLoop", false);
			byte[] a = File.ReadAllBytes(Out("video.avi"));
			// ASCII maps each byte to one char, so string indexes are byte offsets.
			string tags = Encoding.ASCII.GetString(a);
			// +8 skips a chunk's id and size to its data; "00db" is stream 0's uncompressed frame,
			// and the first one is found.
			int header = tags.IndexOf("avih") + 8, stream = tags.IndexOf("strh") + 8, frame = tags.IndexOf("00db") + 8;
			Assert.Equal("AVI ", tags.Substring(8, 4));
			// Main header fields at 16, 32 and 36: total frames (2 s × 6 fps = 12), width and
			// height.
			Assert.Equal(new[] { 12, 96, 64 }, new[] { 16, 32, 36 }.Select(o => BitConverter.ToInt32(a, header + o)));
			// The stream header's rate at 24 divided by its scale at 20 is the frame rate.
			Assert.Equal(6, BitConverter.ToInt32(a, stream + 24) / BitConverter.ToInt32(a, stream + 20));
			// The index chunk's size: 16 bytes per entry, one per frame, 12 × 16 = 192.
			Assert.Equal(12 * 16, BitConverter.ToInt32(a, tags.LastIndexOf("idx1") + 4));
			// The first frame: a bottom-up 24-bit DIB.
			using (Bitmap first = new Bitmap(96, 64, PixelFormat.Format24bppRgb))
			{
				BitmapData d = first.LockBits(new Rectangle(0, 0, 96, 64), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
				// Stored rows run bottom-up, so image row y comes from stored row 63 − y; a stored
				// row is 96 × 3 = 288 bytes, a multiple of 4 with no padding, while the bitmap's
				// stride may differ, hence row by row.
				for (int y = 0; y < 64; y++) Marshal.Copy(a, frame + (63 - y) * 96 * 3, d.Scan0 + y * d.Stride, 96 * 3);
				first.UnlockBits(d);
				AssertWatermarked(first);
			}
		}

		[Fact]
		public void ExportDialogs_ExportTheNumberShownWhenOkIsPressed()
		{
			Ui.Answer(f =>
			{
				if (!(f is AviDialog)) return false;
				// No path is set here; 16 × 16 at 1 fps makes the frame count equal the duration.
				NumericUpDown duration = (NumericUpDown)Fill<AviDialog>(f, null, new object[] { "numWidth", 16, "numHeight", 16, "numFps", 1 }).Controls.Find("numDuration", true)[0];
				TextBox typed = duration.Controls.OfType<TextBox>().Single();
				// Parsing the typed text clamps it to the box's maximum, 3600.
				typed.Text = "99999";
				Assert.Equal(3600, duration.Value);
				// mono's box takes no edit right after it parsed one: it shows 2 and keeps 3600.
				typed.Text = "2";
				// The click is posted, so it runs after this answer returns.
				f.BeginInvoke(new Action(() => App.Get<Button>(f, "btnOk").PerformClick()));
				return true;
			});
			Ui.AnswerMessage(DialogResult.Cancel); // the save dialog
			// Confirms the dialog with the output path, changing no control, so the exported
			// duration is the one OK took.
			Answer<AviDialog>(Out("typed.avi"), new object[0]);
			App.Click("tsbExportToVideo");
			byte[] a = File.ReadAllBytes(Out("typed.avi"));
			// The main header's frame count: 2 s × 1 fps = 2, the number shown, not the 3600 kept.
			Assert.Equal(2, BitConverter.ToInt32(a, Encoding.ASCII.GetString(a).IndexOf("avih") + 8 + 16));
		}

		[Fact]
		public void Images_WritesANumberedSequenceInTheExtensionsFormat()
		{
			Menu<ImgDialog>("bnToImg", Out("shot.png"), "numWidth", 80, "numHeight", 60, "numFps", 3, "numDuration", 2, "chkSequence", true);
			// 2 s at 3 fps gives 6 images; a three-digit index goes before the extension, and zero
			// padding makes name order match frame order.
			Assert.Equal(Enumerable.Range(0, 6).Select(i => string.Format("shot{0:000}.png", i)), Directory.GetFiles(dir, "shot*").Select(Path.GetFileName).OrderBy(f => f));
			using (Image last = Image.FromFile(Out("shot005.png")))
			{
				Assert.Equal(ImageFormat.Png, last.RawFormat);
				Assert.Equal(new Size(80, 60), last.Size);
				AssertWatermarked(last);
			}
		}

		[Fact]
		public void Images_WithoutSequenceWriteOneFileAtThePath_OtherPathsShowExportError1()
		{
			// With the sequence off a single image is written exactly at the path, as BMP because
			// of its extension.
			Direct<ImgDialog>(Out("still.bmp"), "numWidth", 40, "numHeight", 30, "numFps", 10, "numDuration", 3, "chkSequence", false);
			using (Image still = Image.FromFile(Out("still.bmp")))
			{
				Assert.Equal(ImageFormat.Bmp, still.RawFormat);
				Assert.Equal(new Size(40, 30), still.Size);
			}
			List<string> texts = new List<string>();
			// An unsupported extension, an upper-case one, a bare extension with no name, and no
			// extension: each shows ExportError1.
			foreach (string path in new[] { "still.gif", "still.JPG", ".png", "still" })
			{
				Ui.AnswerMessage(DialogResult.OK, texts);
				Direct<ImgDialog>(Out(path));
			}
			Assert.Equal(Enumerable.Repeat(Resources.ExportError1, 4), texts);
			// None of the refused paths left a file or a work folder.
			Assert.Equal(new[] { "still.bmp" }, Directory.GetFiles(dir).Select(Path.GetFileName));
		}

		/// <summary>A GIF of the scene: its frames' mean red, each within 8 of the one given.</summary>
		void AssertReds(int duration, int fps, bool loop, params int[] reds)
		{
			Direct<GifDialog>(Out("loop.gif"), "numWidth", 16, "numHeight", 16, "numFps", fps, "numDuration", duration, "chkLoop", loop);
			using (Image gif = Image.FromFile(Out("loop.gif")))
			{
				Assert.Equal(reds.Length, gif.GetFrameCount(FrameDimension.Time));
				for (int i = 0; i < reds.Length; i++)
				{
					gif.SelectActiveFrame(FrameDimension.Time, i);
					Assert.InRange(Mean(gif, c => c.R), reds[i] - 8, reds[i] + 8);
				}
			}
		}

		[Fact]
		public void Loop_BlendsTheLastSecondOrHalfTheDurationIntoTheFirstFrames()
		{
			// Over the whole scene a sprite, red for 0.9 s then blue for 2.1 s.
			Ui.Run(() =>
			{
				// A sprite layer covering the scene shows red and then blue, from two generated
				// 320 × 240 images.
				ISceneSpriteLayer sprite = Scene.Instance.AddSpriteLayer("Colours");
				foreach (Color colour in new[] { Color.Red, Color.Blue })
				{
					using (Bitmap b = new Bitmap(320, 240))
					{
						using (Graphics g = Graphics.FromImage(b)) g.Clear(colour);
						b.Save(Out(colour.Name + ".png"));
					}
					sprite.AddImage(Out(colour.Name + ".png"), false);
				}
				sprite.SetAnimationInterval(0, 0.9f);
				sprite.SetAnimationInterval(1, 2.1f);
			});
			try
			{
				// Frame i shows the time blend + i / fps (blend: 1 s, at most half the duration). With
				// loop, the k-th of the last blend × fps frames is mixed, k / (blend × fps) of it, with
				// the time k / fps: red here.
				AssertReds(2, 4, false, 0, 0, 0, 0, 0, 0, 0, 0);
				// Blend is min(1 s, 2 / 2) = 1 s, so without loop the 8 frames show 1.0 to 2.75 s,
				// all blue. With loop the last 4 frames, k = 0..3, take k / 4 of time k / 4 s
				// (red): 255 × k / 4 ≈ 0, 64, 128, 191.
				AssertReds(2, 4, true, 0, 0, 0, 0, 0, 64, 128, 191);
				// Duration 1 s: blend 0.5 s, frames at 0.5, 0.75, 1.0 and 1.25 s give red, red,
				// blue, blue; the last 2 frames mix k / 2 of red at k / 4 s, so 0 and 128.
				AssertReds(1, 4, true, 255, 255, 0, 128);
			}
			finally
			{
				// Reopening the sample removes the added layer even when an assertion fails.
				App.OpenSample();
			}
		}
	}
}
