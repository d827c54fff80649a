/*
 * Gives complex-valued matrices their typed surface: row and column views bound to the owning
 * matrix, a range-checked element indexer, conjugation, transposition, and +, - and * operators.
 * The operators forward to the static helpers in _Matrix with a null target, so each one allocates
 * a new dense general result. The constructor runs after _Matrix has assigned the matrix flag, so
 * the complex flag is ORed on.
 */
using System.Numerics;


namespace Sytator {
public abstract class _MatrixComplex:_Matrix
{
	private _VectorsComplex m_rowVectors = new _VectorsComplex();
	private _VectorsComplex m_columnVectors = new _VectorsComplex();

	public _MatrixComplex()
	{
		m_rowVectors.m_parent = this;
		m_rowVectors.m_fColumnVector = false;
		
		m_columnVectors.m_parent = this;
		m_columnVectors.m_fColumnVector = true;

		m_type |= _Sytator.SYTATOR_TYPE.TYPE_COMPLEX;
	}

	internal override void BindVectors()
	{
		m_rowVectors = new _VectorsComplex { m_parent = this, m_fColumnVector = false };
		m_columnVectors = new _VectorsComplex { m_parent = this, m_fColumnVector = true };
	}

	public MatrixDenseGeneralComplex Transpose()
	{
		return Transpose(this);
	}
	public MatrixDenseGeneralComplex TransposeConjugate()
	{
		return TransposeConjugate(this);
	}

	public _VectorsComplex Rows
	{
		get
		{
			return m_rowVectors;
		}
	}
	public _VectorsComplex Columns
	{
		get
		{
			return m_columnVectors;
		}
	}

	public _MatrixComplex Conjugate()
	{
		// Works on a clone, so the receiver keeps its values; only the copy's native storage is
		// conjugated in place.
		_MatrixComplex m = (_MatrixComplex)Clone();

		SytatorArrayConjugate(m.m_gmsl);
        return m;
	}

	public Complex this[int I, int J]
	{
		set
		{
			// Shifts the pair to the native 1-based form, and throws first if it is out of range.
			ToFortranIndex(ref I, ref J);
			int status = SytatorMatrixSetComplex(m_gmsl, value, I, J);

			if ( status >= 0)
			{
				return;
			}

			// A status of -1 marks a position whose storage cannot hold a nonzero value: writing
			// zero there is accepted as a no-op, and anything else throws. Every other negative
			// status throws too, and the messages show the 1-based indices.
			if (status == -1)		
			{
				if (value.Real == 0 && value.Imaginary == 0)
				{
					return;
				}

				MException.Throw("この行列の[" + I + "," + J + "] 要素にゼロ以外の値（"
					+ value + "）を設定することはできません。");	

			}

			MException.Throw("この行列の[" + I + "," + J + "] 要素に値（"
				+ value + "）を設定することはできません。");	

		}
		get
		{
			ToFortranIndex(ref I, ref J);

			return SytatorMatrixGetComplex(m_gmsl, I, J);
		}
	}
	
	public static MatrixDenseGeneralComplex operator +(_MatrixComplex a, _MatrixComplex b)
	{
		return Add(null, a, b);
	}
	public static MatrixDenseGeneralComplex operator -(_MatrixComplex a, _MatrixComplex b)
	{
		return Sub(null, a, b);
	}
	
	public static MatrixDenseGeneralComplex operator *(_MatrixComplex a, _MatrixComplex b)
	{
		return Mul(null, a, b);
	}
}

public abstract class _MatrixGeneralComplex:_MatrixComplex
{
	public _MatrixGeneralComplex()
	{
	}
}

}
