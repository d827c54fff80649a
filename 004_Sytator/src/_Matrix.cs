/*
 * Base for every matrix wrapper: it holds a handle to native storage in m_gmsl and reaches the
 * native library through P/Invoke for element access, sizes, norms, copying, transposition and
 * arithmetic. Indices from callers are range-checked and converted between the base in
 * _Sytator.g_index_base and the 1-based form the native side takes. The static helpers take an
 * optional target; a null target, or in some helpers a wrongly sized one, makes them allocate a
 * new dense general result. The handle is freed under a shared lock by Dispose or the finalizer,
 * and a zero handle makes size and norm queries return 0.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;


namespace Sytator
{


public abstract class _Matrix : _Array
{
	/// <summary>
	/// Every entry takes the 64-bit handle from m_gmsl; element and index calls receive indices
	/// already shifted to 1-based by the conversions below.
	/// </summary>
	[DllImport("Sytator.C++.dll")]
	internal extern static Int64 SytatorMatrixClone(Int64 ps);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixSetDouble(Int64 p, Double v, int i, int j);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixSetComplex(Int64 p, Complex v, int i, int j);
	[DllImport("Sytator.C++.dll")]
	internal extern static Double SytatorMatrixGetDouble(Int64 p, int i, int j);
	[DllImport("Sytator.C++.dll")]
	internal extern static Complex SytatorMatrixGetComplex(Int64 p, int i, int j);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixType(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixRows(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixColumns(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixUpperBandSize(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixLowerBandSize(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixRegisteredCount(Int64 p, int I);
	[DllImport("Sytator.C++.dll")]
	internal extern static INDEX_PAIR SytatorMatrixRegisteredIndex(Int64 p, int iAbs, int jRel);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixCopy(Int64 t, Int64 s);
	[DllImport("Sytator.C++.dll")]
	internal extern static Double SytatorGetInfNorm(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static Double SytatorGet1Norm(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static Double SytatorGetENorm(Int64 p);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixTranspose(Int64 g, Int64 m, int fConj);
	[DllImport("Sytator.C++.dll")]
	internal extern static int SytatorMatrixSubMatrix(Int64 t, int I, int J, Int64 s);
	/// <summary>
	/// Copies the block that starts at (i, j) in the caller's base, ni rows by nj columns, into T.
	/// The block is clipped at the edge: with 5 rows, I = 4 (1-based) and ni = 4, 4 + 4 - 1 = 7
	/// &gt; 5, so ni becomes 5 - 4 + 1 = 2. T is reused only if it already has the clipped size;
	/// otherwise a new matrix is returned and the caller's T is left unchanged.
	/// </summary>
	public static MatrixDenseGeneralDouble SubMatrix(MatrixDenseGeneralDouble T, _MatrixDouble S, int i, int ni, int j, int nj)
	{
		bool fCreate = false;
		int I = i;
		int J = j;

		if (S == null)
		{
			MException.Throw("SubMatrix の コピー元（S） に null は指定できません。");
		}

		// Only the starting corner is range-checked here; the clipping below handles the extent.
		S.ToFortranIndex(ref I, ref J);

		int nColumns = S.ColumnCount;
		int nRows = S.RowCount;
		
		if (T == null)
		{
			fCreate = true;
		}

		// I + ni が行列の範囲を超える場合の処置 
		if (I + ni - 1 > nRows)
		{
			ni = nRows - I + 1;
		}

		// J + nj が行列の範囲を超える場合の処置 
		if (J + nj - 1 > nColumns)
		{
			nj = nColumns - J + 1;
		}

		if (T != null)
		{
			// 行列 T のサイズと部分行列のサイズが一緒であるかどうか

			if (T.ColumnCount != nj || T.RowCount != ni)
			{
				// 同じではないので、作りなおす。
				fCreate = true;
			}
		}

		// When a new target is built, a non-positive ni or nj, which clipping never changes, makes
		// Initialize throw.
		if (fCreate)
		{
			T = new MatrixDenseGeneralDouble(ni, nj);
		}

		SytatorMatrixSubMatrix(T.m_gmsl, I, J, S.m_gmsl);

		return T;
	}
	
	/// <summary>
	/// Same steps as the real overload, with a complex target.
	/// </summary>
	public static MatrixDenseGeneralComplex SubMatrix(MatrixDenseGeneralComplex T, _MatrixComplex S, int i, int ni, int j, int nj)
	{
		bool fCreate = false;
		int I = i;
		int J = j;

		if (S == null)
		{
			MException.Throw("SubMatrix の コピー元（S） に null は指定できません。");
		}

		S.ToFortranIndex(ref I, ref J);

		int nColumns = S.ColumnCount;
		int nRows = S.RowCount;
		
		if (T == null)
		{
			fCreate = true;
		}

		// I + ni が行列の範囲を超える場合の処置 
		if (I + ni - 1 > nRows)
		{
			ni = nRows - I + 1;
		}

		// J + nj が行列の範囲を超える場合の処置 
		if (J + nj - 1 > nColumns)
		{
			nj = nColumns - J + 1;
		}

		if (T != null)
		{
			// 行列 T のサイズと部分行列のサイズが一緒であるかどうか

			if (T.ColumnCount != nj || T.RowCount != ni)
			{
				// 同じではないので、作りなおす。
				fCreate = true;
			}
		}

		if (fCreate)
		{
			T = new MatrixDenseGeneralComplex(ni, nj);
		}

		SytatorMatrixSubMatrix(T.m_gmsl, I, J, S.m_gmsl);

		return T;
	}
	

	public static MatrixDenseGeneralDouble Transpose(_MatrixDouble m)
	{
		// The result has the dimensions of m swapped, so a 2 by 3 source gives 3 by 2; the last
		// argument is the flag the conjugating overloads set to 1.
		MatrixDenseGeneralDouble T = new MatrixDenseGeneralDouble(m.ColumnCount, m.RowCount);

		SytatorMatrixTranspose(T.m_gmsl, m.m_gmsl, 0);

		return T;
	}

	/// <summary>
	/// Writes into g when it has the swapped shape; a null g is first created with that shape. A
	/// wrongly sized g is ignored and a fresh result is returned, so callers must use the return
	/// value.
	/// </summary>
	public static MatrixDenseGeneralDouble Transpose(MatrixDenseGeneralDouble g, _MatrixDouble m)
	{
		if (g == null)
		{
			g = new MatrixDenseGeneralDouble(m.ColumnCount, m.RowCount);
		}

		if (g.RowCount != m.ColumnCount || g.ColumnCount != m.RowCount)
		{
			return Transpose(m);
		}

		SytatorMatrixTranspose(g.m_gmsl, m.m_gmsl, 0);

		return g;
	}

	public static MatrixDenseGeneralComplex Transpose(_MatrixComplex m)
	{
		MatrixDenseGeneralComplex T = new MatrixDenseGeneralComplex(m.ColumnCount, m.RowCount);

		SytatorMatrixTranspose(T.m_gmsl, m.m_gmsl, 0);

		return T;
	}
	
	public static MatrixDenseGeneralComplex TransposeConjugate(_MatrixComplex m)
	{
		MatrixDenseGeneralComplex T = new MatrixDenseGeneralComplex(m.ColumnCount, m.RowCount);

		SytatorMatrixTranspose(T.m_gmsl, m.m_gmsl, 1);

		return T;
	}

	public static MatrixDenseGeneralComplex Transpose(MatrixDenseGeneralComplex g, _MatrixComplex m)
	{
		if (g == null)
		{
			g = new MatrixDenseGeneralComplex(m.ColumnCount, m.RowCount);
		}

		if (g.RowCount != m.ColumnCount || g.ColumnCount != m.RowCount)
		{
			return Transpose(m);
		}

		SytatorMatrixTranspose(g.m_gmsl, m.m_gmsl, 0);

		return g;
	}
	
	/// <summary>
	/// Same reuse rule as Transpose(g, m), with the conjugation flag set to 1.
	/// </summary>
	public static MatrixDenseGeneralComplex TransposeConjugate(MatrixDenseGeneralComplex g, _MatrixComplex m)
	{
		if (g == null)
		{
			g = new MatrixDenseGeneralComplex(m.ColumnCount, m.RowCount);
		}

		if (g.RowCount != m.ColumnCount || g.ColumnCount != m.RowCount)
		{
			return TransposeConjugate(m);
		}

		SytatorMatrixTranspose(g.m_gmsl, m.m_gmsl, 1);

		return g;
	}

	public _Matrix()
	{
		// Assigns rather than ORs because this constructor runs first; subclasses OR their flags
		// onto this value.
		m_type = _Sytator.SYTATOR_TYPE.TYPE_MATRIX;
	}

    /// <summary>
    /// Releases native storage for matrices that were never disposed; because Dispose zeroes the
    /// handle, an earlier explicit Dispose turns this call into a no-op.
    /// </summary>
    ~_Matrix()
    {
        // Dispose メソッドの呼び出し
        Dispose();
    }

	public int RowCount
	{
		get
		{
			if (m_gmsl == 0)
			{
				return 0;
			}

			return SytatorMatrixRows(m_gmsl);
		}
	}

	/// <summary>
	/// Passes the row count, which is the last 1-based row index, through _Sytator.FromFortranIndex
	/// to express it in the configured base; it is 0 when unallocated.
	/// </summary>
	public int URowBound
	{
		get
		{
			if (m_gmsl == 0)
			{
				return 0;
			}

			return _Sytator.FromFortranIndex(SytatorMatrixRows(m_gmsl));
		}
	}

	public int UColumnBound
	{
		get
		{
			if (m_gmsl == 0)
			{
				return 0;
			}

			return _Sytator.FromFortranIndex(SytatorMatrixColumns(m_gmsl));
		}
	}

	public int ColumnCount
	{
		get
		{
			if (m_gmsl == 0)
			{
				return 0;
			}

			return SytatorMatrixColumns(m_gmsl);
		}
	}

    /// <summary>
    /// Each subclass rebinds its row and column views to the instance it is called on, and Clone
    /// relies on this.
    /// </summary>
    internal abstract void BindVectors();

    // 複製を作るメソッド
    public _Matrix Clone()
    {
        _Matrix p = (_Matrix)this.MemberwiseClone();
        // The row and column views are bound to their matrix: the clone gets views of its own.
        p.BindVectors();

        p.UserType = this.UserType;

        // Tries the native copy at most twice, treating a zero handle as failure. Between tries, a
        // forced collection lets unreachable matrices be finalized, and their finalizer releases
        // native storage.
        for (int i = 0; i < 2; i++)
        {
            p.m_gmsl = SytatorMatrixClone(m_gmsl);

            if (p.m_gmsl != 0)
            {
                return p;
            }

            System.GC.Collect();
        }

        MException.Throw("行列の　Clone() に失敗しました。");

        return p;
    }

	/// <summary>
	/// Storage is allocated once per instance: a nonzero handle makes a second call throw. Types
	/// without TYPE_MATRIX_GENERAL must be square, so a triangular matrix asked for 3 by 4 is
	/// rejected, and the band widths go to the native side as 0.
	/// </summary>
	public void Initialize(int Rows, int Columns)
	{
		if (Rows <= 0 || Columns <= 0)
		{
			MException.Throw("行列サイズにゼロ以下は指定できません。");
		}

		if (m_gmsl != 0)
		{
			MException.Throw("行列を再初期化することはできません。");
		}

		if ((m_type & _Sytator.SYTATOR_TYPE.TYPE_MATRIX_GENERAL) == 0
			&& Rows != Columns)
		{
			// 一般行列に特化していない場合は、正方行列
			MException.Throw("正方行列では同じ行数と列数を指定してください。");
		}

		SytatorAllocMemory(Rows * Columns,
						Rows, Columns,
						0, 0,
						m_type);
	}

	public int GetRegisteredElementCount(int I)
	{
		// The caller's index is kept so that the message reports it as given; a negative native
		// count is taken to mean the row is out of range.
		int i = I;

		ToFortranRowIndex(ref I);

		int n = SytatorMatrixRegisteredCount(m_gmsl, I);

		if (n < 0)
		{
			MException.Throw("行番号[" + i + "]は範囲外です");
		}

		return n;
	}

	/// <summary>
	/// Only the row is converted; j goes to the native side unchanged as a position within that
	/// row. A negative ArrayIndex is returned with Index unconverted, so test ArrayIndex before
	/// using Index.
	/// </summary>
	public INDEX_PAIR GetArrayIndex(int I, int j)
	{
		INDEX_PAIR result;

		
		ToFortranRowIndex(ref I);

		result = SytatorMatrixRegisteredIndex(m_gmsl, I, j);

		if (result.ArrayIndex < 0)
		{
			return result;
		}

		result.Index = _Sytator.FromFortranIndex(result.Index);

		return result;
	}

	/// <summary>
	/// Each norm returns 0.0 for an unallocated matrix rather than calling native code.
	/// </summary>
	public double Norm1()
	{
		if (m_gmsl == 0)
		{
			return 0.0;
		}
	
		return SytatorGet1Norm(m_gmsl);
	}

	public double NormE()
	{
		if (m_gmsl == 0)
		{
			return 0.0;
		}
	
		return SytatorGetENorm(m_gmsl);
	}

	public double NormI()
	{
		if (m_gmsl == 0)
		{
			return 0.0;
		}
	
		return SytatorGetInfNorm(m_gmsl);
	}


	/// <summary>
	/// Applies the ToFortranIndex rule to a row alone: with base 0 and RowCount 3, row 2 becomes 3
	/// and row 3 throws.
	/// </summary>
	internal void ToFortranRowIndex(ref int i)
	{
		if ( i >= (int)_Sytator.g_index_base)
		{
			if ((int)_Sytator.g_index_base == 0)
			{
				if ( i < RowCount)
				{
					i = i + 1;
					return;
				}
			}
			else
			{
				if ( i <= RowCount)
				{
					return;
				}
			}
		}

		MException.Throw("指定要素 [" + i + "] は範囲外です。");
	}
	
	
	/// <summary>
	/// Accepts indices from the configured base up to the last row and column. With base 0 both are
	/// shifted up by one, so (0, 2) in a 2 by 3 matrix becomes (1, 3) and (2, 0) throws. With any
	/// other base, an index passes unchanged if it is at least that base and does not exceed
	/// RowCount or ColumnCount.
	/// </summary>
	internal void ToFortranIndex(ref int i, ref int j)
	{
		if ( i >= (int)_Sytator.g_index_base
			&& j >= (int)_Sytator.g_index_base)
		{
			if ((int)_Sytator.g_index_base == 0)
			{
				if ( i < RowCount
					&& j < ColumnCount)
				{
					i = i + 1;
					j = j + 1;
					return;
				}
			}
			else
			{
				if ( i <= RowCount
					&& j <= ColumnCount)
				{
					return;
				}
			}
		}

		MException.Throw("指定要素 [" + i + "," + j +  "] は行列の範囲外です。");
	}
	

	/// <summary>
	/// Reverse direction: turns a 1-based native pair into the configured base. Indices are
	/// range-checked (1..RowCount, 1..ColumnCount) before the shift.
	/// </summary>
	internal void FromFortranIndex(ref int i, ref int j)
	{
		if ( i >= 1
			&& j >= 1)
		{
			// With base 0, (1, 1) becomes (0, 0).
			if ((int)_Sytator.g_index_base == 0)
			{
				if ( i <= RowCount
					&& j <= ColumnCount)
				{
					i = i - 1;
					j = j - 1;
					return;
				}
			}
			else
			{
				if ( i <= RowCount
					&& j <= ColumnCount)
				{
					return;
				}
			}
		}

		MException.Throw("指定要素 [" + i + "," + j +  "] は行列の範囲外です。");
	}
	

	public override void Dispose()
	{
		// スレッド同士での多重動作を避けるために、専用オブジェクトを
		// 使用する。
		lock (_Sytator.g_lockObj)
		{
			if (m_gmsl != 0)
			{
				_Sytator.SytatorMatrixFree(m_gmsl);
			}

			m_gmsl = 0;
		}
	}
	/// <summary>
	/// When c is null, a result with a.RowCount elements is created. Errors from the native call
	/// are raised through _Sytator.C.
	/// </summary>
	public static VectorDenseDouble Mul(VectorDenseDouble c, _MatrixDouble a, _VectorDouble b)
	{
		if (c == null)
		{
			c = new VectorDenseDouble(a.RowCount);
		}

		_Sytator.C(SytatorMatVecMul(c.m_gmsl, a.m_gmsl, b.m_gmsl, 0), gErrMatVec);
	
		return c;
	}

	public static VectorDenseComplex Mul(VectorDenseComplex c, _MatrixComplex a, _VectorComplex b, bool fConj)
	{
		if (c == null)
		{
			c = new VectorDenseComplex(a.RowCount);
		}

		// The native flag is -1 or 0 here, whereas the matrix-matrix overload uses 1 or 0.
		_Sytator.C(SytatorMatVecMul(c.m_gmsl, a.m_gmsl, b.m_gmsl, fConj ? -1 : 0), gErrMatVec);
	
		return c;
	}

	/// <summary>
	/// Vector times matrix, so the default result has a.ColumnCount elements.
	/// </summary>
	public static VectorDenseDouble Mul(VectorDenseDouble c, _VectorDouble b, _MatrixDouble a)
	{
		if (c == null)
		{
			c = new VectorDenseDouble(a.ColumnCount);
		}

		_Sytator.C(SytatorVecMatMul(c.m_gmsl, b.m_gmsl, a.m_gmsl, 0), gErrMatVec);
	
		return c;
	}
	
	public static VectorDenseComplex Mul(VectorDenseComplex c, _VectorComplex b, _MatrixComplex a, bool fConj)
	{
		if (c == null)
		{
			c = new VectorDenseComplex(a.ColumnCount);
		}

		_Sytator.C(SytatorVecMatMul(c.m_gmsl, b.m_gmsl, a.m_gmsl, fConj ? -1 : 0), gErrMatVec);
	
		return c;
	}

	/// <summary>
	/// The default result takes the smaller of each dimension of a and b. This method checks the
	/// native status directly instead of using _Sytator.C.
	/// </summary>
	public static MatrixDenseGeneralDouble Add(MatrixDenseGeneralDouble c, _MatrixDouble a, _MatrixDouble b)
	{
		if (c == null)
		{
			// For example, a 3 by 4 and a 2 by 5 operand give a 2 by 4 result.
			c = new MatrixDenseGeneralDouble(Math.Min(a.RowCount, b.RowCount), Math.Min(a.ColumnCount, b.ColumnCount));
		}

		if (SytatorMatMatAdd(c.m_gmsl, a.m_gmsl, b.m_gmsl, 1.0) < 0)
		{
			MException.Throw("マトリクス同士の足し算でエラーが発生しました。");
		}
	
		return c;
	}
	
	
	public static MatrixDenseGeneralComplex Add(MatrixDenseGeneralComplex c, _MatrixComplex a, _MatrixComplex b)
	{
		if (c == null)
		{
			c = new MatrixDenseGeneralComplex(Math.Min(a.RowCount, b.RowCount), Math.Min(a.ColumnCount, b.ColumnCount));
		}

		_Sytator.C(SytatorMatMatAdd(c.m_gmsl, a.m_gmsl, b.m_gmsl, 1.0), gErrMatMat);
	
		return c;
	}
	
	public static MatrixDenseGeneralDouble Sub(MatrixDenseGeneralDouble c, _MatrixDouble a, _MatrixDouble b)
	{
		if (c == null)
		{
			c = new MatrixDenseGeneralDouble(Math.Min(a.RowCount, b.RowCount), Math.Min(a.ColumnCount, b.ColumnCount));
		}

		// Subtraction calls the same add routine with factor -1.0 in place of 1.0 and uses the
		// same default sizing.
		_Sytator.C(SytatorMatMatAdd(c.m_gmsl, a.m_gmsl, b.m_gmsl, -1.0), gErrMatMat);
	
		return c;
	}

	public static MatrixDenseGeneralComplex Sub(MatrixDenseGeneralComplex c, _MatrixComplex a, _MatrixComplex b)
	{
		if (c == null)
		{
			c = new MatrixDenseGeneralComplex(Math.Min(a.RowCount, b.RowCount), Math.Min(a.ColumnCount, b.ColumnCount));
		}

		_Sytator.C(SytatorMatMatAdd(c.m_gmsl, a.m_gmsl, b.m_gmsl, -1.0), gErrMatMat);
	
		return c;
	}
	
	/// <summary>
	/// The default result is a.RowCount by b.ColumnCount, so 2 by 3 times 3 by 4 gives 2 by 4; a
	/// nonzero native status is passed to _Sytator.C with gErrMatMat.
	/// </summary>
	public static MatrixDenseGeneralDouble Mul(MatrixDenseGeneralDouble c, _MatrixDouble a, _MatrixDouble b)
	{
		if (c == null)
		{
			c = new MatrixDenseGeneralDouble(a.RowCount, b.ColumnCount);
		}

		_Sytator.C(SytatorMatMatMul(c.m_gmsl, a.m_gmsl, b.m_gmsl, 0), gErrMatMat);
	
		return c;
	}

	public static MatrixDenseGeneralComplex Mul(MatrixDenseGeneralComplex c, _MatrixComplex a, _MatrixComplex b)
	{
		if (c == null)
		{
			c = new MatrixDenseGeneralComplex(a.RowCount, b.ColumnCount);
		}

		_Sytator.C(SytatorMatMatMul(c.m_gmsl, a.m_gmsl, b.m_gmsl, 0), gErrMatMat);
	
		return c;
	}

	public static MatrixDenseGeneralComplex Mul(MatrixDenseGeneralComplex c, _MatrixComplex a, _MatrixComplex b, bool fConj)
	{
		if (c == null)
		{
			c = new MatrixDenseGeneralComplex(a.RowCount, b.ColumnCount);
		}

		// fConj maps to 1 and otherwise to 0, while the three-argument overload always passes 0.
		_Sytator.C(SytatorMatMatMul(c.m_gmsl, a.m_gmsl, b.m_gmsl, fConj ? 1 : 0), gErrMatMat);
	
		return c;
	}

}
}
