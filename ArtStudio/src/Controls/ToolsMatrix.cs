/*
 * A custom-painted control that lays tool cells out in a square grid and lets the user pick one
 * with the left mouse button. OnResize rebuilds the cell list from Width, MatrixPadding and
 * Columns, with one cell for every AreaTool value. OnPaint asks each cell to draw itself, and the
 * mouse handlers update the cells' highlight and selection flags, repainting only when a flag
 * changed. Tools decides which cells are enabled, while SelectedTool keeps every cell's Selected
 * flag in step and raises ToolSelected when the choice changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ArtStudio.Common;


using ArtStudio.Windows.Forms;
using ArtStudio.Properties;

namespace ArtStudio.Controls
{
    class ToolsMatrix : Control
    {
        #region Public properties

        /// <summary>
        /// Changing Columns, MatrixPadding or IconsSize only repaints. Cell rectangles are
        /// recomputed from Columns and MatrixPadding in OnResize.
        /// </summary>
        public int Columns
        {
            get
            {
                return m_Columns;
            }
            set
            {
                m_Columns = value;
                Invalidate();
            }
        }
        public int MatrixPadding
        {
            get
            {
                return m_MatrixPadding;
            }
            set
            {
                m_MatrixPadding = value;
                Invalidate();
            }
        }

        public Size IconsSize
        {
            get
            {
                return m_IconsSize;
            }
            set
            {
                m_IconsSize = value;
                Invalidate();
            }
        }
        /// <summary>
        /// Assigning a list enables the cells whose tool it contains and deselects the rest. If the
        /// current selection is missing from the list, it moves to the first enabled cell, or to
        /// Hand when no cell is enabled or the cells are not built yet. That move goes through
        /// SelectedTool and so raises ToolSelected. The list is kept by reference, so later edits
        /// to it change nothing until it is assigned again.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<AreaTool> Tools
        {
            get
            {
                return m_Tools;
            }
            set
            {
                m_Tools = value;
                AreaTool firstEnabledTool = AreaTool.Hand;
                bool firstEnabledFound = false;
                bool invalidSelection = ! m_Tools.Contains(m_SelectedTool);
                foreach (ToolCell OneCell in m_Cells)
                {
                    OneCell.Enabled = m_Tools.Contains(OneCell.Tool);
                    if (! OneCell.Enabled)
				    {
					    OneCell.Selected = false;
				    }
				    else if (invalidSelection && ! firstEnabledFound)
				    {
					    // Only the first enabled cell in enum order becomes the fallback selection.
					    firstEnabledTool = OneCell.Tool;
					    firstEnabledFound = true;
				    }
                }
                if (invalidSelection)
                {
                    SelectedTool = firstEnabledTool;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// The setter does nothing when the value is unchanged, so ToolSelected fires once per real
        /// change. It does not check that the tool is enabled or has a cell.
        /// </summary>
        public AreaTool SelectedTool
        {
            get
            {
                return m_SelectedTool;
            }
            set
            {
                if (value != m_SelectedTool)
				{
					m_SelectedTool = value;
					foreach (ToolCell OneCell in m_Cells)
					{
						OneCell.Selected = (OneCell.Tool == value);
					}
                    Invalidate();
					OnToolSelected(EventArgs.Empty);
				}
            }
        }

        #endregion

        #region Public events.

        public event EventHandler ToolSelected;
        protected virtual void OnToolSelected(EventArgs e)
        {
            if (this.ToolSelected != null)
            {
                this.ToolSelected(this, e);
            }
        }

        #endregion
		
		#region Public methods
		
        /// <summary>
        /// ResizeRedraw makes each resize repaint the whole control once OnResize has rebuilt the
        /// cells. Double buffering with all painting done in WM_PAINT keeps that redraw from
        /// flickering.
        /// </summary>
        public ToolsMatrix()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            InitializeComponent();
        }

        #endregion

        #region Protected methods.

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            //Update cells' positions.
            m_Cells.Clear();

            int cellIndex = 0;
            // Cells are square with side (Width - 2 * padding) / Columns, and Height is not used.
            // With the defaults and a width of 84 that is (84 - 4) / 2 = 40, so cells start at (2,
            // 2) and (42, 2), then wrap to (2, 42).
            float cellSize = (float)(Width - 2 * m_MatrixPadding) / (float)m_Columns;

            RectangleF cellRect = new RectangleF(m_MatrixPadding, m_MatrixPadding, 
                cellSize, cellSize);
            // AllTools holds every AreaTool value, None included, so None also takes a grid slot.
            // Its cell draws nothing, and a click on it selects nothing.
            foreach (AreaTool Tool in AllTools)
            {
                ToolCell newCell = new ToolCell();
				
				newCell.Tool = Tool;
				newCell.Enabled = m_Tools.Contains(Tool);
				newCell.Selected = (Tool == m_SelectedTool);
				newCell.RectF = cellRect;
				
                m_Cells.Add(newCell);

                cellRect.Offset(cellSize, 0);
                // cellIndex is the position within the row, taken modulo Columns. When it comes
                // back to 0 the row is full, so the rectangle returns to the left padding and
                // drops by one cell height.
                if ((cellIndex = (cellIndex + 1) % m_Columns) == 0)
                {
                    cellRect.X = m_MatrixPadding;
                    cellRect.Y += cellSize;
                }
            }
        }

        /// <summary>
        /// Until the first resize m_Cells is empty and nothing is drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            //Draw the cells.
            foreach (ToolCell OneCell in m_Cells)
            {
                OneCell.Draw(pe.Graphics, m_IconsSize);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
			base.OnMouseMove(e);

            bool isHightLightChanged = false;
            foreach (ToolCell OneCell in m_Cells)
            {
				// Only enabled cells can be highlighted. Every cell's flag is rewritten on each
				// move, but the control repaints only if at least one flag actually changed.
				bool hitTest = ((OneCell.Enabled) && 
					(OneCell.RectF.Contains(e.X, e.Y)));
				
                isHightLightChanged = (isHightLightChanged || 
					(hitTest != OneCell.Hightlighted));
				OneCell.Hightlighted = hitTest;
            }
            if (isHightLightChanged)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Disabled cells are skipped because OnMouseMove only ever highlights enabled ones.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
			base.OnMouseLeave(e);
            bool isHightLightChanged = false;
            foreach (ToolCell OneCell in m_Cells)
            {
				if (OneCell.Enabled)
				{
					if (OneCell.Hightlighted)
					{
						isHightLightChanged = true;
					}
					OneCell.Hightlighted = false;
				}
            }
            if (isHightLightChanged)
            {
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            
            if (e.Button == MouseButtons.Left)
            {
                bool updateHightlights = false;
                // None serves as the no-hit marker, so a click between cells or on the None cell
                // changes no selection.
                AreaTool newSelectedTool = AreaTool.None;
                foreach (ToolCell OneCell in m_Cells)
                {
					if (OneCell.Enabled)
					{
						bool hitChecked = OneCell.RectF.Contains(e.X, e.Y);
						
						// Set when a hit result differs from a cell's current highlight. The
						// highlight flags themselves are left as they are here, and only a repaint
						// is requested.
						updateHightlights = (updateHightlights || 
							(hitChecked != OneCell.Hightlighted));
						// The SelectedTool setter marks the hit cell selected; a click outside every
						// enabled cell leaves the flags as they are.
						if (hitChecked)
						{
							newSelectedTool = OneCell.Tool;
						}
					}
                }
				
				if (AreaTool.None != newSelectedTool)
				{
					// Goes through the setter, which updates every cell's Selected flag, repaints
					// and raises ToolSelected when the tool differs from the current one.
					SelectedTool = newSelectedTool;
				}
				
                if (updateHightlights)
				{
					Invalidate();
				}
            }
        }
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Private methods.
		
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		#endregion
		
		#region Private properties.
        
        /// <summary>
        /// Computed once for the type. Its order fixes both the grid layout and which enabled cell
        /// the Tools setter falls back to.
        /// </summary>
        private static readonly AreaTool[] AllTools =
            (AreaTool[])Enum.GetValues(typeof(AreaTool));

        private System.ComponentModel.IContainer components;

        private int m_Columns = 2;
        private int m_MatrixPadding = 2;
		
        private Size m_IconsSize = new Size(32, 32);
        /// <summary>
        /// By default every tool, None included, is enabled, and Paint is selected.
        /// </summary>
        private List<AreaTool> m_Tools = new List<AreaTool>(AllTools);
        private List<ToolCell> m_Cells = new List<ToolCell>();

        private AreaTool m_SelectedTool = AreaTool.Paint;
		
        #endregion
    }
}
