using System.Numerics;

namespace Sytator
{
	public class VectorDenseInt : _Vector
	{
		/*********************************************************************
		 * コンストラクタ
		 */
		public VectorDenseInt()
		{
		} // コンストラクタ


		/*********************************************************************
		 * n 次元の整数型の vector の作成
		 */
		public VectorDenseInt(int n)
		{
			Initialize(n);
		} // コンストラクタ


		/*********************************************************************
		 * 大きさを定義します。
		 * 作成済みの vector は再作成できません。
		 * @param n vector の大きさ
		 */
		public void Initialize(int n)
		{
			// The size must be positive. A vector cannot be re-initialized while it already holds
			// a native handle.
			if( n <= 0 ) MException.Throw(gErrSize);
			if( m_gmsl != 0 ) MException.Throw("ベクトルは再作成できません。");
			SytatorAllocMemory(
				n,								// i
				0,								// j
				0,								// ld
				0,								// k
				0,								// max_nb
				SYTATOR_TYPE.TYPE_DENSE_VECTOR_INT
			);
		} // Initialize()


		//////////////////////////////////////////////////
		// インデクサ
		public int this[int i]
		{
			get
			{
				// Converts the caller's index base to the native base before every access.
				ToFortranIndex(ref i);
				return SytatorVectorGetInt(m_gmsl, i);
			}
			set
			{
				ToFortranIndex(ref i);
				SytatorVectorSetInt(m_gmsl, value, i);
			}
		} // インデクサ
	}
}
