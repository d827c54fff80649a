using System;
using System.IO;
using System.Numerics;
using Examples;
using Xunit;

namespace Sytator.Tests {
    /// <summary>The Vector and Matrix examples as their buttons run them, and the storage rules they rest on.</summary>
    public class VectorMatrixTests {

        [Fact]
        public void VectorExamplePrintsNormsAndProducts() {
            string o = Dialogs.Run(TestVector.Test);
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
            Assert.Contains("msgd.NormE()=57.5325994", o);   // 57.533
            Assert.Contains("msgd.NormI()=64\n", o);
            Assert.Contains("mdgd==msgd: True", o);
            Assert.Contains("msh==mdh: True", o);
            Assert.Contains("msh==mdh.TransposeConjugate(): True", o);
            Assert.Contains("[2] 1:21 2:22 3:23 4:24\n[3] 2:32 3:33 4:34\n[4] 3:43 4:44\n[5] 4:0", o);
            Assert.Contains("mdutd+msltd\n   11.000   12.000   13.000   14.000\n   21.000   22.000   23.000   24.000\n", o);
        }

        [Fact]
        public void IndexOutOfRangeRaisesTheLibraryError() {
            using (new Dialogs()) {
                var v = new VectorSparseDouble(3);
                var m = new MatrixDenseGeneralComplex(2, 3);
                Assert.Throws<MException>(() => v[4] = 1.0);
                Assert.Throws<MException>(() => { var x = v[0]; });
                Assert.Throws<MException>(() => m[3, 1] = Complex.One);
                Assert.Throws<MException>(() => ((_Array)m).GetElement(6));
            }
        }

        [Fact]
        public void BandAndTrianglePositionsOutsideTheShapeHoldOnlyZero() {
            using (new Dialogs()) {
                var b = new MatrixDenseBandDouble(5, 4, 2, 1);   // ku = 2, kl = 1
                var u = new MatrixDenseUpperTriangleDouble(3);
                var l = new MatrixSparseLowerTriangleDouble(3);
                b[3, 1] = 0.0; u[2, 1] = 0.0; l[1, 2] = 0.0;      // zero is accepted silently
                Assert.Throws<MException>(() => b[3, 1] = 7.0);  // below the lower band
                Assert.Throws<MException>(() => b[1, 4] = 7.0);  // above the upper band
                Assert.Throws<MException>(() => u[2, 1] = 7.0);
                Assert.Throws<MException>(() => l[1, 2] = 7.0);
                b[1, 3] = 13.0; b[2, 1] = 21.0; u[1, 3] = 13.0; l[3, 1] = 31.0;
                Assert.Equal(new double[] { 13, 21, 0, 13, 31, 0 }, new[] { b[1, 3], b[2, 1], b[3, 1], u[1, 3], l[3, 1], l[1, 3] });
                Assert.Equal(1, l.Count);                           // only (3,1) is registered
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
                        if ((i + j) % 2 == 0) { ds[i, j] = 10 * i + j; ss[j, i] = 10 * i + j; }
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
                Assert.Equal(new[] { dv.Norm1(), dv.Norm2(), dv.NormI() }, new[] { sv.Norm1(), sv.Norm2(), sv.NormI() });
                Assert.Equal(25.0, sv * dv);
                Assert.True(_Sytator.EQ(sv - dv, new VectorDenseDouble(4)));
            }
        }
    }
}
