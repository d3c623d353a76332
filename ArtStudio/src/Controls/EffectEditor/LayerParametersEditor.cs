using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Pelravik.Windows.Forms;
using SceneManagerLib;
using ArtStudio.Common;
using ArtStudio.Managers;
using ArtStudio.UndoRedo;

namespace ArtStudio.Controls.EffectEditor
{
    /// <summary>
    /// Base of the editors of a layer's parameters: a vertical list with a label and a control per
    /// parameter, built when Layer is set. The editor keeps its controls by parameter index, so
    /// the undo actions find them through UndoRedoManager.GetParamEditor, which asks the layer
    /// parameters window, which asks GetParamEditor here.
    /// </summary>
    internal abstract class LayerParametersEditor : UserControl
    {
        private const int Spacing = 4;
        private const int LabelHeight = 16;
        private const int EditorHeight = 22;

        private ISceneLayer m_Layer;
        private int m_LayerIndex = -1;
        private int m_NextTop = Spacing;
        private Dictionary<int, Control> m_Editors = new Dictionary<int, Control>();

        /// <summary>
        /// Raised when the user ends a change; the window then gives the focus back.
        /// </summary>
        public event EventHandler ActionDone;

        protected LayerParametersEditor()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// The layer edited, which is the selected one: its index is taken from the scene's
        /// selection.
        /// </summary>
        public ISceneLayer Layer
        {
            get { return m_Layer; }
            set
            {
                m_Layer = value;
                m_LayerIndex = Scene.Instance.SelectedLayerIndex;
                SuspendLayout();
                Controls.Clear();
                m_Editors.Clear();
                m_NextTop = Spacing;
                if (m_Layer != null)
                {
                    CreateEditors();
                }
                Height = m_NextTop;
                ResumeLayout();
            }
        }

        protected int LayerIndex
        {
            get { return m_LayerIndex; }
        }

        /// <summary>
        /// The control of parameter Param of layer Layer, or null when this editor does not show it.
        /// </summary>
        public Control GetParamEditor(int Layer, int Param)
        {
            Control editor;
            if (Layer == m_LayerIndex && m_Editors.TryGetValue(Param, out editor))
            {
                return editor;
            }
            return null;
        }

        /// <summary>
        /// Adds the controls of the layer's parameters through AddEditor.
        /// </summary>
        protected abstract void CreateEditors();

        protected void AddEditor(int ParamIndex, string Caption, Control Editor)
        {
            Label label = new Label();
            label.AutoSize = true;
            label.BackColor = Color.Transparent;
            label.Location = new Point(Spacing, m_NextTop);
            label.Text = Caption + ":";
            m_NextTop += LabelHeight;

            Editor.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Editor.SetBounds(Spacing, m_NextTop, ClientSize.Width - 2 * Spacing, EditorHeight);
            m_NextTop += EditorHeight + Spacing;

            Controls.Add(label);
            Controls.Add(Editor);
            m_Editors[ParamIndex] = Editor;
        }

        /// <summary>
        /// A file selector for a "file" parameter; a picked file is set and registered for undo.
        /// </summary>
        protected void AddFileEditor(int ParamIndex, ISceneParameter Param)
        {
            CustomFileSelector selector = new CustomFileSelector();
            selector.SelectedFile = Param.GetValueString();
            selector.SelectedFileChanged += delegate
            {
                string oldFile = m_Layer.GetParameter((uint)ParamIndex).GetValueString();
                RegisterAction(new Action_FileNameParamChanged(m_LayerIndex, ParamIndex, oldFile, selector.SelectedFile));
                OnActionDone(EventArgs.Empty);
            };
            AddEditor(ParamIndex, Param.Name, selector);
        }

        /// <summary>
        /// Registering applies the action (it sets the scene's parameter), and the undo history
        /// gets it.
        /// </summary>
        protected void RegisterAction(Action_Base Action)
        {
            Singleton<UndoRedoManager>.Instance.RegisterAction(Action);
        }

        protected virtual void OnActionDone(EventArgs e)
        {
            if (ActionDone != null)
            {
                ActionDone(this, e);
            }
        }
    }
}
