/*
 * Drives the editor through its panels by invoking protected event handlers and window procedures,
 * then compares the scene, the layer list and the undo history with expected strings. Helpers
 * reach controls by panel and member names, map image pixels to work-area panel points with At,
 * and sample the selected layer's mask and a rendered screenshot with MaskAt and GreenAt. Most
 * tests open the sample scene first (Glow, a brightness filter, above Ball, a sprite, as the
 * asserts show) and run their steps inside a Ui.Run callback. The brush and undo history are
 * singletons shared by every test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.Controls;
using ArtStudio.Controls.EffectEditor;
using ArtStudio.Dialogs;
using ArtStudio.Managers;
using ArtStudio.UndoRedo;
using ArtStudio.Windows.Forms;
using Pelravik.Windows.Forms;
using Pelravik.Windows.Forms.Controls;
using SceneManagerLib;
using Xunit;

namespace Tests
{
	public class EditingTests
	{
		static UndoRedoManager History => Singleton<UndoRedoManager>.Instance;
		static BrushManager Brush => Singleton<BrushManager>.Instance;
		static ArtStudioScene S => Scene.Instance;
		/// <summary>
		/// The panel and control names are member names passed as strings, so a rename in the forms
		/// is caught only when a test runs.
		/// </summary>
		static T Panel<T>(string panel, string control) => App.Get<T>(App.Get<object>(Singleton<HUDManager>.Instance, panel), control);
		static LayersList List => Panel<LayersList>("m_LayersWindow", "lbLayers");
		static ToolsMatrix Matrix => Panel<ToolsMatrix>("m_ToolsWindow", "toolsMatrix");
		static WorkAreaPanel Area => App.Get<WorkAreaPanel>("WorkArea");
		static string Caption => App.Get<Form>(Singleton<HUDManager>.Instance, "m_ParamsWindow").Text;

		/// <summary>
		/// Finds a non-public instance method whose single parameter is exactly e's runtime type,
		/// for example OnMouseDown(MouseEventArgs), and calls it synchronously without the message
		/// loop. If no method matches, GetMethod yields null and the Invoke throws
		/// NullReferenceException.
		/// </summary>
		static void Raise(object c, string method, EventArgs e) => c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
		/// <summary>
		/// The coordinates are truncated to int, with a click count of 1 and a wheel delta of 0.
		/// </summary>
		static void Mouse(Control c, string ev, float x, float y, MouseButtons b = MouseButtons.Left) => Raise(c, "OnMouse" + ev, new MouseEventArgs(b, 1, (int)x, (int)y, 0));
		/// <summary>
		/// Presses 5 pixels into the row. With an ItemHeight of 16, row 2 is hit at y = 37.
		/// </summary>
		static void Select(int row) => Mouse(List, "Down", 5, row * List.ItemHeight + 5);
		static void Press(string button) => Raise(Panel<Control>("m_LayersWindow", button), "OnClick", EventArgs.Empty);
		/// <summary>
		/// Passes a WM_KEYDOWN (0x100) message for the main form through ToolStripManager's
		/// ProcessCmdKey. The message carries only the key code in wParam, while the modifiers
		/// travel in keys, so menu and toolbar shortcuts fire without a real keystroke.
		/// </summary>
		static void Key(Keys keys) => typeof(ToolStripManager).GetMethod("ProcessCmdKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.Invoke(null, new object[] { Message.Create(App.Form.Handle, 0x100, (IntPtr)(keys & Keys.KeyCode), IntPtr.Zero), keys });
		/// <summary>
		/// Names reads the scene's layers in index order and ListNames reads the list control.
		/// Tests join the two with "|" to check that the list follows the scene.
		/// </summary>
		static string Names() => string.Join(",", Enumerable.Range(0, S.LayersCount).Select(i => S.GetLayer(i).Name));
		static string ListNames() => string.Join(",", List.Items.Select(i => i.Text));
		static Control Editor(int param) => Panel<LayerParametersEditor>("m_ParamsWindow", "m_ParamsEditor").GetParamEditor(S.SelectedLayerIndex, param);
		/// <summary>
		/// Reads the x component of parameter 0. This throws InvalidCastException for a layer whose
		/// first parameter is not an ISceneEffectParameter.
		/// </summary>
		static float Value(int layer) => ((ISceneEffectParameter)S.GetLayer(layer).GetParameter(0)).Value.x;
		static string Rect(int layer) { sRectangleF r = ((ISceneSpriteLayer)S.GetLayer(layer)).Rectangle; return string.Join(",", r.Left, r.Top, r.Right, r.Bottom); }

		// The point of the work area's panel over the image pixel (x, y).
		static PointF At(float x, float y)
		{
			sRectangleF r = S.SurfaceWorkArea;
			// The scale is the shown width over the texture width; for example, a work area from
			// 10 to 650 over a 320-pixel texture gives z = 2, so pixel (100, 100) maps to (210,
			// Top + 200). The same z is used for y, so this assumes the image is scaled equally
			// both ways.
			float z = (r.Right - r.Left) / S.TextureImageInfo.cx;
			return new PointF(r.Left + x * z, r.Top + y * z);
		}

		static void Drag(PointF from, PointF to)
		{
			// The pointer is moved to the start twice with no button, then pressed. One midpoint
			// move follows, and the release at the target ends the stroke; tests count one history
			// step per drag.
			Mouse(Area.Area, "Move", from.X, from.Y, MouseButtons.None);
			Mouse(Area.Area, "Move", from.X, from.Y, MouseButtons.None);
			Mouse(Area.Area, "Down", from.X, from.Y);
			Mouse(Area.Area, "Move", (from.X + to.X) / 2, (from.Y + to.Y) / 2);
			Mouse(Area.Area, "Move", to.X, to.Y);
			Mouse(Area.Area, "Up", to.X, to.Y);
		}

		static int MaskAt(int x, int y)
		{
			// Reads one pixel of the selected layer's mask and returns its red byte (0 to 255), so
			// callers must select the layer first.
			using (Bitmap b = History.MaskDumper.ShotTexture(S.SelectedLayerIndex, new Rectangle(x, y, 1, 1))) return b.GetPixel(0, 0).R;
		}

		static int GreenAt(int x, int y)
		{
			// Renders the scene at 320x240 into a bitmap through its device context. x must be
			// below 320 and y below 240, or GetPixel throws.
			using (Bitmap b = new Bitmap(320, 240))
			using (Graphics g = Graphics.FromImage(b))
			{
				IntPtr hdc = g.GetHdc();
				S.ScreenShot(0, (ulong)hdc.ToInt64(), 320, 240);
				// The device context is released before GetPixel, so that what was drawn through
				// it is in the bitmap when it is read.
				g.ReleaseHdc(hdc);
				return b.GetPixel(x, y).G;
			}
		}

		[Fact]
		public void LayersPanel_AddsDeletesMovesDragsAndHides_EachStepUndoable()
		{
			App.OpenSample();
			Ui.Run(() => Select(0));
			// For a NewLayerDialog, this callback names the layer Warm, picks the Tint effect and
			// accepts; it returns false for any other form.
			Ui.Answer(f =>
			{
				if (!(f is NewLayerDialog)) return false;
				App.Get<TextBox>(f, "tbxName").Text = "Warm";
				ListBox effects = App.Get<ListBox>(f, "lbFilters");
				effects.SelectedIndex = effects.FindStringExact("Tint");
				f.DialogResult = DialogResult.OK;
				return true;
			});
			Ui.Run(() =>
			{
				Press("btnAdd");
				// The new layer goes in below the selected Glow, at index 1, and its effect id
				// reads "tint".
				Assert.Equal("Glow,Warm,Ball|tint", Names() + "|" + ((ISceneFilterLayer)S.GetLayer(1)).EffectId);
				Press("btnUp");
				Assert.Equal("Warm,Glow,Ball", Names());
				Assert.Equal(0, S.SelectedLayerIndex);
				Assert.IsType<ColorButton>(Editor(0));
				// Pressing row 2 (Ball) picks the dragged row. The drop carries screen
				// coordinates, hence PointToScreen for row 0.
				Mouse(List, "Down", 5, 2 * List.ItemHeight + 5);
				Point row0 = List.PointToScreen(new Point(5, 5));
				Raise(List, "OnDragDrop", new DragEventArgs(null, 0, row0.X, row0.Y, DragDropEffects.Move, DragDropEffects.Move));
				Assert.Equal("Ball,Warm,Glow", Names());
			});
			// Set before the step that deletes a layer, so the confirmation gets Yes.
			Ui.AnswerMessage(DialogResult.Yes);
			Ui.Run(() =>
			{
				Select(1);
				Press("btnDelete");
				Assert.Equal("Ball,Glow", Names());
				for (int i = 0; i < 2; i++) // the eye box hides and shows
				{
					Raise(List, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, List.Width - 15, 10, 0));
					Assert.Equal(i == 1, S.GetLayer(0).Visible);
				}
				// These are the name orders after each step. Undo from the last goes back through
				// indices 3 to 0. The first undo already brings Warm back, so the two eye clicks
				// left no history step of their own.
				string[] states = { "Glow,Ball", "Glow,Warm,Ball", "Warm,Glow,Ball", "Ball,Warm,Glow", "Ball,Glow" };
				for (int i = 3; i >= 0; i--)
				{
					App.Click("tsbUndo");
					Assert.Equal(states[i] + "|" + states[i], Names() + "|" + ListNames());
				}
				for (int i = 1; i < 5; i++)
				{
					App.Click("tsbRedo");
					Assert.Equal(states[i] + "|" + states[i], Names() + "|" + ListNames());
				}
			});
		}

		[Fact]
		public void ParametersPanel_RenamesAndChangesValuesAndSpriteImage_OneUndoStepEach()
		{
			string image = Path.Combine(Path.GetTempPath(), "artstudio-tests-sprite2.png");
			// A blank 20x10 PNG in the temp folder, overwritten on each run, to stand as the new
			// sprite image.
			using (Bitmap b = new Bitmap(20, 10)) b.Save(image);
			App.OpenSample();
			Ui.Run(() =>
			{
				Select(0);
				Assert.Equal("Layer type: brightness", Caption);
				TextBox name = Panel<TextBox>("m_ParamsWindow", "tbLayerName");
				name.SelectionStart = name.TextLength;
				foreach (char c in "Up") // typed: WM_CHAR
					typeof(TextBox).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { Message.Create(name.Handle, 0x102, (IntPtr)c, IntPtr.Zero) });
				Assert.Equal("GlowUp|GlowUp", S.GetLayer(0).Name + "|" + List.Items[0].Text);
				NumericButton amount = (NumericButton)Editor(0);
				Mouse(amount, "Down", 10, 5);
				// A quarter-width drag raises Amount from 0.3 to 0.8, that is by 0.5, checked to
				// one decimal place.
				Mouse(amount, "Move", 10 + amount.Width / 4f, 5);
				Assert.Equal(0.8f, Value(0), 1);
				// One rename step plus one value step; the whole drag made a single value step.
				Assert.Equal(2, History.ActionsList.Count);
				App.Click("tsbUndo");
				Assert.Equal(0.3f, Value(0), 3);
				Assert.Equal(0.3f, amount.Value, 3);
				App.Click("tsbUndo");
				Assert.Equal("Glow|Glow", name.Text + "|" + List.Items[0].Text);
				Select(1);
				Assert.Equal("Layer type: Sprite", Caption);
				// Selecting another layer adds no step.
				Assert.Equal(2, History.ActionsList.Count);
				CustomFileSelector file = (CustomFileSelector)Editor(0);
				file.SelectedFile = image; // as the file dialog sets it
				Raise(file, "OnSelectedFileChanged", EventArgs.Empty);
				Assert.Equal(image, S.GetLayer(1).GetParameter(0).GetValueString());
				Assert.Equal("File changed", History.UndoActionName);
			});
		}

		class Gfx : IGfx // keeps the ellipses drawn
		{
			public List<string> Ellipses = new List<string>();
			/// <summary>
			/// Only x, y and the first radius are kept, as "x,y,a" strings. The tools test matches
			/// these against the cursor point and the brush size.
			/// </summary>
			public void DrawEllipse(float x, float y, float a, float b, int n, uint c) => Ellipses.Add(x + "," + y + "," + a);
			public void SetLineWidth(float w) { }
			public void DrawLine(float x0, float y0, float x1, float y1, uint c) { }
			public void FillRectangle(sRectangleF r, uint c) { }
			public void DrawRectangle(sRectangleF r, uint c) { }
			public void DrawGradient(sRectangleF r, uint[] c) { }
			public void DrawImage(uint t, sRectangleF r, uint c) { }
		}

		[Fact]
		public void ToolsPanel_FollowsTheLayerAndSetsTheBrush()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				Select(1);
				// A sprite layer offers only Hand, and the work area's tool follows the matrix.
				Assert.Equal("Hand|Hand", string.Join(",", Matrix.Tools) + "|" + Area.AreaEditor.Tool);
				Select(0);
				Assert.Equal("None,Paint,Erase", string.Join(",", Matrix.Tools));
				Assert.Equal(Matrix.SelectedTool, Area.AreaEditor.Tool);
				Matrix.SelectedTool = AreaTool.Erase;
				Assert.Equal(AreaTool.Erase, Area.AreaEditor.Tool);
				using (Bitmap b = new Bitmap(Matrix.Width, Matrix.Height))
				{
					// Hand is not offered here, Paint is: their icons cover as many pixels.
					using (Graphics g = Graphics.FromImage(b)) Raise(Matrix, "OnPaint", new PaintEventArgs(g, Matrix.ClientRectangle));
					// The cell width is (Width - 4) / 2; with Width 100 this gives 48. The first
					// cell is scanned over x 5 to 48 and the second over x 53 to 96, both over y 5
					// to 48, counting pixels with alpha above 127.
					int cell = (Matrix.Width - 4) / 2;
					Func<int, int> icon = x0 => Enumerable.Range(x0 + 3, cell - 4).Sum(x => Enumerable.Range(5, cell - 4).Count(y => b.GetPixel(x, y).A > 127));
					Assert.Equal(icon(2 + cell), icon(2));
				}
				Mouse(List, "Down", 5, List.Height - 2); // no layer selected
				Select(0);
				// The tool picked for the filter layer survives a deselect and reselect.
				Assert.Equal(AreaTool.Erase, Area.AreaEditor.Tool);
				Slider size = Panel<Slider>("m_ToolsWindow", "sliderSize"), alpha = Panel<Slider>("m_ToolsWindow", "alphaSelector");
				// Pressing the right end sets the size to its maximum of 200. [ then lowers it by
				// 5 to 195, and ] raises it back.
				Mouse(size, "Down", size.Width, 5);
				Assert.Equal(200f, Brush.BrushSize);
				Raise(App.Form, "OnKeyDown", new KeyEventArgs(Keys.OemOpenBrackets));
				Assert.Equal(195f, size.Value);
				Raise(App.Form, "OnKeyDown", new KeyEventArgs(Keys.OemCloseBrackets));
				Assert.Equal(200f, Brush.BrushSize);
				Mouse(alpha, "Down", alpha.Width, 5);
				// Pressing the alpha slider's right end gives a flow of 0.
				Assert.Equal(0f, Brush.BrushFlow);
				Brush.BrushFlow = 1;
				Brush.BrushSize = 50;
				Gfx gfx = new Gfx();
				PointF p = At(100, 100);
				Raise(Area.Area, "OnMouseEnter", EventArgs.Empty);
				Mouse(Area.Area, "Move", p.X, p.Y, MouseButtons.None);
				Area.AreaEditor.PostRender(gfx);
				Raise(Area.Area, "OnMouseLeave", EventArgs.Empty);
				// Both the cast in Mouse and the cast here truncate, so the ellipse is expected at
				// the integer cursor point, with a radius equal to BrushSize (50).
				Assert.Contains((int)p.X + "," + (int)p.Y + ",50", gfx.Ellipses);
				// Brush and Matrix are shared singletons, so the test ends with the tool set back
				// to Paint.
				Matrix.SelectedTool = AreaTool.Paint;
			});
		}

		[Fact]
		public void Masks_PaintEraseFillClearImportExportAndToggle()
		{
			string white = Path.Combine(Path.GetTempPath(), "artstudio-tests-white.png"), jpeg = Path.ChangeExtension(white, "jpg");
			// A white 16x16 PNG to import as the mask; jpeg is the same path with a .jpg
			// extension, for the export.
			using (Bitmap b = new Bitmap(16, 16)) { using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.White); b.Save(white); }
			App.OpenSample();
			Ui.Run(() =>
			{
				App.Click("bnZoomAll");
				Select(1);
				// With the sprite selected, the mask actions are disabled; selecting the filter
				// enables them.
				Assert.False(App.Get<ToolStripItem>("tsbFillMask").Enabled || App.Get<ToolStripItem>("fastMask").Enabled);
				Select(0);
				Assert.True(App.Get<ToolStripItem>("tsbImportMask").Enabled && App.Get<ToolStripItem>("bnFillMask").Enabled);
				App.Click("bnClearMask");
				// The green is taken after the clear as a baseline. The painted mask must lift it
				// by at least 30.
				int green = GreenAt(240, 180), steps = History.ActionsList.Count;
				Matrix.SelectedTool = AreaTool.Paint;
				Brush.BrushSize = 20;
				Drag(At(230, 180), At(250, 180)); // a soft brush: one dab is not quite white
				Assert.Equal(steps + 1, History.ActionsList.Count);
				Assert.InRange(MaskAt(240, 180), 128, 255);
				Assert.InRange(GreenAt(240, 180), green + 30, 255);
				Matrix.SelectedTool = AreaTool.Erase;
				Drag(At(240, 170), At(240, 190));
				// A vertical erase stroke crosses the painted point, bringing it to 64 or below;
				// undo restores the painted value.
				Assert.InRange(MaskAt(240, 180), 0, 64);
				App.Click("tsbUndo");
				Assert.InRange(MaskAt(240, 180), 128, 255);
				Assert.Equal(0, MaskAt(20, 20));
				// Ctrl+F fills the whole mask (255 at a point never painted) and Ctrl+E clears it
				// to 0.
				Key(Keys.Control | Keys.F);
				Assert.Equal(255, MaskAt(20, 20));
				Key(Keys.Control | Keys.E);
				Assert.Equal(0, MaskAt(20, 20));
				Area.MaskEditor.LoadMask(white); // as after the file dialog
				Assert.Equal(255, MaskAt(20, 20));
				Area.MaskEditor.ExportMask(jpeg);
				// FF D8 is the JPEG start-of-image marker, so the export chose the format from the
				// .jpg extension.
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(jpeg).Take(2));
				ToolStripButton toggle = App.Get<ToolStripButton>("bnToggleMask");
				Key(Keys.Control | Keys.M);
				// Ctrl+M turns the mask view off and a click turns it back on.
				Assert.False(toggle.Checked);
				toggle.PerformClick();
				Assert.True(toggle.Checked);
				// Puts the shared brush size and tool back for later tests.
				Brush.BrushSize = 50;
				Matrix.SelectedTool = AreaTool.Paint;
			});
		}

		[Fact]
		public void Sprites_ClickSelectsDragMovesCornerResizes_OneUndoStepEach()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				App.Click("bnZoomAll");
				Select(0);
				Mouse(Area.Area, "Down", At(224, 64).X, At(224, 64).Y);
				Mouse(Area.Area, "Up", At(224, 64).X, At(224, 64).Y);
				// A click on the sprite moves the selection to layer 1 in both the scene and the
				// list.
				Assert.Equal("1|1", S.SelectedLayerIndex + "|" + List.SelectedIndex);
				Drag(At(224, 64), At(234, 69)); // a click on the sprite selects it
				Drag(At(224, 64), At(234, 69));
				// Only one of the two identical drags moved the sprite: this is the start
				// rectangle 200,40,248,88 shifted once by (10, 5).
				Assert.Equal("210,45,258,93", Rect(1));
				// Dragging the bottom-right corner by (10, 10) moves only the right and bottom
				// edges, so it is a resize.
				Drag(At(258, 93), At(268, 103));
				Assert.Equal("210,45,268,103", Rect(1));
				// One move step and one resize step; each undo reverts one of them.
				Assert.Equal(2, History.ActionsList.Count);
				App.Click("tsbUndo");
				Assert.Equal("210,45,258,93", Rect(1));
				App.Click("tsbUndo");
				Assert.Equal("200,40,248,88", Rect(1));
			});
		}

		[Fact]
		public void UndoRedo_MenuToolbarKeysAndHistoryPanel()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				Select(0);
				Press("btnDown");
				// Glow is now at index 1. Registering applies the change, and its undo restores
				// the default value 0.
				History.RegisterAction(new Action_NumericParamChanged(1, 0, "Amount", default(sVector4), new sVector4 { x = -0.5f }));
				Assert.Equal("Undo: Value changed|Undo: Value changed", App.Get<ToolStripItem>("tsbUndo").Text + "|" + App.Get<ToolStripItem>("bnUndo").Text);
				App.Click("bnUndo");
				Assert.Equal(0f, Value(1));
				Assert.Equal("Redo: Value changed", App.Get<ToolStripItem>("tsbRedo").Text);
				Key(Keys.Control | Keys.Z);
				Assert.Equal("Glow,Ball", Names());
				Key(Keys.Control | Keys.Y);
				Assert.Equal("Ball,Glow", Names());
				HistoryList list = Panel<HistoryList>("m_HistoryWindow", "historyList");
				// Row 1, Move layer, is current because the value change was undone.
				Assert.Equal(new[] { "Initial state", "Move layer", "Value changed" }, list.Items.Select(i => i.ToString()));
				Assert.Equal(1, list.SelectedIndex);
				Mouse(list, "Down", 5, 2 * list.ItemHeight + 5);
				Assert.Equal(-0.5f, Value(1));
				// Row 4 lies past the last of three rows, so nothing changes and the value step
				// stays current.
				Mouse(list, "Down", 5, 4 * list.ItemHeight + 5); // below the last row
				Assert.Equal("Ball,Glow|-0.5|2", Names() + "|" + Value(1) + "|" + list.SelectedIndex);
				// Row 0 undoes both steps.
				Mouse(list, "Down", 5, 5);
				Assert.Equal("Glow,Ball", Names());
				Assert.Equal(0, list.SelectedIndex);
			});
		}

		[Fact]
		public void RegisterAction_DropsTheRedoTailAndMergesRenamesAndValueChanges()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				History.RegisterAction(new Action_LayerNameChanged(0, "Glow", "A"));
				// Consecutive renames of the same layer merge into one step that keeps the first
				// old name. A rename of another layer, or a value change, starts a new step.
				History.RegisterAction(new Action_LayerNameChanged(0, "A", "AB"));
				History.RegisterAction(new Action_LayerNameChanged(1, "Ball", "C"));
				History.RegisterAction(new Action_NumericParamChanged(0, 0, "Amount", new sVector4 { x = 0.3f }, new sVector4 { x = 0.5f }));
				// The two value changes merge, so one undo goes from 0.6 straight back to 0.3.
				History.RegisterAction(new Action_NumericParamChanged(0, 0, "Amount", new sVector4 { x = 0.5f }, new sVector4 { x = 0.6f }));
				Assert.Equal(new[] { "Rename layer", "Rename layer", "Value changed" }, History.ActionsList.Select(a => a.Description));
				Assert.Equal("AB,C|AB,C", Names() + "|" + ListNames());
				Assert.Equal(0.6f, Value(0));
				History.Undo();
				Assert.Equal(0.3f, Value(0));
				History.Undo();
				History.Undo();
				Assert.Equal("Glow,Ball", Names());
				// Redo reapplies the merged rename (AB). Registering a move at this point drops
				// the redone-away rename of Ball and the value step.
				History.Redo();
				History.RegisterAction(new Action_LayerPositionChanged(0, 1));
				Assert.Equal(new[] { "Rename layer", "Move layer" }, History.ActionsList.Select(a => a.Description));
				Assert.Equal("Ball,AB", Names());
			});
		}

		[Fact]
		public void StackPosition_MovesBothWaysAndStopsAtTheEnds()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				// Renames layer 0, then layer 1, then layer 0 again. The third rename does not
				// follow a rename of the same layer, so it stays a third step.
				for (int i = 0; i < 3; i++) History.RegisterAction(new Action_LayerNameChanged(i % 2, S.GetLayer(i % 2).Name, "N" + i));
				// Position -1 is the initial state and position n is the state after step n. Here
				// 1 gives N0,N1, 5 is clamped to the last index 2, and -3 is clamped to -1.
				History.StackPosition = -1;
				Assert.Equal("Glow,Ball", Names());
				History.StackPosition = 1;
				Assert.Equal("N0,N1", Names());
				History.StackPosition = 5;
				Assert.Equal("N2,N1|2", Names() + "|" + History.StackPosition);
				History.StackPosition = -3;
				Assert.Equal(-1, History.StackPosition);
				Assert.False(History.IsLocked);
			});
		}

		[Fact]
		public void LayerAddRemove_RestoresADeletedFilterWithEffectValuesAndMask_AndASpriteWithItsImage()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				Select(0);
				((ISceneEffectParameter)S.GetLayer(0).GetParameter(0)).Value = new sVector4 { x = 0.7f };
				// The sample's mask differs at these two points, so restoring it is checked in
				// more than one place.
				int[] mask = { MaskAt(60, 50), MaskAt(300, 220) };
				Assert.NotEqual(mask[0], mask[1]);
				// Undo, redo and undo again show that the removed layer can be rebuilt more than
				// once.
				History.RegisterAction(new Action_LayerAddRemove(0));
				Assert.Equal("Ball", Names());
				History.Undo();
				History.Redo();
				History.Undo();
				Assert.Equal("Glow,Ball|brightness|0.7", Names() + "|" + ((ISceneFilterLayer)S.GetLayer(0)).EffectId + "|" + S.GetLayer(0).GetParameter(0).GetValueString());
				Assert.Equal(0, S.SelectedLayerIndex);
				Assert.Equal(mask, new[] { MaskAt(60, 50), MaskAt(300, 220) });
				History.RegisterAction(new Action_LayerAddRemove(1));
				Assert.Equal("Glow", Names());
				History.Undo();
				// The sample's sprite image is read again from the file it names: the red disc.
				Assert.Equal("Glow,Ball|200,40,248,88|0", Names() + "|" + Rect(1) + "|" + GreenAt(224, 64));
			});
		}

		[Fact]
		public void MaskDumper_KeepsTheRegionBeforeAndAfterAnEdit()
		{
			App.OpenSample();
			Ui.Run(() =>
			{
				Select(0);
				App.Click("tsbClearMask");
				MaskEditionDumper dumper = new MaskEditionDumper();
				Rectangle dirty = new Rectangle(10, 20, 30, 40);
				// The source snapshot is taken here, before the canvas changes; the first dump
				// reads 0 because of that.
				dumper.PrepareDump(0);
				ISceneFilterLayer glow = (ISceneFilterLayer)S.GetLayer(0);
				using (Graphics g = Graphics.FromHdc(glow.LockMaskCanvas())) g.FillRectangle(Brushes.White, dirty);
				// The Graphics over the canvas is disposed before the unlock, since the using ends
				// first.
				glow.UnlockCanvas();
				// The region before the edit, after it, and the source after that, each at the origin.
				FileInfo[] dumps = { dumper.DumpSourceMask(0, dirty), dumper.DumpCurrentMaskAndUpdateSource(0, dirty), dumper.DumpSourceMask(0, dirty) };
				Assert.Equal(new[] { "30,40,0,0", "30,40,255,255", "30,40,255,255" }, dumps.Select(f =>
				{
					// Pixels (0,0) and (29,39) are the first and last pixels of the 30x40 region.
					using (Bitmap b = new Bitmap(f.FullName)) return string.Join(",", b.Width, b.Height, b.GetPixel(0, 0).R, b.GetPixel(29, 39).R);
				}));
			});
		}

		[Fact]
		public void BrushManager_KeepsSizeAndFlowInRange()
		{
			Ui.Run(() =>
			{
				// A fresh instance rather than the shared singleton. Size is clamped to 5..200 and
				// flow to 0..1; at size 5 the BrushPaint bitmap is 10 pixels wide.
				BrushManager brush = new BrushManager { BrushSize = 1000, BrushFlow = 2 };
				Assert.Equal("200,1", brush.BrushSize + "," + brush.BrushFlow);
				brush.BrushSize = 1;
				brush.BrushFlow = -1;
				Assert.Equal("5,0,10", brush.BrushSize + "," + brush.BrushFlow + "," + brush.BrushPaint.Width);
			});
		}

		[Fact]
		public void ToolsMatrix_ChoosesAnOfferedToolWhenTheSetChanges()
		{
			Ui.Run(() =>
			{
				ToolsMatrix matrix = new ToolsMatrix { Size = new Size(100, 100) };
				List<AreaTool> chosen = new List<AreaTool>();
				matrix.ToolSelected += delegate { chosen.Add(matrix.SelectedTool); };
				// The first set fires no ToolSelected event and the Hand-only set fires one for
				// Hand, as the chosen list shows.
				matrix.Tools = new List<AreaTool> { AreaTool.None, AreaTool.Paint, AreaTool.Erase };
				matrix.Tools = new List<AreaTool> { AreaTool.Hand };
				matrix.Tools = new List<AreaTool> { AreaTool.None, AreaTool.Paint, AreaTool.Erase };
				Assert.Equal("Hand,Paint", string.Join(",", chosen)); // the first offered in enum order
				// In the 100x100 matrix, (25,75) lies in the cell for Erase and (25,25) in the
				// cell for Hand.
				Mouse(matrix, "Up", 25, 75);
				Assert.Equal(AreaTool.Erase, matrix.SelectedTool);
				Mouse(matrix, "Up", 25, 25); // Hand, not offered
				// A click on a tool that is not offered changes neither SelectedTool nor which
				// cell shows as selected.
				Assert.Equal(AreaTool.Erase, App.Get<List<ToolCell>>(matrix, "m_Cells").Single(c => c.Selected).Tool);
				matrix.Tools = new List<AreaTool>();
				// With no tools offered, SelectedTool reads Hand.
				Assert.Equal(AreaTool.Hand, matrix.SelectedTool);
			});
		}
	}
}
