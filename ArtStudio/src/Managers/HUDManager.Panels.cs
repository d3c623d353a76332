using System;
using System.Drawing;
using System.Windows.Forms;

using ArtStudio.HUD;

namespace ArtStudio.Managers
{
    partial class HUDManager
    {
        #region Attributes
        /// <summary>
        /// Left edge of the column that panels without saved bounds are stacked in, and the top of
        /// the next panel in it (screen coordinates).
        /// </summary>
        int m_PanelColumnLeft;
        int m_NextPanelTop;
        #endregion

        #region Methods

        /// <summary>
        /// Creates a panel owned by Window, lists it as a checked item under the Windows menu
        /// (menu item and panel hold each other in their Tag), places it and shows it. Empty
        /// bounds stack the panel in columns to the right of relativeTo (panelIndex counts the
        /// panels stacked so far, maxPanelWidth is the width of the current column): a new column
        /// starts when the next panel would pass the bottom of the screen.
        /// </summary>
        T CreatePanel<T>(Form Window, Control relativeTo, Rectangle bounds) where T : ToolPanel, new()
        {
            T panel = new T();
            panel.Owner = Window;

            ToolStripMenuItem item = new ToolStripMenuItem(panel.Caption, panel.MenuImage);
            item.CheckOnClick = true;
            // Checked before the handlers are hooked: the panel is shown below, and mono does not
            // always raise VisibleChanged for it.
            item.Checked = true;
            item.Tag = panel;
            panel.Tag = item;
            item.CheckedChanged += new EventHandler(OnMenuCheckedChanged);
            panel.VisibleChanged += new EventHandler(OnPanelVisibleChanged);
            panel.FormClosing += new FormClosingEventHandler(OnPanelClosing);
            m_Menu.DropDownItems.Add(item);

            if (bounds.IsEmpty)
            {
                Rectangle area = relativeTo.RectangleToScreen(relativeTo.ClientRectangle);
                Rectangle screen = Screen.FromRectangle(area).WorkingArea;

                if (panelIndex == 0 || m_NextPanelTop + panel.Height > screen.Bottom)
                {
                    m_PanelColumnLeft = (panelIndex == 0) ? area.Right : m_PanelColumnLeft + maxPanelWidth;
                    m_NextPanelTop = Math.Max(area.Top, screen.Top);
                    maxPanelWidth = 0;
                }
                // Kept on the screen when the column lies past its right edge.
                panel.Location = new Point(Math.Max(screen.Left, Math.Min(m_PanelColumnLeft, screen.Right - panel.Width)), m_NextPanelTop);
                m_NextPanelTop += panel.Height;
                maxPanelWidth = Math.Max(maxPanelWidth, panel.Width);
                panelIndex++;
            }
            else
            {
                panel.DesktopBounds = bounds;
            }

            panel.Show();

            // Subscribed once, however many panels are created.
            Window.FormClosing -= new FormClosingEventHandler(SaveSettings);
            Window.FormClosing += new FormClosingEventHandler(SaveSettings);

            return panel;
        }

        #endregion
    }
}
