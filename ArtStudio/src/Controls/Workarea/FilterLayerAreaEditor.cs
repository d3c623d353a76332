/*
 * Lets the user paint or erase a filter layer's mask with the mouse, turning each stroke into one
 * undoable action. A left mouse-down starts a stroke and has the undo manager prepare a mask dump
 * of the selected layer. Each mouse move stamps the brush bitmap into the locked mask canvas and
 * grows a dirty rectangle. Mouse-up registers one mask-edited action covering that rectangle and
 * raises MaskChanged. Whole-mask clear, fill, copy and import are registered as undo manager
 * actions, while export calls the scene directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SceneManagerLib;
using ArtStudio.Windows.Forms;
using ArtStudio.UndoRedo;
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Notifications;

namespace ArtStudio.Controls.Workarea
{
  /// <summary>
  /// Editor which will draw filter layer masks.
  /// </summary>
  class FilterLayerAreaEditor : LayerAreaEditorBase, IMaskEditor
  {
    /// <summary>
    /// Whether cursor should be hided.
    /// </summary>
    protected override bool HidesCursor
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// Union of every brush stamp in the current stroke, in mask pixel coordinates and clamped to
    /// the mask size; reset to empty at each left mouse-down.
    /// </summary>
    private Rectangle m_rMaskDirtyRect;
    /// <summary>
    /// m_bDrawingMask is true from a left mouse-down until mouse-up; m_bDrawMaskChangesApplied
    /// records whether at least one stamp reached the mask during that stroke.
    /// </summary>
    private bool m_bDrawMaskChangesApplied, m_bDrawingMask;

    /// <summary>
    /// Mask changed event.
    /// </summary>
    public event System.EventHandler MaskChanged;
    /// <summary>
    /// Raises mask changed event.
    /// </summary>
    protected virtual void OnMaskChanged()
    {
      if (MaskChanged != null)
      {
        MaskChanged(this, System.EventArgs.Empty);
      }
    }

    /// <summary>
    /// Creates filter layer area editor.
    /// </summary>
    /// <param name="Panel">Panel which will be associated with this editor.</param>
    public FilterLayerAreaEditor(WorkAreaPanel Panel)
      : base(Panel)
    {
      // Announces that only None, Paint and Erase are offered while this editor is active.
      Singleton<NotificationManager>.Instance.Fire(this,
        new AvailableToolsChangedNotification(new System.Collections.Generic.List<AreaTool>(new AreaTool[] 
        {
          AreaTool.None,
          AreaTool.Paint,
          AreaTool.Erase
        }))
      );
    }

    /// <summary>
    /// Renders OSD elements.
    /// </summary>
    /// <param name="gfx">Graphics object.</param>
    public override void PostRender(IGfx gfx)
    {
      base.PostRender(gfx);
    }

    /// <summary>
    /// Performs mask drawing.
    /// </summary>
    private void PerformMaskDraw(MouseEventArgs e)
    {
      if (Scene.Instance.SelectedLayerIndex == -1 || Tool == AreaTool.None)
      {
        return;
      }

      // Only filter layers carry a mask, so any other selected layer type is ignored.
      ISceneFilterLayer flLayer = Scene.Instance.SelectedLayer as ISceneFilterLayer;

      if (flLayer == null)
      {
        return;
      }

      tagSIZE tagMaskSize = flLayer.MaskSize;
      float szwMask = tagMaskSize.cx;
      float szhMask = tagMaskSize.cy;

      // Mouse moves outside a stroke stamp nothing.
      if (m_bDrawingMask)
      {
        sRectangleF screenRect = Scene.Instance.SurfaceWorkArea;
        System.Drawing.RectangleF rScreen = System.Drawing.RectangleF.FromLTRB(screenRect.Left, screenRect.Top, screenRect.Right, screenRect.Bottom);

        // A stamp is drawn only when the work area has positive width and height and
        // Utils.CircleInRect accepts a circle of the brush size at the cursor; the size check also
        // keeps the ratio divisions below from dividing by zero.
        if (screenRect.Right > screenRect.Left && screenRect.Bottom > screenRect.Top && Utils.CircleInRect(rScreen, new PointF(e.X, e.Y), Singleton<BrushManager>.Instance.BrushSize))
        {
          IntPtr ptrGraphics = flLayer.LockMaskCanvas();

          // The lock can fail and return zero, yet UnlockCanvas below is still called in that
          // case.
          if (IntPtr.Zero != ptrGraphics)
          {
            Graphics graphMask = Graphics.FromHdc(ptrGraphics);
            // Screen-to-mask scale per axis; a 1024-pixel-wide mask shown in a 512-pixel-wide work
            // area gives 2.0.
            float ptraspMask = szwMask / (screenRect.Right - screenRect.Left);
            float ptvaspMask = szhMask / (screenRect.Bottom - screenRect.Top);

            // The clamping happens after the ratios are computed, so they keep the full extent and
            // only the origin subtracted below is pulled to zero.
            if (screenRect.Left < 0.0f)
            {
              screenRect.Left = 0.0f;
            }

            if (screenRect.Top < 0.0f)
            {
              screenRect.Top = 0.0f;
            }

            // Offset from the work area origin plus the scroll position, scaled into the mask;
            // with e.X = 100, Left = 20, scroll 0 and ratio 2, xc = 160.
            float xc = (e.X - screenRect.Left + Panel.ScrollH.Value) * ptraspMask;
            float yc = (e.Y - screenRect.Top + Panel.ScrollV.Value) * ptvaspMask;

            Bitmap bmpBrush = Tool == AreaTool.Paint ? Singleton<BrushManager>.Instance.BrushPaint : Singleton<BrushManager>.Instance.BrushEraser;
            float wdBrush = (bmpBrush.Width * ptraspMask);
            float hgBrush = (bmpBrush.Height * ptvaspMask);
            // The brush is scaled by the same ratio and centred on the cursor: a 32-pixel brush at
            // ratio 2 spans 64 mask pixels, so xBrush = 160 - 32 = 128.
            float xBrush = xc - (wdBrush * 0.5f);
            float yBrush = yc - (hgBrush * 0.5f);

            graphMask.DrawImage(bmpBrush, xBrush, yBrush, wdBrush, hgBrush);
            // The Graphics wrapping the locked canvas is released before the canvas is unlocked.
            graphMask.Dispose();

            // Rounded stamp bounds padded by one pixel on the right and bottom; in the example
            // above, left 128 and right round(193) = 193.
            Rectangle rBrush = Rectangle.FromLTRB(
                (int)System.Math.Round(xBrush),
                (int)System.Math.Round(yBrush),
                (int)System.Math.Round(xBrush + wdBrush + 1f),
                (int)System.Math.Round(yBrush + hgBrush + 1f));

            if (m_rMaskDirtyRect.IsEmpty) m_rMaskDirtyRect = rBrush;
            else m_rMaskDirtyRect = Rectangle.FromLTRB(
              Math.Min(m_rMaskDirtyRect.X, rBrush.X),
              Math.Min(m_rMaskDirtyRect.Y, rBrush.Y),
              Math.Max(m_rMaskDirtyRect.Right, rBrush.Right),
              Math.Max(m_rMaskDirtyRect.Bottom, rBrush.Bottom));

            // Clamping keeps the dirty rectangle inside the mask, so the registered action never
            // names pixels beyond it.
            m_rMaskDirtyRect = Rectangle.FromLTRB(
              Math.Max(m_rMaskDirtyRect.Left, 0),
              Math.Max(m_rMaskDirtyRect.Top, 0),
              Math.Min(m_rMaskDirtyRect.Right, (int)szwMask),
              Math.Min(m_rMaskDirtyRect.Bottom, (int)szhMask));

            m_bDrawMaskChangesApplied = true;
          }

          flLayer.UnlockCanvas();
        }
      }
    }

    /// <summary>
    /// Performs mouse down.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnAreaMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      base.OnAreaMouseDown(sender, e);

      // Only the left button starts a stroke, and it needs a selected layer.
      if (e.Button == MouseButtons.Left && Scene.Instance.SelectedLayerIndex != -1)
      {
        m_bDrawingMask = true;
        m_bDrawMaskChangesApplied = false;
        m_rMaskDirtyRect = Rectangle.Empty;

        // Runs before any stamp of this stroke is drawn, so it sees the mask as it was before the
        // stroke.
        Singleton<UndoRedoManager>.Instance.MaskDumper.PrepareDump(Scene.Instance.SelectedLayerIndex);
      }
    }

    /// <summary>
    /// Performs mouse up.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnAreaMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      base.OnAreaMouseUp(sender, e);

      if (m_bDrawingMask)
      {
        // A click with no movement in between still stamps once at the release position.
        if (!m_bDrawMaskChangesApplied)
        {
          PerformMaskDraw(e);
        }

        // The whole stroke becomes one action, so a single undo reverts it.
        if (m_bDrawMaskChangesApplied && !m_rMaskDirtyRect.IsEmpty)
        {
          Action_MaskEdited act = new Action_MaskEdited(Scene.Instance.SelectedLayerIndex, m_rMaskDirtyRect);
          Singleton<UndoRedoManager>.Instance.RegisterAction(act);

          OnMaskChanged();
        }

        m_bDrawingMask = false;
        m_bDrawMaskChangesApplied = false;
      }
    }

    /// <summary>
    /// Performs mouse move.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments.</param>
    protected override void OnAreaMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      base.OnAreaMouseMove(sender, e);

      // Every move is passed on, and PerformMaskDraw itself ignores moves made outside a stroke.
      PerformMaskDraw(e);
    }

    /// <summary>
    /// Clears mask of selected layer.
    /// </summary>
    public void ClearMask()
    {
      if (Scene.Instance.SelectedLayerIndex == -1)
      {
        return;
      }

      // Clearing fills the mask with black, while FillMask below fills it with white.
      Action_MaskFill act = new Action_MaskFill(
        Scene.Instance.SelectedLayerIndex, 
        Color.Black);

      Singleton<UndoRedoManager>.Instance.RegisterAction(act);
    }

    /// <summary>
    /// Fills mask of selected layer.
    /// </summary>
    public void FillMask()
    {
      if (Scene.Instance.SelectedLayerIndex == -1)
      {
        return;
      }

      Action_MaskFill act = new Action_MaskFill(
        Scene.Instance.SelectedLayerIndex, 
        Color.White);

      Singleton<UndoRedoManager>.Instance.RegisterAction(act);
    }

    /// <summary>
    /// Copies mask from another layer to selected layer.
    /// </summary>
    /// <param name="FromLayer">Layer which mask will be copied to selected layer.</param>
    public void CopyMask(int FromLayer)
    {
      // Copying a layer's mask onto itself is skipped.
      if (FromLayer != Scene.Instance.SelectedLayerIndex)
      {
        Action_MaskCopied act = new Action_MaskCopied(
          Scene.Instance.SelectedLayerIndex,
          FromLayer);

        Singleton<UndoRedoManager>.Instance.RegisterAction(act);
      }
    }

    /// <summary>
    /// Loads mask on selected layer from file.
    /// </summary>
    /// <param name="FileName">File name.</param>
    public void LoadMask(string FileName)
    {
      if (Scene.Instance.SelectedLayerIndex != -1)
      {
        Action_MaskImported act = new Action_MaskImported(Scene.Instance.SelectedLayerIndex, FileName);

        Singleton<UndoRedoManager>.Instance.RegisterAction(act);
      }
    }

    /// <summary>
    /// Exports mask of selected layer to file.
    /// </summary>
    /// <param name="FileName">File name.</param>
    public void ExportMask(string FileName)
    {
      if (Scene.Instance.SelectedLayerIndex != -1)
      {
        // Export is written through the scene directly and registers no undoable action.
        Scene.Instance.SaveMask(Scene.Instance.SelectedLayerIndex, FileName);
      }
    }
  }
}
