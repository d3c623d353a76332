using System;
using System.Drawing;
using Pelravik.Windows.Forms;
using SceneManagerLib;
using ArtStudio.UndoRedo;

namespace ArtStudio.Controls.EffectEditor
{
    /// <summary>
    /// Editor of a filter layer's effect parameters, one control per parameter by its type:
    /// "float" a NumericButton on the x component, "color" a ColorButton (x, y, z, w are red,
    /// green, blue and alpha in 0..1), "file" a file selector. Other types get no control.
    /// </summary>
    internal class FilterLayerParametersEditor : LayerParametersEditor
    {
        protected override void CreateEditors()
        {
            for (int i = 0; i < Layer.ParamsCount; i++)
            {
                ISceneParameter param = Layer.GetParameter((uint)i);
                ISceneEffectParameter effectParam = param as ISceneEffectParameter;
                switch (param.Type)
                {
                    case "float":
                        if (effectParam != null)
                        {
                            AddNumericEditor(i, effectParam);
                        }
                        break;
                    case "color":
                        if (effectParam != null)
                        {
                            AddColorEditor(i, effectParam);
                        }
                        break;
                    case "file":
                        AddFileEditor(i, param);
                        break;
                }
            }
        }

        /// <summary>
        /// Each step of a drag registers a change; the undo history merges the steps. The drag's
        /// end ends the action.
        /// </summary>
        private void AddNumericEditor(int ParamIndex, ISceneEffectParameter Param)
        {
            NumericButton numeric = new NumericButton();
            numeric.Minimum = Param.Min.x;
            numeric.Maximum = Param.Max.x;
            numeric.Value = Param.Value.x;
            numeric.ValueChanged += delegate
            {
                ISceneEffectParameter current = (ISceneEffectParameter)Layer.GetParameter((uint)ParamIndex);
                sVector4 oldValue = current.Value;
                sVector4 newValue = oldValue;
                newValue.x = numeric.Value;
                RegisterAction(new Action_NumericParamChanged(LayerIndex, ParamIndex, current.Name, oldValue, newValue));
            };
            numeric.MouseUp += delegate { OnActionDone(EventArgs.Empty); };
            AddEditor(ParamIndex, Param.Name, numeric);
        }

        private void AddColorEditor(int ParamIndex, ISceneEffectParameter Param)
        {
            sVector4 value = Param.Value;
            ColorButton color = new ColorButton();
            color.Value = Color.FromArgb((int)(value.w * 255), (int)(value.x * 255), (int)(value.y * 255), (int)(value.z * 255));
            color.ValueChanged += delegate
            {
                ISceneEffectParameter current = (ISceneEffectParameter)Layer.GetParameter((uint)ParamIndex);
                sVector4 newValue;
                newValue.x = color.Value.R / 255f;
                newValue.y = color.Value.G / 255f;
                newValue.z = color.Value.B / 255f;
                newValue.w = color.Value.A / 255f;
                RegisterAction(new Action_ColorParamChanged(LayerIndex, ParamIndex, current.Name, current.Value, newValue));
                OnActionDone(EventArgs.Empty);
            };
            AddEditor(ParamIndex, Param.Name, color);
        }
    }
}
