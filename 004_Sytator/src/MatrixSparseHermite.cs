using System.Numerics;

namespace Sytator
{
    /// <summary>
    /// 疎行列「エルミート行列」クラス
    /// </summary>
    public class MatrixSparseHermite : _MatrixSquareComplex
    {
        /// <summary>
        /// 「疎行列エルミート行列」クラスの初期化
        /// </summary>
        public MatrixSparseHermite()
        {
            // The flag is OR-ed into m_type so bits the base class already set are kept.
            m_type |= SYTATOR_TYPE.TYPE_MATIRX_SPARSE_HERMITE;
        }

        /// <summary>
        /// 「疎行列エルミート行列」クラスの初期化
        /// </summary>
        /// <param name="n">正方行列のサイズを指定</param>
        public MatrixSparseHermite(int n)
        {
            m_type |= SYTATOR_TYPE.TYPE_MATIRX_SPARSE_HERMITE;
            // A Hermitian matrix is square, so one size n gives both the row and the column count.
            Initialize(n, n);
        }

        #region 演算

        /// <summary>
        /// 行列の要素にマイナスを適用
        /// </summary>
        /// <param name="m">行列</param>
        /// <returns>新しい行列、ただし行列が 0 のときは 0 を返す。</returns>
        public static MatrixSparseHermite operator -(MatrixSparseHermite m)
        {
            // Negation works on a clone, so the operand's native storage is never changed.
            MatrixSparseHermite w = (MatrixSparseHermite)m.Clone();
            _Array.SytatorArrayNegate(w.m_gmsl);
            return w;
        }

        /// <summary>
        /// 行列に複素数を乗算
        /// 【注】「非ゼロ要素は複素数型、ゼロ要素は実数型」になるので「一般行列」を返す
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">複素数</param>
        /// <returns>新しい行列</returns>
        public static MatrixDenseGeneralComplex operator *(MatrixSparseHermite v, Complex d)
        {
            // A complex scale does not keep a matrix Hermitian, so the values are first copied
            // into a dense general matrix of the same shape.
            MatrixDenseGeneralComplex vv =new MatrixDenseGeneralComplex(v.RowCount, v.ColumnCount);
            // A failed copy is reported through _Sytator.C before any scaling is done.
            _Sytator.C(_Matrix.SytatorMatrixCopy(vv.m_gmsl, v.m_gmsl), gErrMatScal);

            // Scaling happens in place on the new dense copy, so v itself is left unchanged.
            return (MatrixDenseGeneralComplex)_Array.Mul(vv, vv, d);
        }

        /// <summary>
        /// 複素数に行列を乗算
        /// 【注】「非ゼロ要素は複素数型、ゼロ要素は実数型」になるので「一般行列」を返す
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">複素数</param>
        /// <returns>新しい行列</returns>
        public static MatrixDenseGeneralComplex operator *(Complex d, MatrixSparseHermite v)
        {
            // Scalar multiplication commutes, so this reuses the matrix-first overload.
            return v * d;
        }

        /// <summary>
        /// 行列に複素数を除算（行列*(1/複素数)の割り当て演算）
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">複素数</param>
        /// <returns>新しい行列</returns>
		public static MatrixDenseGeneralComplex operator /(MatrixSparseHermite v, Complex d)
        {
            // As with multiplication, dividing by a complex value does not keep the matrix
            // Hermitian, so a dense general copy is scaled instead.
            MatrixDenseGeneralComplex vv = new MatrixDenseGeneralComplex(v.RowCount, v.ColumnCount);
            _Sytator.C(_Matrix.SytatorMatrixCopy(vv.m_gmsl, v.m_gmsl), gErrMatScal);

            // The copy is both source and target, so the division is done in place on it.
            return (MatrixDenseGeneralComplex)_Array.Div(vv, vv, d);
        }

        #endregion
    }
}
