/*
 * Drives SellaRexBox end to end. Decay builds a small Euler model whose values are known exactly
 * (x = 0.9^k). Each test runs that model over a time range, then inspects the result grid, the
 * pages and graphs of the canvas, saved and reloaded layouts, a dragged legend, how graphs fill
 * pages, and an empty run. Picture renders the current page to PNG bytes so two drawings can be
 * compared byte for byte. Drawing has side effects the tests depend on: it sizes legends and sets
 * axis ranges. Layouts are saved and loaded through the static SolralixCanvas.ParentForm.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SellaRex;
using Solralix;
using Xunit;

namespace Sytator.Tests {
    public class SellaRexTests {
        /// <summary>x' = -x, x(0) = 1 (Euler, so x(k h) = 0.9^k with h = 0.1) and y = 2x, both printed, and
        /// each name of <paramref name="more"/> printed as 2x too ("z\nup" and "z\ndown" share the graph "z").</summary>
        static Processor Decay(params string[] more) {
            // This is a static switch, so it stays set for every later test.
            Processor.Silent = true;
            // Euler with h = 0.1 gives x_{k+1} = x_k + 0.1·(−x_k) = 0.9·x_k, which is the 0.9^k
            // the tests check.
            Processor pr = new Processor("decay") { UseMklSolver = false, IntegrationMethod = INTEGRATOR.EULER };
            Variable x = new Variable(pr, "x", USERFLAG.INTEGRATED | USERFLAG.PRINT_EVERY_TIME, 1.0);
            Variable dx = new Variable(pr, "dx", USERFLAG.NULL, 0.0, x);
            // s[1] is the value of the first variable listed as a dependency (x), as y = 2·s[1]
            // shows.
            dx.ComputeValueAt = (p, s, t, h) => -s[1];
            x.SetRightSideVariables(dx);
            Variable y = new Variable(pr, "y", USERFLAG.PRINT_EVERY_TIME, 0.0, x);
            y.ComputeValueAt = (p, s, t, h) => 2.0 * s[1];
            foreach (string name in more)
                new Variable(pr, name, USERFLAG.PRINT_EVERY_TIME, 0.0, x).ComputeValueAt = y.ComputeValueAt;
            // The evaluation order must be determined successfully before the model can be run.
            Assert.Equal(RESULT.OK, pr.DeterminateOrder());
            return pr;
        }

        /// <summary>The current page drawn as the canvas draws it (millimetres), as PNG bytes.</summary>
        static byte[] Picture(SolralixCanvas c) {
            using (Bitmap bmp = new Bitmap(800, 700))
            using (MemoryStream ms = new MemoryStream()) {
                using (Graphics g = Graphics.FromImage(bmp)) {
                    g.Clear(Color.White);
                    // The page is painted in millimetre units at half scale onto the fixed 800×700
                    // bitmap.
                    SolralixCanvas.SetMillimetreUnit(g);
                    g.ScaleTransform(0.5f, 0.5f);
                    c.PaintPage(g, c.CurrentPage);
                }
                // PNG bytes let Assert.Equal compare two drawings exactly.
                bmp.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        [Fact]
        public void ShowRunsTheModelAndOpensTheViewerOnItsGraphs() {
            SellaRexBox box = new SellaRexBox();
            box.FirstPage = OPEN_PAGE.PAGE_GRAPH;
            using (var d = new Dialogs()) {
                Processor pr = Decay();
                // The viewer window is modal; the Dialogs timer closes it and records its title
                // with empty text.
                box.Show(null, pr, 0.0, 1.0, 0.1);
                Assert.Contains("SellaRex - decay|", d.Seen);
                Assert.DoesNotContain(d.Seen, s => s.StartsWith("SellaRex メッセージ"));
            }
            // One graph (one page) per printed variable; drawing sets the axes to the data range.
            Assert.Equal(new[] { "x", "y" }, box.Canvas.Pages.Select(p => p.Graphs[0].ID));
            // The picture is discarded: the page is drawn only so the axes take the data range.
            Picture(box.Canvas);
            SolralixGraph graph = box.Canvas.Pages[0].Graphs[0];
            Assert.Equal(0f, graph.AxisX.Min);
            Assert.Equal(1f, graph.AxisX.Max, 6);
            // The lowest x is at t = 1 after ten steps: 0.9^10 ≈ 0.3487.
            Assert.Equal(Math.Pow(0.9, 10), graph.AxisY.Min, 6);
            Assert.Equal(1f, graph.AxisY.Max);
        }

        [Fact]
        public void RunSamplesEveryStepAndAppendsALaterRun() {
            SellaRexBox box = new SellaRexBox();
            using (var d = new Dialogs()) {
                Processor pr = Decay();
                box.Run(pr, 0.0, 1.0, 0.1);
                DataGridView grid = box.Canvas.Data.ResultGrid;
                Assert.Equal(new[] { "時間", "x", "y" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // Eleven rows, one each for t = 0, 0.1, …, 1.0.
                Assert.Equal(11, grid.Rows.Count);
                for (int k = 0; k <= 10; k++) {
                    DataGridViewCellCollection r = grid.Rows[k].Cells;
                    Assert.Equal(0.1 * k, double.Parse((string)r[0].Value), 12);
                    Assert.Equal(Math.Pow(0.9, k), double.Parse((string)r[1].Value), 12);
                    Assert.Equal(2.0 * Math.Pow(0.9, k), double.Parse((string)r[2].Value), 12);
                }
                // Run keeps the rows of the earlier run (it sets ClearSamplingData = false).
                box.Run(pr, 1.0, 2.0, 0.1);
                Assert.Equal(22, grid.Rows.Count);
                Assert.Equal(2.0, double.Parse((string)grid.Rows[21].Cells[0].Value), 12);
                // Row 21 is t = 2, twenty steps in all, so x = 0.9^20.
                Assert.Equal(Math.Pow(0.9, 20), double.Parse((string)grid.Rows[21].Cells[1].Value), 12);
                Assert.DoesNotContain(d.Seen, s => s.StartsWith("SellaRex"));
            }
        }

        [Fact]
        public void LayoutSavedThroughDioLoadsBackToTheSamePicture() {
            SellaRexBox box = new SellaRexBox(), other = new SellaRexBox();
            using (var d = new Dialogs()) box.Run(Decay(), 0.0, 1.0, 0.1);
            SolralixGraph g = box.Canvas.Pages[0].Graphs[0];
            // Moving the legend and changing the format make the saved layout differ from the
            // default.
            g.Legend.MoveTo(g.Left + 5, g.Top + 5);
            g.AxisY.ValueFormat = "F3";
            string file = Path.GetTempFileName();
            try {
                SolralixCanvas.ParentForm.SaveLayout(file);
                byte[] saved = Picture(box.Canvas);
                // A second viewer on the same model starts with the default layout.
                using (var d = new Dialogs()) other.Run(Decay(), 0.0, 1.0, 0.1);
                // Before loading, the second viewer draws the default layout, so its picture must
                // differ.
                Assert.NotEqual(saved, Picture(other.Canvas));
                SolralixCanvas.ParentForm.LoadLayout(file);
                // After loading, the picture matches the saved one byte for byte.
                Assert.Equal(saved, Picture(other.Canvas));
            } finally {
                File.Delete(file);
            }
        }

        /// <summary>A legend dragged right, then left past its graph's left edge, stops at that edge.</summary>
        [Fact]
        public void DraggedLegendStopsAtTheLeftEdgeOfItsGraph() {
            SellaRexBox box = new SellaRexBox();
            using (var d = new Dialogs()) box.Run(Decay(), 0.0, 1.0, 0.1);
            SolralixCanvas c = box.Canvas;
            Picture(c);                                   // drawing sizes the legend
            SolralixLegend legend = c.Pages[0].Graphs[0].Legend;
            SolralixBox parent = (SolralixBox)legend.Parent;
            // These are the client coordinates of the legend's centre, where the drag starts.
            int x = (int)c.ClientFromWorldX(legend.Left + legend.Width / 2), y = (int)c.ClientFromWorldY(legend.Top + legend.Height / 2);
            int edge = (int)c.ClientFromWorldX(parent.Left);
            // The non-public mouse handlers are invoked by reflection with a null sender. The drag
            // moves 60 pixels right, then 100 pixels left of the graph's edge, and releases there.
            foreach (var step in new[] { Tuple.Create("MouseButtonDown", x), Tuple.Create("MouseMove", x + 60),
                                         Tuple.Create("MouseMove", edge - 100), Tuple.Create("MouseButtonUp", edge - 100) })
                typeof(SolralixCanvas).GetMethod(step.Item1, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(c, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, step.Item2, y, 0) });
            // The half-unit range absorbs rounding between client and world coordinates.
            Assert.InRange(legend.Left, parent.Left - 0.5f, parent.Left + 0.5f);
        }

        [Fact]
        public void GraphsFillEachPageBeforeTheNext() {
            SellaRexBox box = new SellaRexBox();
            // Two graph rows per page, so pages hold at most two graphs.
            box.Canvas.GraphsY = 2;
            using (var d = new Dialogs()) box.Run(Decay("w", "v", "z\nup", "z\ndown"), 0.0, 1.0, 0.1);
            // Five graphs (x, y, w, v and z), two a page.
            Assert.Equal(new[] { 2, 2, 1 }, box.Canvas.Pages.Select(p => p.Graphs.Count));
        }

        [Fact]
        public void LayoutOfGroupedGraphsLoadsBackAsSaved() {
            SellaRexBox box = new SellaRexBox();
            using (var d = new Dialogs()) box.Run(Decay("z\nup", "z\ndown"), 0.0, 1.0, 0.1);
            SolralixCanvas c = box.Canvas;
            // Page 2 is graph z, after the pages for x and y.
            c.CurrentPage = c.Pages[2];
            byte[] saved = Picture(c);
            string file = Path.GetTempFileName();
            try {
                SolralixCanvas.ParentForm.SaveLayout(file);
                // The layout is saved and then loaded straight back into the same canvas.
                SolralixCanvas.ParentForm.LoadLayout(file);
            } finally {
                File.Delete(file);
            }
            // The legend of graph z holds the names with their line break.
            Assert.Equal(new[] { "z", "z\nup", "z\ndown" }, c.Pages[2].Graphs[0].Legend.Texts);
            // Page 2 is selected again so that Picture draws the page as loaded.
            c.CurrentPage = c.Pages[2];
            Assert.Equal(saved, Picture(c));
        }

        [Fact]
        public void ARunWithNoPrintedColumnsLeavesNoPagesFromAnyPage() {
            SellaRexBox box = new SellaRexBox();
            using (var d = new Dialogs()) {
                box.Run(Decay(), 0.0, 1.0, 0.1);
                // Selecting page 1 checks that an empty run clears the pages even when the first
                // page is not current.
                box.Canvas.CurrentPage = box.Canvas.Pages[1];
                // Its only output is PRINT_NOT_OUTPUT: the table keeps the time column alone.
                Processor pr = new Processor("none") { UseMklSolver = false };
                // The model's only variable is flagged PRINT_NOT_OUTPUT, so no column is printed
                // and no graph is made.
                new Variable(pr, "c", USERFLAG.SET | USERFLAG.PRINT_NOT_OUTPUT, 1.0);
                Assert.Equal(RESULT.OK, pr.DeterminateOrder());
                box.Run(pr, 0.0, 1.0, 0.1);
                Assert.DoesNotContain(d.Seen, s => s.StartsWith("SellaRex"));
            }
            Assert.Empty(box.Canvas.Pages);
            Assert.Null(box.Canvas.CurrentPage);
        }
    }
}
