/*
 * Captures a filter layer's mask into bitmaps and writes them as PNG files in the temp folder,
 * keeping one full copy of the mask as the source for a run of edits. PrepareDump takes that copy
 * for a layer and reshoots it only when the layer changes or ForceReset was called. DumpSourceMask
 * writes a region of the copy, while DumpCurrentMask and DumpWholeMask write what the layer holds
 * now. DumpCurrentMaskAndUpdateSource writes the current region and also pastes it into the copy.
 * Every public dump runs Utils.FullCollect before returning the file.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using SceneManagerLib;
using ArtStudio.Common;
using ArtStudio.Managers;

namespace ArtStudio.UndoRedo
{
    public class MaskEditionDumper
    {
        #region Public interface.

        public MaskEditionDumper()
        {}

        /// <summary>
        /// Action_LayerAddRemove calls this after adding or removing a layer, so the next
        /// PrepareDump reshoots even if the index is unchanged.
        /// </summary>
        public void ForceReset()
        {
            m_bForceReset = true;
        }
        
        public void PrepareDump(int LayerIndex)
        {
            // m_LayerIndex starts at -1, so the first call always takes a shot. The empty
            // rectangle captures the whole mask.
            if ((m_LayerIndex != LayerIndex) || (m_bForceReset))
            {
                m_bForceReset = false;
                m_LayerIndex = LayerIndex;

                m_EditingMask = ShotTexture(m_LayerIndex, Rectangle.Empty);
            }
        }

        /// <summary>
        /// Returns null when the index is not a filter layer or the mask canvas cannot be locked.
        /// Otherwise it returns the region, or the whole mask for Rectangle.Empty, as a new bitmap.
        /// </summary>
        public Bitmap ShotTexture(int LayerIndex, Rectangle imageRect)
        {
            //Make sure we are working on filter layer.
            ISceneFilterLayer FilterLayer = 
				Scene.Instance.GetLayer(LayerIndex) as ISceneFilterLayer;
            if (null == FilterLayer)
            {
                return (null);
            }

            IntPtr hMask = FilterLayer.LockMaskCanvas();
            Bitmap MaskBitmap = null;
            if (IntPtr.Zero != hMask)
            {
                // CopyAndUnlock releases the lock, so the canvas is unlocked only on the path
                // where locking succeeded.
                MaskBitmap = CopyAndUnlock(FilterLayer, imageRect, hMask);
            }
            return MaskBitmap;
        }

        public FileInfo DumpSourceMask(int LayerIndex, Rectangle imageRect)
        {
			PrepareDump(LayerIndex);
            FileInfo RetValue = DumpTexture(imageRect);
            return (CollectAndReturnFileInfo(RetValue));
        }

        /// <summary>
        /// Dump current mask and update source.
        /// </summary>
		public FileInfo DumpCurrentMaskAndUpdateSource(int LayerIndex, Rectangle imageRect)
        {
            // Needs a source copy from an earlier PrepareDump or DumpSourceMask, because
            // m_EditingMask is drawn on. The region is pasted at its own top-left offset, so the
            // copy and the layer match over that area afterwards.
            Bitmap CurrentMaskBitmap = ShotTexture(LayerIndex, imageRect);
            //Apply it on the source.
            using (Graphics SourceGraphics = Graphics.FromImage(m_EditingMask))
            {
                SourceGraphics.DrawImage(CurrentMaskBitmap, imageRect.Left, imageRect.Top);
            }

            FileInfo RetValue = DumpTexture(CurrentMaskBitmap);
            return (CollectAndReturnFileInfo(RetValue));
        }
        
        public FileInfo DumpCurrentMask(int LayerIndex, Rectangle imageRect)
        {
            FileInfo RetValue = DumpTexture(ShotTexture(LayerIndex, imageRect));
            return (CollectAndReturnFileInfo(RetValue));
        }

        public FileInfo DumpWholeMask(int LayerIndex)
        {
            FileInfo RetValue = DumpTexture(ShotTexture(LayerIndex, Rectangle.Empty));
            return (CollectAndReturnFileInfo(RetValue));
        }

        #endregion

        #region Private methods.
        
        /// <summary>
        /// Blit the mask into a new bitmap.
        /// </summary>
        private Bitmap CopyAndUnlock(ISceneFilterLayer Layer, Rectangle imageRect, 
            IntPtr SourceCanvas)
        {
            Bitmap RetValue = null;
            tagSIZE MaskSize = Layer.MaskSize;
            // With a 512 by 512 mask and imageRect (10, 20, 64, 32), the new bitmap is 64 by 32
            // and receives the pixels from (10, 20) onward. An empty imageRect copies the whole
            // mask.
            Rectangle srcRect = new Rectangle(0, 0, MaskSize.cx, MaskSize.cy);
            if (false == imageRect.IsEmpty)
            {
                srcRect = imageRect;
            }
            RetValue = new Bitmap(srcRect.Width, srcRect.Height);
            using (Graphics g = Graphics.FromImage(RetValue))
            {
                IntPtr pDestDC = g.GetHdc();
            
                // The handle returned by LockMaskCanvas serves as BitBlt's source device context.
                // The destination is the bitmap's DC, which is released before the Graphics is
                // disposed.
                BitBlt(pDestDC, 0, 0, srcRect.Width, srcRect.Height, SourceCanvas, 
                   srcRect.Left, srcRect.Top, SRCCOPY);

                g.ReleaseHdc(pDestDC);
            }
            Layer.UnlockCanvas();

            return (RetValue);
        }

        private FileInfo DumpTexture(Bitmap Image)
        {
            //Dump the bmp into a temporal file.
            string tempFile = Path.GetTempFileName();
            // GetTempFileName creates an empty, uniquely named file, and Save overwrites it with
            // PNG data. Nothing here deletes the file afterwards.
            Image.Save(tempFile, System.Drawing.Imaging.ImageFormat.Png);
            FileInfo RetValue = new FileInfo(tempFile);
            return (RetValue);
        }

        private FileInfo DumpTexture(Rectangle imageRect)
        {
            // Crops the requested region out of the source copy into a new bitmap of the same
            // size. An empty rectangle writes the whole copy instead.
            if (false == imageRect.IsEmpty)
            {
                Bitmap DestImg = new Bitmap(imageRect.Width, imageRect.Height);
                Graphics g = Graphics.FromImage(DestImg);

                g.DrawImage(m_EditingMask, new RectangleF(0, 0, imageRect.Width, 
                        imageRect.Height),
                    new RectangleF(imageRect.Left, imageRect.Top, imageRect.Width, 
                        imageRect.Height),
                    GraphicsUnit.Pixel);
                g.Dispose();
                return (DumpTexture(DestImg));
            }
            else
            {
                return (DumpTexture(m_EditingMask));
            }
        }

        private FileInfo CollectAndReturnFileInfo(FileInfo RetValue)
        {
            Utils.FullCollect();
            return (RetValue);
        }
        #endregion

        #region Private data.

        private const uint SRCCOPY = 0x00CC0020;
        [DllImport("gdi32.DLL")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest,
            int nWidth, int nHeight, IntPtr hdcSrc,
            int nXSrc, int nYSrc, uint dwRop);

        private int m_LayerIndex = -1;
        private Bitmap m_EditingMask;
        bool m_bForceReset = false;
        #endregion
    }
}
