/*
 * Abstract base of every vector type. It declares the native entry points for element access,
 * cloning, copying, type queries and index lookup. It owns the release of the native handle
 * m_gmsl. It also provides norms, cloning, dense/sparse conversion and static arithmetic. The
 * arithmetic helpers accept an optional destination c: when c is null they create a dense vector
 * with the first operand's SizeLimit as its length. The native status of each operation is then
 * checked through _Sytator.C or an error field in the returned value.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace Sytator
{
	public abstract class _Vector : _Array
	{
		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static long SytatorVectorClone(
			long ps
		);


		/// <summary>
		/// The setters take the value before the index, whereas the getters take only the index.
		/// The indexers pass an index already converted by ToFortranIndex.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorVectorSetDouble(
			long p,
			double v,
			int i
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorVectorSetComplex(
			long p,
			Complex v,
			int i
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static double SytatorVectorGetDouble(
			long p,
			int i
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static Complex SytatorVectorGetComplex(
			long p,
			int i
		);


		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static long SytatorVectorSegmentAlloc(
			long pParent,
			int pos,
			int n
		);


		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorVectorCopy(
			long pDest,
			long pSrc,
			int n
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorVectorType(
			long p
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static INDEX_PAIR SytatorVectorRegisteredIndex(
			long p,
			int I
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorVectorSetInt(
			long p,
			int v,
			int i
		);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorVectorGetInt(
			long p,
			int i
		);


		//////////////////////////////////////////////////
		//
		public _Vector()
		{
		} // コンストラクタ


		//////////////////////////////////////////////////
		//
		~_Vector()
		{
			// Dispose zeroes m_gmsl after freeing, so a finalizer run after an explicit Dispose
			// frees nothing a second time.
			Dispose();
		} // デストラクタ


		/*********************************************************************
		 * 1-ノルム
		 */
		public double Norm1()
		{
			// Sum of absolute values computed natively; (3, -4) gives 7.
			return SytatorArrayGetAbsSum(m_gmsl);
		} // Norm1()

		/*********************************************************************
		 * 2-ノルム
		 */
		public double Norm2()
		{
			// Square root of the native sum of squares; (3, 4) gives sqrt(25) = 5.
			return Math.Sqrt(SytatorArrayGetSquareSum(m_gmsl));
		} // Norm2()

		/*********************************************************************
		 * ユークリッドノルム
		 */
		public double NormE()
		{
			return Norm2();
		} // NormE()

		/*********************************************************************
		 * ∞-ノルム
		 */
		public double NormI()
		{
			// Largest absolute element computed natively; (3, -7) gives 7.
			return SytatorArrayGetMaxAbs(m_gmsl);
		} // NormI()


		/*********************************************************************
		 * インデックス要素配列 I から情報を検索する
		 */
		public INDEX_PAIR GetArrayIndex(
			int i
		)
		{
			INDEX_PAIR r = SytatorVectorRegisteredIndex(m_gmsl, i);
			// A negative ArrayIndex is returned as the native call produced it. Only a found entry
			// has its Index passed through FromFortranIndex.
			if( r.ArrayIndex < 0 )
			{
				return r;
			}
			r.Index = _Sytator.FromFortranIndex(r.Index);
			return r;
		} // GetArrayIndex()



		/*********************************************************************
		 * 同じ内容のベクトルを作る。
		 */
		public _Vector Clone()
		{
			// MemberwiseClone copies m_gmsl along with the other fields. The handle is then
			// replaced by a native copy, so the two objects never share storage and disposing one
			// cannot free the other's elements.
			_Vector v			= (_Vector)MemberwiseClone();
			v.m_gmsl			= SytatorVectorClone(m_gmsl);
			// A zero handle from SytatorVectorClone marks a failed native copy.
			if( v.m_gmsl == 0 )
				MException.Throw("ベクトルの\u3000Clone() に失敗しました。");
			return v;
		} // Clone()


		//////////////////////////////////////////////////
		//
		public int UBound	{
			get {
				// A vector with no native storage reports 0 instead of querying the native size.
				if( m_gmsl == 0 ) return 0;
				return _Sytator.FromFortranIndex(SytatorArraySize(m_gmsl));
			}
		}


		/*********************************************************************
		 * Dispose
		 */
		public override void Dispose()
		{
			// The free and the reset run under the global lock, so this cannot interleave with
			// other Dispose or finalizer calls that use the same lock.
			lock( _Sytator.g_lockObj )
			{
				if( m_gmsl != 0 ) _Sytator.SytatorVectorFree(m_gmsl);
				m_gmsl = 0;
			}
		} // Dispose()




		/*********************************************************************
		 * 疎ベクトルにして返す
		 */
		public static VectorSparseDouble Convert(
			VectorDenseDouble src
		)
		{
			// Uses the library default _Sytator.EPS as the tolerance.
			return Convert(src, _Sytator.EPS);
		} // VectorSparseDouble Convert()
		public static VectorSparseDouble Convert(
			VectorDenseDouble src,
			double eps
		)
		{
			// The parameterless constructor allocates nothing, so the new object just takes the
			// handle that SytatorVecConvert returns for the given eps.
			VectorSparseDouble dest	= new VectorSparseDouble();
			dest.m_gmsl				= SytatorVecConvert(src.m_gmsl, eps);
			return dest;
		} // VectorSparseDouble Convert()

		/*********************************************************************
		 * 密ベクトルにして返す
		 */
		public static VectorDenseDouble Convert(
			VectorSparseDouble src
		)
		{
			// The one-argument overloads all forward _Sytator.EPS as the tolerance.
			return Convert(src, _Sytator.EPS);
		} // VectorDenseDouble Convert()
		public static VectorDenseDouble Convert(
			VectorSparseDouble src,
			double eps
		)
		{
			VectorDenseDouble dest	= new VectorDenseDouble();
			dest.m_gmsl				= SytatorVecConvert(src.m_gmsl, eps);
			return dest;
		} // VectorDenseDouble Convert()

		/*********************************************************************
		 * 疎ベクトルにして返す
		 */
		public static VectorSparseComplex Convert(
			VectorDenseComplex src
		)
		{
			return Convert(src, _Sytator.EPS);
		} // VectorSparseComplex Convert()
		public static VectorSparseComplex Convert(
			VectorDenseComplex src,
			double eps
		)
		{
			VectorSparseComplex dest	= new VectorSparseComplex();
			dest.m_gmsl					= SytatorVecConvert(src.m_gmsl, eps);
			return dest;
		} // VectorSparseComplex Convert()

		/*********************************************************************
		 * 密ベクトルにして返す
		 */
		public static VectorDenseComplex Convert(
			VectorSparseComplex src
		)
		{
			return Convert(src, _Sytator.EPS);
		} // VectorDenseComplex Convert()
		public static VectorDenseComplex Convert(
			VectorSparseComplex src,
			double eps
		)
		{
			VectorDenseComplex dest	= new VectorDenseComplex();
			dest.m_gmsl				= SytatorVecConvert(src.m_gmsl, eps);
			return dest;
		} // VectorDenseComplex Convert()



		/*********************************************************************
		 * ベクトルの足し算を行います
		 */
		public static VectorDenseDouble Add(
			VectorDenseDouble	c,
			_VectorDouble		a,
			_VectorDouble		b
		)
		{
			if( c == null )
				c = new VectorDenseDouble(a.SizeLimit);
			// A supplied c is written into and returned; a null c is replaced by a new dense
			// vector sized from a. _Sytator.C checks the native status with message gErrVecVec.
			_Sytator.C(SytatorVecVecAdd(c.m_gmsl, a.m_gmsl, b.m_gmsl), gErrVecVec);
			return c;
		} // Add()

		/*********************************************************************
		 * ベクトルの足し算を行います
		 */
		public static VectorDenseComplex Add(
			VectorDenseComplex	c,
			_VectorComplex		a,
			_VectorComplex		b
		)
		{
			if( c == null )
				c = new VectorDenseComplex(a.SizeLimit);
			_Sytator.C(SytatorVecVecAdd(c.m_gmsl, a.m_gmsl, b.m_gmsl), gErrVecVec);
			return c;
		} // Add()


		/*********************************************************************
		 * ベクトルの引き算を行います
		 */
		public static VectorDenseDouble Sub(
			VectorDenseDouble	c,
			_VectorDouble		a,
			_VectorDouble		b
		)
		{
			if( c == null )
				c = new VectorDenseDouble(a.SizeLimit);
			_Sytator.C(SytatorVecVecSub(c.m_gmsl, a.m_gmsl, b.m_gmsl), gErrVecVec);
			return c;
		} // Sub()

		/*********************************************************************
		 * ベクトルの引き算を行います
		 */
		public static VectorDenseComplex Sub(
			VectorDenseComplex	c,
			_VectorComplex		a,
			_VectorComplex		b
		)
		{
			if( c == null )
				c = new VectorDenseComplex(a.SizeLimit);
			_Sytator.C(SytatorVecVecSub(c.m_gmsl, a.m_gmsl, b.m_gmsl), gErrVecVec);
			return c;
		} // Sub()


		/*********************************************************************
		 * 要素ごとに掛ける
		 */
		public static VectorDenseDouble Mul(
			VectorDenseDouble	c,
			_VectorDouble		a,
			_VectorDouble		b
		)
		{
			if( c == null )
				c = new VectorDenseDouble(a.SizeLimit);
			// The last argument 0 means no conjugation for this element-wise product.
			_Sytator.C(SytatorVecVecElementwiseMul(
					c.m_gmsl, a.m_gmsl, b.m_gmsl, 0
				),
				gErrVecVec
			);
			return c;
		} // Mul()

		/*********************************************************************
		 * 要素ごとに掛ける
		 */
		public static VectorDenseComplex Mul(
			VectorDenseComplex	c,
			_VectorComplex		a,
			_VectorComplex		b
		)
		{
			if( c == null )
				c = new VectorDenseComplex(a.SizeLimit);
			_Sytator.C(SytatorVecVecElementwiseMul(
					c.m_gmsl, a.m_gmsl, b.m_gmsl, 0
				),
				gErrVecVec
			);
			return c;
		} // Mul()


		/*********************************************************************
		 * 要素ごとに掛ける
		 */
		public static VectorDenseComplex Mul(
			VectorDenseComplex	c,
			_VectorComplex		a,
			_VectorComplex		b,
			bool				fConj
		)
		{
			if( c == null )
				c = new VectorDenseComplex(a.SizeLimit);
			// fConj is passed to native code as 1 or 0.
			_Sytator.C(SytatorVecVecElementwiseMul(
					c.m_gmsl, a.m_gmsl, b.m_gmsl, fConj ? 1 : 0
				),
				gErrVecVec
			);
			return c;
		} // Mul()


		/*********************************************************************
		 * 内積を求める
		 */
		public static double IMul(
			_VectorDouble a,
			_VectorDouble b
		)
		{
			VectorElement ret = SytatorVecVecInnerMul(a.m_gmsl, b.m_gmsl, 0);
			if( ret.I < 0 )
				MException.Throw(
					"ベクトルの内積でエラーになりました(" + _Sytator.GetErMsg(ret.I) + ")"
				);
			return ret.re;
		} // IMul()

		/*********************************************************************
		 * 内積を求める
		 */
		public static Complex IMul(
			_VectorComplex a,
			_VectorComplex b,
			bool fConj
		)
		{
			VectorElement ret = SytatorVecVecInnerMul(
				a.m_gmsl, b.m_gmsl, fConj ? 1 : 0
			);
			if( ret.I < 0 )
				MException.Throw(
					"ベクトルの内積でエラーになりました(" + _Sytator.GetErMsg(ret.I) + ")"
				);
			// The complex inner product is assembled from the re and im fields of the native
			// result.
			return new Complex(ret.re, ret.im);
		} // IMul()
	}
}
