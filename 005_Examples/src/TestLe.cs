/*
 * Solves linear systems with LuSolver for a sparse real symmetric matrix, a dense real symmetric
 * matrix with the same entries, and a dense complex symmetric matrix, printing each coefficient
 * matrix, right-hand side, solution and residual A·X − B, which should be near zero.
 */
using System.Windows.Forms;

using Sytator;
using System.Numerics;

namespace Examples
{
  public static class TestLe
  {
    public static void Test()
    {
      MatrixSparseSymmetricDouble m = new MatrixSparseSymmetricDouble(4);
      // Only the upper triangle is assigned for each symmetric coefficient matrix in this method.
      m[1, 1] = 1;
      m[1, 2] = -2;
      m[1, 3] = 3;
      m[1, 4] = 1;
      m[2, 2] = 1;
      m[2, 3] = -2;
      m[2, 4] = -1;
      m[3, 3] = 1;
      m[3, 4] = 5;
      m[4, 4] = 3;

      // b has two right-hand-side columns, solved in one call; the solution has one column per
      // column of b.
      MatrixDenseGeneralDouble b = new MatrixDenseGeneralDouble(4, 2);
      b[1, 1] = 3;
      b[1, 2] = 1;
      b[2, 1] = -4;
      b[2, 2] = 1;
      b[3, 1] = 7;
      b[3, 2] = 1;
      b[4, 1] = 8;
      b[3, 2] = 1;

      LuSolver solver = LuSolver.Create(m);// LU分解を行い逆行列の取得等を行う
      MatrixDenseGeneralDouble ans = solver.Solve(b);
      T.P("係数行列 A=", m);
      T.P("B=", b);
      T.P("X=", ans);
      // The cast picks the _Matrix overload of T.P for the residual.
      T.P("(A*X-B)=", (_Matrix)(m * ans - b));


      MatrixDenseSymmetricDouble a = new MatrixDenseSymmetricDouble(4);
      a[1, 1] = 1;
      a[1, 2] = -2;
      a[1, 3] = 3;
      a[1, 4] = 1;
      a[2, 2] = 1;
      a[2, 3] = -2;
      a[2, 4] = -1;
      a[3, 3] = 1;
      a[3, 4] = 5;
      a[4, 4] = 3;
      MatrixDenseGeneralDouble b2 = new MatrixDenseGeneralDouble(4, 2);
      b2[1, 1] = 3;
      b2[1, 2] = 1;
      b2[2, 1] = -4;
      b2[2, 2] = 1;
      b2[3, 1] = 7;
      b2[3, 2] = 1;
      b2[4, 1] = 8;
      b2[3, 2] = 1;
      LuSolver solver2 = LuSolver.Create(a);
      MatrixDenseGeneralDouble ans2 = solver2.Solve(b2);
      T.P("MatrixDenseSymmetricDouble A=", a);
      T.P("B=", b2);
      T.P("X=", ans2);
      T.P("(A*X-B)=", (_Matrix)(a * ans2 - b2));

      MatrixDenseSymmetricComplex c = new MatrixDenseSymmetricComplex(4);
      c[1, 1] = new Complex(1, 1);
      c[1, 2] = new Complex(-2, 2);
      c[1, 3] = new Complex(3, -3);
      c[1, 4] = new Complex(1, -1);
      c[2, 2] = new Complex(1, 1);
      c[2, 3] = new Complex(-2, 2);
      c[2, 4] = new Complex(-1, 1);
      c[3, 3] = new Complex(1, 1);
      c[3, 4] = new Complex(5, -5);
      c[4, 4] = new Complex(3, 3);
      VectorDenseComplex d = new VectorDenseComplex(4);
      d[1] = new Complex(3, 3);
      d[2] = new Complex(-4, -4);
      d[3] = new Complex(7, 7);
      d[4] = new Complex(8, 8);
      LuSolver solver3 = LuSolver.Create(c);
      // A vector right-hand side yields a vector solution, and its residual is printed through the
      // _Vector overload.
      VectorDenseComplex ans3 = solver3.Solve(d);
      T.P("MatrixDenseSymmetricComplex A=", c);
      T.P("b=", d);
      T.P("x=", ans3);
      T.P("(A*x-b)=", (_Vector)(c * ans3 - d));
    }
  }
}
