using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Solralix;
using SolralixSerializer;
using TextExchanger;

namespace SellaRex {
    /// <summary>
    /// The viewer SellaRexBox hides and drives: the variables list, the graph pages drawn by
    /// SolralixCanvas and the result table sampled while the processor runs (pages as OPEN_PAGE).
    /// </summary>
    class FormDlg : Form {
        /// <summary>
        /// The viewer last initialised; the canvas statics (ParentForm, dialogs) point at it too.
        /// </summary>
        internal static FormDlg gTopForm = null;
        /// <summary>
        /// Solralix's settings (Solralix.cnf, written beside Solralix.dll at its start-up).
        /// </summary>
        internal Cfg gCfg = new Cfg(true);
        internal int DevX = 0;
        internal int DevY = 0;

        Processor m_Processor;
        OPEN_PAGE m_FirstPage = OPEN_PAGE.PAGE_LIST;
        SolralixCanvas m_Canvas = new SolralixCanvas();
        GridViewHandler m_VariableGridHandler = new GridViewHandler();
        bool m_fClearSamplingData = true;
        bool m_fFitted = false;

        System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabPages;
        private System.Windows.Forms.TabPage tabList;
        private System.Windows.Forms.TabPage tabGraph;
        private System.Windows.Forms.TabPage tabResult;
        private System.Windows.Forms.DataGridView gridVariables;
        private System.Windows.Forms.DataGridView gridResult;
        private System.Windows.Forms.FlowLayoutPanel toolGraph;
        private CanvasPanel pnlCanvas;
        private System.Windows.Forms.Panel pnlPreviewWindow;
        private System.Windows.Forms.Panel pnlPreviewPage;
        private System.Windows.Forms.Label lblPage;
        private System.Windows.Forms.NumericUpDown numGraphsX;
        private System.Windows.Forms.NumericUpDown numGraphsY;
        private System.Windows.Forms.NumericUpDown numAxisX;
        private System.Windows.Forms.NumericUpDown numAxisY;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.ColorDialog colorDialog;
        private System.Windows.Forms.FontDialog fontDialog;

        public FormDlg() {
            InitializeComponent();
            gCfg.Path = typeof(Processor).Assembly.Location;
            m_VariableGridHandler.Initialize(gridVariables);
            Claim();
            // The canvas takes its window's first size as the reference for the overview: it is
            // docked (sized by the tab page) only after that, and the overview is a sixth of it.
            pnlPreviewWindow.Width = pnlCanvas.Width / 6;
            m_Canvas.Initialize(this, pnlCanvas, pnlPreviewWindow, pnlPreviewPage);
            pnlCanvas.Dock = DockStyle.Fill;
            KeepPreviewRight();
            pnlCanvas.SizeChanged += (s, e) => KeepPreviewRight();
            // The canvas draws in millimetres, and libgdiplus then misplaces a partial clip (a
            // region a closed dialog uncovers stays blank): such a paint is redone whole.
            pnlCanvas.Paint += (s, e) => { if (e.ClipRectangle != pnlCanvas.ClientRectangle) pnlCanvas.Invalidate(); };
        }

        #region SellaRexBox と SolralixCanvas から使うメンバ

        // the licence set in this process (_Solralix.SetLicense), not what a settings file says
        internal bool Licensed {
            get { return _Solralix.Serial != ""; }
        }
        internal OPEN_PAGE FirstPage {
            get { return m_FirstPage; }
            set { m_FirstPage = value; }
        }
        internal SolralixCanvas FormCanvas {
            get { return m_Canvas; }
        }
        internal GridViewHandler VariableGridHandler {
            get { return m_VariableGridHandler; }
        }
        internal Processor Processor {
            get { return m_Processor; }
            set { m_Processor = value; }
        }
        /// <summary>
        /// When true (set by Initialize) the next computation starts a new result table; when
        /// false its rows are added to the present ones.
        /// </summary>
        internal bool ClearSamplingData {
            get { return m_fClearSamplingData; }
            set { m_fClearSamplingData = value; }
        }
        internal DataGridView GetResultGrid() {
            return gridResult;
        }

        /// <summary>
        /// Places a style dialog over the top left of the viewer, or centres it on the screen when
        /// no viewer is shown.
        /// </summary>
        internal static void LocateChild(Form child) {
            if (gTopForm == null || !gTopForm.Visible) {
                child.StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            child.StartPosition = FormStartPosition.Manual;
            child.Location = new Point(gTopForm.Left + 40, gTopForm.Top + 60);
        }

        /// <summary>
        /// Reloads Solralix's settings, makes this viewer the one the canvas statics use, and lists
        /// the processor's variables.
        /// </summary>
        internal void Initialize() {
            Claim();
            gCfg.Load();
            m_fClearSamplingData = true;
            this.Text = "SellaRex - " + m_Processor.Name;
            // The row filter receives the grid's Tag as its processor.
            gridVariables.Tag = m_Processor;
            List<TextValueExchanger> cols = new List<TextValueExchanger>();
            cols.Add(Column("変数", GetName, 100));
            cols.Add(Column("フラグ", GetFlags, 240));
            cols.Add(Column("値", GetValue, 140));
            cols.Add(Column("備考", GetNote, 140));
            m_VariableGridHandler.Populate(m_Processor.Variables, cols);
        }

        internal bool BeforeComputation(Processor pr, double time, double step) {
            // Columns: time, then each printed variable (not PRINT_NOT_OUTPUT, not a "#T" copy
            // made for a loop); they are rebuilt only when that list changes, so the layout of the
            // graphs survives a new run of the same model.
            List<Variable> vs = pr.Variables.FindAll(v => v.IsFlagged(FLAG.REQUIRED)
                && !v.IsFlagged(FLAG.PRINT_NOT_OUTPUT) && !v.Is(FLAG.DIVIDED_T));
            bool same = gridResult.Columns.Count == vs.Count + 1;
            for (int i = 0; same && i < vs.Count; i++) {
                same = ((DataColumn)gridResult.Columns[i + 1].Tag).Variable == vs[i];
            }
            if (!same) {
                gridResult.Rows.Clear();
                gridResult.Columns.Clear();
                gridResult.Columns.Add("Time", "時間");
                foreach (Variable v in vs) {
                    DataGridViewColumn c = new DataGridViewTextBoxColumn();
                    c.Name = v.Name;
                    c.HeaderText = v.Name;
                    c.Tag = new DataColumn(v);
                    gridResult.Columns.Add(c);
                }
                // Rows stay in time order: the graphs take the first and last rows as the range.
                foreach (DataGridViewColumn c in gridResult.Columns) {
                    c.SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            } else if (m_fClearSamplingData) {
                gridResult.Rows.Clear();
            }
            foreach (DataGridViewColumn c in gridResult.Columns) {
                if (c.Tag is DataColumn) ((DataColumn)c.Tag).Modified = true;
            }
            return true;
        }

        /// <summary>
        /// Adds one row per computed time step: the time and the printed values, as text (the
        /// graphs parse the cells back).
        /// </summary>
        internal void Sampler(Processor pr, double time, double step, FLAG f) {
            object[] cells = new object[gridResult.Columns.Count];
            cells[0] = time.ToString();
            for (int i = 1; i < cells.Length; i++) {
                cells[i] = ((DataColumn)gridResult.Columns[i].Tag).Variable.Value.ToString();
            }
            gridResult.Rows.Add(cells);
        }

        internal void AfterComputation(Processor pr, double time, double step) {
            // The graphs read the first row, so an empty table builds no pages.
            if (gridResult.Rows.Count > 0) {
                m_Canvas.SetupResultData();
            }
            m_VariableGridHandler.Populate();
            ShowPageInfo();
            m_Canvas.Repaint();
            ShowStatusInfo(pr.Name + ": " + gridResult.Rows.Count + " 件 (t = " + time + ")");
        }

        internal void ShowStatusInfo(string s) {
            lblStatus.Text = (s == null) ? "" : s;
        }

        /// <summary>
        /// Shows the canvas's default axis lengths (mm), unless one of the fields is being edited.
        /// </summary>
        internal void SetAxesLength(int x, int y) {
            if (numAxisX.Focused || numAxisY.Focused) return;
            numAxisX.Value = Math.Max(numAxisX.Minimum, Math.Min(numAxisX.Maximum, x));
            numAxisY.Value = Math.Max(numAxisY.Minimum, Math.Min(numAxisY.Maximum, y));
        }

        /// <summary>
        /// The default printer's page, or null when there is no usable printer (the canvas then
        /// takes its own sheet).
        /// </summary>
        internal PageSettings GetPageSettings() {
            PrinterSettings ps = new PrinterSettings();
            return ps.IsValid ? ps.DefaultPageSettings : null;
        }

        /// <summary>
        /// Saves the canvas layout through DIO.
        /// </summary>
        internal void SaveLayout(string path) {
            using (StreamWriter sw = new StreamWriter(path)) {
                DIO.Serialize("Canvas", sw, m_Canvas, null);
            }
        }

        /// <summary>
        /// Reads a layout saved by SaveLayout into this viewer's canvas (DIO.Deserialize would make
        /// a new canvas, without the result table and the panels of this window).
        /// </summary>
        internal void LoadLayout(string path) {
            using (StreamReader sr = new StreamReader(path)) {
                string st = DIO.ReadLine(sr);
                if (!st.StartsWith("Begin: Serialize(Canvas)") || DIO.ReadLine(sr) != "ISolralixSerializable:"
                    || DIO.ParseType(DIO.ReadLine(sr).Substring(7)) != typeof(SolralixCanvas)) {
                    SellaRexException.Throw("レイアウトのファイルではありません: " + path);
                }
                m_Canvas.Restore(m_Canvas, sr);
                m_Canvas.RestoreContents(m_Canvas, sr);
                DIO.ReadLine(sr);
            }
            m_Canvas.CurrentPage = m_Canvas.GetPage(0);
            m_Canvas.ScalePreviewPage();
            m_Canvas.LocatePreview();
            ShowPageInfo();
            m_Canvas.Repaint();
        }

        #endregion

        /// <summary>
        /// Points the canvas statics at this viewer: only one viewer works at a time.
        /// </summary>
        private void Claim() {
            gTopForm = this;
            SolralixCanvas.ParentForm = this;
            SolralixCanvas.ColorDialog = colorDialog;
            SolralixCanvas.FontDialog = fontDialog;
        }

        private void KeepPreviewRight() {
            int dx = pnlCanvas.ClientSize.Width - pnlPreviewWindow.Width - 8 - pnlPreviewWindow.Left;
            pnlPreviewWindow.Left += dx;
            pnlPreviewPage.Left += dx;
        }

        private void ShowPageInfo() {
            SolralixPage p = m_Canvas.CurrentPage;
            lblPage.Text = (p == null) ? "0/0" : (p.Index + 1) + "/" + m_Canvas.Pages.Count;
            numGraphsX.Value = Math.Min(numGraphsX.Maximum, m_Canvas.GraphsX);
            numGraphsY.Value = Math.Min(numGraphsY.Maximum, m_Canvas.GraphsY);
        }

        /// <summary>
        /// Scales the canvas so the whole sheet fits the window.
        /// </summary>
        private void FitPage() {
            if (m_Canvas.PaperWidth <= 0 || m_Canvas.PaperHeight <= 0) return;
            float sx = pnlCanvas.ClientSize.Width / SolralixCanvas.MmToPixelX(m_Canvas.PaperWidth);
            float sy = pnlCanvas.ClientSize.Height / SolralixCanvas.MmToPixelY(m_Canvas.PaperHeight);
            m_Canvas.Scale = Math.Min(sx, sy);
            m_Canvas.ScalePreviewPage();
            m_Canvas.ResetPosition();
        }

        private void Zoom(float f) {
            m_Canvas.Scale = m_Canvas.Scale * f;
            m_Canvas.ScalePreviewPage();
            m_Canvas.Repaint();
        }

        private void ShowPage(SolralixPage p) {
            if (p == null) return;
            m_Canvas.CurrentPage = p;
            m_Canvas.ScalePreviewPage();
            ShowPageInfo();
        }

        private void FormDlg_Shown(object sender, EventArgs e) {
            Claim();
            tabPages.SelectedIndex = (int)m_FirstPage - 1;
            if (!m_fFitted && m_Canvas.CurrentPage != null) {
                m_fFitted = true;
                FitPage();
            }
            ShowPageInfo();
            if (tabPages.SelectedTab == tabGraph) pnlCanvas.Focus();
        }

        private void tabPages_SelectedIndexChanged(object sender, EventArgs e) {
            if (tabPages.SelectedTab == tabGraph) {
                pnlCanvas.Focus();
                m_Canvas.Repaint();
            }
        }

        private void btnLayout_Click(object sender, EventArgs e) {
            m_Canvas.GraphsX = (int)numGraphsX.Value;
            m_Canvas.GraphsY = (int)numGraphsY.Value;
            ShowPageInfo();
        }

        private void btnAxes_Click(object sender, EventArgs e) {
            SolralixCanvas.DefaultLengthAxisX = (int)numAxisX.Value;
            SolralixCanvas.DefaultLengthAxisY = (int)numAxisY.Value;
            m_Canvas.ResetAxesX();
            m_Canvas.ResetAxesY();
        }

        private void btnSave_Click(object sender, EventArgs e) {
            using (SaveFileDialog dlg = new SaveFileDialog()) {
                dlg.Filter = "レイアウト (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try {
                    SaveLayout(dlg.FileName);
                    ShowStatusInfo("保存しました: " + dlg.FileName);
                } catch (Exception x) {
                    MessageBox.Show(x.Message, "SellaRex メッセージ");
                }
            }
        }

        private void btnLoad_Click(object sender, EventArgs e) {
            using (OpenFileDialog dlg = new OpenFileDialog()) {
                dlg.Filter = "レイアウト (*.txt)|*.txt|すべてのファイル (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try {
                    LoadLayout(dlg.FileName);
                } catch (Exception x) {
                    MessageBox.Show(x.Message, "SellaRex メッセージ");
                }
            }
        }

        #region 変数一覧の列

        private static TextValueExchanger Column(string title, ExchangeValue exchange, int width) {
            TextValueExchanger t = new TextValueExchanger();
            t.Title = title;
            t.Hint = "";
            t.Exchange = exchange;
            // Populate sizes the columns from their contents, which a hidden grid may measure as
            // nothing: the minimum width keeps them readable.
            DataGridViewColumn c = new DataGridViewTextBoxColumn();
            c.MinimumWidth = width;
            t.Initializer = c;
            return t;
        }
        private static bool GetName(TextValueExchanger t) {
            t.Value = ((Variable)t.Object).Name;
            t.Status = TEXT_EXCHANGE_STATUS.READ_ONLY;
            return true;
        }
        /// <summary>
        /// The flag letters of Variable.ToString, after its 20-character name and the colon.
        /// </summary>
        private static bool GetFlags(TextValueExchanger t) {
            t.Value = t.Object.ToString().Substring(21);
            t.Status = TEXT_EXCHANGE_STATUS.READ_ONLY;
            return true;
        }
        private static bool GetValue(TextValueExchanger t) {
            t.Value = ((Variable)t.Object).Value.ToString();
            t.Status = TEXT_EXCHANGE_STATUS.READ_ONLY;
            return true;
        }
        /// <summary>
        /// Keeps the text the row filter wrote into this last column.
        /// </summary>
        private static bool GetNote(TextValueExchanger t) {
            t.Value = ((DataGridViewCell)t.Viewer).Value as string;
            t.Status = TEXT_EXCHANGE_STATUS.READ_ONLY;
            return true;
        }

        #endregion

        /// <summary>
        /// The canvas window: a panel that takes the focus, so the canvas gets its keys (arrows,
        /// Ctrl+Z, Ctrl+C).
        /// </summary>
        class CanvasPanel : Panel {
            public CanvasPanel() {
                SetStyle(ControlStyles.Selectable | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
                TabStop = true;
            }
        }

        // Clean Up any Resources being used.
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private Button ToolButton(string text, EventHandler click) {
            Button b = new Button();
            b.AutoSize = true;
            b.Text = text;
            b.Click += click;
            toolGraph.Controls.Add(b);
            return b;
        }
        private NumericUpDown ToolNumber(string label, int min, int max, int value) {
            Label l = new Label();
            l.AutoSize = true;
            l.Text = label;
            l.Margin = new Padding(6, 8, 0, 0);
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min;
            n.Maximum = max;
            n.Value = value;
            n.Width = 50;
            toolGraph.Controls.Add(l);
            toolGraph.Controls.Add(n);
            return n;
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.tabPages = new System.Windows.Forms.TabControl();
            this.tabList = new System.Windows.Forms.TabPage();
            this.tabGraph = new System.Windows.Forms.TabPage();
            this.tabResult = new System.Windows.Forms.TabPage();
            this.gridVariables = new System.Windows.Forms.DataGridView();
            this.gridResult = new System.Windows.Forms.DataGridView();
            this.toolGraph = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlCanvas = new CanvasPanel();
            this.pnlPreviewWindow = new System.Windows.Forms.Panel();
            this.pnlPreviewPage = new System.Windows.Forms.Panel();
            this.lblPage = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.tabPages.SuspendLayout();
            this.tabList.SuspendLayout();
            this.tabGraph.SuspendLayout();
            this.tabResult.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridVariables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).BeginInit();
            this.pnlCanvas.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridVariables
            // 
            this.gridVariables.AllowUserToAddRows = false;
            this.gridVariables.AllowUserToDeleteRows = false;
            this.gridVariables.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridVariables.Name = "gridVariables";
            this.gridVariables.TabIndex = 0;
            // 
            // gridResult
            // 
            this.gridResult.AllowUserToAddRows = false;
            this.gridResult.AllowUserToDeleteRows = false;
            this.gridResult.ReadOnly = true;
            this.gridResult.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            this.gridResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridResult.Name = "gridResult";
            this.gridResult.TabIndex = 0;
            // 
            // toolGraph
            // 
            this.toolGraph.AutoSize = true;
            this.toolGraph.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolGraph.Name = "toolGraph";
            ToolButton("前頁", (s, e) => ShowPage(m_Canvas.GetPrevPage()));
            this.lblPage.AutoSize = true;
            this.lblPage.Margin = new System.Windows.Forms.Padding(3, 8, 3, 0);
            this.lblPage.Text = "0/0";
            this.toolGraph.Controls.Add(this.lblPage);
            ToolButton("次頁", (s, e) => ShowPage(m_Canvas.GetNextPage()));
            this.numGraphsX = ToolNumber("横", 1, 10, 1);
            this.numGraphsY = ToolNumber("縦", 1, 10, 1);
            ToolButton("配置", new EventHandler(this.btnLayout_Click));
            ToolButton("拡大", (s, e) => Zoom(1.25f));
            ToolButton("縮小", (s, e) => Zoom(0.8f));
            ToolButton("全体", (s, e) => FitPage());
            this.numAxisX = ToolNumber("X軸長", -1, 2000, -1);
            this.numAxisY = ToolNumber("Y軸長", -1, 2000, -1);
            ToolButton("軸長", new EventHandler(this.btnAxes_Click));
            ToolButton("コピー", (s, e) => m_Canvas.DrawOnBitmapAndCopyToClipboard());
            ToolButton("EMFコピー", (s, e) => m_Canvas.DrawOnMetafileAndCopyToClipboard());
            ToolButton("保存", new EventHandler(this.btnSave_Click));
            ToolButton("読込", new EventHandler(this.btnLoad_Click));
            // 
            // pnlPreviewPage, pnlPreviewWindow: the overview, placed by the canvas over its window
            // 
            this.pnlPreviewPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPreviewPage.Name = "pnlPreviewPage";
            this.pnlPreviewPage.Cursor = System.Windows.Forms.Cursors.SizeAll;
            this.pnlPreviewWindow.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPreviewWindow.Location = new System.Drawing.Point(8, 8);
            this.pnlPreviewWindow.Name = "pnlPreviewWindow";
            // 
            // pnlCanvas
            // 
            this.pnlCanvas.BackColor = System.Drawing.Color.White;
            this.pnlCanvas.Controls.Add(this.pnlPreviewPage);
            this.pnlCanvas.Controls.Add(this.pnlPreviewWindow);
            this.pnlCanvas.Name = "pnlCanvas";
            this.pnlCanvas.Size = new System.Drawing.Size(960, 560);
            // 
            // tabList
            // 
            this.tabList.Controls.Add(this.gridVariables);
            this.tabList.Name = "tabList";
            this.tabList.Text = "変数一覧";
            // 
            // tabGraph
            // 
            this.tabGraph.Controls.Add(this.pnlCanvas);
            this.tabGraph.Controls.Add(this.toolGraph);
            this.tabGraph.Name = "tabGraph";
            this.tabGraph.Text = "グラフ";
            // 
            // tabResult
            // 
            this.tabResult.Controls.Add(this.gridResult);
            this.tabResult.Name = "tabResult";
            this.tabResult.Text = "計算結果";
            // 
            // tabPages
            // 
            this.tabPages.Controls.Add(this.tabList);
            this.tabPages.Controls.Add(this.tabGraph);
            this.tabPages.Controls.Add(this.tabResult);
            this.tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPages.Name = "tabPages";
            this.tabPages.SelectedIndexChanged += new System.EventHandler(this.tabPages_SelectedIndexChanged);
            // 
            // statusStrip
            // 
            this.statusStrip.AutoSize = false;
            this.statusStrip.Items.Add(this.lblStatus);
            this.statusStrip.Name = "statusStrip";
            // 
            // fontDialog
            // 
            this.fontDialog.ShowColor = true;
            // 
            // FormDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.tabPages);
            this.Controls.Add(this.statusStrip);
            this.Name = "FormDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SellaRex";
            this.Shown += new System.EventHandler(this.FormDlg_Shown);
            this.tabPages.ResumeLayout(false);
            this.tabList.ResumeLayout(false);
            this.tabGraph.ResumeLayout(false);
            this.tabGraph.PerformLayout();
            this.tabResult.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridVariables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridResult)).EndInit();
            this.pnlCanvas.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
