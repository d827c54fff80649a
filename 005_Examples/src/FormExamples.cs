/*
 * Builds a window of buttons that each launch one numerical example. InitializeComponent creates
 * and places the buttons and wires every Click to a handler. The handlers either call a Test
 * routine or open another form modally. The Load handler calls _Sytator.SetLicense before the
 * window is shown, so it runs before any button can be clicked. Handlers keep no shared state
 * between clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Sytator;

namespace Examples
{
    public class FormExamples : Form
    {
        private System.ComponentModel.IContainer components;
        private Button btnVector;
        private Button btnMatrix;
        private Button btnLe;
        private Button btnLls;
        private Button button1;
        private Button btnEgv;
        private Button btnBigDecimal;
        private Button btnSpline;
        private Button btnFourier;
        private Button btnRand;
        private Button btnStat;
        private Button btnCLT;
        private Button NonlinearEq;
        private Button btnHelp;

        /// <summary>
        /// Frees the designer container only when disposing is true, then lets the base Form
        /// release its handle and child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Layout is suspended while the fourteen buttons are sized, wired and added, then resumed
        /// once, so the form lays out a single time. Controls.Add order sets z-order, while
        /// TabIndex sets the keyboard tab order.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnVector = new System.Windows.Forms.Button();
            this.btnMatrix = new System.Windows.Forms.Button();
            this.btnLe = new System.Windows.Forms.Button();
            this.btnLls = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnEgv = new System.Windows.Forms.Button();
            this.btnBigDecimal = new System.Windows.Forms.Button();
            this.btnSpline = new System.Windows.Forms.Button();
            this.btnFourier = new System.Windows.Forms.Button();
            this.btnRand = new System.Windows.Forms.Button();
            this.btnStat = new System.Windows.Forms.Button();
            this.btnCLT = new System.Windows.Forms.Button();
            this.NonlinearEq = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnVector
            // 
            this.btnVector.Location = new System.Drawing.Point(30, 129);
            this.btnVector.Name = "btnVector";
            this.btnVector.Size = new System.Drawing.Size(210, 40);
            this.btnVector.TabIndex = 1;
            this.btnVector.Text = "Vector";
            this.btnVector.UseVisualStyleBackColor = true;
            this.btnVector.Click += new System.EventHandler(this.btnVector_Click);
            // 
            // btnMatrix
            // 
            this.btnMatrix.Location = new System.Drawing.Point(30, 184);
            this.btnMatrix.Name = "btnMatrix";
            this.btnMatrix.Size = new System.Drawing.Size(210, 40);
            this.btnMatrix.TabIndex = 2;
            this.btnMatrix.Text = "Matrix";
            this.btnMatrix.UseVisualStyleBackColor = true;
            this.btnMatrix.Click += new System.EventHandler(this.btnMatrix_Click);
            // 
            // btnLe
            // 
            this.btnLe.Location = new System.Drawing.Point(270, 19);
            this.btnLe.Name = "btnLe";
            this.btnLe.Size = new System.Drawing.Size(210, 40);
            this.btnLe.TabIndex = 3;
            this.btnLe.Text = "Le (Lenear Equation)";
            this.btnLe.UseVisualStyleBackColor = true;
            this.btnLe.Click += new System.EventHandler(this.btnLe_Click);
            // 
            // btnLls
            // 
            this.btnLls.Location = new System.Drawing.Point(270, 74);
            this.btnLls.Name = "btnLls";
            this.btnLls.Size = new System.Drawing.Size(210, 40);
            this.btnLls.TabIndex = 4;
            this.btnLls.Text = "Lls (Linear Least Square)";
            this.btnLls.UseVisualStyleBackColor = true;
            this.btnLls.Click += new System.EventHandler(this.btnLls_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(270, 129);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(210, 40);
            this.button1.TabIndex = 5;
            this.button1.Text = "Svd (Singular Value Decomposotion)";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btnEgv
            // 
            this.btnEgv.Location = new System.Drawing.Point(270, 184);
            this.btnEgv.Name = "btnEgv";
            this.btnEgv.Size = new System.Drawing.Size(210, 40);
            this.btnEgv.TabIndex = 6;
            this.btnEgv.Text = "Egv (EigenValue)";
            this.btnEgv.UseVisualStyleBackColor = true;
            this.btnEgv.Click += new System.EventHandler(this.btnEgv_Click);
            // 
            // btnBigDecimal
            // 
            this.btnBigDecimal.Location = new System.Drawing.Point(120, 19);
            this.btnBigDecimal.Name = "btnBigDecimal";
            this.btnBigDecimal.Size = new System.Drawing.Size(120, 40);
            this.btnBigDecimal.TabIndex = 7;
            this.btnBigDecimal.Text = "BigDecimal";
            this.btnBigDecimal.UseVisualStyleBackColor = true;
            this.btnBigDecimal.Click += new System.EventHandler(this.btnBigDecimal_Click);
            // 
            // btnSpline
            // 
            this.btnSpline.Location = new System.Drawing.Point(30, 74);
            this.btnSpline.Name = "btnSpline";
            this.btnSpline.Size = new System.Drawing.Size(210, 40);
            this.btnSpline.TabIndex = 8;
            this.btnSpline.Text = "Spline(DataFitting)";
            this.btnSpline.UseVisualStyleBackColor = true;
            this.btnSpline.Click += new System.EventHandler(this.btnSpline_Click);
            // 
            // btnFourier
            // 
            this.btnFourier.Location = new System.Drawing.Point(30, 239);
            this.btnFourier.Name = "btnFourier";
            this.btnFourier.Size = new System.Drawing.Size(210, 40);
            this.btnFourier.TabIndex = 9;
            this.btnFourier.Text = "FFT (Fourier Transform)";
            this.btnFourier.UseVisualStyleBackColor = true;
            this.btnFourier.Click += new System.EventHandler(this.btnFourier_Click);
            // 
            // btnRand
            // 
            this.btnRand.Location = new System.Drawing.Point(270, 239);
            this.btnRand.Name = "btnRand";
            this.btnRand.Size = new System.Drawing.Size(210, 40);
            this.btnRand.TabIndex = 10;
            this.btnRand.Text = "Random Number";
            this.btnRand.UseVisualStyleBackColor = true;
            this.btnRand.Click += new System.EventHandler(this.btnRand_Click);
            // 
            // btnStat
            // 
            this.btnStat.Location = new System.Drawing.Point(30, 294);
            this.btnStat.Name = "btnStat";
            this.btnStat.Size = new System.Drawing.Size(210, 40);
            this.btnStat.TabIndex = 11;
            this.btnStat.Text = "Stat[istics]";
            this.btnStat.UseVisualStyleBackColor = true;
            this.btnStat.Click += new System.EventHandler(this.btnStat_Click);
            // 
            // btnCLT
            // 
            this.btnCLT.Location = new System.Drawing.Point(270, 294);
            this.btnCLT.Name = "btnCLT";
            this.btnCLT.Size = new System.Drawing.Size(210, 40);
            this.btnCLT.TabIndex = 12;
            this.btnCLT.Text = "Central Limit Theorem";
            this.btnCLT.UseVisualStyleBackColor = true;
            this.btnCLT.Click += new System.EventHandler(this.btnCLT_Click);
            // 
            // NonlinearEq
            // 
            this.NonlinearEq.Location = new System.Drawing.Point(30, 349);
            this.NonlinearEq.Name = "NonlinearEq";
            this.NonlinearEq.Size = new System.Drawing.Size(210, 40);
            this.NonlinearEq.TabIndex = 13;
            this.NonlinearEq.Text = "NonlinearEquations/NativeDll";
            this.NonlinearEq.UseVisualStyleBackColor = true;
            this.NonlinearEq.Click += new System.EventHandler(this.NonlinearEq_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(30, 19);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(71, 39);
            this.btnHelp.TabIndex = 14;
            this.btnHelp.Text = "Version";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // FormExamples
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(568, 407);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.NonlinearEq);
            this.Controls.Add(this.btnCLT);
            this.Controls.Add(this.btnStat);
            this.Controls.Add(this.btnRand);
            this.Controls.Add(this.btnFourier);
            this.Controls.Add(this.btnSpline);
            this.Controls.Add(this.btnBigDecimal);
            this.Controls.Add(this.btnEgv);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btnLls);
            this.Controls.Add(this.btnLe);
            this.Controls.Add(this.btnMatrix);
            this.Controls.Add(this.btnVector);
            this.Name = "FormExamples";
            this.Text = "Sytator Examples";
            this.Load += new System.EventHandler(this.FormExamples_Load);
            this.ResumeLayout(false);

        }
        #endregion

        public FormExamples()
        {
            InitializeComponent();
        }




        private void FormExamples_Load(object sender, EventArgs e)
        {
            _Sytator.SetLicense("", "", "");
        }

        private void btnVector_Click(object sender, EventArgs e)
        {
            TestVector.Test();
        }

        private void btnMatrix_Click(object sender, EventArgs e)
        {
            TestMatrix.Test();
        }

        private void btnLe_Click(object sender, EventArgs e)
        {
            TestLe.Test();
        }

        private void btnLls_Click(object sender, EventArgs e)
        {
            TestLls.Test();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            TestSvd.Test();
        }

        private void btnEgv_Click(object sender, EventArgs e)
        {
            TestEgv.Test();
        }

        private void btnBigDecimal_Click(object sender, EventArgs e)
        {
            TestBigDecimal.Test();
        }

        private void btnSpline_Click(object sender, EventArgs e)
        {
            // ShowDialog blocks this handler until the chart form closes, with this form as its
            // owner.
            FormChart f = new FormChart();
            f.ShowDialog(this);
        }

        private void btnFourier_Click(object sender, EventArgs e)
        {
            // Sizes run from 100000 to 1000000 in steps of 100000, so ten transforms are built,
            // each with a fresh TestDFT.
            int l = 100000;
            int u = 1000000;
            int s = 100000;

            for (int n = l; n <= u; n += s)
            {
                TestDFT t = new TestDFT(n);

                double[] tt = t.ComputeForward();

                // The first two entries of the returned array are printed with the size n, so
                // ComputeForward must return at least two values.
                T.P("Data number=" + n + " Time=(" + tt[0] + "," + tt[1] + ")");
            }
        }

        private void btnRand_Click(object sender, EventArgs e)
        {
            // Modal like the chart form, so this handler resumes only after the random-number
            // window closes.
            FormRand f = new FormRand();
            f.ShowDialog(this);
        }

        private void btnStat_Click(object sender, EventArgs e)
        {
            TestStat t = new TestStat();
            // Test1 and Test2 run in this order on the same TestStat instance.
            t.Test1();
            t.Test2();
        }

        private void btnCLT_Click(object sender, EventArgs e)
        {
            FormCLT f = new FormCLT();
            f.ShowDialog(this);
        }

        private void NonlinearEq_Click(object sender, EventArgs e)
        {
            TestNonlinearEq t = new TestNonlinearEq();
            t.Test();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            _Sytator.Dialog();
        }
    }
}
