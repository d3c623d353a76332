using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ArtStudio.Managers;
using SceneManagerLib;

namespace ArtStudio.Dialogs
{
    /// <summary>
    /// Asks for a new layer's name and type and, for a filter layer, its effect: one of the
    /// Effects/*.fx files in the program's folder that the scene describes (GetBaseEffect).
    /// </summary>
    class NewLayerDialog : Form
    {
        private Label lblName;
        private TextBox tbxName;
        private RadioButton rbFilter;
        private RadioButton rbSprite;
        private ListBox lbFilters;
        private Label lblDescription;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>An installed effect: its name (the file name without .fx) and description.</summary>
        private class EffectItem
        {
            public readonly string Name;
            public readonly string Caption;
            public readonly string Description;

            public EffectItem(string name, ISceneEffect effect)
            {
                Name = name;
                // An empty caption falls back to the file name, so every list entry shows some
                // text through ToString.
                Caption = string.IsNullOrEmpty(effect.Caption) ? name : effect.Caption;
                Description = effect.Description;
            }

            public override string ToString()
            {
                return Caption;
            }
        }

        public NewLayerDialog()
        {
            InitializeComponent();
            LoadEffects();
            if (lbFilters.Items.Count > 0)
            {
                lbFilters.SelectedIndex = 0;
            }
            else
            {
                // No effect is installed: only a sprite layer can be made.
                rbFilter.Enabled = false;
                rbSprite.Checked = true;
            }
            // Called explicitly so the initial state is consistent whichever events the branches
            // above happened to raise.
            UpdateControls();
        }

        public string LayerName
        {
            // Trimmed, so a name made only of spaces counts as empty and keeps OK disabled.
            get { return tbxName.Text.Trim(); }
        }

        public LayerType LayerType
        {
            get { return rbSprite.Checked ? LayerType.lrSprite : LayerType.lrFilter; }
        }

        /// <summary>The chosen effect's name for a filter layer; empty for a sprite layer.</summary>
        public string FilterName
        {
            get
            {
                EffectItem item = lbFilters.SelectedItem as EffectItem;
                return (rbFilter.Checked && null != item) ? item.Name : string.Empty;
            }
        }

        private void LoadEffects()
        {
            string dir = Path.Combine(Application.StartupPath, "Effects");
            if (!Directory.Exists(dir))
            {
                return;
            }
            string[] files = Directory.GetFiles(dir, "*.fx");
            // Ordinal case-insensitive sorting gives a stable alphabetical order, for example
            // "blur.fx" before "Glow.fx".
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                ISceneEffect effect = null;
                try
                {
                    effect = Scene.Instance.GetBaseEffect(name);
                }
                catch (COMException)
                {
                    // An effect the scene cannot load is left out, as is one it gives no description for.
                }
                if (null != effect)
                {
                    lbFilters.Items.Add(new EffectItem(name, effect));
                }
            }
        }

        private void UpdateControls()
        {
            EffectItem item = lbFilters.SelectedItem as EffectItem;
            lbFilters.Enabled = rbFilter.Checked;
            lblDescription.Text = (rbFilter.Checked && null != item) ? item.Description : string.Empty;
            btnOk.Enabled = (LayerName.Length > 0) && (rbSprite.Checked || null != item);
        }

        /// <summary>
        /// rbSprite has no handler of its own: checking it unchecks rbFilter, whose CheckedChanged
        /// event brings the call here.
        /// </summary>
        private void OnControlChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.tbxName = new System.Windows.Forms.TextBox();
            this.rbFilter = new System.Windows.Forms.RadioButton();
            this.rbSprite = new System.Windows.Forms.RadioButton();
            this.lbFilters = new System.Windows.Forms.ListBox();
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(12, 15);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(60, 17);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // tbxName
            // 
            this.tbxName.Location = new System.Drawing.Point(78, 12);
            this.tbxName.Name = "tbxName";
            this.tbxName.Size = new System.Drawing.Size(270, 20);
            this.tbxName.TabIndex = 1;
            this.tbxName.Text = "New layer";
            this.tbxName.TextChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // rbFilter
            // 
            this.rbFilter.Checked = true;
            this.rbFilter.Location = new System.Drawing.Point(12, 44);
            this.rbFilter.Name = "rbFilter";
            this.rbFilter.Size = new System.Drawing.Size(110, 20);
            this.rbFilter.TabIndex = 2;
            this.rbFilter.TabStop = true;
            this.rbFilter.Text = "Filter layer";
            this.rbFilter.UseVisualStyleBackColor = true;
            this.rbFilter.CheckedChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // rbSprite
            // 
            this.rbSprite.Location = new System.Drawing.Point(130, 44);
            this.rbSprite.Name = "rbSprite";
            this.rbSprite.Size = new System.Drawing.Size(110, 20);
            this.rbSprite.TabIndex = 3;
            this.rbSprite.Text = "Sprite layer";
            this.rbSprite.UseVisualStyleBackColor = true;
            // 
            // lbFilters
            // 
            this.lbFilters.FormattingEnabled = true;
            this.lbFilters.Location = new System.Drawing.Point(12, 70);
            this.lbFilters.Name = "lbFilters";
            this.lbFilters.Size = new System.Drawing.Size(336, 134);
            this.lbFilters.TabIndex = 4;
            this.lbFilters.SelectedIndexChanged += new System.EventHandler(this.OnControlChanged);
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(12, 210);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(336, 45);
            this.lblDescription.TabIndex = 5;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(192, 265);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(273, 265);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // NewLayerDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 300);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.tbxName);
            this.Controls.Add(this.rbFilter);
            this.Controls.Add(this.rbSprite);
            this.Controls.Add(this.lbFilters);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewLayerDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New layer";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
