/*
 * Edits a SolralixBox's outline pen, fill brush, visibility and, for legends and axes, value
 * format through a working copy. The constructor clones the box's pen and brush into m_Box, and
 * the checkboxes and sub-dialogs change only that copy and repaint the preview panel. OK writes
 * the copy's pen and brush, the visibility checkbox and the format text back to the edited box,
 * while Cancel leaves it unchanged. Closing is refused while the form is visible, so both buttons
 * hide the form first.
 */
using SolralixSerializer;
using System.Windows.Forms;

namespace SellaRex {
    class FormBox : Form {
        /// <summary>
        /// The box being edited; only btnOk_Click writes to it.
        /// </summary>
        SolralixBox m_SolralixBox;

        /// <summary>
        /// Working copy built with a null argument; the preview and every control read and write
        /// this rather than the edited box.
        /// </summary>
        SolralixBox m_Box;

        System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckBox chkFrame;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnPen;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btnBrush;
        private System.Windows.Forms.CheckBox chkBrush;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.GroupBox grpFormat;
        private System.Windows.Forms.TextBox txtFormat;

        public FormBox(SolralixBox box) {
            m_SolralixBox = box;
            m_Box = new SolralixBox(null);
            // Cloning keeps the edited box's Pen and Brush objects untouched until OK, so Cancel
            // discards edits just by dropping m_Box.
            m_Box.Pen.Pen = (System.Drawing.Pen)box.Pen.Pen.Clone();
            m_Box.Pen.Enabled = box.Pen.Enabled;
            m_Box.Brush.Brush = (System.Drawing.Brush)box.Brush.Brush.Clone();
            m_Box.Brush.Enabled = box.Brush.Enabled;
            m_Box.Visible = box.Visible;
			// Must run before the next line, which appends the box's id name to the title the
			// designer sets here.
			InitializeComponent();
            this.Text = Text + " - " + box.GetIdName();
        }

        private void btnOk_Click(object sender, System.EventArgs e) {
            // Hands over the copy's pen and brush wrapper objects themselves; Visible comes from
            // the checkbox, because m_Box.Visible only seeds it in Load.
            m_SolralixBox.Pen = m_Box.Pen;
            m_SolralixBox.Brush = m_Box.Brush;
            m_SolralixBox.Visible = this.chkVisible.Checked;
            // Only legends and axes take a format; for other box types Load hid txtFormat and its
            // text is ignored.
            if (m_SolralixBox is SolralixLegend) {
            ((SolralixLegend)m_SolralixBox).ValueFormat = this.txtFormat.Text;
            } else if (m_SolralixBox is SolralixAxis) {
            ((SolralixAxis)m_SolralixBox).ValueFormat = this.txtFormat.Text;
            }
            // Hides rather than closes; the closing handler refuses to close while the form is
            // visible, so the result is set once hidden (Mono closes on setting it).
            Hide();
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void btnCancel_Click(object sender, System.EventArgs e) {
            // The designer also gives btnCancel a Cancel DialogResult and makes it the
            // CancelButton, so Esc lands here; hiding first lets the close pass
            // FormBox_FormClosing.
            Hide();
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void FormBox_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e) {
            // A close is blocked while the form is shown and proceeds only after it has been
            // hidden, for example by a button handler.
            if (Visible) {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Draws the preview rectangle inset by a tenth of the panel on each side, so a 50 by 40 mm
        /// panel gives dx 5, dy 4 and the rectangle (5, 4, 40, 32).
        /// </summary>
        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
            System.Drawing.Graphics g = e.Graphics;
            float mmW = SolralixCanvas.MmFromPixelX(panel1.Width);
            float mmH = SolralixCanvas.MmFromPixelY(panel1.Height);
            float dx = mmW / 10.0f;
            float dy = mmH / 10.0f;
            // The size is converted from pixels before switching units, so all rectangle
            // coordinates below are millimetres.
            g.PageUnit = System.Drawing.GraphicsUnit.Millimeter;
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(dx, dy, dx * 8.0f, dy * 8.0f);
            if (m_Box.Brush.Enabled) {
                g.FillRectangle(m_Box.Brush.Brush, rect);
            }
            // The fill is drawn first so the outline stays on top of it.
            if (m_Box.Pen.Enabled) {
                g.DrawRectangle(m_Box.Pen.Pen, rect.Left, rect.Top, rect.Width, rect.Height);
            }
        }

        private void btnPen_Click(object sender, System.EventArgs e) {
            // FormPen works on the copy's pen wrapper; the preview is repainted only when that
            // dialog returns OK.
            FormPen dlg = new FormPen(m_Box.Pen);
            bool hasChanged = dlg.ShowDialog(this) == DialogResult.OK;
            // Disposed at once because a form shown with ShowDialog is not disposed when it
            // closes.
            dlg.Dispose();
            dlg = null;

            if (hasChanged) {
                panel1.Refresh();
            }
        }

        private void btnBrush_Click(object sender, System.EventArgs e) {
            // Seeds the shared colour dialog with the current fill, read as a SolidBrush; on OK
            // the copy gets a new SolidBrush of the chosen colour.
            SolralixCanvas.ColorDialog.Color = ((System.Drawing.SolidBrush)m_Box.Brush.Brush).Color;
            if (SolralixCanvas.ColorDialog.ShowDialog(this) == DialogResult.OK) {
                m_Box.Brush.Brush = new System.Drawing.SolidBrush(SolralixCanvas.ColorDialog.Color);
                panel1.Refresh();
            }
        }

        private void chkFrame_CheckedChanged(object sender, System.EventArgs e) {
            // Setting Checked in FormBox_Load also fires this handler, which just writes back the
            // same value.
            m_Box.Pen.Enabled = chkFrame.Checked;
            panel1.Refresh();
        }

        private void chkBrush_CheckedChanged(object sender, System.EventArgs e) {
            m_Box.Brush.Enabled = chkBrush.Checked;
            panel1.Refresh();
        }

        /// <summary>
        /// Syncs the controls from the copy; the format group starts disabled from the designer and
        /// is enabled and shown only for legends and axes.
        /// </summary>
        private void FormBox_Load(object sender, System.EventArgs e) {
            FormDlg.LocateChild(this);
            chkFrame.Checked = m_Box.Pen.Enabled;
            chkBrush.Checked = m_Box.Brush.Enabled;
            chkVisible.Checked = m_Box.Visible;
            if (m_SolralixBox is SolralixLegend || m_SolralixBox is SolralixAxis) {
                grpFormat.Enabled = true;
                grpFormat.Visible = true;
                if (m_SolralixBox is SolralixLegend) {
                    this.txtFormat.Text = ((SolralixLegend)m_SolralixBox).ValueFormat;
                } else {
                    this.txtFormat.Text = ((SolralixAxis)m_SolralixBox).ValueFormat;
                }
            } else {
                grpFormat.Visible = false;
            }
        }

        // Clean Up any Resources being used.
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout and event wiring; chkVisible has no handler, since its state is read
        /// only when OK is pressed.
        /// </summary>
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkFrame = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnPen = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnBrush = new System.Windows.Forms.Button();
            this.chkBrush = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.grpFormat = new System.Windows.Forms.GroupBox();
            this.txtFormat = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Location = new System.Drawing.Point(34, 43);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(158, 147);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(298, 209);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 31);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(202, 209);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 31);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // chkFrame
            // 
            this.chkFrame.AutoSize = true;
            this.chkFrame.Location = new System.Drawing.Point(6, 18);
            this.chkFrame.Name = "chkFrame";
            this.chkFrame.Size = new System.Drawing.Size(67, 16);
            this.chkFrame.TabIndex = 3;
            this.chkFrame.Text = "描画する";
            this.chkFrame.UseVisualStyleBackColor = true;
            this.chkFrame.CheckedChanged += new System.EventHandler(this.chkFrame_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnPen);
            this.groupBox1.Controls.Add(this.chkFrame);
            this.groupBox1.Location = new System.Drawing.Point(202, 61);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(172, 49);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "外枠";
            // 
            // btnPen
            // 
            this.btnPen.Location = new System.Drawing.Point(96, 13);
            this.btnPen.Name = "btnPen";
            this.btnPen.Size = new System.Drawing.Size(53, 25);
            this.btnPen.TabIndex = 4;
            this.btnPen.Text = "設定...";
            this.btnPen.UseVisualStyleBackColor = true;
            this.btnPen.Click += new System.EventHandler(this.btnPen_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btnBrush);
            this.groupBox2.Controls.Add(this.chkBrush);
            this.groupBox2.Location = new System.Drawing.Point(202, 116);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(172, 53);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "内部";
            // 
            // btnBrush
            // 
            this.btnBrush.Location = new System.Drawing.Point(96, 16);
            this.btnBrush.Name = "btnBrush";
            this.btnBrush.Size = new System.Drawing.Size(55, 27);
            this.btnBrush.TabIndex = 1;
            this.btnBrush.Text = "設定...";
            this.btnBrush.UseVisualStyleBackColor = true;
            this.btnBrush.Click += new System.EventHandler(this.btnBrush_Click);
            // 
            // chkBrush
            // 
            this.chkBrush.AutoSize = true;
            this.chkBrush.Location = new System.Drawing.Point(9, 22);
            this.chkBrush.Name = "chkBrush";
            this.chkBrush.Size = new System.Drawing.Size(73, 16);
            this.chkBrush.TabIndex = 0;
            this.chkBrush.Text = "塗りつぶす";
            this.chkBrush.UseVisualStyleBackColor = true;
            this.chkBrush.CheckedChanged += new System.EventHandler(this.chkBrush_CheckedChanged);
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(34, 12);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(48, 16);
            this.chkVisible.TabIndex = 6;
            this.chkVisible.Text = "表示";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // grpFormat
            // 
            this.grpFormat.Controls.Add(this.txtFormat);
            this.grpFormat.Enabled = false;
            this.grpFormat.Location = new System.Drawing.Point(34, 196);
            this.grpFormat.Name = "grpFormat";
            this.grpFormat.Size = new System.Drawing.Size(156, 54);
            this.grpFormat.TabIndex = 7;
            this.grpFormat.TabStop = false;
            this.grpFormat.Text = "数値表示書式";
            // 
            // txtFormat
            // 
            this.txtFormat.Location = new System.Drawing.Point(15, 18);
            this.txtFormat.Name = "txtFormat";
            this.txtFormat.Size = new System.Drawing.Size(119, 19);
            this.txtFormat.TabIndex = 0;
            // 
            // FormBox
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(401, 262);
            this.ControlBox = false;
            this.Controls.Add(this.grpFormat);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.Name = "FormBox";
            this.Text = "矩形の設定";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormBox_FormClosing);
            this.Load += new System.EventHandler(this.FormBox_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpFormat.ResumeLayout(false);
            this.grpFormat.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
