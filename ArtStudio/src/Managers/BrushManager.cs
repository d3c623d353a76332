/*
 * Keeps one shared brush size and flow and renders two round, soft-edged brush bitmaps from them:
 * a white one for painting and a black one for erasing. Changing either value through its setter
 * limits it to its range, rebuilds both bitmaps and fires a brush-parameters notification.
 * BrushPaint and BrushEraser stay null until BuildBrushes first runs.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ArtStudio.Managers
{
    class BrushManager : ArtStudio.Common.Singleton<BrushManager>
    {
        public Bitmap BrushPaint
        {
            get { return m_bmpPaint; }
        }

        public Bitmap BrushEraser
        {
            get { return m_bmpEraser; }
        }

        public const float BrushMinSize = 5f;
        public const float BrushMaxSize = 200f;

        /// <summary>
        /// The value is clamped to 5..200 first, so 300 becomes 200. The rebuild and notification
        /// happen only when the clamped value differs, so setting 300 again while at 200 does
        /// nothing.
        /// </summary>
        public float BrushSize
        {
            get { return m_fBrushSize; }
            set 
            {
                value = Clamp(value, BrushMinSize, BrushMaxSize);

                if (value != m_fBrushSize)
                {
                    m_fBrushSize = value;
                    BuildBrushes();

                    Notifications.NotificationManager.Instance.Fire(
                        this,
                        new Notifications.BrushParamsChangedNotification());
                }                
            }
        }

        /// <summary>
        /// Saturate keeps flow within 0..1, so -0.2 becomes 0. Flow sets the center alpha of both
        /// brushes.
        /// </summary>
        public float BrushFlow
        {
            get { return m_fBrushFlow; }
            set 
            {
                value = Saturate(value, 1f);

                if (value != m_fBrushFlow)
                {
                    m_fBrushFlow = value;
                    BuildBrushes();

                    Notifications.NotificationManager.Instance.Fire(
                        this,
                        new Notifications.BrushParamsChangedNotification());
                }                
            }
        }

        private float m_fBrushSize = 50f;
        private float m_fBrushFlow = 1f;

        public BrushManager()
        {
        }
        
        public void BuildBrushes()
        {
            m_bmpPaint = CreateBrush(Color.White);
            m_bmpEraser = CreateBrush(Color.Black);
        }
        
        private float Clamp(float v, float min, float max)
        {
            return Math.Min(Math.Max(v, min), max);
        }

        private float Saturate(float v, float m)
        {
            if (v < 0f)
                v = 0f;

            if (v > m) 
                v = m;

            return v;
        }
	
        /// <summary>
        /// The bitmap side is twice the brush size: the default 50 gives 100x100 and the minimum 5
        /// gives 10x10, so it is never empty. Alpha is flow times 255, truncated, so flow 0.5 gives
        /// 127. The fill fades from the center color to the fully transparent surround color at the
        /// ellipse edge. The caller gets the bitmap.
        /// </summary>
        private Bitmap CreateBrush(Color centerColor)
        {
            int d = (int)(m_fBrushSize * 2);
            int alpha = (int)(m_fBrushFlow * 255);

            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(0, 0, d, d);
            PathGradientBrush pgb = new PathGradientBrush(gp);
            pgb.CenterColor = Color.FromArgb(alpha, centerColor);
            pgb.SurroundColors = m_SurroundColors;

            Bitmap bmp = new Bitmap(d, d);
            Graphics g = Graphics.FromImage(bmp);
            g.FillRectangle(pgb, 0, 0, d, d);
            g.Dispose();
            pgb.Dispose();
            gp.Dispose();

            return bmp;
        }	

        private Color[] m_SurroundColors = new Color[] { Color.FromArgb(0) };
        private Bitmap m_bmpPaint;
        private Bitmap m_bmpEraser;
    }    
}
