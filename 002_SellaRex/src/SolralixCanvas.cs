/*
 * Hosts a paper-sized drawing surface on a Windows Forms panel, paired with a small preview panel
 * that shows and steers which part of the page is in view. Pages are built from the data IDs, with
 * GraphsX × GraphsY graphs per page, and can be saved and restored in two passes. The first pass
 * rebuilds the page list, and the second fills in settings and page contents. Millimetre world
 * coordinates map to client pixels through the static DPI values, the WindowOrigin offset and
 * Scale. Mouse and key handlers share the drag and undo fields and ask for drawing through
 * Repaint, which Paint answers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

namespace SellaRex
{
    /// <summary>
    /// Holds the pages, data and view state for one drawing panel, and implements the serializer
    /// contract through Save/SaveContents and Restore/RestoreContents.
    /// </summary>
    public class SolralixCanvas : SolralixSerializer.ISolralixSerializable
    {
        #region Variables

        /// <summary>
        /// Axis lengths shared by every canvas because they are static; -1 until ResetPages,
        /// DeterminatePaperSettings or RestoreContents sets them, and ResetAxesX/ResetAxesY may
        /// shrink them to fit a graph.
        /// </summary>
        static internal int DefaultLengthAxisX = -1;
        static internal int DefaultLengthAxisY = -1;
        static internal FontDialog FontDialog = null;
        static internal ColorDialog ColorDialog = null;
        /// <summary>
        /// Set by Initialize; ResetPages returns at once while it is null, so no pages can be built
        /// before Initialize.
        /// </summary>
        static internal FormDlg ParentForm = null;
        /// <summary>
        /// Placed as the first line of a new label in ContextMenuROnMouseClickLabel before its
        /// dialog opens.
        /// </summary>
        static internal string FirstLabelString = "文字列（複数行可）を入力してください。";

        /// <summary>
        /// Screen resolution read from the drawing panel in Initialize; the static conversions
        /// without a Graphics argument divide or multiply by these, so Initialize must run before
        /// them.
        /// </summary>
        public static float DpiX = 0.0f;
        public static float DpiY = 0.0f;

        internal Panel Window;
        internal Panel PreviewWindow;
        internal Panel PreviewPage;

        private ContextMenu m_MenuR = new ContextMenu(); // 右クリックメニュー

        /// <summary>
        /// Index of each page here must equal its Index property, because GetNextPage and
        /// GetPrevPage index this list with it.
        /// </summary>
        private List<SolralixPage> m_Pages = new List<SolralixPage>();	//all pages
        private SolralixData m_Data = new SolralixData();
        private int m_GraphsY = 1;
        private int m_GraphsX = 1;
        /// <summary>
        /// May be null even when pages exist; the CurrentPage getter then falls back to the first
        /// page.
        /// </summary>
        private SolralixPage m_curPage;

        private System.Drawing.Color m_PageBackColor = System.Drawing.Color.White;

        private SolralixGraphics m_PageGraphics = new SolralixGraphics();

        private string m_PaperName = "";
        private string m_PaperOrientation = "";

        /// <summary>
        /// Margins are in millimetres and are subtracted from the paper size to give each page's
        /// drawable area.
        /// </summary>
        private float m_LeftMargin = 10.0f;
        private float m_RightMargin = 10.0f;
        private float m_TopMargin = 10.0f;
        private float m_BottomMargin = 10.0f;
        private float m_PaperWidth = 0;
        private float m_PaperHeight = 0;

        /// <summary>
        /// Millimetre offset applied before Scale when painting, so a world point w lands at w ×
        /// Scale + origin millimetres in the client area.
        /// </summary>
        private PointF m_WindowOrigin = (PointF)(Point.Empty);
        private float m_Scale = 1.0f;

        // マウスメッセージ処理用
        private Rectangle m_SelectedRectangle = Rectangle.Empty;
        /// <summary>
        /// Client-pixel bounds of the dragged object's parent, used by MouseMove to keep the drag
        /// rectangle inside the parent.
        /// </summary>
        private Rectangle m_ParentRectangle = Rectangle.Empty;
        /// <summary>
        /// Object whose position SetUndo recorded; the Undo fields hold the other position that
        /// DoUndo swaps with it.
        /// </summary>
        private SolralixBox m_UndoObject;
        private float m_UndoTop = 0;
        private float m_UndoLeft = 0;
        /// <summary>
        /// Second pair of undo coordinates, used only for a plot area, where the Y axis origin is
        /// stored beside the X axis origin.
        /// </summary>
        private float m_AuxUndoTop = 0;
        private float m_AuxUndoLeft = 0;
        /// <summary>
        /// Object picked by the last mouse press; the context menu handlers, MouseMove and
        /// MouseButtonUp act on it and clear it afterwards.
        /// </summary>
        private object m_SelectedObject = null;
        /// <summary>
        /// Point.Empty here means no press is recorded; MouseMove, MouseButtonUp and the context
        /// menu test for it.
        /// </summary>
        private Point m_ptMouseDownR = Point.Empty;
        private Point m_ptMouseDownL = Point.Empty;
        private Point m_ptCurrMouse = Point.Empty;
        private Point m_ptPrevMouse = Point.Empty;
        private Point m_ptPreviewWindowMouseDown = Point.Empty;
        private Point m_ptPreviewPageMouseDown = Point.Empty;

        /// <summary>
        /// Window and preview sizes captured in Initialize; SizeChanged scales the preview by the
        /// ratio of the current window size to these.
        /// </summary>
        private float m_OrgWindowWidth;
        private float m_OrgWindowHeight;
        private float m_OrgPreviewWindowWidth;
        private float m_OrgPreviewWindowHeight;

        /// <summary>
        /// True while an Invalidate is pending, so repeated Repaint calls produce one paint until
        /// Paint clears it.
        /// </summary>
        private bool m_fPainted = false;

        private Cursor m_PanCursor;

        #endregion Variables

        #region ユーザプロパティ

        /// <summary>
        /// Paper sizes are in millimetres and can only be set inside the class, by
        /// DeterminatePaperSettings.
        /// </summary>
        public float PaperWidth
        {
            get { return m_PaperWidth; }
            private set { m_PaperWidth = value; }
        }

        public float PaperHeight
        {
            get { return m_PaperHeight; }
            private set { m_PaperHeight = value; }
        }

        public string PaperOrientation
        {
            get { return m_PaperOrientation; }
            private set { m_PaperOrientation = value; }
        }

        #endregion ユーザプロパティ

        #region シリアライズ/デシリアライズ

        /// <summary>
        /// Writes the structural pass: the page count first, then each page, the data, the page
        /// graphics and the shared title and page label, in the order Restore reads them back.
        /// </summary>
        virtual public void Save(object parent, System.IO.TextWriter tw)	//Write SOLRALIX format serialized data
        {
            // The count goes first so Restore knows how many pages to create before reading each
            // one.
            SolralixSerializer.DIO.WriteArrayRecord(tw, "Pages", new int[] { m_Pages.Count });
            for (int j = 0; j < m_Pages.Count; j++)
                this.Pages[j].Save(parent, tw);
            m_Data.Save(parent, tw);
            m_PageGraphics.Save(parent, tw);

            SolralixPage.gTitle.Save(this, tw);
            SolralixPage.gPageLabel.Save(this, tw);
        }

        /// <summary>
        /// Writes the settings pass; RestoreContents reads the Ints, PaperName, PageColor and
        /// Floats records in exactly this order and these array positions, so any change must be
        /// made on both sides.
        /// </summary>
        virtual public void SaveContents(object parent, System.IO.TextWriter tw)	//Write SOLRALIX format serialized data
        {
            // Array order matters: positions 0 to 3 are GraphsX, GraphsY and the two default axis
            // lengths, as RestoreContents unpacks them.
            SolralixSerializer.DIO.WriteArrayRecord(tw, "Ints", new int[] { m_GraphsX, m_GraphsY, DefaultLengthAxisX, DefaultLengthAxisY });
            SolralixSerializer.DIO.WriteArrayRecord(tw, "PaperName", new string[] { m_PaperName });
            SolralixSerializer.DIO.WriteArrayRecord(tw, "PageColor", new Color[] { m_PageBackColor });
            SolralixSerializer.DIO.WriteArrayRecord(tw, "Floats", new float[] { m_WindowOrigin.X, m_WindowOrigin.Y, m_Scale, m_LeftMargin, m_RightMargin, m_TopMargin, m_BottomMargin });
            for (int j = 0; j < m_Pages.Count; j++)
                this.Pages[j].SaveContents(this, tw);
            m_Data.SaveContents(this, tw);
            m_PageGraphics.SaveContents(this, tw);

            SolralixPage.gTitle.SaveContents(this, tw);
            SolralixPage.gPageLabel.SaveContents(this, tw);
        }

        /// <summary>
        /// Clears and recreates the pages from the stored count; RestoreContents then walks this
        /// same list, so Restore must run first or the page contents are never read.
        /// </summary>
        virtual public void Restore(object parent, System.IO.TextReader tr)	//GEt SOLRALIX format serialized data
        {
            int[] i = SolralixSerializer.DIO.ReadVectorRecord(tr, "Pages", null, SolralixSerializer.DIO.ParseInt);

            m_Pages.Clear();
            for (int j = 0; j < i[0]; j++)
            {
                m_Pages.Add(new SolralixPage(this));
                m_Pages[j].Restore(this, tr);
            }
            m_Data.Restore(this, tr);
            m_PageGraphics.Restore(this, tr);

            SolralixPage.gTitle.Restore(this, tr);
            SolralixPage.gPageLabel.Restore(this, tr);
        }

        /// <summary>
        /// Restores scalar settings by fixed array position, then each page's contents, and
        /// renumbers the pages so Index again matches list position for page navigation.
        /// </summary>
        virtual public void RestoreContents(object parent, System.IO.TextReader tr)	//GEt SOLRALIX format serialized data
        {
            int[] ints = SolralixSerializer.DIO.ReadVectorRecord(tr, "Ints", null, SolralixSerializer.DIO.ParseInt);
            m_GraphsX = ints[0];
            m_GraphsY = ints[1];
            // Assigning the static defaults here changes them for every canvas, not just this one.
            DefaultLengthAxisX = ints[2];
            DefaultLengthAxisY = ints[3];
            m_PaperName = SolralixSerializer.DIO.ReadVectorRecord(tr, "PaperName", null, SolralixSerializer.DIO.ParseString)[0];
            m_PageBackColor = SolralixSerializer.DIO.ReadVectorRecord(tr, "PageColor", null, SolralixSerializer.DIO.ParseColor)[0];
            float[] floats = SolralixSerializer.DIO.ReadVectorRecord(tr, "Floats", null, SolralixSerializer.DIO.ParseFloat);
            m_WindowOrigin.X = floats[0];
            m_WindowOrigin.Y = floats[1];
            // Written straight to the field, so the Scale setter's positive-only check does not
            // apply to restored values.
            m_Scale = floats[2];
            m_LeftMargin = floats[3];
            m_RightMargin = floats[4];
            m_TopMargin = floats[5];
            m_BottomMargin = floats[6];

            // Loops over the pages that Restore created; the counts of the two passes must
            // therefore agree.
            for (int j = 0; j < m_Pages.Count; j++)
            {
                m_Pages[j].RestoreContents(this, tr);
                m_Pages[j].Index = j;
                m_Pages[j].GraphsX = m_GraphsX;
                m_Pages[j].GraphsY = m_GraphsY;
            }
            m_Data.RestoreContents(this, tr);
            m_PageGraphics.RestoreContents(this, tr);

            SolralixPage.gTitle.RestoreContents(this, tr);
            SolralixPage.gPageLabel.RestoreContents(this, tr);
        }

        #endregion シリアライズ/デシリアライズ

        #region 読み取り専用プロパティ

        /// <summary>
        /// The setter ignores null, so drawing always has a SolralixGraphics to lend a Graphics to.
        /// </summary>
        public SolralixGraphics PageGraphics
        {
            get { return m_PageGraphics; }
            set
            {
                if (value != null) m_PageGraphics = value;
            }
        }

        /// <summary>
        /// Zero and negative values are ignored when set through this property, which keeps the
        /// divisions by Scale in ClientToWorldX/Y away from zero.
        /// </summary>
        public float Scale
        {
            get { return (m_Scale); }
            set
            {
                if (value > 0)
                    m_Scale = value;
            }
        }

        public PointF WindowOrigin
        {
            get { return m_WindowOrigin; }
            set { m_WindowOrigin = value; }
        }

        public float LeftMargin
        {
            get { return m_LeftMargin; }
            set { m_LeftMargin = value; }
        }

        public float RightMargin
        {
            get { return m_RightMargin; }
            set { m_RightMargin = value; }
        }

        public float TopMargin
        {
            get { return m_TopMargin; }
            set { m_TopMargin = value; }
        }

        public float BottomMargin
        {
            get { return m_BottomMargin; }
            set { m_BottomMargin = value; }
        }

        public System.Drawing.Color PageBackColor
        {
            get { return m_PageBackColor; }
            set { m_PageBackColor = value; }
        }

        public string PaperName
        {
            get { return m_PaperName; }
            set { m_PaperName = value; }
        }

        public List<SolralixPage> Pages
        {
            get { return m_Pages; }
        }

        public SolralixData Data
        {
            get { return m_Data; }
        }

        /// <summary>
        /// Changing the grid rebuilds every page, because the number of graphs per page decides how
        /// IDs are split; for example, going from 2×2 to 3×2 turns 12 IDs into 2 pages instead of
        /// 3.
        /// </summary>
        public int GraphsX
        {
            get { return m_GraphsX; }
            set
            {
                if (m_GraphsX != value)
                {
                    m_GraphsX = value;
                    ResetPages();
                }
            }
        }

        public int GraphsY
        {
            get { return m_GraphsY; }
            set
            {
                if (m_GraphsY != value)
                {
                    m_GraphsY = value;
                    ResetPages();
                }
            }
        }

        #endregion

        // マウス移動時のアンドゥ用
        internal void SetUndo(SolralixBox obj)
        {
            // 現在位置を記録する
            m_UndoObject = obj;

            // Records the object's current position so a later DoUndo can put it back; a plot area
            // keeps both axis origins, because moving the area shifts both axes.
            if (m_UndoObject is SolralixPlotArea)
            {
                // The plot area's Parent must be a SolralixGraph, or the cast throws.
                SolralixPlotArea _obj = (SolralixPlotArea)m_UndoObject;
                SolralixGraph _graph = (SolralixGraph)_obj.Parent;
                m_UndoLeft = _graph.AxisX.AxisOrigin.X;
                m_UndoTop = _graph.AxisX.AxisOrigin.Y;
                m_AuxUndoLeft = _graph.AxisY.AxisOrigin.X;
                m_AuxUndoTop = _graph.AxisY.AxisOrigin.Y;
            }
            else if (m_UndoObject is SolralixAxis)
            {
                // For an axis, its origin is the position, not the box Top/Left.
                SolralixAxis _obj = (SolralixAxis)m_UndoObject;
                m_UndoTop = _obj.AxisOrigin.Y;
                m_UndoLeft = _obj.AxisOrigin.X;
            }
            else
            {
                m_UndoTop = obj.Top;
                m_UndoLeft = obj.Left;
            }
        }

        /// <summary>
        /// Forgets the recorded object, so DoUndo does nothing until SetUndo runs again.
        /// </summary>
        internal void ClearUndo()
        {
            m_UndoObject = null;
            m_UndoTop = 0;
            m_UndoLeft = 0;
        }

        /// <summary>
        /// 描画パーツを移動させるなどのために選択したパーツを取消し、
        /// もとの位置に戻す
        /// </summary>
        internal void DoUndo()
        {
            // Swaps the stored position with the current one instead of only restoring it, so a
            // second call moves the object back again, like a redo; for example, stored (10,20)
            // and current (30,40) leave the object at (10,20) with (30,40) stored.
            if (m_UndoObject == null) return;

            if (m_UndoObject is SolralixPlotArea)
            {
                SolralixPlotArea _obj = (SolralixPlotArea)m_UndoObject;
                SolralixGraph _graph = (SolralixGraph)_obj.Parent;
                float l = _graph.AxisX.AxisOrigin.X;
                float t = _graph.AxisX.AxisOrigin.Y;
                float lAux = _graph.AxisY.AxisOrigin.X;
                float tAux = _graph.AxisY.AxisOrigin.Y;
                // Both axes are set back together, and the positions they had are kept for the
                // next swap.
                _graph.AxisX.AxisOrigin = new PointF(m_UndoLeft, m_UndoTop);
                _graph.AxisY.AxisOrigin = new PointF(m_AuxUndoLeft, m_AuxUndoTop);
                m_UndoLeft = l;
                m_UndoTop = t;
                m_AuxUndoLeft = lAux;
                m_AuxUndoTop = tAux;
            }
            else if (m_UndoObject is SolralixAxis)
            {
                SolralixAxis _obj = (SolralixAxis)m_UndoObject;
                float t = _obj.AxisOrigin.Y;
                float l = _obj.AxisOrigin.X;
                _obj.AxisOrigin = new PointF(m_UndoLeft, m_UndoTop);
                m_UndoTop = t;
                m_UndoLeft = l;
            }
            else
            {
                float t = m_UndoObject.Top;
                float l = m_UndoObject.Left;
                m_UndoObject.Top = m_UndoTop;
                m_UndoObject.Left = m_UndoLeft;
                m_UndoTop = t;
                m_UndoLeft = l;
            }

            //後始末
            Repaint();
        }

        /// <summary>
        /// Reading this also points the current page's Title and PageLabel Parent at that page, so
        /// code that walks up from them reaches the page shown.
        /// </summary>
        public SolralixPage CurrentPage
        {
            get
            {
                if (Pages.Count <= 0)
                {
                    m_curPage = null;
                }
                else
                {
                    if (m_curPage == null)
                        m_curPage = Pages[0];
                    if (m_curPage != null)
                    {
                        m_curPage.Title.Parent = m_curPage;
                        m_curPage.PageLabel.Parent = m_curPage;
                    }

                }
                return m_curPage;
            }
            set
            {
                // Repaints only when the page actually changes.
                if (m_curPage != value)
                {
                    m_curPage = value;
                    Repaint();
                }
            }
        }

        /// <summary>
        /// Returns null for an empty list or an index outside 0..Count-1 instead of throwing.
        /// </summary>
        public SolralixPage GetPage(int i)
        {
            if (Pages.Count <= 0 || i < 0)
                return null;

            if (i >= Pages.Count)
                return null;

            return Pages[i];
        }

        /// <summary>
        /// Relies on Index matching list position; returns null on the last page or when there is
        /// no page.
        /// </summary>
        public SolralixPage GetNextPage()
        {
            SolralixPage current = CurrentPage;
            if (current == null) return null;

            if (current.Index + 1 >= Pages.Count)
                return null;

            return Pages[current.Index + 1];
        }

        public SolralixPage GetPrevPage()
        {
            SolralixPage current = CurrentPage;
            if (current == null) return null;

            if (current.Index <= 0)
                return null;

            return Pages[current.Index - 1];
        }

        /// <summary>
        /// Rebuilds the pages only when Data.Reset reports a change, so unchanged data keeps the
        /// current layout.
        /// </summary>
        internal void SetupResultData()
        {
            if (this.Data.Reset())
                ResetPages();
        }

        /// <summary>
        /// Lays the data IDs out onto pages, GraphsX × GraphsY graphs per page, keeping the page
        /// shown before when it still exists. For example, a 2×2 grid with 9 IDs gives pages of 4,
        /// 4 and 1 graphs.
        /// </summary>
        public void ResetPages()
        {
            if (ParentForm == null) return;
            SolralixPage p = null;
            int iGraph = 0;
            int numGraphs = this.GraphsX * this.GraphsY;

            int pageIndex = 0;

            // The old index is read before the list is cleared, because CurrentPage is null
            // afterwards.
            if (this.CurrentPage != null)
                pageIndex = CurrentPage.Index;

            this.Pages.Clear();
            this.CurrentPage = null;

            // A temporary screen Graphics is needed only to measure the page label text; it is
            // disposed once the labels are placed.
            this.PageGraphics.Graphics = ParentForm.CreateGraphics();
            int iPage = 0;

            foreach (string s in this.Data.IDs)
            {
                // A null page means the previous page is full, or that this is the first ID, so a
                // fresh page is sized to the paper minus the margins.
                if (p == null)
                {	//start a new page
                    p = new SolralixPage(this);
                    p.GraphsX = this.GraphsX;
                    p.GraphsY = this.GraphsY;
                    p.Top = this.TopMargin;
                    p.Left = this.LeftMargin;
                    p.Width = this.PaperWidth - (this.LeftMargin + this.RightMargin);
                    p.Height = this.PaperHeight - (this.TopMargin + this.BottomMargin);
                    p.Index = iPage++;
                    p.Title.Texts = new List<string>(new string[] { ParentForm.Processor.Name });
                    p.Title.MoveTo(p.Left + 1.0f, p.Top + 1.0f);
                    this.Pages.Add(p);
                }
                SolralixGraph graph = new SolralixGraph(p);
                p.Graphs.Add(graph);
                graph.ID = s;

                // After numGraphs graphs the counter resets and p becomes null, so the next ID
                // opens a new page.
                if (++iGraph >= numGraphs) { p = null; iGraph = 0; }	//the new page is required
            }

            foreach (SolralixPage pg in this.Pages)
            {	//reset the page labels
                // The same label text is set on every page and placed 3 mm in from the page's
                // right edge, using its measured width in pixels converted to millimetres.
                string s = "%p/%P";
                pg.PageLabel.Texts = new List<string>(new string[] { s });
                SizeF sz = PageGraphics.Graphics.MeasureString(s, pg.PageLabel.Font.Font);
                float w = SolralixCanvas.MmFromPixelX(sz.Width, PageGraphics.Graphics);
                pg.PageLabel.MoveTo(pg.Right - w - 3.0f, pg.Top + 1.0f);
            }

            PageGraphics.Graphics.Dispose();	//then terminate
            PageGraphics.Graphics = null;

            foreach (SolralixPage pg in this.Pages) pg.LocateGraphs();

            // プレビューウィンドウを設定する
            ScalePreviewPage();

            // いままで表示していたページが存在した場合はそのページに移動
            // それ以外の時は先頭のページに移動
            if ((pageIndex > 0) && (pageIndex >= this.Pages.Count))
                pageIndex = this.Pages.Count - 1;

            if (pageIndex > 0)
                this.CurrentPage = this.Pages[pageIndex];
            p = this.CurrentPage;

            // The first graph's axis lengths become the defaults that ResetAxesX/Y and the form's
            // axis length display use.
            if ((p != null) && (p.Graphs.Count > 0))
            {
                DefaultLengthAxisX = (int)p.Graphs[0].AxisX.AxisLength;
                DefaultLengthAxisY = (int)p.Graphs[0].AxisY.AxisLength;
            }
            Repaint();
        }

        /// <summary>
        /// Centres each graph's X axis at the default length and moves the Y axis by the same
        /// amount, so the two keep their relative position. For example, with width 100 and default
        /// 120 the default becomes 90, the gap becomes 5 and the axis starts at Left + 5.
        /// </summary>
        public void ResetAxesX()
        {
            foreach (SolralixPage page in Pages)
                foreach (SolralixGraph g in page.Graphs)
                {
                    float w = g.Width;
                    // The default is static and shrinks as soon as one graph is too narrow, so
                    // every later graph also uses the shorter length.
                    if (w <= DefaultLengthAxisX)
                        DefaultLengthAxisX = (int)(g.Width * 0.9f);
                    float gap = (w - DefaultLengthAxisX) / 2.0f;
                    float lft = g.AxisX.AxisOrigin.X;
                    g.AxisX.AxisOrigin = new PointF(g.Left + gap, g.AxisX.AxisOrigin.Y);
                    g.AxisY.AxisOrigin = new PointF(g.AxisY.AxisOrigin.X + g.AxisX.AxisOrigin.X - lft, g.AxisY.AxisOrigin.Y);
                    g.AxisX.AxisLength = DefaultLengthAxisX;
                }
            Repaint();
        }
        /// <summary>
        /// Centres each graph's Y axis vertically at the default length, then moves the X axis by
        /// however much the Y axis bottom moved, so the X axis stays at the bottom of the Y axis.
        /// </summary>
        public void ResetAxesY()
        {
            foreach (SolralixPage page in Pages)
                foreach (SolralixGraph g in page.Graphs)
                {
                    float h = g.Height;
                    if (h <= DefaultLengthAxisY)
                        DefaultLengthAxisY = (int)(g.Height * 0.9f);
                    // Example: height 80 and default 60 give a gap of 10, so the Y axis runs from
                    // Top + 10 to Top + 70 and the X axis shifts by the difference from the old
                    // bottom.
                    float gap = (h - DefaultLengthAxisY) / 2.0f;
                    float bottom = g.AxisY.AxisOrigin.Y + g.AxisY.AxisLength;
                    g.AxisY.AxisLength = DefaultLengthAxisY;
                    g.AxisY.AxisOrigin = new PointF(g.AxisY.AxisOrigin.X, g.Top + gap);
                    g.AxisX.AxisOrigin = new PointF(g.AxisX.AxisOrigin.X, g.AxisX.AxisOrigin.Y + g.AxisY.AxisOrigin.Y + g.AxisY.AxisLength - bottom);
                }
            Repaint();
        }

        /// <summary>
        /// Reads paper size and orientation from the form's page settings and resizes every page to
        /// match; if no settings can be obtained, a fixed 400 × 350 mm paper marked as not
        /// printable is used.
        /// </summary>
        internal void DeterminatePaperSettings()
        {
            System.Drawing.Printing.PageSettings ps = null;
            try
            {
                // Any failure to obtain page settings is treated like having none, and the
                // fallback paper is used below.
                ps = ParentForm.GetPageSettings();
            }
            catch (Exception)
            {
            }
            if (ps != null)
            {	//用紙設定の抽出
                // PaperSize reports hundredths of an inch, so 827 gives 8.27 in, which is about
                // 210.06 mm.
                PaperWidth = MmFromInch(ps.PaperSize.Width / 100.0f);	//mm
                PaperHeight = MmFromInch(ps.PaperSize.Height / 100.0f);	//mm
                PaperName = ps.PaperSize.PaperName;
                PaperOrientation = ps.Landscape ? "横" : "縦";

                // The width and height are swapped only when landscape is set but the reported
                // size is still portrait-shaped.
                if ((ps.Landscape) && (PaperWidth < PaperHeight))	//紙の向きを反映させる
                {
                    float xx;
                    xx = PaperWidth;
                    PaperWidth = PaperHeight;
                    PaperHeight = xx;
                }
            }
            else
            {	//印刷できない場合
                PaperWidth = 400.0f;
                PaperHeight = 350.0f;
                PaperName = "印刷不可";
                PaperOrientation = "横";
            }

            // Each page is resized and its graphs are laid out again for the new paper size.
            foreach (SolralixPage pg in Pages)
            {
                pg.Top = TopMargin;
                pg.Left = LeftMargin;
                pg.Width = PaperWidth - (LeftMargin + RightMargin);
                pg.Height = PaperHeight - (TopMargin + BottomMargin);
                pg.LocateGraphs();
            }

            if (CurrentPage != null)
            {
                DefaultLengthAxisX = (int)CurrentPage.Graphs[0].AxisX.AxisLength;
                DefaultLengthAxisY = (int)CurrentPage.Graphs[0].AxisY.AxisLength;
            }

            ScalePreviewPage();
            Repaint();
        }

        /// <summary>
        /// Binds the canvas to its form and panels. DPI is read before DeterminatePaperSettings,
        /// because that call scales the preview with the pixel conversions. Event handlers are
        /// attached last, once the state they use exists.
        /// </summary>
        internal void Initialize(FormDlg frm, Panel p, Panel PrevPanel, Panel PrevPage)
        {
            ParentForm = frm;
            m_Data.ResultGrid = frm.GetResultGrid();
            Window = p;
            PreviewWindow = PrevPanel;
            PreviewPage = PrevPage;

            // プレビューウィンドウの設定
            PreviewWindow.BackColor = this.Window.BackColor;
            // The preview height follows the main window's aspect ratio; for example, an 800×600
            // window with a preview 200 wide gives a preview 150 high.
            PreviewPage.BackColor = this.PageBackColor;
            PreviewWindow.Height = (int)(PreviewWindow.Width * ((float)Window.Height / (float)Window.Width));
            PreviewPage.Top = PreviewWindow.Top;
            PreviewPage.Left = PreviewWindow.Left;

            //ウィンドウリサイズ時対応用の変数を準備
            m_OrgWindowWidth = Window.Width;
            m_OrgWindowHeight = Window.Height;
            m_OrgPreviewWindowWidth = PrevPanel.Width;
            m_OrgPreviewWindowHeight = PrevPanel.Height;

            //パンマウスカーソル
            Assembly asm = Assembly.GetExecutingAssembly();
            // The pan cursor comes from an embedded resource named after the assembly, so the
            // resource must be built into the executing assembly.
            m_PanCursor = new Cursor(asm.GetManifestResourceStream(asm.GetName().Name + ".Images.H_MOVE.CUR"));

            // マウスウィンドウの解像度を取り出す
            Graphics owner = p.CreateGraphics();
            DpiX = owner.DpiX;
            DpiY = owner.DpiY;
            owner.Dispose();
            owner = null;

            // The shared title and page label are drawn without a frame or fill.
            SolralixPage.gTitle.Pen.Enabled = false;
            SolralixPage.gTitle.Brush.Enabled = false;

            SolralixPage.gPageLabel.Pen.Enabled = false;
            SolralixPage.gPageLabel.Brush.Enabled = false;

            DeterminatePaperSettings();

            MenuItem MenuItem;

            // 右クリックメニューの設定
            m_MenuR.MenuItems.Clear();
            // ラベルメニュー
            MenuItem = new MenuItem("文字ラベルの挿入\t(&I) ", new System.EventHandler(this.ContextMenuROnMouseClickLabel));
            m_MenuR.MenuItems.Add(MenuItem);
            // 編集
            MenuItem = new MenuItem("編集\t(&E) ", new System.EventHandler(this.ContextMenuROnMouseClick));
            m_MenuR.MenuItems.Add(MenuItem);

            // WindowのPaintイベント ハンドラ登録
            Window.Paint += new PaintEventHandler(this.Paint);
            // WindowのMouseDownイベント ハンドラ登録
            Window.MouseDown += new MouseEventHandler(MouseButtonDown);
            // WindowのMouseMoveイベント ハンドラ登録
            Window.MouseMove += new MouseEventHandler(MouseMove);
            // WindowのMouseUpイベント ハンドラ登録
            Window.MouseUp += new MouseEventHandler(MouseButtonUp);
            // WindowのMouseEnter ハンドラ登録
            Window.MouseEnter += new EventHandler(MouseEnter);
            // WindowのMouseLeave ハンドラ登録
            Window.MouseLeave += new EventHandler(MouseLeave);
            // WindowのPreviewKeyDownイベント ハンドラ登録
            Window.PreviewKeyDown += new PreviewKeyDownEventHandler(this.PreviewKeyDown);
            // WindowのSizeChangedイベント ハンドラ登録
            Window.SizeChanged += new EventHandler(SizeChanged);
            // WindowのMouseDoubleClickイベント ハンドラ登録
            Window.MouseDoubleClick += new MouseEventHandler(MouseDoubleClick);

            // PreviewWindowのイベントを登録
            PreviewWindow.MouseDown += new MouseEventHandler(PreviewWindow_MouseDown);
            PreviewPage.MouseDown += new MouseEventHandler(PreviewPage_MouseDown);
            PreviewWindow.MouseMove += new MouseEventHandler(PreviewWindow_MouseMove);
            PreviewPage.MouseMove += new MouseEventHandler(PreviewPage_MouseMove);
            PreviewWindow.MouseUp += new MouseEventHandler(PreviewWindow_MouseUp);
            PreviewPage.MouseUp += new MouseEventHandler(PreviewPage_MouseUp);

            ClearMousePoints();
            return;
        }

        #region コンテキストメニューイベント

        /// <summary>
        /// Opens the edit dialog for whatever the right-click picked and repaints only if the
        /// dialog reports a change.
        /// </summary>
        private void ContextMenuROnMouseClick(object sender, System.EventArgs e)
        {
            bool fChanged = false;
            // SolralixLegend is tested before SolralixTextBox because a legend is handled as a text box but
            // opens its dialog with false.
            if (m_SelectedObject is SolralixLegend)
                fChanged = ((SolralixTextBox)m_SelectedObject).Dialog(false);
            else if (m_SelectedObject is SolralixTextBox)
                fChanged = ((SolralixTextBox)m_SelectedObject).Dialog();
            else if (m_SelectedObject is SolralixBox)
                fChanged = ((SolralixBox)m_SelectedObject).Dialog();

            // The right-click state is cleared whether or not the dialog changed anything.
            m_ptMouseDownR = System.Drawing.Point.Empty;
            m_SelectedObject = null;

            if (fChanged)
                Repaint();
        }

        /// <summary>
        /// Creates a label at the right-clicked spot, converted from client pixels to page
        /// millimetres, and adds it to the current page only if its dialog is confirmed.
        /// </summary>
        private void ContextMenuROnMouseClickLabel(object sender, System.EventArgs e)
        {
            SolralixTextBox boxNew = new SolralixTextBox(CurrentPage);
            boxNew.Left = this.ClientToWorldX(m_ptMouseDownR.X);
            boxNew.Top = this.ClientToWorldY(m_ptMouseDownR.Y);
            boxNew.Texts.Add(FirstLabelString);
            m_ptMouseDownR = System.Drawing.Point.Empty;
            m_SelectedObject = null;
            if (boxNew.Dialog())
            {
                this.CurrentPage.Labels.Add(boxNew);
                Repaint();
            }
        }

        #endregion

        /// <summary>
        /// Drawing needs at least one page; Paint hides the preview panels when this is false.
        /// </summary>
        internal bool CanDraw()
        {
            if (Pages.Count <= 0) return false;
            return true;
        }

        //用紙全体をプレビューウィンドウ内に収めるための設定
        //ページのサイズで初期設定した場合にはユーザの使用用紙設定を 反映することになる
        internal void ScalePreviewPage()
        {
            // Sizes the preview page so that its share of the preview window matches the page's
            // share of the main window, times Scale. For example, a 190 mm page at 96 DPI is about
            // 718 px; in an 800 px window with a 200 px preview that gives a 179 px wide preview
            // page at Scale 1.
            if (CurrentPage == null) return;

            // ミリメートル単位での違いをピクセルの違いに直す
            float ratioX = MmToPixelX(CurrentPage.Width) / Window.Width;
            float ratioY = MmToPixelY(CurrentPage.Height) / Window.Height;
            PreviewPage.Width = (int)(PreviewWindow.Width * ratioX * this.Scale);
            PreviewPage.Height = (int)(PreviewWindow.Height * ratioY * this.Scale);
        }

        // ウィンドウサイズ変更時の処理
        private void SizeChanged(object sender, System.EventArgs e)
        {
            // Scales the preview window by how much the main window has grown or shrunk since
            // Initialize; for example, a window twice as wide doubles the original preview width.
            float xRatio = Window.Width / m_OrgWindowWidth;
            float yRatio = Window.Height / m_OrgWindowHeight;
            PreviewWindow.Width = (int)(m_OrgPreviewWindowWidth * xRatio);
            PreviewWindow.Height = (int)(m_OrgPreviewWindowHeight * yRatio);
            ScalePreviewPage();
        }

        //
        // プレビューウィンドウにでの描画処理
        //
        private void PreviewPage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clearing the press point makes later moves measure from the control's origin until
            // the next press.
            m_ptPreviewPageMouseDown = Point.Empty;
        }
        private void PreviewWindow_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            m_ptPreviewWindowMouseDown = Point.Empty;
        }

        // プレビューウィンドウ処理
        // プレビューページを動かすと表示位置を動かす
        private void PreviewPage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Moves the preview page by the drag delta. Since e.Location is relative to the page
            // control itself, the grab point stays under the cursor. The preview offset is then
            // turned into a WindowOrigin in millimetres.
            if (e.Button != MouseButtons.Left) return;

            // プレビューページを移動させる
            float x, y;
            x = e.Location.X - m_ptPreviewPageMouseDown.X;
            y = e.Location.Y - m_ptPreviewPageMouseDown.Y;
            if (x == 0.0 && y == 0.0) return;
            PreviewPage.Location = new Point(PreviewPage.Location.X + (int)x, PreviewPage.Location.Y + (int)y);
            // 表示領域を求める
            x = PreviewPage.Left - PreviewWindow.Left;
            y = PreviewPage.Top - PreviewWindow.Top;

            // システムウィンドウ領域を求める
            float xRate = (float)Window.Width / PreviewWindow.Width;
            float yRate = (float)Window.Height / PreviewWindow.Height;

            // ウィンドウオリジンに対応する長さを求める
            WindowOrigin = new PointF(MmFromPixelX(x * xRate), MmFromPixelY(y * yRate));

            this.Repaint();
        }

        // プレビューウィンドウ自体を動かす
        private void PreviewWindow_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Moves the preview window and page together by the same amount, so their relative
            // offset, and with it the view position, does not change.
            if (e.Button != MouseButtons.Left) return;
            int x, y;

            x = e.Location.X - m_ptPreviewWindowMouseDown.X;
            y = e.Location.Y - m_ptPreviewWindowMouseDown.Y;
            PreviewWindow.Location = new Point(PreviewWindow.Location.X + x, PreviewWindow.Location.Y + y);
            PreviewPage.Location = new Point(PreviewPage.Location.X + x, PreviewPage.Location.Y + y);
        }

        private void PreviewPage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            m_ptPreviewPageMouseDown = e.Location;
        }

        private void PreviewWindow_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            m_ptPreviewWindowMouseDown = e.Location;
        }

        // マウス操作中に邪魔なRect情報をクリアする(イベント間に効果が持続するため邪魔な場合がある)
        private void ClearMousePoints()
        {
            // Resets the mouse points to Point.Empty, the value MouseMove and MouseButtonUp read
            // as no press.
            m_ptMouseDownR = Point.Empty;
            m_ptMouseDownL = Point.Empty;
            m_ptCurrMouse = Point.Empty;
            m_ptPrevMouse = Point.Empty;
        }

        /// <summary>
        /// 遅延処理
        /// </summary>
        public void Repaint()
        {
            // Coalesces requests: once an Invalidate is pending, further calls do nothing until
            // Paint clears m_fPainted in its finally block.
            if (m_fPainted) return;

            m_fPainted = true;
            Window.Invalidate();
        }

        // 画像上にグラフィックスを再構成し、クリップボードにコピーする
        public void DrawOnBitmapAndCopyToClipboard()
        {
            // Renders the current page at screen DPI into a bitmap sized to the page plus margins
            // and puts it on the clipboard; any error is shown on the form's status line.
            try
            {
                if (CurrentPage == null) return;
                Bitmap bmp = new Bitmap((int)(MmToPixelX(CurrentPage.Width + LeftMargin + RightMargin)), (int)(MmToPixelY(CurrentPage.Height + TopMargin + BottomMargin)));
                Graphics g = Graphics.FromImage(bmp);
                SetMillimetreUnit(g);
                PaintPage(g, CurrentPage);
                // Passing true asks the clipboard to keep the image after the application exits.
                Clipboard.SetDataObject(bmp, true);
                g.Dispose();
            }
            catch (Exception e)
            {
                ParentForm.ShowStatusInfo(e.Message);
            }
        }

        // Metafile上にグラフィックスを再構成し、クリップボードにコピーする
        public void DrawOnMetafileAndCopyToClipboard()
        {
            // Records the page into a metafile backed by a memory stream, puts it on the clipboard
            // through the helper, then closes the stream.
            try
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                Metafile mf = DrawMetafileOnStream(stream);
                if (mf != null)
                    // Metafileをクリップボードに出力
                    ClipboardMetafileHelper.PutEnhMetafileOnClipboard(Window.Handle, mf);
                stream.Close();
            }
            catch (Exception e)
            {
                ParentForm.ShowStatusInfo(e.Message);
            }
        }

        /// <summary>
        /// Metafileをストリーム上に作製する
        /// </summary>
        /// <param name="s">MetafileのためのStream</param>
        /// <returns>描画済みのMetafileクラス</returns>
        internal Metafile DrawMetafileOnStream(System.IO.Stream s)
        {
            // Creates a metafile that takes its reference device from the window's HDC and draws
            // the current page into it in millimetres; on an error a message box is shown and the
            // metafile as it stands is returned, which may be null.
            Metafile mf = null;
            Graphics g = null;
            try
            {
                g = this.Window.CreateGraphics();
                // DPI is captured before this Graphics is disposed, because the metafile's own
                // Graphics is scaled with these values below.
                float dpiX = g.DpiX, dpiY = g.DpiY;
                IntPtr ptr = g.GetHdc();
                mf = new Metafile(s, ptr);
                g.ReleaseHdc(ptr);
                g.Dispose();

                g = Graphics.FromImage(mf);
                // Millimetres at the resolution of the reference device context: a Graphics on a
                // metafile reports DpiX 0 under libgdiplus.
                g.PageUnit = GraphicsUnit.Pixel;
                g.ScaleTransform(dpiX / 25.4F, dpiY / 25.4F);
                PaintPage(g, CurrentPage);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "ERROR:DrawMetafileへの描画");
            }
            finally
            {
                g.Dispose();
            }
            return (mf);
        }

        /// <summary>
        /// Paints the current page in millimetre units, with WindowOrigin applied before Scale.
        /// Errors are caught and shown on the status line, and the finally block re-enables
        /// Repaint.
        /// </summary>
        private void Paint(object sender, PaintEventArgs e)
        {
            string s = null;
            Graphics g = e.Graphics;

            try
            {
                // With no pages, the preview panels are hidden and the view is reset without
                // requesting another paint from inside this handler.
                if (!CanDraw())	// page being selected
                {
                    PreviewPage.Visible = false;
                    PreviewWindow.Visible = false;
                    ResetPosition(false);
                    ParentForm.ShowStatusInfo(s);
                    return;
                }

                // Transform order decides the mapping: millimetre units first, then the origin
                // offset, then Scale, so a world point w lands at w × Scale + origin millimetres,
                // which is what ClientFromWorldX/Y compute.
                SetMillimetreUnit(g);
                g.TranslateTransform(WindowOrigin.X, WindowOrigin.Y);
                g.ScaleTransform(Scale, Scale);

                // 影の描画
                if ((CurrentPage != null) && (CurrentPage.Pen.Enabled || CurrentPage.Brush.Enabled))
                {
                    SolralixBox box = CurrentPage;
                    g.FillRectangle(Brushes.Gray, box.Right, box.Top + 2.0F, 2.0F, box.Height);
                    g.FillRectangle(Brushes.Gray, box.Left + 2.0F, box.Bottom, box.Width, 2.0F);
                }

                PaintPage(g, CurrentPage);
                PreviewPage.Visible = true;
                PreviewWindow.Visible = true;

                ParentForm.SetAxesLength(DefaultLengthAxisX, DefaultLengthAxisY);
            }
            catch (Exception x)
            {
                s = x.Message;
            }
            finally
            {
                m_fPainted = false;
            }
            // s stays null when painting succeeds, so a successful paint passes null to the status
            // line.
            ParentForm.ShowStatusInfo(s);
        }

        /// <summary>
        /// Moves the view back to origin (0,0) and lines the preview page up with the preview
        /// window's corner; the one-argument form lets Paint skip the repaint.
        /// </summary>
        internal void ResetPosition()
        {
            ResetPosition(true);
        }

        internal void ResetPosition(bool fPaint)
        {
            ResetPosition(fPaint, 0.0f, 0.0f);
        }

        internal void ResetPosition(bool fPaint, float x, float y)
        {
            WindowOrigin = new PointF(x, y);
            PreviewPage.Left = PreviewWindow.Left;
            PreviewPage.Top = PreviewWindow.Top;
            if (fPaint)
                Repaint();
        }

        /// <summary>
        /// Pans the view by the pixel difference between two client points.
        /// </summary>
        internal void MoveGraph(Point ptPrev, Point ptCur)
        {
            float dx = ptCur.X - ptPrev.X;
            float dy = ptCur.Y - ptPrev.Y;
            MoveGraph(dx, dy);
        }

        /// <summary>
        /// Adds the pixel delta, converted to millimetres, to the origin, then places the preview
        /// page from the new origin. For example, an origin of 25.4 mm is 96 px at 96 DPI, which
        /// becomes a 24 px offset when the preview is a quarter of the window's width.
        /// </summary>
        internal void MoveGraph(float dx, float dy)
        {
            if ((dx == 0) && (dy == 0)) return;

            m_WindowOrigin.X += SolralixCanvas.MmFromPixelX(dx);
            m_WindowOrigin.Y += SolralixCanvas.MmFromPixelY(dy);

            dx = MmToPixelX(WindowOrigin.X);
            dy = MmToPixelY(WindowOrigin.Y);
            float xRatio = (float)PreviewWindow.Width / Window.Width;
            float yRatio = (float)PreviewWindow.Height / Window.Height;

            PreviewPage.Left = PreviewWindow.Left + (int)(dx * xRatio);
            PreviewPage.Top = PreviewWindow.Top + (int)(dy * yRatio);
            Repaint();
        }

        /// <summary>
        /// Places the preview page from the current WindowOrigin with the same mapping as
        /// MoveGraph, without changing the origin or repainting.
        /// </summary>
        internal void LocatePreview()
        {
            float x, y;
            x = MmToPixelX(WindowOrigin.X);
            y = MmToPixelY(WindowOrigin.Y);
            float xRatio = (float)PreviewWindow.Width / Window.Width;
            float yRatio = (float)PreviewWindow.Height / Window.Height;

            PreviewPage.Left = PreviewWindow.Left + (int)(x * xRatio);
            PreviewPage.Top = PreviewWindow.Top + (int)(y * yRatio);
        }

        /// <summary>
        /// コンテキストのページを描画する
        /// </summary>
        /// <param name="g">描画対象のグラフィックコンテキスト</param>
        /// <param name="page">描画対象のページ</param>
        /// <returns>成否情報</returns>
        internal bool PaintPage(Graphics g, SolralixPage page)
        {
            // Lends g to the shared PageGraphics only while the page draws, then clears it, so
            // nothing keeps a Graphics that the caller will dispose.
            if (page == null) return false;

            PageGraphics.Graphics = g;
            page.Draw(PageGraphics);
            PageGraphics.Graphics = null;

            return (true);
        }

        #region static 座標変換メソッド

        /// <summary>
        /// Inverse of ClientFromWorldX: pixels to millimetres, minus the origin, all divided by
        /// Scale. For example, at 96 DPI with Scale 2 and origin 10 mm, client x 96 gives 12.7 − 5
        /// = 7.7 mm.
        /// </summary>
        public float ClientToWorldX(float x)
        {
            x = MmFromPixelX(x / Scale) - (WindowOrigin.X / Scale);
            return (x);
        }

        /// <summary>
        /// Applies Scale and then the origin in millimetres, then converts to pixels; 7.7 mm at
        /// Scale 2 with origin 10 gives 25.4 mm, which is 96 px at 96 DPI.
        /// </summary>
        public float ClientFromWorldX(float x)
        {
            x = MmToPixelX(x * Scale + WindowOrigin.X);
            return (x);
        }

        public float ClientToWorldY(float y)
        {
            y = MmFromPixelY(y / Scale) - (WindowOrigin.Y / Scale);
            return (y);
        }

        public float ClientFromWorldY(float y)
        {
            y = MmToPixelY(y * Scale + WindowOrigin.Y);
            return (y);
        }

        /// <summary>
        /// 25.4 mm per inch; for example, 8.5 in becomes 215.9 mm.
        /// </summary>
        public static float MmFromInch(float inch)
        {
            return (inch * 25.4F);
        }

        public static float MmToInch(float mm)
        {
            return (mm / 25.4F);
        }

        // Draws in millimetres as pixels scaled by DPI/25.4 instead of PageUnit = Millimeter:
        // libgdiplus (Mono) leaves PageUnit out of text positions and MeasureString, so texts
        // piled up at the top left. Texts use SolralixFont.ToPage fonts; call before other
        // transforms.
        public static void SetMillimetreUnit(Graphics g)
        {
            // At 96 DPI the scale is about 3.78 px per mm, so a 10 mm line is drawn about 37.8 px
            // long.
            g.PageUnit = GraphicsUnit.Pixel;
            g.ScaleTransform(g.DpiX / 25.4F, g.DpiY / 25.4F);
        }

        /// <summary>
        /// These overloads use the static screen DPI from Initialize; the ones taking a Graphics
        /// use that device's DPI instead, as ResetPages does for text measured on its own Graphics.
        /// </summary>
        public static float MmFromPixelX(float px)
        {
            return (px / DpiX * 25.4F);
        }

        public static float MmFromPixelY(float px)
        {
            return (px / DpiY * 25.4F);
        }

        public static float MmFromPixelX(float px, Graphics g)
        {
            return (px / g.DpiX * 25.4F);
        }

        public static float MmFromPixelY(float px, Graphics g)
        {
            return (px / g.DpiY * 25.4F);
        }

        public static float MmToPixelX(float mm)
        {
            return (mm * DpiX / 25.4F);
        }

        public static float MmToPixelY(float mm)
        {
            return (mm * DpiY / 25.4F);
        }

        public static float MmToPixelX(float mm, Graphics g)
        {
            return (mm * g.DpiX / 25.4F);
        }

        public static float MmToPixelY(float mm, Graphics g)
        {
            return (mm * g.DpiY / 25.4F);
        }

        #endregion 座標変換メソッド

        #region マウスイベント

        //マウスリーブ
        private void MouseLeave(Object sender, System.EventArgs e)
        {
        }

        // マウスエンター
        private void MouseEnter(Object sender, System.EventArgs e)
        {
        }

        // ポイントされたオブジェクトの取得
        private Object GetPointedObject(Point pt)
        {
            // Falls back to the page when the hit test finds no part, so pressing on empty space
            // picks the page, which starts panning; null comes back only when there is no current
            // page.
            SolralixPage page = CurrentPage;
            if (page == null)
                return null;

            PointF pf = new PointF(ClientToWorldX(pt.X), ClientToWorldY(pt.Y));
            Object o = page.HitTest(pf);

            if (o != null)
                return o;
            else
                return page;
        }

        // クライアント座標系からシステム座標系に矩形座標値を変換
        private Rectangle CanvasRectangle(RectangleF rcF)
        {
            // Maps both world corners to client pixels and then to screen coordinates; width and
            // height are the differences between the corners.
            Point p1 = Window.PointToScreen(new Point((int)ClientFromWorldX((float)rcF.Left), (int)ClientFromWorldY(rcF.Top)));
            Point p2 = Window.PointToScreen(new Point((int)ClientFromWorldX(rcF.Right), (int)ClientFromWorldY(rcF.Bottom)));
            return new Rectangle(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
        }

        // マウスダブルクリック
        private void MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a left double-click on an object implementing ISellaRex opens its dialog, and
            // the view is repainted only when the dialog reports a change.
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // 左ダブルクリック
                Point pt = e.Location;
                m_SelectedObject = GetPointedObject(pt);
                if (m_SelectedObject == null)
                    return;
                if (m_SelectedObject is ISellaRex)
                {
                    if (((ISellaRex)m_SelectedObject).Dialog())
                        Repaint();
                }
            }
        }

        // マウスダウン
        private void MouseButtonDown(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Old press points are cleared first, so a stale point from an earlier gesture cannot
            // drive this one.
            ClearMousePoints();

            // マウス座標の登録
            Point ptCurrent = e.Location;
            m_ptPrevMouse = ptCurrent;
            m_ptCurrMouse = ptCurrent;
            // フォーカスをもらう
            Window.Focus();

            if (e.Button == MouseButtons.Left)
            {
                // 左クリック

                // ポイントされたオブジェクトの取得
                m_SelectedObject = GetPointedObject(ptCurrent);
                if (m_SelectedObject == null)
                    return;

                // マウスダウン座標の登録
                m_ptMouseDownL = ptCurrent;

                // Picking the page starts panning: the pan cursor is shown and the page's
                // client-pixel rectangle is tracked, with no parent limits.
                if (m_SelectedObject is SolralixPage)
                {
                    // ページを移動するモード
                    // マウスカーソルの変更
                    Cursor.Current = m_PanCursor;
                    SolralixPage p = (SolralixPage)m_SelectedObject;
                    Rectangle rc = new Rectangle(
                      (int)ClientFromWorldX(p.Left),
                      (int)ClientFromWorldY(p.Top),
                      (int)(MmToPixelX(p.Width * Scale)),
                      (int)(MmToPixelY(p.Height * Scale))
                      );
                    ReverseRectangle(rc);
                    m_SelectedRectangle = rc;
                    m_ParentRectangle = Rectangle.Empty;
                }
                else
                {
                    // オブジェクトのマウスダウン処理
                    Cursor.Current = Cursors.Hand;
                    // Any other pick must be a SolralixBox whose Parent is also a SolralixBox; the
                    // parent's client rectangle becomes the limit MouseMove clamps the drag to.
                    SolralixBox p = (SolralixBox)m_SelectedObject;
                    Rectangle rc = new Rectangle(
                      (int)ClientFromWorldX(p.Left),
                      (int)ClientFromWorldY(p.Top),
                      (int)(MmToPixelX(p.Width * Scale)),
                      (int)(MmToPixelY(p.Height * Scale))
                      );
                    ReverseRectangle(rc);
                    m_SelectedRectangle = rc;
                    // 親オブジェクトの候補矩形
                    p = (SolralixBox)p.Parent;
                    m_ParentRectangle = new Rectangle(
                      (int)ClientFromWorldX(p.Left),
                      (int)ClientFromWorldY(p.Top),
                      (int)(MmToPixelX(p.Width * Scale)),
                      (int)(MmToPixelY(p.Height * Scale))
                      );
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // ポイントされたオブジェクトの取得
                m_SelectedObject = GetPointedObject(ptCurrent);
                // The right-press point is kept because the label menu item places its new label
                // there.
                if (m_SelectedObject == null)
                    return;

                // マウスダウン座標の登録
                m_ptMouseDownR = ptCurrent;
                // メニュー表示
                m_MenuR.Show((Control)Window, ptCurrent);
            }
        }

        // システム座標系からクライアント座標系に矩形座標値を変換
        private void ReverseRectangle(Rectangle rc)
        {
            Rectangle rcC = new Rectangle(0, 0, Window.Width, Window.Height);
            Point pt = Window.PointToScreen(new Point(rc.Left, rc.Top));
            rc.X = pt.X + ParentForm.DevX;
            rc.Y = pt.Y + ParentForm.DevY;
        }

        // マウスムーブ
        private void MouseMove(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Deltas are measured from the previous move, not from the press point; MouseButtonUp
            // uses the press point for the total drag.
            Point ptCurrent = e.Location;
            int dx = ptCurrent.X - m_ptCurrMouse.X;
            int dy = ptCurrent.Y - m_ptCurrMouse.Y;

            // マウスの移動量が0ならリターン
            if (dx == 0 && dy == 0) return;

            // マウス座標の更新
            m_ptPrevMouse = m_ptCurrMouse;
            m_ptCurrMouse = ptCurrent;

            if (e.Button == MouseButtons.Left)
            {
                // 左クリック
                if (m_ptMouseDownL == Point.Empty)
                    return;

                if (m_SelectedObject != null)
                {
                    // Pages and graphs move freely here, because releasing them pans the view
                    // rather than moving an object.
                    if ((m_SelectedObject is SolralixPage) || (m_SelectedObject is SolralixGraph))
                    {
                        ReverseRectangle(m_SelectedRectangle);
                        m_SelectedRectangle.Offset(dx, dy);
                        ReverseRectangle(m_SelectedRectangle);
                    }
                    else
                    {
                        ReverseRectangle(m_SelectedRectangle);
                        Rectangle rc = m_SelectedRectangle;
                        // 水平テスト
                        if ((rc.Left + dx) < m_ParentRectangle.Left)
                            dx = m_ParentRectangle.Left - rc.Left;	// 左超え
                        if ((rc.Right + dx) > m_ParentRectangle.Right)
                            dx = m_ParentRectangle.Right - rc.Right;	// 右超え
                        // 垂直テスト
                        if ((rc.Top + dy) < m_ParentRectangle.Top)
                            dy = m_ParentRectangle.Top - rc.Top;	// 上超え
                        if ((rc.Bottom + dy) > m_ParentRectangle.Bottom)
                            dy = m_ParentRectangle.Bottom - rc.Bottom;	// 下超え

                        m_SelectedRectangle.Offset(dx, dy);
                        ReverseRectangle(m_SelectedRectangle);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (m_ptMouseDownR == Point.Empty)
                    return;
            }
        }

        // マウスアップ
        private void MouseButtonUp(Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            //マウス座標の更新
            Point ptCurrent = e.Location;
            // The release point becomes the current point, which the pan branch below compares
            // with the press point.
            m_ptPrevMouse = m_ptCurrMouse;
            m_ptCurrMouse = ptCurrent;

            Cursor.Current = Cursors.Default;

            if (e.Button == MouseButtons.Left)
            {
                // マウスオブジェクトの移動処理
                if (m_SelectedObject == null)
                {
                    ClearMousePoints();
                    return;
                }

                // Dragging a page or a graph pans the view by the whole drag, converted to
                // millimetres, and the preview page follows.
                if ((m_SelectedObject is SolralixPage) || (m_SelectedObject is SolralixGraph))
                {
                    //ページの移動の場合
                    float xsa = (float)(m_ptCurrMouse.X - m_ptMouseDownL.X);
                    float ysa = (float)m_ptCurrMouse.Y - m_ptMouseDownL.Y;
                    xsa = MmFromPixelX(xsa);
                    ysa = MmFromPixelY(ysa);
                    m_WindowOrigin.X += xsa; // 視点位置の補正
                    m_WindowOrigin.Y += ysa;
                    m_SelectedObject = null;
                    m_SelectedRectangle = Rectangle.Empty;
                    //プレビューを移動させる。
                    LocatePreview();
                }
                else
                {
                    //オブジェクトの移動の場合
                    // Undoデータを記録しておく
                    SetUndo((SolralixBox)m_SelectedObject);
                    if (m_SelectedObject is SolralixPlotArea)
                    {
                        SolralixPlotArea _obj = m_SelectedObject as SolralixPlotArea;
                        // A plot area moves to the world position of the rectangle's top-left,
                        // while an axis moves by the offset between that position and its current
                        // Left/Top.
                        float l = ClientToWorldX(m_SelectedRectangle.Left);
                        float t = ClientToWorldY(m_SelectedRectangle.Top);
                        _obj.MoveArea(l, t);
                    }
                    else if (m_SelectedObject is SolralixAxis)
                    {
                        SolralixAxis _obj = (SolralixAxis)m_SelectedObject;
                        float l = ClientToWorldX(m_SelectedRectangle.Left) - _obj.Left;
                        float t = ClientToWorldY(m_SelectedRectangle.Top) - _obj.Top;
                        _obj.MoveBy(l, t);
                    }
                    else
                    {
                        SolralixBox _obj = (SolralixBox)m_SelectedObject;
                        _obj.MoveTo(ClientToWorldX(m_SelectedRectangle.Left), ClientToWorldY(m_SelectedRectangle.Top));
                    }
                    m_SelectedObject = null;
                    m_SelectedRectangle = Rectangle.Empty;
                    m_ParentRectangle = Rectangle.Empty;
                }
                //再描画
                ClearMousePoints();
                Repaint();
            }
            else if (e.Button == MouseButtons.Right)
            {
                // マウス右クリック時
                if (m_ptMouseDownR == Point.Empty)
                    return;
                // A right release only clears the press point; the context menu does the rest.
                m_ptMouseDownR = Point.Empty;
            }
        }

        #endregion マウスイベント

        #region キーボードイベント

        // ビューポート移動
        private void PreviewKeyDown(Object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
        {
            // Keys act on the view: Escape cancels a drag in progress, Ctrl+Z swaps the last move,
            // the arrows pan the origin, and Ctrl+C copies the page as a bitmap.
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    m_ptMouseDownL = Point.Empty;
                    m_ptMouseDownR = Point.Empty;
                    if (!m_SelectedRectangle.IsEmpty)
                    {
                        ReverseRectangle(m_SelectedRectangle);
                        m_SelectedRectangle = Rectangle.Empty;
                    }
                    m_SelectedObject = null;
                    ClearMousePoints();
                    Cursor.Current = Cursors.Default;
                    break;
                case Keys.Z:
                    // Undo機能
                    if (!e.Control)
                        break;
                    DoUndo();
                    break;
                case Keys.Up:
                    // 方向キー処理
                    {
                        PointF pf = WindowOrigin;
                        float x = pf.X; float y = WindowOrigin.Y - Window.Height / 40;
                        WindowOrigin = new PointF(x, y);
                    }
                    // Setting IsInputKey makes the arrow keys reach the panel's key handling
                    // instead of moving focus between controls.
                    e.IsInputKey = true;
                    Repaint();
                    break;
                case Keys.Down:
                    {
                        PointF pf = WindowOrigin;
                        float x = pf.X; float y = WindowOrigin.Y + Window.Height / 40;
                        WindowOrigin = new PointF(x, y);
                    }
                    e.IsInputKey = true;
                    Repaint();
                    break;
                case Keys.Left:
                    {
                        PointF pf = WindowOrigin;
                        float x = pf.X - Window.Height / 40; float y = WindowOrigin.Y;
                        WindowOrigin = new PointF(x, y);
                    }
                    e.IsInputKey = true;
                    Repaint();
                    break;
                case Keys.Right:
                    {
                        PointF pf = WindowOrigin;
                        float x = pf.X + Window.Height / 40; float y = WindowOrigin.Y;
                        WindowOrigin = new PointF(x, y);
                    }
                    e.IsInputKey = true;
                    Repaint();
                    break;
                case Keys.C:
                    // クリップボード処理
                    if (!e.Control)
                        break;
                    // Ctrl+C copies a bitmap; the metafile copy is reached only through its public
                    // method.
                    DrawOnBitmapAndCopyToClipboard();
                    break;
            }
        }

        #endregion キーボードイベント
    }
}
