/*
 * Gives the whole program one shared scene object. It is created on the first read of Instance,
 * and every later read returns that same object.
 */
using SceneManagerLib;
using System.Windows.Forms;
using ArtStudio.Properties;

namespace ArtStudio.Managers
{
    class Scene
    {
        public static ArtStudioScene Instance
        {
            get
            {
                if (null == gScene)
                {
                    gScene = new ArtStudioSceneClass();
                }
                return (gScene);
            }
        }
        private static ArtStudioScene gScene;
    }
}
