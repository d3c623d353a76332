/*
 * Drives the tools panel: a tool grid plus a brush size slider and a transparency selector, kept
 * in step with BrushManager both ways. Local edits write both values to BrushManager and fire
 * BrushParamsChangedNotification; notifications from elsewhere copy BrushManager back into the
 * controls. ignoreBrushChangedNotification keeps the window's own notification from feeding back
 * into its controls. Tool choices go out as ToolSelectedNotification, and the tool set arrives
 * through AvailableToolsChangedNotification.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Notifications;
using ArtStudio.Windows.Forms;

namespace ArtStudio.HUD{
    internal partial class ToolsWindow : ToolPanel {
        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public ToolsWindow() {
            InitializeComponent();

            // The designer range of 5..250 is replaced before Value is assigned, so the stored
            // size is applied within BrushManager's bounds.
            sliderSize.Minimum = BrushManager.BrushMinSize;
            sliderSize.Maximum = BrushManager.BrushMaxSize;

            sliderSize.Value = Singleton<BrushManager>.Instance.BrushSize;

            Singleton<NotificationManager>.Instance.Subscribe<AvailableToolsChangedNotification>(OnAvailableToolsChanged);
            Singleton<NotificationManager>.Instance.Subscribe<BrushParamsChangedNotification>(OnBrushParameterChangedNotification);
        }

        /// <summary>
        /// Both controls are wired here, so each change rewrites size and flow together. Flow is
        /// the inverse of transparency: 0.25 transparency gives flow 0.75. The flag is raised
        /// around Fire so this window skips the notification if it comes back while the flag is
        /// set.
        /// </summary>
        void OnBrushParameterChanged(object sender, EventArgs e){
            this.ignoreBrushChangedNotification = true;
            Singleton<BrushManager>.Instance.BrushSize = this.sliderSize.Value;
            Singleton<BrushManager>.Instance.BrushFlow = 1 - this.alphaSelector.Value;
            Singleton<NotificationManager>.Instance.Fire(this, new BrushParamsChangedNotification());
            this.ignoreBrushChangedNotification = false;
        }
        #endregion

        #region MenuItems


        public override Image MenuImage{
            get { return Properties.Resources.Brush; }
        }
        #endregion

        #region Event Handlers


        private void OnMouseEventEnd(object sender, MouseEventArgs e){
            this.OnRelinquishFocus();
        }
        #endregion

        #region Private Members
        private Boolean ignoreBrushChangedNotification;
        #endregion

        #region Notifications' OnFire Handlers
        

        private void OnAvailableToolsChanged(object sender, AvailableToolsChangedNotification notification){
            this.toolsMatrix.Tools = notification.ToolsList;
        }

        /// <summary>
        /// Mirrors OnBrushParameterChanged in reverse: flow 0.75 shows as transparency 0.25.
        /// </summary>
        private void OnBrushParameterChangedNotification(object sender, BrushParamsChangedNotification notification){
            if (!ignoreBrushChangedNotification) {
                this.sliderSize.Value = Singleton<BrushManager>.Instance.BrushSize;
                this.alphaSelector.Value = 1 - Singleton<BrushManager>.Instance.BrushFlow;
            }
        }

        private void OnToolSelected(object sender, EventArgs e){
            // Brush parameters are disabled while Fill is selected and enabled for any other tool;
            // the selection notification fires in both cases.
            if (this.toolsMatrix.SelectedTool == AreaTool.Fill) {
                this.panelParams.Enabled = false;
            } else {
                this.panelParams.Enabled = true;
            }
            Singleton<NotificationManager>.Instance.Fire(this, new ToolSelectedNotification(this.toolsMatrix.SelectedTool));
        }
        #endregion
    }
}
