/*
 * Runs EgvSolver on three problems: a 5×5 real symmetric matrix copied into a general matrix, the
 * same matrix as a symmetric type, and the generalized problem A·v = λ·B·v with two 4×4 Hermitian
 * matrices. Each solve receives a clone, so each residual A·v − λ·v or A·v − λ·B·v, printed per
 * eigenpair, is formed from the unsolved originals and should be near zero.
 */
using System.Windows.Forms;

using Sytator;

namespace Examples
{
  public class TestEgv
  {
    public static void Test()
    {
      //Hを使って行列を作る
      MatrixDenseSymmetricDouble h = new MatrixDenseSymmetricDouble(5);
      // Only the upper triangle is assigned; the copy loop below reads all 25 entries, including
      // those below the diagonal, from h.
      h[1, 1] = 6.29;
      h[1, 2] = -0.39;
      h[1, 3] = 0.61;
      h[1, 4] = 1.18;
      h[1, 5] = -0.08;
      h[2, 2] = 7.19;
      h[2, 3] = 0.81;
      h[2, 4] = 1.19;
      h[2, 5] = -0.08;
      h[3, 3] = 5.48;
      h[3, 4] = -3.13;
      h[3, 5] = 0.22;
      h[4, 4] = 3.79;
      h[4, 5] = -0.26;
      h[5, 5] = 0.83;
      //一般化行列への変換
      MatrixDenseGeneralDouble gh = new MatrixDenseGeneralDouble(5, 5);
      for (int i = 1; i <= 5; i++)
        for (int j = 1; j <= 5; j++)
          gh[i, j] = h[i, j];
      // The same two result objects are passed to both real Solve calls, so each result is printed
      // before the next solve.
      VectorDenseDouble eigenValues = new VectorDenseDouble(5);
      MatrixDenseGeneralDouble eigenVectors = new MatrixDenseGeneralDouble(5, 5);
      T.P("General A:", gh);
      EgvSolver.Solve(eigenValues, eigenVectors, (MatrixDenseGeneralDouble)gh.Clone());
      T.P("eigen_values:", eigenValues);
      T.P("eigen_vectors:", eigenVectors);
      // Column j of the eigenvector matrix pairs with eigenValues[j]; the printed difference is a
      // 5-entry vector.
      for (int j = 1; j <= 5; j++)
      {
        T.P("A*eigen_vectors[" + j + "] - eigen_values[" + j + "]*eigen_vectors[" + j + "]",
          (gh * eigenVectors.Columns[j] - eigenValues[j] * eigenVectors.Columns[j]));
      }
      T.P("Symmetric S:", h);
      EgvSolver.Solve(eigenValues, eigenVectors, (MatrixDenseSymmetricDouble)h.Clone());
      T.P("eigen_values:", eigenValues);
      T.P("eigen_vectors:", eigenVectors);
      for (int j = 1; j <= 5; j++)
      {
        T.P("S*eigen_vectors[" + j + "] - eigen_values[" + j + "]*eigen_vectors[" + j + "]",
         (h * eigenVectors.Columns[j] - eigenValues[j] * eigenVectors.Columns[j]));
      }

      //複素数を使って４次エルミート行列を作る
      MatrixDenseHermite A = new MatrixDenseHermite(4);
      // As with h, only entries on and above the diagonal are assigned for A and B.
      A[1, 1] = new System.Numerics.Complex(3, 0);
      A[1, 2] = new System.Numerics.Complex(0, 2);
      A[1, 3] = new System.Numerics.Complex(1, 1);
      A[1, 4] = new System.Numerics.Complex(0, 1);
      A[2, 2] = new System.Numerics.Complex(3, 0);
      A[2, 3] = new System.Numerics.Complex(0, 2);
      A[2, 4] = new System.Numerics.Complex(1, 1);
      A[3, 3] = new System.Numerics.Complex(3, 0);
      A[3, 4] = new System.Numerics.Complex(0, 2);
      A[4, 4] = new System.Numerics.Complex(3, 0);
      MatrixDenseHermite B = new MatrixDenseHermite(4);
      B[1, 1] = new System.Numerics.Complex(2, 0);
      B[1, 2] = new System.Numerics.Complex(1, 1);
      B[1, 3] = new System.Numerics.Complex(0, 1);
      B[2, 2] = new System.Numerics.Complex(2, 0);
      B[2, 3] = new System.Numerics.Complex(1, 1);
      B[2, 4] = new System.Numerics.Complex(0, 1);
      B[3, 3] = new System.Numerics.Complex(2, 0);
      B[3, 4] = new System.Numerics.Complex(1, 1);
      B[4, 4] = new System.Numerics.Complex(2, 0);
      VectorDenseComplex eigenValues_c = new VectorDenseComplex(4);
      MatrixDenseGeneralComplex eigenVectors_c = new MatrixDenseGeneralComplex(4, 4);

      T.P("A:", A);
      T.P("B:", B);
      EgvSolver.Solve2(eigenValues_c, eigenVectors_c, (MatrixDenseHermite)A.Clone(), (MatrixDenseHermite)B.Clone());
      T.P("eigen_values:", eigenValues_c);
      T.P("eigen_vectors:", eigenVectors_c);
      for (int j = 1; j <= 4; j++)
      {
        // eigenValues_c[j] * B is evaluated first, giving a scaled matrix that is then applied to
        // column j.
        T.P("A*eigen_vectors.Columns[" + j + "] - eigen_values[" + j + "]*B*eigen_vectors.Columns[" + j + "] =",
          (A * eigenVectors_c.Columns[j] - eigenValues_c[j] * B * eigenVectors_c.Columns[j]));
      }
    }
  }
}
