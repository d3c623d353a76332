/*
 * Records adding or removing one layer at a given index so that either can be undone and redone.
 * The add constructor keeps what is needed to recreate a fresh layer. The remove constructor reads
 * the existing layer from the scene and stores its name, visibility, type and content in a layer
 * dump. Undo and Redo share two helpers: one deletes the layer at the index, the other recreates
 * it there and restores its state, and for a removal the two are swapped. Both helpers fire a
 * layer notification and make the mask dumper reshoot its source mask.
 */
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Notifications;
using ArtStudio.UndoRedo;
using ArtStudio.Windows.Forms;
using SceneManagerLib;
using System;
using ArtStudio.Properties;

namespace ArtStudio.UndoRedo
{
    public class Action_LayerAddRemove : Action_Base
    {
        public Action_LayerAddRemove(string LayerName, LayerType LayerType, 
			string FilterName, int LayerIndex, bool Visible)
        {
            m_LayerName = LayerName;
            m_LayerType = LayerType;
            m_LayerIndex = LayerIndex;
            m_bVisible = Visible;
            m_bIsActionAdd = true;
            m_ActionName = Resources.strAction_LayerAddRemove_Add;
            // Only filter and sprite layers get a dump, and for a filter it is built from the
            // filter name.
            switch (m_LayerType)
            {
                case LayerType.lrFilter:
                {
                    m_Dump = new FilterLayerDump(FilterName);
                } break;
                case LayerType.lrSprite:
                {
                    m_Dump = new SpriteLayerDump();
                }break;
            }
        }

        public Action_LayerAddRemove(int LayerIndex)
        {
            m_LayerIndex = LayerIndex;
            m_bIsActionAdd = false;
            m_ActionName = Resources.strAction_LayerAddRemove_Remove;
            
            // Must run while the layer still exists, since it reads the layer's properties and
            // content from the scene at LayerIndex.
            ISceneLayer SceneLayer = Scene.Instance.GetLayer(LayerIndex);
            m_LayerName = SceneLayer.Name;
            m_bVisible = SceneLayer.Visible;
            m_LayerType = SceneLayer.TypeId;
            switch (m_LayerType)
            {
                case LayerType.lrFilter:
                {
                    m_Dump = new FilterLayerDump(false);
                } break;
                case LayerType.lrSprite:
                {
                    m_Dump = new SpriteLayerDump();
                } break;
            }
            // A layer type other than filter or sprite keeps no content, as in the add action.
            if (m_Dump != null)
            {
                m_Dump.Store(SceneLayer, m_LayerIndex);
            }
        }

        /// <summary>
        /// Frees the dump when the object is finalized. Free clears the field, so running it again
        /// after an explicit call does nothing.
        /// </summary>
        ~Action_LayerAddRemove()
        {
            this.Free();
        }
        
        #region Protected methods.

        /// <summary>
        /// These helpers are named for the add case: undoing an add removes the layer, and redoing
        /// it adds the layer back. For a removal the same helpers run in swapped order, so the
        /// notifications still match what happened to the scene.
        /// </summary>
        protected override void UndoSetControlValue()
        {
            NotificationManager.Instance.Fire(this, 
				new LayerRemovedNotification(m_LayerIndex));
        }
        protected override void RedoSetControlValue()
        {
            NotificationManager.Instance.Fire(this,
                new LayerAddedNotification(m_LayerIndex, m_LayerName));
        }

        #endregion

        #region Private methods.

        private void InternalUndo()
        {
            Scene.Instance.DeleteLayer(m_LayerIndex);
            UndoSetControlValue();
			UndoRedoManager.Instance.MaskDumper.ForceReset();
        }
        private void InternalRedo()
        {
            ISceneLayer SceneLayer = Scene.Instance.AddLayer(m_LayerName,
                m_LayerType);

            // AddLayer appends, so the new layer is moved from the end to its recorded index. With
            // three layers after the append and index 1, it moves from 2 to 1. When the index is
            // already the last one, no move is needed.
            if (Scene.Instance.LayersCount - 1 != m_LayerIndex)
            {
                Scene.Instance.MoveLayer(
					Scene.Instance.LayersCount - 1, 
					m_LayerIndex);
            }
            SceneLayer.Visible = m_bVisible;

            if (m_Dump != null)
            {
                // Content is restored once the layer is in place and its visibility is set.
                // UpdateLayers then refreshes the scene before listeners hear of the change.
                m_Dump.Restore(SceneLayer);
            }
            Scene.Instance.UpdateLayers();
            RedoSetControlValue();
			UndoRedoManager.Instance.MaskDumper.ForceReset();
        }

        #endregion

        #region Base class overrides.

        public override void Free()
        {
            if (m_Dump != null)
            {
                m_Dump.Free();
                m_Dump = null;
            }
        }
        public override void Undo()
        {
            if (m_bIsActionAdd)
			{
				InternalUndo();
			}
			else
			{
				InternalRedo();
			}
        }
        public override void Redo()
        {
            if (m_bIsActionAdd)
			{
				InternalRedo();
			}
			else
			{
				InternalUndo();
			}
        }
        /// <summary>
        /// Layer additions and removals never combine with another action in the history.
        /// </summary>
        public override bool Merge(Action_Base Action)
        {
            return (false);
        }
        #endregion

        #region Private members

        private string m_LayerName;
        private LayerType m_LayerType;
        private bool m_bVisible;
        private int m_LayerIndex;
        private bool m_bIsActionAdd;
        private ILayerDump m_Dump;

        #endregion
    }
}
