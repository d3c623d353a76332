/*
 * Shows the name and parameters of the scene's selected layer and rebuilds itself on every
 * LayerSelectedNotification. With no selection it drops its editor, disables the name panel and
 * shows a default caption. With a selection it fills the name box, sets the caption from the layer
 * type and builds a type-specific parameter editor inside panelEditor, replacing the previous one.
 * The UndoRedoManager reaches the live parameter controls and the name box through two callbacks
 * registered here. Typed name edits register an undoable rename, and every name change fires a
 * rename notification.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ArtStudio.Common;
using ArtStudio.Controls.EffectEditor;
using ArtStudio.Managers;
using ArtStudio.Notifications;
using ArtStudio.UndoRedo;
using SceneManagerLib;

namespace ArtStudio.HUD {
    internal partial class LayerParamsToolWindow : ToolPanel {

        #region Private Members

        /// <summary>
        /// Editor for the current layer; null when no layer is selected or the layer type has no
        /// editor. This window creates it and disposes it when it is replaced.
        /// </summary>
        private LayerParametersEditor m_ParamsEditor;


        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public LayerParamsToolWindow() {
            InitializeComponent();
            // The handler ignores the notification's content and reads the selection straight from
            // Scene.Instance.
            Singleton<NotificationManager>.Instance.Subscribe<LayerSelectedNotification>(OnLayerSelected);
            
            // These callbacks give the undo/redo manager the controls it needs: a parameter
            // control from the current editor (possibly null) and the layer name box.
            Singleton<UndoRedoManager>.Instance.GetParamEditorNeeded += GetParamEditor;
            Singleton<UndoRedoManager>.Instance.GetLayerNameTextBoxNeeded += GetLayerNameEditor;
                        
        }

        /// <summary>
        /// ActionDone is unhooked before disposal so the discarded editor cannot call back, and the
        /// field is nulled so GetParamEditor returns null until a new editor exists. With no editor
        /// present the call does nothing.
        /// </summary>
        private void ReleaseParamsEditor() {
            if (m_ParamsEditor != null) {
                m_ParamsEditor.ActionDone-=ParamsEditor_ActionDone;
                m_ParamsEditor.Dispose();
                m_ParamsEditor = null;
            }
        }

        /// <summary>
        /// The old editor is always released first, so at most one editor sits in panelEditor. Only
        /// filter and sprite layers get an editor; any other type leaves the field null and the
        /// panel empty.
        /// </summary>
        private void CeateParamsEditor(ISceneLayer iLayer) {
            ReleaseParamsEditor();

            switch (iLayer.TypeId) {
                case LayerType.lrFilter:
                    m_ParamsEditor = new FilterLayerParametersEditor();
                    break;
                case LayerType.lrSprite:
                    m_ParamsEditor = new SpriteLayerParametersEditor();
                    break;
                default:
                    break;
            }

            if (m_ParamsEditor != null) {
                m_ParamsEditor.ActionDone += ParamsEditor_ActionDone;
                m_ParamsEditor.MouseUp+=OnMouseUp;

                // Size
                m_ParamsEditor.Left = 0;
                // Width comes from the client area and the editor is anchored left and right, so
                // it stretches horizontally with the window while keeping its own height.
                m_ParamsEditor.Width = ClientSize.Width;
                m_ParamsEditor.Top = 0;
                m_ParamsEditor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;


                m_ParamsEditor.Layer = iLayer;
                m_ParamsEditor.Parent = panelEditor;
            }
        }

        void ParamsEditor_ActionDone(object sender, EventArgs e) {
            OnRelinquishFocus();
        }
        #endregion
        #region Menuitems
        public override Image MenuImage {
            get { return Properties.Resources.ToolsSettings; }
        }
        #endregion

        #region Notifications' OnFire Handlers

        /// <summary>
        /// Handles layer selection notification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="notification"></param>
        private void OnLayerSelected(object sender, LayerSelectedNotification notification) {
            // -1 means nothing is selected.
            if (Scene.Instance.SelectedLayerIndex == -1) {
                // Not any layer was selected. Show default page
                ReleaseParamsEditor();

                panelLayerName.Enabled = false;

                Caption = "No layer selected";
            } else {
                ISceneLayer selectedLayer = Scene.Instance.SelectedLayer;

                // Just Show the filter panel
                panelLayerName.Enabled = true;

                // Setting Text raises TextChanged. Because a programmatic assignment leaves
                // Modified false, OnLayerNameChanged registers no undo action for it, but it still
                // fires the rename notification. mono keeps Modified through the assignment, so it
                // is cleared first.
                tbLayerName.Modified = false;
                tbLayerName.Text = selectedLayer.Name;
                switch (selectedLayer.TypeId) {
                    case LayerType.lrFilter:
                        // The cast relies on lrFilter layers implementing ISceneFilterLayer; the
                        // caption shows their EffectId.
                        Caption = "Layer type: " + ((selectedLayer as ISceneFilterLayer).EffectId);
                        break;
                    case LayerType.lrSprite:
                        Caption = "Layer type: Sprite";
                        break;
                    default:
                        break;
                }


                // The editor is built after the name box and caption are updated.
                CeateParamsEditor(Scene.Instance.SelectedLayer);
            }
        }

        /// <summary>
        /// Forwards to the current editor, or returns null when there is none, so callers must
        /// handle null.
        /// </summary>
        private Control GetParamEditor(int Layer, int Param) {
            if (m_ParamsEditor != null) {
                return m_ParamsEditor.GetParamEditor(Layer, Param);
            }
            return null;
        }


        #endregion

        private Control GetLayerNameEditor() {
            return tbLayerName;
        }

        /// <summary>
        /// Runs for typed edits and for the programmatic assignment in OnLayerSelected; only typed
        /// edits leave Modified true. Lock/Unlock bracket the registration, so any re-entry of this
        /// handler while it runs sees IsLocked and registers nothing. The old name is read from the
        /// layer and the new one from the box, e.g. "Sky" to "Sky2". Every TextChanged with
        /// Modified true registers a separate action.
        /// </summary>
        private void OnLayerNameChanged(object sender, EventArgs e) {
            if (Scene.Instance.SelectedLayerIndex == -1) {
                return; // Received when initializing in OnLayerSelected
            }
            if (Singleton<UndoRedoManager>.Instance.IsLocked == false && tbLayerName.Modified) {
                Singleton<UndoRedoManager>.Instance.Lock();
                Action_LayerNameChanged layerNameChanged = new Action_LayerNameChanged(Scene.Instance.SelectedLayerIndex, Scene.Instance.SelectedLayer.Name, this.tbLayerName.Text);
                Singleton<UndoRedoManager>.Instance.RegisterAction(layerNameChanged);
                Singleton<UndoRedoManager>.Instance.Unlock();
            }

            // Fires whether or not an action was registered, so listeners also see names set by
            // selection changes.
            Singleton<NotificationManager>.Instance.Fire(this, new LayerNameChangedNotification(Scene.Instance.SelectedLayerIndex, this.tbLayerName.Text));
        }

        private void OnMouseUp(object sender, MouseEventArgs e) {
            this.OnRelinquishFocus();
        }        
    }
}
