/*
 * Draws one square of the tool palette: an optional background fill for the selected or
 * highlighted state, a gray border, and the tool's icon centered in the cell, grayed out when the
 * cell is disabled. The grid in ToolsMatrix sets the tool, the rectangle and the three flags, then
 * calls Draw from its paint handler with the icon size. The cell itself does no layout.
 */
using System.Drawing;
using ArtStudio.Windows.Forms;
using System.Drawing.Imaging;

namespace ArtStudio.Controls
{
    class ToolCell
    {
        #region Private static data.

        /// <summary>
        /// Draw indexes this array by the numeric value of the cell's AreaTool, so the order of
        /// these icons has to line up with the enum values of the tools that are drawn.
        /// </summary>
        private static readonly Image[] ToolIcons =
        {
            ArtStudio.Properties.Resources.Hand,
            ArtStudio.Properties.Resources.Brush,
            ArtStudio.Properties.Resources.Eraser,
        };

        #endregion

        #region Public properties.

        public AreaTool Tool
        {
            get
            {
                return m_Tool;
            }
            set
            {
                m_Tool = value;
            }
        }

        public RectangleF RectF
        {
            get
            {
                return m_RectF;
            }
            set
            {
                m_RectF = value;
            }
        }

        public bool Selected
        {
            get
            {
                return m_Selected;
            }
            set
            {
                m_Selected = value;
            }
        }
        public bool Hightlighted
        {
            get
            {
                return m_Hightlighted;
            }
            set
            {
                m_Hightlighted = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }

        #endregion

        #region Public methods

        public void Draw(Graphics g, Size iconSize)
        {
            if (AreaTool.None == m_Tool)
            {
                return;
            }

            Image ToolIcon = ToolIcons[(int)m_Tool];
            if (null != ToolIcon)
            {
                // Selected wins over highlighted, so a selected cell under the pointer keeps the
                // yellow fill. A cell with neither flag gets no fill at all, only the border.
                if (m_Selected)
				{
					g.FillRectangle(Brushes.LightGoldenrodYellow, m_RectF);
				}
				else if (m_Hightlighted)
				{
					g.FillRectangle(Brushes.LightSteelBlue, m_RectF);
				}
				g.DrawRectangle(Pens.Gray, m_RectF.X, m_RectF.Y, m_RectF.Width, m_RectF.Height);
				
				//Draw the icon.
				float IconX = m_RectF.X + (m_RectF.Width - iconSize.Width) / 2;
				// Centers the icon. A 40-wide cell at X 2 with a 32-wide icon gives IconX = 2 +
				// (40 - 32) / 2 = 6. An icon larger than the cell gets a negative offset and
				// overflows it evenly on both sides.
				float IconY = m_RectF.Y + (m_RectF.Height - iconSize.Height) / 2;
				
				if (m_Enabled)
				{
                    g.DrawImage(ToolIcon, IconX, IconY, iconSize.Width, iconSize.Height);
				}
				else
				{					
					// Each output red, green and blue is half the sum of the input channels, so
					// all three match and the pixel turns gray, while alpha passes through
					// unchanged. For example (100, 50, 20) becomes (85, 85, 85), and sums above
					// the maximum clamp to white.
					float[][] colorMatrixElements = {
                        new float[] {0.5f,  0.5f,  0.5f,  0, 0},
                        new float[] {0.5f,  0.5f,  0.5f,  0, 0},
                        new float[] {0.5f,  0.5f,  0.5f,  0, 0},
                        new float[] {0,     0,     0,     1, 0},
                        new float[] {0,     0,     0,     0, 1}};

                    ColorMatrix cmProcessing = new ColorMatrix(colorMatrixElements);

                    // Create an ImageAttributes object and associate it with the new ColorMatrix object.
                    ImageAttributes iaColorTransform = new ImageAttributes();
                    iaColorTransform.SetColorMatrix(cmProcessing, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    // Redraw the whole image in grayscale at the icon size, as an enabled cell does.
                    Rectangle dstRect = new Rectangle((int)IconX, (int)IconY, 
                        iconSize.Width, iconSize.Height);
                    // This overload takes an integer rectangle, so IconX and IconY are truncated.
                    // The disabled icon can therefore sit up to one pixel left of or above where
                    // the enabled one would be drawn.
                    g.DrawImage(ToolIcon, dstRect, 0, 0, ToolIcon.Width, ToolIcon.Height, 
                        GraphicsUnit.Pixel, iaColorTransform);
                    iaColorTransform.Dispose();
				}
            }
        }

        #endregion

        #region Private members

        private AreaTool m_Tool;
        private RectangleF m_RectF;
        private bool m_Selected;
        private bool m_Hightlighted;
        private bool m_Enabled;

        #endregion
    }
}
