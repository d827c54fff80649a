using System;
using System.Runtime.InteropServices;

namespace Sytator
{
    /// <summary>
    ///  一般化最小二乗法問題を解きます。
    /// </summary>
    /// <remarks>
    /// <p>  一般化最小二乗法問題：    
    ///   <pre>
    ///    a11x1 + a12x2 ･･･            = b1
    ///                a21x2 ･･･        = b2
    ///                      ･･･ amnxn  = bm </pre>
    ///   </p>
    /// <p> 
    /// Lapack ルーチンの使用法は、Lapackのドキュメントを参照してください。
    /// </p>
    /// </remarks>
    public sealed class LlsSolver : _Sytator
    {
        private VectorDenseDouble m_work;
        private VectorDenseDouble m_rwork;
        private VectorDenseInt m_pvt;
        private VectorDenseInt m_iwork;
        private VectorDenseDouble m_singular_val;
        private int m_Rank;
        ////////////////////////////////////////////////
        //  DLLインターフェイス
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorGeLs(
            int trans, long a, long b, long work );
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorGeLsy(
            long a, long b, long jpvt, long work, long rwork, double rcond);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorGeLss(
            long a, long b, long s, long work, long rwork, double rcond);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorGeLsd(
            long a, long b, long s, long work, long rwork, long iwork, double rcond);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorGeLse(
            long a, long b, long c, long d, long x, long work);

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LlsSolver( )
        {
            this.m_type = _Sytator.SYTATOR_TYPE.TYPE_LLS_SOLVER;
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~LlsSolver( )
        {
            // The finalizer also calls Dispose, which releases every work buffer and the
            // singular-value vector. After that, SingularValues returns null.
            this.Dispose( );
        }

        /// <summary>
        /// -1 is kept when no threshold is given. The solve paths overwrite it with 0 or with the
        /// caller's value.
        /// </summary>
        private double m_eps = -1;
        /// <summary>
        /// 階数決定のためのしきい値の絶対値を表示。
        /// </summary>
        private double RankCriteria
        {
            get { return this.m_eps; }
        }
        /// <summary>
        /// 内部データを消去
        /// </summary>
        public override void Dispose( )
        {
            // Each buffer is only allocated by some solve paths, for example m_pvt only by the
            // unknown-rank path, so every one is null-checked.
            if ( this.m_work != null ) { this.m_work.Dispose( ); }
            if ( this.m_rwork != null ) { this.m_rwork.Dispose( ); }
            if ( this.m_iwork != null ) { this.m_iwork.Dispose( ); }
            if ( this.m_pvt != null ) { this.m_pvt.Dispose( ); }
            if ( this.m_singular_val != null ) { this.m_singular_val.Dispose( ); }
            // The fields are set to null so that a second Dispose call, from the finalizer after
            // an explicit Dispose, skips the buffers already released.
            this.m_work = null;
            this.m_rwork = null;
            this.m_iwork = null;
            this.m_pvt = null;
            this.m_singular_val = null;
            base.Dispose( );
        }
        /// <summary>
        /// 係数行列 A の階数の表示。
        /// </summary>
        public int Rank
        {
            // For the known-rank path this is min(m, n) and is not computed. For the other paths
            // it is the value returned by the native driver.
            get { return this.m_Rank; }
        }
        /// <summary>
        /// 係数行列 A の特異値の表示。
        /// </summary>
        public VectorDenseDouble SingularValues
        {
            // This is null unless the SVD-based paths were used.
            get { return this.m_singular_val; }
        }
        //////////////////////////////////////////////////////////////
        //
        //    ユーティリティ
        //

        static int smlsiz = 25;
        /// <summary>
        /// DGELSD の計算量計算用 NLVL.
        /// </summary>
        /// <param name="mn"></param>
        /// <returns></returns>
        private static int NLVL( int mn )
        {
            // Ratio of the problem size to the leaf block size smlsiz + 1 = 26. For mn = 100, r is
            // about 3.85.
            double r = mn / (smlsiz + 1.0);
            // The truncated base-2 logarithm plus one gives the tree depth. For mn = 100,
            // log2(3.85) is about 1.94, so the result is 2. For mn below 26, r is below 1, the
            // logarithm is negative, and the cast truncates toward zero.
            mn = (int)(System.Math.Log( r, 2 )) + 1;
            // For mn = 0, r is 0 and the logarithm is negative infinity. The cast of that to int
            // cannot be relied on, so a depth below zero is clamped to 1 to keep the work sizes
            // non-negative.
            if ( mn < 0 ) return 1;
            return mn;
        }

        //////////////////////////////////////////////////////////////
        //
        //    ある条件下での最小二乗解
        //

        #region  線形制限を持つ問題

        /// <summary>
        ///  A?B?c?dが与えられた時、実ベクトルxを決める。ここでxは B?x=d を制限と 
        ///  した線型計画問題 || c - A?x || の最小化の解だとする。
        ///  A は m×n 行列、n≧m、B は p×n 行列、p≦n で p≦n≦m+p とする。 
        ///  A?B はフルランクを持つ必要がある。
        /// </summary>
        /// <param name="x"> 最小自乗解 </param>
        /// <param name="A"> m×n 行列 n≧m </param>
        /// <param name="B"> p×n 行列 p≦n </param>
        /// <param name="c"> bはベクトル </param>
        /// <param name="d"> bはベクトル </param>
        /// <returns> 最小自乗解 x </returns>
        public static VectorDenseDouble SolveLSE(VectorDenseDouble x,
                                                 MatrixDenseGeneralDouble A,
                                                 MatrixDenseGeneralDouble B,
                                          VectorDenseDouble c, VectorDenseDouble d )
        {
            // The same margin of 64 elements is added above every queried work size in this class.
            int lwork_margin = 64;
            int m = A.RowCount;
            int n = A.ColumnCount;
            int p = B.RowCount;

            // When no output vector is given, a new one of length n is allocated. A
            // caller-supplied x must hold at least n entries.
            if ( x == null )
            {
                x = new VectorDenseDouble( n );
            }
            if ( B.ColumnCount != n )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：A.ColumnCount!=B.ColumnCount" );
            }

            // c and d may be longer than needed: only the first m and p entries are checked
            // against A and B.
            if ( c.Size < m )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：c.Size < A.RowCount" );
            }
            if ( d.Size < p )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：d.Size < B.RowCount" );
            }
            if ( x.Size < n )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：d.Size < A.ColumnCount" );
            }
            //LAPACKのドキュメントより。
            if ( p > n )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：B.RowCount > A.ColumnCount" );
            }
            if ( n > m + p )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：A.ColumnCount > A.RowCount+B.RowCount" );
            }

            int result;
            /////////////////////////////////////////////
            //  ワーク配列のメモリ量を計算する。
            result = SytatorGeLse( A.m_gmsl, B.m_gmsl, c.m_gmsl, d.m_gmsl, x.m_gmsl, 0 );
            if ( result < 0 )
            {
                MException.Throw( "LlsSolver.SolveLSE()の計算が失敗しました(" + result + ")。" );
            }

            ///////////////////////////////////////
            //  LAPACK の ドライバを呼び出す。
            VectorDenseDouble work = new VectorDenseDouble( result + lwork_margin );
            // The buffer holds the result in x, and c and d are passed by handle. Any of them may
            // be overwritten by the native routine.
            result = SytatorGeLse( A.m_gmsl, B.m_gmsl, c.m_gmsl, d.m_gmsl, x.m_gmsl, work.m_gmsl );
            // The work buffer is released before the result check, so it is freed on both the
            // success path and the throw path.
            work.Dispose( );
            // Any non-zero return, including a positive one, is treated as a failure here. The
            // least-squares drivers below only reject negative values.
            if ( result != 0 )
            {
                MException.Throw( "LlsSolver.SolveLSE()の計算が失敗しました(" + result + ")。" );
            }
            return x;
        }
        /// <summary>
        ///  A?B?c?dが与えられた時、実ベクトルxを決める。ここでxは B?x=d を制限と 
        ///  した線型計画問題 || c - A?x || の最小化の解だとする。
        ///  A は m×n 行列、n≧m、B は p×n 行列、p≦n で p≦n≦m+p とする。 
        ///  A?B はフルランクを持つ必要がある。
        /// </summary>
        /// <param name="x"> 最小自乗解 </param>
        /// <param name="A"> m×n 行列 n≧m </param>
        /// <param name="B"> p×n 行列 p≦n </param>
        /// <param name="c"> b はベクトル </param>
        /// <param name="d"> b はベクトル </param>
        /// <returns> 最小自乗解 x </returns>
        public static VectorDenseComplex SolveLSE( VectorDenseComplex x,
                                                   MatrixDenseGeneralComplex A,
                                                   MatrixDenseGeneralComplex B,
                                          VectorDenseComplex c, VectorDenseComplex d )
        {
            int lwork_margin = 64;
            int m = A.RowCount;
            int n = A.ColumnCount;
            int p = B.RowCount;

            if ( x == null )
            {
                x = new VectorDenseComplex( n );
            }
            if ( B.ColumnCount != n )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：A.ColumnCount!=B.ColumnCount" );
            }

            if ( c.Size < m )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：c.Size < A.RowCount" );
            }
            if ( d.Size < p )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：d.Size < B.RowCount" );
            }
            if ( x.Size < n )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：d.Size < A.ColumnCount" );
            }
            //LAPACKのドキュメントより。
            if ( p > n )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：B.RowCount > A.ColumnCount" );
            }
            if ( n > m + p )
            {
                MException.Throw( "LlsSolver.SolveLSE(x,A,B,c,d)のエラー：A.ColumnCount > A.RowCount+B.RowCount" );
            }

            int result;
            /////////////////////////////////////////////
            //  ワーク配列のメモリ量を計算する。
            result = SytatorGeLse( A.m_gmsl, B.m_gmsl, c.m_gmsl, d.m_gmsl, x.m_gmsl, 0 );
            if ( result < 0 )
            {
                MException.Throw( "LlsSolver.SolveLSE()の計算が失敗しました(" + result + ")。" );
            }

            ///////////////////////////////////////
            //  LAPACK の ドライバを呼び出す。
            VectorDenseDouble work = new VectorDenseDouble( (result + lwork_margin) * 2 );
            result = SytatorGeLse( A.m_gmsl, B.m_gmsl, c.m_gmsl, d.m_gmsl, x.m_gmsl, work.m_gmsl );
            work.Dispose( );
            if ( result != 0 )
            {
                MException.Throw( "LlsSolver.SolveLSE()の計算が失敗しました(" + result + ")。" );
            }
            return x;
        }
        #endregion

        //////////////////////////////////////////////////////////////
        //
        //    最小二乗解
        //

        #region (QR/LQ 分解、簡単なドライバ xGELS 使用、階数既知)

        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralDouble A, VectorDenseDouble b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            // mx and mn are passed so the solver can check the height of b and record the rank as
            // min(m, n).
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            // b is solved in place: on return it holds the solution in its leading entries.
            return SolveInternalQLF( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, _Sytator.MATRIX_OPERATION.AS_IS, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralDouble A, VectorDenseDouble b, _Sytator.MATRIX_OPERATION trans )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, trans, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralComplex A, VectorDenseComplex b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, _Sytator.MATRIX_OPERATION.AS_IS, true );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralComplex A, VectorDenseComplex b, _Sytator.MATRIX_OPERATION trans )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, trans, true );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, _Sytator.MATRIX_OPERATION.AS_IS, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B, _Sytator.MATRIX_OPERATION trans )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, trans, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, _Sytator.MATRIX_OPERATION.AS_IS, true );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。階数が既知と間違って最新とみなす、QR/LQ分解をして簡単
        /// ドライバ(xGELS)使用。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveKnownRank( MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B, _Sytator.MATRIX_OPERATION trans )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalQLF( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, trans, true );
        }
        /// <summary>
        /// QR/LQ分解を使用して、X(+) を決定し、||b-A?x|| を最小化する。(ドライバＸＧＥＬＳ）
        /// </summary>
        /// <param name="A">　行列</param>
        /// <param name="b">　解ベクトル[IN/OUT]</param>
        /// <param name="bs">　bの行数</param>
        /// <param name="mn">　min(m,n) Aの両次元の最小数</param>
        /// <param name="mx">　max(m,n) Aの両次元の最大数</param>
        /// <param name="nrhs">　bの列数</param>
        /// <param name="trans">　</param>
        /// <param name="fComplex"></param> この値が True だと複素数として計算される。

        private static LlsSolver SolveInternalQLF( long A, long B, int bs, int mn, int mx,
                                                   int nrhs, _Sytator.MATRIX_OPERATION trans, bool fComplex )
        {
            int lwork_margin = 64;
            int lwork = 0;

            // The right-hand side must have max(m, n) rows, because the driver writes a solution
            // of length n into a B sized for m rows.
            if ( mx != bs )
            {
                MException.Throw( "LlsSolver.SolveKnownRank()の B のサイズは(" + mx + ")が必要です。" );
            }

            LlsSolver result = new LlsSolver( );
            // Zero marks that no rank threshold applies to the QR/LQ path.
            result.m_eps = 0.0;

            ////////////////////////////////////////
            //  ワーク配列が必要なサイズを正しく取る。
            lwork = SytatorGeLs( (int)trans, A, B, 0 );
            if ( lwork < 0 )
            {
                MException.Throw( "LlsSolver.SolveKnownRank()の計算が失敗しました(" + lwork + ")。" );
            }

            ///////////////////////////////////
            //  ワーク配列の確保
            if ( fComplex )
            {
                // For complex matrices each element needs two doubles, so the queried length plus
                // margin is doubled.
                result.m_work = new VectorDenseDouble( (lwork + lwork_margin) * 2 );
            }
            else
            {
                result.m_work = new VectorDenseDouble( lwork + lwork_margin );
            }

            ////////////////////////////////////////////////
            //  SytatorGeLs() で LAPACK の DGELS ドライバを利用して計算する。
            int result_lapack = SytatorGeLs( (int)trans, A, B, result.m_work.m_gmsl );
            // A positive value means A is not of full rank, so B holds no solution: an error too.
            if ( result_lapack != 0 )
            {
                MException.Throw( "LlsSolver.SolveKnownRank()の計算が失敗しました(" + result_lapack + ")。" );
            }

            ///////////////////
            //  LlsSolver 情報に代入。
            result.m_Rank = mn;

            return result;
        }
        #endregion

        #region (COD 分解、簡単なドライバ xGELSY 使用する階数未知)

        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralDouble A, VectorDenseDouble b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            // In this path, -1.0 is passed as the rank threshold.
            return SolveInternalCOF( A.m_gmsl, b.m_gmsl, b.Size,
                                     m, n, mn, mx, nrhs, -1.0, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralDouble A,
                                                  VectorDenseDouble b, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, b.m_gmsl, b.Size,
                                     m, n, mn, mx, nrhs,
                                     RankCriteria, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 最小二乗法解  </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralComplex A, VectorDenseComplex b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, b.m_gmsl, b.Size,
                                     m, n, mn, mx, nrhs, -1.0, true );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralComplex A,
                                                  VectorDenseComplex b, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, b.m_gmsl, b.Size,
                                     m, n, mn, mx, nrhs,
                                     RankCriteria, true );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル  </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, B.m_gmsl, B.RowCount,
                                     m, n, mn, mx,
                                     nrhs, -1.0, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル</param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralDouble A,
                                                  MatrixDenseGeneralDouble B, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, B.m_gmsl, B.RowCount,
                                     m, n, mn, mx,
                                     nrhs, RankCriteria, false );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralComplex A,
                                                  MatrixDenseGeneralComplex B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, B.m_gmsl, B.RowCount,
                                     m, n, mn, mx,
                                     nrhs, -1.0, true );
        }
        /// <summary>
        /// 残差は 2 ノルムを受動的に最適化実行し、ベクトルを求める、||b-A?x|| を最小にする X(+) 
        /// を解く。係数行列 A は、最大フルランクまたはフルカラムランクあるいはフルランクと
        /// する。(最小二乗法解、縮退点。COD 分解によって、Ｘの最新最小ノルムと同様、階数の
        /// 不確定性を満たす)。
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveUnknownRank( MatrixDenseGeneralComplex A,
                                                  MatrixDenseGeneralComplex B, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalCOF( A.m_gmsl, B.m_gmsl, B.RowCount,
                                     m, n, mn, mx,
                                     nrhs, RankCriteria, true );
        }
        /// <summary>
        /// 直行そして Null 空間表示の分解使用、X(+) を決定し、||b-A?x|| を最小化する。0
        /// をまたに給与。（ドライバＸＧＥＬＳＹ）
        /// </summary>
        /// <param name="A">　行列</param>
        /// <param name="bs">　bの行数</param>
        /// <param name="m">　行列Ａの行数</param>
        /// <param name="n">  行列Ａの列数</param>
        /// <param name="mn"> min(m,n) Aの両次元の最小数</param>
        /// <param name="mx"> max(m,n) Aの両次元の最大数</param>
        /// <param name="nrhs">　bの列数</param>
        /// <param name="eps">　 階数決定のためのしきい値の絶対値を表示。</param>
        /// <param name="fComplex"></param> この値が True だと複素数として計算される。

        private static LlsSolver SolveInternalCOF( long A, long B, int bs,
                                                   int m, int n, int mn, int mx,
                                                   int nrhs, double eps, bool fComplex )
        {
            int lwork_margin = 64;
            long rwork_ptr = 0;
            int rwork_size = 0;
            int info = 0;

            // The right-hand side must be max(m, n) rows tall so that an n-length solution fits
            // when n > m.
            if ( mx != bs )
            {
                MException.Throw( "LlsSolver.SolveUnknownRank()の B のサイズは(" + mx + ")が必要です。" );
            }

            ////////////////////////////
            //  実数値と複素数値で、ワーク配列が異なるので注意が必要です。	
            if ( fComplex )
            {
                // Extra real work of 2n plus margin is needed only by the complex driver. For real
                // input it stays 0, and a zero pointer is passed.
                rwork_size = 2 * n + lwork_margin;
            }

            LlsSolver result = new LlsSolver( );
            result.m_eps = eps;

            ////////////////////////////////////////////
            //  実数値と複素数値で、必要なワーク配列が異なるので注意	 
            result.m_pvt = new VectorDenseInt( n );
            if ( fComplex )
            {
                result.m_rwork = new VectorDenseDouble( rwork_size );
                rwork_ptr = result.m_rwork.m_gmsl;
            }

            ////////////////////////////////////////	
            //  ワーク配列が必要なサイズを正しく取る。	
            info = SytatorGeLsy( A, B, result.m_pvt.m_gmsl, 0, rwork_ptr, eps );
            if ( info < 0 )
            {
                MException.Throw( "LlsSolver.SolveUnknownRank()の計算が失敗しました(" + info + ")。" );
            }

            ///////////////////////////////////
            //  ワーク配列の確保
            if ( fComplex )
            {
                // The work length is doubled for complex elements, which use two doubles each.
                result.m_work = new VectorDenseDouble( (int)(info + lwork_margin) * 2 );
            }
            else
            {
                result.m_work = new VectorDenseDouble( (int)(info + lwork_margin) );
            }

            ////////////////////////////////////////////////
            //  DGELSY で LAPACK の DGELSY ドライバを利用して計算する。
            int result_lapack;
            result_lapack = SytatorGeLsy( A, B, result.m_pvt.m_gmsl, result.m_work.m_gmsl, rwork_ptr, eps );
            if ( result_lapack < 0 )
            {
                MException.Throw( "LlsSolver.SolveUnknownRank()の計算が失敗しました(" + result_lapack + ")。" );
            }
            // A non-negative return from this driver is taken as the effective rank found during
            // the decomposition.
            result.m_Rank = result_lapack;

            return result;
        }
        #endregion

        #region ( SVD 分解、簡単なドライバ xGELSS 使用)

        
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralDouble A, VectorDenseDouble b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            // -1 is passed as the threshold when no criterion is given.
            return SolveInternalSVD( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, -1, false );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralDouble A, VectorDenseDouble b, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            // The caller's threshold is passed through to the driver, and the solver object
            // records it in m_eps.
            return SolveInternalSVD( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, RankCriteria, false );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル  </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, -1, false );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, RankCriteria, false );
        }
        /// <summary>
        ///  Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        ///  特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        ///  この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        ///   準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralComplex A, VectorDenseComplex b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, -1, true );
        }
        /// <summary>
        ///  Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        ///  特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        ///  この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        ///   準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralComplex A, VectorDenseComplex b, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, RankCriteria, true );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 最小二乗法解  </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, -1, true );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。（ドライバＸＧＥＬＳＳ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveSVD( MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, RankCriteria, true );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個の
        /// 特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する
        /// </summary>
        /// <param name="A">　行列</param>
        /// <param name="b">　解ベクトル[IN/OUT]</param>
        /// <param name="bs">　bの行数</param>
        /// <param name="mn">　min(m,n) Aの両次元の最小数</param>
        /// <param name="mx">　max(m,n) Aの両次元の最大数</param>
        /// <param name="nrhs">　bの列数</param>
        /// <param name="eps">　 階数決定のためのしきい値の絶対値を表示。</param>
        /// <param name="fComplex"></param> この値が True だと複素数として計算される。

        private static LlsSolver SolveInternalSVD( long A, long B, int bs, int mn, int mx,
                                                   int nrhs, double eps, bool fComplex )
        {
            int lwork_margin = 64;
            long rw_ptr = 0;
            int rw_size = 0;
            int info = 0;

            // B must have max(m, n) rows so that the driver can write the n-length solution back
            // into it.
            if ( mx != bs )
            {
                MException.Throw( "LlsSolver.SolveSVD()の B の行サイズは(" + mx + ")が必要です。" );
            }
            ////////////////////////////
            //  実数値と複素数値で、ワーク配列が異なるので注意	
            if ( fComplex )
            {
                // Extra real work of 5*mn plus margin is used only by the complex SVD driver. For
                // mn = 10, this gives 50 + 64 = 114 doubles.
                rw_size = 5 * mn + lwork_margin;
            }

            LlsSolver result = new LlsSolver( );
            result.m_eps = eps;
            // The singular values of A are written here, with one entry for each of the min(m, n)
            // values. They are exposed afterwards through SingularValues.
            result.m_singular_val = new VectorDenseDouble( mn );

            if ( fComplex )
            {
                result.m_rwork = new VectorDenseDouble( rw_size );
                rw_ptr = result.m_rwork.m_gmsl;
            }

            ////////////////////////////////////////	
            //  ワーク配列が必要なサイズを正しく取る。	
            info = SytatorGeLss( A, B, result.m_singular_val.m_gmsl, 0, rw_ptr, eps );
            if ( info < 0 )
            {
                MException.Throw( "LlsSolver.SolveSVD()の計算が失敗しました(" + info + ")。" );
            }

            ///////////////////////////////////
            //  ワーク配列の確保
            if ( fComplex )
            {
                result.m_work = new VectorDenseDouble( (int)(info + lwork_margin) * 2 );
            }
            else
            {
                result.m_work = new VectorDenseDouble( (int)(info + lwork_margin) );
            }

            ////////////////////////////////////////////////
            //  LAPACK の xGELSS ドライバを利用して計算する。
            int result_lapack;
            result_lapack = SytatorGeLss( A, B, result.m_singular_val.m_gmsl, result.m_work.m_gmsl, rw_ptr, eps );
            if ( result_lapack < 0 )
            {
                MException.Throw( "LlsSolver.SolveSVD()の計算が失敗しました(" + result_lapack + ")。" );
            }
            // A non-negative return is taken as the rank determined by the threshold eps. A
            // negative eps is passed by the overloads without a criterion.
            result.m_Rank = result_lapack;

            return result;
        }
        #endregion

        #region( 分割統治アルゴリズム SVD 分解、簡単なドライバ xGELSD 使用)

        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム SVD 
        /// 分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralDouble A, VectorDenseDouble b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            // -1 is passed as the threshold when no criterion is given.
            return SolveInternalSVD2( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, -1, false );
        }

        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム SVD 
        /// 分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralDouble A, VectorDenseDouble b, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, RankCriteria, false );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム
        /// SVD 分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル  </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, -1, false );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム SVD 
        /// 分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralDouble A, MatrixDenseGeneralDouble B, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, RankCriteria, false );
        }
        /// <summary>
        ///  Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        ///  の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        ///  この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        ///  準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム SVD 
        ///  分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralComplex A, VectorDenseComplex b )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, -1, true );
        }

        /// <summary>
        ///  Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        ///  の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        ///  この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        ///  準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム SVD 
        ///  分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="b"> 最小二乗法解 </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralComplex A, VectorDenseComplex b, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = 1;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, b.m_gmsl, b.Size, mn, mx, nrhs, RankCriteria, true );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム
        /// SVD 分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="B"> 最小二乗法解  </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, -1, true );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// この分解は階数決定のためのしきいの絶対値の指定された値 RankCriteria を使う
        /// 準拠の所望の程度で実行される。階数も要求される。（分割統治アルゴリズム SVD 
        /// 分解、簡単なドライバ ＸＧＥＬＳＤ）
        /// </summary>
        /// <param name="A"> 問題行列 </param>
        /// <param name="RankCriteria"> 階数決定のためのしきい値の絶対値を表示。 </param>
        /// <param name="B"> 残差３ｘ２ノルム最小番号ベクトル </param>
        public static LlsSolver SolveSVD2( MatrixDenseGeneralComplex A, MatrixDenseGeneralComplex B, double RankCriteria )
        {
            int m = A.RowCount;
            int n = A.ColumnCount;
            int nrhs = B.ColumnCount;
            int mx = (m > n) ? m : n;
            int mn = (m < n) ? m : n;
            return SolveInternalSVD2( A.m_gmsl, B.m_gmsl, B.RowCount, mn, mx, nrhs, RankCriteria, true );
        }
        /// <summary>
        /// Ａの右特異ベクトル（左特異ベクトル）と Ａの最小特異値が形成するＭ－ｂ個
        /// の特異ベクトルに関わるＸの分解を使用して、Ｘを決定し、||b-A?x|| を最小化する。
        /// </summary>
        /// <param name="A">　行列</param>
        /// <param name="b">　解ベクトル[IN/OUT]</param>
        /// <param name="bs">　bの行数</param>
        /// <param name="mn">　min(m,n) Aの両次元の最小数</param>
        /// <param name="mx">　max(m,n) Aの両次元の最大数</param>
        /// <param name="nrhs">　bの列数</param>
        /// <param name="eps">　 階数決定のためのしきい値の絶対値を表示。</param>
        /// <param name="fComplex"></param> この値が True だと複素数として計算される。

        private static LlsSolver SolveInternalSVD2( long A, long B, int bs, int mn, int mx,
                                                    int nrhs, double eps, bool fComplex )
        {
            long rwork_ptr = 0;
            int lwork_margin = 64;
            // B must have max(m, n) rows to hold the n-length solution.
            if ( mx != bs )
            {
                MException.Throw( "LlsSolver.SolveSVD2()の B の行数は(" + mx + ")が必要です。" );
            }

            ////////////////////////////
            //  実数値と複素数値で、ワーク配列が異なるので注意	
            int nlvl = NLVL( mn );
            // Integer work size for the divide-and-conquer driver: 3*mn*nlvl + 11*mn plus the
            // margin. For mn = 100, nlvl is 2, so 600 + 1100 + 64 = 1764 entries.
            int iwork_size = 3 * mn * nlvl + 11 * mn + lwork_margin;
            // Real work size, used only for complex input. For mn = 100, mx = 200 and nrhs = 1 it
            // is 1000 + 5000 + 1600 + 75 + max(676, 402) + 64 = 8415 doubles. Keep smlsiz in step
            // with the value the native driver uses, or both sizes are off.
            int rwork_size = 10 * mn + 2 * mn * smlsiz + 8 * mn * nlvl + 3 * smlsiz * nrhs
                             + Math.Max( (smlsiz + 1) * (smlsiz + 1), mx * (1 + nrhs) + 2 * nrhs ) + lwork_margin;

            LlsSolver result = new LlsSolver( );
            result.m_eps = eps;

            ////////////////////////////////////////////
            //  実数値と複素数値で、必要なワーク配列が異なるので注意	
            result.m_singular_val = new VectorDenseDouble( mn );
            result.m_iwork = new VectorDenseInt( iwork_size );
            if ( fComplex )
            {
                result.m_rwork = new VectorDenseDouble( rwork_size );
                rwork_ptr = result.m_rwork.m_gmsl;
            }

            ////////////////////////////////////////	
            //  ワーク配列が必要なサイズを正しく取る。
            int info;
            // The size query passes 0 for the work pointer. The integer buffer and real buffer
            // must already be allocated, because the call receives their addresses even in this
            // query.
            info = SytatorGeLsd( A, B, result.m_singular_val.m_gmsl, 0, rwork_ptr, result.m_iwork.m_gmsl, eps );
            // Unlike the other size queries, zero is treated as a failure here as well as a
            // negative value. The size query must return a positive work length.
            if ( info <= 0 )
            {
                MException.Throw( "LlsSolver.Solve()の計算が失敗しました(" + info + ")。" );
            }

            ///////////////////////////////////
            //  ワーク配列の確保
            if ( fComplex )
            {
                // Doubled for complex elements. For an info of 200, this gives (200 + 64) * 2 =
                // 528 doubles.
                result.m_work = new VectorDenseDouble( (int)(info + lwork_margin) * 2 );
            }
            else
            {
                result.m_work = new VectorDenseDouble( (int)(info + lwork_margin) );
            }

            ////////////////////////////////////////////////
            //  LAPACK の xGELSD ドライバを利用して計算する。
            int result_lapack;
            result_lapack = SytatorGeLsd( A, B, result.m_singular_val.m_gmsl, result.m_work.m_gmsl, rwork_ptr, result.m_iwork.m_gmsl, eps );
            if ( result_lapack < 0 )
            {
                MException.Throw( "LlsSolver.Solve()の計算が失敗しました(" + result_lapack + ")。" );
            }
            // A non-negative return from the driver call is taken as the rank determined from the
            // singular values above the threshold.
            result.m_Rank = (int)result_lapack;

            return result;
        }
        #endregion
    }
}
