using System;
using System.Drawing;
using System.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.UndoRedo;


namespace ArtStudio.HUD {
    /// <summary>
    /// Docks to the main window, displaying the actions performed
    /// </summary>
    internal partial class HistoryToolWindow : ToolPanel {

        #region Private Members

        /// <summary>
        /// True while this window moves the stack position. ActionProceed and LoadActionsList then
        /// do nothing, and the list is rebuilt once afterwards.
        /// </summary>
        private Boolean bIgnoreHandles;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public HistoryToolWindow() {
            this.InitializeComponent();
            LoadActionsList();

            Singleton<UndoRedoManager>.Instance.ActionProceed += new EventHandler(this.ActionProceed);
        }

        #endregion

        #region MenuItems
        public override Image MenuImage {
            get { return Properties.Resources.History; }
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Updates the actions list
        /// </summary>
        private void LoadActionsList() {
            if (!bIgnoreHandles) {
                this.historyList.BeginUpdate();
                this.historyList.Items.Clear();

                // Add initial 'action'
                this.historyList.Items.Add(ActionDescriptor.InitialAction);

                this.historyList.Items.AddRange(Singleton<UndoRedoManager>.Instance.ActionsList);

                this.historyList.EndUpdate();

                // Item 0 is the initial entry, so list index = stack position + 1: position -1
                // selects item 0, and position 2 selects item 3.
                this.historyList.SelectedIndex = Singleton<UndoRedoManager>.Instance.StackPosition + 1;
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Updates the list control, when a new action is pushed on the stack
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActionProceed(object sender, EventArgs e) {
            if (!this.bIgnoreHandles) {
                this.LoadActionsList();
            }
        }

        /// <summary>
        /// Changes the stack position coming back to a specified previous actions
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnActionSelected(object sender, EventArgs e) {
            // An empty selection falls back to the current entry instead of changing the stack.
            if (this.historyList.SelectedIndex == -1) {
                this.historyList.SelectedIndex = Singleton<UndoRedoManager>.Instance.StackPosition + 1;
                return;
            }

            if (!this.bIgnoreHandles) {
                this.bIgnoreHandles = true;

                // This is the inverse of the mapping in LoadActionsList: item 3 sets position 2,
                // and item 0 sets -1.
                Singleton<UndoRedoManager>.Instance.StackPosition = this.historyList.SelectedIndex - 1;

                this.bIgnoreHandles = false;
                // The reload must come after the flag is cleared, because LoadActionsList skips
                // its work while the flag is set.
                this.LoadActionsList();

                this.OnRelinquishFocus();
            }
        }

        /// <summary>
        /// Relinquishes focus on mouse up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseUp(object sender, MouseEventArgs e) {
            this.OnRelinquishFocus();
        }
        #endregion
    }
}
