/*
 * Paints a text area and a square button across its width, and treats a click anywhere on the
 * control as a browse request. OnClick opens an OpenFileDialog preset to the current file and,
 * only when the user confirms a different path, stores it through the SelectedFile setter and
 * raises the event; setting SelectedFile from code redraws but never raises it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// Shows the name of SelectedFile beside a "..." button; a click lets the user pick a file in an
	/// OpenFileDialog. SelectedFileChanged is raised only for a file the user picked.
	/// </summary>
	public class CustomFileSelector : Control
	{
		string selectedFile = string.Empty;

		public event EventHandler SelectedFileChanged;

		public CustomFileSelector()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
		}

		public string SelectedFile
		{
			get { return selectedFile; }
			// Null becomes an empty string, so OnPaint's Substring and LastIndexOfAny never see
			// null.
			set { selectedFile = value ?? string.Empty; Invalidate(); }
		}

		protected virtual void OnSelectedFileChanged(EventArgs e)
		{
			if (SelectedFileChanged != null)
				SelectedFileChanged(this, e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.FileName = selectedFile;
				if (dlg.ShowDialog(this) != DialogResult.OK || dlg.FileName == selectedFile)
					return;
				SelectedFile = dlg.FileName;
				OnSelectedFileChanged(EventArgs.Empty);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The button is a square as wide as the control is high, at the right edge: for a 200
			// by 20 control it covers x 180 to 200 and the text area is 180 wide.
			Rectangle button = new Rectangle(Width - Height, 0, Height, Height);
			Rectangle text = new Rectangle(0, 0, Width - Height, Height);
			Color fore = Enabled ? ForeColor : SystemColors.GrayText;
			e.Graphics.FillRectangle(SystemBrushes.Window, text);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 0, 0, text.Width - 1, Height - 1);
			// Shows only the part after the last slash or backslash; with neither, LastIndexOfAny
			// gives -1 and the +1 keeps the whole string.
			TextRenderer.DrawText(e.Graphics, selectedFile.Substring(selectedFile.LastIndexOfAny(new char[] { '/', '\\' }) + 1), Font, text, fore,
				TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
			ControlPaint.DrawButton(e.Graphics, button, Enabled ? ButtonState.Normal : ButtonState.Inactive);
			TextRenderer.DrawText(e.Graphics, "...", Font, button, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}
}
