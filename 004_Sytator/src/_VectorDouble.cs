/*
 * Abstract base of real vectors; its indexer converts each index with ToFortranIndex before the
 * native get or set call.
 */
using System.Numerics;

namespace Sytator
{
	public abstract class _VectorDouble : _Vector
	{
		/*********************************************************************
		 * コンストラクタ
		 */
		public _VectorDouble()
		{
		} // コンストラクタ


		//////////////////////////////////////////////////
		// インデクサ
		public double this[int i]
		{
			get
			{
				ToFortranIndex(ref i);
				return SytatorVectorGetDouble(m_gmsl, i);
			}
			set
			{
				ToFortranIndex(ref i);
				SytatorVectorSetDouble(m_gmsl, value, i);
			}
		} // インデクサ
	}
}
