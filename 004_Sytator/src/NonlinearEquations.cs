/*
 * Solves a system of nonlinear equations by minimising the length of the function-value vector
 * F(x), either entirely inside native code or by driving native routines step by step from C#.
 * When built from a named function in a NativeDll, each compute method hands the whole job to one
 * native call. When built from a delegate, native Init/Solve routines return request codes, C#
 * evaluates the delegate or the Jacobian as asked, and a Finish/Delete call in a finally block
 * releases the native handle. Tolerances live in m_eps, results land in m_VecResults, and the
 * native instance handle m_gmsl is allocated in Init and freed in Dispose. The SIMPLE method is a
 * coordinate search written entirely in C#.
 */
using System;
using System.Runtime.InteropServices;

namespace Sytator
{
	/// <summary>
	/// 実数型変数だけが独立変数である方程式群の非線形最適化問題を解くメソッドの提供（信頼領域法ほか）
	/// </summary>
	public class NonlinearEquations : _Sytator
	{
		#region "宣言"

		#region "DLL 関数（宣言）"

		/// <summary>
		/// Vectors and matrices cross into native code as Int64 pointers, and the handle from
		/// SytatorNonlEqAlloc is passed as the first argument to each of the other entry points.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern Int64 SytatorNonlEqAlloc();
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorNonlEqFree(Int64 p);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorGetNonlCount(Int64 me);
		[DllImport("Sytator.C++.dll")]
		internal static extern void SytatorSetNonlCount(Int64 me, Int32 n);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorAddNonlCount(Int64 me, Int32 n);
		/// <summary>
		/// Runs the whole minimisation natively, calling the named DLL function itself; used only
		/// when no delegate was given.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_DOUBLE SytatorMinimizeNorm2(Int64 me, Int64 dll, Int64 func, Int64 I, Int64 D, Int64 C, Int64 X, Int64 F, Int64 F1, Int64 F2, Int64 JAC, Int64 EPS, Int32 iter1, Int32 iter2, double rs, Int64 rInfo, Int64 L, Int64 U, Int32 methods);
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_DOUBLE SytatorComputeEquations(Int64 me, Int64 dll, Int64 func, Int64 I, Int64 D, Int64 C, Int64 X, Int64 F, Int64 L, Int64 U, Int64 EPS);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorComputeJacobian(Int64 me, Int64 dll, Int64 func, Int64 I, Int64 D, Int64 C, Int64 X, Int64 J, Int64 F1, Int64 F2, Int64 L, Int64 U, Int64 EPS);
		/// <summary>
		/// JacobianInit returns a work handle in result, JacobianSolve returns the next request
		/// code, and JacobianDelete releases the handle; ComputeJacobian drives them in that order.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_LONG SytatorJacobianInit(Int64 me, Int64 X, Int64 Fjac, double eps);
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_LONG SytatorJacobianSolve(Int64 me, Int64 handle, Int64 F1, Int64 F2, Int32 RCI_Request);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorJacobianDelete(Int64 me, Int64 handle);
		/// <summary>
		/// Same Init, Solve, Get, Finish sequence for the trust-region loop; bc is 1 only when both
		/// bounds are supplied.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_LONG SytatorOptimizeInit(Int64 me, Int64 FJAC, Int64 F, Int64 X, Int64 LW, Int64 UP, Int64 Eps, Int32 iter1, Int32 iter2, double rs, Int32 bc);
		[DllImport("Sytator.C++.dll")]
		internal static extern RESULT_LONG SytatorOptimizeSolve(Int64 me, Int64 Handle, Int64 FJAC, Int64 F, Int32 rci, Int32 bc);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorOptimizeGet(Int64 me, Int64 Handle, Int64 Results, Int32 bc);
		[DllImport("Sytator.C++.dll")]
		internal static extern Int32 SytatorOptimizeFinish(Int64 me, Int64 Handle, Int32 bc);

		#endregion

		#region "NonlinearEquations クラスの列挙型"

		/// <summary>
		/// 計算の終了条件
		/// </summary>
		public enum NON_LINEAR_RESULT
		{
			/// <summary>反復回数が規定値を超えた</summary>
			ITERATION_OVER = 1,
			/// <summary>信頼領域が極度に縮小された</summary>
			MINIMUM_TRUST_REGION = 2,
			/// <summary>関数値ベクトルの長さが限定値より小さくなった</summary>
			MINIMUM_NORM = 3,
			/// <summary>ガウスの掃き出し法がエラー終了した</summary>
			SINGULAR_JACOBIAN = 4,
			/// <summary>新しい点までの距離が極端に小さくなった</summary>
			MINIMUM_TRIAL_STEP = 5,
			/// <summary>関数値ベクトルの長さがイテレーション回数に関して以前の値から変化しなくなった</summary>
			NO_CHANGE = 6
		}
		/// <summary>
		/// 最適化アルゴリズムの種類
		/// </summary>
		public enum OPTIMISER
		{
			/// <summary>信頼領域法（レーベンバーグ・マーカート法）</summary>
			TRUST_REGION = 1,
			/// <summary>座標ごとの単純探索法</summary>
			SIMPLE = 2,
		}
		/// <summary>
		/// 連立非線形方程式を解かせる場合に、関数値ベクトルの計算をデリゲートで指定する機能を用いるのに必要なデリゲート型
		/// </summary>
		public delegate void ComputeEquationsAt(NonlinearEquations eq, VectorDenseDouble F, VectorDenseDouble X);

		#endregion

		#region "NonlinearEquations クラスの内部変数"

		/// <summary>
		/// Stays zero with the delegate constructor, while m_Compute stays null with the DLL
		/// constructor; every compute method chooses its path by testing m_Compute for null.
		/// </summary>
		private IntPtr m_func = (IntPtr)0;              // 関数ポインタ
		private NativeDll m_Dll;                        // DLL のクラスインスタンス
		private VectorDenseInt m_VecInt;                // DLL から渡される M 型整数ベクトル
		private VectorDenseDouble m_VecDouble;          // DLL から渡される M 型実数ベクトル
		private VectorDenseComplex m_VecComplex;        // DLL から渡される M 型複素数ベクトル
		/// <summary>
		/// Offsets 0 to 3 back StopCondition, IterationCount, InitialNorm and FinalNorm; native
		/// code fills them through the pointer, and the simple search writes them through the
		/// properties.
		/// </summary>
		private VectorDenseDouble m_VecResults = new VectorDenseDouble(5);
		/// <summary>
		/// Offsets from the index base: 0 minimum trust region, 1 minimum norm, 2 minimum Jacobian
		/// norm, 3 minimum trial step, 4 norm change, 5 trial-step precision, 6 difference scale, 8
		/// grow scale, 9 shrink scale; the whole vector is passed to native code.
		/// </summary>
		private VectorDenseDouble m_eps = new VectorDenseDouble(10);
		private VectorDenseDouble m_F1, m_F2;           // DLL との連携（ヤコビアン作成）に必要なワークベクトル
		/// <summary>
		/// Also passed divided by ten as a second limit, so 1000 gives 100.
		/// </summary>
		private Int32 m_iter = 1000;                    // 最大反復回数
		private double m_rs = 100.0;                    // 最初の信頼領域半径
		private ComputeEquationsAt m_Compute;           // 計算デリゲート
		private MatrixDenseGeneralDouble m_Jac;         // ヤコビアン行列
		#endregion

		#endregion

		#region "NonlinearEquations クラスのプロパティ"

		/// <summary>
		/// ヤコビアン行列を求めるときの配列領域
		/// </summary>
		/// <value>
		/// m 行 n 列（m は非線形方程式の数で、n は未知数の数）の配列
		/// </value>
		/// <remarks>
		/// 信頼領域法による方程式の最小二乗法において、このプロパティに null を代入するか、大きさが合わない行列を
		/// 代入すると、内部的にヤコビアン行列が作成される。方程式を解き直す場合には、ヤコビアンの計算に時間がかかるの
		/// で、このプロパティを再び読み出すか、または ComputeJacobian() から出力されたヤコビアン行列を入力すれば、その
		/// ヤコビアンを初期値として解の最小化の探索が行われ、計算時間が短縮できる。
		/// </remarks>
		public MatrixDenseGeneralDouble JacobianMatrix
		{
			// MinimizeNorm keeps this matrix only if it is m by n, so a matching matrix carries
			// its contents into the next solve.
			get { return m_Jac; }
			set { m_Jac = value; }
		}
		/// <summary>
		/// 解を求める作業においての反復回数の上限値
		/// </summary>
		/// <value>
		/// 解を求める計算の繰り返し回数の最大値（＞0）
		/// </value>
		public Int32 MaximumIterationCont
		{
			get { return m_iter; }
			// Zero or negative values are ignored silently and the previous limit stays.
			set { if (value > 0) m_iter = value; }
		}
		/// <summary>
		/// 信頼領域法において用いられる信頼領域半径の初期値
		/// </summary>
		/// <value>
		/// 信頼領域の初期値（＞0.0）
		/// </value>
		public double InitialTrustRegionSize
		{
			get { return m_rs; }
			set { if (value > 0.0) m_rs = value; }
		}
		#endregion

		#region "NonlinearEquations クラスのメソッド（非公開型）"

		/// <summary>
		/// Reallocates only when a buffer is missing or its length differs, so repeated calls with
		/// the same row count reuse the same vectors without clearing them.
		/// </summary>
		private void CheckWork(Int32 nRows)
		{
			if (m_F1 == null || m_F1.Count != nRows) m_F1 = new VectorDenseDouble(nRows);
			if (m_F2 == null || m_F2.Count != nRows) m_F2 = new VectorDenseDouble(nRows);
		}
		// インスタンスの初期化
		private void Init()
		{
			// n0 lets the same loop work for either index base; all ten tolerances start at 1.0E-5
			// before the grow and shrink scales are overwritten.
			Int32 n0 = (Int32)g_index_base;
			for (Int32 i = n0; i < m_eps.Count + n0; i++) m_eps[i] = 1.0E-5;
			m_eps[n0 + 8] = 6.0;
			m_eps[n0 + 9] = -0.5;
			// A zero handle means native allocation failed, and every later native call depends on
			// this handle.
			m_gmsl = SytatorNonlEqAlloc();
			if (m_gmsl == 0) MException.Throw("NonlinearEquations クラスのインスタンス作成に失敗しました。メモリー不足です。");
		}
		/// <summary>
		/// 信頼領域半径膨張率
		/// </summary>
		/// <value>
		/// 信頼領域半径膨張率（＞0.0）
		/// </value>
		public double GrowScale
		{
			// In the simple search, each accepted step is multiplied by this value; with the
			// default 6.0 a step of 0.01 becomes 0.06.
			get { return m_eps[(Int32)g_index_base + 8]; }
			set { if (value > 0.0) m_eps[(Int32)g_index_base + 8] = value; }
		}
		/// <summary>
		/// 信頼領域半径収縮率
		/// </summary>
		/// <value>
		/// 信頼領域半径収縮率（＜0.0）
		/// </value>
		public double ShrinkScale
		{
			// Must stay negative, because multiplying by it both reverses and shrinks the trial
			// step: with -0.5, 0.06 becomes -0.03.
			get { return m_eps[(Int32)g_index_base + 9]; }
			set { if (value < 0.0) m_eps[(Int32)g_index_base + 9] = value; }
		}

		#endregion

		#region "NonlinearEquations のコンストラクタ、デストラクタ"

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="Compute">関数値計算用デリゲート</param>
		public NonlinearEquations(ComputeEquationsAt Compute)
		{
			// A null delegate would leave m_Compute null and send the object down the DLL path
			// with no function, so it is rejected here.
			if (Compute == null) MException.Throw("関数値計算用デリゲートに null は指定できません。");
			m_Compute = Compute;
			Init();
		}
		/// <summary>
		/// 解を求める作業における関数値計算回数のカウンタ
		/// </summary>
		/// <value>
		/// 計算回数を保持する整数（＞=0）（通常は 0 にして使用する）
		/// </value>
		public Int32 CallCounter
		{
			// Kept in native memory; the delegate path adds one before each delegate call, so
			// writing 0 before a solve counts that solve's evaluations.
			get { return SytatorGetNonlCount(m_gmsl); }
			set { SytatorSetNonlCount(m_gmsl, value); }
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="func">連立非線形方程式を計算する関数の名前（大文字小文字は区別される）</param>
		/// <param name="dll">DLL のクラスインスタンス</param>
		public NonlinearEquations(string func, NativeDll dll)
		{
			// m_Compute stays null here, so every compute method uses the native function found by
			// name.
			m_Dll = dll;
			m_func = dll.GetFunctionPtr(func);
			Init();
		}
		/// <summary>
		/// デストラクタ（計算インスタンスの破棄）
		/// </summary>
		~NonlinearEquations()
		{
			// Runs the same release as an explicit Dispose call.
			Dispose();
		}
		/// <summary>
		/// インスタンスの破棄
		/// </summary>
		/// <remarks>
		/// 通常は意識する必要は無いが、このメソッドによって、明示的に DLL 内に確保されているメモリーを解放することができる。
		/// </remarks>
		public override void Dispose()
		{
			// Zeroing the handle under the lock means a second Dispose, or the finaliser after an
			// explicit Dispose, skips the native free.
			lock (g_lockObj)
			{
				if (m_gmsl != 0) SytatorNonlEqFree(m_gmsl);
				m_gmsl = 0;
			}
		}
		#endregion

		#region "NonlinearEquations のプロパティ"

		/// <summary>
		/// 信頼領域半径の最小値
		/// </summary>
		/// <value>
		/// 信頼領域半径の最小値（＞0.0）
		/// </value>
		/// <remarks>
		/// このプロパティで指定された値未満の信頼領域半径しか生成できない事態となった時点で計算が終了する。
		/// </remarks>
		public double MinimumTrustRegion
		{
			// Like the other tolerance setters, non-positive values are ignored rather than
			// rejected.
			get { return m_eps[(int)g_index_base]; }
			set { if (value <= 0.0) return; m_eps[(int)g_index_base] = value; }
		}
		/// <summary>
		/// 判定定数::関数値ベクトルの最小ノルム
		/// </summary>
		/// <value>
		/// ＞0.0
		/// </value>
		/// <remarks>
		/// このプロパティで指定された値未満の関数値ベクトルの長さしか生成できない事態となった時点で計算が終了する。
		/// </remarks>
		public double MinimumNorm
		{
			get { return m_eps[(int)g_index_base + 1]; }
			set { if (value <= 0.0) return; m_eps[(int)g_index_base + 1] = value; }

		}
		/// <summary>
		/// 判定定数::ヤコビアンの最小ノルム
		/// </summary>
		/// <value>
		/// ＞0.0
		/// </value>
		/// <remarks>
		/// このプロパティで指定された値未満のヤコビアンノルムしか生成できない事態となった時点で計算が終了する。
		/// </remarks>
		public double MinimumYacobianNorm
		{
			get { return m_eps[(int)g_index_base + 2]; }
			set { if (value <= 0.0) return; m_eps[(int)g_index_base + 2] = value; }
		}
		/// <summary>
		/// 判定定数::試算点間の最小距離
		/// </summary>
		/// <value>
		/// ＞0.0
		/// </value>
		/// <remarks>
		/// このプロパティで指定された値未満の試算点間距離しか生成できない事態となった時点で計算が終了する。
		/// </remarks>
		public double MinimumTrialStep
		{
			get { return m_eps[(int)g_index_base + 3]; }
			set
			{
				if (value <= 0.0) return;
				m_eps[(int)g_index_base + 3] = value;
				// Also sets the precision slot to one tenth of the step, so 1.0E-4 stores 1.0E-5
				// at offset 5.
				m_eps[(int)g_index_base + 5] = value * 0.1;
			}
		}
		internal double TrialStepPrecision
		{
			get { return m_eps[(int)g_index_base + 5]; }
			// Stores one tenth of the given value, so setting 1.0E-3 and reading back gives
			// 1.0E-4.
			set { if (value <= 0.0) return; m_eps[(int)g_index_base + 5] = value * 0.1; }
		}
		/// <summary>
		/// 判定定数::変化率
		/// </summary>
		/// <value>
		/// ＞0.0
		/// </value>
		/// <remarks>
		/// ノルムが、このプロパティとその時点でのノルムの比で指定された値未満の変化となった時点
		/// で計算が終了する。
		/// </remarks>
		public double MinimumNormChange
		{
			get { return m_eps[(int)g_index_base + 4]; }
			set { if (value <= 0.0) return; m_eps[(int)g_index_base + 4] = value; }
		}
		/// <summary>
		/// 信頼領域法においてヤコビアン行列を作成するとき、差分法で用いる変位幅を指定する値
		/// </summary>
		/// <value>
		/// 正の値（通常は 1.0E-5 を用いる）
		/// </value>
		/// <remarks>
		/// このプロパティのデフォルト値は 1.0E-5 に設定されている。ヤコビ行列の作成において
		/// ガウスの掃き出し法がエラー終了した時、差分を取る変位幅が小さすぎる可能性が考えられる
		/// ので、別の値に変更して、再度最小化計算することを推奨する。
		/// </remarks>
		public double JacobianDifferenceScale
		{
			// In the delegate path this single value goes to SytatorJacobianInit; in the DLL path
			// native code reads it from m_eps.
			get { return m_eps[(int)g_index_base + 6]; }
			set { if (value <= 0.0) return; m_eps[(int)g_index_base + 6] = value; }
		}
		/// <summary>
		/// M 型整数ベクトルの外部連携
		/// </summary>
		/// <value>
		/// 連立非線形方程式を解く計算プロセスの外部（中間値を別の DLL に出力するときなどに）で使用することのできる M 型整数配列の保持
		/// </value>
		public VectorDenseInt TagInt
		{
			get { return m_VecInt; }
			set { m_VecInt = value; }
		}
		/// <summary>
		/// M 型倍精度浮動小数点数ベクトルの外部連携
		/// </summary>
		/// <value>
		/// 連立非線形方程式を解く計算プロセスの外部（中間値を別の DLL に出力するときなどに）で使用することのできる M 型倍精度浮動小数点数ベクトルの保持
		/// </value>
		public VectorDenseDouble TagDouble
		{
			get { return m_VecDouble; }
			set { m_VecDouble = value; }
		}
		/// <summary>
		/// M 型倍精度複素数ベクトルの外部連携
		/// </summary>
		/// <value>
		/// 連立非線形方程式を解く計算プロセスの外部（中間値を別の DLL に出力するときなどに）で使用することのできる M 型倍精度複素数ベクトルの保持
		/// </value>
		public VectorDenseComplex TagComplex
		{
			get { return m_VecComplex; }
			set { m_VecComplex = value; }
		}
		/// <summary>
		/// 計算が終了した理由
		/// </summary>
		/// <value>
		/// NonlinearEquations.NON_LINEAR_RESULT 列挙型の値
		/// </value>
		/// <remarks>
		/// 連立非線形方程式を解く作業が終了した後にアクセスが可能になるプロパティである。
		/// </remarks>
		public NON_LINEAR_RESULT StopCondition
		{
			// Stored as a double in the results vector, so it goes through Int32 before becoming
			// the enum.
			get { return (NON_LINEAR_RESULT)(Int32)m_VecResults[(Int32)g_index_base]; }
			internal set { m_VecResults[(Int32)g_index_base] = (Int32)value; }
		}
		/// <summary>
		/// 収束に用いた反復回数
		/// </summary>
		/// <value>
		/// 連立非線形方程式を解く作業に要した反復（イテレーション）回数
		/// </value>
		/// <remarks>
		/// 連立非線形方程式を解く作業が終了した後にアクセスが可能になるプロパティである。
		/// </remarks>
		public Int32 IterationCount
		{
			get { return (Int32)m_VecResults[(Int32)g_index_base + 1]; }
			internal set { m_VecResults[(Int32)g_index_base + 1] = value; }
		}
		/// <summary>
		/// 初期値における関数値ベクトルの長さ
		/// </summary>
		/// <value>
		/// 初期値において計算された関数値ベクトルの長さ
		/// </value>
		/// <remarks>
		/// 連立非線形方程式を解く作業が終了した後にアクセスが可能になるプロパティである。
		/// </remarks>
		public double InitialNorm
		{
			get { return m_VecResults[(Int32)g_index_base + 2]; }
			internal set { m_VecResults[(Int32)g_index_base + 2] = value; }
		}
		/// <summary>
		/// 最終局面における関数値ベクトルの長さ
		/// </summary>
		/// <value>
		/// 最終局面において計算された関数値ベクトルの長さ
		/// </value>
		/// <remarks>
		/// 連立非線形方程式を解く作業が終了した後にアクセスが可能になるプロパティである。
		/// </remarks>
		public double FinalNorm
		{
			get { return m_VecResults[(Int32)g_index_base + 3]; }
			internal set { m_VecResults[(Int32)g_index_base + 3] = value; }
		}
		#endregion

		#region "NonlinearEquations のメソッド"

		/// <summary>
		/// 関数値ベクトル F のヤコビ行列を差分近似によって計算し、行列 J に出力する
		/// </summary>
		/// <param name="J">ヤコビ行列を出力するためのバッファ</param>
		/// <param name="x">独立変数ベクトル</param>
		public void ComputeJacobian(MatrixDenseGeneralDouble J, VectorDenseDouble x)
		{
			if (J == null) MException.Throw("ヤコビアン行列が null です。");
			// The work vectors must have one entry per equation, which is the Jacobian's row
			// count.
			CheckWork(J.RowCount);
			if (m_Compute == null)
			{
				// Zero is passed for both bound pointers, so this Jacobian is computed without
				// bounds.
				Int32 ret = SytatorComputeJacobian(m_gmsl, (Int64)m_Dll.Handle, (Int64)m_func,
					GetPTR(m_VecInt), GetPTR(m_VecDouble), GetPTR(m_VecComplex), GetPTR(x), GetPTR(J), m_F1.m_gmsl, m_F2.m_gmsl, 0, 0, GetPTR(m_eps));
				if (ret != 0) MException.Throw("メソッド ComputeJacobian() がエラーで終了しました（エラーコード：" + ret + "[" + TrMsg(ret) + "]）");
			}
			else
			{
				double eps = JacobianDifferenceScale;
				RESULT_LONG res = SytatorJacobianInit(m_gmsl, x.m_gmsl, J.m_gmsl, eps);
				if (res.status != 0) MException.Throw("メソッド ComputeJacobian() がエラーで終了しました（エラーコード：" + res.status + "[" + TrMsg(res.status) + "]）");
				// P identifies the native work area for the loop below and must be deleted
				// whatever happens.
				Int64 P = res.result;
				Int32 RCI_Request = 0;
				int finish = 0;
				try
				{
					// Request 1 fills m_F1 and request 2 fills m_F2 by calling the delegate at x;
					// request 0 ends the loop; any other code just calls Solve again with that
					// code.
					while (finish == 0)
					{
						res = SytatorJacobianSolve(m_gmsl, P, m_F1.m_gmsl, m_F2.m_gmsl, RCI_Request);
						if (res.status != 0) MException.Throw("メソッド ComputeJacobian() がエラーで終了しました（エラーコード：" + res.status + "[" + TrMsg(res.status) + "]）");
						RCI_Request = (Int32)res.result;
						if (RCI_Request == 1)
						{
							SytatorAddNonlCount(m_gmsl, 1);
							m_Compute(this, m_F1, x);
						}
						else if (RCI_Request == 2)
						{
							SytatorAddNonlCount(m_gmsl, 1);
							m_Compute(this, m_F2, x);
						}
						else if (RCI_Request == 0)
							finish = 1;
					}
				}
				finally
				{
					// Runs even when the delegate or a native error throws, so the work handle is
					// always released.
					SytatorJacobianDelete(m_gmsl, P);
				}
			}
		}
		/// <summary>
		/// 関数値ベクトル F の値を計算する（作成した非線形方程式群における関数値ベクトルの解を計算する場合などに使用する）
		/// </summary>
		/// <param name="F">関数値ベクトル</param>
		/// <param name="x">独立変数ベクトル</param>
		public void ComputeEquations(VectorDenseDouble F, VectorDenseDouble x)
		{
			if (m_Compute == null)
			{
				RESULT_DOUBLE ret = SytatorComputeEquations(m_gmsl, (Int64)m_Dll.Handle, (Int64)m_func,
					GetPTR(m_VecInt), GetPTR(m_VecDouble), GetPTR(m_VecComplex), GetPTR(x), GetPTR(F), 0, 0, GetPTR(m_eps));
				if (ret.status != 0) MException.Throw("メソッド ComputeEquations() がエラーで終了しました（エラーコード：" + ret.status + "[" + TrMsg(ret.status) + "]）");
			}
			else
			{
				// The counter is raised before the delegate runs, so a delegate that throws is
				// still counted.
				SytatorAddNonlCount(m_gmsl, 1);
				m_Compute(this, F, x);
			}
		}
		/// <summary>
		/// Called only when a delegate exists; J is already sized m by n by MinimizeNorm.
		/// </summary>
		private double MinimizeByDelegate(VectorDenseDouble x, VectorDenseDouble L, VectorDenseDouble U, VectorDenseDouble F, MatrixDenseGeneralDouble J, OPTIMISER methods)
		{
			Int32 nid = x.Count;
			Int32 iter = 0;
			Int32 count = 1;
			double flag;
			// One-sided bounds reach here only with SIMPLE, since CheckParam rejects them for the
			// trust-region method.
			Int32 bc = (L == null || U == null) ? 0 : 1;
			// Any value other than SIMPLE, including one with both flags set, takes the
			// trust-region branch.
			if (methods != OPTIMISER.SIMPLE)
			{
				RESULT_LONG res = SytatorOptimizeInit(m_gmsl, J.m_gmsl, F.m_gmsl, x.m_gmsl, GetPTR(L), GetPTR(U), m_eps.m_gmsl, m_iter, m_iter / 10, m_rs, bc);
				if (res.status != 0) MException.Throw("メソッド MinimizeNorm() がエラーで終了しました（エラーコード：" + res.status + "[" + TrMsg(res.status) + "]）");
				Int64 P = res.result;
				Int32 rci_request = 0;
				Int32 finish = 0;
				try
				{
					while (finish == 0)
					{
						res = SytatorOptimizeSolve(m_gmsl, P, J.m_gmsl, F.m_gmsl, rci_request, bc);
						if (res.status != 0) MException.Throw("メソッド MinimizeNorm() がエラーで終了しました（エラーコード：" + res.status + "[" + TrMsg(res.status) + "]）");
						rci_request = (Int32)res.result;
						// Negative requests are stop reasons; negating them gives
						// NON_LINEAR_RESULT values, so -3 is stored as MINIMUM_NORM.
						if (rci_request == -1 || rci_request == -2 || rci_request == -3
							|| rci_request == -4 || rci_request == -5 || rci_request == -6)
						{
							m_VecResults[(Int32)IndexBase] = -rci_request;
							finish = 1;
						}
						else if (rci_request == 1)
							ComputeEquations(F, x);
						else if (rci_request == 2)
							ComputeJacobian(J, x);
					}
					// Copies the native iteration results into m_VecResults; a nonzero return is
					// treated as an error code.
					count = SytatorOptimizeGet(m_gmsl, P, m_VecResults.m_gmsl, bc);
					if (count != 0) MException.Throw("メソッド MinimizeNorm() がエラーで終了しました（エラーコード：" + count + "[" + TrMsg(count) + "]）");
				}
				finally
				{
					// Releases the optimiser handle even when an evaluation or a native call
					// throws.
					SytatorOptimizeFinish(m_gmsl, P, bc);
				}
				// Returns the Euclidean length of F as it stands after the last evaluation.
				return (F.Norm2());
			}
			else
			{
				double sum2l;
				flag = 0.0;
				double sum2 = 0.0;
				double sum = 0.0;
				Int32 i, k;
				double x1, dx1, dx;
				bool stopped = false;
				VectorDenseDouble ddx = new VectorDenseDouble(nid);
				ComputeEquations(F, x);
				sum2 = F.SumSquare();
				sum = Math.Sqrt(sum2);
				InitialNorm = sum;
				FinalNorm = sum;
				for (i = x.LBound; i <= x.UBound; i++)
				{
					// The first step for each coordinate is one thousandth of its value, with a
					// floor: x = 5 gives 0.005, while x = 0 with the default 1.0E-5 gives 1.0E-3.
					ddx[i] = x[i] / 1000.0;
					if (Math.Abs(ddx[i]) < MinimumTrialStep)
						ddx[i] = MinimumTrialStep * 100.0;
				}
				do
				{
					// Checked at the start of every sweep, including before the first, so an
					// initial point that already meets the norm stops at once.
					if (Math.Sqrt(sum2) < MinimumNorm)
					{
						StopCondition = NON_LINEAR_RESULT.MINIMUM_NORM;
						stopped = true;
						break;
					}
					flag = 0;
					iter++;
					if (iter > m_iter)
					{
						StopCondition = NON_LINEAR_RESULT.ITERATION_OVER;
						stopped = true;
						break;
					}
					// Each coordinate is moved on its own while the others stay fixed; x1 holds
					// the best accepted value so far.
					for (k = x.LBound; k <= x.UBound; k++)
					{
						x1 = x[k];
						while (true)
						{
							x[k] = x1 + ddx[k];
							// A trial below the lower bound is reversed and shrunk while the step
							// is still large relative to x1; otherwise this coordinate is left
							// unchanged.
							if (L != null && x[k] < L[k])
							{
								dx1 = Math.Abs(x1);
								dx = Math.Abs(ddx[k]);
								// The step counts as large if x1 is near zero and the step is not,
								// or if step/(|x1|+step) exceeds the tolerance; for x1 = 2 and
								// step 0.002 the ratio is about 1.0E-3, so the step shrinks again.
								if (((dx1 < MinimumTrialStep) && (dx > MinimumTrialStep))
									|| (dx / (dx1 + dx) > MinimumTrialStep))
								{
									ddx[k] *= ShrinkScale;
									continue;
								}
								else
									break;
							}
							// Same test against the upper bound.
							if (U != null && x[k] > U[k])
							{
								dx1 = Math.Abs(x1);
								dx = Math.Abs(ddx[k]);
								if (((dx1 < MinimumTrialStep) && (dx > MinimumTrialStep))
									|| (dx / (dx1 + dx) > MinimumTrialStep))
								{
									ddx[k] *= ShrinkScale;
									continue;
								}
								else
									break;
							}
							ComputeEquations(F, x);
							sum2l = F.SumSquare();
							// An improvement is accepted at once: the step is enlarged for the
							// next sweep and the search moves on to the next coordinate.
							if (sum2l < sum2)
							{
								sum2 = sum2l;
								flag++;
								ddx[k] *= GrowScale;
								x1 = x[k];
								break;
							}
							// With no improvement, the step is reversed and shrunk and retried
							// until it becomes negligible.
							dx1 = Math.Abs(x1);
							dx = Math.Abs(ddx[k]);
							if ((dx1 < MinimumTrialStep) && (dx > MinimumTrialStep))
								ddx[k] *= ShrinkScale;
							else if (dx / (dx1 + dx) > MinimumTrialStep)
								ddx[k] *= ShrinkScale;
							else
								break;
						}
						// Restores the accepted value, or the original value if no trial improved,
						// undoing the last rejected trial.
						x[k] = x1;
					}
				} while (flag > 0);
				// Ending because no coordinate improved is reported as MINIMUM_TRIAL_STEP.
				if (!stopped) StopCondition = NON_LINEAR_RESULT.MINIMUM_TRIAL_STEP;
				IterationCount = iter;
				// The norm comes from the best sum of squares kept during the search.
				FinalNorm = Math.Sqrt(sum2);
				return FinalNorm;
			}
		}
		/// <summary>
		/// 信頼領域法によって、関数値ベクトル F の最小値を求め、得られた x を独立変数ベクトルに設定する
		/// </summary>
		/// <param name="x">独立変数ベクトル</param>
		/// <param name="F">関数値ベクトル</param>
		/// <returns>ノルムが最小と判定された関数値ベクトル F のノルム</returns>
		public double MinimizeNorm(VectorDenseDouble x, VectorDenseDouble F)
		{
			// Defaults to the trust-region method with no bounds.
			return MinimizeNorm(x, null, null, F, OPTIMISER.TRUST_REGION);
		}
		/// <summary>
		/// 指定された手法によって、関数値ベクトル F の最小値を求め、得られた x を独立変数ベクトルに設定する
		/// </summary>
		/// <param name="x">独立変数ベクトル</param>
		/// <param name="F">関数値ベクトル</param>
		/// <param name="methods">最適化計算に使用する手法</param>
		/// <returns>ノルムが最小と判定された関数値ベクトル F のノルム</returns>
		public double MinimizeNorm(VectorDenseDouble x, VectorDenseDouble F, OPTIMISER methods)
		{
			return MinimizeNorm(x, null, null, F, methods);
		}
		/// <summary>
		/// 独立変数ベクトル x が与えられた制約条件を満足する信頼領域法によって、関数値ベクトル F の最小値を求め、得られた x を独立変数ベクトルに設定する
		/// </summary>
		/// <param name="x">独立変数ベクトル</param>
		/// <param name="L">x の下限値を規定するベクトル</param>
		/// <param name="U">x の上限値を規定するベクトル</param>
		/// <param name="F">関数値ベクトル</param>
		/// <returns>ノルムが最小と判定された関数値ベクトル F のノルム</returns>
		public double MinimizeNorm(VectorDenseDouble x, VectorDenseDouble L, VectorDenseDouble U, VectorDenseDouble F)
		{
			return MinimizeNorm(x, L, U, F, OPTIMISER.TRUST_REGION);
		}
		/// <summary>
		/// 独立変数ベクトル x が与えられた制約条件を満足する指定された手法によって、関数値ベクトル F の最小値を求め、得られた x を独立変数ベクトルに設定する
		/// </summary>
		/// <param name="x">独立変数ベクトル</param>
		/// <param name="L">x の下限値を規定するベクトル</param>
		/// <param name="U">x の上限値を規定するベクトル</param>
		/// <param name="F">関数値ベクトル</param>
		/// <param name="methods">最適化計算に使用する手法</param>
		/// <returns>ノルムが最小と判定された関数値ベクトル F のノルム</returns>
		public double MinimizeNorm(VectorDenseDouble x, VectorDenseDouble L, VectorDenseDouble U, VectorDenseDouble F, OPTIMISER methods)
		{
			if (x == null || F == null) MException.Throw("関数値ベクトル F か独立変数ベクトル x が null です。");
			// A value with neither flag set falls back to the trust-region method.
			if ((methods & (OPTIMISER.TRUST_REGION | OPTIMISER.SIMPLE)) == 0)
				methods = OPTIMISER.TRUST_REGION;
			// The Jacobian has one row per equation and one column per unknown, so 3 equations in
			// 2 unknowns give a 3 by 2 matrix.
			if ((methods & OPTIMISER.TRUST_REGION) == OPTIMISER.TRUST_REGION)
				if (m_Jac == null || m_Jac.RowCount != F.Count || m_Jac.ColumnCount != x.Count)
					m_Jac = new MatrixDenseGeneralDouble(F.Count, x.Count);
			// Sizes m_F1 and m_F2 to the equation count before either path uses them.
			CheckWork(F.Count);
			CheckParam(x, L, U, F, m_Jac, methods);
			if (m_Compute == null)
			{
				// The native call writes the stop condition and norms straight into m_VecResults,
				// and its result is returned as the final norm.
				RESULT_DOUBLE res = SytatorMinimizeNorm2(m_gmsl, m_Dll == null ? 0 : (Int64)m_Dll.Handle, (Int64)m_func,
					GetPTR(m_VecInt), GetPTR(m_VecDouble), GetPTR(m_VecComplex), GetPTR(x), GetPTR(F), GetPTR(m_F1), GetPTR(m_F2),
					GetPTR(m_Jac), GetPTR(m_eps), m_iter, m_iter / 10, m_rs, m_VecResults.m_gmsl, GetPTR(L), GetPTR(U), (Int32)methods);
				if (res.status != 0) MException.Throw("メソッド MinimizeNorm() がエラーで終了しました（エラーコード：" + res.status + "[" + TrMsg(res.status) + "]）");
				return res.result;
			}
			else
			{
				return MinimizeByDelegate(x, L, U, F, m_Jac, methods);
			}
		}
		/// <summary>
		/// Trust region needs both bounds or neither; each bound vector must match x in length, and
		/// x may sit on a bound but not outside it.
		/// </summary>
		private void CheckParam(VectorDenseDouble x, VectorDenseDouble L, VectorDenseDouble U, VectorDenseDouble F, MatrixDenseGeneralDouble J, OPTIMISER methods)
		{
			if ((methods & OPTIMISER.TRUST_REGION) == OPTIMISER.TRUST_REGION)
			{
				if ((L != null && U == null) || (L == null && U != null))
					MException.Throw("信頼領域法では上下限の一方だけを指定することはできません。");
			}
			if (L != null && L.Count != x.Count)
				MException.Throw("独立変数の数（n）と下限値ベクトルのサイズが一致しません。");
			if (U != null && U.Count != x.Count)
				MException.Throw("独立変数の数（n）と上限値ベクトルのサイズが一致しません。");
			for (Int32 i = 0; i < x.Count; i++)
			{
				// i counts from zero, so the index base is added before indexing the vectors.
				Int32 n0 = i + (Int32)IndexBase;
				if (L != null && x[n0] < L[n0])
					MException.Throw("x[" + n0 + "] の初期値が対応する下限値以下です。");
				if (U != null && x[n0] > U[n0])
					MException.Throw("x[" + n0 + "] の初期値が対応する上限値以上です。");
			}
		}
		/// <summary>
		/// Maps native error codes to messages; negative codes are reported as user-defined errors
		/// and unknown codes give an empty string.
		/// </summary>
		private string TrMsg(Int32 e)
		{
			if (e == 1502)
				return "メソッドの引数に誤りがあります。";
			else if (e == 1503)
				return "メモリー不足です。";
			else if (e == 2)
				return "ヤコビ行列に NaN や Inf 等の不正値が含まれています。";
			else if (e == 3)
				return "関数値を保持するベクトルに NaN や Inf 等の不正値が含まれています。";
			else if (e == 4)
				return "収束判定定数の中に不正な値を持つものがあります。";
			else if (e < 0)
				return "ユーザー定義エラーです。";
			else
				return "";
		}
		#endregion
	}
}
