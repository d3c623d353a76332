/*
 * Lets the user move and resize the selected sprite layer by dragging its body or its corner
 * handles, and registers a finished change with the undo manager. On construction it sets the Hand
 * tool and announces Hand as the only available tool. Mouse-down stores the sprite rectangle. A
 * mouse move either picks the part under the pointer or, during a left-button drag of a selected
 * sprite, shifts the chosen edges by the pointer delta converted to scene units. Mouse-up
 * registers an action from the stored rectangle to the current one, and PostRender draws the
 * outline and handles before the base overlay.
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
    using ArtStudio.UndoRedo;
    using ArtStudio.Windows.Forms;

    internal class SpriteLayerAreaEditor : LayerAreaEditorBase
    {
        /// <summary>
        /// Half-size in pixels of each square corner handle, so each handle spans 8 by 8 screen
        /// pixels around its corner.
        /// </summary>
        private const int rcSize = 4;
        private const float baseBrushLineWidth = 1.5f;
        /// <summary>
        /// Set on mouse-up when the button is released over the sprite or a handle; it gates
        /// dragging and the drawing of the outline and handles.
        /// </summary>
        private bool m_bSelected;
        /// <summary>
        /// Set once a drag moves any edge, and cleared after the undo action is registered.
        /// </summary>
        private bool m_bSpriteDirty;
        /// <summary>
        /// Sprite rectangle in scene units captured at mouse-down; it becomes the before state of
        /// the undo action.
        /// </summary>
        private sRectangleF m_OldRectangle;
        /// <summary>
        /// Edge flags a drag will move, chosen by GetEditPoint whenever no drag is in progress.
        /// </summary>
        private EditPoint m_editPoint;

        public SpriteLayerAreaEditor(WorkAreaPanel Panel) : base(Panel)
        {
            // The Hand tool makes the base PostRender draw the hand image rather than the brush
            // outline.
            base.Tool = AreaTool.Hand;
            List<AreaTool> enabledTools = new List<AreaTool> {
                AreaTool.Hand
            };
            Singleton<NotificationManager>.Instance.Fire(this, new AvailableToolsChangedNotification(enabledTools));
        }

        /// <summary>
        /// True when every bit of isWhat is also set in m_editPoint, so a combined value matches
        /// when at least those bits are present.
        /// </summary>
        private bool EditPointIs(EditPoint isWhat) => 
            (isWhat == (isWhat & this.m_editPoint));

        protected override void OnAreaMouseDown(object sender, MouseEventArgs e)
        {
            base.OnAreaMouseDown(sender, e);
            // Stored before any drag begins so that mouse-up can pair it with the final rectangle.
            this.m_OldRectangle = this.SpriteLayer.Rectangle;
        }

        protected override void OnAreaMouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button == MouseButtons.Left) && this.m_bSelected)
            {
                sVector2 pt;
                // The delta is measured from the position stored on the previous move, which the
                // base call at the end then overwrites. Moving from (100,50) to (104,48) gives a
                // screen delta of (4,-2) before it is scaled to scene units.
                pt.x = e.X - base.MouseX;
                pt.y = e.Y - base.MouseY;
                pt = Scene.Instance.VectorToScene(pt);
                ISceneSpriteLayer selectedLayer = Scene.Instance.SelectedLayer as ISceneSpriteLayer;
                sRectangleF rect = selectedLayer.Rectangle;
                // Each of the Left, Top, Right and Bottom bits moves its edge. A corner moves its
                // two edges, and a move of the whole sprite shifts all four by the same amount.
                if ((EditPoint.Left & this.m_editPoint) != 0)
                {
                    rect.Left += pt.x;
                }
                if ((EditPoint.Top & this.m_editPoint) != 0)
                {
                    rect.Top += pt.y;
                }
                if ((EditPoint.Right & this.m_editPoint) != 0)
                {
                    rect.Right += pt.x;
                }
                if ((EditPoint.Bottom & this.m_editPoint) != 0)
                {
                    rect.Bottom += pt.y;
                }
                // A drag that started off the sprite and its handles moves no edge.
                this.m_bSpriteDirty = this.m_bSpriteDirty || this.m_editPoint != EditPoint.None;
                selectedLayer.Rectangle = rect;
            }
            else
            {
                // Outside a drag, only the part under the pointer is chosen; GetEditPoint still
                // sees the previous move's position because the base handler has not yet stored
                // this one.
                this.m_editPoint = this.GetEditPoint();
            }
            base.OnAreaMouseMove(sender, e);
        }

        protected override void OnAreaMouseUp(object sender, MouseEventArgs e)
        {
            // The sprite stays selected only if the button is released over it or a handle;
            // releasing anywhere else deselects it and registers nothing.
            EditPoint point = this.GetEditPoint();
            this.m_bSelected = point != EditPoint.None;
            if (this.m_bSelected && this.m_bSpriteDirty)
            {
                Singleton<UndoRedoManager>.Instance.Lock();
                // The action holds the selected layer index and the rectangles from before and
                // after the drag.
                Action_SpriteParamChanged action = new Action_SpriteParamChanged(Scene.Instance.SelectedLayerIndex, this.m_OldRectangle, this.SpriteLayer.Rectangle);
                Singleton<UndoRedoManager>.Instance.RegisterAction(action);
                Singleton<UndoRedoManager>.Instance.Unlock();
                this.m_bSpriteDirty = false;
            }
            base.OnAreaMouseUp(sender, e);
        }

        protected override void OnAreaMouseEnter(object sender, EventArgs e)
        {
            Cursor.Hide();
            base.OnAreaMouseEnter(sender, e);
        }

        protected override void OnAreaMouseLeave(object sender, EventArgs e)
        {
            Cursor.Show();
            base.OnAreaMouseLeave(sender, e);
        }

        public override void PostRender(IGfx gfx)
        {
            uint white = (uint) Color.White.ToArgb();
            uint black = (uint) Color.Black.ToArgb();
            uint blue = (uint) Color.Blue.ToArgb();
            gfx.SetLineWidth(baseBrushLineWidth);
            // The outline and handles appear only while selected; a handle is filled blue when its
            // corner matches the current edit point, otherwise black, and always has a white
            // border.
            if (this.m_bSelected)
            {
                gfx.DrawRectangle(this.SpriteRect, white);
                gfx.FillRectangle(this.SpriteLB, this.EditPointIs(EditPoint.LeftBottom) ? blue : black);
                gfx.DrawRectangle(this.SpriteLB, white);
                gfx.FillRectangle(this.SpriteLT, this.EditPointIs(EditPoint.LeftTop) ? blue : black);
                gfx.DrawRectangle(this.SpriteLT, white);
                gfx.FillRectangle(this.SpriteRB, this.EditPointIs(EditPoint.RightBottom) ? blue : black);
                gfx.DrawRectangle(this.SpriteRB, white);
                gfx.FillRectangle(this.SpriteRT, this.EditPointIs(EditPoint.RightTop) ? blue : black);
                gfx.DrawRectangle(this.SpriteRT, white);
            }
            // The base overlay is drawn last, so the hand image lies over the handles.
            base.PostRender(gfx);
        }

        /// <summary>
        /// Builds a square two half-sizes wide, centered on a screen point.
        /// </summary>
        private sRectangleF PointToRect(sVector2 point, int rectHalfSize) => 
            new sRectangleF { 
                Left = point.x - rectHalfSize,
                Top = point.y - rectHalfSize,
                Right = point.x + rectHalfSize,
                Bottom = point.y + rectHalfSize
            };

        /// <summary>
        /// The test includes all four edges and uses the last stored pointer position.
        /// </summary>
        private bool MouseInRect(sRectangleF rect) => 
            ((((rect.Left <= base.MouseX) && (rect.Right >= base.MouseX)) && (rect.Top <= base.MouseY)) && (rect.Bottom >= base.MouseY));

        /// <summary>
        /// Tests the handles in a fixed order (left-bottom, left-top, right-bottom, right-top),
        /// then the body, so on a tiny sprite with overlapping handles the earlier one wins. The
        /// outer half of a handle counts even though it lies outside the body.
        /// </summary>
        private EditPoint GetEditPoint()
        {
            EditPoint point = EditPoint.None;
            if (this.MouseInRect(this.SpriteLB))
            {
                point = EditPoint.LeftBottom;
            }
            else if (this.MouseInRect(this.SpriteLT))
            {
                point = EditPoint.LeftTop;
            }
            else if (this.MouseInRect(this.SpriteRB))
            {
                point = EditPoint.RightBottom;
            }
            else if (this.MouseInRect(this.SpriteRT))
            {
                point = EditPoint.RightTop;
            }
            else if (this.MouseInRect(this.SpriteRect))
            {
                point = EditPoint.All;
            }
            return point;
        }

        private ISceneSpriteLayer SpriteLayer =>
            (Scene.Instance.SelectedLayer as ISceneSpriteLayer);

        private sRectangleF SpriteLB
        {
            get
            {
                sRectangleF rectangle = this.SpriteLayer.Rectangle;
                sVector2 point = new sVector2();
                point.x = rectangle.Left;
                point.y = rectangle.Bottom;
                // The corner is converted from scene to screen coordinates before the handle
                // square is built around it.
                return this.PointToRect(Scene.Instance.PointToScreen(point), rcSize);
            }
        }

        private sRectangleF SpriteLT
        {
            get
            {
                sRectangleF rectangle = this.SpriteLayer.Rectangle;
                sVector2 point = new sVector2();
                point.x = rectangle.Left;
                point.y = rectangle.Top;
                return this.PointToRect(Scene.Instance.PointToScreen(point), rcSize);
            }
        }

        private sRectangleF SpriteRB
        {
            get
            {
                sRectangleF rectangle = this.SpriteLayer.Rectangle;
                sVector2 point = new sVector2();
                point.x = rectangle.Right;
                point.y = rectangle.Bottom;
                return this.PointToRect(Scene.Instance.PointToScreen(point), rcSize);
            }
        }

        private sRectangleF SpriteRect
        {
            get
            {
                sRectangleF rect;
                rect.Left = 0f;
                rect.Top = 0f;
                rect.Right = 0f;
                rect.Bottom = 0f;
                sRectangleF screenRect = Scene.Instance.RectToScreen(this.SpriteLayer.Rectangle);
                // Min and Max order the edges even if the conversion flips an axis: a screen top
                // of 300 and bottom of 100 become Top 100 and Bottom 300.
                rect.Left = Math.Min(screenRect.Left, screenRect.Right);
                rect.Top = Math.Min(screenRect.Top, screenRect.Bottom);
                rect.Right = Math.Max(screenRect.Left, screenRect.Right);
                rect.Bottom = Math.Max(screenRect.Top, screenRect.Bottom);
                return rect;
            }
        }

        private sRectangleF SpriteRT
        {
            get
            {
                sRectangleF rectangle = this.SpriteLayer.Rectangle;
                sVector2 point = new sVector2();
                point.x = rectangle.Right;
                point.y = rectangle.Top;
                return this.PointToRect(Scene.Instance.PointToScreen(point), rcSize);
            }
        }
    }
}
