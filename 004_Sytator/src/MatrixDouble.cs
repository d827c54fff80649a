/*
 * Defines the real-valued matrix family. _MatrixDouble supplies the shared surface: row and column
 * views, a range-checked element indexer, and +, - and * operators that allocate a dense general
 * result. Each concrete class adds scalar *, / and unary minus, and ORs its structure and storage
 * flags into m_type. Constructors run base first: _Matrix assigns the matrix flag, _MatrixDouble
 * adds the double flag, and then the concrete class adds its own, so an assignment here would wipe
 * the earlier flags. Sized constructors allocate through Initialize; parameterless ones leave
 * allocation to a later Initialize call.
 */
using System;

namespace Sytator {
public abstract class _MatrixDouble:_Matrix
{
	/// <summary>
	/// These views are handed out by Rows and Columns, and each one reaches the data through
	/// m_parent; the constructor sets the parent and the orientation.
	/// </summary>
	private _VectorsDouble m_rowVectors = new _VectorsDouble();
	private _VectorsDouble m_columnVectors = new _VectorsDouble();
	public _MatrixDouble()
	{
		m_rowVectors.m_parent = this;
		m_rowVectors.m_fColumnVector = false;
		
		m_columnVectors.m_parent = this;
		m_columnVectors.m_fColumnVector = true;

		m_type |= _Sytator.SYTATOR_TYPE.TYPE_DOUBLE;
	}

	internal override void BindVectors()
	{
		// Clone calls this on the copy so that its views point at the copy rather than the source.
		m_rowVectors = new _VectorsDouble { m_parent = this, m_fColumnVector = false };
		m_columnVectors = new _VectorsDouble { m_parent = this, m_fColumnVector = true };
	}

	public _VectorsDouble Rows
	{
		get
		{
			return m_rowVectors;
		}
	}
	public _VectorsDouble Columns
	{
		get
		{
			return m_columnVectors;
		}
	}

	public MatrixDenseGeneralDouble Transpose()
	{
		return Transpose(this);
	}


	public double this[int I, int J]
	{
		set
		{
			// Indices are range-checked and shifted to 1-based before the native call. A status of
			// -1 means the storage cannot hold a nonzero value at that position: zero is silently
			// accepted there, and any other value throws, as does any other negative status.
			ToFortranIndex(ref I, ref J);
			int status = SytatorMatrixSetDouble(m_gmsl, value, I, J);

			if ( status >= 0)
			{
				return;
			}

			if (status == -1)
			{
				if (value == 0)
				{
					return;
				}

				MException.Throw("この行列の[" + I + "," + J + "] 要素にゼロ以外の値（"
					+ value + "）を設定することはできません。");	

			}

			MException.Throw("行列の[" + I + "," + J + "] 要素に値（"
				+ value + "）を設定することはできません。");	

		}
		get
		{
			ToFortranIndex(ref I, ref J);

			return SytatorMatrixGetDouble(m_gmsl, I, J);
		}
	}
	/// <summary>
	/// With a null target, _Matrix.Add, Sub and Mul always allocate a new MatrixDenseGeneralDouble,
	/// whatever the structure of the operands.
	/// </summary>
	public static MatrixDenseGeneralDouble operator +(_MatrixDouble a, _MatrixDouble b)
	{
		return Add(null, a, b);
	}
	public static MatrixDenseGeneralDouble operator -(_MatrixDouble a, _MatrixDouble b)
	{
		return Sub(null, a, b);
	}
	
	public static MatrixDenseGeneralDouble operator *(_MatrixDouble a, _MatrixDouble b)
	{
		return Mul(null, a, b);
	}

}









public abstract class _MatrixGeneralDouble:_MatrixDouble
{
	public _MatrixGeneralDouble()
	{
	}
}





public class MatrixDenseGeneralDouble : _MatrixGeneralDouble
{
	/// <summary>
	/// The cast expects the scalar Mul to return an instance of this class; any other _MatrixDouble
	/// would make it throw InvalidCastException.
	/// </summary>
	public static MatrixDenseGeneralDouble operator *(MatrixDenseGeneralDouble v, Double d)
	{
		return (MatrixDenseGeneralDouble)Mul((_MatrixDouble)null, v, d);
	}
	public static MatrixDenseGeneralDouble operator *(Double d, MatrixDenseGeneralDouble v)
	{
		return (MatrixDenseGeneralDouble)Mul((_MatrixDouble)null, d, v);
	}
	public static MatrixDenseGeneralDouble operator /(MatrixDenseGeneralDouble v, Double d)
	{
		return (MatrixDenseGeneralDouble)Div((_MatrixDouble)null, v, d);
	}
	/// <summary>
	/// Sets the flags only; no storage is allocated until Initialize is called.
	/// </summary>
	public MatrixDenseGeneralDouble()
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。

		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_GENERAL
					| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	}
	public MatrixDenseGeneralDouble(int rows, int columns)
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_GENERAL
					| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;

		// The flags must be set before this call, because Initialize reads m_type: without
		// TYPE_MATRIX_GENERAL it would reject any non-square size.
		this.Initialize(rows, columns);
	}

   public static MatrixDenseGeneralDouble operator -(MatrixDenseGeneralDouble m)
	{
        // The negation is applied to a clone, so the operand is left unchanged.
        MatrixDenseGeneralDouble n = (MatrixDenseGeneralDouble)m.Clone();

		SytatorArrayNegate(n.m_gmsl);
        return n;
    }
}













/// <summary>
/// Derives from the general branch, but its constructors set TYPE_MATRIX_BAND instead of
/// TYPE_MATRIX_GENERAL.
/// </summary>
public class MatrixDenseBandDouble : _MatrixGeneralDouble
{
	public static MatrixDenseBandDouble operator *(MatrixDenseBandDouble v, Double d)
	{
		return (MatrixDenseBandDouble)Mul((_MatrixDouble)null, v, d);
	}
	public static MatrixDenseBandDouble operator *(Double d, MatrixDenseBandDouble v)
	{
		return (MatrixDenseBandDouble)Mul((_MatrixDouble)null, d, v);
	}
	public static MatrixDenseBandDouble operator /(MatrixDenseBandDouble v, Double d)
	{
		return (MatrixDenseBandDouble)Div((_MatrixDouble)null, v, d);
	}
	public MatrixDenseBandDouble()
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_BAND
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	}
	public MatrixDenseBandDouble(int rows, int columns, int ku, int kl)
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_BAND
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
		
		Initialize(rows, columns, ku, kl);
	}
	public void Initialize(int rows, int columns, int ku, int kl)
	{
		// The checks run in this order: positive dimensions, non-negative band widths, no earlier
		// allocation, then the band and dense flags.
		if (rows <= 0 || columns <= 0)
		{
			MException.Throw("行列サイズにゼロ以下は指定できません。");
		}

		if (ku < 0 || kl < 0)
		{
			MException.Throw("帯行列の場合、上下の帯サイズに負の値は指定できません。");
		}

		if (m_gmsl != 0)
		{
			MException.Throw("行列を再初期化することはできません。");
		}

		if ((m_type & _Sytator.SYTATOR_TYPE.TYPE_MATRIX_BAND) == 0)
		{
			MException.Throw("このメソッドは帯行列の場合のみ呼び出し可能です。");
		}

		if ((m_type & _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE) == 0)
		{
			MException.Throw("帯行列は疎な行列には対応していません。");
		}

		// The element count is the full rows*columns whatever the band widths: for example, 4
		// rows, 5 columns, ku 1 and kl 2 pass 20. kl is passed before ku, the reverse of this
		// method's parameter order.
		SytatorAllocMemory(rows * columns,
						rows, columns,
						kl, ku,
						m_type);
	}
	/// <summary>
	/// Reads 0 before allocation instead of calling native code with a zero handle; LowerBandSize
	/// does the same.
	/// </summary>
	public int UpperBandSize
	{
		get
		{
			if (m_gmsl == 0)
			{
				return 0;
			}

			return SytatorMatrixUpperBandSize(m_gmsl);
		}
	}

	public int LowerBandSize
	{
		get
		{
			if (m_gmsl == 0)
			{
				return 0;
			}

			return SytatorMatrixLowerBandSize(m_gmsl);
		}
	}

	public static MatrixDenseBandDouble operator -(MatrixDenseBandDouble m)
	{
        MatrixDenseBandDouble n = (MatrixDenseBandDouble)m.Clone();

		SytatorArrayNegate(n.m_gmsl);
        return n;
    }
}




public abstract class _MatrixSquareDouble:_MatrixDouble
{
	public _MatrixSquareDouble()
	{}
	/// <summary>
	/// Returns ColumnCount alone. The two-argument Initialize rejects Rows != Columns for types
	/// without the general flag, and the sized constructors below pass n for both.
	/// </summary>
	public int SquareSize
	{
		get
		{
			return ColumnCount;
		}
	}
}


public class MatrixDenseUpperTriangleDouble : _MatrixSquareDouble
{
	public static MatrixDenseUpperTriangleDouble operator *(MatrixDenseUpperTriangleDouble v, Double d)
	{
		return (MatrixDenseUpperTriangleDouble)Mul((_MatrixDouble)null, v, d);
	}
	public static MatrixDenseUpperTriangleDouble operator *(Double d, MatrixDenseUpperTriangleDouble v)
	{
		return (MatrixDenseUpperTriangleDouble)Mul((_MatrixDouble)null, d, v);
	}
	public static MatrixDenseUpperTriangleDouble operator /(MatrixDenseUpperTriangleDouble v, Double d)
	{
		return (MatrixDenseUpperTriangleDouble)Div((_MatrixDouble)null, v, d);
	}
	public MatrixDenseUpperTriangleDouble()
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_TRIANGLE_UP
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	}
	public MatrixDenseUpperTriangleDouble(int n)
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_TRIANGLE_UP
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	
		// Allocates n by n; Initialize throws for n <= 0 and for a second allocation.
		this.Initialize(n, n);
	}

   public static MatrixDenseUpperTriangleDouble operator -(MatrixDenseUpperTriangleDouble m)
	{
        MatrixDenseUpperTriangleDouble n = (MatrixDenseUpperTriangleDouble)m.Clone();

		SytatorArrayNegate(n.m_gmsl);
        return n;
    }
}










public class MatrixDenseLowerTriangleDouble : _MatrixSquareDouble
{
	public static MatrixDenseLowerTriangleDouble operator *(MatrixDenseLowerTriangleDouble v, Double d)
	{
		return (MatrixDenseLowerTriangleDouble)Mul((_MatrixDouble)null, v, d);
	}
	public static MatrixDenseLowerTriangleDouble operator *(Double d, MatrixDenseLowerTriangleDouble v)
	{
		return (MatrixDenseLowerTriangleDouble)Mul((_MatrixDouble)null, d, v);
	}
	public static MatrixDenseLowerTriangleDouble operator /(MatrixDenseLowerTriangleDouble v, Double d)
	{
		return (MatrixDenseLowerTriangleDouble)Div((_MatrixDouble)null, v, d);
	}
	public MatrixDenseLowerTriangleDouble()
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_TRIANGLE_LOW
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	}
	public MatrixDenseLowerTriangleDouble(int n)
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_TRIANGLE_LOW
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	
		this.Initialize(n, n);
	}

   public static MatrixDenseLowerTriangleDouble operator -(MatrixDenseLowerTriangleDouble m)
	{
        // The lower triangle is negated on a copy, as in the other classes.
        MatrixDenseLowerTriangleDouble n = (MatrixDenseLowerTriangleDouble)m.Clone();

		SytatorArrayNegate(n.m_gmsl);
        return n;
    }
}
















public class MatrixDenseSymmetricDouble : _MatrixSquareDouble
{
	public static MatrixDenseSymmetricDouble operator *(MatrixDenseSymmetricDouble v, Double d)
	{
		return (MatrixDenseSymmetricDouble)Mul((_MatrixDouble)null, v, d);
	}
	public static MatrixDenseSymmetricDouble operator *(Double d, MatrixDenseSymmetricDouble v)
	{
		return (MatrixDenseSymmetricDouble)Mul((_MatrixDouble)null, d, v);
	}
	public static MatrixDenseSymmetricDouble operator /(MatrixDenseSymmetricDouble v, Double d)
	{
		return (MatrixDenseSymmetricDouble)Div((_MatrixDouble)null, v, d);
	}
	public MatrixDenseSymmetricDouble()
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_TRIANGLE_SYM
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	}
	public MatrixDenseSymmetricDouble(int n)
	{
		// 実行時にClass が認識される場合がある。
		// IDL 言語から使用した場合等。
		
		m_type |= _Sytator.SYTATOR_TYPE.TYPE_MATRIX_TRIANGLE_SYM
			| _Sytator.SYTATOR_TYPE.TYPE_ARRAY_DENSE;
	
		// Same allocation path as the triangular classes; the symmetric flag also lacks
		// TYPE_MATRIX_GENERAL, so the shape must be square.
		this.Initialize(n, n);
	}

   public static MatrixDenseSymmetricDouble operator -(MatrixDenseSymmetricDouble m)
	{
        MatrixDenseSymmetricDouble n = (MatrixDenseSymmetricDouble)m.Clone();

		SytatorArrayNegate(n.m_gmsl);
        return n;
    }
}













}
