/*
 * Computes eigenvalues, and optionally eigenvectors, of dense, band and sparse matrices, real or
 * complex, for the standard problem and for the generalized problem Az=λBz, through a native
 * library. Each public Solve and Solve2 overload builds a fresh EgvSolver and stores in its fields
 * the caller's output vector and matrix, the tolerance, and a value or index range. It checks that
 * range and then hands the object to SolveInternal. SolveInternal checks shapes, creates any
 * missing eigenvalue vector, and calls one of two native entries. The dense entry is called twice:
 * once with no workspace so that sizes can be read back, then again with workspaces of those
 * sizes. The sparse entry is called once. The returned object carries the results and counts, read
 * through its properties, and Dispose releases the failure-index vector it owns.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytator
{
    /// <summary>固有値固有ベクトル計算を実行するクラス</summary>
    public sealed class EgvSolver : _Sytator
    {
		#region 変数
		/// <summary>計算が正常に終了したかどうかの結果を格納</summary>
		int m_info = 0;
		/// <summary>計算時の精度を格納</summary>
		double m_eps = 0;
		/// <summary>計算に失敗した時の番号を格納</summary>
		VectorDenseInt m_ifail = null;
		/// <summary>固有値ベクトルの存在(外部から引数で受け取ったかどうかのフラグ)</summary>
		bool m_fValuesExternal = false;
		/// <summary>固有値ベクトル</summary>
		_Vector m_values = null;
		/// <summary>固有ベクトルの存在(外部から引数で受け取ったかどうかのフラグ)</summary>
		bool m_fVectorsExternal = false;
		/// <summary>固有ベクトル</summary>
		_Matrix m_vectors = null;
		/// <summary>計算された固有値の個数を格納</summary>
		int m_count = 0;
		/// <summary>固有値の計算をする値の下限値</summary>
		double m_min = 1;
		/// <summary>固有値の計算をする値の上限値</summary>
		double m_max = -1;
		/// <summary>固有値の計算をする添字の下限値</summary>
		int m_il = 1;
		/// <summary>固有値の計算をする添字の上限値</summary>
		int m_iu = -1;

		#endregion
		#region DLLインポートメソッド
		/// <summary>固有値問題を解く（密行列版）。</summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorEgvSolve(Int64 A, Int64 B, Int64 Vals, Int64 Vecs, Int64 ifail, double min, double max, int il, int iu, double eps, Int64 work, Int64 rwork, Int64 iwork, Int64 q);
		/// <summary>固有値問題を解く（疎行列版）。</summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_COMPLEX SytatorEgvSolveS(Int64 A, Int64 B, Int64 Vals, Int64 Vecs, double min, double max, Int64 res);
		#endregion
		#region コンストラクタ、デストラクタ
		/// <summary>
		/// Public constructor; the static overloads use it and then fill the fields directly, since
		/// they are in the same class.
		/// </summary>
		public EgvSolver()
		{
			// Records the solver type code in the inherited m_type field. Every other field keeps
			// its declared default until an overload writes it, so with no range given the value
			// bounds stay 1 and -1 and the index bounds stay 1 and -1, each lower bound above its
			// upper bound.
			m_type = SYTATOR_TYPE.TYPE_EGV_SOLVER;
		}
		/// <summary>
		/// Finalizer path for an object that was never disposed explicitly; it runs the same
		/// Dispose as an explicit call.
		/// </summary>
		~EgvSolver()
		{
			// Dispose sets each reference to null after handling it, so running it again finds
			// nothing in this class to release before reaching base.Dispose.
			Dispose();
		}
		#endregion
		#region プロパティ
		
		/// <summary>固有値の計算が成功した番号の数を取得</summary>
		public int Count
		{
			// Read-only view of m_count, which stays 0 until SolveInternal writes it.
			get 
			{
				// On the dense path this value comes from iwork[2] after the second native call;
				// on the sparse path it comes from the real part of the RESULT_COMPLEX the native
				// call returns.
				return m_count;
			}
		}
		/// <summary>固有値を取得</summary>
		public _Vector EigenValues
		{
			get
			{
				// This is either the vector the caller passed to an overload or one that
				// SolveInternal created with n elements: real when A is a _MatrixDouble, complex
				// otherwise.
				return m_values;
			}
		}
		/// <summary>固有ベクトルを取得</summary>
		public _Matrix EigenVectors
		{
			get
			{
				// This is the caller's matrix, or an n-by-n matrix that an overload with a Vectors
				// parameter created when that argument was null. Overloads without a Vectors
				// parameter leave it null, and 0 is then passed to the native call in its place.
				return m_vectors;
			}
		}
		/// <summary>計算する際の精度を取得</summary>
		public double Criteria
		{
			get
			{
				// Tolerance passed as eps to the dense native entry. Overloads clamp negative
				// input to 0, and overloads without an eps parameter leave it at 0. The sparse
				// entry has no eps parameter, so there it has no effect.
				return m_eps;
			}
		}
		/// <summary>計算する際の下限の値を取得</summary>
		public double MinValue
		{
			get
			{
				// Lower value bound sent to both native entries; it defaults to 1, which is above
				// the default upper bound of -1.
				return m_min;
			}
		}
		/// <summary>計算する際の上限の値を取得</summary>
		public double MaxValue
		{
			get
			{
				// Upper value bound paired with MinValue. The dense value-range overloads reject
				// any maximum that is not strictly above the minimum.
				return m_max;
			}
		}
		/// <summary>計算する際の下限のインデックスを取得</summary>
		public double MinIndex
		{
			get 
			{
				// The int field m_il, default 1, returned widened to double.
				return m_il;
			}
		}
		/// <summary>計算する際の上限のインデックスを取得</summary>
		public double MaxIndex
		{
			get 
			{
				// The int field m_iu, default -1, returned widened to double. The index-range
				// overloads reject only a lower bound above it, so equal bounds such as 3 and 3
				// are accepted.
				return m_iu;
			}
		}
		
		#endregion
		#region メソッド
		/// <summary>開放</summary>
		public override void Dispose()
		{
			// SolveInternal creates the failure-index vector on the dense path and this object
			// owns it, so it is released whenever present.
			if(m_ifail != null)m_ifail.Dispose();
			m_ifail = null;
			// The eigenvalue vector is released only when m_fValuesExternal is true. That flag is
			// declared false and no member of this class assigns it, so here the reference is only
			// cleared.
			if(m_values != null && m_fValuesExternal) m_values.Dispose();
			m_values = null;
			// The eigenvector matrix follows the same flag rule with m_fVectorsExternal. This
			// includes the n-by-n matrices that overloads allocate when Vectors is null.
			if(m_vectors != null && m_fVectorsExternal) m_vectors.Dispose();
			m_vectors = null;
			// Base-class cleanup runs last, after this class has cleared its own references.
			base.Dispose();
		}
		/// <summary>計算に失敗したインデックスの個数</summary>
		public int FailedCount
		{
			// Returns the native status stored in m_info. A nonzero status from the dense sizing
			// call, or a negative one from the solve call, raises an error, so after a successful
			// dense solve this is 0 or positive. The sparse branch does not write m_info.
			get { return m_info; }
		}
		/// <summary>収束に失敗した固有値が格納された固有ベクトルのインデックス</summary>
		public VectorDenseInt FailedIndeces
		{
			// Filled by the second dense native call. It has n elements when eigenvectors were
			// requested and 1 element otherwise. It is null after a sparse solve or after Dispose.
			get { return m_ifail; }
		}
		
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する実数行列。</param>
		static public EgvSolver Solve(MatrixDenseGeneralDouble A)
		{
			// With neither an output vector nor a matrix, SolveInternal allocates the eigenvalue
			// vector itself, passes 0 as the eigenvector pointer and gives m_ifail a single
			// element.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する実対称行列。</param>
		static public EgvSolver Solve(MatrixDenseSymmetricDouble A)
		{
			EgvSolver egv = new EgvSolver();
			// Same flow as the general overload. SolveInternal picks the dense or sparse native
			// entry from A.m_type, not from this overload's parameter type.
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する実バンド行列。</param>
		static public EgvSolver Solve(MatrixDenseBandDouble A)
		{
			EgvSolver egv = new EgvSolver();
			// Without an eigenvector matrix, the band path leaves bandQ null and passes 0 for it,
			// so no n-by-n scratch matrix is made.
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する実ベクトル。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble A)
		{
			// The caller's vector becomes the output. SolveInternal rejects it if its Size is
			// below A.RowCount, for example a 3-element vector with a 4-by-4 matrix, and disposes
			// the solver before raising the error.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する実ベクトル。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseSymmetricDouble A)
		{
			// m_values is the same reference as Values, so the eigenvalues written by the native
			// call can be read from the caller's vector as well as through EigenValues.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する実ベクトル。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseBandDouble A)
		{
			// Eigenvalues only: m_vectors stays null, so m_ifail has one element and no bandQ is
			// made even though A is banded.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseGeneralDouble A)
		{
			// Overloads that take a Vectors parameter always request eigenvectors, whether or not
			// the argument is null.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			// A null Vectors is replaced by an n-by-n real matrix, with n taken from A.RowCount
			// for both dimensions.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseSymmetricDouble A)
		{
			// Eigenvectors go into a general dense matrix even though A is symmetric. Because
			// m_vectors is then non-null, SolveInternal sizes m_ifail to n.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseBandDouble A)
		{
			// With a band A and an eigenvector matrix present, SolveInternal also allocates a real
			// n-by-n bandQ for the native call and disposes it right after the solve.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseGeneralDouble A, double min_value, double max_value, double eps)
		{
			// A negative tolerance becomes 0 before it is stored; for example, eps -1e-9 is passed
			// as 0.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// Equal bounds are rejected as well as reversed ones. A minimum of 2.0 with a maximum
			// of 2.0 fails, and so does 3.0 with 2.0. The solver is disposed before gErrMinMaxV is
			// raised.
			if(min_value >= max_value) 
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			// A.RowCount is used for both dimensions here. Only later does SolveInternal check
			// that A is square and raise an error if it is not.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseSymmetricDouble A, double min_value, double max_value, double eps)
		{
			// Value range and tolerance for a symmetric A. m_il and m_iu keep their defaults of 1
			// and -1, and both kinds of bounds still go to the native call together.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// Same strict check as the general overload: the range must satisfy min < max.
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseBandDouble A, double min_value, double max_value, double eps)
		{
			// Band A with a value range: besides the eigenvector matrix, SolveInternal adds a real
			// n-by-n bandQ scratch matrix for this case.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseGeneralDouble A, int ixMin_value, int ixMax_value, double eps)
		{
			// The clamped tolerance goes into the same m_eps that the value-range overloads use.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			// The index bounds are stored as given, while the value bounds keep their defaults of
			// 1 and -1.
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			// Only a lower index above the upper index is rejected, with gErrMinMaxI. Equal
			// indices such as 2 and 2 pass, unlike the value-range check, which also rejects
			// equality.
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseSymmetricDouble A, int ixMin_value, int ixMax_value, double eps)
		{
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			// Symmetric A with an index range; storage and validation match the general index
			// overload.
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseBandDouble A, int ixMin_value, int ixMax_value, double eps)
		{
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			// Band A with an index range; a bandQ is added in SolveInternal because m_vectors is
			// set.
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する複素数行列。</param>
		static public EgvSolver Solve(MatrixDenseGeneralComplex A)
		{
			// For an A that is not a _MatrixDouble, SolveInternal creates a VectorDenseComplex of
			// n elements to hold the eigenvalues.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		static public EgvSolver Solve(MatrixDenseHermite A)
		{
			// The element type of the vector created automatically depends only on whether A is a
			// _MatrixDouble, not on whether A is Hermitian.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		static public EgvSolver Solve(MatrixDenseBandComplex A)
		{
			// Complex band A without eigenvectors: bandQ stays null and m_ifail has one element.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素ベクトル。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex A)
		{
			// A complex output vector supplied by the caller must still have at least A.RowCount
			// elements.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素ベクトル。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseHermite A)
		{
			// The caller's complex vector is used directly, so no eigenvalue vector is allocated
			// inside SolveInternal.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素ベクトル。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseBandComplex A)
		{
			// Eigenvalues only, for a complex band matrix, into the caller's vector.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseGeneralComplex A)
		{
			// Complex form of the eigenvector request: m_vectors is set, so m_ifail gets n
			// elements.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			// The default eigenvector matrix here is an n-by-n MatrixDenseGeneralComplex rather
			// than a real one.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseHermite A)
		{
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			// A Hermitian A still gets a general complex matrix for its eigenvectors.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseBandComplex A)
		{
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			// For a complex band A with eigenvectors, SolveInternal allocates the bandQ scratch
			// matrix as a MatrixDenseGeneralComplex of size n by n.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseGeneralComplex A, double min_value, double max_value, double eps)
		{
			// Same clamp as the real overloads: a negative tolerance is stored as 0.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// The bounds must satisfy min < max strictly, or the solver is disposed and
			// gErrMinMaxV is raised.
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseHermite A, double min_value, double max_value, double eps)
		{
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			// The default matrix is sized from A.RowCount before SolveInternal checks the column
			// count.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseBandComplex A, double min_value, double max_value, double eps)
		{
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			// Complex band A with a value range; a complex bandQ is allocated in SolveInternal.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseGeneralComplex A, int ixMin_value, int ixMax_value, double eps)
		{
			// The complex index-range overloads store m_il and m_iu and leave m_min and m_max at
			// their defaults.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			// Reversed indices such as 5 and 2 are rejected; equal indices are accepted.
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseHermite A, int ixMin_value, int ixMax_value, double eps)
		{
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			// The Hermitian index-range overload uses the same inclusive check as the other index
			// overloads.
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseBandComplex A, int ixMin_value, int ixMax_value, double eps)
		{
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			// Complex band A with an index range and eigenvectors, so a complex bandQ is added.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称疎行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		static public EgvSolver Solve(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixSparseSymmetricDouble A, double min_value, double max_value)
		{
			// This sparse overload has no tolerance parameter, so m_eps stays 0. SolveInternal
			// sends the sparse matrix to SytatorEgvSolveS, which receives only the value bounds
			// and ignores the index bounds.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// This check rejects only min above max. Equal bounds such as 0.5 and 0.5 pass here,
			// while the dense value-range overloads and the sparse Solve2 overloads reject them.
			if(min_value > max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			// The eigenvector matrix is dense and n by n even though A is sparse.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		/// <summary>標準固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する複素数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する複素数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する複素エルミート疎行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		static public EgvSolver Solve(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixSparseHermite A, double min_value, double max_value)
		{
			// Complex Hermitian sparse input with a complex output vector and matrix, following
			// the same single-call sparse path.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// As in the real sparse Solve, only min above max is rejected here.
			if(min_value > max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, null);
		}
		#endregion
		#region 内部メソッド
		/// <summary>
		/// 固有値問題を解くメソッドを呼び出します。
		/// </summary>
		/// <param name="A">標準固有値問題の場合は計算対象の行列、汎用固有値問題の場合はAz=λBzを表す行列A。</param>
		/// <param name="B">汎用固有値問題の場合はAz=λBzを表す行列B。標準固有値問題の場合はnull。</param>
		internal static EgvSolver SolveInternal(EgvSolver egv, _Matrix A, _Matrix B)
		{
			// Number of extra elements added to each workspace length reported by the sizing call;
			// for example, a reported integer length of 30 gives an iwork of 46 elements.
			int buffer = 16;
			//入力値のチェック
			int n = A.RowCount;
			// n is A's row count. A 4-by-3 A fails here, and the solver's references are cleared
			// by Dispose before the error is raised.
			if(n != A.ColumnCount) {egv.Dispose();MException.Throw("固有値問題の解法には正方行列を指定してください。");}
			if(B != null)
			{
				// B must match A in both dimensions and then in exact runtime type. Because the
				// test is GetType equality, a subclass of A's type is not accepted as B.
				if(B.RowCount != A.RowCount || B.ColumnCount != A.ColumnCount) {egv.Dispose();MException.Throw("汎用固有値計算問題には A と B には同じサイズの行列を指定してください。");}
				if(A.GetType() != B.GetType()) {egv.Dispose();MException.Throw("汎用固有値計算問題には A と B には同じタイプの行列を指定してください。");}
			}
			// An output vector must have at least n elements; a longer one is accepted.
			if(egv.m_values != null && egv.m_values.Size < n){egv.Dispose();MException.Throw("固有値を保存するベクトルのサイズは " + n + "以上にしてください。");}
			//自動で計算する場合
			if(egv.m_values == null)
			{
				// When no output vector was given, n elements are allocated: real when A derives
				// from _MatrixDouble, complex for any other matrix.
				if(A is _MatrixDouble) egv.m_values = new VectorDenseDouble(n);
				else egv.m_values = new VectorDenseComplex(n);
			}
			//密行列もしくは対称行列もしくはバンド行列の場合
			if((A.m_type & SYTATOR_TYPE.TYPE_ARRAY_DENSE) == SYTATOR_TYPE.TYPE_ARRAY_DENSE)
			{
				// This branch runs when A.m_type contains every bit of TYPE_ARRAY_DENSE; any other
				// type goes to the sparse branch.
				int info = 0;
				int liwork = 0, lrwork = 0;
				_Matrix bandQ = null;
				// Without eigenvectors the failure vector is a one-element placeholder. With
				// eigenvectors it gets n elements, and a band A also gets an n-by-n bandQ with A's
				// element type.
				if(egv.m_vectors == null)
				{
					egv.m_ifail = new VectorDenseInt(1);
				}
				else
				{
					egv.m_ifail = new VectorDenseInt(n);
					// bandQ is created only for a band A when eigenvectors are requested. For a
					// general or symmetric A it stays null, and 0 is passed in its place.
					if(A is MatrixDenseBandDouble) bandQ = new MatrixDenseGeneralDouble(n, n);
					if(A is MatrixDenseBandComplex) bandQ = new MatrixDenseGeneralComplex(n, n);
				}
				// Ten-element integer vector used by the sizing call. Afterwards the code reads
				// entries 3, 4 and 5 as the lengths for rwork, workd and iwork.
				VectorDenseInt iwork = new VectorDenseInt(10);
				// 0 marks an absent B or an absent eigenvector matrix in the native call; each
				// present object is passed by its m_gmsl value.
				Int64 ip_Vecs = 0, ip_B = 0;
				if(B != null) ip_B = B.m_gmsl;
				if(egv.m_vectors != null) ip_Vecs = egv.m_vectors.m_gmsl;
				// Sizing call: work and rwork are passed as 0, and the workspace lengths are read
				// back from iwork afterwards.
				egv.m_info = SytatorEgvSolve(A.m_gmsl, ip_B, egv.m_values.m_gmsl, ip_Vecs, egv.m_ifail.m_gmsl, egv.m_min, egv.m_max, egv.m_il, egv.m_iu, egv.m_eps, 0, 0, iwork.m_gmsl, bandQ == null ? 0: bandQ.m_gmsl);
				// Layout used below: iwork[5] sizes the integer workspace, iwork[3] sizes rwork
				// and iwork[4] sizes workd.
				liwork = iwork[5];
				lrwork = iwork[3];
				int lwork = iwork[4];
				// The sizing vector is released here and replaced by a larger one. Any nonzero
				// status from this call is fatal: it is copied into info before Dispose so the
				// message can show it, and bandQ is released too.
				iwork.Dispose();
				// エラーが発生した場合
				if(egv.m_info != 0){info = egv.m_info;egv.Dispose();if(bandQ != null) bandQ.Dispose();MException.Throw("EgvSolver.Solve()がエラーになりました(" + info + ")");}
				//ワーク用メモリの予約
				iwork = new VectorDenseInt(liwork + buffer);
				// Each workspace is its reported length plus 16. For example, reported lengths of
				// 0 for rwork and 100 for workd give vectors of 16 and 116 elements.
				VectorDenseDouble rwork = new VectorDenseDouble(lrwork + buffer);
				VectorDenseDouble workd = new VectorDenseDouble(lwork + buffer);
				//固有値問題を解く
				egv.m_info = SytatorEgvSolve(A.m_gmsl, ip_B, egv.m_values.m_gmsl, ip_Vecs, egv.m_ifail.m_gmsl, egv.m_min, egv.m_max, egv.m_il, egv.m_iu, egv.m_eps, workd.m_gmsl, rwork.m_gmsl, iwork.m_gmsl, bandQ == null ? 0: bandQ.m_gmsl);
				// The solve call repeats the sizing call's arguments but passes the three
				// workspaces. The number of computed eigenvalues is then read from entry 2 of the
				// new, larger iwork.
				egv.m_count = iwork[2];
				// The scratch vectors and bandQ are released before the status is examined, so
				// they are freed whether the call succeeded or not.
				if(bandQ != null) bandQ.Dispose();
				// After the solve call only a negative status is an error. A positive one stays in
				// m_info, is exposed as FailedCount, and the solver is returned normally.
				rwork.Dispose();workd.Dispose();iwork.Dispose();
				// エラーが発生した場合
				if(egv.m_info < 0){info = egv.m_info;egv.Dispose();MException.Throw("EgvSolver.Solve()がエラーになりました(" + info + ")");}
			}
			// 疎行列の場合
			else
			{
				// Sparse branch: one real vector of A.RowCount elements is passed as the res
				// argument. Only min and max go to the native call; eps and the index bounds are
				// not sent.
				VectorDenseDouble rwork = new VectorDenseDouble(A.RowCount);
				Int64 ip_Vecs = 0, ip_B = 0;
				if(B != null) ip_B = B.m_gmsl;
				if(egv.m_vectors != null) ip_Vecs = egv.m_vectors.m_gmsl;
				// The native call returns a RESULT_COMPLEX whose status field signals failure and
				// whose result field carries the eigenvalue count in its real part.
				RESULT_COMPLEX result = SytatorEgvSolveS(A.m_gmsl, ip_B, egv.m_values.m_gmsl, ip_Vecs, egv.m_min, egv.m_max, rwork.m_gmsl);
				if(result.status != 0)
				{
					// A nonzero status disposes the solver and raises an error whose text appends
					// the message that GetSparseErrorString gives for that status.
					egv.Dispose();
					MException.Throw("EgvSolver.Solve()がエラーになりました(" + result.status + ") " + GetSparseErrorString(result.status));
				}
				else
				{
					// The real part is cast to int, truncating; for example, 5.0 becomes a Count
					// of 5.
					egv.m_count = (int)result.result.Real;
				}
				rwork.Dispose();
			}
			// The caller owns the returned solver and disposes it to release m_ifail.
			return egv;
		}
		/// <summary>疎行列での固有値計算の失敗のエラーメッセージを取得します。</summary>
		/// <param name="e">エラーのコード番号</param>
		/// <returns>エラーのメッセージ。</returns>
		internal static string GetSparseErrorString(int e)
		{
			// Maps sparse status codes to messages. Codes -1 and -2 share the same memory message,
			// and any unlisted code, such as 3, gives an empty string, so the error then shows
			// only the number.
			int Milestone = e;
			switch(Milestone)
			{
				// Code 2 reports that the iteration did not converge.
				case 2: return "収束に失敗しました。";
				// Code 1 reports that no eigenvalue lies in the requested range.
				case 1: return "指定された範囲の固有値を見つけることができません。";
				case -1: return "メモリー不足（範囲等をチェックしてください）。";
				case -2: return "メモリー不足（範囲等をチェックしてください）。";
				// Code -3 covers internal failures; for a generalized problem the message points
				// to B possibly not being positive definite.
				case -3: return "内部エラー（汎用固有問題の場合は B が正定値でないことが考えられます）。";
				default: return "";
			}
		}
		#endregion

		#region 汎用固有値問題を解くメソッド
		// Double密行列開始
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="B">計算に使用する実数行列。</param>
		static public EgvSolver Solve2(MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B)
		{
			// Generalized form of Solve(A): B becomes the second argument to SolveInternal, which
			// requires B to have A's dimensions and exact runtime type.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="B">計算に使用する実対称行列。</param>
		static public EgvSolver Solve2(MatrixDenseSymmetricDouble A, MatrixDenseSymmetricDouble B)
		{
			// Both symmetric matrices take the same route; SolveInternal passes B by its m_gmsl
			// value in place of 0.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="B">計算に使用する実バンド行列。</param>
		static public EgvSolver Solve2(MatrixDenseBandDouble A, MatrixDenseBandDouble B)
		{
			// Generalized band problem without eigenvectors, so no bandQ is allocated.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する実ベクトル。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="B">計算に使用する実数行列。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B)
		{
			// The caller's real vector receives the generalized eigenvalues and must have at least
			// A.RowCount elements.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する実ベクトル。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="B">計算に使用する実対称行列。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseSymmetricDouble A, MatrixDenseSymmetricDouble B)
		{
			// The output vector is caller-supplied, and B is checked against A inside
			// SolveInternal.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する実ベクトル。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="B">計算に使用する実バンド行列。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseBandDouble A, MatrixDenseBandDouble B)
		{
			// Band A and B with eigenvalues only; m_ifail has one element.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="B">計算に使用する実数行列。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B)
		{
			// Eigenvectors of the generalized problem go into a real general matrix, which is
			// allocated n by n when Vectors is null.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="B">計算に使用する実対称行列。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseSymmetricDouble A, MatrixDenseSymmetricDouble B)
		{
			EgvSolver egv = new EgvSolver();
			// Symmetric A and B with eigenvectors; m_ifail gets n elements.
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="B">計算に使用する実バンド行列。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseBandDouble A, MatrixDenseBandDouble B)
		{
			// Band A and B with eigenvectors: SolveInternal adds a real n-by-n bandQ alongside B.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="B">計算に使用する実数行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B, double min_value, double max_value, double eps)
		{
			// Generalized value-range overload: negative eps becomes 0, and the bounds must
			// satisfy min < max strictly.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// The same check as the standard form: equal bounds such as 1.0 and 1.0 are rejected.
			if(min_value >= max_value) 
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="B">計算に使用する実対称行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseSymmetricDouble A, MatrixDenseSymmetricDouble B, double min_value, double max_value, double eps)
		{
			// The symmetric generalized value-range overload mirrors the general one field by
			// field.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="B">計算に使用する実バンド行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseBandDouble A, MatrixDenseBandDouble B, double min_value, double max_value, double eps)
		{
			// Band generalized value range; bandQ is added because m_vectors is always set here.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実数行列。</param>
		/// <param name="B">計算に使用する実数行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B, int ixMin_value, int ixMax_value, double eps)
		{
			// Generalized index range: only a lower index above the upper one is refused, with
			// gErrMinMaxI.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称行列。</param>
		/// <param name="B">計算に使用する実対称行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseSymmetricDouble A, MatrixDenseSymmetricDouble B, int ixMin_value, int ixMax_value, double eps)
		{
			// Symmetric generalized index-range overload; the value bounds keep their defaults.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実バンド行列。</param>
		/// <param name="B">計算に使用する実バンド行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixDenseBandDouble A, MatrixDenseBandDouble B, int ixMin_value, int ixMax_value, double eps)
		{
			// Band generalized index range, with bandQ made in SolveInternal.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		// Double密行列終了

		// Complex密行列開始
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="B">計算に使用する複素数行列。</param>
		static public EgvSolver Solve2(MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B)
		{
			// Complex generalized problem. Unless A is a _MatrixDouble, SolveInternal creates a
			// complex eigenvalue vector of n elements.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="B">計算に使用する複素エルミート行列。</param>
		static public EgvSolver Solve2(MatrixDenseHermite A, MatrixDenseHermite B)
		{
			// Hermitian A and B must still share exact runtime type and size.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="B">計算に使用する複素バンド行列。</param>
		static public EgvSolver Solve2(MatrixDenseBandComplex A, MatrixDenseBandComplex B)
		{
			// Complex band generalized problem, eigenvalues only, with no bandQ.
			EgvSolver egv = new EgvSolver();
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素ベクトル。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="B">計算に使用する複素数行列。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B)
		{
			// Caller-supplied complex vector for the generalized eigenvalues.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素ベクトル。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="B">計算に使用する複素エルミート行列。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseHermite A, MatrixDenseHermite B)
		{
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素ベクトル。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="B">計算に使用する複素バンド行列。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseBandComplex A, MatrixDenseBandComplex B)
		{
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="B">計算に使用する複素数行列。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B)
		{
			// Complex generalized overload with eigenvectors; a null Vectors becomes an n-by-n
			// complex matrix.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			// The matrix is sized from A.RowCount, and SolveInternal checks B's dimensions
			// afterwards.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="B">計算に使用する複素エルミート行列。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseHermite A, MatrixDenseHermite B)
		{
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="B">計算に使用する複素バンド行列。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseBandComplex A, MatrixDenseBandComplex B)
		{
			// Complex band A and B with eigenvectors, so a complex bandQ is allocated.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="B">計算に使用する複素数行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B, double min_value, double max_value, double eps)
		{
			// Complex generalized value range: eps is clamped at 0 and min < max is required.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value) 
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="B">計算に使用する複素エルミート行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseHermite A, MatrixDenseHermite B, double min_value, double max_value, double eps)
		{
			// The Hermitian generalized value-range overload uses the same strict bound check.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="B">計算に使用する複素バンド行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseBandComplex A, MatrixDenseBandComplex B, double min_value, double max_value, double eps)
		{
			// Complex band generalized value range, with a complex bandQ added in SolveInternal.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_min = min_value;
			egv.m_max = max_value;
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素数行列。</param>
		/// <param name="B">計算に使用する複素数行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B, int ixMin_value, int ixMax_value, double eps)
		{
			// Complex generalized index range; equal indices pass and reversed ones raise
			// gErrMinMaxI.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素エルミート行列。</param>
		/// <param name="B">計算に使用する複素エルミート行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseHermite A, MatrixDenseHermite B, int ixMin_value, int ixMax_value, double eps)
		{
			// Hermitian generalized index-range overload; storage matches the other index
			// overloads.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">指定に固有値を格納する複素数ベクトル。</param>
		/// <param name="Vectors">固有ベクトルを格納する複素数行列。</param>
		/// <param name="A">計算に使用する複素バンド行列。</param>
		/// <param name="B">計算に使用する複素バンド行列。</param>
		/// <param name="ixMin_value">計算に使用される範囲の下限値。</param>
		/// <param name="ixMax_value">計算に使用される範囲の上限値。</param>
		/// <param name="eps">計算に使用される誤差の許容値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixDenseBandComplex A, MatrixDenseBandComplex B, int ixMin_value, int ixMax_value, double eps)
		{
			// Complex band generalized index range; the eigenvector matrix is defaulted if null.
			if(eps < 0) eps = 0;
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_eps = eps;
			egv.m_il = ixMin_value;
			egv.m_iu = ixMax_value;
			if(ixMin_value > ixMax_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxI);
			}
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		// Complex密行列終了
		// Double疎行列開始
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する実数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する実数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する実対称疎行列。</param>
		/// <param name="B">計算に使用する実対称疎行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		static public EgvSolver Solve2(VectorDenseDouble Values, MatrixDenseGeneralDouble Vectors, MatrixSparseSymmetricDouble A, MatrixSparseSymmetricDouble B, double min_value, double max_value)
		{
			// Sparse generalized problem without a tolerance parameter. B goes to SytatorEgvSolveS
			// as its second argument.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// Unlike the standard sparse Solve, this overload rejects equal bounds as well as
			// reversed ones.
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			// The dense real eigenvector matrix is n by n, with n taken from the sparse A's row
			// count.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralDouble(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		/// <summary>汎用固有値計算問題を解く。</summary>
		/// <param name="Values">実数指定を返却する複素数ベクトル。</param>
		/// <param name="Vectors">実数指定を返却する複素数行列（Ａ：固有ベクトル）。</param>
		/// <param name="A">計算に使用する複素エルミート疎行列。</param>
		/// <param name="B">計算に使用する複素エルミート疎行列。</param>
		/// <param name="min_value">計算に使用される範囲の下限値。</param>
		/// <param name="max_value">計算に使用される範囲の上限値。</param>
		static public EgvSolver Solve2(VectorDenseComplex Values, MatrixDenseGeneralComplex Vectors, MatrixSparseHermite A, MatrixSparseHermite B, double min_value, double max_value)
		{
			// Complex Hermitian sparse generalized problem, solved by the single sparse native
			// call.
			EgvSolver egv = new EgvSolver();
			egv.m_values = Values;
			egv.m_vectors = Vectors;
			egv.m_min = min_value;
			egv.m_max = max_value;
			// Strict check: min_value must be below max_value.
			if(min_value >= max_value)
			{
				egv.Dispose();
				MException.Throw(gErrMinMaxV);
			}
			// The default complex eigenvector matrix is created only when Vectors is null.
			if(Vectors == null) egv.m_vectors = new MatrixDenseGeneralComplex(A.RowCount, A.RowCount);
			return SolveInternal(egv, A, B);
		}
		#endregion
	}
}
