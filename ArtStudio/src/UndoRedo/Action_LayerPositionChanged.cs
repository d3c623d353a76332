/*
 * Records a move of a layer from one position to another. Undo moves the scene layer from the new
 * position back to the old one, and Redo repeats the original move. Each then fires a
 * LayerMovedNotification with the same from and to pair, so listeners follow the scene. Merge
 * always returns false, so consecutive moves stay separate undo steps.
 */
using System;
using ArtStudio.Managers;
using ArtStudio.Common;
using System.Windows.Forms;
using ArtStudio.Properties;
using ArtStudio.Notifications;

namespace ArtStudio.UndoRedo
{   // ------------------------------------------------
    public class Action_LayerPositionChanged : Action_Base
    {
        // Attributes --------------------------------
        protected int m_OldPosition;
        protected int m_NewPosition;

        override protected void UndoSetControlValue()
        {
            Singleton<NotificationManager>.Instance.Fire(this, new LayerMovedNotification(m_NewPosition, m_OldPosition));
        }

        override protected void RedoSetControlValue()
        {
            Singleton<NotificationManager>.Instance.Fire(this, new LayerMovedNotification(m_OldPosition, m_NewPosition));
        }

        public Action_LayerPositionChanged(int OldPosition, int NewPosition)
            : base()
        {
            m_OldPosition = OldPosition;
            m_NewPosition = NewPosition;

            m_ActionName = Resources.strAction_LayerPositionChanged;
        }

        public override void Undo()
        {
            // Example: a move from 2 to 0 is undone as MoveLayer(0, 2), followed by the
            // notification for 0 to 2.
            Scene.Instance.MoveLayer(m_NewPosition, m_OldPosition);

            UndoSetControlValue();
        }

        public override void Redo()
        {
            Scene.Instance.MoveLayer(m_OldPosition, m_NewPosition);

            RedoSetControlValue();
        }

        public override bool Merge(Action_Base Action)
        {
            return false;
        }

    }   // Action_LayerPositionChanged -------------------
}
