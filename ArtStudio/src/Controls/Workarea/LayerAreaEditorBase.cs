/*
 * Handles mouse input and overlay drawing for the work area panel of a layered scene. The
 * constructor attaches five mouse handlers to the panel's Area, and Release detaches the same
 * five, so Release has to run before the editor is discarded or the handlers stay attached. The
 * mouse handlers record the last pointer position and a hover flag. A click over sprite layers
 * asks for a layer selection by firing a notification. PreRender paints the panel background and a
 * bevel around the surface work area. PostRender draws either the brush outline and crosshair or
 * the hand image at the recorded pointer position, and subclasses change this by overriding the
 * virtual handlers and HidesCursor.
 */
namespace ArtStudio.Controls.Workarea
{
    using SceneManagerLib;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ArtStudio.Common;
    using ArtStudio.Managers;
    using ArtStudio.Notifications;
    using ArtStudio.Windows.Forms;

    /// <summary>
    /// Base area editor that tracks cursor visibility in one flag, so that HideCursor and
    /// ShowCursor only call Cursor.Hide and Cursor.Show when the state actually changes.
    /// </summary>
    internal class LayerAreaEditorBase : IAreaEditor
    {
        /// <summary>
        /// Width of the brush outline and the thin black crosshair; it is also subtracted from the
        /// brush size for the inner ring, so the black ring sits inside the white one.
        /// </summary>
        private const float baseBrushLineWidth = 1.5f;
        /// <summary>
        /// Segment count for the outer brush circle, and the base from which the inner circle's
        /// count is scaled by brush size.
        /// </summary>
        private const int circleDivisionsBase = 64;
        /// <summary>
        /// True while this editor treats the system cursor as shown; HideCursor and ShowCursor use
        /// it to ignore repeated calls.
        /// </summary>
        private bool m_bCursorVisible = true;
        private bool m_bMouseOver;
        /// <summary>
        /// Handle returned by the scene manager for the hand image loaded in the constructor; it is
        /// drawn at the pointer while the Hand tool is active.
        /// </summary>
        private uint m_hHandTexture;
        private WorkAreaPanel m_Panel;
        /// <summary>
        /// Last pointer position in Area client coordinates, written only by OnAreaMouseMove and
        /// read by the render and hit-test code.
        /// </summary>
        private int m_MouseX;
        private int m_MouseY;
        private AreaTool m_Tool = AreaTool.Paint;

        public LayerAreaEditorBase(WorkAreaPanel Panel)
        {
            this.m_hHandTexture = Singleton<SceneManager>.Instance.LoadResourceTexture("Hand.png");
            this.m_Panel = Panel;
            // Handlers go on the panel's Area control rather than the panel itself, and Release
            // must remove exactly these five.
            this.m_Panel.Area.MouseDown += new MouseEventHandler(this.OnAreaMouseDown);
            this.m_Panel.Area.MouseUp += new MouseEventHandler(this.OnAreaMouseUp);
            this.m_Panel.Area.MouseMove += new MouseEventHandler(this.OnAreaMouseMove);
            this.m_Panel.Area.MouseEnter += new EventHandler(this.OnAreaMouseEnter);
            this.m_Panel.Area.MouseLeave += new EventHandler(this.OnAreaMouseLeave);
        }

        /// <summary>
        /// Hides the system cursor only on the first call after it was shown; later calls do
        /// nothing until ShowCursor runs.
        /// </summary>
        protected void HideCursor()
        {
            if (this.m_bCursorVisible)
            {
                this.m_bCursorVisible = false;
                Cursor.Hide();
            }
        }

        protected virtual void OnAreaMouseDown(object sender, MouseEventArgs e)
        {
            // Collects the indices of every sprite layer whose screen rectangle contains the
            // click, in ascending layer order; layers that are not sprite layers are skipped.
            List<int> hits = new List<int>();
            for (int i = 0; i < Scene.Instance.LayersCount; i++)
            {
                ISceneSpriteLayer layer = Scene.Instance.GetLayer(i) as ISceneSpriteLayer;
                if (layer != null)
                {
                    sRectangleF screenRect = Scene.Instance.RectToScreen(layer.Rectangle);
                    // RectangleF.Contains excludes the right and bottom edges, and a screen
                    // rectangle whose Right is left of its Left gets a negative width and contains
                    // no point.
                    if (RectangleF.FromLTRB(screenRect.Left, screenRect.Top, screenRect.Right, screenRect.Bottom).Contains(e.X, e.Y))
                    {
                        hits.Add(i);
                    }
                }
            }
            // Selection is requested only when something was hit and the current layer is not
            // among the hits; the last hit, the highest index, is chosen. Example: hits 1 and 3
            // with layer 2 selected requests layer 3, while with layer 1 selected nothing is
            // fired.
            if ((hits.Count > 0) && !hits.Contains(Scene.Instance.SelectedLayerIndex))
            {
                Singleton<NotificationManager>.Instance.Fire(this, new WantSelectLayerNotification(hits[hits.Count - 1]));
            }
            // The panel takes focus on every click, whether or not a layer was hit.
            this.m_Panel.Focus();
        }

        protected virtual void OnAreaMouseEnter(object sender, EventArgs e)
        {
            // With HidesCursor true, the cursor is hidden while over the area and shown again in
            // OnAreaMouseLeave.
            if (this.HidesCursor)
            {
                this.HideCursor();
            }
            this.m_bMouseOver = true;
        }

        protected virtual void OnAreaMouseLeave(object sender, EventArgs e)
        {
            if (this.HidesCursor)
            {
                this.ShowCursor();
            }
            this.m_bMouseOver = false;
        }

        protected virtual void OnAreaMouseMove(object sender, MouseEventArgs e)
        {
            this.m_MouseX = e.X;
            this.m_MouseY = e.Y;
            // Hover is set on every move as well as on enter, so PostRender draws the overlay
            // after any move inside the area.
            this.m_bMouseOver = true;
        }

        /// <summary>
        /// Empty in the base; subclasses override it to finish a drag.
        /// </summary>
        protected virtual void OnAreaMouseUp(object sender, MouseEventArgs e)
        {
        }

        public virtual void PostRender(IGfx gfx)
        {
            // Nothing is drawn while the selected layer index is -1.
            if (Scene.Instance.SelectedLayerIndex != -1)
            {
                int crossArm;
                // Hides the cursor again from the render path while hovering; HideCursor does
                // nothing if the cursor is already hidden.
                if (this.HidesCursor && this.MouseOver)
                {
                    this.HideCursor();
                }
                if (this.Tool != AreaTool.Hand)
                {
                    gfx.SetLineWidth(baseBrushLineWidth);
                    if (Scene.Instance.ImageExists && (Scene.Instance.IsEditAllowed && this.MouseOver))
                    {
                        // Inner ring segments scale with brush size relative to 50, and the cast
                        // truncates: size 50 gives 64, size 25 gives 32, size 100 gives 128.
                        int nDivisions = (int) ((circleDivisionsBase * Singleton<BrushManager>.Instance.BrushSize) / 50f);
                        // The outer white ring uses the brush size for both axes with a fixed 64
                        // segments, and the black ring is 1.5 smaller, which gives a two-tone
                        // outline.
                        gfx.DrawEllipse(this.MouseX, this.MouseY, Singleton<BrushManager>.Instance.BrushSize, Singleton<BrushManager>.Instance.BrushSize, circleDivisionsBase, (uint) Color.White.ToArgb());
                        gfx.DrawEllipse(this.MouseX, this.MouseY, Singleton<BrushManager>.Instance.BrushSize - baseBrushLineWidth, Singleton<BrushManager>.Instance.BrushSize - baseBrushLineWidth, nDivisions, 0xff000000);
                    }
                    // The crosshair is drawn whenever the pointer is over the area, even when
                    // there is no image or editing is not allowed.
                    if (this.MouseOver)
                    {
                        // Arm length is a quarter of the brush size, truncated and capped at 10:
                        // size 20 gives 5, size 60 gives 10, size 3 gives 0.
                        crossArm = Math.Min((int) (Singleton<BrushManager>.Instance.BrushSize / 4f), 10);
                        // A 3-wide white cross one pixel longer per arm is drawn first, then the
                        // thin black cross on top of it, producing an outlined crosshair.
                        gfx.SetLineWidth(3f);
                        gfx.DrawLine(this.MouseX - crossArm - 1, this.MouseY, this.MouseX + crossArm + 1, this.MouseY, (uint) Color.White.ToArgb());
                        gfx.DrawLine(this.MouseX, this.MouseY - crossArm - 1, this.MouseX, this.MouseY + crossArm + 1, (uint) Color.White.ToArgb());
                        gfx.SetLineWidth(baseBrushLineWidth);
                        gfx.DrawLine(this.MouseX - crossArm, this.MouseY, this.MouseX + crossArm, this.MouseY, 0xff000000);
                        gfx.DrawLine(this.MouseX, this.MouseY - crossArm, this.MouseX, this.MouseY + crossArm, 0xff000000);
                    }
                }
                else if (this.MouseOver)
                {
                    // The hand image is drawn at its original pixel size with its top-left corner
                    // at the pointer, passing white as the color.
                    Size resourceOriginalSize = Singleton<SceneManager>.Instance.GetResourceOriginalSize(this.m_hHandTexture);
                    sRectangleF rect = new sRectangleF();
                    rect.Left = this.MouseX;
                    rect.Top = this.MouseY;
                    rect.Right = this.MouseX + resourceOriginalSize.Width;
                    rect.Bottom = this.MouseY + resourceOriginalSize.Height;
                    gfx.DrawImage(this.m_hHandTexture, rect, (uint) Color.White.ToArgb());
                }
            }
        }

        public virtual void PreRender(IGfx gfx)
        {
            // Four colors, two light grey then two dark grey, go to DrawGradient, which fills the
            // whole Area before the bevel lines.
            List<uint> cornerColors = new List<uint>();
            cornerColors.Add((uint) Color.FromArgb(200, 200, 200).ToArgb());
            cornerColors.Add((uint) Color.FromArgb(200, 200, 200).ToArgb());
            cornerColors.Add((uint) Color.FromArgb(50, 50, 50).ToArgb());
            cornerColors.Add((uint) Color.FromArgb(50, 50, 50).ToArgb());
            sRectangleF panelRect;
            panelRect.Left = 0f;
            panelRect.Top = 0f;
            panelRect.Right = this.Panel.Area.Width;
            panelRect.Bottom = this.Panel.Area.Height;
            gfx.DrawGradient(panelRect, cornerColors.ToArray());
            sRectangleF surfaceWorkArea = Scene.Instance.SurfaceWorkArea;
            // The bevel is drawn only when the work area is inset from the Area's left or top
            // edge.
            if ((surfaceWorkArea.Left > 0f) || (surfaceWorkArea.Top > 0f))
            {
                gfx.SetLineWidth(1f);
                // With a left inset, white and light grey lines mark the left side and grey and
                // dark grey lines the right side, each pair stepping one pixel further out.
                if (surfaceWorkArea.Left > 0f)
                {
                    gfx.DrawLine(surfaceWorkArea.Left - 1f, surfaceWorkArea.Bottom, surfaceWorkArea.Left - 1f, surfaceWorkArea.Top - 1f, (uint) Color.White.ToArgb());
                    gfx.DrawLine(surfaceWorkArea.Left, surfaceWorkArea.Bottom, surfaceWorkArea.Left, surfaceWorkArea.Top, (uint) Color.LightGray.ToArgb());
                    gfx.DrawLine(surfaceWorkArea.Right + 1f, surfaceWorkArea.Top, surfaceWorkArea.Right + 1f, surfaceWorkArea.Bottom + 1f, (uint) Color.Gray.ToArgb());
                    gfx.DrawLine(surfaceWorkArea.Right + 2f, surfaceWorkArea.Top - 1f, surfaceWorkArea.Right + 2f, surfaceWorkArea.Bottom + 2f, (uint) Color.DarkGray.ToArgb());
                }
                // With a top inset, the same light pair runs along the top and the dark pair along
                // the bottom.
                if (surfaceWorkArea.Top > 0f)
                {
                    gfx.DrawLine(surfaceWorkArea.Left - 1f, surfaceWorkArea.Top - 1f, surfaceWorkArea.Right, surfaceWorkArea.Top - 1f, (uint) Color.White.ToArgb());
                    gfx.DrawLine(surfaceWorkArea.Left, surfaceWorkArea.Top, surfaceWorkArea.Right, surfaceWorkArea.Top, (uint) Color.LightGray.ToArgb());
                    gfx.DrawLine(surfaceWorkArea.Left - 1f, surfaceWorkArea.Bottom + 1f, surfaceWorkArea.Right + 1f, surfaceWorkArea.Bottom + 1f, (uint) Color.Gray.ToArgb());
                    gfx.DrawLine(surfaceWorkArea.Left - 1f, surfaceWorkArea.Bottom + 2f, surfaceWorkArea.Right + 2f, surfaceWorkArea.Bottom + 2f, (uint) Color.DarkGray.ToArgb());
                }
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal by target and
        /// method. The cursor is shown again if this editor had hidden it.
        /// </summary>
        public virtual void Release()
        {
            this.m_Panel.Area.MouseDown -= new MouseEventHandler(this.OnAreaMouseDown);
            this.m_Panel.Area.MouseUp -= new MouseEventHandler(this.OnAreaMouseUp);
            this.m_Panel.Area.MouseMove -= new MouseEventHandler(this.OnAreaMouseMove);
            this.m_Panel.Area.MouseEnter -= new EventHandler(this.OnAreaMouseEnter);
            this.m_Panel.Area.MouseLeave -= new EventHandler(this.OnAreaMouseLeave);
            if (!this.m_bCursorVisible)
            {
                Cursor.Show();
            }
        }

        protected void ShowCursor()
        {
            if (!this.m_bCursorVisible)
            {
                this.m_bCursorVisible = true;
                Cursor.Show();
            }
        }

        /// <summary>
        /// Hand makes PostRender draw the hand image; any other tool draws the brush outline and
        /// crosshair instead.
        /// </summary>
        public AreaTool Tool
        {
            get => 
                this.m_Tool;
            set
            {
                if (value != this.m_Tool)
                {
                    this.m_Tool = value;
                }
            }
        }

        /// <summary>
        /// False in the base, so the base enter and leave handlers leave the cursor alone; a
        /// subclass returns true to hide it over the area.
        /// </summary>
        protected virtual bool HidesCursor =>
            false;

        protected WorkAreaPanel Panel =>
            this.m_Panel;

        protected int MouseX =>
            this.m_MouseX;

        protected int MouseY =>
            this.m_MouseY;

        protected bool MouseOver =>
            this.m_bMouseOver;

        protected uint HandTexture =>
            this.m_hHandTexture;
    }
}
