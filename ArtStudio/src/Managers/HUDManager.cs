/*
 * Keeps the four floating tool windows of the editor, creates them at their saved screen
 * rectangles and writes those rectangles back to SettingsHolder on request. A user's attempt to
 * close a tool window is turned into a hide, so the window object survives and can be shown again.
 * Menu items and panels point at each other through their Tag properties: checking an item shows
 * or hides its panel, and a panel's visibility change updates the item's check mark. Construct
 * must run before any handler, since every handler and SaveSettings reads the window fields it
 * fills.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SceneManagerLib;
using ArtStudio.Common;
using ArtStudio.HUD;

namespace ArtStudio.Managers
{
    partial class HUDManager : Singleton<HUDManager>
    {
        #region Attributes  
        ToolStripMenuItem m_Menu = null;

        LayersToolWindow m_LayersWindow;
        LayerParamsToolWindow m_ParamsWindow;
        ToolsWindow m_ToolsWindow;
        HistoryToolWindow m_HistoryWindow;

        Point ptDelta = new Point(0, 0);
        /// <summary>
        /// Re-entrancy guard shared by both sync handlers: setting panel.Visible raises
        /// VisibleChanged and setting item.Checked raises CheckedChanged, so without it each
        /// handler would trigger the other in a loop.
        /// </summary>
        bool m_bIgnoreHandlers = false;

        int panelIndex;
        int maxPanelWidth;
        #endregion
        #region Constructors        

        public HUDManager()
        {            
        }

        #endregion
        #region Methods

        /// <summary>
        /// Has the EventHandler signature so it can be attached to an event; it reads all four
        /// window fields, so it must not run before Construct has created them.
        /// </summary>
        private void SaveSettings(object sender, EventArgs e)
        {
            SettingsHolder.Instance.LayersToolRect = m_LayersWindow.DesktopBounds;
            SettingsHolder.Instance.ParamsToolRect = m_ParamsWindow.DesktopBounds;
            SettingsHolder.Instance.ToolsToolRect = m_ToolsWindow.DesktopBounds;
            SettingsHolder.Instance.HistoryToolRect = m_HistoryWindow.DesktopBounds;
        }

        private void OnPanelClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is cancelled; any other close reason lets the form
            // close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                ToolPanel panel = sender as ToolPanel;

                if (panel != null)
                {
                    // Cancelling the close keeps the panel alive, and hiding it then fires
                    // OnPanelVisibleChanged, which unchecks the matching menu item.
                    e.Cancel = true;
                    panel.Hide();
                }
            }
        }

        void OnMenuCheckedChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreHandlers)
                return;
            m_bIgnoreHandlers = true;
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item != null)
            {
                // The menu item's Tag is expected to hold its ToolPanel; any other Tag makes the
                // click a no-op.
                ToolPanel panel = item.Tag as ToolPanel;
                if (panel != null)
                {
                    panel.Visible = item.Checked;
                    panel.OnRelinquishFocus();
                }
            }
            m_bIgnoreHandlers = false;
        }

        void OnPanelVisibleChanged(object sender, EventArgs e)
        {
            if (m_bIgnoreHandlers)
                return;
            m_bIgnoreHandlers = true;
            ToolPanel panel = sender as ToolPanel;
            if (panel != null)
            {
                // Mirror of OnMenuCheckedChanged: here the panel's Tag is expected to hold its
                // menu item.
                ToolStripMenuItem item = panel.Tag as ToolStripMenuItem;
                if (item != null)
                    item.Checked = panel.Visible;
            }
            m_bIgnoreHandlers = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Stores the menu and creates the tools, layers, params and history windows, in that
        /// order, each from its rectangle last saved in SettingsHolder.
        /// </summary>
        public void Construct(Form Window, ToolStripMenuItem Menu, Control relativeTo)
        {
            m_Menu = Menu;

            // create tool windows
            m_ToolsWindow = CreatePanel<ToolsWindow>(Window, relativeTo, SettingsHolder.Instance.ToolsToolRect);
            m_LayersWindow = CreatePanel<LayersToolWindow>(Window, relativeTo, SettingsHolder.Instance.LayersToolRect);
            m_ParamsWindow = CreatePanel<LayerParamsToolWindow>(Window, relativeTo, SettingsHolder.Instance.ParamsToolRect);
            m_HistoryWindow = CreatePanel<HistoryToolWindow>(Window, relativeTo, SettingsHolder.Instance.HistoryToolRect);
        }

        #endregion
    }
}
