using System.Numerics;  // .Net4.0 対応

namespace Sytator
{
    /// <summary>
    /// 疎行列「対称行列」クラス（複素数型）
    /// </summary>
    public class MatrixSparseSymmetricComplex : _MatrixSquareComplex
    {
        /// <summary>
        /// 「疎行列対称行列」クラスの初期化
        /// </summary>
        public MatrixSparseSymmetricComplex()
        {
            // The flag is OR-ed into m_type so bits the base class already set are kept.
            m_type |= SYTATOR_TYPE.TYPE_MATIRX_SPARSE_SYMMETRIC_DCOMPLE;
        }

        /// <summary>
        /// 「疎行列対称行列」クラスの初期化
        /// </summary>
        /// <param name="n">正方行列のサイズを指定</param>
        public MatrixSparseSymmetricComplex(int n)
        {
            m_type |= SYTATOR_TYPE.TYPE_MATIRX_SPARSE_SYMMETRIC_DCOMPLE;
            // A symmetric matrix is square, so one size n gives both the row and the column count.
            Initialize(n, n);
        }

        #region 演算

        /// <summary>
        /// 行列の要素にマイナスを適用
        /// </summary>
        /// <param name="m">行列</param>
        /// <returns>新しい行列、ただし行列が 0 のときは 0 を返す。</returns>
        public static MatrixSparseSymmetricComplex operator -(MatrixSparseSymmetricComplex m)
        {
            // Negation works on a clone, so the operand's native storage is never changed.
            MatrixSparseSymmetricComplex w = (MatrixSparseSymmetricComplex)m.Clone();
            _Array.SytatorArrayNegate(w.m_gmsl);
            return w;
        }

        /// <summary>
        /// 行列に複素数を乗算
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">複素数</param>
        /// <returns>新しい行列</returns>
        public static MatrixSparseSymmetricComplex operator *(MatrixSparseSymmetricComplex v, Complex d)
        {
            // A complex scale keeps A equal to its transpose, so the result can stay a sparse
            // symmetric matrix.
            return (MatrixSparseSymmetricComplex)_Array.Mul(null, v, d);
        }

        /// <summary>
        /// 複素数に行列を乗算
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">複素数</param>
        /// <returns>新しい行列</returns>
        public static MatrixSparseSymmetricComplex operator *(Complex d, MatrixSparseSymmetricComplex v)
        {
            // The scalar comes first here, so the argument order passed to _Array.Mul follows the
            // written expression.
            return (MatrixSparseSymmetricComplex)_Array.Mul(null, d, v);
        }

        /// <summary>
        /// 行列に複素数を除算（行列*(1/複素数)の割り当て演算）
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">複素数</param>
        /// <returns>新しい行列</returns>
		public static MatrixSparseSymmetricComplex operator /(MatrixSparseSymmetricComplex v, Complex d)
        {
            // Passing null as the target lets _Array.Div allocate a new matrix rather than
            // overwrite v.
            return (MatrixSparseSymmetricComplex)_Array.Div(null, v, d);
        }

        #endregion
    }
}
