/*
 * Exercises the CustomList control and its item collection without showing a window. TestList sets
 * a 200 × 100 client with 25-pixel rows, so four rows are visible at once; it records the bounds
 * of every background and item it paints and exposes left clicks. The tests cover hit testing and
 * TopIndex clamping, painting of the visible rows, SelectedChanged and AvoidEmptySelection,
 * ContentChanged counts, and GdiObject's colour packing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Pelravik.Windows.Forms;
using Xunit;

namespace Tests
{
	public class PelravikTests
	{
		class TestList : CustomList<string>
		{
			public List<Rectangle> Backgrounds = new List<Rectangle>();
			public List<Rectangle> Drawn = new List<Rectangle>();

			public TestList(int count)
			{
				Size = new Size(200, 100);
				ItemHeight = 25;
				for (int i = 0; i < count; i++)
					Items.Add("item " + i);
			}

			public void Press(int x, int y)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			}

			/// <summary>
			/// The row's position comes from the Graphics translation, so a recorded rectangle can
			/// be compared with the item bounds painted at that moment.
			/// </summary>
			protected override void BackgroundDrawing(Graphics g, int Width, int Height)
			{
				using (System.Drawing.Drawing2D.Matrix m = g.Transform)
					Backgrounds.Add(new Rectangle((int)m.OffsetX, (int)m.OffsetY, Width, Height));
			}

			protected override void OnDrawItem(DrawItemEventArgs e)
			{
				base.OnDrawItem(e);
				Drawn.Add(e.Bounds);
			}
		}

		[Fact]
		public void CustomListCollection_RaisesContentChangedOncePerChange()
		{
			CustomListCollection<int> c = new CustomListCollection<int>();
			int raised = 0;
			c.ContentChanged += delegate { raised++; };
			// Adding nothing and removing a missing item still count as one change each.
			Action[] changes =
			{
				() => c.Add(1), () => c.AddRange(new[] { 2, 3 }), () => c.AddRange(new int[0]), () => c.Insert(0, 4),
				() => c.Remove(2), () => c.Remove(99), () => c.RemoveAt(0), () => c.Clear(),
			};
			for (int i = 0; i < changes.Length; i++)
			{
				changes[i]();
				Assert.Equal(i + 1, raised);
			}
			Assert.Equal(0, c.Count);
		}

		[Fact]
		public void GdiObject_RGB_PacksRedInLowByte()
		{
			// Alpha 0x78 is dropped; red 0x12 goes in the low byte, green next, and blue 0x56
			// highest.
			Assert.Equal(0x563412u, GdiObject.RGB(Color.FromArgb(0x78, 0x12, 0x34, 0x56)));
		}

		[Fact]
		public void CustomList_HitTestingFollowsRowsAndScrolling()
		{
			using (TestList list = new TestList(10))
			{
				int scrolled = 0;
				list.Scroll += delegate { scrolled++; };
				// Row = top index + y / 25: y 30 is row 1, while y −1 and x 199 hit nothing when
				// there are ten rows.
				Assert.Equal(1, list.IndexFromPoint(10, 30));
				Assert.Equal(ListBox.NoMatches, list.IndexFromPoint(new Point(10, -1)));
				Assert.Equal(ListBox.NoMatches, list.IndexFromPoint(199, 10));

				list.TopIndex = 3;
				Assert.Equal(1, scrolled);
				// After scrolling to 3, y 30 is row 3 + 1 = 4, whose rectangle starts at 25.
				Assert.Equal(4, list.IndexFromPoint(new Point(10, 30)));
				Rectangle r = list.GetItemRectangle(4);
				Assert.Equal(25, r.Y);
				Assert.True(r.Contains(10, 30));

				// The top index is clamped to 0..count − 4, here 6; both clamped sets still raise
				// Scroll, three in all.
				list.TopIndex = 50;
				Assert.Equal(6, list.TopIndex);
				list.TopIndex = -1;
				Assert.Equal(0, list.TopIndex);
				Assert.Equal(3, scrolled);
			}
			using (TestList list = new TestList(2))
			{
				// With only two rows, x 199 does hit; y 60 lies below the last row, and nothing
				// can scroll.
				Assert.Equal(1, list.IndexFromPoint(199, 30));
				Assert.Equal(ListBox.NoMatches, list.IndexFromPoint(10, 60));
				list.TopIndex = 1;
				Assert.Equal(0, list.TopIndex);
			}
		}

		[Fact]
		public void CustomList_PaintsEachVisibleRowBackgroundThenItem()
		{
			using (TestList list = new TestList(10))
			using (Bitmap bmp = new Bitmap(200, 100))
			{
				list.TopIndex = 2;
				// From top 2, rows 2 to 5 are painted, each background on its item's rectangle.
				list.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 100));
				Assert.Equal(4, list.Drawn.Count);
				for (int i = 0; i < 4; i++)
				{
					Assert.Equal(list.GetItemRectangle(i + 2), list.Drawn[i]);
					Assert.Equal(list.Drawn[i], list.Backgrounds[i]);
				}
			}
		}

		[Fact]
		public void CustomList_SelectionRaisesSelectedChanged()
		{
			using (TestList list = new TestList(10))
			{
				int changed = 0;
				list.SelectedChanged += delegate { changed++; };
				list.SelectedIndex = 2;
				// Setting the same index again raises nothing.
				list.SelectedIndex = 2;
				Assert.Equal(1, changed);
				Assert.Equal("item 2", list.SelectedItem);

				// y 80 / 25 is row 3.
				list.Press(10, 80);
				Assert.Equal(3, list.SelectedIndex);
				Assert.Equal(2, changed);

				list.SelectedIndex = 9;
				// Selecting 9 scrolls it into view: the last page starts at 6.
				Assert.Equal(6, list.TopIndex);

				list.Items.RemoveAt(9);
				Assert.Equal(-1, list.SelectedIndex);
				Assert.Null(list.SelectedItem);

				list.SelectedIndex = 20;
				Assert.Equal(-1, list.SelectedIndex);

				// Inside BeginUpdate the selection survives clearing and refilling, since index 2
				// exists again, and no event is raised.
				list.BeginUpdate();
				list.SelectedIndex = 2;
				changed = 0;
				list.Items.Clear();
				list.Items.AddRange(new[] { "a", "b", "c" });
				list.EndUpdate();
				Assert.Equal(2, list.SelectedIndex);
				Assert.Equal(0, changed);

				// y 90 is row 3, past three items, so the selection clears.
				list.Press(10, 90);
				Assert.Equal(-1, list.SelectedIndex);
			}
		}

		[Fact]
		public void CustomList_AvoidEmptySelectionKeepsARowSelected()
		{
			using (TestList list = new TestList(3))
			{
				list.AvoidEmptySelection = true;
				list.SelectedIndex = 2;
				// −1 is refused while AvoidEmptySelection is on, as is a click below the rows.
				list.SelectedIndex = -1;
				Assert.Equal(2, list.SelectedIndex);
				list.Press(10, 90);
				Assert.Equal(2, list.SelectedIndex);

				list.Items.RemoveAt(2);
				// Removing the selected last row moves the selection to the new last row; an empty
				// list has none, and the first row added is selected.
				Assert.Equal(1, list.SelectedIndex);

				list.Items.Clear();
				Assert.Equal(-1, list.SelectedIndex);
				list.Items.Add("new");
				Assert.Equal(0, list.SelectedIndex);
			}
		}
	}
}
