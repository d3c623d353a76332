/*
 * Records a change of a layer's file-name parameter so it can be undone and redone. Undo and Redo
 * write the old or new name into the scene parameter through SetValueString. They then refresh the
 * file selector control, if the undo manager returns one of that type for the layer and parameter
 * index. Merge lets repeated edits of the same layer and parameter collapse into one action that
 * keeps the first old name and the latest new name.
 */
using System;
using ArtStudio.Common;

namespace ArtStudio.UndoRedo
{
    public class Action_FileNameParamChanged : Action_Base
    {
        int m_LayerIndex;
        int m_ParamIndex;
        String m_OldFileName;
        String m_NewFileName;

        protected override void UndoSetControlValue()
        {
            Pelravik.Windows.Forms.CustomFileSelector Custom = (Singleton<UndoRedoManager>.Instance.GetParamEditor(m_LayerIndex, m_ParamIndex) as Pelravik.Windows.Forms.CustomFileSelector);
            // A missing editor, or one of another type, is skipped, so the scene value still
            // changes when GetParamEditor returns no file selector.
            if (Custom != null){
                Custom.SelectedFile = m_OldFileName;
            }
        }

        protected override void RedoSetControlValue()
        {
            Pelravik.Windows.Forms.CustomFileSelector Custom = (Singleton<UndoRedoManager>.Instance.GetParamEditor(m_LayerIndex, m_ParamIndex) as Pelravik.Windows.Forms.CustomFileSelector);
            if (Custom != null)
            {
                Custom.SelectedFile = m_NewFileName;
            }
        }

        public Action_FileNameParamChanged(int iLayer, int paramIndex, String OldFileName, String NewFileName)
        {
            m_LayerIndex = iLayer;
            m_ParamIndex = paramIndex;
            m_OldFileName = OldFileName;
            m_NewFileName = NewFileName;

            m_ActionName = Properties.Resources.strAction_FileNameParamChanged;
        }

        ~Action_FileNameParamChanged()
        {
            Free();
        }

        public override void Free()
        {
        }

        public override void Undo()
        {
            Managers.Scene.Instance.GetLayer(m_LayerIndex).GetParameter((uint)m_ParamIndex).SetValueString(m_OldFileName);
            UndoSetControlValue();
        }

        public override void Redo()
        {
            Managers.Scene.Instance.GetLayer(m_LayerIndex).GetParameter((uint)m_ParamIndex).SetValueString(m_NewFileName);
            RedoSetControlValue();
        }

        public override bool Merge(Action_Base Action)
        {
            Action_FileNameParamChanged FileAction = Action as Action_FileNameParamChanged;
            // Both indices must match; e.g. an action 'a'->'b' merged with a later 'b'->'c'
            // becomes 'a'->'c', whose Undo restores 'a'.
            if (FileAction != null && m_LayerIndex == FileAction.m_LayerIndex && m_ParamIndex == FileAction.m_ParamIndex)
            {
                m_NewFileName = FileAction.m_NewFileName;
                return true;
            }
            return false;
        }
    }
}
