/*
 * Builds paged line charts from a DataGridView of results. SolralixData groups grid columns into
 * graphs by the first line of their header text, with column 0 as time, and hands out pens, marks,
 * value ranges and point arrays. Graphs read that data from their page, and the page reads it from
 * its canvas. A page lays its graphs out on a GraphsX by GraphsY grid, and each graph sizes its
 * axes and draws its lines in axis coordinates. Persistence runs in two passes: Save/Restore write
 * counts and rebuild the object tree, then SaveContents/RestoreContents fill it in the same order,
 * so Restore must run first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Microsoft.Win32;
using Solralix;
using SolralixSerializer;
namespace SellaRex
{
    /// <summary>
    /// Holds the grouping of result-grid columns into graph ids, plus one pen and one plot symbol
    /// per line position. Those two lists are shared by every graph, so line i of any graph draws
    /// with m_Pens[i] and m_Marks[i].
    /// </summary>
    public class SolralixData : ISolralixSerializable
    {
        /// <summary>
        /// Holds the column at index 0, captured by Reset; GetTimeRange and GetData with an empty
        /// id read from it, so Reset must have run before them.
        /// </summary>
        private DataGridViewColumn TimeColumn;
        /// <summary>
        /// One buffer reused by every GetData call: the time call fills X and each later line call
        /// fills Y of the same array, so every caller gets this same instance back.
        /// </summary>
        private System.Drawing.PointF[] m_Points;
        /// <summary>
        /// Largest column count of any graph, which is also how many pens and marks Reset creates.
        /// </summary>
        private int m_MaxLines;
        internal SolralixPage Parent;
        /// <summary>
        /// Source of all values; cells are cast to string and parsed with double.Parse, so each
        /// value cell must hold a numeric string.
        /// </summary>
        internal DataGridView ResultGrid;
        /// <summary>
        /// Maps a graph id (first header line) to its columns in grid order.
        /// </summary>
        private Dictionary<string, System.Collections.Generic.List<DataGridViewColumn>> m_Graphs = new Dictionary<string, System.Collections.Generic.List<DataGridViewColumn>>();

        private List<SolralixPen> m_Pens = new List<SolralixPen>();
        private List<SolralixPlotSymbol> m_Marks = new List<SolralixPlotSymbol>();
        public SolralixData()
        {
        }
        #region ISolralixSerializable メンバ

        /// <summary>
        /// Structure pass: writes the two counts, then each pen's and each mark's own record;
        /// Restore reads them back in exactly this order.
        /// </summary>
        public virtual void Save(object parent, System.IO.TextWriter tw)
        {
            DIO.WriteArrayRecord<int>(tw, "Pens&Marks"
                , new int[] {m_Pens.Count, m_Marks.Count}, null);
            foreach(SolralixPen pen in m_Pens) {
                pen.Save(parent, tw);
            }
            foreach(SolralixPlotSymbol mark in m_Marks) {
                mark.Save(parent, tw);
            }
        }

        /// <summary>
        /// Contents pass: writes pens then marks in the same order with no count, so
        /// RestoreContents relies on the lists that Restore rebuilt.
        /// </summary>
        public virtual void SaveContents(object parent, System.IO.TextWriter tw)
        {
            foreach(SolralixPen pen in m_Pens) {
                pen.SaveContents(parent, tw);
            }
            foreach(SolralixPlotSymbol mark in m_Marks) {
                mark.SaveContents(parent, tw);
            }
            
        }

        public virtual void Restore(object parent, System.IO.TextReader tr)
        {
            // data[0] is the pen count and data[1] the mark count, as Save wrote them.
            int[] data = DIO.ReadVectorRecord<int>(tr, "Pens&Marks"
                , null, DIO.ParseInt);
            
            // Only the pen and mark lists are replaced here; m_Graphs and m_MaxLines keep their
            // current values.
            m_Pens.Clear();
            m_Marks.Clear();
            for(int i = 0; i < data[0]; i++) {
                SolralixPen pen = new SolralixPen();
                pen.Restore(parent, tr);
                m_Pens.Add(pen);
            }
            for(int i = 0; i < data[1]; i++) {
                SolralixPlotSymbol mark = new SolralixPlotSymbol();
                mark.Restore(parent, tr);
                m_Marks.Add(mark);
            }
        }

        /// <summary>
        /// Must follow Restore, which sized the lists; each element reads its own contents in list
        /// order.
        /// </summary>
        public virtual void RestoreContents(object parent, System.IO.TextReader tr)
        {
            for (int i = 0; i < m_Pens.Count; i++) {
                m_Pens[i].RestoreContents(parent, tr);
            }
            for (int i = 0; i < m_Marks.Count; i++) {
                m_Marks[i].RestoreContents(parent, tr);
            }
        }

        #endregion

        public int Records {
            get {
                return ResultGrid.Rows.Count;
            }
        }
        public int TotalLines {
            get {
                return m_MaxLines;
            }
        }
        /// <summary>
        /// Throws KeyNotFoundException for an id that Reset did not produce, and each column's Tag
        /// must be a SellaRex.DataColumn or the cast throws.
        /// </summary>
        public List<Solralix.Variable> GetVariables(string id)
        {
            List<Solralix.Variable> vs = new List<Solralix.Variable>();
            List<DataGridViewColumn> cs = m_Graphs[id];
        
            foreach(DataGridViewColumn c in cs) {
                vs.Add( ((SellaRex.DataColumn)c.Tag).Variable);
            }
            return vs;
        }
        /// <summary>
        /// The id is ignored: pens are indexed by line position only and are shared by all graphs;
        /// GetMark works the same way.
        /// </summary>
        public SolralixPen GetPen(string id, int i)
        {
            return m_Pens[i];
        }
        public SolralixPlotSymbol GetMark(string id, int i)
        {
            return m_Marks[i];
        }
        public string[] IDs {
            get {
                return m_Graphs.Keys.ToArray();
            }
        }
        /// <summary>
        /// Rebuilds the column grouping from the grid and reports whether it changed. Pens and
        /// marks are recreated with default styles only on a change, so user styles survive a Reset
        /// when the columns are the same. Example: headers "Time", "A\nx", "A\ny" and "B\nz" give A
        /// -&gt; [col1, col2] and B -&gt; [col3], so max_n is 2, giving two pens and two marks.
        /// </summary>
        public bool Reset()
        {
            bool changed = false;
            List<DataGridViewColumn> cs = null, cx = null;
            Dictionary<string, System.Collections.Generic.List<DataGridViewColumn>> _graphs = new Dictionary<string, System.Collections.Generic.List<DataGridViewColumn>>();
            string k;

            foreach(DataGridViewColumn c in ResultGrid.Columns) {
                // Column 0 is always treated as time, whatever its header says; a different column
                // object in that slot counts as a change.
                if (c.Index == 0) {
                    if (TimeColumn != c) changed = true;
                    TimeColumn = c;
                    continue;
                }
                // The graph id is the header text up to the first newline, and a header with no
                // newline is its own id.
                k = c.HeaderText.Split('\n')[0];
                if (m_Graphs.TryGetValue(k, out cx)) {
                    // New or moved columns set the flag here; removed columns are caught after the
                    // loop by comparing group sizes.
                    if (!cx.Contains(c)) changed = true;
                }
                else {
                    changed = true;
                }
                if (_graphs.TryGetValue(k, out cs)) {
                    cs.Add(c);
                }
                else {
                    cs = new List<DataGridViewColumn>();
                    cs.Add(c);
                    _graphs.Add(k, cs);
                }
            }
            // An id that is missing from the new map, meaning its whole group vanished, also
            // counts as a change here.
            foreach(string key in m_Graphs.Keys) {
                if (!_graphs.TryGetValue(key, out cs) || cs.Count != m_Graphs[key].Count) changed = true;
            }
            if (changed) {
                m_Graphs = _graphs;
                // The point buffer is sized to the current row count; GetData sizes it again if
                // the row count changes later.
                m_Points = new PointF[Records];
                m_Pens.Clear();
                m_Marks.Clear();
                
                // Example: groups of 3, 1 and 2 columns give max_n 3, so three pens and three
                // marks serve all the groups.
                int max_n = 0;
                foreach(string id in m_Graphs.Keys) {
                    if (max_n < m_Graphs[id].Count) max_n = m_Graphs[id].Count;
                }
                m_MaxLines = max_n;
                for(int i = 0; i < max_n; i++) {
                    SolralixPen pen = new SolralixPen();
                    SolralixPlotSymbol mark = new SolralixPlotSymbol();
                    m_Pens.Add(pen);
                    m_Marks.Add(mark);
                }

                ResetLines();
            }
            return changed;
        }

        internal void ResetLines()
        {
            int dash = 0, mrk = 0;
            for(int i = 0; i < m_MaxLines; i++) {
                SolralixPen pen = GetPen("", i);
                SolralixPlotSymbol mark = GetMark("", i);
                pen.Pen.DashStyle = (DashStyle)(dash++);
                pen.Pen.Color = Color.Black;
                pen.Pen.Width = 0.1F;
                if (dash > 4) dash = 0;
                mark.Mark = (SOLRALIX_PLOT_SYMBOL)(mrk++);
                mark.Size = 2.0F;
                mark.Span = 10;
                mark.Visible = true;
                mark.Pen = null;
                mark.Brush.Enabled = false;
                mark.Brush.Brush = null;
                if (mrk >= 9) mrk = 0;
            }
            return;
        }
        /// <summary>
        /// Recomputes Min and Max only for columns whose DataColumn is flagged Modified, then
        /// clears the flag; other columns keep their cached range. The first loop seeds both values
        /// from row 0, and the second widens them over rows 1 onward. Example: values 3, -1, 7 give
        /// Min -1 and Max 7. At least one row is needed, because row 0 is read for every modified
        /// column.
        /// </summary>
        public void ScanData()
        {
            SellaRex.DataColumn vx;
            int ix;
            foreach(DataGridViewColumn c in ResultGrid.Columns) {
                vx = c.Tag as SellaRex.DataColumn;
                if (vx == null) {
                    continue;
                }
                ix = c.Index;
                if (vx.Modified) {
                    // double.Parse uses the current culture's number format.
                    vx.Max = double.Parse((string)ResultGrid.Rows[0].Cells[ix].Value);
                    vx.Min = vx.Max;
                }
            }
            foreach(DataGridViewColumn c in ResultGrid.Columns) {
                SellaRex.DataColumn col = c.Tag as SellaRex.DataColumn;
                if (col == null || !col.Modified) {
                    continue;
                }
                ix = c.Index;
                for(int i = 1; i < ResultGrid.Rows.Count; i++) {
                    DataGridViewRow r = ResultGrid.Rows[i];
                    double v = double.Parse((string)r.Cells[ix].Value);
                    if (col.Max < v) col.Max = v;
                    if (col.Min > v) col.Min = v;
                }
                col.Modified = false;
            }
            return;
        }
        /// <summary>
        /// Returns the first and last rows' time values without scanning; with rows in ascending
        /// time, these are the ends of the range.
        /// </summary>
        public void GetTimeRange(out double minTime, out double maxTime)
        {

            int last = ResultGrid.Rows.Count;
            minTime = double.Parse((string)ResultGrid.Rows[0].Cells[TimeColumn.Index].Value);
            maxTime = double.Parse((string)ResultGrid.Rows[last - 1].Cells[TimeColumn.Index].Value);
        }
        /// <summary>
        /// Takes the union of one graph's cached per-column ranges, as ScanData left them. Example:
        /// columns with [0, 5] and [-2, 3] give Min -2 and Max 5.
        /// </summary>
        public void GetMinMax(string id, out double Min, out double Max)
        {
            List<DataGridViewColumn> cs = m_Graphs[id];
            Min = ((SellaRex.DataColumn)cs[0].Tag).Min;
            Max = ((SellaRex.DataColumn)cs[0].Tag).Max;
            for(int i = 1; i < cs.Count; i++) {
                double v = ((SellaRex.DataColumn)cs[i].Tag).Min;
                if (Min > v) Min = v;
                v = ((SellaRex.DataColumn)cs[i].Tag).Max;
                if (Max < v) Max = v;
            }
        }
        /// <summary>
        /// Returns the cached range of the single line i within the graph.
        /// </summary>
        public void GetMinMax(string id, int i,  out double Min, out double Max)
        {
            List<DataGridViewColumn> cs = m_Graphs[id];
            DataColumn dc = (DataColumn)cs[i].Tag;
            Min = dc.Min;
            Max = dc.Max;
        }
        public int Lines(string id)
        {
            return m_Graphs[id].Count;
        }
        /// <summary>
        /// Fills the shared buffer. A null or empty id writes time values into X and ignores ix;
        /// any other id writes line ix's values into Y. The coordinate not written is left
        /// unchanged, which is why Graph.Draw makes the time call first and then one call per line.
        /// </summary>
        public PointF[] GetData(string id, int ix)
        {
            // Reallocating zeroes both coordinates, so any X values filled before a row-count
            // change are lost.
            if (m_Points == null || m_Points.Length != ResultGrid.Rows.Count) {
                m_Points = new PointF[ResultGrid.Rows.Count];
            }
            if (id == null || id == "") {
                ix = TimeColumn.Index;
                for(int i = 0; i < ResultGrid.Rows.Count; i++) {
                    double v = double.Parse((string)ResultGrid.Rows[i].Cells[ix].Value);
                    m_Points[i].X = (float)v;
                }
            }
            else {
                // From here ix means a grid column index instead of a line position within the
                // group.
                ix = m_Graphs[id][ix].Index;
                for(int i = 0; i < ResultGrid.Rows.Count; i++) {
                    double v = double.Parse((string)ResultGrid.Rows[i].Cells[ix].Value);
                    m_Points[i].Y = (float)v;
                }
            }
            return m_Points;
        }
}
    /// <summary>
    /// A box drawn behind the lines with a gray outline of width 0.1; the graph's LocatePlotArea
    /// sets its position and size.
    /// </summary>
    public class SolralixPlotArea : SolralixBox
    {
        public SolralixPlotArea()
        {
            ObjectID = SOLRALIX_OBJECT.PLOTAREA;
            Pen.Pen = new Pen(Color.Gray, 0.1F);
        }
        public SolralixPlotArea(Solralix2D parent) : base(parent)
        {
            ObjectID = SOLRALIX_OBJECT.PLOTAREA;
            Pen.Pen = new Pen(Color.Gray, 0.1F);
        }
    #region ISolralixSerializable メンバ

        /// <summary>
        /// Adds no fields of its own, so all four serialization passes are the base box's.
        /// </summary>
        public override void Save(object parent, System.IO.TextWriter tw)
        {
            base.Save(parent, tw);
        }

        public override void SaveContents(object parent, System.IO.TextWriter tw)
        {
            base.SaveContents(parent, tw);
        }

        public override void Restore(object parent, System.IO.TextReader tr)
        {
            base.Restore(parent, tr);
        }

        public override void RestoreContents(object parent, System.IO.TextReader tr)
        {
            base.RestoreContents(parent, tr);
        }
        #endregion

        /// <summary>
        /// Moves both axes by the offset from the area's current corner to (left, top), clamped so
        /// that neither axis leaves the parent graph's bounds; the area itself is not moved here.
        /// Example: graph.Left 10, AxisX.Left 15 and a requested mL of -8 give 15 - 8 = 7, which is
        /// below 10, so mL becomes 10 - 15 = -5.
        /// </summary>
        public void MoveArea(float left, float top)
        {
            // Parent must be a SolralixGraph or the cast throws.
            SolralixGraph graph = (SellaRex.SolralixGraph)Parent;
            float mL = left - this.Left;
            float mT = top - this.Top;
            float l = graph.AxisX.Left;

            // The horizontal offset is checked against both axes' left and right edges, then the
            // vertical offset against their top and bottom edges; a later check overrides an
            // earlier one.
            if (l + mL < graph.Left ) mL = graph.Left - l;
            l = graph.AxisX.Right;

            if (l + mL > graph.Right) mL = graph.Right - l;
            l = graph.AxisY.Left;

            if (l + mL < graph.Left ) mL = graph.Left - l;
            l = graph.AxisY.Right;

            if (l + mL > graph.Right) mL = graph.Right - l;
            l = graph.AxisX.Top;

            if (l + mT < graph.Top) mT = graph.Top - l;
            l = graph.AxisX.Bottom;
            if (l + mT > graph.Bottom ) mT = graph.Bottom - l;
            l = graph.AxisY.Top;

            if (l + mT < graph.Top ) mT = graph.Top - l;
            l = graph.AxisY.Bottom;

            if (l + mT > graph.Bottom ) mT = graph.Bottom - l;

            graph.AxisX.MoveBy(mL, mT);
            graph.AxisY.MoveBy(mL, mT);
        }

    }
    /// <summary>
    /// A text box tagged PAGE_TITLE; every page shares one static instance of it.
    /// </summary>
    public class SolralixPageTitle : SolralixTextBox
    {
        #region ISolralixSerializable メンバ

        public override void Save(object parent, TextWriter tw)
        {
            base.Save(parent, tw);
        }

        public override void SaveContents(object parent, TextWriter tw)
        {
            base.SaveContents(parent, tw);
        }

        public override void Restore(object parent, TextReader tr)
        {
            base.Restore(parent, tr);
        }

        public override void RestoreContents(object parent, TextReader tr)
        {
            base.RestoreContents(parent, tr);
        }

        #endregion

        public SolralixPageTitle()
        {
            ObjectID = SOLRALIX_OBJECT.PAGE_TITLE;
        }

        public SolralixPageTitle(object parent) : base(parent)
        {
            ObjectID = SOLRALIX_OBJECT.PAGE_TITLE;
        }
        
    }


    /// <summary>
    /// A text box tagged PAGE_LABEL whose Draw expands page-number placeholders.
    /// </summary>
    public class SolralixPageLabel : SolralixTextBox
    {
        #region ISolralixSerializable メンバ

        public override void Save(object parent, TextWriter tw)
        {
            base.Save(parent, tw);
        }

        public override void SaveContents(object parent, TextWriter tw)
        {
            base.SaveContents(parent, tw);
        }

        public override void Restore(object parent, TextReader tr)
        {
            base.Restore(parent, tr);
        }

        public override void RestoreContents(object parent, TextReader tr)
        {
            base.RestoreContents(parent, tr);
        }

        #endregion

        public SolralixPageLabel()
        {
            ObjectID = SOLRALIX_OBJECT.PAGE_LABEL;
        }

        public SolralixPageLabel(object parent) : base(parent)
        {
            ObjectID = SOLRALIX_OBJECT.PAGE_LABEL;
        }

        /// <summary>
        /// Hides the base Draw, so the substitution happens only when called through a SolralixPageLabel
        /// reference.
        /// </summary>
        public new void Draw(SolralixGraphics G)
        {
            List<string> newTexts = new List<string>();
            List<string> tmpTexts = null;

            for (int i = 0; i < this.Texts.Count; i++) {
                string s = Texts[i];
                // %p becomes the 1-based page index and %P the canvas page count. Example: Index 2
                // on a canvas of 5 pages turns "Page %p/%P" into "Page 3/5". Parent must be a
                // page, and the page's parent must be a SolralixCanvas.
                s = s.Replace("%p", "" + (((SolralixPage)this.Parent).Index + 1));
                s = s.Replace("%P", "" + ((SolralixCanvas)((SolralixPage)this.Parent).Parent).Pages.Count);
                newTexts.Add(s);
            }
            // Texts is swapped only for the base draw and restored in finally, so the stored text
            // keeps its placeholders even if drawing throws.
            try {
                tmpTexts = Texts;
                Texts = newTexts;
                base.Draw(G);
            }
            finally {
                Texts = tmpTexts;
            }
        }
    }
    /// <summary>
    /// One chart on a page: graph id, axes, legend, plot area and grid pens; data comes from the
    /// page's shared SolralixData.
    /// </summary>
    public class SolralixGraph : SolralixBox
    {
        /// <summary>
        /// Must match a SolralixData group key, because every Data lookup by this id throws if
        /// Reset did not produce it.
        /// </summary>
        private string m_ID = "";
        /// <summary>
        /// Cached from the parent page, either by the Parent setter or lazily by Data.
        /// </summary>
        private SolralixData m_Data = null;
        private SolralixAxisX m_AxisX;
        private SolralixAxisY m_AxisY;
        private SolralixLegend m_Legend;
        private SolralixPlotArea m_PlotArea;
        private SolralixPen m_GridPenH;
        private SolralixPen m_GridPenV;
        #region ISolralixSerializable メンバ

        /// <summary>
        /// Writes the base box, then the children in a fixed order: X axis, Y axis, legend, plot
        /// area, horizontal grid pen, vertical grid pen. Restore reads them in the same order. The
        /// id is written only in the contents pass.
        /// </summary>
        public override void Save(object parent, System.IO.TextWriter tw)
        {
            base.Save(parent, tw);
            m_AxisX.Save(this, tw);
            m_AxisY.Save(this, tw);
            m_Legend.Save(this, tw);
            m_PlotArea.Save(this, tw);
            m_GridPenH.Save(this, tw);
            m_GridPenV.Save(this, tw);
        }

        public override void SaveContents(object parent, System.IO.TextWriter tw)
        {
            base.SaveContents(parent, tw);
            DIO.WriteArrayRecord<string>(tw, "ID", new String[]{m_ID}, null);
            m_AxisX.SaveContents(this, tw);
            m_AxisY.SaveContents(this, tw);
            m_Legend.SaveContents(this, tw);
            m_PlotArea.SaveContents(this, tw);
            m_GridPenH.SaveContents(this, tw);
            m_GridPenV.SaveContents(this, tw);
        }

        public override void Restore(object parent, System.IO.TextReader tr)
        {
            base.Restore(parent, tr);
            m_AxisX.Restore(this, tr);
            m_AxisY.Restore(this, tr);
            m_Legend.Restore(this, tr);
            m_PlotArea.Restore(this, tr);
            m_GridPenH.Restore(this, tr);
            m_GridPenV.Restore(this, tr);
        }

        public override void RestoreContents(object parent, System.IO.TextReader tr)
        {
            base.RestoreContents(parent, tr);
            // The id record sits right after the base contents, matching SaveContents, and only
            // its first element is kept.
            m_ID = DIO.ReadVectorRecord<string>(tr, "ID", null, DIO.ParseString)[0];
            m_AxisX.RestoreContents(this, tr);
            m_AxisY.RestoreContents(this, tr);
            m_Legend.RestoreContents(this, tr);
            m_PlotArea.RestoreContents(this, tr);
            m_GridPenH.RestoreContents(this, tr);
            m_GridPenV.RestoreContents(this, tr);
        }

        #endregion

        public string ID {
            get {
                return m_ID;
            }
            internal set {
                m_ID = value;
            }
        }
        /// <summary>
        /// Fetched lazily from the parent page's Data, which requires Parent to be a SolralixPage.
        /// </summary>
        public SolralixData Data {
            get {
                if (m_Data == null) {
                    m_Data = ((SolralixPage)this.Parent).Data;
                }
                return m_Data;
            }
        }
        public SolralixAxisX AxisX {
            get {
                return m_AxisX;
            }
        }
        public SolralixAxisY AxisY {
            get {
                return m_AxisY;
            }
        }
        public SolralixLegend Legend {
            get {
                return m_Legend;
            }
        }
        public SolralixPlotArea PlotArea {
            get {
                return m_PlotArea;
            }
        }
        public SolralixPen GridPenH {
            get {
                return m_GridPenH;
            }
        }
        public SolralixPen GridPenV {
            get {
                return m_GridPenV;
            }
        }
        public SolralixGraph()
        {
            Init();
        }

        public SolralixGraph(Solralix2D parent) : base(parent)
        {
            Init();
        }
        public override object Parent {
            get {
                return base.Parent;
            }
            set {
                base.Parent = value;
                // Assumes the new parent is a SolralixPage; any other parent throws on the cast.
                m_Data = ((SolralixPage)this.Parent).Data;
            }
        }
        /// <summary>
        /// Creates the children with this graph as their parent before any positioning; grid pens
        /// are dotted aqua and the plot area gets a FloralWhite fill.
        /// </summary>
        private void Init()
        {
            ObjectID = SOLRALIX_OBJECT.GRAPH;
            m_Legend = new SolralixLegend(this);
            m_PlotArea = new SolralixPlotArea(this);
            m_AxisX = new SolralixAxisX(this);
            m_AxisY = new SolralixAxisY(this);

            Pen dashH = new Pen(Color.Aqua, 0.1F);
            dashH.DashStyle = DashStyle.Dot;
            Pen dashV = new Pen(Color.Aqua, 0.1F);
            dashV.DashStyle = DashStyle.Dot;
            m_GridPenH = new SolralixPen(dashH);
            m_GridPenV = new SolralixPen(dashV);
            PlotArea.Brush.Brush = Brushes.FloralWhite;
        }
        /// <summary>
        /// Places the axes in the inner 80% of the box, leaving a 10% margin on each side, then
        /// reloads their value ranges. Example: Left 0, Top 0, Width 200 and Height 100 give an X
        /// origin of (20, 90) with length 160 and a Y origin of (20, 10) with length 80.
        /// </summary>
        internal void LocateAxes()
        {
            this.AxisX.AxisLength = this.Width * 0.8F;
            this.AxisX.AxisOrigin = new PointF (this.Left + this.Width * 0.1F, this.Bottom - this.Height * 0.1F);
            this.AxisY.AxisLength = this.Height * 0.8F;
            this.AxisY.AxisOrigin = new PointF (this.Left + this.Width * 0.1F, this.Top + this.Height * 0.1F );
            ResetAxesValueRange();
        }
        /// <summary>
        /// X spans the first to the last time value and Y the union of this graph's column ranges,
        /// both narrowed to float; this relies on ScanData having refreshed those ranges.
        /// </summary>
        internal void ResetAxesValueRange()
        {
            double min, max;
            Data.GetTimeRange(out min, out max);
            AxisX.Min = (float)min; AxisX.Max = (float)max;
            Data.GetMinMax(ID, out min, out max);
            AxisY.Min = (float)min; AxisY.Max = (float)max;
        }

        /// <summary>
        /// The area's corner takes the X origin's x and the Y origin's y, so with the example above
        /// it becomes (20, 10), sized 160 by 80.
        /// </summary>
        internal void LocatePlotArea()
        {
            PlotArea.Left = AxisX.AxisOrigin.X;
            PlotArea.Top = AxisY.AxisOrigin.Y;
            PlotArea.Width = AxisX.AxisLength;
            PlotArea.Height = AxisY.AxisLength;
        }
        /// <summary>
        /// Refreshes the ranges, draws the box, plot area and axes, then each line, then the
        /// legend. Time values are converted to X positions once in the shared buffer; each line's
        /// GetData only overwrites Y, so the converted X stays in place. OnPlotLines can take over
        /// line drawing by returning true, but marks are drawn either way.
        /// </summary>
        public void Draw(SolralixGraphics G)
        {
            Graphics g = G.Graphics;
            ResetAxesValueRange();
            base.Draw(G);
            LocatePlotArea();
            PlotArea.Draw(G);
            AxisX.Draw(G);
            AxisY.Draw(G);
            // The empty id fills X with time values; the returned array is the same shared buffer
            // that the line loop reuses.
            PointF[] Points = Data.GetData("", 0);
            for(int i = 0; i < Points.Length; i++) {
                Points[i].X = AxisX.PositionOnAxis(Points[i].X);
            }

            for(int i = 0; i < Data.Lines(ID); i++) {	
                Points = Data.GetData(ID, i);
                for(int p = 0; p < Points.Length; p++) {
                    Points[p].Y = AxisY.PositionOnAxis(Points[p].Y);
                }
                // DrawLines needs at least two points, so a single-row result draws only the
                // marks.
                if (Points.Length > 1) {
                    SolralixPen pen = Data.GetPen(ID, i);
                    if (!G.OnPlotLines(this, pen, Points, ID, i)) {
                        g.DrawLines(pen.Pen, Points);
                    }
                }
                Data.GetMark(ID, i).Draw(G, Data.GetPen(ID, i), Points);

            }
            Legend.Draw(G);

            // Returns here when licensed; otherwise a centered notice with the configured version
            // is written 2 units below the graph's top edge.
            if (FormDlg.gTopForm.Licensed) return;
            StringFormat strSolralix = new StringFormat();
            strSolralix.Alignment = StringAlignment.Center;
            g.DrawString("Solralix 評価版 ( " + SolralixCanvas.ParentForm.gCfg["Versions", "Solralix"] + " )", SolralixFont.ToPage(Control.DefaultFont), Brushes.Black, this.Left + this.Width / 2.0F, this.Top + 2.0F, strSolralix);
        }
    }
    /// <summary>
    /// A page holding text labels and a grid of graphs; its Data is taken from whatever canvas is
    /// assigned through Canvas.
    /// </summary>
    public class SolralixPage : SolralixBox
    {
        private SolralixData m_Data = null;
        private SolralixCanvas m_Canvas = null;
        /// <summary>
        /// Stays -1 until set; the page label's %p shows Index + 1.
        /// </summary>
        private int m_Index = -1;
        /// <summary>
        /// Grid dimensions used by LocateGraphs; the setters ignore zero or negative values, so
        /// both stay at least 1.
        /// </summary>
        private int m_GraphsX = 1;
        private int m_GraphsY = 1;

        /// <summary>
        /// Slot 0 holds the shared title and slot 1 the shared page label; only entries from index
        /// 2 onward belong to this page and are serialized.
        /// </summary>
        private List<SolralixTextBox> m_Labels = new List<SolralixTextBox>();
        private List<SolralixGraph> m_Graphs = new List<SolralixGraph>();
        /// <summary>
        /// Static, so every page shares one title and one page label, both created with a null
        /// parent.
        /// </summary>
        internal static SolralixPageTitle gTitle = new SolralixPageTitle(null);
        internal static SolralixPageLabel gPageLabel = new SolralixPageLabel(null);
        #region ISolralixSerializable メンバ

        /// <summary>
        /// The written label count includes the two shared labels, even though only labels from
        /// index 2 are saved. Example: 4 labels write the count 4 and save labels 2 and 3, and
        /// Restore loops i = 2, 3 to match.
        /// </summary>
        public override void Save(object parent, System.IO.TextWriter tw)
        {
            base.Save(parent, tw);
            DIO.WriteArrayRecord<int>(tw, "Labels&Graphs", new int[]{m_Labels.Count, m_Graphs.Count}, null);
            for (int i = 2; i < m_Labels.Count; i++) {
                m_Labels[i].Save(this, tw);
            }
            for (int i = 0; i < m_Graphs.Count; i++) {
                m_Graphs[i].Save(this, tw);
            }
        }

        public override void SaveContents(object parent, System.IO.TextWriter tw)
        {
            base.SaveContents(parent, tw);
            for (int i = 2; i < m_Labels.Count; i++) {
                m_Labels[i].SaveContents(this, tw);
            }
            for (int i = 0; i < m_Graphs.Count; i++) {
                m_Graphs[i].SaveContents(this, tw);
            }
        }

        public override void Restore(object parent, System.IO.TextReader tr)
        {
            base.Restore(parent, tr);
            int[] count = DIO.ReadVectorRecord<int>(tr, "Labels&Graphs", null, DIO.ParseInt);

            m_Labels.Clear();
            m_Graphs.Clear();
            // The shared title and label go back into slots 0 and 1 so that the restored labels
            // land at index 2 onward, as Save counted them.
            m_Labels.Add(gTitle);
            m_Labels.Add(gPageLabel);
            for (int i = 2; i < count[0]; i++) {
                m_Labels.Add(new SolralixTextBox(this));
                m_Labels[i].Restore(this, tr);
            }
            for (int i = 0; i < count[1]; i++) {
                m_Graphs.Add(new SolralixGraph(this));
                m_Graphs[i].Restore(this, tr);
            }
        }

        public override void RestoreContents(object parent, System.IO.TextReader tr)
        {
            base.RestoreContents(parent, tr);
            // Relies on the label and graph lists that Restore rebuilt.
            for (int i = 2; i < m_Labels.Count; i++) {
                m_Labels[i].RestoreContents(this, tr);
            }
            for (int i = 0; i < m_Graphs.Count; i++) {
                m_Graphs[i].RestoreContents(this, tr);
            }
        }

        #endregion
        /// <summary>
        /// This constructor leaves Canvas and Data null until Canvas is assigned.
        /// </summary>
        public SolralixPage()
        {
            Init();
        }
        public SolralixPage(SolralixCanvas canvas) : base(canvas)
        {
            Init();
            // Set after Init, so the page picks up the canvas's Data.
            Canvas = canvas;
        }
        /// <summary>
        /// Puts the shared title and page label in the first two label slots, the layout that Save
        /// and Restore expect; the page brush starts disabled.
        /// </summary>
        private void Init()
        {
            ObjectID = SOLRALIX_OBJECT.PAGE;
            Brush = new SolralixBrush();
            Pen.Pen = new Pen(Color.Black, 0.1F);
            Brush.Enabled = false;
            m_Labels.Add(Title);
            m_Labels.Add(PageLabel);

        }

        public SolralixData Data
        {
            get {
                return m_Data;
            }
        }
        public int Index
        {
            get {
                return m_Index;
            }
            internal set {
                m_Index = value;
            }
        }

        public SolralixPageTitle Title
        {
            get {
                return gTitle;
            }
        }
        public SolralixPageLabel PageLabel
        {
            get {
                return gPageLabel;
            }
        }
        public List<SolralixTextBox> Labels
        {
            get {
                return m_Labels;
            }
        }
        public List<SolralixGraph> Graphs
        {
            get {
                return m_Graphs;
            }
        }
        public SolralixCanvas Canvas
        {
            get {
                return m_Canvas;
            }
            internal set {
                m_Canvas = value;
                // Taking the canvas also takes its Data, so a null canvas throws here.
                m_Data = m_Canvas.Data;
            }
        }
        /// <summary>
        /// Returns null outside the page; otherwise the first hit in this order: labels, then for
        /// each graph its legend, X axis, Y axis, plot area and finally the graph box. The page
        /// itself is returned if nothing inside matched. Because of this order, a legend that
        /// overlaps the plot area wins the hit.
        /// </summary>
        internal object HitTest(PointF pt)
        {
            if (base.HitTest(pt) == null) return null;

            foreach(SolralixTextBox label in Labels) {
                object ro = label.HitTest(pt);
                if (ro != null) return ro;
            }

            foreach(SolralixGraph graph in Graphs) {
                object ro = graph.Legend.HitTest(pt);
                if (ro != null) return ro;
                ro = graph.AxisX.HitTest(pt);
                if (ro != null) return ro;
                ro = graph.AxisY.HitTest(pt);
                if (ro != null) return ro;
                ro = graph.PlotArea.HitTest(pt);
                if (ro != null) return ro;

                ro = graph.HitTest(pt);
                if (ro != null) return ro;
            }
            return this;
        }

        public int GraphsX
        {
            get {
                return m_GraphsX;
            }
            internal set {
                if (value > 0) m_GraphsX = value;
            }
        }
        public int GraphsY
        {
            get {
                return m_GraphsY;
            }
            internal set {
                if (value > 0) m_GraphsY = value;
            }
        }
        /// <summary>
        /// Splits the page into GraphsX by GraphsY cells, fills them row by row offset by the
        /// canvas margins, and shrinks each graph by twice its pen width when the pen is enabled.
        /// Example: Width 200, Height 100, a 2 by 2 grid and a pen width of 0.5 give cells of 100
        /// by 50 and w = 1, so graph 1 sits at LeftMargin + 100 and is 99 wide and 48 high. Stops
        /// when the graphs run out.
        /// </summary>
        internal void LocateGraphs()
        {
            int i = 0;
            float wide = Width / GraphsX, heigh = Height / GraphsY;

            for(int y = 0; y < GraphsY; y++) {
                for(int x = 0; x < GraphsX; x++) {
                    if (i >= Graphs.Count) return;
                    SolralixGraph graph = Graphs[i++];
                    float w = 0.0F;
                    if (graph.Pen.Enabled) {
                        w = graph.Pen.Pen.Width * 2;
                    }
                    graph.Left = Canvas.LeftMargin + x * wide;
                    graph.Width = wide - w;

                    graph.Top = Canvas.TopMargin + y * heigh;
                    graph.Height = heigh - w * 2;

                    graph.LocateAxes();

                    // The legend is centered in the graph and its texts rebuilt: the graph id
                    // first, then one variable name per line, in column order.
                    SolralixLegend lx = graph.Legend;
                    lx.Top = graph.Top + graph.Height / 2;
                    lx.Left = graph.Left + graph.Width / 2;
                    lx.Texts.Clear();
                    lx.Texts.Add(graph.ID);
                    List<Variable> vs = Data.GetVariables(graph.ID);
                    for(int p = 0; p < vs.Count; p++) {
                        lx.Texts.Add(vs[p].Name);
                    }
                }
            }
        }
        /// <summary>
        /// Runs ScanData before any graph reads ranges, then draws the graphs, the shared title and
        /// page label, and this page's own labels. The draw loop runs down columns while
        /// LocateGraphs fills rows, but this changes only the painting order, because positions are
        /// already set.
        /// </summary>
        public void Draw(SolralixGraphics G)
        {
            int i = 0;
            base.Draw(G);
            Data.ScanData();
            for(int x = 0; x < GraphsX; x++) {
                for(int y = 0; y < GraphsY; y++) {
                    // This break only leaves the y loop; the check after the inner loop ends the x
                    // loop as well.
                    if (i >= Graphs.Count) break;
                    SolralixGraph Graph = Graphs[i++];
                    Graph.Draw(G);
                }
                if (i >= Graphs.Count) break;
            }
            Title.Draw(G);
            PageLabel.Draw(G);
            for(int k = 2; k < Labels.Count; k++) {
                Labels[k].Draw(G);
            }
        }
    }
}
