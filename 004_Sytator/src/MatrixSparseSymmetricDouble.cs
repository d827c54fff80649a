namespace Sytator
{
    /// <summary>
    /// 疎行列「対称行列」クラス（浮動小数型）
    /// </summary>
    public class MatrixSparseSymmetricDouble : _MatrixSquareDouble
    {
        /// <summary>
        /// 「疎行列対称行列」クラスの初期化
        /// </summary>
        public MatrixSparseSymmetricDouble()
        {
            // The flag is OR-ed into m_type so bits the base class already set are kept.
            m_type |= SYTATOR_TYPE.TYPE_MATIRX_SPARSE_SYMMETRIC_DOUBLE;
        }

        /// <summary>
        /// 「疎行列対称行列」クラスの初期化
        /// </summary>
        /// <param name="n">正方行列のサイズを指定</param>
        public MatrixSparseSymmetricDouble(int n)
        {
            m_type |= SYTATOR_TYPE.TYPE_MATIRX_SPARSE_SYMMETRIC_DOUBLE;
            // A symmetric matrix is square, so one size n gives both the row and the column count.
            Initialize(n, n);
        }

        #region 演算

        /// <summary>
        /// 行列の要素にマイナスを適用
        /// </summary>
        /// <param name="m">行列</param>
        /// <returns>新しい行列、ただし行列が 0 のときは 0 を返す。</returns>
        public static MatrixSparseSymmetricDouble operator -(MatrixSparseSymmetricDouble m)
        {
            // Negation works on a clone, so the operand's native storage is never changed.
            MatrixSparseSymmetricDouble w = (MatrixSparseSymmetricDouble)m.Clone();
            _Array.SytatorArrayNegate(w.m_gmsl);
            return w;
        }

        /// <summary>
        /// 行列に実数を乗算
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">実数</param>
        /// <returns>新しい行列</returns>
        public static MatrixSparseSymmetricDouble operator *(MatrixSparseSymmetricDouble v, double d)
        {
            // Passing null as the target lets _Array.Mul allocate the result, and the cast assumes
            // it keeps this matrix type.
            return (MatrixSparseSymmetricDouble)_Array.Mul(null, v, d);
        }

        /// <summary>
        /// 実数に行列を乗算
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">実数</param>
        /// <returns>新しい行列</returns>
        public static MatrixSparseSymmetricDouble operator *(double d, MatrixSparseSymmetricDouble v)
        {
            // The scalar comes first here, so the argument order passed to _Array.Mul follows the
            // written expression.
            return (MatrixSparseSymmetricDouble)_Array.Mul(null, d, v);
        }

        /// <summary>
        /// 行列に実数を除算（行列*(1/実数)の割り当て演算）
        /// </summary>
        /// <param name="v">行列</param>
        /// <param name="d">実数</param>
        /// <returns>新しい行列</returns>
		public static MatrixSparseSymmetricDouble operator /(MatrixSparseSymmetricDouble v, double d)
        {
            // Passing null as the target lets _Array.Div allocate a new matrix rather than
            // overwrite v.
            return (MatrixSparseSymmetricDouble)_Array.Div(null, v, d);
        }

        #endregion
    }
}
