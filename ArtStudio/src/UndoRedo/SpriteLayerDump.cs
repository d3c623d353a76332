using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using SceneManagerLib;

namespace ArtStudio.UndoRedo
{
    /// <summary>
    /// Parameter values (the file parameter names the sprite's images), frame intervals and
    /// rectangle of a sprite layer. A dump that was never stored restores nothing, so a sprite
    /// being added keeps its defaults.
    /// </summary>
    public class SpriteLayerDump : ILayerDump
    {
        private string[] m_ParamValues;
        private List<float> m_Intervals = new List<float>();
        private sRectangleF m_Rectangle;

        public void Store(ISceneLayer Layer, int LayerIndex)
        {
            ISceneSpriteLayer spriteLayer = (ISceneSpriteLayer)Layer;
            m_Rectangle = spriteLayer.Rectangle;

            // The layer does not tell how many frames it has: they are counted in its image files.
            int frames = 0;
            m_ParamValues = new string[spriteLayer.ParamsCount];
            for (int i = 0; i < m_ParamValues.Length; i++)
            {
                ISceneParameter param = spriteLayer.GetParameter((uint)i);
                m_ParamValues[i] = param.GetValueString();
                if (param.Type == "file")
                {
                    frames += FrameCount(m_ParamValues[i]);
                }
            }

            m_Intervals.Clear();
            try
            {
                for (uint i = 0; i < frames; i++)
                {
                    m_Intervals.Add(spriteLayer.GetAnimationInterval(i));
                }
            }
            catch (Exception)
            {
                // The renderer holds fewer frames than the files have; the ones read are kept.
            }
        }

        /// <summary>
        /// The parameters come first, because setting the file reloads the frames; the rectangle
        /// comes last, because loading an image may size it.
        /// </summary>
        public void Restore(ISceneLayer Layer)
        {
            if (m_ParamValues == null)
            {
                return;
            }

            ISceneSpriteLayer spriteLayer = (ISceneSpriteLayer)Layer;
            for (int i = 0; i < m_ParamValues.Length && i < spriteLayer.ParamsCount; i++)
            {
                spriteLayer.GetParameter((uint)i).SetValueString(m_ParamValues[i]);
            }
            try
            {
                for (int i = 0; i < m_Intervals.Count; i++)
                {
                    spriteLayer.SetAnimationInterval((uint)i, m_Intervals[i]);
                }
            }
            catch (Exception)
            {
                // An image file that is gone since gives fewer frames.
            }
            spriteLayer.Rectangle = m_Rectangle;
        }

        public void Free()
        {
        }

        /// <summary>
        /// Frames of an image file: those of an animation, else 1; 0 when it cannot be read.
        /// </summary>
        private static int FrameCount(string FileName)
        {
            if (!File.Exists(FileName))
            {
                return 0;
            }
            try
            {
                using (Image image = Image.FromFile(FileName))
                {
                    return Array.IndexOf(image.FrameDimensionsList, FrameDimension.Time.Guid) >= 0 ? image.GetFrameCount(FrameDimension.Time) : 1;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
