/*
 * Computes singular value decompositions of dense real or complex general matrices through two
 * native drivers. SytatorGeSvd serves Solve and SytatorGeSvd2 serves Solve2. Each public overload
 * reads A's row and column counts and creates the result s when none is given. It checks any
 * supplied U and V against A's shape, then passes native handles to SolveInternalSvd or
 * SolveInternalSvdDC, using a handle of 0 for an absent matrix. Both internal drivers call the
 * native routine twice. The first call, with a work handle of 0, returns a workspace length. The
 * code allocates that buffer, calls again to compute, frees every buffer and only then checks the
 * result code.
 */
using System.Runtime.InteropServices;

namespace Sytator
{
	/// <summary>
	/// Static front end for singular value decomposition. Each overload sizes its outputs from A
	/// and passes native handles to one of two driver routines; Solve uses SytatorGeSvd and Solve2 uses
	/// SytatorGeSvd2.
	/// </summary>
	public sealed class SvdSolver : _Sytator
	{
		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorGeSvd(long a, long u, long s, long v, long work, long rwork);

		//////////////////////////////////////////////////
		//
		[DllImport("Sytator.C++.dll")]
		internal extern static int SytatorGeSvd2(long a, long u, long s, long v, long work, long rwork, long iwork);


		//////////////////////////////////////////////////
		//
		public SvdSolver()
		{
			// Adds the solver bit to the m_type flags inherited from the base with OR, so any bits
			// the base constructor set are kept.
			m_type |= SYTATOR_TYPE.TYPE_SVD_SOLVER;
		} // コンストラクタ


		//////////////////////////////////////////////////
		//
		~SvdSolver()
		{
			// Finalizer path; this class's Dispose only forwards to the base, so the base class
			// handles all release.
			this.Dispose();
		} // デストラクタ


		//////////////////////////////////////////////////
		//
		public override void Dispose()
		{
			base.Dispose();
		} // Dispose()


		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandDouble Solve(
			MatrixDenseGeneralDouble	A
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int	m_row	= A.RowCount;
			int	m_col	= A.ColumnCount;
			// s takes A's row and column counts. U and V go to the driver as handle 0, so only the
			// values in s are requested. fComplex false keeps the extra real buffer out and makes
			// the work vector real.
			MatrixDenseBandDouble s = new MatrixDenseBandDouble(m_row, m_col, 0, 0);

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvd(A.m_gmsl, m_row, m_col, s.m_gmsl, 0, 0, false);

			// s is created inside this method, so the caller receives a new object and is
			// responsible for disposing it.
			return s;
		} // MatrixDenseBandDouble Solve()

		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandDouble Solve2(
			MatrixDenseGeneralDouble A
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int	m_row	= A.RowCount;
			int	m_col	= A.ColumnCount;
			// The diagonal-only output is sized the same way as in Solve. The difference is that
			// the SytatorGeSvd2 driver is called.
			MatrixDenseBandDouble s = new MatrixDenseBandDouble(m_row, m_col, 0, 0);

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvdDC(A.m_gmsl, m_row, m_col, s.m_gmsl, 0, 0, false);

			// As in Solve, s is new here and belongs to the caller.
			return s;
		} // MatrixDenseBandDouble Solve2()

		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandComplex Solve(
			MatrixDenseGeneralComplex A
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int	m_row	= A.RowCount;
			int	m_col	= A.ColumnCount;
			// Same sizing rule as the real overload. fComplex true makes SolveInternalSvd add a
			// real buffer of 5*min+1 elements and a complex work vector.
			MatrixDenseBandComplex s = new MatrixDenseBandComplex(
				m_row,
				m_col,
				0,
				0
			);

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvd(A.m_gmsl, m_row, m_col, s.m_gmsl, 0, 0, true);

			return s;
		} // MatrixDenseBandComplex Solve()

		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandComplex Solve2(
			MatrixDenseGeneralComplex A
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int	m_row	= A.RowCount;
			int	m_col	= A.ColumnCount;
			// With fComplex true, SolveInternalSvdDC allocates a real buffer of 5*min*min+7*min+1
			// elements in addition to the integer buffer.
			MatrixDenseBandComplex s = new MatrixDenseBandComplex(
				m_row,
				m_col,
				0,
				0
			);

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvdDC(A.m_gmsl, m_row, m_col, s.m_gmsl, 0, 0, true);

			// The result is the diagonal matrix only, computed through the SytatorGeSvd2 driver.
			return s;
		} // MatrixDenseBandComplex Solve2()


		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandDouble Solve(
			MatrixDenseGeneralDouble	A,
			MatrixDenseBandDouble		s,
			MatrixDenseGeneralDouble	U,
			MatrixDenseGeneralDouble	V
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int	m_row	= A.RowCount;
			int	m_col	= A.ColumnCount;
			long	gmslU	= 0;
			long	gmslV	= 0;
			// A caller-supplied s is used as given, and its shape is not compared with A here.
			// Only a null s makes a new one of A's shape.
			if( s == null )
			{
				s = new MatrixDenseBandDouble(m_row, m_col, 0, 0);
			}
			// U is optional, and null leaves gmslU at 0. A supplied U needs exactly A's row count
			// and at least that many columns. For A 4x3, U 4x4 or 4x6 passes, while 3x4 or 4x3 is
			// rejected.
			if( U != null )
			{
				if( U.RowCount != m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の行が A の行と一致しません。"
					);
				if( U.ColumnCount < m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の列数が足りません。"
					);
				gmslU = U.m_gmsl;
			}
			// V is checked against A's column count: exactly n rows and at least n columns. For A
			// 4x3, V must have 3 rows and 3 or more columns.
			if( V != null )
			{
				if( V.RowCount != m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の行が A の列と一致しません。"
					);
				if( V.ColumnCount < m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の列数が足りません。"
					);
				gmslV = V.m_gmsl;
			}

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvd(A.m_gmsl, m_row, m_col, s.m_gmsl, gmslU, gmslV, false);

			// Returns the caller's s when one was passed, otherwise the matrix created above.
			return s;
		} // MatrixDenseBandDouble Solve()

		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandDouble Solve2(
			MatrixDenseGeneralDouble	A,
			MatrixDenseBandDouble		s,
			MatrixDenseGeneralDouble	U,
			MatrixDenseGeneralDouble	V
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int		m_row	= A.RowCount;
			int		m_col	= A.ColumnCount;
			long	gmslU	= 0;
			long	gmslV	= 0;
			// These flags mark matrices created in this method, so that only those are disposed
			// after the driver runs and caller-supplied U or V are left alone.
			bool	fAllocU = false;
			bool	fAllocV = false;
			if( s == null )
			{
				s = new MatrixDenseBandDouble(m_row, m_col, 0, 0);
			}
			// When exactly one of U and V is supplied, the other is created as a square scratch
			// matrix, m x m for U or n x n for V, so the driver receives both handles. When both
			// are null, both handles stay 0. Example: A 5x3 with U 5x5 and V null gets a temporary
			// 3x3 V.
			if( U == null && V != null )
			{
				U = new MatrixDenseGeneralDouble(m_row, m_row);
				fAllocU = true;
			}
			else
			if( U != null && V == null )
			{
				V = new MatrixDenseGeneralDouble(m_col, m_col);
				fAllocV = true;
			}
			// Validation runs after the fill-in, so a scratch matrix passes by construction and
			// only caller-supplied matrices can fail.
			if( U != null )
			{
				if( U.RowCount != m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の行が A の行と一致しません。"
					);
				if( U.ColumnCount < m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の列数が足りません。"
					);
				gmslU = U.m_gmsl;
			}
			if( V != null )
			{
				if( V.RowCount != m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の行が A の列と一致しません。"
					);
				if( V.ColumnCount < m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の列数が足りません。"
					);
				gmslV = V.m_gmsl;
			}

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvdDC(A.m_gmsl, m_row, m_col, s.m_gmsl, gmslU, gmslV, false);
			// Scratch matrices are released once the driver has written into them; their contents
			// never reach the caller.
			if( fAllocU ) U.Dispose();
			if( fAllocV ) V.Dispose();

			return s;
		} // MatrixDenseBandDouble Solve2()

		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandComplex Solve(
			MatrixDenseGeneralComplex	A,
			MatrixDenseBandComplex		s,
			MatrixDenseGeneralComplex	U,
			MatrixDenseGeneralComplex	V
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int	m_row	= A.RowCount;
			int	m_col	= A.ColumnCount;
			long gmslU = 0;
			long gmslV = 0;
			if( s == null )
			{
				s = new MatrixDenseBandComplex(m_row, m_col, 0, 0);
			}
			if( U != null )
			{
				if( U.RowCount != m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の行が A の行と一致しません。"
					);
				if( U.ColumnCount < m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の列数が足りません。"
					);
				gmslU = U.m_gmsl;
			}
			if( V != null )
			{
				if( V.RowCount != m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の行が A の列と一致しません。"
					);
				if( V.ColumnCount < m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の列数が足りません。"
					);
				gmslV = V.m_gmsl;
			}

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvd(A.m_gmsl, m_row, m_col, s.m_gmsl, gmslU, gmslV, true);

			return s;
		} // MatrixDenseBandComplex Solve()

		/*********************************************************************
		 * 特異値分解を行います。
		 * 特異値を返します。
		 */
		public static MatrixDenseBandComplex Solve2(
			MatrixDenseGeneralComplex	A,
			MatrixDenseBandComplex		s,
			MatrixDenseGeneralComplex	U,
			MatrixDenseGeneralComplex	V
		)
		{
			//////////////////////////////////////////////////
			// 結果を格納する行列
			int		m_row	= A.RowCount;
			int		m_col	= A.ColumnCount;
			long	gmslU	= 0;
			long	gmslV	= 0;
			bool	fAllocU = false;
			bool	fAllocV = false;
			if( s == null )
			{
				s = new MatrixDenseBandComplex(m_row, m_col, 0, 0);
			}
			// Same fill-in rule as the real Solve2: a single supplied U or V gets a square complex
			// partner of the matching size.
			if( U == null && V != null )
			{
				U = new MatrixDenseGeneralComplex(m_row, m_row);
				fAllocU = true;
			}
			else
			if( U != null && V == null )
			{
				V = new MatrixDenseGeneralComplex(m_col, m_col);
				fAllocV = true;
			}
			if( U != null )
			{
				if( U.RowCount != m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の行が A の行と一致しません。"
					);
				if( U.ColumnCount < m_row )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " U の列数が足りません。"
					);
				gmslU = U.m_gmsl;
			}
			if( V != null )
			{
				if( V.RowCount != m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の行が A の列と一致しません。"
					);
				if( V.ColumnCount < m_col )
					MException.Throw(
						"SvdSolver.Solve()に指定された"
						+ " V の列数が足りません。"
					);
				gmslV = V.m_gmsl;
			}

			//////////////////////////////////////////////////
			// 計算する
			SolveInternalSvdDC(A.m_gmsl, m_row, m_col, s.m_gmsl, gmslU, gmslV, true);
			// Only the temporaries made in this call are disposed, as marked by fAllocU and
			// fAllocV.
			if( fAllocU ) U.Dispose();
			if( fAllocV ) V.Dispose();

			return s;
		} // MatrixDenseBandComplex Solve2()

		/*********************************************************************
		 * ドライバー関数です。
		 */
		internal static void SolveInternalSvd(
			long A,
			int m,
			int n,
			long s,
			long U,
			long V,
			bool fComplex
		)
		{
			//////////////////////////////////////////////////
			// 作業領域を作る
			long gmslWork = 0;
			VectorDenseDouble vWork = null;
			_Vector vWork2 = null;
			int min = m;
			// min is the smaller dimension of A; for a 4x3 matrix, min = 3.
			if( min > n ) min = n;
			// Only complex input gets the extra real buffer, of 5*min+1 elements (16 when min is
			// 3). For real input gmslWork stays 0.
			if( fComplex )
			{
				vWork = new VectorDenseDouble(min * 5 + 1);
				gmslWork = vWork.m_gmsl;
			}
			// Query call: with a work handle of 0 the return value is used as the workspace
			// length. Zero or negative stops here with an error that includes the code.
			int lwork = SytatorGeSvd(A, U, s, V, 0, gmslWork);
			if( lwork <= 0 )
			{
				// The real buffer is freed before raising the error, because control does not
				// continue to the normal release below.
				if( vWork != null ) vWork.Dispose();
				MException.Throw(
					"SvdSolver.Solve()でエラーになりました（" + lwork + "）"
				);
			}
			// The work vector's element type follows fComplex, and its length is lwork+1; a
			// returned 100 gives 101 elements.
			if( fComplex )
			{
				vWork2 = new VectorDenseComplex(lwork+1);
			}
			else
			{
				vWork2 = new VectorDenseDouble(lwork+1);
			}

			//////////////////////////////////////////////////
			// 計算する
			lwork = SytatorGeSvd(A, U, s, V, vWork2.m_gmsl, gmslWork);

			//////////////////////////////////////////////////
			// 作業領域をを解放する
			if( vWork  != null ) vWork.Dispose();
			// Both buffers are freed before the result is checked, so the error path below also
			// leaves nothing allocated.
			if( vWork2 != null ) vWork2.Dispose();

			//////////////////////////////////////////////////
			// エラーならば終了する
			if( lwork < 0 )
			{
				// After the compute call only a negative value is an error, whereas the query call
				// also rejected zero.
				MException.Throw(
					"SvdSolver.Solve()でエラーになりました（" + lwork + "）"
				);
			}
		} // SolveInternalSvd()


		/*********************************************************************
		 * ドライバー関数です。
		 */
		internal static void SolveInternalSvdDC(
			long A,
			int m,
			int n,
			long s,
			long U,
			long V,
			bool fComplex
		)
		{
			//////////////////////////////////////////////////
			// 整数作業領域を作る
			int min = m;
			// Same smaller-dimension rule as SolveInternalSvd; A 4x3 gives min = 3.
			if( min > n ) min = n;

			//////////////////////////////////////////////////
			// 作業領域を作る
			long gmslWork = 0;
			VectorDenseDouble vWork = null;
			_Vector vWork2 = null;
			long gmslIWork = 0;
			VectorDenseInt vIWork = null;
			// The integer buffer is made for both real and complex input, with 8*min+1 elements
			// (25 when min is 3). Its handle goes to both native calls.
			vIWork = new VectorDenseInt(8 * min + 1);
			gmslIWork = vIWork.m_gmsl;
			if( fComplex )
			{
				// The complex-only real buffer has 5*min*min+7*min+1 elements; for min 3 that is
				// 45+21+1 = 67.
				vWork = new VectorDenseDouble(5 * min * min + 7 * min + 1);
				gmslWork = vWork.m_gmsl;
			}
			// Query call with work handle 0, as in SolveInternalSvd, but the integer buffer handle
			// is already supplied.
			int lwork = SytatorGeSvd2(A, U, s, V, 0, gmslWork, gmslIWork);
			if( lwork <= 0 )
			{
				// Both pre-allocated buffers are released before the error is raised on a failed
				// query.
				if( vWork != null ) vWork.Dispose();
				if( vIWork != null ) vIWork.Dispose();
				MException.Throw(
					"SvdSolver.Solve2()でエラーになりました（" + lwork + "）"
				);
			}
			// The work vector again has lwork+1 elements, typed by fComplex.
			if( fComplex )
			{
				vWork2 = new VectorDenseComplex(lwork+1);
			}
			else
			{
				vWork2 = new VectorDenseDouble(lwork+1);
			}

			//////////////////////////////////////////////////
			// 計算する
			lwork = SytatorGeSvd2(A, U, s, V, vWork2.m_gmsl, gmslWork, gmslIWork);

			//////////////////////////////////////////////////
			// 作業領域をを解放する
			if( vWork  != null ) vWork.Dispose();
			// All three buffers are released before the result code is examined.
			if( vIWork != null ) vIWork.Dispose();
			if( vWork2 != null ) vWork2.Dispose();

			//////////////////////////////////////////////////
			// エラーならば終了する
			if( lwork < 0 )
			{
				// Only a negative return from the compute call counts as failure here.
				MException.Throw(
					"SvdSolver.Solve2()でエラーになりました（" + lwork + "）"
				);
			}
		} // SolveInternalSvdDC()
	}
}
