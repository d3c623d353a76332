/*
 * A WinForms control that hosts the scene engine's drawing surface (plBox) with two scroll bars,
 * and redraws the scene on each tick of a 33 ms timer. LoadGraphicsLibrary must succeed first: it
 * loads the library, binds the device to the panel's window handle, fires EngineLoadedNotification
 * and sets the flag that StartRendering checks. Layer and tool notifications create or replace an
 * area editor, which draws before and after the scene each frame; m_Tool carries the chosen tool
 * across editor swaps. The scroll bar values become the viewport offset, and ComputeScrolling
 * refits their ranges on resize, zoom and scene loads. The timer is paused while SceneManager
 * reports a scene render in progress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ArtStudio.Properties;
using ArtStudio.Managers;
using ArtStudio.Controls.Workarea;
using ArtStudio.Common;
using ArtStudio.Notifications;

using SceneManagerLib;

namespace ArtStudio.Windows.Forms
{
    internal class WorkAreaPanel : UserControl
    {
        /// <summary>
        /// Set only after the library and device both load, and checked by StartRendering, so the
        /// timer cannot run before a device exists.
        /// </summary>
        private bool m_EngineLoaded = false;
        /// <summary>
        /// Stays null while hosted in the designer; it is handed to the editor's PreRender and
        /// PostRender each frame.
        /// </summary>
        private IGfx m_Gfx = null;

        private IAreaEditor m_AreaEditor = null;
        /// <summary>
        /// Remembered tool, taken back from an editor when it is freed and given to the next editor
        /// that accepts one.
        /// </summary>
        private AreaTool m_Tool = AreaTool.None;
        /// <summary>
        /// One instance reused every frame; DoRender overwrites each field it uses before drawing.
        /// </summary>
        private SceneRenderParams m_RenderParams = new SceneRenderParamsClass();

        private IContainer components = null;
        private Panel plBox;
        private Button bnScroll;
        private HScrollBar sbH;
        private VScrollBar sbV;
        private Timer timerRender;

        #region Properties
        internal Control Area
        {
            get { return plBox; }
        }

        internal HScrollBar ScrollH
        {
            get { return sbH; }
        }

        internal VScrollBar ScrollV
        {
            get { return sbV; }
        }

        public IMaskEditor MaskEditor
        {
            get
            {
                // Null when there is no editor or the current one does not implement IMaskEditor.
                return m_AreaEditor as IMaskEditor;
            }
        }

        public IAreaEditor AreaEditor
        {
            get { return m_AreaEditor; }
        }

        #endregion Properties

        #region Events

        public event EventHandler MaskChanged;
        /// <summary>
        /// Also subscribed to a filter editor's MaskChanged, so the editor's event is re-raised
        /// with this control as sender; the incoming sender is ignored.
        /// </summary>
        protected virtual void OnMaskChanged(object sender, EventArgs e)
        {
            if (MaskChanged != null)
            {
                MaskChanged(this, EventArgs.Empty);
            }
        }

        #endregion Events

        #region Constructors

        public WorkAreaPanel()
        {
            InitializeComponent();

            // Engine access is skipped while hosted in the designer. Site is not set yet in a
            // constructor, so the designer is told by the usage mode.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                m_Gfx = Scene.Instance.Gfx;
            }

            BrushManager.Instance.BuildBrushes();

            // The timer is stopped for the length of a scene render and restarted afterwards,
            // still only if the engine has loaded.
            SceneManager.Instance.SceneRenderStarted += (sender, e) => { StopRendering(); };
            SceneManager.Instance.SceneRenderFinished += (sender, e) => { StartRendering(); };

            // Layer selection rebuilds the editor; both scene load notifications refit the scroll
            // bars.
            NotificationManager.Instance.Subscribe<LayerSelectedNotification>(OnLayerSelected);
            NotificationManager.Instance.Subscribe<SceneLoadedNotification>(OnNeedComputeScrollers);
            NotificationManager.Instance.Subscribe<SceneWorkingImageLoadedNotification>(OnNeedComputeScrollers);
            NotificationManager.Instance.Subscribe<EngineLoadedNotification>(OnEngineLoaded);
            NotificationManager.Instance.Subscribe<ToolSelectedNotification>(OnToolSelected);
        }

        #endregion Constructors

        #region Notification handers

        private void OnEngineLoaded(object sender, EngineLoadedNotification notification)
        {
            // A default editor is made only when none exists, so an editor already built for a
            // selected layer is kept.
            if (m_AreaEditor == null)
            {
                m_AreaEditor = new LayerAreaEditorBase(this);
            }
        }

        private void OnLayerSelected(object sender, LayerSelectedNotification notification)
        {
            // The editor is rebuilt on every selection, even when the same layer is selected
            // again.
            CreateAreaEditor();
        }

        private void OnToolSelected(object sender, ToolSelectedNotification notification)
        {
            // Kept for the editor being made: it offers its tools before it is set here.
            m_Tool = notification.Tool;
            if (m_AreaEditor != null)
            {
                m_AreaEditor.Tool = notification.Tool;
            }
        }

        #endregion Notification handers

        #region Area editor

        private void FreeAreaEditor()
        {
            if (m_AreaEditor != null)
            {
                // The tool is read back before Release so the next editor can receive it.
                m_Tool = m_AreaEditor.Tool;

                m_AreaEditor.Release();

                // Delegates built from the same target and method compare equal, so this removes
                // the handler added in CreateAreaEditor.
                if (m_AreaEditor is IMaskEditor)
                {
                    (m_AreaEditor as IMaskEditor).MaskChanged -= new EventHandler(OnMaskChanged);
                }
            }
            // Cleared in every case, so a layer type without an editor leaves none and rendering
            // skips the editor calls.
            m_AreaEditor = null;
        }

        private void CreateAreaEditor()
        {
            FreeAreaEditor();

            if (Scene.Instance.SelectedLayer != null)
            {
                // Filter layers get a mask editor with its MaskChanged forwarded and the tool
                // restored; sprite layers get an editor without the tool; any other type leaves
                // m_AreaEditor null.
                switch (Scene.Instance.SelectedLayer.TypeId)
                {
                    case LayerType.lrFilter:
                        FilterLayerAreaEditor FAE = new FilterLayerAreaEditor(this);
                        FAE.MaskChanged += new EventHandler(OnMaskChanged);
                        m_AreaEditor = FAE;
                        m_AreaEditor.Tool = m_Tool;
                        break;
                    case LayerType.lrSprite:
                        m_AreaEditor = new SpriteLayerAreaEditor(this);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                m_AreaEditor = new LayerAreaEditorBase(this);
                // Carries the tool on to the next filter editor, as FreeAreaEditor takes it back.
                m_AreaEditor.Tool = m_Tool;
            }
        }

        #endregion Area editor

        #region Events handlers

        private void OnNeedComputeScrollers(object sender, INotification notification)
        {
            ComputeScrolling();
        }

        #endregion Events handlers

        #region Methods

        public bool LoadGraphicsLibrary()
        {
            // A positive code picks a message by position, e.g. 2 shows Errors[1], which is
            // RunError2; zero or a negative value counts as success.
            int Error = Scene.Instance.LoadGraphicsLibrary();
            if (Error > 0)
            {
                string[] Errors = { Resources.RunError1, Resources.RunError2, Resources.RunError3 };
                MessagesManager.Instance.ShowError(this, Errors[Error - 1]);
                return false;
            }

            if (InitializeEngine() == false)
            {
                return false;
            }

            NotificationManager.Instance.Fire(this, new EngineLoadedNotification());

            // Set last, so a failure anywhere above leaves rendering disabled.
            m_EngineLoaded = true;

            return true;
        }

        private bool InitializeEngine()
        {
            // Makes relative paths resolve from the application's folder during device setup.
            Directory.SetCurrentDirectory(Application.StartupPath);

            // True when the license check fails, and passed to InitDevice.
            bool Protected = !Protection.Instance.CheckLicense();

            // Reading Handle creates the panel's native window if it does not exist yet; the
            // handle is widened to ulong for the engine.
            if (Scene.Instance.InitDevice((ulong)plBox.Handle.ToInt64(), Application.StartupPath, Protected) == false)
            {
                MessagesManager.Instance.ShowInformation(this, Resources.RunError3);
                return false;
            }

            return true;
        }

        public void StartRendering()
        {
            if (m_EngineLoaded == true)
            {
                timerRender.Enabled = true;
            }
        }

        public void StopRendering()
        {
            // Unconditional, unlike StartRendering.
            timerRender.Enabled = false;
        }

        private void DoRender()
        {
            // Size and scroll offsets are read fresh each frame, so a resize or scroll shows on
            // the next tick; the mask colour is a fixed packed 32-bit value.
            m_RenderParams.Handle = (ulong)plBox.Handle.ToInt64();
            m_RenderParams.Width = plBox.Width;
            m_RenderParams.Height = plBox.Height;
            m_RenderParams.Dx = sbH.Value;
            m_RenderParams.Dy = sbV.Value;
            m_RenderParams.MaskColor = 0x880000FF;
            m_RenderParams.SelectedLayer = Scene.Instance.SelectedLayerIndex;

            SetViewport();

            // The editor draws only when BeginScene succeeds, with PreRender below the scene and
            // PostRender on top, before EndScene closes the frame.
            if (Scene.Instance.BeginScene(m_RenderParams))
            {
                if (m_AreaEditor != null)
                {
                    m_AreaEditor.PreRender(m_Gfx);
                }

                Scene.Instance.DrawScene();

                if (m_AreaEditor != null)
                {
                    m_AreaEditor.PostRender(m_Gfx);
                }

                Scene.Instance.EndScene();
            }
        }

        public void UpdateArea()
        {
            // Does nothing until the graphics library is loaded.
            if (Scene.Instance.IsGraphicsLibraryLoaded == false)
            {
                return;
            }

            SetViewport();
            ComputeScrolling();
        }

        private void SetViewport()
        {
            // A panel with no area, such as when the control is collapsed, keeps the previous
            // viewport.
            if ((plBox.Width <= 0) || (plBox.Height <= 0))
            {
                return;
            }

            // The panel-sized rectangle is offset by the scroll values; e.g. scroll 100, 50 on a
            // 328 by 293 panel gives left 100, top 50, right 428, bottom 343.
            tagRECT Viewport = new tagRECT();
            Viewport.Left = sbH.Value;
            Viewport.Top = sbV.Value;
            Viewport.Right = Viewport.Left + plBox.Width;
            Viewport.Bottom = Viewport.Top + plBox.Height;
            Scene.Instance.SetViewport(Viewport);
        }

        public void ComputeScrolling()
        {
            // Must run first: it updates SurfaceWorkArea, which is read next.
            Scene.Instance.ComputeScreenRect(plBox.Width, plBox.Height, sbH.Value, sbV.Value);
            sRectangleF R = Scene.Instance.SurfaceWorkArea;

            // The old ranges are kept so ResizeScrollBarValue can rescale the positions.
            int OldMaximumH = sbH.Maximum;
            int OldMaximumV = sbV.Maximum;
            int OldLargeChangeH = sbH.LargeChange;
            int OldLargeChangeV = sbV.LargeChange;

            sbH.Maximum = (int)(R.Right - R.Left);
            sbV.Maximum = (int)(R.Bottom - R.Top);

            // Enabled when the surface starts left of the origin or is wider than the panel; e.g.
            // a 500 wide surface on a 328 wide panel enables it.
            sbH.Enabled = R.Left < 0 || sbH.Maximum > plBox.Width;
            sbV.Enabled = R.Top < 0 || sbV.Maximum > plBox.Height;

            // A page equals the visible size, so the reachable range is Maximum minus LargeChange.
            sbH.LargeChange = plBox.Width;
            sbV.LargeChange = plBox.Height;

            ResizeScrollBarValue(sbH, OldMaximumH, OldLargeChangeH);
            ResizeScrollBarValue(sbV, OldMaximumV, OldLargeChangeV);
        }

        /// <summary>
        /// Keeps the scroll position at the same relative place after the range changes. The usable
        /// range is Maximum - LargeChange. E.g. old 1000 - 200 = 800, new 2000 - 200 = 1800, value
        /// 400 becomes 400 * 1800 / 800 = 900. A new range below zero counts as zero, which puts the
        /// bar at the start. A bar with no earlier range (oldMax &lt;= 0) is left untouched.
        /// </summary>
        private void ResizeScrollBarValue(ScrollBar Bar, int oldMax, int oldLargeChange)
        {
            if (oldMax > 0)
            {
                try
                {
                    int NewMax = Bar.Maximum - Bar.LargeChange;
                    int OldMax = oldMax - oldLargeChange;
                    int Max = Math.Max(NewMax, 0);

                    if (OldMax > 0)
                    {
                        // Float division keeps the ratio; the result is then clamped to the new
                        // range.
                        int Val = (int)(((float)Max / (float)OldMax) * Bar.Value);
                        Bar.Value = Math.Min(Val, Max);
                    }
                    else
                    {
                        // With no usable old range the bar is centred; e.g. a new range of 600
                        // puts it at 300.
                        Bar.Value = Math.Min(Max / 2, Max);
                    }
                }
                catch
                {
                    // Setting Value outside Minimum to Maximum throws, and the bar then keeps its
                    // current position.
                    return;
                }
            }
        }


        public void SetZoom(double Zoom)
        {
            // Zoom changes the surface size, so the scroll ranges are refitted.
            Scene.Instance.Zoom = Zoom;
            ComputeScrolling();
        }

        #endregion Methods

        #region Overrides

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ComputeScrolling();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // The render timer was created in components, so it is disposed here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Overrides

        #region Button click handlers

        private void OnRender(object sender, EventArgs e)
        {
            DoRender();
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Only a single dropped file with the .arw extension, compared in lower case, is
            // accepted; any other drop shows no effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
            {
                e.Effect = DragDropEffects.None;

                string[] Files = e.Data.GetData(DataFormats.FileDrop) as string[];
                if (Files.Length == 1)
                {
                    string Ext = Path.GetExtension(Files[0]).ToLower();
                    if (Ext == ".arw")
                    {
                        e.Effect = DragDropEffects.All;
                    }
                }
            }
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            // Takes the first file; a drop follows only a DragEnter that set an effect.
            string[] Files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (Files.Length > 0)
            {
                SceneManager.Instance.LoadSceneFromFile(Files[0]);
            }
        }

        #endregion Button click handlers

        #region Component Designer generated code

        /// <summary>
        /// The timer interval of 33 ms gives about 30 frames per second; plBox is anchored on all
        /// sides so it resizes with the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.plBox = new Panel();
            this.bnScroll = new Button();
            this.sbH = new HScrollBar();
            this.sbV = new VScrollBar();
            this.timerRender = new Timer(this.components);
            this.SuspendLayout();
            // 
            // plBox
            // 
            this.plBox.AllowDrop = true;
            this.plBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.plBox.BackColor = Color.Black;
            this.plBox.Cursor = Cursors.Arrow;
            this.plBox.Location = new Point(0, 0);
            this.plBox.Name = "plBox";
            this.plBox.Size = new Size(328, 293);
            this.plBox.TabIndex = 7;
            this.plBox.DragDrop += new DragEventHandler(this.OnDragDrop);
            this.plBox.DragEnter += new DragEventHandler(this.OnDragEnter);
            // 
            // bnScroll
            // 
            this.bnScroll.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.bnScroll.Location = new Point(328, 293);
            this.bnScroll.Name = "bnScroll";
            this.bnScroll.Size = new Size(17, 17);
            this.bnScroll.TabIndex = 6;
            this.bnScroll.UseVisualStyleBackColor = true;
            // 
            // sbH
            // 
            this.sbH.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.sbH.Location = new Point(0, 293);
            this.sbH.Name = "sbH";
            this.sbH.Size = new Size(328, 17);
            this.sbH.TabIndex = 5;
            // 
            // sbV
            // 
            this.sbV.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right)));
            this.sbV.Location = new Point(328, 0);
            this.sbV.Name = "sbV";
            this.sbV.Size = new Size(17, 293);
            this.sbV.TabIndex = 4;
            // 
            // timerRender
            // 
            this.timerRender.Interval = 33;
            this.timerRender.Tick += new EventHandler(this.OnRender);
            // 
            // WorkAreaPanel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.plBox);
            this.Controls.Add(this.bnScroll);
            this.Controls.Add(this.sbH);
            this.Controls.Add(this.sbV);
            this.Name = "WorkAreaPanel";
            this.Size = new Size(345, 310);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
