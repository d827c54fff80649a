//// このコードは、ホーム>プロジェクト>参照の追加>.NET>System.Windows.Forms.DataVisualization 参照設定の追加 が必要です。

using Sytator;
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
   

namespace Examples
{
    public class FormCLT : Form
    {
        /// <summary>
        /// Wraps a generator flag combination so that the generator combo box can hold it as an
        /// item and show its ToString text.
        /// </summary>
        public class Gen
        {
            public RandomNumber.GENERATOR gen;
            public Gen(RandomNumber.GENERATOR g) { gen = g; }
            public override string ToString(){ return gen.ToString(); }
        }
        /// <summary>
        /// Selects the sampling branch in Generate. Values count up from Uniform = 1, and each
        /// member is paired with a Dist entry in FormStat_Load.
        /// </summary>
        public enum R_METHOD
        {
            // ====連続====
            Uniform = 1,
            Gaussian,
            Exponential,
            Laplace,
            Weibull,
            Cauchy,
            Rayleigh,
            Lognormal,
            Gumbel,
            Gamma,
            Beta,
            // ====離散====
            UniformI,       /**< 0から指定された上限値までの一様な整数の分布 */
            UniformBits,    /**< 一様なビットの分布 */
            UniformBits32,  /**< 32ビット単位で一様なビットの分布 */
            UniformBits64,  /**< 64ビット単位で一様なビットの分布 */
            Bernoulli,      /**< ベルヌーイ分布 */
            Geometric,      /**< 幾何分布 */
            Binomial,       /**< 二項分布 */
            Hypergeometric, /**< 超幾何分布 */
            Poisson,        /**< ポアソン分布 */
            PoissonV,       /**< ポアソン分布 Improvement */
            NegBinomial,    /**< 負性二項分布 */
        };
        /// <summary>
        /// Pairs a distribution with its captions. Titles[0] is the text the combo box shows, and
        /// Titles[1] to Titles[4] label the parameter boxes t1 to t4 in that order.
        /// </summary>
        public class Dist
        {
            /// <summary>
            /// The length decides how many parameter boxes cmbDist_SelectedIndexChanged shows. For
            /// example, Gaussian has three entries, so t1 and t2 are shown and t3 and t4 are
            /// hidden.
            /// </summary>
            public string[] Titles;
            public R_METHOD Method;
            public Dist(R_METHOD method, string[] titles) { Method = method; Titles = titles; }
            public override string ToString() { return Titles[0]; }
        }

        // ------------------------------
        private System.ComponentModel.IContainer components = null;
        private Button btnDraw;
        private Chart chart1;
        private ComboBox cmbGen;
        private Label label1;
        private TextBox txtSeed;
        private Label label2;
        private TextBox txtResult;
        private Label lblMethod;
        private ComboBox cmbDist;
        private Label label3;
        private TextBox t1;
        private TextBox t2;
        private TextBox t3;
        private TextBox t4;
        private Label l1;
        private Label l2;
        private Label l3;
        private Label l4;
        private Label label4;
        private TextBox txtN;

        // ------------------------------
        private TextBox[] m_Texts = new TextBox[4];
        /// <summary>
        /// Together with m_Texts, this lets the selection handler treat the four box and label
        /// pairs by index. FormStat_Load fills both arrays.
        /// </summary>
        private Label[] m_Labels = new Label[4];
        /// <summary>
        /// Number of draws averaged into each plotted value. It starts at 1 to match txtN's initial
        /// text and only changes when txtN_Validating accepts a positive integer.
        /// </summary>
        private int m_sampling_size = 1;

        // ------------------------------
        public FormCLT() { InitializeComponent(); }

        // ------------------------------
        private void FormStat_Load(object sender, EventArgs e)
        {
            // These arrays must be filled before cmbDist.SelectedIndex is set below, because
            // setting it raises SelectedIndexChanged, which reads them.
            m_Texts[0] = t1; m_Labels[0] = l1;
            m_Texts[1] = t2; m_Labels[1] = l2;
            m_Texts[2] = t3; m_Labels[2] = l3;
            m_Texts[3] = t4; m_Labels[3] = l4;

            // Drops the chart area and series built in InitializeComponent and adds one fresh
            // area, which Draw then reaches as ChartAreas[0].
            chart1.Series.Clear();
            chart1.ChartAreas.Clear();
            ChartArea chartarea1 = new ChartArea();
            chart1.ChartAreas.Add(chartarea1);

            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.RAMDOM));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.RTC));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.FEEDBACK));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.TIME));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.PLATFORM));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.COMBINATION));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.SIN));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.AM_MIX));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.NONE));
            cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT_0421_64 | RandomNumber.GENERATOR.PCG));

            // Selects the first generator so that btnDraw_Click always finds a selected item when
            // it casts SelectedItem.
            cmbGen.SelectedIndex = 0;

            // ------------------------------
            cmbDist.Items.Add(new Dist(R_METHOD.Uniform, new string[] { "連続：Uniform", "区間の開始点","区間の終了点" }));
            cmbDist.Items.Add(new Dist(R_METHOD.Gaussian, new string[] { "連続：Gausian", "平均値", "標準偏差 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Exponential, new string[] { "連続：Exponential", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Laplace, new string[] { "連続：Laplace", "平均値", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Weibull, new string[] { "連続：Weibull", "位置因子", "形状因子 >0 ", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Cauchy, new string[] { "連続：Cauchy", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Rayleigh, new string[] { "連続：Rayleigh", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Lognormal, new string[] { "連続：Lognormal", "平均", "標準偏差 >0 ", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Gumbel, new string[] { "連続：Gumbel", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Gamma, new string[] { "連続：Gamma", "形状因子 >0 ", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.Beta, new string[] { "連続：Beta", "形状因子1 >0 ", "形状因子2 >0 ", "位置因子", "尺度因子 >0 " }));
            cmbDist.Items.Add(new Dist(R_METHOD.UniformI, new string[] { "離散：Uniform", "開始点(整数)", "終了点(整数)" }));
            cmbDist.Items.Add(new Dist(R_METHOD.UniformBits, new string[] { "離散：UniformBits" }));
            cmbDist.Items.Add(new Dist(R_METHOD.UniformBits32, new string[] { "離散：UniformBits32" }));
            cmbDist.Items.Add(new Dist(R_METHOD.UniformBits64, new string[] { "離散：UniformBits64" }));
            cmbDist.Items.Add(new Dist(R_METHOD.Bernoulli, new string[] { "離散：Bernoulli", "成功確率" }));
            cmbDist.Items.Add(new Dist(R_METHOD.Geometric, new string[] { "離散：Geometric", "成功確率" }));
            cmbDist.Items.Add(new Dist(R_METHOD.Binomial, new string[] { "離散：Binomial", "試行回数 > 0", "成功確率" }));
            cmbDist.Items.Add(new Dist(R_METHOD.Hypergeometric, new string[] { "離散：Hypergeometric", "母集団の大きさ","抽出個数","「あたり」個数" }));
            cmbDist.Items.Add(new Dist(R_METHOD.Poisson, new string[] { "離散：Poisson", "分布パラメータ" }));
            cmbDist.Items.Add(new Dist(R_METHOD.NegBinomial, new string[] { "離散：NegBinomial", "位置因子１ > 0", "0 < 位置因子２ < 1" }));

            // Raises cmbDist_SelectedIndexChanged, which labels and shows the parameter boxes for
            // the first distribution.
            cmbDist.SelectedIndex = 0;

            // --------------------
            btnDraw_Click(null, null);
        }

        // ------------------------------
        private void btnDraw_Click(object sender, EventArgs e)
        {
            // Length of the sample vector. Each element is the mean of m_sampling_size draws, not
            // a single draw.
            int n_vals      = 2000;	    // オリジナルの生成数 
            int n_bits      = 100;      // ヒストグラムの分割数

            // ------------------------------
            Gen  gen  = (Gen)cmbGen.SelectedItem;
            // Seeded each click, so the same generator, seed and parameters reproduce the same
            // chart.
            uint seed = uint.Parse(txtSeed.Text);

            RandomNumber rnd         = new RandomNumber(gen.gen, seed);
            VectorDenseDouble vals   = new VectorDenseDouble(n_vals);

            try
            {
                // Fills vals with averaged samples and returns the chosen Dist for the chart
                // title. Parse and generator errors raised here reach the message box below.
                Dist m = Generate(rnd, vals);

                // Stat works on a matrix, so the samples become its single column. Columns and the
                // Stat results are indexed from 1.
                MatrixDenseGeneralDouble a = new MatrixDenseGeneralDouble(n_vals, 1);

                a.Columns[1] = vals;
                Stat stat = new Stat(a);
                stat.Computed = Stat.PROPERTIES.Max | Stat.PROPERTIES.Min
                            | Stat.PROPERTIES.Mean | Stat.PROPERTIES.Variance;

                stat.ComputeProperties();

                // The range is widened to whole numbers so that the bins span integer limits. For
                // example, samples from -3.2 to 3.7 give a range of -4 to 4, which with 100 bins
                // is a width of 0.08.
                var min = Math.Floor(stat.Min[1]);
                var max = Math.Ceiling(stat.Max[1]);

                // ヒストグラム作成
                int[] freq = new int[n_bits];      // 一本一本のバーの個数
                // Returns the largest bin count, which is shown as the mode line. The counts
                // themselves are written into freq for Draw.
                var f_max = Freq(freq, min,max,vals);
                txtResult.Text = "最小：　　  " + stat.Min[1] +
                                  "\r\n最大：　　  " + stat.Max[1] +
                                  "\r\n最頻：　　  " + f_max +
					              "\r\n平均：　　  " + stat.Mean[1].ToString("G5") +
                                  "\r\n分散：　　  " + stat.Variance[1].ToString("G5") +
                                  "\r\n標準偏差：" + Math.Sqrt(stat.Variance[1]).ToString("G5");
                Draw(m,stat, freq, min, max);
            }
            catch (Exception   ee) { MessageBox.Show(ee.Message); }
        }
        // ------------------------------
        private Dist Generate(RandomNumber rnd, VectorDenseDouble vals)
        {
            // All four boxes are parsed even when hidden, so a hidden box's text must still parse
            // as a double. Their validators keep it that way.
            Dist m      = (Dist)cmbDist.SelectedItem;
            double v1   = double.Parse(t1.Text);
            double v2   = double.Parse(t2.Text);
            double v3   = double.Parse(t3.Text);
            double v4   = double.Parse(t4.Text);

            // Clears vals because it serves as the running sum that the loop adds each batch into.
            _Array.Fill(vals, new System.Numerics.Complex(0,0));
            // Scratch vector of the same size, refilled by every pass of the loop.
            var  x  = new VectorDenseDouble(vals.SizeLimit);

            // Each pass draws a full batch from the chosen distribution and adds it element by
            // element. After n passes, vals[i] is the sum of n independent draws.
            for(int k=0; k<m_sampling_size; k++)
            { 
                switch (m.Method)
                {
                // ----------------------------------
                case R_METHOD.Uniform:      rnd.GenerateUniform(x, v1, v2); break;
                case R_METHOD.Gaussian:     rnd.GenerateGaussian(x, v1, v2, RandomNumber.GAUSSIAN_METHOD.RATIO); break;
                case R_METHOD.Exponential:  rnd.GenerateExponential(x, v1, v2); break;
                case R_METHOD.Laplace:      rnd.GenerateLaplace(x, v1, v2); break;
                case R_METHOD.Weibull:      rnd.GenerateWeibull(x, v1,v2,v3); break;
                case R_METHOD.Cauchy:       rnd.GenerateCauchy(x, v1, v2); break;
                case R_METHOD.Rayleigh:     rnd.GenerateRayleigh(x, v1, v2); break;
                case R_METHOD.Lognormal:    rnd.GenerateLognormal(x, v1, v2, v3, v4, RandomNumber.LOGNORMAL_METHOD.NORMAL); break;
                case R_METHOD.Gumbel:       rnd.GenerateGumbel(x, v1, v2); break;
                case R_METHOD.Gamma:        rnd.GenerateGamma(x,v1,v2, v3); break;
                case R_METHOD.Beta:         rnd.GenerateBeta(x, v1, v2, v3, v4); break;
                // The casts truncate toward zero, so entering 2.7 as a bound uses 2. The Binomial
                // and Hypergeometric branches convert their counts the same way.
                case R_METHOD.UniformI:     rnd.GenerateUniform(x, (int)v1, (int)v2); break;
                case R_METHOD.UniformBits:  rnd.GenerateUniformBits(x); break;
                case R_METHOD.UniformBits32:rnd.GenerateUniformBits32(x); break;
                case R_METHOD.UniformBits64: rnd.GenerateUniformBits64(x); break;
                case R_METHOD.Bernoulli:    rnd.GenerateBernoulli(x, v1); break;
                case R_METHOD.Geometric:    rnd.GenerateGeometric(x, v1); break;
                case R_METHOD.Binomial:     rnd.GenerateBinomial(x, (int)v1, v2); break;
                case R_METHOD.Hypergeometric: rnd.GenerateHypergeometric(x, (int)v1, (int)v2,(int)v3); break;
                case R_METHOD.Poisson:      rnd.GeneratePoisson(x, v1, RandomNumber.POISSON_METHOD.Duality); break;
                case R_METHOD.NegBinomial:  rnd.GenerateNegbinomial(x, v1, v2); break;
                }
                _VML.Add(vals,x);
            }
            // Turns the sums into means. For example, with n = 2 and Uniform(0, 1), each value is
            // the average of two uniforms and the histogram becomes triangular rather than flat.
            _Array.Div(vals, vals, m_sampling_size);
			return m;
        }

        // -------------------------------
        private void Draw(Dist d, Stat stat, int[] freq, double min, double max)
        {
            chart1.Series.Clear();

            var s = new Series(d.Titles[0]);
            var t = new Series("正規分布");

            // Normalising constant of a normal density with the sample variance, so the overlay
            // curve encloses area 1 like the histogram.
            var a = 1/ Math.Sqrt(2.0 * Math.PI  * stat.Variance[1]);
            var n = freq.Length;
            // Same bin width as Freq, so bar i lines up with the counts in freq[i].
            var w = (max - min) / n;

            double tot = 0;
            for (int i = 0; i < n; i++) { tot += freq[i]; }

            double fmax = 0;
            for (int i = 0; i < n; i++)
            {
                // バーグラフ
                var y = freq[i] / tot / w;
                if (fmax < y) fmax = y;
                // Each point is placed at the centre of its bin.
                var x = min + w * i + w/2;
                var d_ = new DataPoint(x, y);

                // 正規分布グラフ
                var  x2 = x - stat.Mean[1];
                // Normal density with the sample mean and variance, evaluated at the same bin
                // centres as the bars.
                var d2  = new DataPoint(x, a * Math.Exp(-(x2*x2) / ( 2.0 * stat.Variance[1])));

                d_.MarkerStyle = MarkerStyle.Diamond;
                d2.MarkerStyle = MarkerStyle.Circle;
                s.Points.Add(d_);
                t.Points.Add(d2);
            }
            s.ChartType = SeriesChartType.Line;
            t.ChartType = SeriesChartType.Line;

            chart1.ChartAreas[0].AxisX.Minimum = min;
            chart1.ChartAreas[0].AxisX.Maximum = max;
            chart1.ChartAreas[0].AxisY.Minimum = 0;
            // The Y axis is scaled from the highest bar density with 5% headroom. The normal curve
            // is not included in this limit.
            chart1.ChartAreas[0].AxisY.Maximum = fmax * 1.05;

            chart1.Series.Add(s);
            chart1.Series.Add(t);
            chart1.Update();
        }




        // --------------------------
        private int Freq(int[] freq, double min, double max, VectorDenseDouble vals)
        {
            int n = vals.Count;
            int n_bits = freq.Length;

            // The bin width is the range over freq.Length, as in Draw. For example, -3 to 3 with
            // 100 entries gives a width of 6/100.
            double w = (max - min) / n_bits;
			// Zero width occurs when min equals max, for example Bernoulli with probability 0,
			// where every sample is 0. The method then returns freq.Length without binning.
			if ( w <= 0){ for (int i = 0; i < n_bits; i++) freq[0] = 1; return freq.Length; }

            for (int i = 0; i < n_bits; i++) freq[0] = 0;

            int f_max = 0;
            // The vector is read with indices 1 through Count, matching the 1-based indexing used
            // with Stat.
            for (int i = 1; i <= n; i++)
            {
                // The bin index is the offset from min in whole bin widths, truncated toward zero;
                // a value equal to max is kept in the last bin.
                int j = Math.Min((int)((vals[i] - min) / w), n_bits - 1);
                freq[j]++;
                // Tracks the highest count seen in any bin, which becomes the mode value shown in
                // the results text.
                if (f_max < freq[j]) f_max = freq[j];
            }
            return f_max;
        }
        // ------------------------------
        // 乱数種類のコンボボックスを変えたときの処理

        private void cmbDist_SelectedIndexChanged(object sender, EventArgs e)
        {
            Dist m = (Dist)cmbDist.SelectedItem;
            var ss = m.Titles;
            // Box i shows only when Titles has a caption at index i. Boxes past the end are hidden
            // but keep their text.
            for (int i = 1; i <= 4; i++)
            {
                if ( i < ss.Length )
                {
                    m_Texts[i-1].Visible = true;
                    m_Texts[i-1].Enabled = true;
                    m_Labels[i-1].Visible = true;
                    m_Labels[i-1].Text = ss[i];
                }
                else
                {
                    m_Texts[i-1].Visible = false;
                    m_Labels[i-1].Visible = false;
                }
            }
        }
        // 乱数のSEEDをバリデートする
        private void txtSeed_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            uint k;
            // Cancelling keeps focus in the box until the text parses as an unsigned integer,
            // which lets uint.Parse in btnDraw_Click succeed.
            if(uint.TryParse(txtSeed.Text,out k)) return;
            e.Cancel=true;
        }
        private void t1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double k;
            // Cancelling keeps focus in the box until it holds a double, which is needed because
            // Generate parses all four boxes without checks.
            if(double.TryParse(t1.Text,out k)) return;
            e.Cancel=true;
        }

        private void t2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double k;
            if(double.TryParse(t2.Text,out k)) return;
            e.Cancel=true;
        }

        private void t3_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double k;
            if(double.TryParse(t3.Text,out k)) return;
            e.Cancel=true;
        }

        private void t4_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            double k;
            if(double.TryParse(t4.Text,out k)) return;
            e.Cancel=true;
        }

        private void txtN_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int k;
            // Zero or negative counts are refused, so Generate never divides by zero. An accepted
            // value takes effect on the next draw.
            if(int.TryParse(txtN.Text,out k) && k > 0) { m_sampling_size = k; return; }
            e.Cancel=true;
        }

        // ------------------------------
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose, not during finalisation.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control and wires each event handler. AcceptButton is set to
        /// btnDraw, so pressing Enter redraws. The chart area and series created here are replaced
        /// when the form loads.
        /// </summary>
        private void InitializeComponent()
        {
            ChartArea chartArea1 = new ChartArea();
            Legend legend1 = new Legend();
            Series series1 = new Series();
            this.btnDraw = new Button();
            this.chart1 = new Chart();
            this.cmbGen = new ComboBox();
            this.label1 = new Label();
            this.txtSeed = new TextBox();
            this.label2 = new Label();
            this.txtResult = new TextBox();
            this.lblMethod = new Label();
            this.cmbDist = new ComboBox();
            this.label3 = new Label();
            this.t1 = new TextBox();
            this.t2 = new TextBox();
            this.t3 = new TextBox();
            this.t4 = new TextBox();
            this.l1 = new Label();
            this.l2 = new Label();
            this.l3 = new Label();
            this.l4 = new Label();
            this.label4 = new Label();
            this.txtN = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnDraw
            // 
            this.btnDraw.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnDraw.Location = new System.Drawing.Point(504, 328);
            this.btnDraw.Name = "btnDraw";
            this.btnDraw.Size = new System.Drawing.Size(153, 54);
            this.btnDraw.TabIndex = 0;
            this.btnDraw.Text = "描画";
            this.btnDraw.UseVisualStyleBackColor = true;
            this.btnDraw.Click += new EventHandler(this.btnDraw_Click);
            // 
            // chart1
            // 
            chartArea1.Name = "ChartArea1";
            this.chart1.ChartAreas.Add(chartArea1);
            legend1.Name = "Legend1";
            this.chart1.Legends.Add(legend1);
            this.chart1.Location = new System.Drawing.Point(12, 3);
            this.chart1.Name = "chart1";
            series1.ChartArea = "ChartArea1";
            series1.Legend = "Legend1";
            series1.Name = "Series1";
            this.chart1.Series.Add(series1);
            this.chart1.Size = new System.Drawing.Size(460, 402);
            this.chart1.TabIndex = 1;
            this.chart1.Text = "chart1";
            // 
            // cmbGen
            // 
            this.cmbGen.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbGen.FormattingEnabled = true;
            this.cmbGen.Location = new System.Drawing.Point(485, 24);
            this.cmbGen.Name = "cmbGen";
            this.cmbGen.Size = new System.Drawing.Size(127, 20);
            this.cmbGen.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(483, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "乱数発生器";
            // 
            // txtSeed
            // 
            this.txtSeed.Location = new System.Drawing.Point(618, 24);
            this.txtSeed.Name = "txtSeed";
            this.txtSeed.Size = new System.Drawing.Size(51, 19);
            this.txtSeed.TabIndex = 4;
            this.txtSeed.Text = "1234";
            this.txtSeed.Validating += new System.ComponentModel.CancelEventHandler(this.txtSeed_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(616, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(30, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "Seed";
            // 
            // txtResult
            // 
            this.txtResult.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.txtResult.BorderStyle = BorderStyle.FixedSingle;
            this.txtResult.Location = new System.Drawing.Point(483, 197);
            this.txtResult.Multiline = true;
            this.txtResult.Name = "txtResult";
            this.txtResult.ReadOnly = true;
            this.txtResult.ScrollBars = ScrollBars.Vertical;
            this.txtResult.Size = new System.Drawing.Size(207, 105);
            this.txtResult.TabIndex = 6;
            // 
            // lblMethod
            // 
            this.lblMethod.AutoSize = true;
            this.lblMethod.Location = new System.Drawing.Point(12, 380);
            this.lblMethod.Name = "lblMethod";
            this.lblMethod.Size = new System.Drawing.Size(61, 12);
            this.lblMethod.TabIndex = 7;
            this.lblMethod.Text = "              ";
            // 
            // cmbDist
            // 
            this.cmbDist.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDist.FormattingEnabled = true;
            this.cmbDist.Location = new System.Drawing.Point(484, 67);
            this.cmbDist.Name = "cmbDist";
            this.cmbDist.Size = new System.Drawing.Size(184, 20);
            this.cmbDist.TabIndex = 8;
            this.cmbDist.SelectedIndexChanged += new EventHandler(this.cmbDist_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(484, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "分布関数";
            // 
            // t1
            // 
            this.t1.Location = new System.Drawing.Point(485, 134);
            this.t1.Name = "t1";
            this.t1.Size = new System.Drawing.Size(87, 19);
            this.t1.TabIndex = 10;
            this.t1.Text = "0";
            this.t1.Validating += new System.ComponentModel.CancelEventHandler(this.t1_Validating);
            // 
            // t2
            // 
            this.t2.Location = new System.Drawing.Point(582, 135);
            this.t2.Name = "t2";
            this.t2.Size = new System.Drawing.Size(84, 19);
            this.t2.TabIndex = 11;
            this.t2.Text = "1";
            this.t2.Validating += new System.ComponentModel.CancelEventHandler(this.t2_Validating);
            // 
            // t3
            // 
            this.t3.Location = new System.Drawing.Point(485, 172);
            this.t3.Name = "t3";
            this.t3.Size = new System.Drawing.Size(86, 19);
            this.t3.TabIndex = 12;
            this.t3.Text = "0";
            this.t3.Validating += new System.ComponentModel.CancelEventHandler(this.t3_Validating);
            // 
            // t4
            // 
            this.t4.Location = new System.Drawing.Point(582, 172);
            this.t4.Name = "t4";
            this.t4.Size = new System.Drawing.Size(83, 19);
            this.t4.TabIndex = 13;
            this.t4.Text = "0";
            this.t4.Validating += new System.ComponentModel.CancelEventHandler(this.t4_Validating);
            // 
            // l1
            // 
            this.l1.AutoSize = true;
            this.l1.Location = new System.Drawing.Point(486, 121);
            this.l1.Name = "l1";
            this.l1.Size = new System.Drawing.Size(35, 12);
            this.l1.TabIndex = 14;
            this.l1.Text = "label4";
            // 
            // l2
            // 
            this.l2.AutoSize = true;
            this.l2.Location = new System.Drawing.Point(583, 122);
            this.l2.Name = "l2";
            this.l2.Size = new System.Drawing.Size(35, 12);
            this.l2.TabIndex = 15;
            this.l2.Text = "label4";
            // 
            // l3
            // 
            this.l3.AutoSize = true;
            this.l3.Location = new System.Drawing.Point(487, 160);
            this.l3.Name = "l3";
            this.l3.Size = new System.Drawing.Size(35, 12);
            this.l3.TabIndex = 16;
            this.l3.Text = "label4";
            // 
            // l4
            // 
            this.l4.AutoSize = true;
            this.l4.Location = new System.Drawing.Point(586, 162);
            this.l4.Name = "l4";
            this.l4.Size = new System.Drawing.Size(35, 12);
            this.l4.TabIndex = 17;
            this.l4.Text = "label4";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(485, 97);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(61, 12);
            this.label4.TabIndex = 18;
            this.label4.Text = "標本数(n)：";
            // 
            // txtN
            // 
            this.txtN.Location = new System.Drawing.Point(553, 94);
            this.txtN.Name = "txtN";
            this.txtN.Size = new System.Drawing.Size(48, 19);
            this.txtN.TabIndex = 19;
            this.txtN.Text = "1";
            this.txtN.Validating += new System.ComponentModel.CancelEventHandler(this.txtN_Validating);
            // 
            // FormCLT
            // 
            this.AcceptButton = this.btnDraw;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 417);
            this.Controls.Add(this.txtN);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.l4);
            this.Controls.Add(this.l3);
            this.Controls.Add(this.l2);
            this.Controls.Add(this.l1);
            this.Controls.Add(this.t4);
            this.Controls.Add(this.t3);
            this.Controls.Add(this.t2);
            this.Controls.Add(this.t1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmbDist);
            this.Controls.Add(this.lblMethod);
            this.Controls.Add(this.txtResult);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtSeed);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbGen);
            this.Controls.Add(this.chart1);
            this.Controls.Add(this.btnDraw);
            this.Name = "FormCLT";
            this.Text = "中心極限定理の確認";
            this.Load += new EventHandler(this.FormStat_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
