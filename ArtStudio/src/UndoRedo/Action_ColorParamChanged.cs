/*
 * Records a color parameter change for undo and redo, reusing the numeric action's fields, scene
 * update and merge rule, and replacing only how the on-screen editor is refreshed: the stored
 * four-component vector is turned into a System.Drawing color for a color button.
 */
using System;
using Pelravik.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.Properties;
using ArtStudio.Managers;
using SceneManagerLib;


namespace ArtStudio.UndoRedo
{
    public class Action_ColorParamChanged : Action_NumericParamChanged
    {
        public Action_ColorParamChanged(int iLayer, int iPindex, String strParam, sVector4 v_old, sVector4 v_new)
            : base(iLayer, iPindex, strParam, v_old, v_new)
        {
            m_ActionName = Properties.Resources.strAction_ColorParamChanged;
        }

        protected override void UndoSetControlValue()
        {
            ColorButton Editor = (Singleton<UndoRedoManager>.Instance.GetParamEditor(m_LayerIndex, m_ParamIndex) as ColorButton);
            if (Editor != null)
            {
                // Components are expected in 0..1 so each scaled value fits FromArgb's 0..255
                // range; w becomes alpha and x, y, z become red, green, blue, e.g. w=1, x=0.5
                // gives alpha 255 and red 127, since the cast truncates.
                Editor.Value = System.Drawing.Color.FromArgb((int)(m_pVecOld.w * 255), (int)(m_pVecOld.x * 255), (int)(m_pVecOld.y * 255), (int)(m_pVecOld.z * 255));
            }
        }

        protected override void RedoSetControlValue()
        {
            ColorButton Editor = (Singleton<UndoRedoManager>.Instance.GetParamEditor(m_LayerIndex, m_ParamIndex) as ColorButton);
            if (Editor != null)
            {
                Editor.Value = System.Drawing.Color.FromArgb((int) (m_pVecNew.w*255), (int) (m_pVecNew.x*255), (int) (m_pVecNew.y*255), (int) (m_pVecNew.z*255));
            }
        }
    }
}
