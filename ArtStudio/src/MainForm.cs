/*
 * The main editor window builds its menu, toolbar, zoom box and work area, and routes each command
 * to shared singleton managers such as SceneManager, UndoRedoManager, NotificationManager and
 * BrushManager. The constructor only creates the controls. Initialize must run next, because it
 * creates the recent-projects list that SceneLoaded and SaveSettings use, and it loads the
 * graphics library. The Load handler then checks that library, starts rendering, checks the
 * license, and opens either the startup file or the startup dialog. Scene, undo and layer events
 * keep the caption, the undo/redo items and the mask controls in step with the scene. Closing asks
 * the user to confirm unless CloseWithoutConfirmation has set m_bIgnoreExitQuestion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security;
using System.Windows.Forms;

using Pelravik.Windows.Forms;

using SceneManagerLib;
using ArtStudio.Common;
using ArtStudio.Notifications;
using ArtStudio.Managers;
using ArtStudio.Common.Win32;
using ArtStudio.Controls.RecentFiles;


namespace ArtStudio
{
	/// <summary>
	/// <see cref="MainForm"/> is the main form of the application.
	/// </summary>
    partial class MainForm : Form
    {
        #region Private variables

		/// <summary>
		/// Flag to specify whether the application is activated or not.
		/// </summary>
        private bool appActive = false;

		/// <summary>
		/// Flag to specify whether the exit question is ignored or not.
		/// </summary>
		private bool m_bIgnoreExitQuestion = false;

        #endregion

        #region Private readonly

		/// <summary>
        /// Recent projects manager.
        /// </summary>
        private RecentProjectsManager m_Recents = null;

		/// <summary>
		/// Maximum count of recent projects.
		/// </summary>
		private const int MaxRecentFiles = 7;

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Used components.
		/// </summary>
		private IContainer components;

		private System.Windows.Forms.MenuStrip MainMenu;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		/// <summary>
		/// Initialize passes this separator to RecentProjectsManager together with
		/// toolSeparatorRecentTop, so the two separators bound the recent-file entries in the File
		/// menu.
		/// </summary>
		private System.Windows.Forms.ToolStripSeparator toolSeparatorRecentBottom;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsbUndo;
		private System.Windows.Forms.ToolStripMenuItem tsbRedo;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem panelsWindowsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsmiStartupDialog;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
		private System.Windows.Forms.ToolStripMenuItem zoomToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem zoomOutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem zoomNormalToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem maskToolStripMenuItem;
		/// <summary>
		/// The menu item does not change mask visibility itself: its click flips
		/// bnToggleMask.Checked, and the button's CheckedChanged handler updates the scene.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem tsbToggleMask;
		private System.Windows.Forms.ToolStripMenuItem tsbFillMask;
		private System.Windows.Forms.ToolStripMenuItem tsbClearMask;
		private System.Windows.Forms.ToolStripMenuItem tsbImportMask;
		private System.Windows.Forms.ToolStripMenuItem tsbExportMask;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem tsbRegistration;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		private System.Windows.Forms.ToolStrip MainTool;
		private System.Windows.Forms.ToolStripButton bnNew;
		private System.Windows.Forms.ToolStripButton bnOpen;
		private System.Windows.Forms.ToolStripButton bnSave;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton bnUndo;
		private System.Windows.Forms.ToolStripButton bnRedo;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
		/// <summary>
		/// The checked state of this button holds mask visibility, and OnMaskVisibilityChanged
		/// copies it to Scene.Instance.MaskVisible.
		/// </summary>
		private System.Windows.Forms.ToolStripButton bnToggleMask;
		private System.Windows.Forms.ToolStripButton fastMask;
		private System.Windows.Forms.ToolStripButton bnFillMask;
		private System.Windows.Forms.ToolStripButton bnClearMask;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		/// <summary>
		/// The selected index of this list is the zoom level; zoom in and zoom out step through its
		/// entries, and OnZoomChanged applies the selected entry to WorkArea.
		/// </summary>
		private System.Windows.Forms.ToolStripComboBox cbZoom;
		private System.Windows.Forms.ToolStripButton bnZoomMin;
		private System.Windows.Forms.ToolStripButton bnZoomMax;
		private System.Windows.Forms.ToolStripButton bnZoomAll;
		private ArtStudio.Windows.Forms.WorkAreaPanel WorkArea;
		private System.Windows.Forms.ImageList ilImages;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
		/// <summary>
		/// Each export item's Tag holds the full type name of its export dialog, and OnExportScene
		/// reads that Tag to create the dialog.
		/// </summary>
		private System.Windows.Forms.ToolStripMenuItem bnToExe;
		private System.Windows.Forms.ToolStripMenuItem bnToScr;
		private System.Windows.Forms.ToolStripMenuItem bnToSwf;
		private System.Windows.Forms.ToolStripMenuItem bnToGif;
		private System.Windows.Forms.ToolStripMenuItem tsbExportToVideo;
		private System.Windows.Forms.ToolStripMenuItem bnToImg;
		/// <summary>
		/// SceneChanged shows this centred button only while the scene has no image.
		/// </summary>
		private System.Windows.Forms.Button bnImageOpenHelper;
		private System.Windows.Forms.ToolStripMenuItem onlineHelpToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator toolSeparatorRecentTop;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		/// <summary>
		/// This toolbar button is hidden; its click handler opens the PerfomanceOptimizer dialog.
		/// </summary>
		private System.Windows.Forms.ToolStripButton toolStripButton1;

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">Specify whether the resources should be disposed or not.</param>
		protected override void Dispose(bool disposing)
		{
			// components owns ilImages, which InitializeComponent creates with that container, so
			// disposing the container releases the image list as well.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// The base Form disposes the child controls, including the menu, the toolbar and
			// WorkArea.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.MainMenu = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.bnToExe = new System.Windows.Forms.ToolStripMenuItem();
			this.bnToScr = new System.Windows.Forms.ToolStripMenuItem();
			this.bnToSwf = new System.Windows.Forms.ToolStripMenuItem();
			this.bnToGif = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbExportToVideo = new System.Windows.Forms.ToolStripMenuItem();
			this.bnToImg = new System.Windows.Forms.ToolStripMenuItem();
			this.toolSeparatorRecentTop = new System.Windows.Forms.ToolStripSeparator();
			this.toolSeparatorRecentBottom = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelsWindowsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsmiStartupDialog = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
			this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.zoomNormalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.maskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbToggleMask = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbFillMask = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbClearMask = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbImportMask = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbExportMask = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlineHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.tsbRegistration = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.MainTool = new System.Windows.Forms.ToolStrip();
			this.bnNew = new System.Windows.Forms.ToolStripButton();
			this.bnOpen = new System.Windows.Forms.ToolStripButton();
			this.bnSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.bnUndo = new System.Windows.Forms.ToolStripButton();
			this.bnRedo = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
			this.bnToggleMask = new System.Windows.Forms.ToolStripButton();
			this.fastMask = new System.Windows.Forms.ToolStripButton();
			this.bnFillMask = new System.Windows.Forms.ToolStripButton();
			this.bnClearMask = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.cbZoom = new System.Windows.Forms.ToolStripComboBox();
			this.bnZoomMin = new System.Windows.Forms.ToolStripButton();
			this.bnZoomMax = new System.Windows.Forms.ToolStripButton();
			this.bnZoomAll = new System.Windows.Forms.ToolStripButton();
			this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
			this.ilImages = new System.Windows.Forms.ImageList(this.components);
			this.bnImageOpenHelper = new System.Windows.Forms.Button();
			this.WorkArea = new ArtStudio.Windows.Forms.WorkAreaPanel();
			this.MainMenu.SuspendLayout();
			this.MainTool.SuspendLayout();
			this.SuspendLayout();
			// 
			// MainMenu
			// 
			this.MainMenu.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
			this.MainMenu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.MainMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.MainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.maskToolStripMenuItem,
            this.helpToolStripMenuItem});
			this.MainMenu.Location = new System.Drawing.Point(0, 0);
			this.MainMenu.Name = "MainMenu";
			this.MainMenu.Size = new System.Drawing.Size(835, 24);
			this.MainMenu.TabIndex = 1;
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.toolSeparatorRecentTop,
            this.toolSeparatorRecentBottom,
            this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
			this.fileToolStripMenuItem.Text = "File";
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.New;
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N)));
			this.newToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.newToolStripMenuItem.Text = "New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.OnNewScene);
			// 
			// openToolStripMenuItem
			// 
			this.openToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.Open;
			this.openToolStripMenuItem.Name = "openToolStripMenuItem";
			this.openToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
			this.openToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.openToolStripMenuItem.Text = "Load";
			this.openToolStripMenuItem.Click += new System.EventHandler(this.OnLoadScene);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.Save;
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
			this.saveToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.saveToolStripMenuItem.Text = "Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.OnSaveScene);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.SaveAs;
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.saveAsToolStripMenuItem.Text = "Save as ...";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.OnSaveSceneAs);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bnToExe,
            this.bnToScr,
            this.bnToSwf,
            this.bnToGif,
            this.tsbExportToVideo,
            this.bnToImg});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(148, 22);
			this.toolStripMenuItem1.Text = "Export";
			// 
			// bnToExe
			// 
			this.bnToExe.Image = global::ArtStudio.Properties.Resources.EXE;
			this.bnToExe.Name = "bnToExe";
			this.bnToExe.Size = new System.Drawing.Size(212, 22);
			this.bnToExe.Tag = "ArtStudio.Dialogs.Export.ExeDialog";
			this.bnToExe.Text = "Executable (*.exe) ...";
			this.bnToExe.Click += new System.EventHandler(this.OnExportScene);
			// 
			// bnToScr
			// 
			this.bnToScr.Image = global::ArtStudio.Properties.Resources.SCR;
			this.bnToScr.Name = "bnToScr";
			this.bnToScr.Size = new System.Drawing.Size(212, 22);
			this.bnToScr.Tag = "ArtStudio.Dialogs.Export.ScrDialog";
			this.bnToScr.Text = "Screen saver (*.scr) ...";
			this.bnToScr.Click += new System.EventHandler(this.OnExportScene);
			// 
			// bnToSwf
			// 
			this.bnToSwf.Image = global::ArtStudio.Properties.Resources.SFW;
			this.bnToSwf.Name = "bnToSwf";
			this.bnToSwf.Size = new System.Drawing.Size(212, 22);
			this.bnToSwf.Tag = "ArtStudio.Dialogs.Export.SwfDialog";
			this.bnToSwf.Text = "Flash animation (*.swf) ...";
			this.bnToSwf.Click += new System.EventHandler(this.OnExportScene);
			// 
			// bnToGif
			// 
			this.bnToGif.Image = global::ArtStudio.Properties.Resources.GIF;
			this.bnToGif.Name = "bnToGif";
			this.bnToGif.Size = new System.Drawing.Size(212, 22);
			this.bnToGif.Tag = "ArtStudio.Dialogs.Export.GifDialog";
			this.bnToGif.Text = "GIF animation (*.gif) ...";
			this.bnToGif.Click += new System.EventHandler(this.OnExportScene);
			// 
			// tsbExportToVideo
			// 
			this.tsbExportToVideo.Image = global::ArtStudio.Properties.Resources.AVI;
			this.tsbExportToVideo.Name = "tsbExportToVideo";
			this.tsbExportToVideo.Size = new System.Drawing.Size(212, 22);
			this.tsbExportToVideo.Tag = "ArtStudio.Dialogs.Export.AviDialog";
			this.tsbExportToVideo.Text = "Video (*.avi)...";
			this.tsbExportToVideo.Click += new System.EventHandler(this.OnExportScene);
			// 
			// bnToImg
			// 
			this.bnToImg.Image = global::ArtStudio.Properties.Resources.Image;
			this.bnToImg.Name = "bnToImg";
			this.bnToImg.Size = new System.Drawing.Size(212, 22);
			this.bnToImg.Tag = "ArtStudio.Dialogs.Export.ImgDialog";
			this.bnToImg.Text = "Images ...";
			this.bnToImg.Click += new System.EventHandler(this.OnExportScene);
			// 
			// toolSeparatorRecentTop
			// 
			this.toolSeparatorRecentTop.Name = "toolSeparatorRecentTop";
			this.toolSeparatorRecentTop.Size = new System.Drawing.Size(145, 6);
			// 
			// toolSeparatorRecentBottom
			// 
			this.toolSeparatorRecentBottom.Name = "toolSeparatorRecentBottom";
			this.toolSeparatorRecentBottom.Size = new System.Drawing.Size(145, 6);
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.Exit;
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.OnExitClick);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbUndo,
            this.tsbRedo});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.editToolStripMenuItem.Text = "Edit";
			// 
			// tsbUndo
			// 
			this.tsbUndo.Enabled = false;
			this.tsbUndo.Image = global::ArtStudio.Properties.Resources.Undo;
			this.tsbUndo.Name = "tsbUndo";
			this.tsbUndo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
			this.tsbUndo.Size = new System.Drawing.Size(148, 22);
			this.tsbUndo.Text = "Undo";
			this.tsbUndo.Click += new System.EventHandler(this.OnUndoClick);
			// 
			// tsbRedo
			// 
			this.tsbRedo.Enabled = false;
			this.tsbRedo.Image = global::ArtStudio.Properties.Resources.Redo;
			this.tsbRedo.Name = "tsbRedo";
			this.tsbRedo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
			this.tsbRedo.Size = new System.Drawing.Size(148, 22);
			this.tsbRedo.Text = "Redo";
			this.tsbRedo.Click += new System.EventHandler(this.OnRedoClick);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.panelsWindowsToolStripMenuItem,
            this.toolStripSeparator10,
            this.zoomToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.zoomNormalToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
			this.viewToolStripMenuItem.Text = "View";
			// 
			// panelsWindowsToolStripMenuItem
			// 
			this.panelsWindowsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiStartupDialog,
            this.toolStripSeparator2});
			this.panelsWindowsToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.Windows;
			this.panelsWindowsToolStripMenuItem.Name = "panelsWindowsToolStripMenuItem";
			this.panelsWindowsToolStripMenuItem.Size = new System.Drawing.Size(250, 38);
			this.panelsWindowsToolStripMenuItem.Text = "Windows";
			// 
			// tsmiStartupDialog
			// 
			this.tsmiStartupDialog.Image = global::ArtStudio.Properties.Resources.Startup;
			this.tsmiStartupDialog.Name = "tsmiStartupDialog";
			this.tsmiStartupDialog.Size = new System.Drawing.Size(152, 22);
			this.tsmiStartupDialog.Text = "Startup dialog";
			this.tsmiStartupDialog.Click += new System.EventHandler(this.OnStartupClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(149, 6);
			// 
			// toolStripSeparator10
			// 
			this.toolStripSeparator10.Name = "toolStripSeparator10";
			this.toolStripSeparator10.Size = new System.Drawing.Size(247, 6);
			// 
			// zoomToolStripMenuItem
			// 
			this.zoomToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.ScaleUp;
			this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
			this.zoomToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Oemplus)));
			this.zoomToolStripMenuItem.Size = new System.Drawing.Size(250, 38);
			this.zoomToolStripMenuItem.Text = "Scale up";
			this.zoomToolStripMenuItem.Click += new System.EventHandler(this.OnZoomIn);
			// 
			// zoomOutToolStripMenuItem
			// 
			this.zoomOutToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.ScaleDown;
			this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
			this.zoomOutToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.OemMinus)));
			this.zoomOutToolStripMenuItem.Size = new System.Drawing.Size(250, 38);
			this.zoomOutToolStripMenuItem.Text = "Scale down";
			this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.OnZoomOut);
			// 
			// zoomNormalToolStripMenuItem
			// 
			this.zoomNormalToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.ScaleReal;
			this.zoomNormalToolStripMenuItem.Name = "zoomNormalToolStripMenuItem";
			this.zoomNormalToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D0)));
			this.zoomNormalToolStripMenuItem.Size = new System.Drawing.Size(250, 38);
			this.zoomNormalToolStripMenuItem.Text = "Scale to real image size";
			this.zoomNormalToolStripMenuItem.Click += new System.EventHandler(this.OnZoomTo100);
			// 
			// maskToolStripMenuItem
			// 
			this.maskToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbToggleMask,
            this.tsbFillMask,
            this.tsbClearMask,
            this.tsbImportMask,
            this.tsbExportMask});
			this.maskToolStripMenuItem.Name = "maskToolStripMenuItem";
			this.maskToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
			this.maskToolStripMenuItem.Text = "Mask";
			// 
			// tsbToggleMask
			// 
			this.tsbToggleMask.Enabled = false;
			this.tsbToggleMask.Image = global::ArtStudio.Properties.Resources.Mask;
			this.tsbToggleMask.Name = "tsbToggleMask";
			this.tsbToggleMask.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
			this.tsbToggleMask.Size = new System.Drawing.Size(192, 38);
			this.tsbToggleMask.Text = "Hide/Show";
			this.tsbToggleMask.Click += new System.EventHandler(this.OnShowHideMask);
			// 
			// tsbFillMask
			// 
			this.tsbFillMask.Enabled = false;
			this.tsbFillMask.Image = global::ArtStudio.Properties.Resources.FillMask;
			this.tsbFillMask.Name = "tsbFillMask";
			this.tsbFillMask.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
			this.tsbFillMask.Size = new System.Drawing.Size(192, 38);
			this.tsbFillMask.Text = "Fill";
			this.tsbFillMask.Click += new System.EventHandler(this.OnFillMask);
			// 
			// tsbClearMask
			// 
			this.tsbClearMask.Enabled = false;
			this.tsbClearMask.Image = global::ArtStudio.Properties.Resources.ClearMask;
			this.tsbClearMask.Name = "tsbClearMask";
			this.tsbClearMask.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
			this.tsbClearMask.Size = new System.Drawing.Size(192, 38);
			this.tsbClearMask.Text = "Clear";
			this.tsbClearMask.Click += new System.EventHandler(this.OnClearMask);
			// 
			// tsbImportMask
			// 
			this.tsbImportMask.Enabled = false;
			this.tsbImportMask.Image = global::ArtStudio.Properties.Resources.ImportMask;
			this.tsbImportMask.Name = "tsbImportMask";
			this.tsbImportMask.Size = new System.Drawing.Size(192, 38);
			this.tsbImportMask.Text = "Import ...";
			this.tsbImportMask.Click += new System.EventHandler(this.OnLoadMask);
			// 
			// tsbExportMask
			// 
			this.tsbExportMask.Enabled = false;
			this.tsbExportMask.Image = global::ArtStudio.Properties.Resources.ExportMask;
			this.tsbExportMask.Name = "tsbExportMask";
			this.tsbExportMask.Size = new System.Drawing.Size(192, 38);
			this.tsbExportMask.Text = "Export ...";
			this.tsbExportMask.Click += new System.EventHandler(this.OnExportMask);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlineHelpToolStripMenuItem,
            this.tsbRegistration,
            this.toolStripSeparator11,
            this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "Help";
			// 
			// onlineHelpToolStripMenuItem
			// 
			this.onlineHelpToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.HelpWeb;
			this.onlineHelpToolStripMenuItem.Name = "onlineHelpToolStripMenuItem";
			this.onlineHelpToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.onlineHelpToolStripMenuItem.Text = "Online help";
			this.onlineHelpToolStripMenuItem.Click += new System.EventHandler(this.OnHelp);
			// 
			// tsbRegistration
			// 
			this.tsbRegistration.Image = global::ArtStudio.Properties.Resources.Registration;
			this.tsbRegistration.Name = "tsbRegistration";
			this.tsbRegistration.Size = new System.Drawing.Size(180, 22);
			this.tsbRegistration.Text = "Product registration";
			this.tsbRegistration.Visible = false;
			this.tsbRegistration.Click += new System.EventHandler(this.OnRegister);
			// 
			// toolStripSeparator11
			// 
			this.toolStripSeparator11.Name = "toolStripSeparator11";
			this.toolStripSeparator11.Size = new System.Drawing.Size(177, 6);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Image = global::ArtStudio.Properties.Resources.AboutIcon;
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
			this.aboutToolStripMenuItem.Text = "About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.OnOpenAbout);
			// 
			// MainTool
			// 
			this.MainTool.BackgroundImage = global::ArtStudio.Properties.Resources.inv_back_grad;
			this.MainTool.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.MainTool.ImageScalingSize = new System.Drawing.Size(42, 42);
			this.MainTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bnNew,
            this.bnOpen,
            this.bnSave,
            this.toolStripSeparator1,
            this.bnUndo,
            this.bnRedo,
            this.toolStripSeparator8,
            this.bnToggleMask,
            this.fastMask,
            this.bnFillMask,
            this.bnClearMask,
            this.toolStripSeparator3,
            this.cbZoom,
            this.bnZoomMin,
            this.bnZoomMax,
            this.bnZoomAll,
            this.toolStripButton1});
			this.MainTool.Location = new System.Drawing.Point(0, 24);
			this.MainTool.Name = "MainTool";
			this.MainTool.Size = new System.Drawing.Size(835, 49);
			this.MainTool.TabIndex = 2;
			// 
			// bnNew
			// 
			this.bnNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnNew.Image = global::ArtStudio.Properties.Resources.New;
			this.bnNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnNew.Name = "bnNew";
			this.bnNew.Size = new System.Drawing.Size(46, 46);
			this.bnNew.Text = "Create new project";
			this.bnNew.Click += new System.EventHandler(this.OnNewScene);
			// 
			// bnOpen
			// 
			this.bnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnOpen.Image = global::ArtStudio.Properties.Resources.Open;
			this.bnOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnOpen.Name = "bnOpen";
			this.bnOpen.Size = new System.Drawing.Size(46, 46);
			this.bnOpen.Text = "Open project";
			this.bnOpen.Click += new System.EventHandler(this.OnLoadScene);
			// 
			// bnSave
			// 
			this.bnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnSave.Image = global::ArtStudio.Properties.Resources.Save;
			this.bnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnSave.Name = "bnSave";
			this.bnSave.Size = new System.Drawing.Size(46, 46);
			this.bnSave.Text = "Save project";
			this.bnSave.Click += new System.EventHandler(this.OnSaveScene);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 49);
			// 
			// bnUndo
			// 
			this.bnUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnUndo.Enabled = false;
			this.bnUndo.Image = global::ArtStudio.Properties.Resources.Undo;
			this.bnUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnUndo.Name = "bnUndo";
			this.bnUndo.Size = new System.Drawing.Size(46, 46);
			this.bnUndo.Text = "Undo";
			this.bnUndo.Click += new System.EventHandler(this.OnUndoClick);
			// 
			// bnRedo
			// 
			this.bnRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnRedo.Enabled = false;
			this.bnRedo.Image = global::ArtStudio.Properties.Resources.Redo;
			this.bnRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnRedo.Name = "bnRedo";
			this.bnRedo.Size = new System.Drawing.Size(46, 46);
			this.bnRedo.Text = "Redo";
			this.bnRedo.Click += new System.EventHandler(this.OnRedoClick);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new System.Drawing.Size(6, 49);
			// 
			// bnToggleMask
			// 
			this.bnToggleMask.Checked = true;
			this.bnToggleMask.CheckOnClick = true;
			this.bnToggleMask.CheckState = System.Windows.Forms.CheckState.Checked;
			this.bnToggleMask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnToggleMask.Enabled = false;
			this.bnToggleMask.Image = global::ArtStudio.Properties.Resources.Mask;
			this.bnToggleMask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnToggleMask.Name = "bnToggleMask";
			this.bnToggleMask.Size = new System.Drawing.Size(46, 46);
			this.bnToggleMask.Text = "Hide/Show mask";
			this.bnToggleMask.CheckedChanged += new System.EventHandler(this.OnMaskVisibilityChanged);
			// 
			// fastMask
			// 
			this.fastMask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.fastMask.Enabled = false;
			this.fastMask.Image = global::ArtStudio.Properties.Resources.ImportMask;
			this.fastMask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.fastMask.Name = "fastMask";
			this.fastMask.Size = new System.Drawing.Size(46, 46);
			this.fastMask.Text = "Import mask for selected layer";
			this.fastMask.Click += new System.EventHandler(this.OnLoadMask);
			// 
			// bnFillMask
			// 
			this.bnFillMask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnFillMask.Enabled = false;
			this.bnFillMask.Image = global::ArtStudio.Properties.Resources.FillMask;
			this.bnFillMask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnFillMask.Name = "bnFillMask";
			this.bnFillMask.Size = new System.Drawing.Size(46, 46);
			this.bnFillMask.Text = "Fill mask of selected layer";
			this.bnFillMask.Click += new System.EventHandler(this.OnFillMask);
			// 
			// bnClearMask
			// 
			this.bnClearMask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnClearMask.Enabled = false;
			this.bnClearMask.Image = global::ArtStudio.Properties.Resources.ClearMask;
			this.bnClearMask.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnClearMask.Name = "bnClearMask";
			this.bnClearMask.Size = new System.Drawing.Size(46, 46);
			this.bnClearMask.Text = "Clear mask of selected layer";
			this.bnClearMask.Click += new System.EventHandler(this.OnClearMask);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 49);
			// 
			// cbZoom
			// 
			this.cbZoom.DropDownHeight = 150;
			this.cbZoom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbZoom.DropDownWidth = 75;
			this.cbZoom.IntegralHeight = false;
			this.cbZoom.Items.AddRange(new object[] {
            "10%",
            "25%",
            "50%",
            "75%",
            "100%",
            "125%",
            "150%",
            "175%",
            "200%",
            "300%",
            "500%",
            "1000%",
            "2000%"});
			this.cbZoom.MaxDropDownItems = 9;
			this.cbZoom.Name = "cbZoom";
			this.cbZoom.Size = new System.Drawing.Size(75, 49);
			this.cbZoom.SelectedIndexChanged += new System.EventHandler(this.OnZoomChanged);
			this.cbZoom.MouseLeave += new System.EventHandler(this.OnZoomMouseLeave);
			this.cbZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnZoomKeyPress);
			// 
			// bnZoomMin
			// 
			this.bnZoomMin.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnZoomMin.Image = global::ArtStudio.Properties.Resources.ScaleDown;
			this.bnZoomMin.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnZoomMin.Name = "bnZoomMin";
			this.bnZoomMin.Size = new System.Drawing.Size(46, 46);
			this.bnZoomMin.Text = "Scale down";
			this.bnZoomMin.Click += new System.EventHandler(this.OnZoomOut);
			// 
			// bnZoomMax
			// 
			this.bnZoomMax.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnZoomMax.Image = global::ArtStudio.Properties.Resources.ScaleUp;
			this.bnZoomMax.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnZoomMax.Name = "bnZoomMax";
			this.bnZoomMax.Size = new System.Drawing.Size(46, 46);
			this.bnZoomMax.Text = "Scale up";
			this.bnZoomMax.Click += new System.EventHandler(this.OnZoomIn);
			// 
			// bnZoomAll
			// 
			this.bnZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.bnZoomAll.Image = global::ArtStudio.Properties.Resources.ScaleReal;
			this.bnZoomAll.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.bnZoomAll.Name = "bnZoomAll";
			this.bnZoomAll.Size = new System.Drawing.Size(46, 46);
			this.bnZoomAll.Text = "Scale to real image size";
			this.bnZoomAll.Click += new System.EventHandler(this.OnZoomTo100);
			// 
			// toolStripButton1
			// 
			this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
			this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButton1.Name = "toolStripButton1";
			this.toolStripButton1.Size = new System.Drawing.Size(46, 46);
			this.toolStripButton1.Text = "toolStripButton1";
			this.toolStripButton1.Visible = false;
			this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
			// 
			// ilImages
			// 
			this.ilImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilImages.ImageStream")));
			this.ilImages.TransparentColor = System.Drawing.Color.Transparent;
			this.ilImages.Images.SetKeyName(0, "layer.png");
			// 
			// bnImageOpenHelper
			// 
			this.bnImageOpenHelper.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.bnImageOpenHelper.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.bnImageOpenHelper.BackgroundImage = global::ArtStudio.Properties.Resources.buttonBackground;
			this.bnImageOpenHelper.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.bnImageOpenHelper.Image = global::ArtStudio.Properties.Resources.openimage;
			this.bnImageOpenHelper.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.bnImageOpenHelper.Location = new System.Drawing.Point(346, 303);
			this.bnImageOpenHelper.Name = "bnImageOpenHelper";
			this.bnImageOpenHelper.Size = new System.Drawing.Size(150, 53);
			this.bnImageOpenHelper.TabIndex = 24;
			this.bnImageOpenHelper.Tag = "1";
			this.bnImageOpenHelper.Text = "Load image...";
			this.bnImageOpenHelper.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.bnImageOpenHelper.UseVisualStyleBackColor = false;
			this.bnImageOpenHelper.Click += new System.EventHandler(this.OnLoadWorkingImage);
			// 
			// WorkArea
			// 
			this.WorkArea.AllowDrop = true;
			this.WorkArea.Cursor = System.Windows.Forms.Cursors.Arrow;
			this.WorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
			this.WorkArea.Location = new System.Drawing.Point(0, 73);
			this.WorkArea.Name = "WorkArea";
			this.WorkArea.Size = new System.Drawing.Size(835, 515);
			this.WorkArea.TabIndex = 20;
			this.WorkArea.MaskChanged += new System.EventHandler(this.OnMaskChanged);
			// 
			// MainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(835, 588);
			this.Controls.Add(this.bnImageOpenHelper);
			this.Controls.Add(this.WorkArea);
			this.Controls.Add(this.MainTool);
			this.Controls.Add(this.MainMenu);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(500, 300);
			this.Name = "MainForm";
			this.Text = "ArtStudio";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.OnMainFormLoad);
			this.Activated += new System.EventHandler(this.OnMainFormActivated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnMainFormKeyDown);
			this.MainMenu.ResumeLayout(false);
			this.MainMenu.PerformLayout();
			this.MainTool.ResumeLayout(false);
			this.MainTool.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

		#endregion

		#region Construction & Destruction

		/// <summary>
		/// Consturctor.
		/// </summary>
        public MainForm()
        {
            // This only builds the controls and hooks their handlers; scene, settings and manager
            // wiring waits for Initialize.
            this.InitializeComponent();
        }
		
		#endregion

		#region Implementation

		/// <summary>
		/// Function is called to initialize the main form.
		/// </summary>
		/// <param name="FileName">The sample project file name.</param>
		/// <returns>Return's true on success otherwise false.</returns>
        public bool Initialize(string FileName)
        {
			// The recent list sits between the two File-menu separators and holds at most
			// MaxRecentFiles (7) entries.
			m_Recents = new RecentProjectsManager(toolSeparatorRecentTop, toolSeparatorRecentBottom, MaxRecentFiles);
			// Restores the recent projects that SaveSettings stored when the form last closed.
			m_Recents.AddRange(SettingsHolder.Instance.RecentProjects);
			m_Recents.RecentSelected += new Controls.RecentFiles.RecentSelectedHandler(OnRecentSelected);

			// The menu gets readable text for Keys.Oemplus and Keys.OemMinus here instead of the enum
			// names.
			zoomToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Plus";
			zoomOutToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Minus";

			// The NotificationManager subscriptions let scene loads and layer selection refresh
			// this form's menus, whichever code raises them.
			Singleton<NotificationManager>.Instance.Subscribe<SceneLoadedNotification>(SceneLoaded);
            Singleton<NotificationManager>.Instance.Subscribe<LayerSelectedNotification>(OnLayerSelected);

			// SceneManager receives this form as its owner window, and its change and save events
			// keep the load-image button and the caption current.
			Singleton<SceneManager>.Instance.OwnerWindow = this;
			Singleton<SceneManager>.Instance.SceneChanged += new EventHandler(SceneChanged);
			Singleton<SceneManager>.Instance.SceneSaved += new EventHandler(SceneSaved);

			// Every recorded undo action refreshes the caption's dirty mark and the undo/redo
			// texts.
			Singleton<UndoRedo.UndoRedoManager>.Instance.ActionProceed += new EventHandler(OnActionProceed);

			// When this value matches a list entry, selecting it raises SelectedIndexChanged, so
			// OnZoomChanged already applies the starting zoom to WorkArea here.
			cbZoom.SelectedItem = SettingsHolder.Instance.Zoom100;
			// OnMainFormLoad reads this later: a non-empty name loads that project instead of
			// showing the startup dialog.
			SettingsHolder.Instance.StartupFile = FileName;

			// HUDManager receives the form, the Windows submenu and the work area to host its
			// panels.
			Singleton<HUDManager>.Instance.Construct(this, panelsWindowsToolStripMenuItem, WorkArea);

            // The caller gets the graphics library load result, and OnMainFormLoad also closes the
            // form when Scene reports the library not loaded.
            return WorkArea.LoadGraphicsLibrary();
        }

        #endregion
		
		#region Activation

		/// <summary>
		/// Override function to catch activation windows messages.
		/// </summary>
		/// <param name="m">Window message.</param>
		protected override void WndProc(ref Message m)
		{		
			// The two cases keep the frame drawn as active while focus moves between windows of
			// this application, and let it turn inactive only when the whole application loses
			// activation.
			switch (m.Msg)
			{
			// WParam 0 means the application is losing activation and 1 means it is gaining it;
			// either change is broadcast as ApplicationStatusChangedNotification.
			case (int)WM.ACTIVATEAPP:
				// appActive is cleared before the NCACTIVATE is sent, so the NCACTIVATE case below
				// falls through to the base handler and the frame is really drawn inactive.
				if (m.WParam==IntPtr.Zero)
				{
					// App deactivated "the Hard Way"
					appActive = false; // Set our global flag that the app is deactivated
					Singleton<NotificationManager>.Instance.Fire(this, new ApplicationStatusChangedNotification(appActive));
					// Our normal SDK user would have this same code - it would simulate a window switch
					SafeNativeMethods.SendMessageW(this.Handle, (uint)WM.NCACTIVATE, IntPtr.Zero, IntPtr.Zero);  
				}
				// Nothing is sent here, because the system's own non-client activation redraws the
				// frame as active.
				if (m.WParam==new IntPtr(1))
				{
					// App is activated the "the Hard Way"
					appActive = true; // Set our flag back to active.
					Singleton<NotificationManager>.Instance.Fire(this, new ApplicationStatusChangedNotification(appActive));
				}
				break;
			// A non-client deactivation that arrives while the application is still active is
			// swallowed: returning 1 without calling base keeps the title bar painted as active.
			case (int)WM.NCACTIVATE:
				if (m.WParam==IntPtr.Zero)
				{
					if (appActive)
					{
						m.Result = new IntPtr(1); // Here we basically ignore the de-activation of the app
						return;
					}
				}
				break;
			} 

			// All other messages, and any activation message not swallowed above, get default
			// processing.
			base.WndProc (ref m);
		}

		#endregion

		#region Events

		/// <summary>
		/// Function handles the onClosing event of the main form.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
        private void OnMainFormClosing(object sender, FormClosingEventArgs e)
        {
			// CloseWithoutConfirmation sets the flag so that closes forced by a missing graphics
			// library or by a refused activation skip every prompt.
			if (false == m_bIgnoreExitQuestion)
			{
				// With no unsaved changes the user only confirms the exit, and No cancels the
				// close.
				if (Singleton<UndoRedo.UndoRedoManager>.Instance.IsDirty==false) // Check if there are not saved modifications
				{
					// Ask user for confirmation only
					if (Singleton<MessagesManager>.Instance.AskUser(this, Properties.Resources.ExitMessage)==DialogResult.No) {e.Cancel=true;}
					else {e.Cancel=false;}
				}
				else
				{
					// Ask user to save modification
					DialogResult result = Singleton<MessagesManager>.Instance.AskUser(this, Properties.Resources.SaveOnExitMessage, true);
					// Yes saves and lets the close continue, Cancel keeps the form open, and No
					// discards the changes and closes.
					switch (result)
					{
					case DialogResult.Yes:		Singleton<SceneManager>.Instance.SaveScene();	break;
					case DialogResult.Cancel:	e.Cancel=true;									break;
					case DialogResult.No:		e.Cancel=false;									break;
					};
				}
			}

			// Settings are stored and rendering is stopped only when the close really goes ahead,
			// so a cancelled exit leaves the editor running.
			if (!e.Cancel) {SaveSettings(); FreeAll();}
		}

		/// <summary>
		/// Function handles the onLoad event of the main form.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnMainFormLoad(object sender, EventArgs e)
		{
			// This catches a false result from Initialize's graphics library load; the form closes
			// before rendering or the license check starts.
			if (!Scene.Instance.IsGraphicsLibraryLoaded) 
			{
				CloseWithoutConfirmation();
				return;
			}
			// Rendering starts before the license check, so the work area is live behind the
			// registration dialog.
			WorkArea.StartRendering();
			
			// When AskForActivation returns false it has already closed the form, so nothing
			// further may be opened.
			if (!AskForActivation())
			{
				return;
			}

			// A startup file set through Initialize is loaded directly; otherwise the startup
			// dialog lets the user choose.
			if (!String.IsNullOrEmpty(SettingsHolder.Instance.StartupFile))
			{
				Singleton<SceneManager>.Instance.LoadSceneFromFile(SettingsHolder.Instance.StartupFile);
			}
			else
			{
				ShowStartup();
			}
		}
		
		/// <summary>
		/// Function deletes all created things and resources.
		/// </summary>
		private void FreeAll()
		{
			// The undo history is cleared and rendering stopped before the form goes away; the
			// HTML dialog is hidden as well.
			Singleton<UndoRedo.UndoRedoManager>.Instance.ClearActions();
			WorkArea.StopRendering();
			Singleton<HtmlDialogManager>.Instance.HideDialog();
		}

		/// <summary>
		/// Function is used to save the application's data.
		/// </summary>
		private void SaveSettings()
		{
			// The current recent list is copied into SettingsHolder, so the next Initialize can
			// restore it with AddRange.
			SettingsHolder.Instance.RecentProjects = m_Recents.RecentFiles.ToArray();
		}

		/// <summary>
		/// Override function, called from .NET framework before processing keys.
		/// </summary>
		/// <param name="e">Event's data.</param>
		protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Marking the bracket keys as input keys keeps them from being treated as special
				// keys, so they reach OnMainFormKeyDown.
				case Keys.OemOpenBrackets: case Keys.OemCloseBrackets: e.IsInputKey = true; break;
				default: break;
			}

			base.OnPreviewKeyDown (e);
		}

		/// <summary>
		/// Function handles the onKeyDown event of the main form.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnMainFormKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// With KeyPreview on, the form sees these keys first: each [ press lowers the
				// brush size by 5 and each ] raises it by 5, for example 20 becomes 15 or 25.
				case Keys.OemOpenBrackets: Singleton<BrushManager>.Instance.BrushSize-=5.0f; break;
				case Keys.OemCloseBrackets:	Singleton<BrushManager>.Instance.BrushSize+=5.0f; break;
				default: break;
			}
		}

		/// <summary>
		/// Function handles the OnActionProceed event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnActionProceed(object sender, EventArgs e)
		{
			// Any new undoable action can change the dirty mark and the last action name, so both
			// displays are refreshed.
			UpdateCaption();
			SetupUndoRedoMenuItems();
		}

		/// <summary>
		/// Function handles the OnLayerSelected event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="notification">Event's data.</param>
		private void OnLayerSelected(object sender, LayerSelectedNotification notification)
		{
			// These are the nine mask commands, four on the toolbar and five in the Mask menu, and
			// they are always enabled or disabled together.
			ToolStripItem[] items = 
				{ 
					fastMask, bnToggleMask, bnFillMask, bnClearMask,
					tsbToggleMask, tsbFillMask, tsbClearMask, tsbImportMask, tsbExportMask
				};
			
			bool enabled = false;
			

			ISceneLayer currentLayer = Scene.Instance.SelectedLayer;
			// Mask commands are enabled only when a layer is selected and its type is lrFilter;
			// any other type, or no selection, disables all nine.
			enabled = (null!=currentLayer && SceneManagerLib.LayerType.lrFilter==currentLayer.TypeId); // Gif image/s don't have mask.

			foreach (ToolStripItem item in items) {item.Enabled = enabled;}
		}

		/// <summary>
		/// Function handles the Scene Loaded event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="notification">Event's data.</param>
		private void SceneLoaded(object sender, SceneLoadedNotification notification)
		{
			// A newly loaded scene starts with an empty history, so undo cannot step back into the
			// previous scene; the caption and menu items then show the clean state.
			Singleton<UndoRedo.UndoRedoManager>.Instance.ClearActions();
			UpdateCaption();
			SetupUndoRedoMenuItems();

			// Every load puts the current project path into the recent list, including loads
			// started from that list or from the startup dialog.
			m_Recents.Add(SettingsHolder.Instance.CurrentProjectPath, true);
		}

		/// <summary>
		/// Function handles the Scene changed event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event' data.</param>
		private void SceneChanged(object sender, EventArgs e)
		{
			// The load-image button is visible only while the scene has no image.
			bnImageOpenHelper.Visible = !Scene.Instance.ImageExists;
		}

		/// <summary>
		/// Function handles the scene saved event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void SceneSaved(object sender, EventArgs e)
		{
			// Marking the current state as saved clears IsDirty, so UpdateCaption drops the
			// trailing '*'.
			Singleton<UndoRedo.UndoRedoManager>.Instance.SetCurrentStateAsSaved();
			UpdateCaption();
		}

		/// <summary>
		/// Function handles the OnUndo event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnUndoClick(object sender, EventArgs e)
		{
			// Lock and Unlock must stay paired around the call; otherwise later edits would stay
			// unrecorded.
			Singleton<UndoRedo.UndoRedoManager>.Instance.Lock();	// Prevent saving action
			Singleton<UndoRedo.UndoRedoManager>.Instance.Undo();
			Singleton<UndoRedo.UndoRedoManager>.Instance.Unlock();	// Enable saving action
		}

		/// <summary>
		/// Function handles the OnRedo event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnRedoClick(object sender, EventArgs e)
		{
			// The same Lock and Unlock pairing as in OnUndoClick, here around Redo.
			Singleton<UndoRedo.UndoRedoManager>.Instance.Lock();	// Prevent saving action
			Singleton<UndoRedo.UndoRedoManager>.Instance.Redo();	
			Singleton<UndoRedo.UndoRedoManager>.Instance.Unlock();	// Enable saving action
		}

		#endregion

		#region GUI helpers

		/// <summary>
		/// Function setups the undo/redo menu items.
		/// </summary>
		private void SetupUndoRedoMenuItems()
		{
            // The menu text names the pending action: a strUndo of "Undo" and an action named
            // "Fill" give "Undo: Fill". With nothing to undo it shows the bare word and is
            // disabled.
            if (Singleton<UndoRedo.UndoRedoManager>.Instance.CanUndo)
            {
                tsbUndo.Text = $"{Properties.Resources.strUndo}: {Singleton<UndoRedo.UndoRedoManager>.Instance.UndoActionName}";
                tsbUndo.Enabled = true;
            }
            else
			{
				tsbUndo.Text = Properties.Resources.strUndo;
                tsbUndo.Enabled = false;
			}
			// Toolbar buttons
			bnUndo.Text = tsbUndo.Text;
			// The toolbar button copies the menu item, so both always show the same text and
			// enabled state.
			bnUndo.Enabled = tsbUndo.Enabled;
            // Redo follows the same pattern from CanRedo and RedoActionName.
            if (Singleton<UndoRedo.UndoRedoManager>.Instance.CanRedo)
            {
                tsbRedo.Text = $"{Properties.Resources.strRedo}: {Singleton<UndoRedo.UndoRedoManager>.Instance.RedoActionName}";
                tsbRedo.Enabled = true;
            }
            else
			{
				tsbRedo.Text = Properties.Resources.strRedo;
                tsbRedo.Enabled = false;
			}
			// Toolbar buttons
			bnRedo.Text = tsbRedo.Text;
			// As with undo, the toolbar button mirrors the menu item.
			bnRedo.Enabled = tsbRedo.Enabled;
		}

		/// <summary>
		/// Function updates the main form caption.
		/// </summary>
		private void UpdateCaption()
		{
			// With a DefaultFormText of "ArtStudio", a file title of "scene1" and unsaved changes,
			// this gives "ArtStudio : scene1*".
			String NewCaption = SettingsHolder.Instance.DefaultFormText + " : " + SettingsHolder.Instance.CurrentFileTitle;
			if (Singleton<UndoRedo.UndoRedoManager>.Instance.IsDirty)
			{
				NewCaption += "*";
			}
			Text = NewCaption;
		}

		/// <summary>
		/// Function shows startup dialog.
		/// </summary>
		private void ShowStartup()
		{
			// The startup page is shown in an 850×400 HTML dialog, and the kind of result picks
			// the follow-up action.
			HtmlResult result = Singleton<HtmlDialogManager>.Instance.ShowHtml(this, @"html/startup.html", new Size (850,400));
			switch (result.Result) 
			{
				case HtmlResultType.OpenProject:		ArtStudio.Common.Singleton<SceneManager>.Instance.LoadScene(); break;
				// result.Data names a sample file, which is found in the samples folder under the
				// application's startup directory.
				case HtmlResultType.OpenSampleProject:	ArtStudio.Common.Singleton<SceneManager>.Instance.LoadSceneFromFile(System.IO.Path.Combine(Application.StartupPath, 
                                                                                                                                                           System.IO.Path.Combine("samples", result.Data))); break;
				// As in OnHelp, a failure to start a browser is ignored.
				case HtmlResultType.Navigate:			try {System.Diagnostics.Process.Start(Properties.Resources.AWSite);} catch {} break;
				// NewProject, and any other result not listed, clears the scene, so the editor is
				// left with an empty project.
				case HtmlResultType.NewProject:
				default:								ArtStudio.Common.Singleton<SceneManager>.Instance.ClearScene(); break;
			}
		}
		
		/// <summary>
		/// Function asks user to input registration data.
		/// </summary>
		/// <returns>Returns whether a valid registration exists.</returns>
		private bool AskForActivation()
		{
			// The registration dialog appears only when no license is found. After OK the license
			// is checked again, but the method returns true whatever that check finds.
			if (false==CheckLicense())
			{
				using (Dialogs.RegistrationDialog RegDlg = new Dialogs.RegistrationDialog()) 
				{
					RegDlg.Owner = this;
					if (DialogResult.OK==RegDlg.ShowDialog())
					{
						CheckLicense();
					}
					else if (0>=Singleton<Protection>.Instance.GetTrialDays())
					{
						// After a cancel, the form closes only when the trial has no days left (0
						// or less). With 5 days left, for example, the method returns true and
						// editing continues.
						CloseWithoutConfirmation();
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Function close main window without confirmation.
		/// </summary>
		private void CloseWithoutConfirmation()
		{
			// The flag must be set before Close, so OnMainFormClosing skips the prompts;
			// SaveSettings and FreeAll still run because the close is not cancelled.
			m_bIgnoreExitQuestion = true;
			Close();
		}

		/// <summary>
		/// Function checks whether a license exists.
		/// </summary>
		/// <returns>The license's existance.</returns>
		private bool CheckLicense()
		{
			bool bResult = false;
			// The Product registration menu item is shown only while no license is found.
			bResult = Singleton<Protection>.Instance.CheckLicense();
			tsbRegistration.Visible = !bResult;
			// SceneManager.Register is called on every check, whether the license check passes or
			// fails.
			Singleton<SceneManager>.Instance.Register();
			return bResult;
		}

		#endregion
		
		#region Mask visibility

		/// <summary>
		/// Function handles the OnCopyMask event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnCopyMask(object sender, EventArgs e)
		{
			// The sender must be a ToolStripItem whose Tag holds a boxed int; any other Tag makes
			// the cast throw.
			WorkArea.MaskEditor.CopyMask((int)(sender as ToolStripItem).Tag);
		}

		/// <summary>
		/// Function handles the OnFillMask event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnFillMask(object sender, EventArgs e)
		{
			WorkArea.MaskEditor.FillMask();
		}

		/// <summary>
		/// Function handles the OnClearMask event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnClearMask(object sender, EventArgs e)
		{
			WorkArea.MaskEditor.ClearMask();
		}

		/// <summary>
		/// Function handles the OnExportMask event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnExportMask(object sender, EventArgs e)
		{
			// A SelectedLayerIndex of -1 means no layer is selected, and then the command does
			// nothing; the save dialog uses the JPEG filter.
			if (Scene.Instance.SelectedLayerIndex!=-1)
			{
				using (SaveFileDialog dlg = Singleton<DialogsManager>.Instance.CreateSaveFileDialog(Properties.Resources.JPEGFilter)) 
				{
					if (dlg.ShowDialog()==DialogResult.OK)
					{
						WorkArea.MaskEditor.ExportMask(dlg.FileName);
					}
				}
			}
		}

		/// <summary>
		/// Function handles the OnLoadMask event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnLoadMask(object sender, EventArgs e)
		{
			// With no layer selected (-1) the command does nothing; otherwise the chosen image
			// file becomes the mask of the selected layer.
			if (Scene.Instance.SelectedLayerIndex!=-1)
			{
				using (OpenFileDialog dlg = Singleton<DialogsManager>.Instance.CreateOpenImageDialog()) 
				{
					if (dlg.ShowDialog(this)==DialogResult.OK)
					{
						WorkArea.MaskEditor.LoadMask(dlg.FileName);
					}
				}
			}
		}
		
		/// <summary>
		/// Function handles the OnMaskVisibilityChanged event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnMaskVisibilityChanged(object sender, EventArgs e)
		{
			// This handler also runs when the menu's Hide/Show flips the button, so the menu and
			// the toolbar share one visibility state.
			Scene.Instance.MaskVisible = bnToggleMask.Checked;
		}

		/// <summary>
		/// Function handles the OnMaskChanged event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnMaskChanged(object sender, EventArgs e)
		{
			// After a mask edit the undo/redo texts and enabled states are rebuilt.
			SetupUndoRedoMenuItems();
		}
		#endregion

		#region Load/Save scene
		/// <summary>
		/// Function handles the OnSave event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnSaveScene(object sender, EventArgs e)
		{
			Singleton<SceneManager>.Instance.SaveScene();
		}
		/// <summary>
		/// Function handles the OnSaveAs event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnSaveSceneAs(object sender, EventArgs e)
		{
			// Save As saves only after the user confirms a path; cancelling the dialog leaves the
			// scene and its path unchanged.
			using (SaveFileDialog SFileDlg = Singleton<DialogsManager>.Instance.CreateSaveSceneDialog()) 
			{
				if (DialogResult.OK==SFileDlg.ShowDialog())
				{
					Singleton<SceneManager>.Instance.SaveSceneToFile(SFileDlg.FileName);
				}
			}
			
		}
		/// <summary>
		/// Function handles the OnLoad event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnLoadScene(object sender, EventArgs e)
		{
			Singleton<SceneManager>.Instance.LoadScene();
		}
		/// <summary>
		/// Function handles the OnSelect event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnRecentSelected(object sender, RecentSelectedEventArgs e)
		{
            // A recent entry is loaded like any other file, and SceneLoaded then moves it in the
            // recent list.
            Singleton<SceneManager>.Instance.LoadSceneFromFile(e.Path);
		}
		/// <summary>
		/// Function handles the onClick event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnNewScene(object sender, EventArgs e)
		{
			Singleton<SceneManager>.Instance.ClearScene();
		}
		/// <summary>
		/// Function handles the onClick event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnExitClick(object sender, EventArgs e)
		{
			// Exit goes through OnMainFormClosing, so the confirm or save prompt still appears.
			Close();
		}
		/// <summary>
		/// Function handles the OnStartup event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnStartupClick(object sender, EventArgs e)
		{
			ShowStartup();
		}
		/// <summary>
		/// Function handles the OnRegister event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnRegister(object sender, EventArgs e)
		{
			// A cancel after the trial has run out closes the whole application from this menu
			// item.
			AskForActivation();
		}

		#endregion

		#region Export scene

		/// <summary>
		/// Function handles the OnExport event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnExportScene(object sender, EventArgs e)
		{
			// Only menu items are handled, and each one carries the export dialog's full type name
			// in its Tag.
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			if (null!=item)
			{
				string NetType = (string)item.Tag;
				if (!string.IsNullOrEmpty(NetType))
				{
					// Type.GetType resolves the Tag string to a type, and TypesCache supplies an
					// instance of it; nothing happens unless that instance is a BaseExportDialog.
					Dialogs.Export.BaseExportDialog dlg = Singleton<TypesCache>.Instance.GetTypeInstance(Type.GetType(NetType)) as Dialogs.Export.BaseExportDialog;
					if (null!=dlg && DialogResult.OK==dlg.ShowDialog(this)) 
					{
						// The options chosen in the dialog go to SceneManager, which performs the
						// export.
						Singleton<SceneManager>.Instance.ExportScene(dlg.Parameters);
					}
				}
			}
		}

		#endregion

		#region Zoom operations

		/// <summary>
		/// Function handles the OnZoom100 event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnZoomTo100(object sender, EventArgs e)
		{
			// Zoom commands do nothing until an image exists.
			if (!Scene.Instance.ImageExists) {return;}
			cbZoom.SelectedItem=SettingsHolder.Instance.Zoom100;
		}

		/// <summary>
		/// Function handles the OnZoomOut event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnZoomOut(object sender, EventArgs e)
		{
			if (!Scene.Instance.ImageExists) {return;}
			// Steps down one entry, for example from 100% to 75%, and stops at index 0 (10%).
			if (cbZoom.SelectedIndex>0) {cbZoom.SelectedIndex -= 1;}
		}

		/// <summary>
		/// Function handles the OnZoomIn event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnZoomIn(object sender, EventArgs e)
		{
			if (!Scene.Instance.ImageExists) {return;}
			// Steps up one entry, for example from 100% to 125%, and stops at the last entry
			// (2000%).
			if (cbZoom.SelectedIndex<cbZoom.Items.Count-1) {cbZoom.SelectedIndex += 1;}
		}

		/// <summary>
		/// Function handles the OnZoomChange event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnZoomChanged(object sender, EventArgs e)
		{
			double fZoom = 100.0;
			// The entry text "150%" becomes "150", which is parsed and cut to the integer 150; an
			// empty value keeps the default of 100.
			string Value = cbZoom.SelectedItem.ToString().Replace("%", "").Trim();
			if (!string.IsNullOrEmpty(Value)) {fZoom = (int)Double.Parse(Value);}
			// The box text is rewritten in the normal integer form with a percent sign before the
			// zoom is sent to WorkArea.
			cbZoom.Text = ((int)fZoom).ToString() + "%";
			WorkArea.SetZoom(fZoom);
		}

		/// <summary>
		/// Function handles the OnKeyPress event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnZoomKeyPress(object sender, KeyPressEventArgs e)
		{
			// Pressing Enter in the box applies the current entry again; the handler does not use
			// its EventArgs, so null is passed.
			if ('\r'==e.KeyChar) {OnZoomChanged(sender, null);}
		}

		/// <summary>
		/// Function handles the OnMouseLevae event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnZoomMouseLeave(object sender, EventArgs e)
		{
			// Moving focus to the toolbar when the pointer leaves means the zoom box stops holding
			// keyboard focus.
			MainTool.Focus();
		}

		#endregion

		#region General operations

		/// <summary>
		/// Function handles the OnActivated event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnMainFormActivated(object sender, EventArgs e)
		{}

		/// <summary>
		/// Function handles the OnHelp event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnHelp(object sender, EventArgs e)
		{
			try {System.Diagnostics.Process.Start("http://docs.example/help");} catch {}
		}

		/// <summary>
		/// Function handles the OnOpenAbout event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnOpenAbout(object sender, EventArgs e)
		{
			// The About dialog is modal to this form and is disposed when it closes.
			using (Dialogs.AboutDialog Dlg = new Dialogs.AboutDialog()) {Dlg.ShowDialog(this);}
		}

		/// <summary>
		/// Function handles the OnLoadWorkinImage event.
		/// </summary>
		/// <param name="sender">Event's sender.</param>
		/// <param name="e">Event's data.</param>
		private void OnLoadWorkingImage(object sender, EventArgs e)
		{
			// This is the click handler of the centred load-image button that SceneChanged shows
			// while the scene has no image.
			ArtStudio.Common.Singleton<SceneManager>.Instance.LoadWorkingImage();
		}

		/// <summary>
		/// Flipping the checked state raises CheckedChanged, so OnMaskVisibilityChanged applies the
		/// new visibility.
		/// </summary>
		private void OnShowHideMask(object sender, EventArgs e)
		{
			bnToggleMask.Checked = !bnToggleMask.Checked;
		}

		/// <summary>
		/// This is the click handler of the hidden toolStripButton1; it opens the
		/// PerfomanceOptimizer dialog modally and disposes it afterwards.
		/// </summary>
		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			using (Dialogs.PerfomanceOptimizer Dlg = new Dialogs.PerfomanceOptimizer()) { Dlg.ShowDialog(this); }
		}

		#endregion

	}
}
