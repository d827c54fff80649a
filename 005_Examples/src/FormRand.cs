/*
 * Shows a window that draws samples from a chosen random generator and distribution, then plots
 * them as a frequency curve and prints summary statistics. FormRand_Load fills the generator and
 * distribution lists and then draws once. Each draw in btnDraw_Click reads the seed, has Generate
 * fill 2000 values from the selected Dist and the four parameter boxes, and computes min, max,
 * mean and variance through Stat. Freq then sorts the values into 100 bins and Draw plots them.
 * Choosing a distribution relabels the parameter boxes and shows only as many as it takes, and the
 * Validating handlers keep focus in a box until its text parses.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Sytator;


namespace Examples
{
	public class FormRand : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		#region 変数定義
		/// <summary>
		/// Numbering starts at 1; Generate uses each value to pick which RandomNumber call fills
		/// the vector.
		/// </summary>
		public enum R_METHOD
		{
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
			UniformI,
			UniformBits,
			UniformBits32,
			UniformBits64,
			Bernoulli,
			Geometric,
			Binomial,
			Hypergeometric,
			Poisson,
			PoissonV,
			NegBinomial
		}

		/// <summary>
		/// Slot i holds t(i+1) and its label l(i+1). The slots stay null until FormRand_Load fills
		/// them, so cmbDist_SelectedIndexChanged must not run before that.
		/// </summary>
		public TextBox[] m_Texts = new TextBox[4];
		public Label[] m_Labels = new Label[4];

		private System.Windows.Forms.Button btnDraw;
		private System.Windows.Forms.DataVisualization.Charting.Chart chart1;
		private System.Windows.Forms.ComboBox cmbGen;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtSeed;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtResult;
		private System.Windows.Forms.Label lblMethod;
		private System.Windows.Forms.ComboBox cmbDist;
		private System.Windows.Forms.Label label3;
		private TextBox t1;
		private TextBox t2;
		private TextBox t3;
		private TextBox t4;
		private Label l1;
		private Label l2;
		private Label l3;
		private Label l4;
		#endregion

		public FormRand()
		{
			InitializeComponent();
		}
		#region classes
		/// <summary>
		/// Wraps a generator enum so the combo box shows its name through ToString and
		/// btnDraw_Click can read the enum back from SelectedItem.
		/// </summary>
		public class Gen
		{
			public RandomNumber.GENERATOR gen;
			public Gen(RandomNumber.GENERATOR g)
			{ gen = g; }

			public override string ToString() { return gen.ToString(); }
		}

		/// <summary>
		/// Titles[0] is the text shown in the distribution list. Titles[1] onward label the
		/// parameter boxes in order, so the array length minus one is how many boxes get shown.
		/// </summary>
		public class Dist
		{
			public string[] Titles;
			public R_METHOD Method;

			public Dist(R_METHOD method, string[] titles)
			{
				Method = method;
				Titles = titles;
			}
			public override string ToString() { return Titles[0]; }
		}
		#endregion


		#region Form events
		private void FormRand_Load(object sender, EventArgs e)
		{
			// The arrays have to be filled before cmbDist.SelectedIndex is set below, because
			// setting it raises SelectedIndexChanged, and that handler indexes these arrays.
			m_Texts[0] = t1;
			m_Labels[0] = l1;
			m_Texts[1] = t2;
			m_Labels[1] = l2;
			m_Texts[2] = t3;
			m_Labels[2] = l3;
			m_Texts[3] = t4;
			m_Labels[3] = l4;

			// This removes the series and area the designer added and puts in one blank area,
			// which btnDraw_Click and Draw later reach as ChartAreas[0].
			chart1.Series.Clear();
			chart1.ChartAreas.Clear();
			System.Windows.Forms.DataVisualization.Charting.ChartArea area = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			chart1.ChartAreas.Add(area);

			// generator
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT19937_1998A));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT19937_2002A));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MT19937_2002B));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.TT800));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.TT800_2007));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MAT0w3056));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.MAT0w32768));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.WELL607));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.WELL1024A));
			cmbGen.Items.Add(new Gen(RandomNumber.GENERATOR.WELL1024f));
			cmbGen.SelectedIndex = 0;

			// distribution
			cmbDist.Items.Add(new Dist(R_METHOD.Uniform, new string[] { "連続：Uniform", "区間の開始点", "区間の終了点" }));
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
			cmbDist.Items.Add(
				new Dist(R_METHOD.Bernoulli, new string[] { "離散：Bernoulli", "成功確率" })
				);
			cmbDist.Items.Add(
				new Dist(R_METHOD.Geometric, new string[] { "離散：Geometric", "成功確率" })
				);
			cmbDist.Items.Add(new Dist(R_METHOD.Binomial, new string[] { "離散：Binomial", "試行回数 > 0", "成功確率" }));
			cmbDist.Items.Add(new Dist(R_METHOD.Hypergeometric, new string[] { "離散：Hypergeometric", "母集団の大きさ", "抽出個数", "「あたり」個数" }));
			cmbDist.Items.Add(new Dist(R_METHOD.Poisson, new string[] { "離散：Poisson", "分布パラメータ" }));
			cmbDist.Items.Add(new Dist(R_METHOD.NegBinomial, new string[] { "離散：NegBinomial", "位置因子１ > 0", "0 < 位置因子２ < 1" }));
			// Setting the index raises cmbDist_SelectedIndexChanged, which labels and shows the
			// parameter boxes for the first entry.
			cmbDist.SelectedIndex = 0;

			// Draws once at startup with the default seed and parameters, so the chart isn't empty
			// when the form opens.
			btnDraw_Click(null, null);
		}
		private void btnDraw_Click(object sender, System.EventArgs e)
		{
			int n = 2000;
			int m = 100; // voxセル数  1000 : 線が細すぎる

			Gen gen = (Gen)cmbGen.SelectedItem;
			// This parse runs before the try block below.
			uint seed = uint.Parse(txtSeed.Text);

			// 乱数の生成。
			RandomNumber rnd = new RandomNumber(gen.gen, seed);
			VectorDenseDouble vals = new VectorDenseDouble(n);

			try
			{
				Dist d = Generate(rnd, vals);

				// 統計処理
				MatrixDenseGeneralDouble a = new MatrixDenseGeneralDouble(n, 1);
				// Sytator columns are indexed from 1 here, so the single column is column 1.
				// Stat's results are also read at index 1.
				a.Columns[1] = vals;
				Stat stat = new Stat(a);
				// Only these four properties are requested, and only these four are read below.
				stat.Computed = Stat.PROPERTIES.MIN | Stat.PROPERTIES.MAX | Stat.PROPERTIES.MEAN | Stat.PROPERTIES.VAR;
				stat.ComputeProperties();

				// Floor and ceiling widen the plotted range to whole numbers. For example, values
				// from 0.013 to 0.998 give a range of 0 to 1, so the bins span that whole
				// interval.
				double min = Math.Floor(stat.Min[1]);
				double max = Math.Ceiling(stat.Max[1]);

				int[] freq = new int[m];
				chart1.ChartAreas[0].AxisY.Minimum = 0;
				// Freq returns the count in the tallest bin. The result text shows that number on
				// its 最頻 line.
				int mx = Freq(freq, min, max, vals);

				// 結果
				txtResult.Text = "最小：　　  " + stat.Min[1]
							   + "\r\n最大：　　  " + stat.Max[1]
							   + "\r\n最頻：　　  " + mx
							   + "\r\n平均：　　  " + stat.Mean[1]
							   + "\r\n分散：　　  " + stat.Variance[1]
							   + "\r\n標準偏差：" + Math.Sqrt(stat.Variance[1]);

				// 棒グラフ化・等分割の最大値に丸める
				mx = (mx + 9) / 10;
				// Rounds the Y axis top up to a multiple of 10. For example, 87 becomes (87 + 9) /
				// 10 = 9, giving 90, and exactly 90 also stays 90.
				chart1.ChartAreas[0].AxisY.Maximum = mx * 10;
				Draw(d.Titles[0], freq, min, max);
			}
			catch (Exception ex) { MessageBox.Show(ex.Message); }
		}
		#endregion

		/// <summary>
		/// All four boxes are parsed even when the chosen distribution hides some of them. A hidden
		/// box keeps its last text, so if it doesn't parse, the FormatException reaches the catch
		/// in btnDraw_Click and is shown in a message box. Parameters passed as integers are cut
		/// toward zero by the cast, so 2.7 becomes 2.
		/// </summary>
		private Dist Generate(RandomNumber rnd, VectorDenseDouble vals)
		{
			Dist d = (Dist)cmbDist.SelectedItem;
			double t1 = double.Parse(this.t1.Text);
			double t2 = double.Parse(this.t2.Text);
			double t3 = double.Parse(this.t3.Text);
			double t4 = double.Parse(this.t4.Text);
			switch (d.Method)
			{
				case R_METHOD.Uniform:
					rnd.GenerateUniform(vals, t1, t2);
					break;
				case R_METHOD.Gaussian:
					rnd.GenerateGaussian(vals, t1, t2, RandomNumber.GAUSSIAN_METHOD.BOXMULLER);
					break;
				case R_METHOD.Exponential:
					rnd.GenerateExponential(vals, t1, t2);
					break;
				case R_METHOD.Laplace:
					rnd.GenerateLaplace(vals, t1, t2);
					break;
				case R_METHOD.Weibull:
					rnd.GenerateWeibull(vals, t1, t2, t3);
					break;
				case R_METHOD.Cauchy:
					rnd.GenerateCauchy(vals, t1, t2);
					break;
				case R_METHOD.Rayleigh:
					rnd.GenerateRayleigh(vals, t1, t2);
					break;
				case R_METHOD.Lognormal:
					rnd.GenerateLognormal(vals, t1, t2, t3, t4, RandomNumber.LOGNORMAL_METHOD.BOXMULLER);
					break;
				case R_METHOD.Gumbel:
					rnd.GenerateGumbel(vals, t1, t2);
					break;
				case R_METHOD.Gamma:
					rnd.GenerateGamma(vals, t1, t2, t3);
					break;
				case R_METHOD.Beta:
					rnd.GenerateBeta(vals, t1, t2, t3, t4);
					break;
				case R_METHOD.UniformI:
					// This is the same method name as the Uniform case, but the int casts make it
					// pick the integer overload.
					rnd.GenerateUniform(vals, (int)t1, (int)t2);
					break;
				case R_METHOD.UniformBits:
					rnd.GenerateUniformBits(vals);
					break;
				case R_METHOD.UniformBits32:
					rnd.GenerateUniformBits32(vals);
					break;
				case R_METHOD.UniformBits64:
					rnd.GenerateUniformBits64(vals);
					break;
				case R_METHOD.Bernoulli:
					rnd.GenerateBernoulli(vals, t1);
					break;
				case R_METHOD.Geometric:
					rnd.GenerateGeometric(vals, t1);
					break;
				case R_METHOD.Binomial:
					rnd.GenerateBinomial(vals, (int)t1, t2);
					break;
				case R_METHOD.Hypergeometric:
					rnd.GenerateHypergeometric(vals, (int)t1, (int)t2, (int)t3);
					break;
				case R_METHOD.Poisson:
					rnd.GeneratePoisson(vals, t1, RandomNumber.POISSON_METHOD.INVERSE);
					break;
				case R_METHOD.NegBinomial:
					rnd.GenerateNegbinomial(vals, t1, t2);
					break;
			}
			return d;
		}

		// 描画
		private void Draw(string title, int[] freq, double min, double max)
		{
			chart1.Series.Clear();
			System.Windows.Forms.DataVisualization.Charting.Series series = new System.Windows.Forms.DataVisualization.Charting.Series(title);

			int m = freq.Length;

			// This is the same bin width Freq uses. Each point sits at its bin's centre, so with
			// min 0, max 1 and 100 bins, bin 0 is plotted at 0.005 and bin 99 at 0.995.
			double binwidth = (max - min) / m;
			for (int i = 0; i < m; i++)
			{
				System.Windows.Forms.DataVisualization.Charting.DataPoint d = new System.Windows.Forms.DataVisualization.Charting.DataPoint(min + binwidth * i + binwidth / 2, freq[i]);
				d.MarkerStyle = System.Windows.Forms.DataVisualization.Charting.MarkerStyle.Circle;
				series.Points.Add(d);
			}
			series.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Line;
			// Fixing the X axis to the floored and ceilinged range keeps the first and last points
			// half a bin inside the edges.
			chart1.ChartAreas[0].AxisX.Minimum = min;
			chart1.ChartAreas[0].AxisX.Maximum = max;
			chart1.Series.Add(series);
			chart1.Update();
		}

		// Vectorから頻度分布に変換。
		// 　分布の最大値を返す
		private int Freq(int[] freq, double min, double max, VectorDenseDouble vals)
		{
			int n = vals.Count;
			// Values are spread over freq.Length equal bins, the same width Draw plots with. For
			// example, with min 0, max 1 and 100 slots, binwidth is 1/100; a value equal to max
			// goes to the last bin, 99.
			int m = freq.Length;

			double binwidth = (max - min) / m;
			int mx = 0;
			// The width is zero when the floored minimum equals the ceilinged maximum, which
			// happens when every value is the same whole number, such as all zeros. All bins are
			// then set to 1 and the bin count (100) is returned, so the Y axis tops out at 100.
			if (binwidth <= 0)
			{
				for (int i = 0; i < m; i++) freq[i] = 1;
				return freq.Length;
			}
			// The bins are cleared here so any earlier counts in the array don't carry over.
			for (int i = 0; i < m; i++) freq[i] = 0;
			// Sytator vectors are indexed from 1 here, so the loop runs from 1 to n inclusive.
			for (int i = 1; i <= n; i++)
			{
				// min is at or below every value and max is at or above every value, so bin always
				// falls between 0 and m - 1 once a value equal to max is kept in the last bin.
				int bin = Math.Min((int)((vals[i] - min) / binwidth), m - 1);
				freq[bin]++;
				// mx follows the tallest bin as it grows, so no second pass is needed.
				if (mx < freq[bin]) mx = freq[bin];
			}
			return mx;
		}

		/// <summary>
		/// Title i labels box i - 1. For example, Gaussian has three titles, so boxes 0 and 1 are
		/// shown and boxes 2 and 3 are hidden. UniformBits has only one title, so all four boxes
		/// are hidden.
		/// </summary>
		private void cmbDist_SelectedIndexChanged(object sender, EventArgs e)
		{
			Dist d = (Dist)cmbDist.SelectedItem;
			string[] names = d.Titles;
			for (int i = 1; i <= 4; i++)
			{
				if (i < names.Length)
				{
					m_Texts[i - 1].Visible = true;
					m_Texts[i - 1].Enabled = true;
					m_Labels[i - 1].Visible = true;
					m_Labels[i - 1].Text = names[i];
				}
				else
				{
					m_Texts[i - 1].Visible = false;
					m_Labels[i - 1].Visible = false;
				}
			}
		}
		#region 入力チェック
		/// <summary>
		/// Setting Cancel keeps focus in the seed box until its text parses as an unsigned 32-bit
		/// integer.
		/// </summary>
		private void txtSeed_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = txtSeed;
			uint test;
			if (!uint.TryParse(t.Text, out test))
			{
				e.Cancel = true;
			}
		}
		/// <summary>
		/// Each handler checks its own field instead of sender, so a handler only works for the box
		/// it was written for.
		/// </summary>
		private void t1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = t1;
			double test;
			if (!double.TryParse(t.Text, out test))
			{
				e.Cancel = true;
			}
		}
		private void t2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = t2;
			double test;
			if (!double.TryParse(t.Text, out test))
			{
				e.Cancel = true;
			}
		}
		private void t3_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = t3;
			double test;
			if (!double.TryParse(t.Text, out test))
			{
				e.Cancel = true;
			}
		}
		private void t4_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TextBox t = t4;
			double test;
			if (!double.TryParse(t.Text, out test))
			{
				e.Cancel = true;
			}
		}
		#endregion


		#region Windows フォーム デザイナで生成されたコード 

		// Form は、クラスの生成を一覧表示するために dispose をオーバーライドします。
		protected override void Dispose(bool disposing)
		{
			// The components container is disposed only on an explicit Dispose, not during
			// finalization.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds and places the controls and connects their events: Click on the draw button,
		/// Validating on the seed and parameter boxes, SelectedIndexChanged on the distribution
		/// list, and the form's Load. The chart area and series made here are replaced in
		/// FormRand_Load.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
			System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
			System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
			this.btnDraw = new System.Windows.Forms.Button();
			this.chart1 = new System.Windows.Forms.DataVisualization.Charting.Chart();
			this.cmbGen = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.txtSeed = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtResult = new System.Windows.Forms.TextBox();
			this.lblMethod = new System.Windows.Forms.Label();
			this.cmbDist = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.t1 = new System.Windows.Forms.TextBox();
			this.t2 = new System.Windows.Forms.TextBox();
			this.t3 = new System.Windows.Forms.TextBox();
			this.t4 = new System.Windows.Forms.TextBox();
			this.l1 = new System.Windows.Forms.Label();
			this.l2 = new System.Windows.Forms.Label();
			this.l3 = new System.Windows.Forms.Label();
			this.l4 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.chart1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnDraw
			// 
			this.btnDraw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDraw.Location = new System.Drawing.Point(541, 336);
			this.btnDraw.Name = "btnDraw";
			this.btnDraw.Size = new System.Drawing.Size(77, 31);
			this.btnDraw.TabIndex = 0;
			this.btnDraw.Text = "描画";
			this.btnDraw.UseVisualStyleBackColor = true;
			this.btnDraw.Click += new System.EventHandler(this.btnDraw_Click);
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
			this.chart1.Size = new System.Drawing.Size(460, 364);
			this.chart1.TabIndex = 1;
			this.chart1.Text = "chart1";
			// 
			// cmbGen
			// 
			this.cmbGen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			this.txtResult.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtResult.Location = new System.Drawing.Point(483, 197);
			this.txtResult.Multiline = true;
			this.txtResult.Name = "txtResult";
			this.txtResult.ReadOnly = true;
			this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtResult.Size = new System.Drawing.Size(207, 133);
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
			this.cmbDist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDist.FormattingEnabled = true;
			this.cmbDist.Location = new System.Drawing.Point(483, 77);
			this.cmbDist.Name = "cmbDist";
			this.cmbDist.Size = new System.Drawing.Size(184, 20);
			this.cmbDist.TabIndex = 8;
			this.cmbDist.SelectedIndexChanged += new System.EventHandler(this.cmbDist_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(483, 62);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(53, 12);
			this.label3.TabIndex = 9;
			this.label3.Text = "分布関数";
			// 
			// t1
			// 
			this.t1.Location = new System.Drawing.Point(485, 129);
			this.t1.Name = "t1";
			this.t1.Size = new System.Drawing.Size(87, 19);
			this.t1.TabIndex = 10;
			this.t1.Text = "0";
			this.t1.Validating += new System.ComponentModel.CancelEventHandler(this.t1_Validating);
			// 
			// t2
			// 
			this.t2.Location = new System.Drawing.Point(582, 130);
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
			this.l1.Location = new System.Drawing.Point(486, 116);
			this.l1.Name = "l1";
			this.l1.Size = new System.Drawing.Size(35, 12);
			this.l1.TabIndex = 14;
			this.l1.Text = "label4";
			// 
			// l2
			// 
			this.l2.AutoSize = true;
			this.l2.Location = new System.Drawing.Point(583, 117);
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
			// FormRand
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(700, 393);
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
			this.Name = "FormRand";
			this.Text = "Random Number";
			this.Load += new System.EventHandler(this.FormRand_Load);
			((System.ComponentModel.ISupportInitialize)(this.chart1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
