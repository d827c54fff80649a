/*
 * Two tests run the Vector and Matrix example routines through Dialogs.Run and search the returned
 * string for exact printed lines, including their "\n" ends and column widths. The others call the
 * library directly inside a Dialogs scope and check element-wise arithmetic, sorting with index
 * vectors, sparse conversion, raw complex storage, band sizes, sub-matrices, clone independence
 * and an LU solve. The last test checks that sparse and dense symmetric and Hermitian types hold
 * equal values and give equal norms and products. Element indices start at 1 throughout.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using Examples;
using Xunit;

namespace Sytator.Tests {
    /// <summary>The Vector and Matrix examples as their buttons run them, and the storage rules they rest on.</summary>
    public class VectorMatrixTests {

        [Fact]
        public void VectorExamplePrintsNormsAndProducts() {
            string o = Dialogs.Run(TestVector.Test);
            // vdd holds 1, 0, 3, 0, 5, so Norm1 = 1+3+5 = 9, NormI = 5, and Norm2 = sqrt(1+9+25) =
            // sqrt(35) ≈ 5.916.
            Assert.Contains("vdd:\n    1.000    0.000    3.000    0.000    5.000\n", o);
            Assert.Contains("vdd.Norm1=9\n", o);
            Assert.Contains("vdd.Norm2=5.916", o);
            Assert.Contains("vdd.NormI=5\n", o);
            Assert.Contains("vsc.Count=2\n", o);
            Assert.Contains("vsd*vdd:35\n", o);
            Assert.Contains("vsc*vdc:(0, 40)=(0, 40)\n", o);
            Assert.Contains("vsc*vdc.Conjugate():(40, 0)\n", o);
            Assert.Contains("vdd/2.0:\n    0.500    0.000    1.500    0.000    2.500\n", o);
        }

        [Fact]
        public void MatrixExamplePrintsNormsAndEqualities() {
            string o = Dialogs.Run(TestMatrix.Test);
            Assert.Contains("msgd.Norm1()=69\n", o);
            // Only a prefix is matched, so digits printed after 57.5325994 do not affect the
            // check.
            Assert.Contains("msgd.NormE()=57.5325994", o);   // 57.533
            Assert.Contains("msgd.NormI()=64\n", o);
            Assert.Contains("mdgd==msgd: True", o);
            Assert.Contains("msh==mdh: True", o);
            Assert.Contains("msh==mdh.TransposeConjugate(): True", o);
            Assert.Contains("[2] 1:21 2:22 3:23 4:24\n[3] 2:32 3:33 4:34\n[4] 3:43 4:44\n[5] 4:0", o);
            Assert.Contains("mdutd+msltd\n   11.000   12.000   13.000   14.000\n   21.000   22.000   23.000   24.000\n", o);
        }

        [Fact]
        public void ArrayOperationsSortsCopiesAndBandSizes() {
            using (new Dialogs()) {
                // Reads elements 1 through Size into a plain array, so xUnit compares contents
                // rather than vector objects.
                Func<_VectorDouble, double[]> vals = w => Enumerable.Range(1, w.Size).Select(i => w[i]).ToArray();
                var v = new VectorDenseDouble(new double[] { 2, -1, 0, 4, 3 });
                Assert.Equal(new double[] { -2, 1, 0, -4, -3 }, vals(-v));
                Assert.Equal(new Complex(8, 0), _Array.Sum(v));
                Assert.Equal(new[] { 3.5, 0.5, 1.5, 5.5, 4.5 }, vals(_Array.Add(null, v, 1.5)));
                // Subtracting a vector from a scalar gives 10 - v element-wise: 10 - 2 = 8, 10 -
                // (-1) = 11, and so on.
                Assert.Equal(new double[] { 8, 11, 10, 6, 7 }, vals(_Array.Sub(null, 10.0, v)));
                Assert.Equal(new double[] { 4, 1, 0, 16, 9 }, vals(_Vector.Mul(null, v, v)));
                VectorSparseDouble s = _Vector.Convert(v);          // the 0 is not registered
                INDEX_PAIR ip = s.GetArrayIndex(3);
                // Index 3 holds no entry, so the lookup lands on index 4. With the stored indices
                // 1, 2, 4, 5 in slots counted from 0, index 4 sits in slot 2.
                Assert.Equal(new[] { 4, 4, 2 }, new[] { s.Count, ip.Index, ip.ArrayIndex });
                // The clone keeps the unsorted order, so the descending sort below starts from 2,
                // -1, 0, 4, 3.
                var w = (VectorDenseDouble)v.Clone();
                var ix = new VectorDenseInt(5);
                v.Sort();
                // ix receives the original position of each sorted value: 4 came from position 4,
                // 3 from 5, 2 from 1, 0 from 3 and -1 from 2.
                w.Sort(ix, true);
                Assert.Equal(new double[] { -1, 0, 2, 3, 4 }, vals(v));
                Assert.Equal(new double[] { 4, 3, 2, 0, -1 }, vals(w));
                Assert.Equal(new[] { 4, 5, 1, 3, 2 }, Enumerable.Range(1, 5).Select(i => ix[i]));
                ix = new VectorDenseInt(3);
                // In w = 4, 3, 2, 0, -1 only positions 2 to 4 (3, 2, 0) are sorted, giving 0, 2,
                // 3, which came from positions 4, 3 and 2.
                w.Sort(ix, false, 2, 4);                               // positions count in the whole vector
                Assert.Equal(new double[] { 4, 0, 2, 3, -1 }, vals(w));
                Assert.Equal(new[] { 4, 3, 2 }, Enumerable.Range(1, 3).Select(i => ix[i]));

                // (1+2i)/(1+i) = (3+i)/2 = 1.5+0.5i and (3-i)/(1+i) = (2-4i)/2 = 1-2i. d is then
                // (1+i) minus each of these.
                var c = new VectorDenseComplex(new[] { new Complex(1, 2), new Complex(3, -1) }) / new Complex(1, 1);
                var d = (VectorDenseComplex)_Array.Sub(null, new Complex(1, 1), c);
                Assert.Equal(new[] { new Complex(1.5, 0.5), new Complex(1, -2), new Complex(-0.5, 0.5), new Complex(0, 3) },
                             new[] { c[1], c[2], d[1], d[2] });
                Assert.Equal(_Array.ARRAY_TYPE.COMPLEX, c.ArrayType());
                c.SetElement(1, Complex.ImaginaryOne);                 // raw storage offset, as GetElement
                Assert.Equal(Complex.ImaginaryOne, c[2]);
                // Offsets start at 0, so a two-element vector accepts only offsets 0 and 1.
                Assert.Throws<MException>(() => c.SetElement(2, Complex.One));

                var bd = new MatrixDenseBandDouble(5, 5, 1, 2);       // ku = 1, kl = 2
                var bc = new MatrixDenseBandComplex(5, 5, 1, 2);
                Assert.Equal(new[] { 1, 2, 1, 2 }, new[] { bd.UpperBandSize, bd.LowerBandSize, bc.UpperBandSize, bc.LowerBandSize });

                // a block of a wide matrix from a column past the row count
                var wide = new MatrixDenseGeneralDouble(2, 4);
                var widec = new MatrixDenseGeneralComplex(2, 4);
                for (int i = 1; i <= 2; i++)
                    for (int j = 1; j <= 4; j++) { wide[i, j] = 10 * i + j; widec[i, j] = new Complex(0, 10 * i + j); }
                // Arguments are read as start row, row count, start column and column count, so
                // this takes rows 1–2 and columns 3–4.
                var block = _Matrix.SubMatrix(null, wide, 1, 2, 3, 2);
                Assert.Equal(new double[] { 13, 14, 23, 24 }, new[] { block[1, 1], block[1, 2], block[2, 1], block[2, 2] });
                Assert.Equal(new Complex(0, 24), _Matrix.SubMatrix(null, widec, 2, 1, 4, 1)[1, 1]);
                // a clone's row and column views read the clone, not the original
                var copy = (MatrixDenseGeneralDouble)wide.Clone();
                var copyc = (MatrixDenseGeneralComplex)widec.Clone();
                copy[1, 1] = 9; copyc[1, 1] = Complex.One;
                Assert.Equal(new[] { 9.0, 11.0 }, new[] { copy.Rows[1][1], wide.Rows[1][1] });
                Assert.Equal(Complex.One, copyc.Columns[1][1]);

                var a = new MatrixDenseGeneralDouble(2, 2);
                a[1, 1] = 4; a[1, 2] = 1; a[2, 1] = 2; a[2, 2] = 3;
                var b = new VectorDenseDouble(new double[] { 1, 2 });
                var x = new VectorDenseDouble(2);
                // The system is 4x + y = 1, 2x + 3y = 2, whose solution is x = 0.1, y = 0.6.
                LuSolver lu = LuSolver.Create(a);
                lu.Solve(x, b);
                // The overload that fills x and the one that returns a new vector must give the
                // same result.
                Assert.Equal(vals(lu.Solve(b)), vals(x));
                Assert.Equal(new[] { 0.1, 0.6 }, vals(x).Select(e => Math.Round(e, 12)));
            }
        }

        [Fact]
        public void SparseAndDenseResultsAgree() {
            using (new Dialogs()) {
                var ds = new MatrixDenseSymmetricDouble(3);
                var ss = new MatrixSparseSymmetricDouble(3);
                var dh = new MatrixDenseHermite(3);
                var sh = new MatrixSparseHermite(3);
                for (int i = 1; i <= 3; i++)
                    for (int j = i; j <= 3; j++) {
                        // Only entries where i + j is even are set: 11, 13, 22 and 33. ss receives
                        // them through the lower half, so equality shows either half addresses the
                        // same symmetric entry.
                        if ((i + j) % 2 == 0) { ds[i, j] = 10 * i + j; ss[j, i] = 10 * i + j; }
                        // Diagonal entries have zero imaginary part, as a Hermitian matrix
                        // requires.
                        dh[i, j] = new Complex(i, i == j ? 0 : j); sh[i, j] = dh[i, j];
                    }
                Assert.True(_Sytator.EQ(ds, ss));
                Assert.True(_Sytator.EQ(dh, sh));
                Assert.Equal(new Complex(1, -3), sh[3, 1]);         // the lower half is conjugated
                Assert.Equal(ds.Norm1(), ss.Norm1());
                Assert.Equal(ds.NormI(), ss.NormI());
                Assert.True(_Sytator.EQ(ds + ss, ds * 2.0));
                var dv = new VectorDenseDouble(4);
                var sv = new VectorSparseDouble(4);
                dv[2] = sv[2] = -3; dv[4] = sv[4] = 4;
                // Both vectors give Norm1 = 7, Norm2 = 5 and NormI = 4, and their product is 9 +
                // 16 = 25.
                Assert.Equal(new[] { dv.Norm1(), dv.Norm2(), dv.NormI() }, new[] { sv.Norm1(), sv.Norm2(), sv.NormI() });
                Assert.Equal(25.0, sv * dv);
                Assert.True(_Sytator.EQ(sv - dv, new VectorDenseDouble(4)));
            }
        }
    }
}
