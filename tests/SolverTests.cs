/*
 * Checks the linear-algebra examples by parsing what they print, plus direct solver calls the
 * examples do not make. Blocks pulls the decimal numbers printed under a title line until the next
 * blank line. Near compares arrays within an absolute tolerance. Zeros asserts that every residual
 * block under a family of titles is zero. After reads the single value following a label. The
 * direct tests build small matrices with known answers (diagonal, tridiagonal, rank-deficient and
 * Hermitian) and check ranks, singular values, condition numbers and eigenpairs against closed
 * forms. The solvers overwrite their inputs, so each input is cloned before a call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using Examples;
using Xunit;

namespace Sytator.Tests {
    /// <summary>The Le, Lls, Svd and Egv examples as their buttons run them, the singular LU case, and solver calls the examples do not make.</summary>
    public class SolverTests {

        /// <summary>The numbers printed under each occurrence of a title (T.P blocks end at a blank line).</summary>
        static List<double[]> Blocks(string output, string title) {
            var res = new List<double[]>();
            string[] lines = output.Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; i++) {
                // A title matches only if the whole line equals it once trailing spaces are
                // dropped.
                if (lines[i].TrimEnd() != title) continue;
                var nums = new List<double>();
                // Only numbers containing a decimal point are collected, up to the next blank
                // line.
                for (int k = i + 1; k < lines.Length && lines[k].Trim() != ""; k++)
                    foreach (Match m in Regex.Matches(lines[k], @"-?\d+\.\d+"))
                        nums.Add(double.Parse(m.Value, System.Globalization.CultureInfo.InvariantCulture));
                // Each occurrence of the title yields its own array, in output order.
                res.Add(nums.ToArray());
            }
            return res;
        }

        static void Near(double[] expected, double[] actual, double tol) {
            // Arrays of different lengths fail before any element is compared.
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.True(Math.Abs(expected[i] - actual[i]) <= tol, "[" + i + "] " + expected[i] + " != " + actual[i]);
        }

        static void Zeros(string output, string titleStart, int count) {
            // Every distinct printed title that starts with titleStart is collected. Distinct
            // keeps a repeated title from being counted twice, because Blocks already returns
            // every occurrence of it.
            var blocks = Regex.Matches(output, "^" + Regex.Escape(titleStart) + ".*$", RegexOptions.Multiline)
                .Cast<Match>().Select(m => m.Value.TrimEnd('\r')).Distinct()
                .SelectMany(t => Blocks(output, t)).ToList();
            // The count is the total number of blocks across all of those titles.
            Assert.Equal(count, blocks.Count);
            foreach (double[] b in blocks) Near(new double[b.Length], b, 0.0005);
        }

        /// <summary>An n x n identity as printed: per entry one number (real) or two (complex).</summary>
        static double[] Identity(int n, int per) {
            var r = new double[n * n * per];
            // With per = 2, only the real part of each diagonal entry is set. For n = 2 the array
            // has 8 entries, and indices 0 and 6 are 1.
            for (int i = 0; i < n; i++) r[(i * n + i) * per] = 1;
            return r;
        }

        static double After(string output, string label) {
            // The value is the first run of non-space characters after the label.
            Match m = Regex.Match(output, Regex.Escape(label) + @"\s*(\S+)");
            Assert.True(m.Success, label);
            return double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        [Fact]
        public void LeSolvesSparseDenseAndComplexSymmetricSystems() {
            string o = Dialogs.Run(TestLe.Test);
            double[] x = { 1, -1.038, 1, -1.231, 1, -0.269, 1, 0.385 };
            List<double[]> xs = Blocks(o, "X=");
            // The same system is solved twice, and both results must match x.
            Assert.Equal(2, xs.Count);
            Near(x, xs[0], 0.0005);
            Near(x, xs[1], 0.0005);
            Near(new[] { -0.665, 1.218, 0.494, -0.393, 0.481, 0.821, 0.761, 0.416 }, Blocks(o, "x=")[0], 0.0005);
            Zeros(o, "(A*X-B)=", 2);
            Zeros(o, "(A*x-b)=", 1);
        }

        [Fact]
        public void LuOfASingularMatrixRaisesTheLibraryError() {
            using (new Dialogs()) {
                var m = new MatrixSparseSymmetricDouble(2);
                // [1 2; 2 4] has determinant 0, so LU factorization fails.
                m[1, 1] = 1; m[1, 2] = 2; m[2, 2] = 4;
                MException e = Assert.Throws<MException>(() => LuSolver.Create(m));
                Assert.Contains("LU 因子分解でエラー", e.Message);
            }
        }

        [Fact]
        public void LlsSolvesLeastSquaresAndTheConstrainedFit() {
            string o = Dialogs.Run(TestLls.Test);
            Assert.Equal(-1.875, After(o, "b[1]="), 10);
            Assert.Equal(1.0, After(o, "b[2]="), 10);
            Assert.Equal(1.0, After(o, "b[3]="), 10);
            Assert.True(Math.Abs(After(o, "(B * x - d).NormE() =")) < 1e-12);
            Assert.Equal(2.27607363283981, After(o, "(A * x - c).NormE() ="), 10);
            using (new Dialogs()) {   // a zero column: A is not of full rank, so no solution is claimed
                var A = new MatrixDenseGeneralDouble(3, 2);
                // Column 2 stays zero, so the 3×2 matrix has rank 1.
                for (int i = 1; i <= 3; i++) A[i, 1] = i;
                Assert.Throws<MException>(() => LlsSolver.SolveKnownRank(A, new VectorDenseDouble(3)));
            }
        }

        [Fact]
        public void SvdGivesSingularValuesAndOrthogonalFactors() {
            string o = Dialogs.Run(TestSvd.Test);
            Near(new double[] { 9, 0, 0, 0, 6, 0, 0, 0, 3 }, Blocks(o, "s")[0], 0.0005);
            Near(Identity(3, 1), Blocks(o, "U*UT")[0], 0.0005);
            Near(Identity(3, 1), Blocks(o, "V*VT")[0], 0.0005);
            Near(Identity(3, 2), Blocks(o, "U*U.TransposeConjugate()")[0], 0.0005);
            Near(Identity(4, 2), Blocks(o, "V*V.TransposeConjugate()")[0], 0.0005);
            // s is 3×4 and complex (two numbers per entry), so its diagonal sits at indices 0, 10
            // and 20.
            Near(new[] { 21.755, 0, 0, 0, 0, 0, 0, 0, 0, 0, 16.595, 0, 0, 0, 0, 0, 0, 0, 0, 0, 3.973, 0, 0, 0 },
                Blocks(o, "s:")[0], 0.0005);
            MatchCollection res = Regex.Matches(o, @"\(A, U \* s \* V\)\.NormE\(\)=(\S+)");
            // The reconstruction norm is printed once for the real case and once for the complex
            // one.
            Assert.Equal(2, res.Count);
            foreach (Match m in res) Assert.True(double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) < 1e-12);
            Zeros(o, "A * VT.Columns[", 6);
            Zeros(o, "UT.Rows[", 6);
        }

        [Fact]
        public void EgvGivesEigenvaluesOfGeneralSymmetricAndGeneralizedHermitian() {
            string o = Dialogs.Run(TestEgv.Test);
            List<double[]> v = Blocks(o, "eigen_values:");
            Assert.Equal(3, v.Count);
            double[] sym = { 0.710, 0.824, 6.577, 7.525, 7.944 };
            // The general solver's eigenvalues are sorted before comparison; the symmetric
            // solver's are compared in printed order.
            Near(sym, v[0].OrderBy(d => d).ToArray(), 0.0005);
            Near(sym, v[1], 0.0005);
            // The generalized Hermitian result is printed as (real, imaginary) pairs, and every
            // imaginary part is 0.
            Near(new[] { -3.236, 0, 1.218, 0, 1.236, 0, 14.782, 0 }, v[2], 0.0005);
            Zeros(o, "A*eigen_vectors[", 5);
            Zeros(o, "S*eigen_vectors[", 5);
            Zeros(o, "A*eigen_vectors.Columns[", 4);
        }

        [Fact]
        public void LuGivesTheConditionNumberInTheOneAndInfinityNorm() {
            using (new Dialogs()) {
                var D = new MatrixDenseGeneralDouble(3, 3);
                D[1, 1] = 1; D[2, 2] = 10; D[3, 3] = 100;
                // The argument is the matrix's 1-norm. The inverse has 1-norm 1, so the condition
                // number is 100 × 1.
                Assert.Equal(100, LuSolver.Create(D).ConditionNumber1(100), 1e-9);
                // [1 1 1; 0 1 0; 0 0 1] and its inverse: 1-norm 2, infinity norm 3
                var A = new MatrixDenseGeneralDouble(3, 3);
                // The inverse is [1 −1 −1; 0 1 0; 0 0 1].
                A[1, 1] = A[1, 2] = A[1, 3] = A[2, 2] = A[3, 3] = 1;
                LuSolver lu = LuSolver.Create(A);
                // Both norms give products: 1-norm 2 × 2 = 4, and infinity norm 3 × 3 = 9.
                Assert.Equal(4, lu.ConditionNumber1(2), 1e-9);
                Assert.Equal(9, lu.ConditionNumberI(3), 1e-9);
            }
        }

        [Fact]
        public void LuSolvesTheTransposeOfAHermitianMatrix() {
            using (new Dialogs()) {
                Complex[] xt = { new Complex(1, -0.5), new Complex(-2, 2), 3, new Complex(0.5, 1.25), new Complex(-1, 4) };
                var h = new Complex[5, 5];
                var H = new MatrixDenseHermite(5);
                for (int i = 0; i < 5; i++)
                    for (int j = i; j < 5; j++) {
                        // The diagonal is real (6 + i); each off-diagonal entry is mirrored as its
                        // conjugate, so h is Hermitian.
                        h[i, j] = i == j ? 6 + i : new Complex(i - j, 1 + i + j);
                        h[j, i] = Complex.Conjugate(h[i, j]);
                        H[i + 1, j + 1] = h[i, j];
                    }
                var b = new VectorDenseComplex(5);
                for (int i = 0; i < 5; i++)
                    for (int j = 0; j < 5; j++) b[i + 1] += h[j, i] * xt[j];   // b = H^T x_true
                LuSolver lu = LuSolver.Create(H);
                // TRANSPOSE makes Solve handle Hᵀx = b. Because Hᵀ is the conjugate of H, this
                // differs from Hx = b.
                lu.MatrixOperation = _Sytator.MATRIX_OPERATION.TRANSPOSE;
                VectorDenseComplex x = lu.Solve(b);
                for (int i = 0; i < 5; i++) Assert.True(Complex.Abs(x[i + 1] - xt[i]) < 1e-12, "x[" + (i + 1) + "]=" + x[i + 1]);
            }
        }

        [Fact]
        public void LlsOfUnknownRankAndBySvdGiveTheMinimumNormSolutionAndTheRank() {
            using (new Dialogs()) {
                var real = new Func<MatrixDenseGeneralDouble, VectorDenseDouble, LlsSolver>[] { LlsSolver.SolveUnknownRank, LlsSolver.SolveSVD, LlsSolver.SolveSVD2 };
                var cplx = new Func<MatrixDenseGeneralComplex, VectorDenseComplex, LlsSolver>[] { LlsSolver.SolveUnknownRank, LlsSolver.SolveSVD, LlsSolver.SolveSVD2 };
                // full rank: a quadratic fitted to 6 points, as SolveKnownRank fits it
                var F = new MatrixDenseGeneralDouble(6, 3);
                var y = new VectorDenseDouble(6);
                double[] ys = { 1, 2, 5, 9, 17, 26 };
                for (int i = 1; i <= 6; i++) { F[i, 1] = 1; F[i, 2] = i - 1; F[i, 3] = (i - 1) * (i - 1); y[i] = ys[i - 1]; }
                // SolveKnownRank writes the coefficients into the vector it is given, so known
                // becomes the reference solution.
                var known = (VectorDenseDouble)y.Clone();
                LlsSolver.SolveKnownRank((MatrixDenseGeneralDouble)F.Clone(), known);
                foreach (var solve in real) {
                    var x = (VectorDenseDouble)y.Clone();
                    // The returned solver reports the rank, and its vector argument now holds the
                    // coefficients.
                    Assert.Equal(3, solve((MatrixDenseGeneralDouble)F.Clone(), x).Rank);
                    for (int i = 1; i <= 3; i++) Assert.Equal(known[i], x[i], 1e-10);
                }
                // a rank criterion above the smallest relative singular value drops that direction
                Assert.Equal(2, LlsSolver.SolveUnknownRank((MatrixDenseGeneralDouble)F.Clone(), (VectorDenseDouble)y.Clone(), 0.03).Rank);
                Assert.Equal(2, LlsSolver.SolveSVD((MatrixDenseGeneralDouble)F.Clone(), (VectorDenseDouble)y.Clone(), 0.03).Rank);
                // rank 2 (column 3 = column 1 + column 2): A+ b, orthogonal to the null vector (1, 1, -1);
                // singular values 3, sqrt(3), 0; the same with A and the solution scaled by 1 + i and 1 / (1 + i)
                var R = new MatrixDenseGeneralDouble(4, 3);
                var C = new MatrixDenseGeneralComplex(4, 3);
                var b = new VectorDenseDouble(4);
                var bc = new VectorDenseComplex(4);
                double[,] r = { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 } };
                for (int i = 1; i <= 4; i++)
                    for (int j = 1; j <= 3; j++) {
                        // Column 3 is column 1 + column 2; b is (1, 2, 3, 4).
                        R[i, j] = j < 3 ? r[i - 1, j - 1] : r[i - 1, 0] + r[i - 1, 1];
                        C[i, j] = R[i, j] * new Complex(1, 1);
                        bc[i] = b[i] = i;
                    }
                double[] xmin = { 5.0 / 3, -2.0 / 3, 1 };
                for (int k = 0; k < 3; k++) {
                    var x = (VectorDenseDouble)b.Clone();
                    LlsSolver s = real[k]((MatrixDenseGeneralDouble)R.Clone(), x);
                    Assert.Equal(2, s.Rank);
                    for (int i = 1; i <= 3; i++) Assert.Equal(xmin[i - 1], x[i], 1e-10);
                    // The check applies only to the SVD solvers (k > 0).
                    if (k > 0) { Assert.Equal(3, s.SingularValues[1], 1e-10); Assert.Equal(Math.Sqrt(3), s.SingularValues[2], 1e-10); }
                    var xc = (VectorDenseComplex)bc.Clone();
                    Assert.Equal(2, cplx[k]((MatrixDenseGeneralComplex)C.Clone(), xc).Rank);
                    // C = (1 + i)·R, so its minimum-norm solution is xmin / (1 + i).
                    for (int i = 1; i <= 3; i++) Assert.True(Complex.Abs(xmin[i - 1] / new Complex(1, 1) - xc[i]) < 1e-10, "x[" + i + "]=" + xc[i]);
                }
            }
        }

        [Fact]
        public void EgvSolvesSparseSymmetricAndHermitianMatrices() {
            using (new Dialogs()) {
                // tridiagonal (-1, 2, -1), and the Hermitian one with -i above the diagonal: 2 - 2cos(k pi / 6)
                var S = new MatrixSparseSymmetricDouble(5);
                var H = new MatrixSparseHermite(5);
                for (int i = 1; i <= 5; i++) {
                    S[i, i] = 2; H[i, i] = 2;
                    if (i < 5) { S[i, i + 1] = -1; H[i, i + 1] = new Complex(0, -1); }
                }
                // The eigenvalues are 2 − 2cos(kπ/6) for k = 1..5: about 0.268, 1, 2, 3 and 3.732.
                double[] l = Enumerable.Range(1, 5).Select(k => 2 - 2 * Math.Cos(k * Math.PI / 6)).ToArray();
                var v = new VectorDenseDouble(5);
                var V = new MatrixDenseGeneralDouble(5, 5);
                Assert.Equal(5, EgvSolver.Solve(v, V, S, 0, 0).Count);   // equal bounds: all of them
                for (int k = 1; k <= 5; k++) {
                    Assert.Equal(l[k - 1], v[k], 1e-12);
                    for (int i = 1; i <= 5; i++)
                        Assert.Equal(v[k] * V[i, k], 2 * V[i, k] - (i > 1 ? V[i - 1, k] : 0) - (i < 5 ? V[i + 1, k] : 0), 1e-12);
                }
                // Only 1 and 2 lie between 0.5 and 2.5, in ascending order.
                Assert.Equal(2, EgvSolver.Solve(v, V, S, 0.5, 2.5).Count);
                Assert.Equal(1, v[1], 1e-12);
                Assert.Equal(2, v[2], 1e-12);
                var w = new VectorDenseComplex(5);
                var W = new MatrixDenseGeneralComplex(5, 5);
                // H is unitarily similar to S, so it has the same eigenvalues 1 and 2 (l[1] and
                // l[2]).
                Assert.Equal(2, EgvSolver.Solve(w, W, H, 0.5, 2.5).Count);
                for (int k = 1; k <= 2; k++) {
                    Assert.Equal(l[k], w[k].Real, 1e-12);
                    for (int i = 1; i <= 5; i++) {
                        // Row i of H has 2 on the diagonal, −i above and +i below, so (Hv)_i =
                        // 2v_i + i·v_{i−1} − i·v_{i+1}.
                        Complex hv = 2 * W[i, k] + (i > 1 ? new Complex(0, 1) * W[i - 1, k] : 0) - (i < 5 ? new Complex(0, 1) * W[i + 1, k] : 0);
                        Assert.True(Complex.Abs(hv - w[k] * W[i, k]) < 1e-12);
                    }
                }
            }
        }
    }
}
