/*
 * Exercises the Stat class on random data and checks its results against independent computations.
 * Test1 builds a 20000x4 Gaussian matrix and compares whole-data statistics with the same
 * statistics gathered block by block. It then runs outlier detection, robust estimation and
 * missing-value imputation. Test2 mixes Gaussian and binomial columns, rebuilds the partial
 * covariance by hand from a reordered covariance matrix to compare with the library, and computes
 * pooled group estimates. LasyCov and LasyCor supply the plain reference formulas for these
 * checks, and PrintStat shows a Stat's summary properties.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;
using Sytator;

namespace Examples {
    public class TestStat {
        #region 内部使用メソッド
        /// <summary>
        /// Two-pass sample covariance: column means first, then sums of centred products divided by
        /// rows - 1. Only entries with j &gt;= i are filled. With a single row the divisor is zero,
        /// which gives infinity or NaN in double arithmetic.
        /// </summary>
        public MatrixDenseSymmetricDouble LasyCov(MatrixDenseGeneralDouble data) {
            int columns = data.ColumnCount;
            int rows = data.RowCount;
            MatrixDenseSymmetricDouble cov = new MatrixDenseSymmetricDouble(columns);
            VectorDenseDouble mu = new VectorDenseDouble(columns);
            VectorDenseDouble ee = new VectorDenseDouble(columns);

            for (int c = 1; c <= columns; c++) {
                for (int r = 1; r <= rows; r++) {
                    mu[c] += data[r, c];
                    ee[c] += data[r, c] * data[r, c];
                }
            }

            for (int c = 1; c <= columns; c++) {
                mu[c] /= rows;
            }

            for (int i = 1; i <= columns; i++) {
                for (int j = i; j <= columns; j++) {
                    for (int r = 1; r <= rows; r++) {
                        cov[i, j] += (data[r, i] - mu[i]) * (data[r, j] - mu[j]);
                    }
                }
            }

            for (int i = 1; i <= columns; i++) {
                for (int j = i; j <= columns; j++) {
                    cov[i, j] /= (rows - 1);
                }
            }

            return cov;
        }

        /// <summary>
        /// Pearson correlation from a covariance matrix, r_ij = cov_ij / sqrt(cov_ii * cov_jj). For
        /// example, cov_11 = 4, cov_22 = 9 and cov_12 = 3 give 3 / 6 = 0.5, and the diagonal comes
        /// out as 1. A zero-variance column yields NaN or infinity.
        /// </summary>
        public MatrixDenseSymmetricDouble LasyCor(MatrixDenseSymmetricDouble cov) {
            int n = cov.ColumnCount;
            MatrixDenseSymmetricDouble cor = new MatrixDenseSymmetricDouble(n);


            for (int i = 1; i <= n; i++) {
                for (int j = i; j <= n; j++) {
                    cor[i, j] = cov[i, j] / Math.Sqrt(cov[i, i] * cov[j, j]);
                }
            }
            return cor;
        }

        public void Test1() {
            int DATANUM = 20000;
            int PARAMNUM = 4;
            int GROUPNUM = 15;

            T.P("TestStat.Test1(): Started");

            VectorDenseDouble RpMu = new VectorDenseDouble(DATANUM);
            MatrixDenseGeneralDouble DataMatrix1 = new MatrixDenseGeneralDouble(DATANUM, PARAMNUM);

            for (int tp = 1; tp <= PARAMNUM; tp++) {
                // Each column gets its own generator seeded 7777 + tp, so the columns differ and
                // reruns reproduce the same data. The mean is 0.0 and the last argument is tp, the
                // same factor the rejection bounds are scaled by below.
                RandomNumber r = new RandomNumber(RandomNumber.GENERATOR.MT2203, (uint) (7777 + tp));
                DataMatrix1.Columns[tp] = r.GenerateGaussian(RpMu, 0.0, tp);
                _Sytator.EQ(DataMatrix1.Columns[tp], RpMu);
            }

            VectorDenseDouble QuantileOrder = new VectorDenseDouble(3);

            QuantileOrder[1] = 0.25;
            QuantileOrder[2] = 0.50;
            QuantileOrder[3] = 0.75;
            Stat s1 = new Stat(DataMatrix1);

            // ALL requests every property in one ComputeProperties call, including quantiles at
            // the quartile orders set here.
            s1.Computed = Stat.PROPERTIES.ALL;
            s1.QuantileOrder = QuantileOrder;
            s1.ComputeProperties();
            PrintStat("一括計算の結果", s1);
            MatrixDenseGeneralDouble RpQm1 = s1.ComputeQuantileMatrix(null, null, s1.QuantileOrder);
            T.P("分位値行列（計算値）", RpQm1);
            /*
             * 各パラメータの相関係数行列（母相関係数行列）を調べる。
             */
            T.EQ(LasyCor(LasyCov(DataMatrix1)), s1.CorrelationMatrix);
            /*
             * データが大きいので、分割統計計算を行い、一括計算結果と比較する。
             */
            // DataMatrix2データは常に保持しておく必要がある。ことに注意。
            int nSegment = DATANUM / GROUPNUM;
            MatrixDenseGeneralDouble DataMatrix2 = new MatrixDenseGeneralDouble(nSegment, PARAMNUM); // 以降は類似データの再利用
            Stat s2 = new Stat(DataMatrix2);

            s2.Computed = Stat.PROPERTIES.ALL;
            s2.QuantileOrder = QuantileOrder;
            DataMatrix2 = new MatrixDenseGeneralDouble(nSegment, PARAMNUM);
            // Ceiling division: nSegment = 20000 / 15 = 1333, and nBlock = (20000 + 1332) / 1333 =
            // 16, since 15 blocks of 1333 cover only 19995 rows.
            int nBlock = ((DATANUM + nSegment - 1) / nSegment);
            int nOffset = 1;

            for (int bl = 0; bl < nBlock; bl++) {
                // Each pass hands s2 the block of rows starting at nOffset, together with the
                // block number bl. The comparisons that follow expect s2 to end with the same
                // statistics as the one-pass s1.
                s2.DataMatrix = _Matrix.SubMatrix(DataMatrix2, DataMatrix1, nOffset, nSegment, 1, PARAMNUM);
                s2.ComputeProperties(bl);
                nOffset += nSegment;
            }

            PrintStat("分割計算の結果", s2);

            T.EQ(s1.Sum, s2.Sum);
            T.EQ(s1.Min, s2.Min);
            T.EQ(s1.Max, s2.Max);
            T.EQ(s1.Mean, s2.Mean);
            T.EQ(s1.Variance, s2.Variance);
            T.EQ(s1.CovarianceMatrix, s2.CovarianceMatrix);
            T.EQ(s1.CorrelationMatrix, s2.CorrelationMatrix);
            T.EQ(s1.QuantileMatrix, s2.QuantileMatrix);
            T.P("パラメータ化された相関行列", s1.ParameterizeCorrelationMatrix());

            /*
             * 外れ値を調べる
             */
            double pr = 0.05;
            VectorDenseDouble LRange = new VectorDenseDouble(PARAMNUM);
            VectorDenseDouble RRange = new VectorDenseDouble(PARAMNUM);

            for (int p = 1; p <= PARAMNUM; p++) {
                LRange[p] = pr;
                RRange[p] = (1 - pr);
            }
            // Turns the tail probabilities into standard normal quantiles, about -1.645 and 1.645
            // for 0.05 and 0.95. These are then multiplied by the column number p to match each
            // column's spread, so column 2 gets about ±3.29.
            _VML.CdfNormInv(LRange);
            _VML.CdfNormInv(RRange);
            for (int p = 1; p <= PARAMNUM; p++) {
                LRange[p] *= p;
                RRange[p] *= p;
            }
            T.P("左棄却領域", LRange);
            T.P("右棄却領域", RRange);
            VectorDenseDouble RpDistance = s1.DetectOutliers(null, Stat.BACON_INITILIZER.METHOD1, pr);
            int nOutlinerNumber = 0, nOutlinerTailNumber = 0;
            VectorDenseDouble LeftTestParameter = new VectorDenseDouble(1);
            VectorDenseDouble RightTestParameter = new VectorDenseDouble(PARAMNUM);

            for (int i = 1; i <= DATANUM; i++) {
                // Rows whose distance is not positive count as outliers, including NaN since the
                // test is negated. Each outlier is checked for any column outside its bounds; the
                // break counts at most one tail hit per row, and rows with no such column are
                // printed.
                if (!(RpDistance[i] > 0.0)) {
                    nOutlinerNumber++;
                    bool bTestResult = false;

                    for (int p = 1; p <= PARAMNUM; p++) {
                        if (DataMatrix1[i, p] <= LRange[p] || DataMatrix1[i, p] >= RRange[p]) {
                            nOutlinerTailNumber++;
                            bTestResult = true;
                            break;
                        }
                    }
                    if (!bTestResult) {
                        T.P("棄却領域外の外れ値", DataMatrix1.Rows[i]);
                    }
                }
            }
            T.WL("外れ値の数=" + nOutlinerNumber + " 棄却域に入った数=" + nOutlinerTailNumber);

            // Mean and CovarianceMatrix are read again right after this call and shown as the
            // robust estimates.
            s1.ComputeRobustStat(.0, 0.05, 0.001, 20);
            T.P("ロバスト推定（平均)", s1.Mean);
            T.P("ロバスト推定（分散共分散行列）", s1.CovarianceMatrix);

            /*
             * 欠測値を推定する
             */
            // 行番号と列番号の参照値を初期化
            int[] RowNumbers = new int[20] {1, 200, 300, 400, 500, 600, 700, 800, 900, 1000,
                1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000
            };
            // Twenty cells at rows 1, 200, ..., 2000, with columns cycling 1 to 4. Their true
            // values are saved before being overwritten with Stat.MissingValue, so the estimates
            // can be scored.
            int[] ColumnNumbers = new int[20] {1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4, 1, 2, 3, 4};
            double[] ReferenceData = new double[20];

            // 上のデータで指示された位置のデータを抽出と保存 
            for (int i = 0; i < RowNumbers.Length; i++) {
                ReferenceData[i] = DataMatrix1[RowNumbers[i], ColumnNumbers[i]];
                DataMatrix1[RowNumbers[i], ColumnNumbers[i]] = Stat.MissingValue;
            }
            // DataMatrix1に欠測データを入れる

            DateTime ss = DateTime.Now;
            // s1 was built on DataMatrix1, and the estimates are read back from DataMatrix1 below,
            // so this call is expected to fill the marked cells in place.
            s1.ReplaceMissingValues(0);
            T.WL("欠測値の推定計算時間：" + (DateTime.Now - ss));
            T.WL("欠測値の推定");
            double s = 0;

            for (int i = 0; i < RowNumbers.Length; i++) {
                T.WL("元の値=" + T.R(ReferenceData[i]) + "  推定値=" + T.R(DataMatrix1[RowNumbers[i], ColumnNumbers[i]]));
                // Accumulates squared errors, so the printed residual is the Euclidean distance
                // between the 20 true values and their estimates.
                s += (ReferenceData[i] - DataMatrix1[RowNumbers[i], ColumnNumbers[i]]) * (ReferenceData[i] - DataMatrix1[RowNumbers[i], ColumnNumbers[i]]);
            }
            T.WL("残差=" + Math.Sqrt(s));

            s1.Dispose();
            s2.Dispose();
            T.P("TestStat.Test1(): End");
        }

        public void Test2() {
            int DATANUM = 2000;
            int PARAMNUM = 8;

            T.P("TestStat.Test2(): Started");

            VectorDenseDouble RpMu = new VectorDenseDouble(DATANUM);
            MatrixDenseGeneralDouble DataMatrix1 = new MatrixDenseGeneralDouble(DATANUM, PARAMNUM);

            for (int tp = 1; tp <= PARAMNUM; tp++) {
                RandomNumber r = new RandomNumber(RandomNumber.GENERATOR.MT2203, (uint) (7777 + tp));
                // Odd columns are Gaussian with mean 0 and last argument tp. Even columns are
                // binomial with DATANUM trials and probability 0.5. RpMu is reused as the buffer
                // for every column.
                if (tp % 2 == 1) r.GenerateGaussian(RpMu, 0.0, tp);
                else r.GenerateBinomial(RpMu, DATANUM, 0.5);
                DataMatrix1.Columns[tp] = RpMu;
                _Sytator.EQ(DataMatrix1.Columns[tp], RpMu);
            }

            Stat s1 = new Stat(DataMatrix1);

            s1.Computed = Stat.PROPERTIES.ALL;

            s1.ComputeProperties();
            PrintStat("一括計算の結果", s1);
            /*
             * 各パラメータの相関係数行列（母相関係数行列）を調べる。
             */
            MatrixDenseSymmetricDouble Cov = LasyCov(DataMatrix1);
            // Here the reference results are compared with a tolerance of 1e-05.
            T.EQ(Cov, s1.CovarianceMatrix, 1e-05);
            MatrixDenseSymmetricDouble Cor = LasyCor(Cov);
            T.EQ(Cor, s1.CorrelationMatrix, 1e-05);
            T.P("パラメータ化された相関行列", s1.ParameterizeCorrelationMatrix());
            /*
             * 生成したデータの中には、相関関係があるものとないものが混じりあっている。
             * 次に上のデータを分散行列の対角成分をゼロにすえた。
             * c-vecotr=(1,-1,1,-1,...)
             * 偏分散を計算する。
             */
            int n = PARAMNUM / 2;
            VectorDenseInt C = new VectorDenseInt(PARAMNUM);
            MatrixDenseGeneralDouble Cz = new MatrixDenseGeneralDouble(n, n);
            MatrixDenseGeneralDouble Cy = new MatrixDenseGeneralDouble(n, n);
            MatrixDenseGeneralDouble Czy = new MatrixDenseGeneralDouble(n, n);
            MatrixDenseGeneralDouble Czyt = new MatrixDenseGeneralDouble(n, n);
            MatrixDenseSymmetricDouble PartialCov = null;
            MatrixDenseSymmetricDouble PartialCor = null;

            int ss = -1;

            // The sign pattern starts at -1, giving C = (-1, 1, -1, 1, ...). Parameters with C <=
            // 0 (the odd ones) are moved into the leading block below. The library call later
            // receives the same C.
            for (int p = 1; p <= PARAMNUM; p++) {
                C[p] = ss;
                ss *= -1;
            }

            MatrixDenseGeneralDouble CovWork = new MatrixDenseGeneralDouble(PARAMNUM, PARAMNUM);

            CovWork = CovWork + s1.CovarianceMatrix; //行列のコピーコンストラクタは浅い代入です。このままではオリジナルが壊れるので注意。
            int NZ = 0;
            // IV records original column numbers carrying C's sign, (-1, 2, -3, 4, -5, 6, -7, 8),
            // so the permutation applied to CovWork can be followed and printed.
            VectorDenseInt IV = (VectorDenseInt) C.Clone();

            for (int p = 1; p <= IV.Count; p++) {
                IV[p] *= p;
            }
            // Moves every row and column with C <= 0 to the front, swapping rows and columns
            // together so CovWork stays symmetric. Here swaps 2<->3, 3<->5 and 4<->7 leave IV =
            // (-1, -3, -5, -7, 2, 6, 4, 8) and NZ = 4.
            for (int i = 1; i <= PARAMNUM; i++) {
                if (C[i] <= 0) {
                    NZ++;
                    if (i != NZ) {
                        VectorDenseDouble Temp = CovWork.Rows[NZ];
                        int itemp;

                        CovWork.Rows[NZ] = CovWork.Rows[i];
                        CovWork.Rows[i] = Temp;
                        Temp = CovWork.Columns[NZ];
                        CovWork.Columns[NZ] = CovWork.Columns[i];
                        CovWork.Columns[i] = Temp;
                        itemp = IV[NZ];
                        IV[NZ] = IV[i];
                        IV[i] = itemp;
                    }
                }
            }
            // Selection sort of the remaining positions by IV, applying each swap to rows and
            // columns as well. Here only positions 6 and 7 trade places, giving IV = (-1, -3, -5,
            // -7, 2, 4, 6, 8).
            for (int i = NZ + 1; i <= PARAMNUM; i++) {
                int itemp = IV[i];
                int ii = i;

                for (int j = (i + 1); j <= PARAMNUM; j++) {
                    if (itemp > IV[j]) {
                        ii = j;
                        itemp = IV[j];
                    }
                }
                if (ii > i) {
                    itemp = IV[ii];
                    IV[ii] = IV[i];
                    IV[i] = itemp;
                    VectorDenseDouble Temp = CovWork.Rows[ii];

                    CovWork.Rows[ii] = CovWork.Rows[i];
                    CovWork.Rows[i] = Temp;
                    Temp = CovWork.Columns[ii];
                    CovWork.Columns[ii] = CovWork.Columns[i];
                    CovWork.Columns[i] = Temp;
                }
            }
            T.P("並べ替え後の列", IV);
            T.P("並べ替え後の分散共分散行列", CovWork);
            // Splits the reordered matrix into blocks: Cz is the leading NZ x NZ block, Czy the
            // upper-right, Czyt the lower-left and Cy the trailing one. The buffers were sized
            // PARAMNUM / 2, which matches NZ = 4 for this C.
            for (int i = 1; i <= NZ; i++) {
                for (int j = 1; j <= NZ; j++) {
                    Cz[j, i] = CovWork[j, i];
                }
                for (int j = NZ + 1; j <= PARAMNUM; j++) {
                    Czyt[j - NZ, i] = CovWork[j, i];
                }
            }
            for (int i = NZ + 1; i <= PARAMNUM; i++) {
                for (int j = 1; j <= NZ; j++) {
                    Czy[j, i - NZ] = CovWork[j, i];
                }
                for (int j = NZ + 1; j <= PARAMNUM; j++) {
                    Cy[j - NZ, i - NZ] = CovWork[j, i];
                }
            }
            T.P("Cz", Cz);
            T.P("Cy", Cy);
            T.P("Czy", Czy);
            T.P("Czyt", Czyt);

            // Because the covariance is symmetric, the lower-left block must equal the transpose
            // of the upper-right one.
            T.EQ(Czy, Czyt.Transpose());
            LuSolver lus = LuSolver.Create((MatrixDenseGeneralDouble) Cz);

            // The partial covariance of the trailing block given the leading one is the Schur
            // complement Cy - Czyt * Cz^-1 * Czy. Solving with an LU factorization of Cz gives
            // Cz^-1 * Czy without forming the inverse.
            Cy = Cy - Czyt * lus.Solve(Czy);
            T.P("部分分散（計算値）", Cy);
            s1.ComputePartialCovarianceCorrelationMatrix(ref PartialCov, ref PartialCor, C);
            T.P("部分分散", PartialCov);
            T.P("部分相関", PartialCor);
            // Difference between the library's partial covariance and the hand computation; its
            // norm is printed as the residual.
            Cy = PartialCov - Cy;
            T.WL("部分分散の残差：　" + ((_Matrix) Cy).NormE());
            // Rebuilds partial correlations from PartialCov with the same formula as LasyCor,
            // reusing Cy as the buffer, for comparison with PartialCor.
            for (int i = 1; i <= (PARAMNUM / 2); i++) {
                for (int j = 1; j <= (PARAMNUM / 2); j++) {
                    Cy[i, j] = PartialCov[i, j] / Math.Sqrt(PartialCov[i, i] * PartialCov[j, j]);
                }
            }
            Cy = PartialCor - Cy;
            T.WL("部分相関の残差：　" + ((_Matrix) Cy).NormE());

            VectorDenseInt GroupIndex = new VectorDenseInt(DATANUM);
            int nk = 1;

            // Labels rows cyclically with groups 0 to 7. Since 2000 is a multiple of 8, the inner
            // loop ends exactly at DATANUM, giving 250 rows per group.
            while (nk <= DATANUM) {
                for (int k = 0; k < PARAMNUM; k++) {
                    GroupIndex[nk++] = k;
                }
            }
            VectorDenseDouble PooledMeanResult = null;
            MatrixDenseSymmetricDouble PooledCovResult = null;
            MatrixDenseGeneralDouble GroupMeanResult = null;
            MatrixDenseSymmetricDouble[] GroupCovResults = null;

            s1.ComputePooledGroupEstimates(GroupIndex, ref PooledMeanResult,
                ref PooledCovResult, ref GroupMeanResult, ref GroupCovResults);

            T.P("Pooled mean", PooledMeanResult);
            T.P("Pooled Covariance matrix", PooledCovResult);
            T.P("Group means", GroupMeanResult);

            // One covariance matrix per group, stored from index 0, hence i - 1.
            for (int i = 1; i <= PARAMNUM; i++) {
                T.P("Group Covariance matrix[" + i + "]", GroupCovResults[i - 1]);
            }
            T.P("TestStat.Test2(): End");
        }

        /// <summary>
        /// Shows the summary properties of a Stat, skipping the quantile matrix when it is null.
        /// </summary>
        private void PrintStat(String title, Stat s) {
            T.P(title);
            T.P("総和", s.Sum);
            T.P("最小", s.Min);
            T.P("最大", s.Max);
            T.P("平均", s.Mean);
            T.P("分散", s.Variance);
            T.P("分散共分散行列", s.CovarianceMatrix);
            T.P("相関行列", s.CorrelationMatrix);
            if (s.QuantileMatrix != null) {
                T.P("分位値行列(推定値)", s.QuantileMatrix);
            }
        }

    }
    #endregion
}
