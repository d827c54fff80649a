/*
 * Fits a three-parameter logistic curve to 15 synthetic points twice: once through a function
 * loaded from a native DLL and once through a managed delegate. Each time it solves first without
 * bounds and then with box bounds. The data points reach the residual function through the
 * equation object's TagComplex. Each solve leaves its answer in X, which is passed back through
 * ComputeEquations to recompute the residuals at that result.
 */
using System;
using System.Numerics;
using System.Runtime.InteropServices;

namespace Examples {
    using Sytator;

    /// <summary>
    /// TestNonlinearEq クラスの動作テスト
    /// </summary>
    internal class TestNonlinearEq {
        /// <summary>
        /// ネイティブDLLで定義された関数
        /// </summary>
        /// <param name="st">文字列</param>
        /// <param name="p">Sytator オブジェクトへのポインタ</param>
        /// <param name="v">整数値</param>
        /// <returns>処理結果</returns>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int NativeTest(String st, long p, int v);

        #region 内部使用メソッド
        /// <summary>
        /// Residual callback: each point is a complex number with the abscissa t in the real part
        /// and the observed y in the imaginary part, and F[i] = y - X1 / (1 + X2 * exp(-X3 * t)).
        /// </summary>
        private void Logistic(NonlinearEquations eq, VectorDenseDouble F, VectorDenseDouble X) {
            VectorDenseComplex TS = eq.TagComplex;

            for (int i = F.LBound; i <= F.UBound; i++) {
                F[i] = TS[i].Imaginary - X[1] / (1 + X[2] * Math.Exp(-X[3] * TS[i].Real));
            }

        }

        private void TestNonlinearEqs(String Title, NonlinearEquations eq) {
            int m = 3;
            int n = 15;
            VectorDenseDouble F = new VectorDenseDouble(n);
            VectorDenseDouble X = new VectorDenseDouble(m);
            VectorDenseComplex TS = new VectorDenseComplex(n);
            double a = 99.0, b = 60.0, c = 0.6;

            T.P(Title);
            for (int i = 1; i <= TS.Count; i++) {
                // The points follow the same logistic with parameters 99, 60 and 0.6, so the
                // unbounded fit can reach zero residual; for i = 1, 60*exp(-0.6) ≈ 32.93 and y ≈
                // 99 / 33.93 ≈ 2.92.
                TS[i] = new Complex(i, a / (1 + b * Math.Exp(-c * i)));
            }
            eq.TagComplex = TS;  // ユーザーが使用者が自由に使えるタグ
            
            X[1] = 90.0;
            X[2] = 65.0;
            X[3] = 1.0;
            /*
             * 境界条件無しの解
             */
            T.P("Initial X", X);
            T.P("境界条件無しの解（関数値の二乗和はゼロ）");
            // Resetting the counter makes the printed call count belong to this solve only.
            eq.CallCounter = 0;
            eq.MinimizeNorm(X, F);
            T.P("Final X", X);
            T.P("Initial norm=" + eq.InitialNorm);
            T.P("Final norm=" + eq.FinalNorm);
            T.P("Iterations=" + eq.IterationCount);
            T.P("Call count=" + eq.CallCounter);
            T.P("Stop Condition=" + eq.StopCondition);
            // Recomputes the residuals at the returned X so that their norm and values reflect the
            // final parameters.
            eq.ComputeEquations(F, X);
            T.P("F.Norm=" + ((_Vector) F).Norm2());
            T.P("残差：", F);

            /*
             * 境界条件付きの解
             */
            X[1] = 90.0;
            X[2] = 65.0;
            X[3] = 1.0;
            VectorDenseDouble x_lb = new VectorDenseDouble(m);
            VectorDenseDouble x_ub = new VectorDenseDouble(m);
            // The bounds for X1 (89..98) and X2 (61..66) leave out the true values 99 and 60,
            // so the bounded optimum cannot reach a zero residual.
            x_lb[1] = 89.0;
            x_ub[1] = 98.0;
            x_lb[2] = 61.0;
            x_ub[2] = 66.0;
            // The X3 range 0.5..1.1 does contain the true value 0.6.
            x_lb[3] = 0.5;
            x_ub[3] = 1.1;

            T.P("境界条件付きの解（関数値の二乗和は非ゼロ）");
            eq.CallCounter = 0;
            eq.MinimizeNorm(X, x_lb, x_ub, F);
            T.P(" x の下限", x_lb);
            T.P(" x の上限", x_ub);
            T.P("Final X", X);
            T.P("Initial norm=" + eq.InitialNorm);
            T.P("Final norm=" + eq.FinalNorm);
            T.P("Iterations=" + eq.IterationCount);
            T.P("Call count=" + eq.CallCounter);
            T.P("Stop Condition=" + eq.StopCondition);
            eq.ComputeEquations(F, X); 
            T.P("F.Norm=" + ((_Vector) F).Norm2());
            T.P("残差：", F);
        }
        #endregion

        /// <summary>
        /// 動作テスト
        /// </summary>
        public void Test() {
            NativeDll dll = new NativeDll("UserNative.Dll", "OnLoad");
            // eq1 uses the DLL function named Logistic and eq2 wraps the managed Logistic method,
            // so both runs below fit the same model from the same start.
            NonlinearEquations eq1 = new NonlinearEquations("Logistic", dll);
            NonlinearEquations eq2 = new NonlinearEquations(new NonlinearEquations.ComputeEquationsAt(Logistic));
            IntPtr handle = dll.GetFunctionPtr("NativeTest");
            // The exported NativeTest entry is bound to the Cdecl delegate declared above so that
            // it can be called directly.
            NativeTest fn = (NativeTest) Marshal.GetDelegateForFunctionPointer(handle, typeof (NativeTest));
            VectorDenseDouble v = new VectorDenseDouble(2);

            v[2] = 2.222;
            // Only v[2] is set; the native function receives the Sytator handle of v rather than its
            // data.
            T.P("ネイティブDLLで定義された関数(NativeTest)の直接呼び出し:" + fn("This is a test です", v.SytatorHandle, 2));
            TestNonlinearEqs("ネイティブ DLL によるパラメータ推定", eq1);
            TestNonlinearEqs("delegate によるパラメータ推定", eq2);
        }
    } // TestNonlinearEq
}
