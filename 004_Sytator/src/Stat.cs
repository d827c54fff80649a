/*
 * Computes per-column descriptive statistics of a data matrix by driving a native statistics
 * instance that is held as an Int64 handle. The constructor creates that instance from the data
 * matrix's handle and binds a mean vector to it straight away. Each statistic property setter
 * checks the size of its output vector or matrix, binds any lower raw moments it relies on, and
 * then passes the buffer's handle to the native instance, or 0 to unbind it. SetupComputed turns
 * the Computed flag set into such bindings, and ComputeProperties then runs the native
 * computation. Separate methods call the native side directly for quantiles, pooled group
 * estimates, partial and robust covariance, missing-value replacement and outlier detection. Most
 * status codes go through V, which turns any nonzero code into an MException.Throw call carrying
 * the native error text.
 */
using System;
using System.Text;
using System.Numerics;
using System.Runtime.InteropServices;

namespace Sytator
{
    ///
    /// 記述統計クラス
    /// 
    /// 実装している記述統計量
    /// 
    /// 合計/平均/最小値/最大値/四分位数群/高次モーメント/スキューネス/カートシス/共分散・相関行列/（ロバスト分散・相関行列）/
    /// 
    /// per column stat.
    /// 
    /// Sum / Mean / Min / Max / QuantileMatrix / Raw1stMoment / Raw2ndMoment / Raw3rdMoment / Raw4thMoment /
    /// 
    /// Ctr2ndMoment / Ctr3rdMoment / Ctr4thMoment / Variance / Variation / Skewness / Kurtosis / CovarianceMatrix / CorrelationMatrix
    /// 
    /// 【ロバストな共分散・相関行列は LIBRARY_BACON を参照してください】
    /// 
    public class Stat:_Sytator
    {
        /// <summary>
        /// 欠損値定義
        /// </summary>
        private static double gMisVal = 0;

        ///
        /// col属性の 元データ行列の取得
        /// 
        private MatrixDenseGeneralDouble m_data;
        
        /// <summary>
        /// col属性の サム ベクトルの取得
        /// </summary>
        private VectorDenseDouble m_Sum = null;
        ///
        /// col属性の 平均ベクトルの取得
        /// 
        private VectorDenseDouble m_means = null;
        /// 
        /// col属性の 最小値ベクトルの取得
        /// 
        private VectorDenseDouble m_Mins = null;
        /// 
        /// col属性の 最大値ベクトルの取得
        /// 
        private VectorDenseDouble m_Maxs = null;
        /// 
        /// row属性の ウエイトベクトルの取得
        ///
        private VectorDenseDouble m_Weight = null;

        ///
        /// RawMoment
        /// 
        private VectorDenseDouble m_Moment2 = null;
        ///
        /// RawMoment
        /// 
        private VectorDenseDouble m_Moment3 = null;
        ///
        /// RawMoment
        /// 
        private VectorDenseDouble m_Moment4 = null;

        ///
        /// Variance
        /// 
        private VectorDenseDouble m_Variance = null;
        ///
        /// CentralMoment
        /// 
        private VectorDenseDouble m_Moment3C = null;
        ///
        /// CentralMoment
        /// 
        private VectorDenseDouble m_Moment4C = null;
        ///
        /// Variation
        /// 
        private VectorDenseDouble m_Variation = null;
        ///
        /// Kurtosis
        /// 
        private VectorDenseDouble m_Kurtosis = null;
        ///
        /// Skewness
        /// 
        private VectorDenseDouble m_Skewness = null;

        /// <summary>
        /// Probabilities of the quantiles to compute. Its Count fixes the row count that
        /// QuantileMatrix must have, so the QuantileMatrix setter rejects a matrix while this is
        /// still null.
        /// </summary>
        private VectorDenseDouble m_QuantileOrder = null;

        /// <summary>
        /// Output buffer for the per-column mean absolute deviation, bound to the native instance
        /// through the MeanAbsDeviation setter.
        /// </summary>
        private VectorDenseDouble m_MeanAbsDeviations = null;

        /// <summary>
        /// Output buffer for the per-column median absolute deviation, bound through the
        /// MedianAbsDeviation setter.
        /// </summary>
        private VectorDenseDouble m_MedianAbsDeviations = null;

        /// <summary>
        /// Quantile output with one row per entry of m_QuantileOrder and one column per data
        /// column, e.g. 3 probabilities on a 5-column matrix give 3×5.
        /// </summary>
        private MatrixDenseGeneralDouble m_QuantileMatrix = null;
        /// <summary>
        /// Both the covariance and correlation matrices are p×p symmetric, where p is the data
        /// column count. Their setters reject any other shape.
        /// </summary>
        private MatrixDenseSymmetricDouble m_CovMatrix = null;
        private MatrixDenseSymmetricDouble m_CorMatrix = null;

        /// <summary>
        /// Bit set of PROPERTIES read by SetupComputed. Its default NULL makes a full
        /// ComputeProperties call allocate nothing beyond the buffers already bound, which always
        /// include the mean vector bound by the constructor.
        /// </summary>
        private PROPERTIES m_Computed = PROPERTIES.NULL;

        // extern
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorGetBrngErrorString(Int64 p, byte[] szVal);

        /// <summary>
        /// C++.Dll VSL用インスタンスの作成
        /// </summary>
        /// <param name="M"> [in] [データ行列へのポインタ] </param>
        /// <returns></returns>
        [DllImport("Sytator.C++.dll")]
        internal static extern Int64 SytatorVslAlloc(Int64 M);
        /// <summary>
        /// C++.Dll  VSL用インスタンスの破棄
        /// </summary>
        /// <param name="p">[in] [VSLへのポインタ] </param>
        [DllImport("Sytator.C++.dll")]
        internal static extern void SytatorVslFree(Int64 p);
        
        /// <summary>
        /// Runs the native computation over whatever is bound. n is the row count per step, passed
        /// on from ComputeProperties, and eps is the tolerance that the caller fixes at 0.000001.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslCompute(Int64 s, Int32 n, double eps);

        /// <summary>
        /// Each binding entry point from here down takes the native instance handle and an output
        /// buffer handle. The property setters pass a buffer's m_gmsl to bind it and 0 to unbind
        /// it, and check the returned status through V.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslSum(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMin(Int64 pt, Int64 mn);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMax(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMean(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslWeight(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMomentR2(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMomentR3(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMomentR4(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMomentC2(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMomentC3(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMomentC4(Int64 pt, Int64 mx);

        /// <summary>
        /// Called by the Variation setter, not the Variance setter; Variance binds through
        /// SytatorVslMomentC2 instead.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslVarC(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslKurtosis(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslSkewness(Int64 pt, Int64 mx);
        /// <summary>
        /// Points the native instance at a different data matrix handle. In this class it is called
        /// only from the DataMatrix setter.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslData(Int64 pt, Int64 D);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslCovMatrix(Int64 pt, Int64 mx);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslCorMatrix(Int64 pt, Int64 mx);
        /// <summary>
        /// Used by ComputeQuantileMatrix with an explicit order vector and output matrix. o_matrix
        /// is the optional ordered-data handle, which is 0 when the caller passes none.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslQuantile(Int64 pt, Int64 q_order, Int64 q_matrix, Int64 o_matrix);

        /// <summary>
        /// init receives the BACON_INITILIZER value as a plain integer, and w is a per-row vector
        /// supplied by DetectOutliers.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslOutlier(Int64 pt, Int64 w, Int32 init, double alpha, double delt);

        /// <summary>
        /// Supplies the native missing-value marker, which the MissingValue property caches.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern double SytatorVslMissingValue();
        /// <summary>
        /// Missing-value replacement with EM and DA settings. ReplaceMissingValues substitutes
        /// defaults for any non-positive argument before calling it.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslComputeMissing(Int64 pt, Int32 M, double EM_ACCURACY, Int32 EM_ITER_NUM, Int32 DA_ITER_NUM);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslRobustStat(Int64 pt, double BD_POINT, double ARP, double ACCURACY, Int32 ITER_NUM);

        /// <summary>
        /// These two calls bind the quantile order vector and quantile matrix held by the instance,
        /// with 0 unbinding. The QuantileOrder and QuantileMatrix setters call them.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslStreamQuantileOrder(Int64 pt, Int64 order);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslStreamQuantileMatrix(Int64 pt, Int64 matrix);

        /// <summary>
        /// Takes only the divider handle. ComputePartialCovarianceCorrelationMatrix uses the result
        /// as the partial matrix size and treats negative results as errors, with -3 meaning
        /// entries other than +1 and -1.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslPartialCount(Int64 div);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslPartialCovCor(Int64 pt, Int64 p_cov, Int64 p_cor, Int64 div);
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslParametrizeCor(Int64 pt, Int64 cor);

        /// <summary>
        /// Called once by ComputePooledGroupEstimates. It writes the pooled mean and covariance,
        /// the group mean matrix and one packed vector that holds every group's covariance
        /// triangle.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslPooledGroupCov(
            Int64 pt, Int64 divider, 
            Int64 pld_mean, Int64 pld_cov, Int64 grp_cov_indices, 
            Int64 grp_means, Int64 grp_cov
        );

        /// <summary>
        /// The two absolute-deviation entry points follow the same convention as the other
        /// bindings: a buffer handle binds, 0 unbinds.
        /// </summary>
        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMedianAbsDeviations(Int64 pt, Int64 mx);

        [DllImport("Sytator.C++.dll")]
        internal static extern int SytatorVslMeanAbsDeviations(Int64 pt, Int64 mx);

        /// <summary>
        /// 欠損値表現
        /// </summary>
        public static double MissingValue
        {
            // Fetches the marker from the native library on first use and caches it in the static
            // gMisVal. Zero also serves as the not-yet-fetched state, so a marker of 0 would be
            // fetched again on every read.
            get
            {
                if(gMisVal == 0)
                {
                    gMisVal = SytatorVslMissingValue();
                }
                return gMisVal;
            }
        }

        /// <summary>
        /// Only NaN counts as missing here. The value returned by MissingValue is not compared.
        /// </summary>
        public static bool IsMissingValue(double v)
        {
            if (Double.IsNaN(v))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses a two-call pattern: the first call, with a null buffer, returns the byte length,
        /// and the second call fills a buffer of exactly that length.
        /// </summary>
        private string GetMessage()
        {
            int l0 = SytatorGetBrngErrorString(m_gmsl, null);
            byte[] b = new byte[l0];

            SytatorGetBrngErrorString(m_gmsl, b);
            // Converts the raw bytes from the platform default encoding to UTF-16, then decodes
            // them into a .NET string.
            return Encoding.Unicode.GetString(Encoding.Convert(Encoding.Default, Encoding.Unicode, b));
        }

        /// <summary>
        /// 計算する統計量の設定と取得
        /// </summary>
        public PROPERTIES Computed
        {
            // Only stores the flags. Nothing is allocated or bound until ComputeProperties(0) runs
            // SetupComputed.
            set
            {
                m_Computed = value;
            }
            get
            {
                return m_Computed;
            }
        }

        /// <summary>
        /// For every flag set in m_Computed, allocates an output buffer when none exists or when
        /// the existing one has the wrong size. The buffer is assigned through its property setter,
        /// so it is also bound natively. Buffers that are already correctly sized are kept, and
        /// clearing a flag later does not unbind its buffer.
        /// </summary>
        private void SetupComputed()
        {
            Int32 nRow = m_data.RowCount;
            Int32 nCol = m_data.ColumnCount;


            /**
             * Sum の設定
             * */
            if ((m_Computed & PROPERTIES.SUM) != 0)
            {
                // The size check lets a vector that the caller assigned earlier stay in place,
                // because its Count already equals nCol. Only a missing or mis-sized buffer is
                // replaced.
                if (m_Sum == null || m_Sum.Count != nCol)
                {
                    this.Sum = new VectorDenseDouble(nCol);
                }
            }

            if ((m_Computed & PROPERTIES.MEAN_ABS_DEVIATION) != 0)
            {
                if (m_MeanAbsDeviations == null || m_MeanAbsDeviations.Count != nCol)
                {
                    this.MeanAbsDeviation = new VectorDenseDouble(nCol);
                }
            }

            if ((m_Computed & PROPERTIES.MEDIAN_ABS_DEVIATION) != 0)
            {
                if (m_MedianAbsDeviations == null || m_MedianAbsDeviations.Count != nCol)
                {
                    this.MedianAbsDeviation = new VectorDenseDouble(nCol);
                }
            }

            /**
             * 最小値の設定
             */
            if ((m_Computed & PROPERTIES.MIN) != 0)
            {
                if (m_Mins == null || m_Mins.Count != nCol)
                {
                    this.Min = new VectorDenseDouble(nCol);
                }
            }

            /**
             * 最大値の設定
             */
            if ((m_Computed & PROPERTIES.MAX) != 0)
            {
                if (m_Maxs == null || m_Maxs.Count != nCol)
                {
                    this.Max = new VectorDenseDouble(nCol);
                }
            }

            /**
             * Moment2
             */
            if ((m_Computed & PROPERTIES.MOMENT2) != 0)
            {
                if (m_Moment2 == null || m_Moment2.Count != nCol)
                {
                    // The buffer is assigned through the Moment2 property rather than the
                    // m_Moment2 field, because the setter is what hands the handle to the native
                    // instance. Writing the field directly would leave the native side unbound.
                    this.Moment2 = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Moment3
             */
            if ((m_Computed & PROPERTIES.MOMENT3) != 0)
            {
                if (m_Moment3 == null || m_Moment3.Count != nCol)
                {
                    this.Moment3 = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Moment4
             */
            if ((m_Computed & PROPERTIES.MOMENT4) != 0)
            {
                if (m_Moment4 == null || m_Moment4.Count != nCol)
                {
                    this.Moment4 = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Variance
             */
            if ((m_Computed & PROPERTIES.VARIANCE) != 0)
            {
                if (m_Variance == null || m_Variance.Count != nCol)
                {
                    // The Variance setter also binds Moment2 when it is missing, so a flag set
                    // with only VARIANCE still ends up with a raw second moment buffer.
                    this.Variance = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Moment3C
             */
            if ((m_Computed & PROPERTIES.MOMENT3C) != 0)
            {
                if (m_Moment3C == null || m_Moment3C.Count != nCol)
                {
                    this.Moment3C = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Moment4C
             */
            if ((m_Computed & PROPERTIES.MOMENT4C) != 0)
            {
                if (m_Moment4C == null || m_Moment4C.Count != nCol)
                {
                    this.Moment4C = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Variation
             */
            if ((m_Computed & PROPERTIES.VARIATION) != 0)
            {
                if (m_Variation == null || m_Variation.Count != nCol)
                {
                    this.Variation = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Kurtosis
             */
            if ((m_Computed & PROPERTIES.KURTOSIS) != 0)
            {
                if (m_Kurtosis == null || m_Kurtosis.Count != nCol)
                {
                    // The Kurtosis setter binds Moment2, Moment3 and Moment4 first whenever they
                    // are missing, so this one flag can add up to three more buffers.
                    this.Kurtosis = new VectorDenseDouble(nCol);
                }
            }
            /**
             * Skewness
             */
            if ((m_Computed & PROPERTIES.SKEWNESS) != 0)
            {
                if (m_Skewness == null || m_Skewness.Count != nCol)
                {
                    // The Skewness setter binds Moment2 and Moment3 first when they are missing.
                    this.Skewness = new VectorDenseDouble(nCol);
                }
            }

            /**
             * QuantileMatrix
             */
            if ((m_Computed & PROPERTIES.QUANTILE_MATRIX) != 0)
            {
                // Without a QuantileOrder there is nothing to size the matrix from, so any bound
                // quantile matrix is unbound instead of an error being raised.
                if (m_QuantileOrder == null)
                {
                    this.QuantileMatrix = null;
                }
                else
                {
                    // Reallocates when either dimension is stale. Example: an order of 3
                    // probabilities over 4 data columns needs a 3×4 matrix, so a bound 2×4 matrix
                    // is replaced.
                    if (m_QuantileMatrix == null
                        || (m_QuantileMatrix.ColumnCount != nCol || m_QuantileMatrix.RowCount != m_QuantileOrder.Count)
                    )
                    {
                        this.QuantileMatrix = new MatrixDenseGeneralDouble(m_QuantileOrder.Count, nCol);
                    }
                }
            }
            /**
             * CovarianceMatrix
             */
            if ((m_Computed & PROPERTIES.COVARIANCE_MATRIX) != 0)
            {
                // Only RowCount is compared because the symmetric matrices are square. The setter
                // still checks both dimensions.
                if (m_CovMatrix == null || m_CovMatrix.RowCount != nCol)
                {
                    this.CovarianceMatrix = new MatrixDenseSymmetricDouble(nCol);
                }
            }
            /**
             * CorrelationMatrix
             */
            if ((m_Computed & PROPERTIES.CORRELATION_MATRIX) != 0)
            {
                if (m_CorMatrix == null || m_CorMatrix.RowCount != nCol)
                {
                    this.CorrelationMatrix = new MatrixDenseSymmetricDouble(nCol);
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="M">[in] [データ行列] </param>
        public Stat(MatrixDenseGeneralDouble M)
        {
            if (M == null)
            {
                MException.Throw("ERROR: Stat() オブジェクトに null のデータ行列は指定できません。");
            }
            m_data = M;
            // Creates the native instance over the data matrix's own handle. Every later native
            // call in this class goes through this.m_gmsl.
            this.m_gmsl = SytatorVslAlloc(m_data.m_gmsl);
            // A zero handle from SytatorVslAlloc means the native instance could not be created.
            if (this.m_gmsl == 0)
            {
                // GetMessage appends the native error text to the failure message.
                MException.Throw("ERROR: Stat() オブジェクトの作成に失敗しました（" + GetMessage() + "）");
            }

            /**
             * 平均行列の初期化
             * */
            m_means = new VectorDenseDouble(M.ColumnCount);
            // The mean vector is bound here, before any flags exist. This is why Mean has only a
            // getter and why SetupComputed never looks at the MEAN flag.
            SytatorVslMean(m_gmsl, m_means.m_gmsl);

            /**
             * 型の初期化
             * */
            this.m_type = SYTATOR_TYPE.TYPE_VSL;

            return;
        }

        /// <summary>
        /// Turns a native status into control flow: 0 returns quietly, and any other code goes to
        /// MException.Throw with the operation name s, the code e and the native error text.
        /// Wrapping each native call lets failures surface right at the call.
        /// </summary>
        private void V( string s, int e )
        {
            if (e == 0)
            {
                return;
            }
            else
            {
                MException.Throw("Stat 演算 " + s + " でエラーが発生しました（コード:" + e + "）： " + GetMessage());
            }
        }

        /// <summary>
        /// インスタンスの破棄
        /// </summary>
        public override void Dispose()
        {
            // Frees the native instance first, then lets the base class dispose its own state. The
            // finalizer below runs this same path.
            SytatorVslFree(m_gmsl);
            base.Dispose();
        }

        ~Stat()
        {
            Dispose();
        }

        /// <summary>
        /// データ行列の取得と設定
        /// </summary>
        public MatrixDenseGeneralDouble DataMatrix 
        { 
            get
            {
                return this.m_data;
            }
            set
            {
                // A replacement must be non-null and must have the same column count as the
                // current matrix, so every bound per-column buffer and every p×p matrix still
                // fits. The row count may differ, and a Weight sized for the old row count is
                // caught later by ComputeProperties.
                if (value == null)
                {
                    MException.Throw("ERROR: Stat() オブジェクトに null のデータ行列は指定できません。");
                }
                if (value.ColumnCount != m_data.ColumnCount)
                {
                    MException.Throw("ERROR: DataMatrix 行列の列数（" + m_data.ColumnCount + "）を変更（" + value.ColumnCount + "）することはできません。");
                }
                // An identical native handle means the same matrix, so the native rebind is
                // skipped.
                if (m_data.m_gmsl == value.m_gmsl)
                {
                    return;
                }
                else
                {
                    // The native rebind happens before m_data is updated. A failing status is
                    // handed to MException.Throw before m_data is reassigned, so m_data keeps the
                    // old matrix.
                    V("DataMatrix", SytatorVslData(this.m_gmsl, value.m_gmsl));
                }
                this.m_data = value;
                return;
            }
        }

        /// <summary>
        /// 分割した群毎のアンサンブル推定量を求める
        /// </summary>
        /// <param name="divider">データ行列の各要素がどの群に属するかを示すベクトル</param>
        /// <param name="pooled_mean">出力：アンサンブル平均</param>
        /// <param name="pooled_cov">出力：アンサンブル共分散行列</param>
        /// <param name="group_means">出力：群平均行列</param>
        /// <param name="group_cov">出力：共分散行列</param>
        public void ComputePooledGroupEstimates(
            VectorDenseInt divider,
            ref VectorDenseDouble pooled_mean,
            ref MatrixDenseSymmetricDouble pooled_cov,
            ref MatrixDenseGeneralDouble group_means,
            ref MatrixDenseSymmetricDouble[] group_cov
        )
        {
            // nThreshold holds the data column count p and sets every per-group size below.
            Int32 nThreshold;
            Int64 nDivCount, nMaxDiv, nMinDiv;
            Complex M;

            if (divider == null || divider.Count != m_data.RowCount)
            {
                MException.Throw("分割行列(divider)のサイズがデータ行列の行数(" + m_data.RowCount + ")と一致しません");
            }

            // 群の数 = 分割値の最大 + 1
            M = _Array.GetMinMax(divider);

            nThreshold = m_data.ColumnCount;

            nDivCount = (Int64)divider.Count;
            // GetMinMax returns the minimum label in Real and the maximum in Imaginary, and both
            // are truncated to Int64.
            nMinDiv = (Int64)M.Real;
            nMaxDiv = (Int64)M.Imaginary;
            // Labels must start at 0, the largest label must be below the row count, and there
            // must be at least two distinct labels. Example: divider {0,1,0,2} over 4 rows gives
            // min 0 and max 2 < 4, so it passes with 3 groups; {1,1,2,2} fails because its minimum
            // is 1.
            if (nMinDiv != 0 || nMaxDiv >= nDivCount || nMinDiv >= nMaxDiv)
            {
                MException.Throw("分割行列(divider)の内容(0,1,2,...)が正しくありません。");
            }

            // Each ref output may be passed as null, in which case it is allocated at the required
            // size and handed back. A non-null output of the wrong size is rejected through
            // MException.Throw.
            if (pooled_mean == null)
            {
                pooled_mean = new VectorDenseDouble(nThreshold);
            }
            if (pooled_mean.Count != m_data.ColumnCount)
            {
                MException.Throw("pooled_meanのサイズがデータ行列の列数(" + nThreshold + ")と一致しません");
            }

            if (pooled_cov == null)
            {
                pooled_cov = new MatrixDenseSymmetricDouble(nThreshold);
            }
            if (pooled_cov.ColumnCount != m_data.ColumnCount)
            {
                MException.Throw("pooled_covのサイズがデータ行列の列数(" + nThreshold + ")と一致しません");
            }
            // The group count is the largest label plus 1, and each group's symmetric covariance
            // takes p(p+1)/2 packed values. Example: p = 3 with 3 groups gives 6 values per group
            // and 18 in total.
            Int32 nGroupCount = (Int32)nMaxDiv + 1;
            Int32 nElemCount = nGroupCount * nThreshold * (nThreshold + 1) / 2;
            VectorDenseInt group_cov_indexing = new VectorDenseInt(nGroupCount);
            // Every group's entry in the index vector is set to 1, which is the real part of the
            // Complex fill value, before the native call.
            _Array.Fill(group_cov_indexing, new Complex(1, 0));

            if (group_means == null)
            {
                group_means = new MatrixDenseGeneralDouble(nGroupCount, nThreshold);
            }
            if (group_means.RowCount != nGroupCount || group_means.ColumnCount != nThreshold)
            {
                MException.Throw("グループ平均行列のサイズは(" + nGroupCount + "," + nThreshold + ")である必要があります");
            }
            // A caller-supplied array needs at least nGroupCount entries, or the loop indexes past
            // its end. Null entries are filled with new p×p matrices, and the other entries are
            // size-checked.
            if (group_cov == null)
            {
                group_cov = new MatrixDenseSymmetricDouble[nGroupCount];
            }
            for (Int32 i = 0; i < nGroupCount; i++)
            {
                if (group_cov[i] == null)
                {
                    group_cov[i] = new MatrixDenseSymmetricDouble(nThreshold);
                }
                if (group_cov[i].ColumnCount != nThreshold)
                {
                    MException.Throw("group_cov[" + i + "] のサイズがデータ行列の列数(" + nThreshold + ")と一致しません");
                }
            }
            
            // Scratch buffer that receives all the groups' covariance triangles back to back. The
            // native call writes into it instead of into group_cov directly.
            VectorDenseDouble cov_vector = new VectorDenseDouble(nElemCount);

            V("ComputePooledGroupEstimates", SytatorVslPooledGroupCov(
                m_gmsl, divider.m_gmsl,
                pooled_mean.m_gmsl, pooled_cov.m_gmsl, group_cov_indexing.m_gmsl,
                group_means.m_gmsl, cov_vector.m_gmsl
                )
            );

            // Block i starts at LBound + i·p(p+1)/2. With p = 3, the second group's triangle
            // starts 6 elements past LBound and the third starts 12 past it.
            Int32 nLowerIndex = cov_vector.LBound;
            Int32 nHalfMatrixElements = nThreshold * (nThreshold + 1) / 2;            
            for (Int32 i = 0; i < nGroupCount; i++)
            {
                _Array.CopyN(group_cov[i], group_cov[i].LBound, cov_vector, nLowerIndex, nHalfMatrixElements);
                nLowerIndex += (Int32)nHalfMatrixElements;
            }

            // The scratch vector is released once its blocks have been copied into group_cov.
            cov_vector.Dispose();
            
        }

        /// <summary>
        /// 相関行列から相関係数行列（対角が１の行列）を作成する。
        /// </summary>
        public MatrixDenseSymmetricDouble ParameterizeCorrelationMatrix(MatrixDenseSymmetricDouble mat = null)
        {
            // Requires CorrelationMatrix to be bound and sizes the output from it. The native call
            // receives only the instance handle and the output handle.
            if (this.CorrelationMatrix == null)
            {
                MException.Throw("ParameterizeCorrelationMatrix() エラー：相関行列が定義されていません。");
            }
            if (mat == null)
            {
                mat = new MatrixDenseSymmetricDouble(this.CorrelationMatrix.ColumnCount);
            }
            if (mat.ColumnCount != this.CorrelationMatrix.ColumnCount)
            {
                MException.Throw("ParameterizeCorrelationMatrix() エラー：指定された行列と相関行列のサイズが一致しません。");
            }
            V("ParameterizeCorrelationMatrix", SytatorVslParametrizeCor(this.m_gmsl, mat.m_gmsl));
            
            // Returns the caller's matrix when one was passed, otherwise the newly allocated one.
            return mat;
        }
        /// <summary>
        /// 共分散行列・相関行列の部分行列を得る
        /// </summary>
        /// <param name="cov">[in][部分行列の共分散行列]</param>
        /// <param name="cor">[in][部分行列の相関行列]</param>
        /// <param name="divider">[in][列の分割ベクトル]</param>
        public void ComputePartialCovarianceCorrelationMatrix(
            ref MatrixDenseSymmetricDouble cov,
            ref MatrixDenseSymmetricDouble cor,
            VectorDenseInt divider
            )
        {
            Int32 size;

            if (divider == null)
            {
                MException.Throw("ComputePartialCovarianceCorrelationMatrix() の分割ベクトルに null は指定できません。");
            }
            if (divider.Count != m_data.ColumnCount)
            {
                MException.Throw("ComputePartialCovarianceCorrelationMatrix() の分割ベクトルのサイズが DataMatrix の列数に一致しません。");
            }

            // The divider is examined natively before any output is sized. The count it returns
            // becomes the dimension of both partial matrices.
            size = SytatorVslPartialCount(divider.m_gmsl);
            // -3 is tested before the general negative case because it has its own message about
            // values other than +1 and -1. Any other negative value is reported as a missing +1/-1
            // combination.
            if (size == -3)
            {
                MException.Throw("ComputePartialCovarianceCorrelationMatrix() の分割ベクトルに +1,-1 以外の要素があります");
            }
            if (size < 0)
            {
                MException.Throw("ComputePartialCovarianceCorrelationMatrix() の分割ベクトルに +1 と -1 の組み合わせがありません。");
            }
            // Null outputs are allocated at the size reported by the native side, and non-null
            // outputs must already match that size.
            if (cov == null)
            {
                cov = new MatrixDenseSymmetricDouble(size);
            }
            if (cor == null)
            {
                cor = new MatrixDenseSymmetricDouble(size);
            }
            if (cov.ColumnCount != size)
            {
                MException.Throw("ComputePartialCovarianceCorrelationMatrix() の部分分散行列のサイズが分割ベクトルに指定されたサイズ(=" + size + "）と一致しません。");
            }
            if (cor.ColumnCount != size)
            {
                MException.Throw("ComputePartialCovarianceCorrelationMatrix() の部分相関行列のサイズが分割ベクトルに指定されたサイズ(=" + size + "）と一致しません。");
            }


            V("ComputePartialCovarianceCorrelationMatrix", 
                SytatorVslPartialCovCor(this.m_gmsl, cov.m_gmsl, cor.m_gmsl, divider.m_gmsl));
            
            return;
        }
        /// <summary>
        /// ロバスト共分散行列・相関行列を計算する
        /// </summary>
        /// <param name="BD_POINT">breakdown point を指定する。初期共分散行列の計算方法によりアルゴリズムが異なる。未指定なら、(データ行数 - データ列数) / ( 2 * データ行数) が指定される</param>
        /// <param name="ARP">対角要素の最低基準。最大の分散が対角要素が ARP (例えば、0.001)以上では計算されない。指定をしないと、0.001が代入される</param>
        /// <param name="ACCURACY">解の精度を近似係数行列のフロベニウスノルムで評価した場合の近似解の計算終了基準</param>
        /// <param name="ITER_NUM">繰り返し計算のための反復回数の上限値</param>
        public void ComputeRobustStat( double BD_POINT, double ARP, double ACCURACY, Int32 ITER_NUM )
        {
            // Row and column counts are held as doubles so the default breakdown point below uses
            // floating-point division rather than integer division.
            double nRow = m_data.RowCount;
            double nCol = m_data.ColumnCount;

            // Non-positive arguments select defaults. Example: 100 rows and 4 columns give (100 -
            // 4) / 200 = 0.48. With as many rows as columns the default comes out as 0.
            if (BD_POINT <= 0)
            {
                BD_POINT = (nRow - nCol) / (2 * nRow);
            }
            if( ARP <= 0 )
            {
                ARP = 0.001;
            }
            if( ACCURACY <= 0 )
            {
                ACCURACY = 0.001;
            }
            if( ITER_NUM <= 0)
            {
                ITER_NUM = 10;
            }
            // When no covariance buffer is bound, a p×p one is allocated and bound through the
            // setter before the native robust call. An existing binding is reused unchanged.
            if( m_CovMatrix == null )
            {
                this.CovarianceMatrix = new MatrixDenseSymmetricDouble(m_data.ColumnCount);
            }
                
            V("ComputeRobustStat", SytatorVslRobustStat(this.m_gmsl, BD_POINT, ARP, ACCURACY, ITER_NUM) );

            return;
        }

        /// <summary>
        ///  行列の欠損値（NaN）を補う
        /// </summary>
        /// <param name="EM_ACCURACY">[in][EMの収束ボーダー：誤差の範囲 が指定以内になれば収束とする]</param>
        /// <param name="EM_ITER_NUM">[in][EMの打ち切り回数]</param>
        /// <param name="DA_ITER_NUM">[in][DAの反復回数]</param>
        public void ReplaceMissingValues
        (
            Int32 m,
            double EM_ACCURACY = 0, 
            Int32 EM_ITER_NUM = 0,
            Int32 DA_ITER_NUM = 0
        )
        {
            // Non-positive or omitted arguments fall back to defaults: m = 5, an EM accuracy of
            // 0.001, 50 EM iterations and 30 DA iterations.
            if (m <= 0) { m = 5; }
            if (EM_ACCURACY <= 0) { EM_ACCURACY = 0.001; }
            if (EM_ITER_NUM <= 0) { EM_ITER_NUM = 50; }
            if (DA_ITER_NUM <= 0) { DA_ITER_NUM = 30; }


            /**
             * 欠損値補間を呼ぶ
             **/
            V("ReplaceMissingValues", SytatorVslComputeMissing(this.m_gmsl, m,
                EM_ACCURACY, EM_ITER_NUM, DA_ITER_NUM)
            );

            return;
        }

        /// <summary>
        /// 外れ値を Ｆ統計量をベースにした Bacon アルゴリズムで検出する
        /// </summary>
        /// <param name="w"></param>
        /// <param name="method"></param>
        /// <param name="alpha"></param>
        /// <param name="delta"></param>
        /// <returns></returns>
        public VectorDenseDouble DetectOutliers(
            VectorDenseDouble w,
            BACON_INITILIZER method,
            double alpha,
            double delta = 0
            )
        {
            // Non-positive alpha and delta fall back to 0.05 and 0.005; delta is also 0 when
            // omitted.
            if (alpha <= 0)
            {
                alpha = 0.05;
            }
            if (delta <= 0)
            {
                delta = 0.005;
            }
            // w holds one value per data row. When null it is allocated here, and the same vector
            // is returned either way.
            if (w == null)
            {
                w = new VectorDenseDouble(m_data.RowCount);
            }
            if (w.Count != m_data.RowCount)
            {
                MException.Throw("外れ値のベクトル(w)のサイズ(=" + w.Count + ")がデータ行列の行数(=" + m_data.RowCount + ")に一致しません。");
            }
            // The enum is passed as its integer value: 1 for MAHALANOBIS (also named METHOD1) and
            // 2 for MEDIAN.
            V("DetectOutliers", SytatorVslOutlier(this.m_gmsl, w.m_gmsl, (Int32)method, alpha, delta));
            
            return w;
        }

        /// <summary>
        /// 分位率ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble QuantileOrder
        {
            get
            {
                return m_QuantileOrder;
            }
            set
            {
                // Setting the order neither resizes nor checks an already bound QuantileMatrix. A
                // matrix whose size no longer matches is only reallocated by SetupComputed when
                // QUANTILE_MATRIX is flagged.
                m_QuantileOrder = value;
                // A null order is passed natively as handle 0, which unbinds it.
                SytatorVslStreamQuantileOrder(m_gmsl, value != null ? value.m_gmsl : 0);
            }
        }
        /// <summary>
        /// 分位値行列の設定と取得
        /// </summary>
        public MatrixDenseGeneralDouble QuantileMatrix
        {
            get
            {
                return m_QuantileMatrix;
            }
            set
            {
                // A non-null matrix requires QuantileOrder to be set first, a column count equal
                // to the data's, and a row count equal to the order's Count. Null skips the checks
                // and unbinds.
                if (value != null)
                {
                    if (value.ColumnCount != m_data.ColumnCount)
                    {
                        MException.Throw("分位値行列(QuantileMatrix)の列数："
                            + value.ColumnCount
                            + " != DataMatrix.ColumnCount："
                            + m_data.ColumnCount);
                    }
                    if (this.QuantileOrder == null)
                    {
                        MException.Throw("分位率ベクトル(QuantileOrder)を先に設定してください。");
                    }
                    if (value.RowCount != this.QuantileOrder.Count)
                    {
                        MException.Throw("エラー：分位値行列(QuantileMatrix)の列数（="
                            + value.RowCount
                            + "） != QuantileOrder.Count："
                            + this.QuantileOrder.Count
                        );
                    }
                }
                m_QuantileMatrix = value;
                SytatorVslStreamQuantileMatrix(m_gmsl, value != null ? value.m_gmsl : 0);
            }

        }

        /// <summary>
        /// 分位値行列を計算する。
        /// 計算する分位量は、quantileOrderで指定する
        /// </summary>
        /// <param name="quantileMatrix">[in][分位値行列] </param>
        /// <param name="orderedMatrix">[in][順序行列] </param>
        public MatrixDenseGeneralDouble ComputeQuantileMatrix(
            MatrixDenseGeneralDouble quantileMatrix, MatrixDenseGeneralDouble orderedMatrix, VectorDenseDouble quantileOrder)
        {
            // Uses the quantileOrder argument, not the QuantileOrder property, and never touches
            // the bound QuantileMatrix. It can therefore run independently of the
            // ComputeProperties bindings.
            if (quantileOrder == null)
            {
                MException.Throw("分位率ベクトル（quantileOrder）が設定されていません。");
            }

            /**
             * 分位値行列の制約チェック
             */
            if (quantileMatrix == null)
            {
                // Example: 3 probabilities over a 5-column data matrix allocate a 3×5 result.
                quantileMatrix = new MatrixDenseGeneralDouble(
                    quantileOrder.Count,
                    m_data.ColumnCount
                    );
            }
            if (quantileMatrix.RowCount != quantileOrder.Count)
            {
                MException.Throw("Error: quantileMatrixの行サイズが正しくありません（"
                    + quantileMatrix.RowCount + "!=" + quantileOrder.Count + "）");
            }
            if (quantileMatrix.ColumnCount != m_data.ColumnCount)
            {
                MException.Throw("Error: quantileMatrixの列サイズが正しくありません（"
                    + quantileMatrix.ColumnCount + "!=" + m_data.ColumnCount + "）");
            }

            /**
             * 順序行列の制約チェック
             */
            Int64 o = 0;
            // The ordered matrix is optional. Without it handle 0 is passed; with it, its shape
            // must equal the data matrix's shape exactly.
            if (orderedMatrix != null)
            {
                if (orderedMatrix.RowCount != m_data.RowCount)
                {
                    MException.Throw("Error: orderedMatrixの行サイズが正しくありません（"
                        + orderedMatrix.RowCount + "!=" + m_data.RowCount + "）");
                }
                if (orderedMatrix.ColumnCount != m_data.ColumnCount)
                {
                    MException.Throw("Error: orderedMatrixの列サイズが正しくありません（"
                        + orderedMatrix.ColumnCount + "!=" + m_data.ColumnCount + "）");
                }
                o = orderedMatrix.m_gmsl;
            }
            V("ComputeQuantileMatrix", SytatorVslQuantile(
                this.m_gmsl, quantileOrder.m_gmsl, quantileMatrix.m_gmsl, o));

            // Returns the caller's matrix or the one allocated above.
            return quantileMatrix;
        }
        /// <summary>
        /// 平均ベクトルの取得
        /// </summary>
        public VectorDenseDouble Mean { get { return m_means; } }

          
        /// <summary>
        /// 共分散行列の設定と取得
        /// </summary>
        public MatrixDenseSymmetricDouble CovarianceMatrix
        {
            get
            {
                return m_CovMatrix;
            }
            set
            {
                // Null unbinds natively with handle 0, and any other value must be p×p. The field
                // is updated only after V accepts the native status, so a failing status leaves
                // the previously bound matrix in the field.
                if (value == null)
                {
                    V("CovarianceMatrix", SytatorVslCovMatrix(m_gmsl, 0));
                }
                else
                {
                    if (value.ColumnCount != m_data.ColumnCount
                        || value.RowCount != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定行列のサイズが正しくありません（"
                            + value.RowCount + "!=" + m_data.ColumnCount + "）");
                    }
                    V("CovarianceMatrix", SytatorVslCovMatrix(m_gmsl, value.m_gmsl));
                }
                m_CovMatrix = value;
            }
        }

        /// <summary>
        /// 相関係数行列の設定と取得
        /// </summary>
        public MatrixDenseSymmetricDouble CorrelationMatrix
        {
            get
            {
                return m_CorMatrix;
            }
            set
            {
                // Follows the CovarianceMatrix contract: handle 0 unbinds, a non-null value must
                // be p×p, and the field changes only after V accepts the native status.
                if (value == null)
                {
                    V("CorrelationMatrix", SytatorVslCorMatrix(m_gmsl, 0));
                }
                else
                {
                    if (value.ColumnCount != m_data.ColumnCount 
                        || value.RowCount != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定行列のサイズが正しくありません（"
                            + value.RowCount + "!=" + m_data.ColumnCount + "）");
                    }
                    V("CorrelationMatrix", SytatorVslCorMatrix(m_gmsl, value.m_gmsl));
               
                }
                m_CorMatrix = value;
            }
        }
        
        /// <summary>
        /// 歪度ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Skewness
        {
            get
            {
                return m_Skewness;
            }
            set
            {
                if (value == null)
                {
                    V("Skewness", SytatorVslSkewness(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    // Missing raw second and third moment buffers are bound first, through their
                    // own setters, before the skewness buffer itself. An existing moment buffer is
                    // kept, whatever it was bound for.
                    if (m_Moment2 == null)
                    {
                        this.Moment2 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    if (m_Moment3 == null)
                    {
                        this.Moment3 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    V("Skewness", SytatorVslSkewness(m_gmsl, value.m_gmsl));
                }
                m_Skewness = value;
            }

        }

        /// <summary>
        /// 尖度ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Kurtosis
        {
            get
            {
                return m_Kurtosis;
            }
            set
            {
                if (value == null)
                {
                    V("Kurtosis", SytatorVslKurtosis(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    // Binds raw moments 2, 3 and 4 in ascending order when they are missing, then
                    // binds kurtosis itself.
                    if (m_Moment2 == null)
                    {
                        this.Moment2 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    if (m_Moment3 == null)
                    {
                        this.Moment3 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    if (m_Moment4 == null)
                    {
                        this.Moment4 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    V("Kurtosis", SytatorVslKurtosis(m_gmsl, value.m_gmsl));
                }
                m_Kurtosis = value;
            }

        }
        /// <summary>
        /// 変動係数ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Variation
        {
            get
            {
                return m_Variation;
            }
            set
            {
                if (value == null)
                {
                    V("Variation", SytatorVslVarC(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    // The coefficient of variation only needs the raw second moment bound
                    // beforehand.
                    if (m_Moment2 == null)
                    {
                        this.Moment2 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    V("Variation", SytatorVslVarC(m_gmsl, value.m_gmsl));
                }
                m_Variation = value;
            }

        }
       
        /// <summary>
        /// 生モーメント（２次）の設定と取得
        /// </summary>
        public VectorDenseDouble Moment2
        {
            get
            {
                return m_Moment2;
            }
            set
            {
                // The raw moment setters have no prerequisites of their own. The variance,
                // variation, skewness, kurtosis and central-moment setters call them to fill gaps.
                if (value == null)
                {
                    V("Moment2", SytatorVslMomentR2(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("Moment2", SytatorVslMomentR2(m_gmsl, value.m_gmsl));
                }
                m_Moment2 = value;
            }

        }
        /// <summary>
        /// 生モーメント（３次）の設定と取得
        /// </summary>
        public VectorDenseDouble Moment3
        {
            get
            {
                return m_Moment3;
            }
            set
            {
                if (value == null)
                {
                    V("Moment3", SytatorVslMomentR3(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("Moment3", SytatorVslMomentR3(m_gmsl, value.m_gmsl));
                }
                m_Moment3 = value;
            }

        }
        /// <summary>
        /// 生モーメント（４次）の設定と取得
        /// </summary>
        public VectorDenseDouble Moment4
        {
            get
            {
                return m_Moment4;
            }
            set
            {
                if (value == null)
                {
                    V("Moment4", SytatorVslMomentR4(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("Moment4", SytatorVslMomentR4(m_gmsl, value.m_gmsl));
                }
                m_Moment4 = value;
            }

        }
        /// <summary>
        /// 分散ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Variance
        {
            get
            {
                return m_Variance;
            }
            set
            {
                if (value == null)
                {
                    V("Variance", SytatorVslMomentC2(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    // Variance is bound through the central second moment entry point after making
                    // sure Moment2 is bound.
                    if (m_Moment2 == null)
                    {
                        this.Moment2 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    V("Variance", SytatorVslMomentC2(m_gmsl, value.m_gmsl));
                }
                m_Variance = value;
            }

        }
        /// <summary>
        /// 中心化モーメント（３次）の設定と取得
        /// </summary>
        public VectorDenseDouble Moment3C
        {
            get
            {
                return m_Moment3C;
            }
            set
            {
                if (value == null)
                {
                    V("Moment3C", SytatorVslMomentC3(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    // The third central moment binds raw moments 2 and 3 first when they are
                    // missing.
                    if (m_Moment2 == null)
                    {
                        this.Moment2 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    if (m_Moment3 == null)
                    {
                        this.Moment3 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    V("Moment3C", SytatorVslMomentC3(m_gmsl, value.m_gmsl));
                }
                m_Moment3C = value;
            }

        }
        /// <summary>
        /// 中心化モーメント（４次）の設定と取得
        /// </summary>
        public VectorDenseDouble Moment4C
        {
            get
            {
                return m_Moment4C;
            }
            set
            {
                if (value == null)
                {
                    V("Moment4C", SytatorVslMomentC4(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    // The fourth central moment binds raw moments 2, 3 and 4 first when they are
                    // missing, matching what Kurtosis requires.
                    if (m_Moment2 == null)
                    {
                        this.Moment2 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    if (m_Moment3 == null)
                    {
                        this.Moment3 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    if (m_Moment4 == null)
                    {
                        this.Moment4 = new VectorDenseDouble(this.m_data.ColumnCount);
                    }
                    V("Moment4C", SytatorVslMomentC4(m_gmsl, value.m_gmsl));
                }
                m_Moment4C = value;
            }
        }
        /// <summary>
        /// 最大値ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Max 
        {
            get
            {
                return m_Maxs;
            }
            set
            {
                // Max, Sum, Min and the two absolute-deviation setters have no prerequisites.
                // Handle 0 unbinds; otherwise Count must equal the data column count.
                if (value == null)
                {
                    V("Max", SytatorVslMax(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("Max", SytatorVslMax(m_gmsl, value.m_gmsl));
                }
                m_Maxs = value;
            }

        }
        /// <summary>
        /// サムベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Sum 
        {
            get
            {
                return m_Sum;
            }
            set
            {
                if (value == null)
                {
                    V("Sum", SytatorVslSum(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("Sum", SytatorVslSum(m_gmsl, value.m_gmsl));
                }
                m_Sum = value;
            }
        }


        /// <summary>
        /// 平均絶偏差ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble MeanAbsDeviation
        {
            get
            {
                return m_MeanAbsDeviations;
            }
            set
            {
                if (value == null)
                {
                    V("MeanAbsDeviation", SytatorVslMeanAbsDeviations(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("MeanAbsDeviation", SytatorVslMeanAbsDeviations(m_gmsl, value.m_gmsl));
                }
                m_MeanAbsDeviations = value;
            }
        }

        /// <summary>
        /// 中位絶偏差ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble MedianAbsDeviation
        {
            get
            {
                return m_MedianAbsDeviations;
            }
            set
            {
                if (value == null)
                {
                    V("MedianAbsDeviation", SytatorVslMedianAbsDeviations(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("MedianAbsDeviation", SytatorVslMedianAbsDeviations(m_gmsl, value.m_gmsl));
                }
                m_MedianAbsDeviations = value;
            }
        }

        /// <summary>
        /// 最小値ベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Min
        {
            get
            {
                return m_Mins;
            }
            set
            {
                if (value == null)
                {
                    V("Min", SytatorVslMin(m_gmsl, 0));
                }
                else
                {
                    if (value.Count != m_data.ColumnCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.ColumnCount + "）");
                    }
                    V("Min", SytatorVslMin(m_gmsl, value.m_gmsl));
                }
                m_Mins = value;
            }

        }
        /// <summary>
        /// ウエイトベクトルの設定と取得
        /// </summary>
        public VectorDenseDouble Weight 
        {
            get
            {
                return m_Weight;
            }
            set
            {
                // Weight is sized per row rather than per column and cannot be unbound: a null
                // value is rejected.
                if (value == null)
                {
                    MException.Throw("Error: Weight に null は設定できません。");
                }
                else
                {
                    if (value.Count != m_data.RowCount)
                    {
                        MException.Throw("Error: 設定ベクトルのサイズが正しくありません（"
                            + value.Count + "!=" + m_data.RowCount + "）");
                    }
                    V("Weight", SytatorVslWeight(m_gmsl, value.m_gmsl));
                }
                m_Weight = value;
            }
        }

        /// <summary>
        /// プロパティの計算
        /// </summary>
        public void ComputeProperties()
        {
            // Shortcut for a whole-matrix run, which is the only path that also runs
            // SetupComputed.
            ComputeProperties(0);
        }

        /// <summary>
        /// プロパティの計算
        /// </summary>
        /// <param name="n">[in][入力行数。0 &lt; n とすると入力行数毎に計算する。]</param>
        public void ComputeProperties(Int32 n)
        {
            // Catches a Weight that was bound before DataMatrix was replaced by a matrix with a
            // different row count.
            if (m_Weight != null && m_Weight.Count != m_data.RowCount)
            {
                MException.Throw("Weight.Count(=" + m_Weight.Count + "）と DataMatrix.RowCount(=" + m_data.RowCount + ") が一致していません。");
            }

            // Buffers are allocated only on the n == 0 path. For any other n the bindings already
            // in place are used as they are.
            if (n == 0)
            {
                this.SetupComputed();
                // Even without the QUANTILE_MATRIX flag, a set QuantileOrder gets a matrix
                // allocated and bound when none exists, sized order Count × column count.
                if (this.m_QuantileOrder != null && m_QuantileMatrix == null)
                {
                    this.QuantileMatrix = new MatrixDenseGeneralDouble(m_QuantileOrder.Count, m_data.ColumnCount);
                }
            }

            // The tolerance 0.000001 is fixed here. The status goes through V, so a native failure
            // reaches MException.Throw with the step size n in its name.
            V("ComputeProperties(" + n + ")", SytatorVslCompute(this.m_gmsl, n, 0.000001));

            return;
        }

        /// <summary>
        /// Initial-subset choice for DetectOutliers. METHOD1 is an alias that shares the value 1.
        /// </summary>
        public enum BACON_INITILIZER
        {
            MAHALANOBIS = 1,
            METHOD1 = MAHALANOBIS,
            MEDIAN = 2,
        };

        /// <summary>
        /// 統計量計算の種類の指定
        /// </summary>
        public enum PROPERTIES
        {
            /// <summary>
            /// Single-bit flags combined with | and tested with &amp; in SetupComputed. The
            /// mixed-case and short names are aliases for the same bits, so either spelling selects
            /// the same statistic.
            /// </summary>
            NULL = 0,
            MIN = 1,
            Min = MIN,
            MAX = 2,
            Max = MAX,
            MOMENT2 = 4,
            MOMENT3 = 8,
            MOMENT4 = 0x10,
            VARIANCE = 0x20,
            VAR = VARIANCE,
            Variance = VARIANCE,
            MOMENT3C = 0x40,
            MOMENT4C = 0x80,
            VARIATION = 0x100,
            KURTOSIS = 0x200,
            SKEWNESS = 0x400,
            QUANTILE_MATRIX = 0x800,
            COVARIANCE_MATRIX = 0x1000,
            CORRELATION_MATRIX = 0x2000,
            SUM = 0x4000,
            MEAN_ABS_DEVIATION = 0x8000,
            MEDIAN_ABS_DEVIATION = 0x10000,
            /// <summary>The mean is always computed (bound at construction); this bit only names it.</summary>
            MEAN = 0x20000,
            Mean = MEAN,
            /// <summary>
            /// Sets bits 0 through 30, so it includes every flag above plus unused bits, which
            /// SetupComputed simply ignores.
            /// </summary>
            ALL = 0x7fffffff,
        }
    }
}
