/*
 * Keeps a numbered list of recent file paths inside a drop-down menu, placed just below a given
 * separator. Each path is a RecentObject menu item, and RecentProjectsManager keeps its own list
 * in the same order as those menu items. Add either places a new path or moves a known one to the
 * top or bottom, renumbers every entry and trims the list to the maximum. Clicking an entry raises
 * RecentSelected with that entry's path, and a disabled placeholder item stands in while the list
 * is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ArtStudio.Properties;
using System.IO;

namespace ArtStudio.Controls.RecentFiles
{
    /// <summary>
    /// Menu entry for one recent path; the path is fixed at construction and its full text is shown
    /// as the tooltip.
    /// </summary>
    class RecentObject : ToolStripMenuItem
    {
        #region Members
        int m_Index;
        string m_Path;
        #endregion

        public string Path { get { return m_Path; } }

        public int Index
        {
            get { return m_Index; }
            // Rebuilds the caption only when the number changes, e.g. index 2 for a path ending in
            // pic.png gives "&2. pic.png", where the ampersand makes the digit the access key.
            set
            {
                if (value != m_Index)
                {
                    m_Index = value;
                    this.Text = string.Format("&{0}. {1}", m_Index, System.IO.Path.GetFileName(m_Path));
                }
            }
        }

        public RecentObject(string Path)
        {
            m_Path = Path;
            ToolTipText = Path;
            AutoToolTip = true;
            Index = 0;
        }
    }

    class RecentSelectedEventArgs : EventArgs
    {
        string m_Path;

        public string Path { get { return m_Path; } }

        public RecentSelectedEventArgs(string Path)
        {
            m_Path = Path;
        }
    }

    class RecentProjectsManager
    {
        #region Vars
        int m_MaxRecentCount;

        ToolStripItem m_TopSeparator;
        ToolStripItem m_BottomSeparator;
        ToolStripMenuItem m_Menu;
        ToolStripMenuItem m_RecentBlank;

        List<RecentObject> m_RecentList;
        #endregion

        public List<string> RecentFiles
        {
            // Returns a new list of paths in menu order, so changing it leaves the menu untouched.
            get
            {
                List<string> temp = new List<string>();
                foreach (RecentObject o in m_RecentList)
                {
                    temp.Add(o.Path);
                }
                return temp;
            }
            set
            {
                // Empties from the bottom, then appends the given paths in order through Add, so
                // null, empty and repeated paths are dropped there.
                while (m_RecentList.Count > 0)
                {
                    PopLastItem();
                }
                AddRange(value.ToArray());
            }
        }
        /// <summary>
        /// Recent entries start here, so list position i sits at menu position TopInsertIndex + i.
        /// </summary>
        int TopInsertIndex
        {
            get 
            {
                return m_Menu.DropDownItems.IndexOf(m_TopSeparator) + 1;
            }
        }

        #region Events/Handles

        public event RecentSelectedHandler RecentSelected;

        protected virtual void OnRecentClicked(RecentSelectedEventArgs e)
        {
            if (RecentSelected != null)
            {
                RecentSelected(this, e);
            }
        }
        #endregion


        /// <summary>
        /// Removing the item first keeps an existing entry from appearing twice, and Index is
        /// counted after that removal; afterwards every entry is renumbered starting from 1.
        /// </summary>
        void InsertItem(RecentObject item, int Index)
        {
            m_RecentList.Remove(item);
            m_Menu.DropDownItems.Remove(item);

            m_RecentList.Insert(Index, item);
            m_Menu.DropDownItems.Insert(TopInsertIndex + Index, item);

            int i = 0;
            foreach (RecentObject o in m_RecentList)
            {
                o.Index = ++i;
            }
        }
        /// <summary>
        /// Drops the bottom entry from both the list and the menu, and expects at least one entry
        /// to remain before the call.
        /// </summary>
        void PopLastItem()
        {
            m_Menu.DropDownItems.Remove(m_RecentList[m_RecentList.Count - 1]);
            m_RecentList.RemoveAt(m_RecentList.Count - 1);
            if (m_RecentList.Count == 0)
            {
                m_RecentBlank.Visible = true;
            }
        }
        /// <summary>
        /// Linear search by exact, case-sensitive match; returns null when no entry has the path.
        /// </summary>
        RecentObject ItemByPath(string path)
        {
            foreach (RecentObject o in m_RecentList)
            {
                if (o.Path == path)
                {
                    return o;
                }
            }
            return null;
        }

        public RecentProjectsManager(ToolStripItem TopSeparator, ToolStripItem BottomSeparator, int MaxRecentCount)
        {
            // The menu is the separator's owner item, so the separator must already sit in a
            // drop-down menu.
            m_Menu = (TopSeparator.OwnerItem as ToolStripMenuItem);
            m_TopSeparator = TopSeparator;
            m_BottomSeparator = BottomSeparator;
            m_MaxRecentCount = MaxRecentCount;

            m_RecentList = new List<RecentObject>();

            m_RecentBlank = new ToolStripMenuItem(Resources.strRecent_Blank);
            m_RecentBlank.Enabled = false;
            m_Menu.DropDownItems.Insert(TopInsertIndex, m_RecentBlank);
        }
        void MenuItemClicked(object sender, EventArgs e)
        {
            if (sender is RecentObject)
            {
                this.OnRecentClicked(new RecentSelectedEventArgs((sender as RecentObject).Path));
            }
        }
        /// <summary>
        /// A known path is moved rather than added again; a new one gets the click handler, and
        /// then entries are removed from the bottom until at most m_MaxRecentCount remain, e.g.
        /// with a maximum of 5, adding a sixth path to the top drops the bottom entry.
        /// </summary>
        public void Add(string Path, bool toTop)
        {
            lock (this)
            {
                if (string.IsNullOrEmpty(Path))
                {
                    return;
                }

                RecentObject temp;
                temp = ItemByPath(Path);
                if (temp != null)
                {
                    if (toTop)
                    {
                        InsertItem(temp, 0);
                    }
                    else
                    {
                        InsertItem(temp, m_RecentList.Count);
                    }
                }
                else
                {
                    temp = new RecentObject(Path);
                    temp.Click += new EventHandler(MenuItemClicked);

                    if (toTop)
                    {
                        InsertItem(temp, 0);
                    }
                    else
                    {
                        InsertItem(temp, m_RecentList.Count);
                    }
                    while (m_RecentList.Count > m_MaxRecentCount)
                    {
                        PopLastItem();
                    }
                }
                m_RecentBlank.Visible = m_Menu.DropDownItems.Count == 0;
            }
        }
        /// <summary>
        /// Appends in array order, so the first path is numbered 1; once the maximum is reached,
        /// each further new path is added at the bottom and immediately removed again.
        /// </summary>
        public void AddRange(string[] Projects)
        {
            foreach (string s in Projects)
            {
                Add(s, false);
            }
        }
    }
}
