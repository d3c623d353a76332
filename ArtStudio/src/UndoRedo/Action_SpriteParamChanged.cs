/*
 * Records a change of a sprite layer's rectangle so it can be undone and redone by assigning the
 * stored old or new rectangle back to the layer. Both control hooks are empty, so no editor is
 * refreshed, and Merge always returns false, so each rectangle change stays its own undo step.
 */
using System;
using SceneManagerLib;
using ArtStudio.Managers;

namespace ArtStudio.UndoRedo
{
    public class Action_SpriteParamChanged : Action_Base
    {
        int m_LayerIndex;
        sRectangleF m_OldRect;
        sRectangleF m_NewRect;

        protected override void UndoSetControlValue()
        {

        }

        protected override void RedoSetControlValue()
        {
        }

        public Action_SpriteParamChanged(int iLayer, sRectangleF OldRect, sRectangleF NewRect)
        {
            m_LayerIndex = iLayer;
            m_OldRect = OldRect;
            m_NewRect = NewRect;

            m_ActionName = Properties.Resources.strAction_SpriteParamChanged;
        }

        ~Action_SpriteParamChanged()
        {
            Free();
        }

        public override void Free()
        {
        }

        /// <summary>
        /// The layer at m_LayerIndex must be a sprite layer; otherwise the as-cast yields null and
        /// the assignment throws.
        /// </summary>
        public override void Undo()
        {
            (Managers.Scene.Instance.GetLayer(m_LayerIndex) as ISceneSpriteLayer).Rectangle = m_OldRect;    
        }

        public override void Redo()
        {
            (Managers.Scene.Instance.GetLayer(m_LayerIndex) as ISceneSpriteLayer).Rectangle = m_NewRect;  
        }

        public override bool Merge(Action_Base Action)
        {
            return false;
        }


    }
}
