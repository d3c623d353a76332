/*
 * Records a change of a layer's vector-valued effect parameter, holding its old and new
 * four-component values. Undo and Redo look up the parameter by layer and index and write the
 * stored vector only if it is an effect parameter. They then refresh the editor through the
 * overridable UndoSetControlValue and RedoSetControlValue hooks, which here show just the x
 * component on a numeric button. Subclasses such as the color action keep these fields and the
 * scene update and replace only the control refresh.
 */
using System;
using ArtStudio.Common;
using ArtStudio.Managers;
using Pelravik.Windows.Forms;
using SceneManagerLib;

namespace ArtStudio.UndoRedo
{
    public class Action_NumericParamChanged : Action_Base
    {
        protected int m_LayerIndex;
        protected int m_ParamIndex;
        /// <summary>
        /// Used only to match actions in Merge; the scene lookup goes by m_ParamIndex.
        /// </summary>
        protected String m_pParamName;
        protected sVector4 m_pVecOld;
        protected sVector4 m_pVecNew;


        protected override void UndoSetControlValue()
        {
            NumericButton Numeric = (Singleton<UndoRedoManager>.Instance.GetParamEditor(m_LayerIndex, m_ParamIndex) as NumericButton);
            if (Numeric != null)
            {
                // Only x reaches the numeric button, while Undo writes all four components to the
                // scene.
                Numeric.Value = m_pVecOld.x;
            }
        }

        protected override void RedoSetControlValue()
        {
            NumericButton Numeric = (Singleton<UndoRedoManager>.Instance.GetParamEditor(m_LayerIndex, m_ParamIndex) as NumericButton);
            if (Numeric != null)
            {
                Numeric.Value = m_pVecNew.x;
            }
        }

        public Action_NumericParamChanged(int iLayer, int iPindex, String strParam, sVector4 v_old, sVector4 v_new)
        {
            m_LayerIndex = iLayer;
            m_ParamIndex = iPindex;
            m_pParamName = strParam;
            m_pVecOld = v_old;
            m_pVecNew = v_new;

            m_ActionName = Properties.Resources.strAction_NumericParamChanged;
        }

        ~Action_NumericParamChanged()
        {
            Free();
        }

        public override void Free()
        {
        }

        public override void Undo()
        {
            ISceneParameter pParam = Managers.Scene.Instance.GetLayer(m_LayerIndex).GetParameter((uint) m_ParamIndex);
            // Parameters of other kinds are left unchanged, but the control hook still runs
            // afterwards.
            if (pParam is ISceneEffectParameter)
            {
                (pParam as ISceneEffectParameter).Value = m_pVecOld;
            }
            UndoSetControlValue();

        }

        public override void Redo()
        {
            ISceneParameter pParam = Managers.Scene.Instance.GetLayer(m_LayerIndex).GetParameter((uint) m_ParamIndex);
            if (pParam is ISceneEffectParameter)
            {
                (pParam as ISceneEffectParameter).Value = m_pVecNew;
            }
            RedoSetControlValue();
        }

        public override bool Merge(Action_Base Action)
        {
            Action_NumericParamChanged NumericAction = Action as Action_NumericParamChanged;
            // Matching uses layer and parameter name rather than index; a color action is also a
            // numeric action, so either kind can merge into the other when the names match.
            if (NumericAction != null && m_LayerIndex == NumericAction.m_LayerIndex &&
                m_pParamName == NumericAction.m_pParamName)
            {
                // The old vector is kept, so after merging, Undo returns to the value from before
                // the first edit.
                m_pVecNew = NumericAction.m_pVecNew;
                return true;
            }
            return false;
        }
    }
}
