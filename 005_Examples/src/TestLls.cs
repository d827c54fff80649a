/*
 * Runs two linear least-squares examples through LlsSolver. The first is an unconstrained fit on a
 * 4x3 system whose exact answer is known. The second is an equality-constrained fit, judged
 * afterwards by two residual norms.
 */
namespace Examples {
    using Sytator;

    public class TestLls {
        public static void Test() {
            MatrixDenseGeneralDouble A = new MatrixDenseGeneralDouble(4, 3);
            MatrixDenseGeneralDouble X = new MatrixDenseGeneralDouble(4, 1);
            VectorDenseDouble B = new VectorDenseDouble(4);
            double a = 8.0;
            // Rows 1 and 2 both read 8*(x1+x2+x3), and rows 3 and 4 pin x2 = 1 and x3 = 1, so
            // every row can be met exactly: 8*(x1+2) = 1 gives x1 = 1/8 - 2 = -1.875.
            A[1, 1] = A[1, 2] = A[1, 3] = A[2, 1] = A[2, 2] = A[2, 3] = a;
            A[3, 2] = A[4, 3] = 1.0;
            B[1] = B[2] = B[3] = B[4] = 1.0;
            T.P("Min|b-Ax|  A:", A);
            T.P("           b:", B);
            // The solution is read back from B[1..3] below, so B holds the answer after this call.
            LlsSolver.SolveKnownRank(A, B);
            T.P("b[1]=" + B[1] + " ==(1.0 / a - 2):" + (1.0 / a - 2.0));
            T.P("b[2]=" + B[2] + " ==(1.0)");
            T.P("b[3]=" + B[3] + " ==(1.0)");

            // Reference: http://www.netlib.org/lapack/single/sgglse.f
            VectorDenseDouble c = new VectorDenseDouble(3), x = new VectorDenseDouble(4), d = new VectorDenseDouble(3);

            for (int i = 1; i <= c.Size; i++)
                c[i] = 1.0;
            for (int i = 1; i <= d.Size; i++)
                d[i] = 1.0;

            MatrixDenseGeneralDouble A_32 = new MatrixDenseGeneralDouble(3, 4);
            A_32[1, 1] = 7.0;
            A_32[1, 2] = 2.0;
            A_32[2, 1] = 2.0;
            A_32[2, 2] = 6.0;
            A_32[2, 3] = -2.0;
            A_32[3, 2] = -2.0;
            A_32[3, 3] = 5.0;

            MatrixDenseGeneralDouble B_24 = new MatrixDenseGeneralDouble(3, 4);
            B_24[1, 1] = 2.0;
            B_24[1, 2] = 1.0;
            B_24[2, 1] = 1.0;
            B_24[2, 2] = 2.0;
            B_24[2, 3] = 1.0;
            B_24[3, 2] = 1.0;
            B_24[3, 3] = 2.0;
            B_24[3, 4] = 1.0;

            // Clones go to the solver so that A_32, B_24, c and d are still the entered data when
            // the two residuals are computed at the end.
            LlsSolver.SolveLSE(x, (MatrixDenseGeneralDouble) A_32.Clone(), (MatrixDenseGeneralDouble) B_24.Clone(), (VectorDenseDouble) c.Clone(), (VectorDenseDouble) d.Clone());

            T.P(" Min(|c-Ax|) subject to Bx=d: A", A_32);
            T.P("                            : B", B_24);
            T.P("                            : c", c);
            T.P("                            : d", d);
            // The first norm shows how far x is from meeting Bx = d; the second is the residual
            // being minimised.
            T.P("(B * x - d).NormE() = " + (B_24 * x - d).NormE());
            T.P("(A * x - c).NormE() = " + (A_32 * x - c).NormE());
        }
    } //TestLls
}
