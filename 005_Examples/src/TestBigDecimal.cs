/*
 * Demonstrates BigDecimal: prints √3 computed with argument 100 under several rounding modes and
 * format strings, solves a 10×10 linear system with BigMath's LU routines and prints each solution
 * entry and equation residual, then prints π, sin 100, cos 100 with cos²+sin², e and log e, each
 * with argument 100.
 */
using System.Windows.Forms;

using BigExamples;

using Sytator;

namespace Examples
{
  public class TestBigDecimal
  {
    public static void Test()
    {
      BigDecimal bd = BigDecimal.Three.Sqrt(100);
      T.P("Sqrt(3)    =" + bd);
      T.P("Sqrt(3)**2 =" + bd*bd);
      T.P("Sqrt(3).LengthRound(20, BigDecimal.ROUND_MODE.DOWN)     =" + bd.LengthRound(20, BigDecimal.ROUND_MODE.DOWN));
      T.P("Sqrt(3).LengthRound(20, BigDecimal.ROUND_MODE.UP)       =" + bd.LengthRound(20, BigDecimal.ROUND_MODE.UP));
      T.P("Sqrt(3).LengthRound(10, BigDecimal.ROUND_MODE.HALF_UP)  =" + bd.LengthRound(10, BigDecimal.ROUND_MODE.HALF_UP));
      T.P("Sqrt(3).LengthRound(10, BigDecimal.ROUND_MODE.HALF_DOWN)=" + bd.LengthRound(10, BigDecimal.ROUND_MODE.HALF_DOWN));
      T.P("Sqrt(3).PointRound(10, BigDecimal.ROUND_MODE.CEIL)      =" + bd.PointRound(10, BigDecimal.ROUND_MODE.CEIL));
      T.P("Sqrt(3).PointRound(10, BigDecimal.ROUND_MODE.FLOOR)     =" + bd.PointRound(10, BigDecimal.ROUND_MODE.FLOOR));
      // From here bd holds √3 rounded to length 30 with LengthRound's default mode, which both
      // ToString examples use.
      bd = bd.LengthRound(30);
      T.P("b.ToString(\"+F,10\")=" + bd.ToString("+F,10"));
      T.P("b.ToString(\" F\")=" + bd.ToString(" F"));

      int MATRIX_DIMENSION = 10;

      /* 例) y = mat(A) * x を解く */
      BigDecimal bd3 = new BigDecimal("3");
      /* Max order 10 coefficient matrix A */
      BigDecimal[,] max_order = new BigDecimal[MATRIX_DIMENSION, MATRIX_DIMENSION];
      /* A の複製 */
      BigDecimal[,] Inv_max_order = new BigDecimal[MATRIX_DIMENSION, MATRIX_DIMENSION];
      BigDecimal[] b = new BigDecimal[MATRIX_DIMENSION];
      int i;
      // Builds A with 3 on the diagonal and 1 on the superdiagonal; every other entry stays null.
      for (i = 0; i < MATRIX_DIMENSION; i++)
      {
        if (i - 1 >= 0)
          max_order[i - 1, i] = BigDecimal.One;
        max_order[i, i] = bd3.Clone();
        if (i + 1 < MATRIX_DIMENSION)
          max_order[i, i + 1] = BigDecimal.One;
      }
      // Only even rows get a right-hand side (0, 2, 4, 6, 8); odd entries of b stay null through
      // the solve.
      for (i = 0; i < MATRIX_DIMENSION; i += 2)
      {
        b[i] = new BigDecimal("" + i); // y を 0, 2, 4, ... にする
      }
      // Keeps a copy of the original coefficients, nulls replaced by Zero, for the residual check
      // after max_order goes through LuDecomp.
      for (i = 0; i < MATRIX_DIMENSION; i++)
      {
        for (var j = 0; j < MATRIX_DIMENSION; j++)
        {
          if (max_order[i, j] == null)
            Inv_max_order[i, j] = BigDecimal.Zero;
          else
            Inv_max_order[i, j] = max_order[i, j].Clone();
        }
      }
      /* LU 分解して、y=mat(A)*xを解く*/
      int[] pivot = BigMath.LuDecomp(max_order, 50);
      BigDecimal[] x = BigMath.LuSolve(max_order, b, pivot, 50);
      // Null entries of b become Zero so the residual t − b[i] below has a value to subtract.
      for (i = 0; i < MATRIX_DIMENSION; i++)
      {
        if (b[i] == null)
          b[i] = BigDecimal.Zero;
      }
      /* 答え x[] を表示 */
      for (i = 0; i < MATRIX_DIMENSION; i++)
      {
        T.WL("x[" + i + "]=" + x[i]);
      }
      for (i = 0; i < MATRIX_DIMENSION; i++)
      {
        var t = BigDecimal.Zero;
        for (var j = 0; j < MATRIX_DIMENSION; j++)
          t = t + Inv_max_order[i, j] * x[j];
        /* t は右辺に等しくなければならない */
        T.WL("R[" + i + "]=" + (t - b[i]));
      }
      T.WL("PI(100)=" + BigMath.PI(100));
      BigDecimal a = new BigDecimal("100");
      BigDecimal sin = BigMath.Sin(a, 100);
      BigDecimal cos = BigMath.Cos(a, 100);
      T.WL("Sin(100)=" + sin);
      T.WL("Cos(100)=" + cos);
      // cos²+sin² should print as 1 up to the working precision.
      T.WL("Cos**2 + Sin**2=" + (cos * cos + sin * sin));
      BigDecimal e = BigMath.E(100);
      T.WL("E(100)=" + e);
      BigDecimal log = BigMath.Log(e, 100);
      T.WL("Log(e)=" + log);
    }
  }
}
