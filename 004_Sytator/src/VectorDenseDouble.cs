/*
 * Dense vector of doubles whose elements live in native storage reached through the inherited
 * m_gmsl handle. The sized constructors go through Initialize, which allocates native memory once.
 * The double[] constructor then copies values in through the indexer. The arithmetic operators
 * pass a null destination to shared static helpers in _Array, _Vector and _Matrix, so each result
 * comes back as a new vector and the operands are not written.
 */
using System.Numerics;

namespace Sytator
{
	public class VectorDenseDouble : _VectorDouble
	{
		/*********************************************************************
		 * コンストラクタ
		 */
		public VectorDenseDouble()
		{
		} // コンストラクタ


		/*********************************************************************
		 * n 次元の倍精度実数型の vector の作成
		 */
		public VectorDenseDouble(int n)
		{
			// Allocation goes through Initialize, so a non-positive n is rejected here as well.
			Initialize(n);
		} // コンストラクタ


		/*********************************************************************
		 * コンストラクタ
		 */
		public VectorDenseDouble(double[] v)
		{
			int n = v.Length;
			Initialize(n);
			// ib is the library-wide index base, so element v[i] is stored at this[ib + i]; with a
			// base of 1, v[0] lands at this[1].
			int ib = (int)_Sytator.IndexBase;
			for( int i=0; i<n; i++ )
			{
				this[ib + i] = v[i];
			}
		} // コンストラクタ


		/*********************************************************************
		 * 符号反転
		 */
		public static VectorDenseDouble operator-(
			VectorDenseDouble v
		)
		{
			// The operand is cloned first and only the copy is negated in native code, so v itself
			// is unchanged.
			VectorDenseDouble r = ((VectorDenseDouble)v.Clone());
			SytatorArrayNegate(r.m_gmsl);
			return r;
		} // 符号反転


		/*********************************************************************
		 * 大きさを定義します。
		 * 作成済みの vector は再作成できません。
		 * @param n vector の大きさ
		 */
		public void Initialize(int n)
		{
			// Zero or negative sizes are rejected before any native allocation.
			if( n <= 0 ) MException.Throw(gErrSize);
			// A nonzero handle means storage already exists. Calling Initialize again, including
			// on a vector made by the sized constructor, is refused rather than reallocating.
			if( m_gmsl != 0 ) MException.Throw("ベクトルは再作成できません。");
			// Only the element count is passed; the other size arguments stay 0 for a
			// one-dimensional dense double vector.
			SytatorAllocMemory(
				n,								// i
				0,								// j
				0,								// ld
				0,								// k
				0,								// max_nb
				SYTATOR_TYPE.TYPE_DENSE_VECTOR_DOUBLE
			);
		} // Initialize()


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator*(
			VectorDenseDouble	v,
			double				d
		)
		{
			// Both scalar-multiply operators call the same helper with the vector first, so v*d
			// and d*v give the same result.
			return (VectorDenseDouble)_Array.Mul(
				(_VectorDouble)null, v, d
			);
		} // スカラー倍


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator*(
			double				d,
			VectorDenseDouble	v
		)
		{
			return (VectorDenseDouble)_Array.Mul(
				(_VectorDouble)null, v, d
			);
		} // スカラー倍


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator/(
			VectorDenseDouble	v,
			double				d
		)
		{
			// Division by a scalar is delegated with a null destination, so a new vector holds the
			// quotient.
			return (VectorDenseDouble)_Array.Div(
				(_VectorDouble)null, v, d
			);
		} // 商算


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator +(
			VectorDenseDouble a,
			VectorDenseDouble b
		)
		{
			// With c null, _Vector.Add creates the result with a's SizeLimit as its length, then
			// adds through native code.
			return _Vector.Add((VectorDenseDouble)null, a, b);
		} // 足し算

		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator +(
			VectorDenseDouble	a,
			VectorSparseDouble	b
		)
		{
			return _Vector.Add((VectorDenseDouble)null, a, b);
		} // 足し算

		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator +(
			VectorSparseDouble	a,
			VectorDenseDouble	b
		)
		{
			// For sparse + dense the result length is taken from the sparse operand a's SizeLimit,
			// because _Vector.Add sizes from its first vector.
			return _Vector.Add((VectorDenseDouble)null, a, b);
		} // 足し算


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator -(
			VectorDenseDouble a,
			VectorDenseDouble b
		)
		{
			// Subtraction follows the Add pattern: a new dense vector sized from a receives a - b.
			return _Vector.Sub((VectorDenseDouble)null, a, b);
		} // 引き算

		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator -(
			VectorDenseDouble	a,
			VectorSparseDouble	b
		)
		{
			return _Vector.Sub((VectorDenseDouble)null, a, b);
		} // 引き算

		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator -(
			VectorSparseDouble	a,
			VectorDenseDouble	b
		)
		{
			// As with addition, the result length comes from the first operand, here the sparse
			// one.
			return _Vector.Sub((VectorDenseDouble)null, a, b);
		} // 引き算


		//////////////////////////////////////////////////
		//
		public static double operator *(
			VectorDenseDouble	a,
			VectorDenseDouble	b
		)
		{
			// Vector * vector returns a scalar, the inner product computed by _Vector.IMul, rather
			// than an element-wise product.
			return _Vector.IMul(a, b);
		} // 掛け算


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixDenseGeneralDouble	a,
			VectorDenseDouble			b
		)
		{
			// Matrix-by-vector products pass the matrix before the vector; the null destination
			// lets the helper create the result.
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixSparseGeneralDouble	a,
			VectorDenseDouble			b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixDenseBandDouble		a,
			VectorDenseDouble			b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixDenseSymmetricDouble		a,
			VectorDenseDouble				b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixSparseSymmetricDouble		a,
			VectorDenseDouble				b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixDenseUpperTriangleDouble		a,
			VectorDenseDouble					b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixSparseUpperTriangleDouble		a,
			VectorDenseDouble					b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixDenseLowerTriangleDouble	a,
			VectorDenseDouble				b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			MatrixSparseLowerTriangleDouble		a,
			VectorDenseDouble					b
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, a, b);
		} // 行列×ベクトル積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble		b,
			MatrixDenseGeneralDouble	a
		)
		{
			// Vector-by-matrix products pass the vector before the matrix, the reverse of the
			// matrix-by-vector overloads.
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble		b,
			MatrixSparseGeneralDouble	a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble		b,
			MatrixDenseBandDouble	a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble				b,
			MatrixDenseSymmetricDouble		a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble				b,
			MatrixSparseSymmetricDouble		a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble				b,
			MatrixDenseUpperTriangleDouble	a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble				b,
			MatrixSparseUpperTriangleDouble a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble				b,
			MatrixDenseLowerTriangleDouble	a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積


		//////////////////////////////////////////////////
		//
		public static VectorDenseDouble operator *(
			VectorDenseDouble				b,
			MatrixSparseLowerTriangleDouble	a
		)
		{
			return _Matrix.Mul((VectorDenseDouble)null, b, a);
		} // ベクトル×行列積
	}
}
