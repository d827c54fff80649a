/*
 * Lets the user edit a SolralixPen in a modal dialog. The constructor clones its GDI+ pen, Load
 * copies the enabled flag, width and dash into the controls, and each control's handler changes
 * the clone and repaints the preview panel. Only OK writes back, storing the clone and the
 * checkbox state. Cancel closes through the button's DialogResult without touching the original.
 * The colour comes from the dialog shared through SolralixCanvas.ColorDialog, which FormDlg sets.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SellaRex {
    class FormPen : Form {
        /// <summary>
        /// The caller's pen, changed only in btnOk_Click.
        /// </summary>
        SolralixPen m_SolralixPen;

        /// <summary>
        /// The working copy that every handler edits and the preview draws; on OK this object
        /// itself becomes the caller's pen.
        /// </summary>
        Pen m_Pen;

        System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Button btnColor;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown numWidth;
        private System.Windows.Forms.Label lblDash;
        private System.Windows.Forms.ComboBox cmbDash;

        /// <summary>
        /// Edits a clone of the pen, so the preview and Cancel leave the original untouched until OK.
        /// </summary>
        public FormPen(SolralixPen pen) {
            m_SolralixPen = pen;
            m_Pen = (Pen)pen.Pen.Clone();
            InitializeComponent();
        }

        private void btnOk_Click(object sender, System.EventArgs e) {
            m_SolralixPen.Pen = m_Pen;
            m_SolralixPen.Enabled = chkEnabled.Checked;
            // Setting DialogResult closes the modal dialog and returns OK to the caller of
            // ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void FormPen_Load(object sender, System.EventArgs e) {
            FormDlg.LocateChild(this);
            chkEnabled.Checked = m_SolralixPen.Enabled;
            // Widths are in millimetres (the canvas draws in millimetres).
            numWidth.Value = System.Math.Min(numWidth.Maximum, System.Math.Max(numWidth.Minimum, (decimal)m_Pen.Width));
            // The list holds Solid..DashDotDot in DashStyle order; a custom dash selects nothing.
            if ((int)m_Pen.DashStyle < cmbDash.Items.Count) {
                cmbDash.SelectedIndex = (int)m_Pen.DashStyle;
            }
        }

        /// <summary>
        /// Draws the working pen across the middle of the preview, 1/10 of the width in from each side.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e) {
            Graphics g = e.Graphics;
            // The panel's pixel size is converted to millimetres because the page unit is set to
            // millimetres, so the line's ends stay inside the panel.
            float mmW = SolralixCanvas.MmFromPixelX(panel1.Width);
            float mmH = SolralixCanvas.MmFromPixelY(panel1.Height);
            g.PageUnit = GraphicsUnit.Millimeter;
            if (chkEnabled.Checked) {
                g.DrawLine(m_Pen, mmW / 10.0f, mmH / 2.0f, mmW * 0.9f, mmH / 2.0f);
            }
        }

        private void btnColor_Click(object sender, System.EventArgs e) {
            // The shared dialog opens on the pen's present colour; if it is cancelled, the clone
            // keeps its colour.
            SolralixCanvas.ColorDialog.Color = m_Pen.Color;
            if (SolralixCanvas.ColorDialog.ShowDialog(this) == DialogResult.OK) {
                m_Pen.Color = SolralixCanvas.ColorDialog.Color;
                panel1.Refresh();
            }
        }

        private void numWidth_ValueChanged(object sender, System.EventArgs e) {
            // Load's clamped assignment also arrives here, so a width outside the field's range is
            // stored clamped in the clone.
            m_Pen.Width = (float)numWidth.Value;
            panel1.Refresh();
        }

        private void cmbDash_SelectedIndexChanged(object sender, System.EventArgs e) {
            if (cmbDash.SelectedIndex >= 0) {
                // The index is cast straight to DashStyle, so the list must keep the enum's order;
                // -1 (nothing selected) leaves the dash as it was.
                m_Pen.DashStyle = (DashStyle)cmbDash.SelectedIndex;
            }
            panel1.Refresh();
        }

        private void chkEnabled_CheckedChanged(object sender, System.EventArgs e) {
            // Only the preview reacts here; OK reads the checkbox itself.
            panel1.Refresh();
        }

        // Clean Up any Resources being used.
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.btnColor = new System.Windows.Forms.Button();
            this.lblWidth = new System.Windows.Forms.Label();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.lblDash = new System.Windows.Forms.Label();
            this.cmbDash = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(158, 110);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(186, 14);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.TabIndex = 1;
            this.chkEnabled.Text = "描画する";
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // btnColor
            // 
            this.btnColor.Location = new System.Drawing.Point(296, 10);
            this.btnColor.Name = "btnColor";
            this.btnColor.Size = new System.Drawing.Size(76, 25);
            this.btnColor.TabIndex = 2;
            this.btnColor.Text = "色...";
            this.btnColor.UseVisualStyleBackColor = true;
            this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(186, 50);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Text = "太さ(mm)";
            // 
            // numWidth
            // 
            this.numWidth.DecimalPlaces = 2;
            this.numWidth.Increment = new decimal(new int[] { 5, 0, 0, 131072 });
            this.numWidth.Minimum = new decimal(new int[] { 1, 0, 0, 131072 });
            this.numWidth.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numWidth.Location = new System.Drawing.Point(296, 47);
            this.numWidth.Name = "numWidth";
            this.numWidth.Size = new System.Drawing.Size(76, 19);
            this.numWidth.TabIndex = 3;
            this.numWidth.ValueChanged += new System.EventHandler(this.numWidth_ValueChanged);
            // 
            // lblDash
            // 
            this.lblDash.AutoSize = true;
            this.lblDash.Location = new System.Drawing.Point(186, 86);
            this.lblDash.Name = "lblDash";
            this.lblDash.Text = "線種";
            // 
            // cmbDash
            // 
            this.cmbDash.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDash.Items.AddRange(new object[] { "実線", "破線", "点線", "一点鎖線", "二点鎖線" });
            this.cmbDash.Location = new System.Drawing.Point(296, 83);
            this.cmbDash.Name = "cmbDash";
            this.cmbDash.Size = new System.Drawing.Size(76, 20);
            this.cmbDash.TabIndex = 4;
            this.cmbDash.SelectedIndexChanged += new System.EventHandler(this.cmbDash_SelectedIndexChanged);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(200, 135);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 31);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(296, 135);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 31);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormPen
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(386, 178);
            this.ControlBox = false;
            this.Controls.Add(this.cmbDash);
            this.Controls.Add(this.lblDash);
            this.Controls.Add(this.numWidth);
            this.Controls.Add(this.lblWidth);
            this.Controls.Add(this.btnColor);
            this.Controls.Add(this.chkEnabled);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FormPen";
            this.Text = "線の設定";
            this.Load += new System.EventHandler(this.FormPen_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
