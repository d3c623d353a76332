/*
 * Records a layer rename by storing the layer index with the old and new names. Undo and Redo
 * write the matching name to the scene's layer first and then update the UI. Merge lets a later
 * rename of the same layer absorb into this action.
 */
using System.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Notifications;
using ArtStudio.Properties;

namespace ArtStudio.UndoRedo
{   // ------------------------------------------------
    public class Action_LayerNameChanged : Action_Base
    {
        // Attributes --------------------------------
        protected int m_LayerIndex;
        protected string m_OldName;
        protected string m_NewName;

        override protected void UndoSetControlValue()
        {
            TextBox text = Singleton<UndoRedoManager>.Instance.GetLayerNameTextBox() as TextBox;
            
            // The text box shows the selected layer; another layer's name goes to the list.
            if (m_LayerIndex == Scene.Instance.SelectedLayerIndex) text.Text = m_OldName;
            else Singleton<NotificationManager>.Instance.Fire(this, new LayerNameChangedNotification(m_LayerIndex, m_OldName));
        }

        override protected void RedoSetControlValue()
        {
            TextBox text = Singleton<UndoRedoManager>.Instance.GetLayerNameTextBox() as TextBox;

            if (m_LayerIndex == Scene.Instance.SelectedLayerIndex) text.Text = m_NewName;
            else Singleton<NotificationManager>.Instance.Fire(this, new LayerNameChangedNotification(m_LayerIndex, m_NewName));
        }

        /// <summary>
        /// LayerIndex is a scene layer index, compared against SelectedLayerIndex when the UI is
        /// updated.
        /// </summary>
        public Action_LayerNameChanged(int LayerIndex, string strOldName, string strNewName)
            : base()
        {            
            m_LayerIndex = LayerIndex;
            m_OldName = strOldName;
            m_NewName = strNewName;

            m_ActionName = Resources.strAction_LayerNameChanged;
        }

        ~Action_LayerNameChanged()
        {
            Free();
        }

        public override void Free()
        {
        }

        public override void Undo()
        {
            Scene.Instance.GetLayer(m_LayerIndex).Name = m_OldName;

            UndoSetControlValue();
        }

        public override void Redo()
        {
            Scene.Instance.GetLayer(m_LayerIndex).Name = m_NewName;

            RedoSetControlValue();
        }

        /// <summary>
        /// Keeps this action's old name and takes the other action's new name. For example, renames
        /// A to B and then B to C become one action from A to C, so a single undo restores A.
        /// Another action type or a different layer index returns false, and both stay separate.
        /// </summary>
        public override bool Merge(Action_Base Action)
        {
            Action_LayerNameChanged Action_Layer = Action as Action_LayerNameChanged;

            if (Action_Layer != null)
            {
                if(m_LayerIndex == Action_Layer.m_LayerIndex)
                {
                    m_NewName = Action_Layer.m_NewName;

                    return true;
                }
            }

            return false;
        }
    }   // Action_LayerNameChanged ----------------------
}
