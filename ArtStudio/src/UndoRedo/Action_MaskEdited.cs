/*
 * Undoable edits to the mask of a filter layer, each addressed by the layer's index in Scene. The
 * base class keeps that index and a temporary file holding the mask as it was before the edit;
 * Free deletes such files and every finalizer calls it. Each subclass constructor snapshots the
 * old mask through UndoRedoManager's MaskDumper, Undo writes that snapshot back with ApplyImage,
 * and Redo rebuilds the edited state from a second file, a fill colour or another layer. Most Undo
 * and Redo paths call MaskDumper.ForceReset after changing the mask.
 */
using System;
using System.Drawing;
using System.IO;
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.Properties;
using SceneManagerLib;

namespace ArtStudio.UndoRedo
{
    public abstract class Action_MaskEditionBase : Action_Base
    {
        #region Attributes

        protected int m_LayerIndex;
        protected FileInfo m_OldMask;        
        #endregion

        #region AbstractMethods

        protected override void UndoSetControlValue()
        {
        }

        protected override void RedoSetControlValue()
        {
        }

        /// <summary>
        /// With an empty Rect the whole mask is replaced by handing the file path to
        /// ChangeMaskImage; otherwise the file is loaded and drawn onto the locked mask canvas with
        /// its top-left corner at Rect.Left, Rect.Top, e.g. a rect at (10, 20) puts the image's
        /// origin at pixel (10, 20).
        /// </summary>
        protected void ApplyImage(FileInfo imageFile, Rectangle Rect)
        {
            if (Rect.IsEmpty)
            {
                SceneManagerLib.ISceneFilterLayer layer = Scene.Instance.GetLayer(m_LayerIndex) as SceneManagerLib.ISceneFilterLayer;
                // The `is` test only checks that the `as` cast succeeded; a layer of another type
                // leaves the mask unchanged.
                if (layer is SceneManagerLib.ISceneFilterLayer)
                {
                    layer.ChangeMaskImage(imageFile.FullName);
                }
            }
            else
            {
                SceneManagerLib.ISceneFilterLayer layer = Scene.Instance.GetLayer(m_LayerIndex) as SceneManagerLib.ISceneFilterLayer;
                if (layer is SceneManagerLib.ISceneFilterLayer)
                {
                    using (Image image = Image.FromFile(imageFile.FullName))
                    {
                        IntPtr hBitmap = layer.LockMaskCanvas();
                        // A zero handle means the canvas could not be locked, so nothing is drawn
                        // and UnlockCanvas is not called on this path.
                        if (IntPtr.Zero != hBitmap)
                        {
                            Graphics destGraph = Graphics.FromHdc(hBitmap);
                            destGraph.DrawImage(image, Rect.Left, Rect.Top);
                            destGraph.Dispose();
                            layer.UnlockCanvas();                        
                        }
                    }
                }
            }
        }

        #endregion

        #region Constructors

        public Action_MaskEditionBase(int iLayerIndex)
        {
            m_LayerIndex = iLayerIndex;            
            m_OldMask = null;
            m_ActionName = global::ArtStudio.Properties.Resources.strAction_MaskEdited;
        }

        /// <summary>
        /// Free sets each field to null after deleting its file, so a second call from the
        /// finalizer does nothing.
        /// </summary>
        ~Action_MaskEditionBase()
        {
            Free();
        }

        #endregion

        #region Methods
        public override void Free()
        {
            if (m_OldMask != null)
            {
                m_OldMask.Delete();
                m_OldMask = null;
            }
        }

        /// <summary>
        /// Returns false for whatever action is offered.
        /// </summary>
        public override bool Merge(Action_Base Action)
        {
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Mask editing
    /// </summary>
    public class Action_MaskEdited : Action_MaskEditionBase
    {
        #region Attributes

        /// <summary>
        /// Region of the mask covered by this edit, used both for the dumps and for redrawing on
        /// Undo and Redo.
        /// </summary>
        protected Rectangle m_ImageRect;
        protected FileInfo m_NewMask;
        #endregion

        #region Constructors

        public Action_MaskEdited(int iLayerIndex, Rectangle Rect)
            :base(iLayerIndex)
        {
            m_DoOnRegister = false;
            m_ImageRect = Rect;
            m_NewMask = null;

            // The source snapshot is taken first because the next call also updates the dumper's
            // source copy; swapping them would record the edited mask as the old one.
            m_OldMask = UndoRedoManager.Instance.MaskDumper.DumpSourceMask(m_LayerIndex, Rect);
            m_NewMask = UndoRedoManager.Instance.MaskDumper.DumpCurrentMaskAndUpdateSource(m_LayerIndex, Rect);
        }

        ~Action_MaskEdited()
        {
            Free();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deletes the new-mask dump, then lets the base delete the old-mask dump.
        /// </summary>
        public override void Free()
        {
            if (m_NewMask != null)
            {
                m_NewMask.Delete();
                m_NewMask = null;
            }
            base.Free();
        }

        public override void Undo()
        {
            // put old image into mask layer
            ApplyImage(m_OldMask, m_ImageRect);
            // Only Undo resets the dumper here; Redo just redraws the region.
            UndoRedoManager.Instance.MaskDumper.ForceReset();
        }

        public override void Redo()
        {
            ApplyImage(m_NewMask, m_ImageRect);
        }

        #endregion

    }

    /// <summary>
    /// Mask importing
    /// </summary>
    public class Action_MaskImported : Action_MaskEditionBase
    {
        #region Attributes

        protected FileInfo m_NewMask;
        #endregion

        #region Constructors

        public Action_MaskImported(int iLayerIndex, string MaskFile)
            : base(iLayerIndex)
        {
            m_DoOnRegister = true;
            m_NewMask = null;

            m_OldMask = UndoRedoManager.Instance.MaskDumper.DumpSourceMask(m_LayerIndex, Rectangle.Empty);
            // Wraps the caller's file path directly instead of dumping a copy.
            m_NewMask = new FileInfo(MaskFile);            
        }

        ~Action_MaskImported()
        {
            Free();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Deletes only the old-mask dump; the imported file in m_NewMask is left on disk, and
        /// base.Free then finds m_OldMask already null.
        /// </summary>
        public override void Free()
        {
            if (m_OldMask != null)
            {
                m_OldMask.Delete();
                m_OldMask = null;
            }
            base.Free();
        }

        public override void Undo()
        {
            // put old image into mask layer
            ApplyImage(m_OldMask, Rectangle.Empty);
            UndoRedoManager.Instance.MaskDumper.ForceReset();
        }

        public override void Redo()
        {
            ApplyImage(m_NewMask, Rectangle.Empty);
            UndoRedoManager.Instance.MaskDumper.ForceReset();
        }

        #endregion
    }

    /// <summary>
    /// Mask filling
    /// </summary>
    public class Action_MaskFill : Action_MaskEditionBase
    {
        #region Attributes

        protected Color m_FillColor;

        #endregion

        #region Constructors

        public Action_MaskFill(int iLayerIndex, Color fillColor)
            : base(iLayerIndex)
        {
            m_DoOnRegister = true;
            m_FillColor = fillColor;

            // Only the whole old mask needs saving; Redo can rebuild the filled state from the
            // colour alone.
            m_OldMask = UndoRedoManager.Instance.MaskDumper.DumpSourceMask(m_LayerIndex, Rectangle.Empty);
        }

        ~Action_MaskFill()
        {
            Free();
        }

        #endregion

        #region Methods

        public override void Undo()
        {
            // put old image into mask layer
            ApplyImage(m_OldMask, Rectangle.Empty);
            UndoRedoManager.Instance.MaskDumper.ForceReset();
        }

        /// <summary>
        /// Fills the full mask size, e.g. a 512x256 mask gets the rectangle (0, 0, 512, 256);
        /// UnlockCanvas and ForceReset run even when locking returned a zero handle.
        /// </summary>
        public override void Redo()
        {
            ISceneFilterLayer layer = Scene.Instance.GetLayer(m_LayerIndex) as ISceneFilterLayer;
            if (layer is ISceneFilterLayer)
            {
                IntPtr hBitmap = layer.LockMaskCanvas();
                if (IntPtr.Zero != hBitmap)
                {
                    Graphics destGraph = Graphics.FromHdc(hBitmap);
                    tagSIZE size = layer.MaskSize;
                    using (SolidBrush fill = new SolidBrush(m_FillColor))
                        destGraph.FillRectangle(fill, 0, 0, size.cx, size.cy);
                    destGraph.Dispose();
                }
                layer.UnlockCanvas();
                UndoRedoManager.Instance.MaskDumper.ForceReset();
            }
        }

        #endregion
    }

    /// <summary>
    /// Mask copying
    /// </summary>
    public class Action_MaskCopied : Action_MaskEditionBase
    {
        #region Attributes

        /// <summary>
        /// Index of the layer whose mask is copied onto m_LayerIndex on each Redo.
        /// </summary>
        protected int m_FromLayerIndex;

        #endregion

        #region Constructors

        public Action_MaskCopied(int iLayerIndex, int iFromLayerIndex)
            : base(iLayerIndex)
        {
            m_DoOnRegister = true;
            m_FromLayerIndex = iFromLayerIndex;

            m_OldMask = UndoRedoManager.Instance.MaskDumper.DumpSourceMask(m_LayerIndex, Rectangle.Empty);
        }

        ~Action_MaskCopied()
        {
            Free();
        }

        #endregion

        #region Methods

        public override void Undo()
        {
            // put old image into mask layer
            ApplyImage(m_OldMask, Rectangle.Empty);
            UndoRedoManager.Instance.MaskDumper.ForceReset();
        }

        public override void Redo()
        {
            ISceneFilterLayer toLayer = Scene.Instance.GetLayer(m_LayerIndex) as ISceneFilterLayer;
            if (toLayer is ISceneFilterLayer)
            {
                // The source is captured again on every Redo, so it reflects that layer's mask at
                // redo time rather than when the action was created.
                Bitmap fromBmp = UndoRedoManager.Instance.MaskDumper.ShotTexture(m_FromLayerIndex, Rectangle.Empty);
                IntPtr hBitmap = toLayer.LockMaskCanvas();
                tagSIZE size = toLayer.MaskSize;
                if (IntPtr.Zero != hBitmap)
                {
                    using (Graphics destGraph = Graphics.FromHdc(hBitmap))
                        destGraph.DrawImage(fromBmp, 0, 0, size.cx, size.cy);
                }
                toLayer.UnlockCanvas();
                
                UndoRedoManager.Instance.MaskDumper.ForceReset();

                // The local reference is cleared before Utils.FullCollect runs.
                fromBmp = null;                
                Utils.FullCollect();
            }                       
        }

        #endregion
    }
}
