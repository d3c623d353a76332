using System;
using System.IO;
using ArtStudio.Common;
using ArtStudio.Managers;
using SceneManagerLib;

namespace ArtStudio.UndoRedo
{
    /// <summary>
    /// Effect, parameter values and mask of a filter layer. The mask is saved to a temporary PNG
    /// file by the scene and loaded back with ChangeMaskImage.
    /// </summary>
    public class FilterLayerDump : ILayerDump
    {
        private string m_EffectName;
        private string[] m_ParamValues;
        private string m_MaskFile;

        /// <summary>
        /// Dump of a layer being added: Restore only sets the effect.
        /// </summary>
        public FilterLayerDump(string FilterName)
        {
            m_EffectName = FilterName;
        }

        /// <summary>
        /// Dump of an existing layer (isNew is false), filled by Store.
        /// </summary>
        public FilterLayerDump(bool isNew)
        {
        }

        public void Store(ISceneLayer Layer, int LayerIndex)
        {
            ISceneFilterLayer filterLayer = (ISceneFilterLayer)Layer;
            m_EffectName = filterLayer.EffectId;

            m_ParamValues = new string[filterLayer.ParamsCount];
            for (int i = 0; i < m_ParamValues.Length; i++)
            {
                m_ParamValues[i] = filterLayer.GetParameter((uint)i).GetValueString();
            }

            Free();
            m_MaskFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            Singleton<SharedTemp>.Instance.TempFiles.Add(m_MaskFile);
            Scene.Instance.SaveMask(LayerIndex, m_MaskFile);
        }

        /// <summary>
        /// The effect comes first, because setting it resets the parameters to their defaults.
        /// </summary>
        public void Restore(ISceneLayer Layer)
        {
            ISceneFilterLayer filterLayer = (ISceneFilterLayer)Layer;
            if (!string.IsNullOrEmpty(m_EffectName))
            {
                filterLayer.SetEffect(m_EffectName);
            }
            if (m_ParamValues != null)
            {
                for (int i = 0; i < m_ParamValues.Length && i < filterLayer.ParamsCount; i++)
                {
                    filterLayer.GetParameter((uint)i).SetValueString(m_ParamValues[i]);
                }
            }
            if (m_MaskFile != null && File.Exists(m_MaskFile))
            {
                filterLayer.ChangeMaskImage(m_MaskFile);
            }
        }

        public void Free()
        {
            // Also reached from Action_LayerAddRemove's finalizer, where an exception must not escape.
            if (m_MaskFile != null)
            {
                try
                {
                    File.Delete(m_MaskFile);
                }
                catch (Exception)
                {
                }
                m_MaskFile = null;
            }
        }
    }
}
