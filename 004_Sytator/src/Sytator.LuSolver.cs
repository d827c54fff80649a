/*
 * Factorizes a matrix once through native LU routines, then reuses the factors to solve linear
 * systems and to estimate condition numbers. Create allocates pivot and work vectors and
 * factorizes either A itself (OverWriteA) or a copy; band matrices are first expanded natively.
 * Solve places b in x, or in a clone of b, and calls the native solve with the stored transpose
 * mode. Dispose releases native factor data, the solver handle and the work vectors, and disposes
 * the factor matrix only when this instance created it.
 */
using System.Runtime.InteropServices;
using System.Numerics;

namespace Sytator
{
	public sealed class LuSolver : _Sytator
	{
		/// <summary>
		/// Pivot indices, one per row of A, filled by SytatorLuDecomp and passed to every later
		/// solve and condition estimate.
		/// </summary>
		private VectorDenseInt		m_pivot;
		/// <summary>
		/// Scratch space of RowCount*64 complex entries, used for real matrices too.
		/// </summary>
		private VectorDenseComplex	m_work;
		/// <summary>
		/// Handle holder for the factors: the caller's A in overwrite mode, otherwise a matrix this
		/// solver created.
		/// </summary>
		private _Matrix				m_Lu;

		// 定数／逆行列のLU分解
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorLuDecomp(
			long	alg,
			long	A,
			long	Ipiv,
			long	work,
			int		user_type);

		// 連立一次方程式の解，逆行列
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorLuSolve(
			long	alg,
			long	A,
			long	b,
			long	x,
			long	Ipiv,
			long	work,
			int		trans,
			int		user_type);

		// CSR型行列のLU分解メモリを開放
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorLuSparseDispose(
			long	alg,
			long	A,
			long	Ipiv,
			long	work,
			int		user_type);

		// 逆行列条件数の計算
		[DllImport("Sytator.C++.dll")]
		internal static extern Complex SytatorLuCondition(
			long	alg,
			long	A,
			long	work,
			double	anorm,
			long	Ipiv,
			int		user_type);

		/// <summary>
		/// Set false when A is factorized in place, so that Dispose leaves A to its owner.
		/// </summary>
		private bool			m_fLuAllocated = true;
		private MATRIX_OPERATION m_trans = MATRIX_OPERATION.AS_IS;

		public LuSolver()
		{
			m_type |= SYTATOR_TYPE.TYPE_LU_SOLVER;
			// Sets the solver flag on the managed type and obtains the native solver handle stored
			// in m_gmsl.
			m_gmsl = SytatorLuSolverAlloc((int)(SYTATOR_TYPE.TYPE_OBJECT | SYTATOR_TYPE.TYPE_LU_SOLVER));
		}
		~LuSolver()
		{
			// Safe to reach after an explicit Dispose, because m_gmsl is then 0 and only the field
			// resets and the base call run again.
			Dispose();
		}

		public MATRIX_OPERATION MatrixOperation
		{
			get
			{
				return m_trans;
			}
			set
			{
				// For a factor flagged symmetric the new mode is ignored without an error, and
				// m_trans keeps its previous value.
				if ((m_Lu.m_type & SYTATOR_TYPE.TYPE_MATRIX_SYMMETRIC) == SYTATOR_TYPE.TYPE_MATRIX_SYMMETRIC)
				{
					return;
				}
				if ((m_Lu.m_type & SYTATOR_TYPE.TYPE_MATRIX_HERMITE) == SYTATOR_TYPE.TYPE_MATRIX_SYMMETRIC)
				{
					return;
				}
				if ((m_Lu.m_type & SYTATOR_TYPE.TYPE_ARRAY_SPARSE) == SYTATOR_TYPE.TYPE_MATRIX_SYMMETRIC)
				{
					return;
				}
				m_trans = value;
			}
		}

		public override void Dispose()
		{
			lock (g_lockObj)
			{
				if (m_gmsl != 0)
				{
					// Native factor memory is released only when all three companions exist, and
					// with user_type 0 for every matrix kind.
					if (m_Lu != null && m_pivot != null && m_work != null)
					{
						SytatorLuSparseDispose(m_gmsl, m_Lu.m_gmsl, m_pivot.m_gmsl, m_work.m_gmsl, 0);
					}

					// Runs after the native release and before the managed wrappers are disposed,
					// since the release call still receives their handles.
					SytatorLuSolverFree(m_gmsl);

					if (m_pivot != null) m_pivot.Dispose();
					if (m_work != null) m_work.Dispose();
					if (m_fLuAllocated && m_Lu != null) m_Lu.Dispose();
				}

				m_gmsl = 0;
				m_pivot = null;
				m_work = null;
				m_Lu = null;
			}
			base.Dispose();
		}

		public double ConditionNumberI(double norm)
		{
			// The native estimate packs two results into one Complex: the real part is inverted to
			// give the result and the imaginary part carries an integer status. -999 selects the
			// gErrCondSparse message, and any other nonzero status the gErrCond message. A real
			// part of 0.001 gives 1000, and 0 gives +Infinity.
			Complex c = SytatorLuCondition(m_gmsl, m_Lu.m_gmsl, m_work.m_gmsl, norm, m_pivot.m_gmsl, (int)m_Lu.UserType);

			int info = (int)c.Imaginary;
			if (info == -999)
			{
				MException.Throw(gErrCondSparse);
			}
			if (info != 0)
			{
				MException.Throw(gErrCond, info);
			}
			return 1 / c.Real;
		}
		public double ConditionNumber1(double norm)
		{
			// Differs from ConditionNumberI only by sending norm negated; the sign of anorm is
			// what separates the two calls.
			Complex c = SytatorLuCondition(m_gmsl, m_Lu.m_gmsl, m_work.m_gmsl, -norm, m_pivot.m_gmsl, (int)m_Lu.UserType);

			int info = (int)c.Imaginary;
			if (info == -999)
			{
				MException.Throw(gErrCondSparse);
			}
			if (info != 0)
			{
				MException.Throw(gErrCond, info);
			}
			return 1 / c.Real;
		}

		internal static LuSolver CreateInternal(_Matrix A, bool OverWriteA)
		{
			// Starts as A's handle and is switched to the copy's handle when A is kept intact, so
			// SytatorLuDecomp factorizes whatever m_Lu holds.
			long		Alg = A.m_gmsl;
			LuSolver	lks = new LuSolver();

			// 作業配列
			lks.m_pivot = new VectorDenseInt(A.RowCount);
			lks.m_work = new VectorDenseComplex(A.RowCount * 64);
			// The solver takes on A's type flags, such as the symmetric flag that MatrixOperation
			// checks.
			lks.m_type |= A.m_type;

			if (OverWriteA)
			{
				lks.m_fLuAllocated = false;
				lks.m_Lu = A;
			}
			else
			{
				// A band matrix gets an empty wrapper whose handle is replaced by the natively
				// expanded form, rather than a Clone.
				if (A is MatrixDenseBandComplex || A is MatrixDenseBandDouble)
				{	// 帯行列は先に展開しておく
					if (A is MatrixDenseBandComplex)
					{
						lks.m_Lu = new MatrixDenseBandComplex();
					}
					else
					{
						lks.m_Lu = new MatrixDenseBandDouble();
					}
					// 領域の確保
					lks.m_Lu.m_gmsl = SytatorMatrixDenseBandExtend(Alg);
					Alg = lks.m_Lu.m_gmsl;
				}
				else
				{
					lks.m_Lu = A.Clone();
					Alg = lks.m_Lu.m_gmsl;
				}
			}

			// 行列を分解する
			int	r = SytatorLuDecomp(lks.m_gmsl, Alg, lks.m_pivot.m_gmsl, lks.m_work.m_gmsl, (int)A.UserType);
			if (r != 0)
			{
				MException.Throw("LU 因子分解でエラーになりました（" + r + "）");
			}
			return lks;
		}

		// 線形方程式を解く
		internal _Vector SolveInternal(_Vector x, _Vector b)
		{
			// b must reach the factor's column count; a 4-column factor rejects a b of size 3.
			// Surplus entries are allowed.
			if (b.Size < m_Lu.ColumnCount)
			{
				MException.Throw("LuSolver.Solve()に指定した定数ベクトルのサイズが小さすぎます（" + b.Size + "<" + m_Lu.ColumnCount + "）");
			}
			if (x != null)
			{
				if (b.Size > x.Size)
				{
					MException.Throw("LuSolver.Solve()に指定した定数ベクトルのサイズが解ベクトルのサイズより大きすぎます（" + b.Size + ">" + x.Size + "）");
				}
				// b is copied into the caller's x, and that same x object is what Solve returns.
				_Array.SytatorArrayCopy(x.m_gmsl, b.m_gmsl);
			}
			else
			{
				x = b.Clone();
			}

			int r = SytatorLuSolve(m_gmsl, m_Lu.m_gmsl, b.m_gmsl, x.m_gmsl, m_pivot.m_gmsl, m_work.m_gmsl, (int)m_trans, (int)m_Lu.UserType);
			if (r != 0)
			{
				MException.Throw("LuSolver.Solve()でエラーになりました（" + r + "）");
			}
			return x;
		}
		internal _Matrix SolveInternal(_Matrix x, _Matrix b)
		{
			// Rows are checked against the column count, but the x check compares total sizes:
			// with a 3×3 factor and a 3×2 b (Size 6), x needs at least 6 elements.
			if (b.RowCount < m_Lu.ColumnCount)
			{
				MException.Throw("LuSolver.Solve()に指定した定数行列の行数が小さすぎます（" + b.RowCount + "<" + m_Lu.ColumnCount + "）");
			}
			if (x != null)
			{
				if (b.Size > x.Size)
				{
					MException.Throw("LuSolver.Solve()に指定した定数行列のサイズが解行列のサイズより大きすぎます（" + b.Size + ">" + x.Size + "）");
				}
				_Array.SytatorArrayCopy(x.m_gmsl, b.m_gmsl);
			}
			else
			{
				x = b.Clone();
			}

			int r = SytatorLuSolve(m_gmsl, m_Lu.m_gmsl, b.m_gmsl, x.m_gmsl, m_pivot.m_gmsl, m_work.m_gmsl, (int)m_trans, (int)m_Lu.UserType);
			if (r != 0)
			{
				MException.Throw("LuSolver.Solve()でエラーになりました（" + r + "）");
			}
			return x;
		}

		// LU 分解を行い、クラスを作成
		public static LuSolver Create(MatrixDenseGeneralDouble A)
		{
			return CreateInternal(A, false);
		}
		/// <summary>
		/// Only the dense general, dense symmetric and dense Hermite kinds offer OverWriteA; every
		/// other overload always factorizes a copy.
		/// </summary>
		public static LuSolver Create(MatrixDenseGeneralDouble A, bool OverWriteA)
		{
			return CreateInternal(A, OverWriteA);
		}
		public static LuSolver Create(MatrixSparseGeneralDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseGeneralComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseGeneralComplex A, bool OverWriteA)
		{
			return CreateInternal(A, OverWriteA);
		}
		public static LuSolver Create(MatrixSparseGeneralComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseBandDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseBandComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseSymmetricDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseSymmetricDouble A, bool OverWriteA)
		{
			return CreateInternal(A, OverWriteA);
		}
		public static LuSolver Create(MatrixSparseSymmetricDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseSymmetricComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseSymmetricComplex A, bool OverWriteA)
		{
			return CreateInternal(A, OverWriteA);
		}
		public static LuSolver Create(MatrixSparseSymmetricComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseHermite A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseHermite A, bool OverWriteA)
		{
			return CreateInternal(A, OverWriteA);
		}
		public static LuSolver Create(MatrixSparseHermite A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseUpperTriangleDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixSparseUpperTriangleDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseUpperTriangleComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixSparseUpperTriangleComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseLowerTriangleDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixSparseLowerTriangleDouble A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixDenseLowerTriangleComplex A)
		{
			return CreateInternal(A, false);
		}
		public static LuSolver Create(MatrixSparseLowerTriangleComplex A)
		{
			return CreateInternal(A, false);
		}

		// 定数ベクトルをxに入力して、線形方程式を解く
		public VectorDenseDouble Solve(VectorDenseDouble x, VectorDenseDouble b)
		{
			return (VectorDenseDouble)SolveInternal(x, b);
		}
		// xを新規作成し、その中に計算結果を返す
		public VectorDenseDouble Solve(VectorDenseDouble b)
		{
			return (VectorDenseDouble)SolveInternal(null, b);
		}
		// 定数行列をxに入力して、線形方程式を解く
		public MatrixDenseGeneralDouble Solve(MatrixDenseGeneralDouble x, MatrixDenseGeneralDouble b)
		{
			return (MatrixDenseGeneralDouble)SolveInternal(x, b);
		}
		// xを新規作成し、その中に計算結果を返す
		public MatrixDenseGeneralDouble Solve(MatrixDenseGeneralDouble b)
		{
			return (MatrixDenseGeneralDouble)SolveInternal(null, b);
		}
		// 定数ベクトルをxに入力して、線形方程式を解く
		public VectorDenseComplex Solve(VectorDenseComplex x, VectorDenseComplex b)
		{
			return (VectorDenseComplex)SolveInternal(x, b);
		}
		// xを新規作成し、その中に計算結果を返す
		public VectorDenseComplex Solve(VectorDenseComplex b)
		{
			return (VectorDenseComplex)SolveInternal(null, b);
		}
		// 定数行列をxに入力して、線形方程式を解く
		public MatrixDenseGeneralComplex Solve(MatrixDenseGeneralComplex x, MatrixDenseGeneralComplex b)
		{
			return (MatrixDenseGeneralComplex)SolveInternal(x, b);
		}
		// xを新規作成し、その中に計算結果を返す
		public MatrixDenseGeneralComplex Solve(MatrixDenseGeneralComplex b)
		{
			return (MatrixDenseGeneralComplex)SolveInternal(null, b);
		}
	}
}
