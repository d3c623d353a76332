/*
 * Shows the scene's layers as a list and turns list actions into undoable scene changes. Add,
 * delete, move buttons and drag-and-drop only register Action_LayerAddRemove or
 * Action_LayerPositionChanged with the UndoRedoManager. The list's rows are edited only in the
 * notification handlers and in Clear and ReloadLayersFromScene. Row i stands for scene layer i,
 * and OnLayerSelected keeps Scene.Instance.SelectedLayerIndex equal to the list selection.
 * m_DragingLayerIndex is shared by the mouse-down, mouse-move and drop handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Pelravik.Windows.Forms.Controls;

using ArtStudio.Common;
using ArtStudio.Notifications;
using ArtStudio.Managers;
using ArtStudio.UndoRedo;
using ArtStudio.Dialogs;

namespace ArtStudio.HUD
{
	internal class LayersToolWindow : ToolPanel
	{
		private System.ComponentModel.IContainer components;
		private Pelravik.Windows.Forms.Controls.ImageButton btnDown;
		private Pelravik.Windows.Forms.Controls.ImageButton btnUp;
		private Pelravik.Windows.Forms.Controls.ImageButton btnAdd;
		private Pelravik.Windows.Forms.Controls.ImageButton btnDelete;
		private System.Windows.Forms.Panel panelBar;
		private ArtStudio.Controls.LayersList lbLayers;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnDown = new Pelravik.Windows.Forms.Controls.ImageButton();
			this.btnUp = new Pelravik.Windows.Forms.Controls.ImageButton();
			this.btnAdd = new Pelravik.Windows.Forms.Controls.ImageButton();
			this.btnDelete = new Pelravik.Windows.Forms.Controls.ImageButton();
			this.panelBar = new System.Windows.Forms.Panel();
			this.lbLayers = new ArtStudio.Controls.LayersList();
			this.panelBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDown
			// 
			this.btnDown.BackColor = System.Drawing.Color.Transparent;
			this.btnDown.Enabled = false;
			this.btnDown.Image = global::ArtStudio.Properties.Resources.Down;
			this.btnDown.Location = new System.Drawing.Point(94, 2);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(23, 23);
			this.btnDown.TabIndex = 21;
			this.btnDown.Click += new System.EventHandler(this.OnMoveLayerDown);
			// 
			// btnUp
			// 
			this.btnUp.BackColor = System.Drawing.Color.Transparent;
			this.btnUp.Enabled = false;
			this.btnUp.Image = global::ArtStudio.Properties.Resources.Up;
			this.btnUp.Location = new System.Drawing.Point(118, 2);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(23, 23);
			this.btnUp.TabIndex = 20;
			this.btnUp.Click += new System.EventHandler(this.OnMoveLayerUp);
			// 
			// btnAdd
			// 
			this.btnAdd.BackColor = System.Drawing.Color.Transparent;
			this.btnAdd.Enabled = false;
			this.btnAdd.Image = global::ArtStudio.Properties.Resources.AddNewLayer;
			this.btnAdd.Location = new System.Drawing.Point(142, 2);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(23, 23);
			this.btnAdd.TabIndex = 19;
			this.btnAdd.Click += new System.EventHandler(this.OnAddLayer);
			// 
			// btnDelete
			// 
			this.btnDelete.BackColor = System.Drawing.Color.Transparent;
			this.btnDelete.Enabled = false;
			this.btnDelete.Image = global::ArtStudio.Properties.Resources.DeleteSelectedLayer;
			this.btnDelete.Location = new System.Drawing.Point(166, 2);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(23, 23);
			this.btnDelete.TabIndex = 18;
			this.btnDelete.Click += new System.EventHandler(this.OnDeleteLayer);
			// 
			// panelBar
			// 
			this.panelBar.BackgroundImage = global::ArtStudio.Properties.Resources.inv_back_grad;
			this.panelBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.panelBar.Controls.Add(this.btnDelete);
			this.panelBar.Controls.Add(this.btnDown);
			this.panelBar.Controls.Add(this.btnAdd);
			this.panelBar.Controls.Add(this.btnUp);
			this.panelBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelBar.Location = new System.Drawing.Point(1, 183);
			this.panelBar.Name = "panelBar";
			this.panelBar.Size = new System.Drawing.Size(198, 28);
			this.panelBar.TabIndex = 22;
			this.panelBar.Click += new System.EventHandler(this.OnToolbarClick);
			// 
			// lbLayers
			// 
			this.lbLayers.AllowDrop = true;
			this.lbLayers.AvoidEmptySelection = false;
			this.lbLayers.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
			this.lbLayers.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.lbLayers.Dock = DockStyle.Fill;
			this.lbLayers.DrawSelection = true;
			this.lbLayers.DropIndex = 0;
			this.lbLayers.EyeImage = global::ArtStudio.Properties.Resources.Eye;
			this.lbLayers.ItemHeight = 25;
			this.lbLayers.LayerImage = global::ArtStudio.Properties.Resources.Layer;
			this.lbLayers.Location = new System.Drawing.Point(1, 21);
			this.lbLayers.MultiSelect = false;
			this.lbLayers.Name = "lbLayers";
			this.lbLayers.SelectedIndex = -1;
			this.lbLayers.Size = new System.Drawing.Size(198, 162);
			this.lbLayers.TabIndex = 23;
			this.lbLayers.DragOver += new System.Windows.Forms.DragEventHandler(this.OnLayersDragOver);
			this.lbLayers.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnLayersMouseMove);
			this.lbLayers.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnLayersDragDrop);
			this.lbLayers.Scroll += new System.EventHandler(this.OnListScroll);
			this.lbLayers.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnLayersMouseDown);
			this.lbLayers.SelectedChanged += new System.EventHandler(this.OnLayerSelected);
			this.lbLayers.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnLayersMouseUp);
			this.lbLayers.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnLayersDragEnter);
			this.lbLayers.ItemVisbleChanged += new ArtStudio.Controls.ItemVisibleChangedHandler(this.OnItemVisibleChanged);
			// 
			// LayersToolWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = global::ArtStudio.Properties.Resources.back_grad;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.Caption = "Layers";
			this.ClientSize = new System.Drawing.Size(200, 212);
			this.Controls.Add(this.lbLayers);
			this.Controls.Add(this.panelBar);
			this.DoubleBuffered = true;
			this.MaximumSize = new System.Drawing.Size(250, 500);
			this.MinimumSize = new System.Drawing.Size(200, 200);
			this.Name = "LayersToolWindow";
			this.Controls.SetChildIndex(this.panelBar, 0);
			this.Controls.SetChildIndex(this.lbLayers, 0);
			this.panelBar.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		public override Image MenuImage
		{
			get { return Properties.Resources.Layers; }
		}

		#region Class Code
		/// <summary>
		/// Row last pressed with the mouse, used as the drag source; -1 means no drag. A drop
		/// outside the list or on that same row returns before resetting it.
		/// </summary>
		private int m_DragingLayerIndex = -1;

		public LayersToolWindow()
		{
			// Runs first so lbLayers and the buttons exist before any subscribed handler can touch
			// them.
			InitializeComponent();

			// subscribe the relevant notifications:
			Singleton<NotificationManager>.Instance.Subscribe<SceneLoadedNotification>(OnSceneLoaded);
			Singleton<NotificationManager>.Instance.Subscribe<SceneWorkingImageLoadedNotification>(OnSceneWorkingImageLoaded);
			Singleton<NotificationManager>.Instance.Subscribe<WantSelectLayerNotification>(QuaryToSelectLayer);
			Singleton<NotificationManager>.Instance.Subscribe<LayerNameChangedNotification>(OnLayerNameChanged);
			Singleton<NotificationManager>.Instance.Subscribe<LayerMovedNotification>(OnLayerMoved);
			Singleton<NotificationManager>.Instance.Subscribe<LayerRemovedNotification>(OnLayerRemoved);
			Singleton<NotificationManager>.Instance.Subscribe<LayerAddedNotification>(OnLayerAdded);
		}

		#region Events 

		private void OnSceneWorkingImageLoaded(object sender, SceneWorkingImageLoadedNotification notification)
		{
			SetupLayerManagementButtons();
		}

		private void OnSceneLoaded(object sender, SceneLoadedNotification notification)
		{
			SetupLayerManagementButtons();
			ReloadLayersFromScene();
		}

		// a delegate has requested to select a new layer:
		private void QuaryToSelectLayer(object sender, WantSelectLayerNotification notification)
		{
			// If this changes the selection, the SelectedChanged handler OnLayerSelected updates
			// the scene and fires LayerSelectedNotification.
			lbLayers.SelectedIndex = notification.LayerIndex;
		}

		// a delegate has requested to change the name of the selected layer:
		private void OnLayerNameChanged(object sender, LayerNameChangedNotification notification)
		{
			// Indexes at or past the end of the list are ignored.
			if (notification.LayerIndex < lbLayers.Items.Count)
			{
				ArtStudio.Controls.LayerItem layer = lbLayers.Items[notification.LayerIndex];
				if (layer != null)
				{
					layer.Text = notification.LayerName;
					lbLayers.Invalidate();
				}
			}
		}

		// the layer position has been changed
		private void OnLayerMoved(object sender, LayerMovedNotification notification)
		{
			// The same LayerItem is taken before removal and reinserted, so its visibility flag
			// moves with it. NewPosition counts in the shortened list: moving 0 to 2 in [A,B,C]
			// gives [B,C] and then [B,C,A].
			ArtStudio.Controls.LayerItem item = lbLayers.Items[notification.OldPosition];

			// BeginUpdate and EndUpdate bracket the remove and insert so the list does not repaint
			// between them.
			lbLayers.BeginUpdate();
			lbLayers.Items.RemoveAt(notification.OldPosition);
			lbLayers.Items.Insert(notification.NewPosition, item);
			lbLayers.DropIndex = -1;
			// Cleared first: the scene may already hold this index, or the row may keep its index
			// while its layer changed, and the panels follow only a change of the selection.
			lbLayers.SelectedIndex = -1;
			lbLayers.SelectedIndex = notification.NewPosition;
			lbLayers.EndUpdate();
			lbLayers.Invalidate();
		}

		private void OnLayerRemoved(object sender, LayerRemovedNotification notification)
		{
			lbLayers.Items.RemoveAt(notification.LayerIndex);
			// Selects the row above the removed one. Removing row 2 selects 1, and removing row 0
			// gives -1, no selection.
			lbLayers.SelectedIndex = notification.LayerIndex - 1;
			lbLayers.Invalidate();
		}

		private void OnLayerAdded(object sender, LayerAddedNotification notification)
		{
			// Inserted at the scene's index so rows stay aligned with layer indexes.
			lbLayers.Items.Insert(notification.LayerIndex, new ArtStudio.Controls.LayerItem(notification.LayerName));
			// Cleared first, as in OnLayerMoved.
			lbLayers.SelectedIndex = -1;
			lbLayers.SelectedIndex = notification.LayerIndex;
			lbLayers.DropIndex = -1;
			lbLayers.Invalidate();
		}

		#endregion

		/// <summary>
		/// Parameters states are relevant for the current selected layer only.
		/// </summary>
		private void SetupLayerManagementButtons()
		{
			// Up, down and delete need a selected row. Adding needs only a working image.
			bool isLayerSelected = (lbLayers.SelectedIndex != -1);

			btnUp.Enabled = isLayerSelected;
			btnDown.Enabled = isLayerSelected;
			btnDelete.Enabled = isLayerSelected;
			btnAdd.Enabled = Scene.Instance.WorkingImageIndex >= 0;
		}

		private void PerformAddLayer(int LayerIndex)
		{
			// A layer needs an image, so the working image is loaded first when none exists.
			if (!Scene.Instance.ImageExists)
			{
				Singleton<SceneManager>.Instance.LoadWorkingImage();
			}

			using (NewLayerDialog dlg = new NewLayerDialog())
			{
				if (DialogResult.OK == dlg.ShowDialog(this))
				{
					Action_LayerAddRemove action = new Action_LayerAddRemove(dlg.LayerName, dlg.LayerType, dlg.FilterName, LayerIndex, true);
					// The row appears later, in OnLayerAdded, not here.
					Singleton<UndoRedoManager>.Instance.RegisterAction(action);
				}
			}

			// Runs whether the dialog was accepted or cancelled.
			OnRelinquishFocus();
		}

		private void MoveLayer(int fromIndex, int toIndex)
		{
			// Both indexes must be existing rows. Out-of-range requests register nothing but still
			// hand focus back.
			if (fromIndex >= 0 && fromIndex < lbLayers.Items.Count
				&& toIndex >= 0 && toIndex < lbLayers.Items.Count)
			{
				Action_LayerPositionChanged action = new Action_LayerPositionChanged(fromIndex, toIndex);
				Singleton<UndoRedoManager>.Instance.RegisterAction(action);
			}

			OnRelinquishFocus();
		}

		#region Public

		public void Clear() 
		{
			lbLayers.Items.Clear();
			SetupLayerManagementButtons();
		}

		public void ReloadLayersFromScene()
		{
			Clear();
			// Rows are rebuilt in scene order, copying name and visibility.
			for (int i = 0; i < Scene.Instance.LayersCount; i++)
			{
				ArtStudio.Controls.LayerItem item = new ArtStudio.Controls.LayerItem(Scene.Instance.GetLayer(i).Name);
				item.Visible = Scene.Instance.GetLayer(i).Visible;
				lbLayers.Items.Add(item);
			}

			// Selects the last row and sets the scene directly. An empty scene gives -1.
			lbLayers.SelectedIndex = lbLayers.Items.Count - 1;
			Scene.Instance.SelectedLayerIndex = lbLayers.SelectedIndex;
			lbLayers.DropIndex = -1;
			SetupLayerManagementButtons();
		}

		#endregion

		#region UI Events

		private void OnToolbarClick(object sender, EventArgs e)
		{
			OnRelinquishFocus();
		}

		private void OnItemVisibleChanged(object sender, Controls.VisibleEventArgs e)
		{
			// The row index is used as the scene layer index. This change bypasses the undo
			// manager.
			Scene.Instance.GetLayer(e.Index).Visible = e.Visible;
			Scene.Instance.UpdateLayers();
			OnRelinquishFocus();
		}

		private void OnListScroll(object sender, EventArgs e)
		{
			OnRelinquishFocus();
		}

		#region Button Events

		private void OnAddLayer(object sender, EventArgs e)
		{
			// The new layer goes just after the selected row; with no selection (-1) it goes at
			// index 0.
			PerformAddLayer(lbLayers.SelectedIndex + 1);
		}

		private void OnDeleteLayer(object sender, EventArgs e)
		{
			// Reads the scene's selection, which OnLayerSelected keeps equal to the list's.
			if (Scene.Instance.SelectedLayerIndex == -1)
			{
				Singleton<MessagesManager>.Instance.ShowWarning(this, Properties.Resources.MustSelectLayer);
				OnRelinquishFocus();
				return;
			}

			if (Singleton<MessagesManager>.Instance.AskUser(this, string.Format(Properties.Resources.DeleteLayerConfirm, lbLayers.SelectedItem)) == DialogResult.No)
			{
				OnRelinquishFocus();
				return;
			}

			Action_LayerAddRemove action = new Action_LayerAddRemove(Scene.Instance.SelectedLayerIndex);
			Singleton<UndoRedoManager>.Instance.RegisterAction(action);

			OnRelinquishFocus();
		}

		private void OnLayerSelected(object sender, EventArgs e)
		{
			int prevIndex = Scene.Instance.SelectedLayerIndex;

			// Fires on any real change and also every time the selection is cleared. Example:
			// previous 2, new 2 fires nothing and only refreshes the buttons.
			if (-1 == lbLayers.SelectedIndex || prevIndex != lbLayers.SelectedIndex)
			{
				Scene.Instance.SelectedLayerIndex = lbLayers.SelectedIndex;
				Singleton<NotificationManager>.Instance.Fire(this, new LayerSelectedNotification(prevIndex, lbLayers.SelectedIndex));
			}
			SetupLayerManagementButtons();
			OnRelinquishFocus();
		}

		private void OnMoveLayerDown(object sender, EventArgs e)
		{
			// Down adds one to the index, so the last row cannot move down.
			if (Scene.Instance.SelectedLayerIndex == -1
				|| Scene.Instance.SelectedLayerIndex == lbLayers.Items.Count - 1)
				return;
			MoveLayer(Scene.Instance.SelectedLayerIndex, Scene.Instance.SelectedLayerIndex + 1);
		}

		private void OnMoveLayerUp(object sender, EventArgs e)
		{
			// Up subtracts one, so row 0 or no selection returns.
			if (Scene.Instance.SelectedLayerIndex <= 0)
				return;
			MoveLayer(Scene.Instance.SelectedLayerIndex, Scene.Instance.SelectedLayerIndex - 1);
		}
		#endregion
		#region Drag Drop Events

		private void OnLayersDragEnter(object sender, DragEventArgs e)
		{
			// The drop is accepted only when the drag began from a row pressed in this list.
			if (m_DragingLayerIndex != -1)
			{
				e.Effect = e.AllowedEffect;
			}
		}

		private void OnLayersDragOver(object sender, DragEventArgs e)
		{
			// Drag coordinates are screen-based and must be converted before hit-testing.
			Point p = lbLayers.PointToClient(new Point(e.X, e.Y));
			int index = lbLayers.IndexFromPoint(p);
			if (lbLayers.DropIndex != index)
			{
				lbLayers.DropIndex = index;
			}
			// Within 5 pixels of the top or bottom edge, each DragOver scrolls one row, stopping
			// at the first or last row.
			if (p.Y < 5 && lbLayers.TopIndex != 0)
			{
				--lbLayers.TopIndex;
			}
			if (p.Y > lbLayers.Height - 5
				&& lbLayers.TopIndex != lbLayers.Items.Count - 1)
			{
				++lbLayers.TopIndex;
			}
		}

		private void OnLayersDragDrop(object sender, DragEventArgs e)
		{
			Point p = lbLayers.PointToClient(new Point(e.X, e.Y));
			int index = lbLayers.IndexFromPoint(p);
			// this drop is targetted to somewhere outside of the list, or it is the selected layer again, we need none of them..
			if (-1 == index || index == m_DragingLayerIndex)
				return;

			// Moves from the pressed row, not the index carried as drag data.
			MoveLayer(m_DragingLayerIndex, index);
			m_DragingLayerIndex = -1;
		}

		private void OnLayersMouseDown(object sender, MouseEventArgs e)
		{
			// Mouse coordinates are already client-based, unlike the drag events.
			Point p = new Point(e.X, e.Y);

			int index = lbLayers.IndexFromPoint(p);
			if (-1 != index)
			{
				lbLayers.SelectedIndex = index;
				m_DragingLayerIndex = lbLayers.SelectedIndex;
				SetupLayerManagementButtons();
			}
		}

		private void OnLayersMouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ArtStudio.Controls.LayersList lb = sender as ArtStudio.Controls.LayersList;

				Point p = new Point(e.X, e.Y);
				int drag = lb.IndexFromPoint(p);

				// A drag starts only once the left button is held and the pointer reaches a row
				// other than the pressed one. The pressed row is reselected before the drag.
				if (drag >= 0 && drag != m_DragingLayerIndex)
				{
					lb.SelectedIndex = m_DragingLayerIndex;
					lb.DoDragDrop(drag, DragDropEffects.Move);
				}
			}
		}

		private void OnLayersMouseUp(object sender, MouseEventArgs e)
		{
			// Clears the drop marker drawn during DragOver.
			lbLayers.DropIndex = -1;
			OnRelinquishFocus();
		}

        #endregion
        #endregion
        #endregion
    }
}
