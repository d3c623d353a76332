/*
 * Provides a layer list where each row is a LayerItem with a visibility flag, shown as an eye icon
 * near the row's right edge. A click inside the eye box flips that flag, repaints the list and
 * raises ItemVisbleChanged with the new flag and the row index. Row drawing adds the eye and a
 * line marking DropIndex. Background drawing adds a layer icon and a matching empty box. The click
 * box and the drawn eye use fixed offsets from the right edge, so a change to one needs the same
 * change to the other.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Pelravik.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms;

namespace ArtStudio.Controls
{
    /// <summary>
    /// ToString returns Text, so the layer's name is what shows wherever the item is turned into a
    /// string.
    /// </summary>
    public class LayerItem
    {
        public string Text = string.Empty;
        public bool Visible = true;

        public LayerItem(string text)
        {
            this.Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Carries a row's visibility as it is after the toggle, together with that row's index in
    /// Items.
    /// </summary>
    public class VisibleEventArgs : EventArgs
    {
        public bool Visible;
        public int Index;

        public VisibleEventArgs(bool visible, int index)
        {
            this.Visible = visible;
            this.Index = index;
        }
    }

    public class LayersList : CustomList<LayerItem>
    {
        #region fields
        private Image m_LayerImage;
        private Image m_EyeImage;

        /// <summary>
        /// Backing delegate for ItemVisbleChanged; the event's add and remove are Synchronized, so
        /// they lock on this list instance.
        /// </summary>
        private ItemVisibleChangedHandler m_ItemVisibleChanged;
        #endregion

        #region properties
        [Category("Appearance")]
        public Image LayerImage
        {
            get { return m_LayerImage; }
            set { m_LayerImage = value; }
        }

        [Category("Appearance")]
        public Image EyeImage
        {
            get { return m_EyeImage; }
            set { m_EyeImage = value; }
        }

        #endregion

        public LayersList()
        {
            InitializeComponent();
        }

        #region events
        public event ItemVisibleChangedHandler ItemVisbleChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_ItemVisibleChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_ItemVisibleChanged -= value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Repaints first so the eye icon matches the new flag, then calls subscribers; a null
        /// delegate means nobody has subscribed.
        /// </summary>
        protected virtual void OnItemVisibleChanged(object sender, VisibleEventArgs e)
        {
            Invalidate();

            if (m_ItemVisibleChanged != null)
                m_ItemVisibleChanged(sender, e);
        }
        #endregion

        #region overrides
        protected override void OnMouseClick(MouseEventArgs e)
        {
            int index = this.IndexFromPoint(e.X, e.Y);

            // A click below the last row gives NoMatches and does nothing.
            if (index != ListBox.NoMatches)
            {
                Rectangle rc = GetItemRectangle(index);
                // Builds the 19x19 hit box 23 pixels in from the row's right edge and 3 pixels
                // below its top. For a row at 0,0 that is 200 wide, the box covers x from 177 to
                // 195 and y from 3 to 21, because Contains excludes the far edges.
                rc.Offset(rc.Width - 23, 3);
                rc.Width = 19;
                rc.Height = 19;

                if (rc.Contains(e.X, e.Y))
                {
                    this.Items[index].Visible = !this.Items[index].Visible;
                    OnItemVisibleChanged(this, new VisibleEventArgs(this.Items[index].Visible, index));
                }
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            LayerItem item = this.Items[e.Index];

            // The 16x16 eye sits 21 pixels in from the right and 5 down, inside the 19x19 hit box.
            if (m_EyeImage != null && item.Visible)
                e.Graphics.DrawImage(m_EyeImage, e.Bounds.Left + e.Bounds.Width - 21, e.Bounds.Top + 5, 16, 16);

            // Marks the drop position with a line, but not on the selected row itself. The line
            // goes on the top edge when the selected row is below the drop row, and on the bottom
            // edge otherwise.
            if (e.Index == this.DropIndex && e.Index != this.SelectedIndex)
            {
                int y = 0;

                if (this.SelectedIndex > this.DropIndex)
                    y = e.Bounds.Top;
                else
                    y = e.Bounds.Bottom-1;

                e.Graphics.DrawLine(Pens.Black, e.Bounds.X, y, e.Bounds.Right, y);
            }
        }

        protected override void BackgroundDrawing(Graphics g, int Width, int Height)
        {
            base.BackgroundDrawing(g, Width, Height);

            if (m_LayerImage != null)
                g.DrawImage(m_LayerImage, 2, 2, 22, 22);

            Brush brush = new SolidBrush(Color.White);
            Pen border = new Pen(SystemColors.ControlDark);

            // The outline uses the same right-edge offset and size as a row's hit box, and the
            // white fill sits one pixel inside the border.
            g.DrawRectangle(border, Width - 23, 3, 19, 19);
            g.FillRectangle(brush, Width - 22, 4, 17, 17);

            g.DrawLine(border, 0, 0, Width, 0);
            g.DrawLine(border, 0, Height, Width, Height);
            brush.Dispose();
            border.Dispose();
        }

        #endregion

        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }

    #region delegates
    public delegate void ItemVisibleChangedHandler(object sender, VisibleEventArgs e);
    #endregion
}
