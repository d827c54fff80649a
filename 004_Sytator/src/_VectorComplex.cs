/*
 * Abstract base of complex vectors: the indexer converts indexes before native get and set, and
 * Conjugate returns a conjugated copy.
 */
using System.Numerics;

namespace Sytator
{
	public abstract class _VectorComplex : _Vector
	{
		/*********************************************************************
		 * コンストラクタ
		 */
		public _VectorComplex()
		{
		} // コンストラクタ



		/*********************************************************************
		 * 共役複素ベクトルにして、返す
		 */
		public _VectorComplex Conjugate()
		{
			// Cloning first leaves the original vector unchanged.
			_VectorComplex r = (_VectorComplex)Clone();
			SytatorArrayConjugate(r.m_gmsl);
			return r;
		} // 共役複素ベクトルにして、返す


		//////////////////////////////////////////////////
		// インデクサ
		public Complex this[int i]
		{
			get
			{
				ToFortranIndex(ref i);
				return SytatorVectorGetComplex(m_gmsl, i);
			}
			set
			{
				ToFortranIndex(ref i);
				SytatorVectorSetComplex(m_gmsl, value, i);
			}
		} // インデクサ
	}
}
