using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Pelravik.Windows.Forms
{
	/// <summary>
	/// Owner-drawn list with a single selection. Each visible row is painted by BackgroundDrawing,
	/// in coordinates relative to the row, then by OnDrawItem, in control coordinates.
	/// </summary>
	public class CustomList<T> : Control
	{
		CustomListCollection<T> items = new CustomListCollection<T>();
		VScrollBar scrollBar = new VScrollBar();
		bool scrolling, drawSelection = true, avoidEmptySelection, multiSelect;
		int itemHeight = 20, selectedIndex = -1, dropIndex = -1, topIndex, updateCount;

		public event EventHandler SelectedChanged;
		public event EventHandler Scroll;

		public CustomList()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
			scrollBar.Dock = DockStyle.Right;
			scrollBar.Visible = false;
			scrollBar.ValueChanged += delegate { TopIndex = scrollBar.Value; };
			Controls.Add(scrollBar);
			items.ContentChanged += delegate { if (updateCount == 0) ContentUpdated(); };
		}

		public CustomListCollection<T> Items
		{
			get { return items; }
		}

		public int ItemHeight
		{
			get { return itemHeight; }
			set
			{
				itemHeight = Math.Max(1, value);
				ContentUpdated();
			}
		}

		public bool DrawSelection
		{
			get { return drawSelection; }
			set { drawSelection = value; Invalidate(); }
		}

		/// <summary>
		/// When true, a list with items always keeps one selected: clearing the selection or
		/// clicking off the items leaves it where it was.
		/// </summary>
		public bool AvoidEmptySelection
		{
			get { return avoidEmptySelection; }
			set { avoidEmptySelection = value; }
		}

		/// <summary>
		/// Only single selection is implemented; the value is kept for the designer.
		/// </summary>
		public bool MultiSelect
		{
			get { return multiSelect; }
			set { multiSelect = value; }
		}

		/// <summary>
		/// Row under a drag in progress, -1 for none. Only stored and repainted; derived lists draw the marker.
		/// </summary>
		public int DropIndex
		{
			get { return dropIndex; }
			set
			{
				if (dropIndex == value)
					return;
				dropIndex = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Setting an index outside the items clears the selection. Raises SelectedChanged when the
		/// index changes, and scrolls the selected row into view.
		/// </summary>
		public int SelectedIndex
		{
			get { return selectedIndex; }
			set
			{
				if (value < 0 || value >= items.Count)
					value = -1;
				if (value == -1 && avoidEmptySelection && items.Count > 0)
					value = selectedIndex >= 0 ? Math.Min(selectedIndex, items.Count - 1) : 0;
				if (value == selectedIndex)
					return;
				selectedIndex = value;
				if (value != -1)
				{
					if (value < topIndex)
						TopIndex = value;
					else if (value >= topIndex + VisibleRows)
						TopIndex = value - VisibleRows + 1;
				}
				Invalidate();
				OnSelectedChanged(EventArgs.Empty);
			}
		}

		public T SelectedItem
		{
			get { return selectedIndex < 0 ? default(T) : items[selectedIndex]; }
		}

		/// <summary>
		/// First visible row, kept between 0 and the last position that still fills the list. Raises Scroll when it changes.
		/// </summary>
		public int TopIndex
		{
			get { return topIndex; }
			set
			{
				value = Math.Max(0, Math.Min(value, items.Count - VisibleRows));
				if (value == topIndex)
					return;
				topIndex = value;
				if (scrolling)
					scrollBar.Value = value;
				Invalidate();
				OnScroll(EventArgs.Empty);
			}
		}

		int VisibleRows
		{
			get { return Math.Max(1, ClientSize.Height / itemHeight); }
		}

		int ItemsWidth
		{
			get { return ClientSize.Width - (scrolling ? scrollBar.Width : 0); }
		}

		public void BeginUpdate()
		{
			updateCount++;
		}

		public void EndUpdate()
		{
			if (updateCount > 0 && --updateCount == 0)
				ContentUpdated();
		}

		public int IndexFromPoint(Point p)
		{
			return IndexFromPoint(p.X, p.Y);
		}

		/// <summary>
		/// Returns ListBox.NoMatches (-1) for a point outside the rows.
		/// </summary>
		public int IndexFromPoint(int x, int y)
		{
			if (x < 0 || x >= ItemsWidth || y < 0 || y >= ClientSize.Height)
				return ListBox.NoMatches;
			int index = topIndex + y / itemHeight;
			return index < items.Count ? index : ListBox.NoMatches;
		}

		public Rectangle GetItemRectangle(int index)
		{
			return new Rectangle(0, (index - topIndex) * itemHeight, ItemsWidth, itemHeight);
		}

		void ContentUpdated()
		{
			scrolling = items.Count > VisibleRows;
			if (scrolling)
			{
				scrollBar.Maximum = items.Count - 1;
				scrollBar.LargeChange = VisibleRows;
			}
			scrollBar.Visible = scrolling;
			TopIndex = topIndex;
			if (scrolling)
				scrollBar.Value = topIndex;
			if (selectedIndex >= items.Count || (selectedIndex < 0 && avoidEmptySelection))
				SelectedIndex = -1;
			Invalidate();
		}

		protected virtual void OnSelectedChanged(EventArgs e)
		{
			if (SelectedChanged != null)
				SelectedChanged(this, e);
		}

		protected virtual void OnScroll(EventArgs e)
		{
			if (Scroll != null)
				Scroll(this, e);
		}

		/// <summary>
		/// Paints behind one row; the graphics origin is the row's top left corner.
		/// </summary>
		protected virtual void BackgroundDrawing(Graphics g, int Width, int Height)
		{
		}

		/// <summary>
		/// Shades the row when it is selected and DrawSelection is set, then writes the item's text,
		/// leaving a square of the row height free at each end for icons.
		/// </summary>
		protected virtual void OnDrawItem(DrawItemEventArgs e)
		{
			Rectangle r = e.Bounds;
			if (drawSelection && (e.State & DrawItemState.Selected) != 0)
				using (Brush b = new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)))
					e.Graphics.FillRectangle(b, r);
			RectangleF text = RectangleF.FromLTRB(r.Left + r.Height + 2, r.Top, r.Right - r.Height, r.Bottom);
			if (text.Width <= 0)
				return;
			using (StringFormat f = new StringFormat(StringFormatFlags.NoWrap))
			using (Brush b = new SolidBrush(e.ForeColor))
			{
				f.LineAlignment = StringAlignment.Center;
				f.Trimming = StringTrimming.EllipsisCharacter;
				e.Graphics.DrawString(Convert.ToString(items[e.Index]), e.Font, b, text, f);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			int last = Math.Min(items.Count - 1, topIndex + (ClientSize.Height - 1) / itemHeight);
			for (int i = topIndex; i <= last; i++)
			{
				Rectangle r = GetItemRectangle(i);
				GraphicsState state = g.Save();
				g.IntersectClip(r);
				g.TranslateTransform(r.X, r.Y);
				BackgroundDrawing(g, r.Width, r.Height);
				g.TranslateTransform(-r.X, -r.Y);
				OnDrawItem(new DrawItemEventArgs(g, Font, r, i, i == selectedIndex ? DrawItemState.Selected : DrawItemState.None, ForeColor, BackColor));
				g.Restore(state);
			}
		}

		/// <summary>
		/// A left press selects the row under the pointer, or clears the selection off the rows.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				SelectedIndex = IndexFromPoint(e.X, e.Y);
			base.OnMouseDown(e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			TopIndex -= e.Delta / 40;
			base.OnMouseWheel(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ContentUpdated();
		}
	}
}
