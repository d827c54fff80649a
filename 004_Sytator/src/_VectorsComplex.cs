/*
 * Exposes the columns of a complex matrix, or its rows when m_fColumnVector is false, as dense
 * vectors. Each one is copied out on read and copied back element by element on write.
 */
namespace Sytator
{
	public sealed class _VectorsComplex
	{
		internal bool				m_fColumnVector = true;
		internal _MatrixComplex		m_parent;


		//////////////////////////////////////////////////
		// インデクサ
		public VectorDenseComplex this[int ix] {
			get
			{
				VectorDenseComplex v = null;
				if( m_fColumnVector )
				{
					// 行数分の配列を作る
					v = new VectorDenseComplex(m_parent.RowCount);

					// 列ベクトルごとにコピーする
					for(
						int r = m_parent.LBound;
						r <= m_parent.URowBound;
						r ++
					)
					{
						// The vector uses the same index r as the matrix row, so it holds indexes
						// LBound through URowBound.
						v[r] = m_parent[r, ix];
					}
				}
				else
				{
					// 列数分の配列を作る
					v = new VectorDenseComplex(m_parent.ColumnCount);

					// 行ベクトルごとにコピーする
					for(
						int c = m_parent.LBound;
						c <= m_parent.UColumnBound;
						c ++
					)
					{
						v[c] = m_parent[ix, c];
					}
				}
				return v;
			}
			set
			{
				VectorDenseComplex v = value;
				if( m_fColumnVector )
				{
					// 列ベクトルごとにコピーする
					for(
						int r = m_parent.LBound;
						r <= m_parent.URowBound;
						r ++
					)
					{
						// value must accept every index from LBound to URowBound; only the column
						// ix of the parent is changed.
						m_parent[r, ix] = v[r];
					}
				}
				else
				{
					// 行ベクトルごとにコピーする
					for(
						int c = m_parent.LBound;
						c <= m_parent.UColumnBound;
						c ++
					)
					{
						m_parent[ix, c] = v[c];
					}
				}
			}
		} // インデクサ


		//////////////////////////////////////////////////
		//
		public int Count
		{
			get
			{
				if( m_fColumnVector )
				{
					return m_parent.RowCount;
				}
				else
				{
					return m_parent.ColumnCount;
				}
			}
		} // Count
	} // _VectorsComplex
} // namespace Sytator
