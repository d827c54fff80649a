using System;
using System.Linq;
using System.Windows.Forms;
using Examples;
using Xunit;

namespace Sytator.Tests {
    /// <summary>The spline example as its button opens it (FormChart), the error path of DataFitting, and the periodic cubic.</summary>
    public class SplineTests {
        static double At(DataFitting df, double x) { return (double)df.ComputeAt(x); }

        [Fact]
        public void FormChartCurvesPassThroughThePointsWithTheShapeOfEachKind() {
            using (var d = new Dialogs())
            using (var f = new FormChart()) {
                f.Show();                       // Load: Fit() and the series
                Application.DoEvents();
                Assert.Equal(4, f.m_ys.Length); // SplineStepWise, SplineLinear, SplineQuadratic, SplineCubic
                for (int k = 0; k <= 10; k++) {
                    double y = f.m_y[k + 1];
                    for (int s = 0; s < 4; s++) Assert.Equal(y, f.m_ys[s][20 * k + 1], 12);   // at the knot x = k
                    if (k == 10) break;
                    double y1 = f.m_y[k + 2];
                    Assert.Equal(y, f.m_ys[0][20 * k + 11], 12);             // step-wise (left edge): flat at y_k
                    Assert.Equal(y, f.m_ys[0][20 * k + 20], 12);
                    Assert.Equal((y + y1) / 2, f.m_ys[1][20 * k + 11], 12);  // linear: the chord's midpoint
                    double t = k + 0.5, g = Math.Sin(t) * Math.Exp(-t / 10);
                    Assert.InRange(f.m_ys[3][20 * k + 11] - g, -0.03, 0.03);   // natural cubic follows the curve
                }
                // quadratic: its boundary value is the value at (x0+x1)/2
                Assert.Equal(((SplineQuadratic)f.m_splines[2]).BoundaryValue, f.m_ys[2][11], 12);
                // natural cubic (the spline set last): s'' = 0 at both ends
                double h = 1e-3;
                Assert.InRange((At(f.m_df, 2 * h) - 2 * At(f.m_df, h) + At(f.m_df, 0)) / (h * h), -0.02, 0.02);
                Assert.InRange((At(f.m_df, 10) - 2 * At(f.m_df, 10 - h) + At(f.m_df, 10 - 2 * h)) / (h * h), -0.02, 0.02);
                // linear after the cubic (which left FREE_END set): integral = trapezoid sum
                f.m_df.SetSpline(new SplineLinear());
                double trap = 0;
                for (int i = 1; i < 11; i++) trap += (f.m_y[i] + f.m_y[i + 1]) / 2 * (f.m_x[i + 1] - f.m_x[i]);
                Assert.Equal(trap, (double)f.m_df.Integrate(0.0, 10.0), 12);
                Assert.DoesNotContain(d.Seen, s => !s.Contains("ライセンス"));   // no error dialog
            }
        }

        [Fact]
        public void InvalidBoundaryConditionIsReportedByTheLibrary() {
            using (new Dialogs()) {
                var x = new VectorDenseDouble(4);
                var y = new VectorDenseDouble(4);
                for (int i = 1; i <= 4; i++) { x[i] = i; y[i] = i * i; }
                var df = new DataFitting(x, y);
                var c = new SplineCubic();
                c.SetBoundaryCondition(SplineCubic.SINGLE_BOUNDARY_CONDITION.PERIODIC);   // y(1) != y(4)
                Exception e = Assert.ThrowsAny<Exception>(() => df.SetSpline(c));
                Assert.Equal("ERROR-DataFitting.SetSpline():periodic boundary condition: the first and last function values differ", e.Message);
                e = Assert.ThrowsAny<Exception>(() => df.ComputeAt(2.5));               // nothing was built
                Assert.StartsWith("ERROR-DataFitting.ComputeAt():periodic boundary condition", e.Message);
                // the check compares the end values within _Sytator.EPS (|16 - 1| <= EPS * 16, the largest |y|)
                double eps = _Sytator.EPS;
                try { _Sytator.EPS = 1; df.SetSpline(c); } finally { _Sytator.EPS = eps; }
            }
        }

        [Fact]
        public void PeriodicCubicOnUnevenKnotsIsThePeriodicInterpolant() {
            using (new Dialogs()) {
                Assert.Equal(1.1671161949, Periodic(new[] { 0, 0.8, 1.5, 3, 3.4, 5 }, new[] { 1, 2.5, 0.5, -1, 0.3, 1 }, 1.0 / 12), 1e-10);
                Assert.Equal(1.914125, Periodic(new double[] { 0, 1, 3 }, new double[] { 2, -1, 2 }, 0.05), 1e-12);
                // sin x on [0, 2π]: both ends are near zero and differ by rounding only
                double[] xk = Enumerable.Range(0, 7).Select(k => k * Math.PI / 3).ToArray();
                Assert.Equal(0.841566511856, Periodic(xk, xk.Select(Math.Sin).ToArray(), 1), 1e-12);
            }
        }

        static double Periodic(double[] xs, double[] ys, double at) {
            var x = new VectorDenseDouble(xs.Length);
            var y = new VectorDenseDouble(xs.Length);
            for (int i = 0; i < xs.Length; i++) { x[i + 1] = xs[i]; y[i + 1] = ys[i]; }
            var df = new DataFitting(x, y);
            var c = new SplineCubic();
            c.SetBoundaryCondition(SplineCubic.SINGLE_BOUNDARY_CONDITION.PERIODIC);
            df.SetSpline(c);
            return At(df, at);
        }
    }
}
