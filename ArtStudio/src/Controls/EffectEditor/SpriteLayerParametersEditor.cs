using SceneManagerLib;

namespace ArtStudio.Controls.EffectEditor
{
    /// <summary>
    /// Editor of a sprite layer: a file selector on its file parameter, which names the sprite's
    /// image. The rectangle is edited in the work area.
    /// </summary>
    internal class SpriteLayerParametersEditor : LayerParametersEditor
    {
        protected override void CreateEditors()
        {
            for (int i = 0; i < Layer.ParamsCount; i++)
            {
                ISceneParameter param = Layer.GetParameter((uint)i);
                if (param.Type == "file")
                {
                    AddFileEditor(i, param);
                }
            }
        }
    }
}
