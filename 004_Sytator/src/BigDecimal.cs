/*
 * Wraps a native multi-precision decimal, held by the numeric handle m_gmsl, as a .NET number with
 * arithmetic, comparison, rounding and formatting. Each arithmetic method first sizes its result
 * buffer through Reset, using digit counts taken from the operands. It then calls the native
 * routine and passes the return code to B, which turns error codes into MException, and NaN or
 * infinity too when RaiseException is set. The static constructor sets DOUBLE_FIG and BASE_FIG,
 * which every sizing rule adds in. Rounding mode lives in the native library and is shared by all
 * instances.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Sytator
{
	/// <summary>
	/// 多倍長演算クラス「BigDecimal」
	/// </summary>
	public class BigDecimal:_Sytator
	{
        /* 戻り値 意味一覧 */
        /// <summary>
        /// エラータイプ（想定してないケース）
        /// </summary>
        internal static int VP_ERROR_BAD_STRING = -999;

        /// <summary>
        /// エラータイプ（想定してないケース）
        /// </summary>
        internal static int VP_ERROR_BAD_LEFT = -99;

        /// <summary>
        /// エラータイプ（繰り返し計算の収束失敗）
        /// </summary>
        internal static int VP_ERROR_NOT_CONVERGED = -9;

        /* 非数値数値一覧 */
        /// <summary>
        /// 非数値数値種類（エラーの発生を確認しない場合でも、この非数値(NaN)の発生に留意が必要です。）
        /// </summary>
        public enum DECIMAL_TYPE
        {
            /// <summary>
            /// 非数値（Not a Number）
            /// </summary>
            NaN = 0,
            /// <summary>
            /// The sign of each code matches the sign of the value and its magnitude gives the
            /// kind: 1 is zero, 2 is finite and 3 is infinite. Abs relies on this by treating any
            /// code below zero as negative, and CheckInfinity reduces the code to ±1 with
            /// Math.Sign. NaN is 0, so it is never treated as negative.
            /// </summary>
            POSITIVE_ZERO = 1,
            NEGATIVE_ZERO = -1,
            POSITIVE_NUMBER = 2,
            NEGATIVE_NUMBER = -2,
            POSITIVE_INFINITY = 3,
            NEGATIVE_INFINITY = -3
        }

        /// <summary>
        /// 浮動小数点数内部表現用
        /// </summary>
        internal struct FRACTION
        {
            public double value;
            public int exponent;
            public int shifted;
        }

        /// <summary>
        /// 丸めの方法を示す列挙型
        /// </summary>
        public enum ROUND_MODE
        {
            /// <summary>ゼロから遠ざかるように丸める</summary>
            UP = 1,
            /// <summary>ゼロに近づくように丸める</summary>
            DOWN = 2,
            /// <summary>近い方の数字に丸める。等距離の場合は大きな数へ丸める</summary>
            HALF_UP = 3,
            /// <summary>近い方の数字に丸める。等距離の場合は小さな数へ丸める</summary>
            HALF_DOWN = 4,
            /// <summary>正の無限大へ丸める</summary>
            CEIL = 5,
            /// <summary>負の無限大へ丸める</summary>
            FLOOR = 6,
            /// <summary>近い方の数字に丸める。等距離の場合はゼロから遠ざかるように丸める</summary>
            HALF_EVEN = 7
        }


        /// <summary>
        /// Every native entry point here identifies a number by the 64-bit handle VpAllocReal
        /// returns. A handle of 0 means no buffer, which Dispose and Clone test for.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "VpAllocReal")]
        internal static extern long VpAllocReal(int mx);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpFreeReal")]
        internal static extern void VpFreeReal(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpBaseFig")]
        internal static extern int VpBaseFig();

        [DllImport("Sytator.C++.dll", EntryPoint = "VpBase")]
        internal static extern int VpBase();

        [DllImport("Sytator.C++.dll", EntryPoint = "VpMaxPrec")]
        internal static extern int VpMaxPrec(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpPrec")]
        internal static extern int VpPrec(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpExponent")]
        internal static extern int VpExponent(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpDigits")]
        internal static extern int VpDigits(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpNegate")]
        internal static extern void VpNegate(long p);

        /// <summary>
        /// Called with action 0 to read the DECIMAL_TYPE code, and by Abs with action 1 on a value
        /// whose code is negative.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "VpValueType")]
        internal static extern int VpValueType(long p, int action);

        /// <summary>
        /// Receives ASCII bytes ending in a NUL byte, which the constructors append to the text.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "VpFromString")]
        internal static extern int VpFromString(long p, byte[] szVal);

        /// <summary>
        /// ToString calls this twice: first with a null buffer to get the length needed, then with
        /// a buffer of that length to receive the text.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "VpToString")]
        internal static extern int VpToString(long p, byte[] fmt, byte[] szVal);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpClone")]
        internal static extern long VpClone(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpGetRoundMode")]
        internal static extern int VpGetRoundMode();

        [DllImport("Sytator.C++.dll", EntryPoint = "VpSetRoundMode")]
        internal static extern int VpSetRoundMode(int m);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpMidRound")]
        internal static extern void VpMidRound(long p, int f, int nf);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpLeftRound")]
        internal static extern void VpLeftRound(long y, int f, int nf);

        /// <summary>
        /// Callers pass operation 1 for addition and -1 for subtraction; ixRound is the caller's
        /// own digit limit, which may be 0.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "VpAddSub")]
        internal static extern int VpAddSub(long pc, long pa, long pb, int operation, int ixRound);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpMult")]
        internal static extern int VpMult(long c, long a, long b, int ixRound);

        /// <summary>
        /// Writes the quotient into pc and the remainder into pr, so Div checks that the two
        /// handles differ before calling.
        /// </summary>
        [DllImport("Sytator.C++.dll", EntryPoint = "VpDivd")]
        internal static extern int VpDivd(long pc, long pr, long pa, long pb, int ixRound);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpComp")]
        internal static extern int VpComp(long pa, long pb);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpVtoD")]
        internal static extern BigDecimal.FRACTION VpVtoD(long p);

        [DllImport("Sytator.C++.dll", EntryPoint = "VpSqrt")]
        internal static extern int VpSqrt(long py, long px, int ixRound);  /* y=SQRT(x) */


        /// <summary>
        /// 数値演算での不正値時や等価の場合等に発生する例外の有効/無効設定。
        /// 有効=true、無効=false(初期値)
        /// </summary>
        public static bool RaiseException
        {
            // The flag is static, so switching it changes error behaviour for every BigDecimal at
            // once, including B, Compare and the ordering operators.
            get { return gRaise; }
            set { gRaise = value; }
        }



        //------------------------------------------------------
        // クラス COpUnit から移植したメソッド
        //------------------------------------------------------

        /// <summary>
        /// 符号を反転する
        /// </summary>
        /// <param name="v">多倍長浮動小数点実数クラスBigDecimalのインスタンス</param>
        public static void Negate(BigDecimal v)
        {
            // Changes the given instance in place; the unary minus operator clones first instead.
            VpNegate(v.m_gmsl);
        }


        /// <summary>
        /// 最大浮動小数点数（IEEE-1596に準拠したフォーマットの絶対値）を生成
        /// <seealso cref="MinDouble"/>
        /// </summary>
        public static BigDecimal MaxDouble
        {
            // A clone is returned so that in-place calls such as Negate or the static PointRound
            // cannot alter the value cached by the static constructor.
            get { return gDoubleMax.Clone(); }
        }

        /// <summary>
        /// 多倍長の浮動型小数[0]を返す静的プロパティ
        /// </summary>
        public static BigDecimal Zero
        {
            // Each read parses the text again and returns a new instance, so callers may change or
            // dispose it freely; the same holds for One, Two, Three, Ten and Pt5.
            get { return new BigDecimal("0"); }
        }

        /// <summary>
        /// 多倍長の浮動型小数[1]を返す静的プロパティ
        /// </summary>
        public static BigDecimal One
        {
            get { return new BigDecimal("1"); }
        }
        
        /// <summary>
        /// 多倍長の浮動型小数[2]を返す静的プロパティ
        /// </summary>
        public static BigDecimal Two
        {
            get { return new BigDecimal("2"); }
        }

        /// <summary>
        /// 多倍長の浮動型小数[3]を返す静的プロパティ
        /// </summary>
        public static BigDecimal Three
        {
            get { return new BigDecimal("3"); }
        }

        /// <summary>
        /// 多倍長の浮動型小数[10]を返す静的プロパティ
        /// </summary>
        public static BigDecimal Ten
        {
            get { return new BigDecimal("10"); }
        }
        
        /// <summary>
        /// 多倍長の浮動型小数[0.5]を返す静的プロパティ
        /// </summary>
        public static BigDecimal Pt5
        {
            get { return new BigDecimal("0.5"); }
        }

        /// <summary>
        /// 浮動小数点数が非数（NaN）であるかを確認する。非数のとき１、非数でないときは０を戻す。
        /// 【注】.NET用に命名を修正しています（戻り値の定義は変更後の定義を採用しています）
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>VpIsNaN（非数のとき１、非数でないときは０）</returns>
        public static int CheckNaN(BigDecimal v)
        {
            // The type code is read from the native value on every call; nothing is cached on the
            // instance.
            DECIMAL_TYPE vv = v.ValueType;

            // Only the NaN code gives 1; IsNaN below makes the same test but returns a bool.
            if (vv != DECIMAL_TYPE.NaN)
            {
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// 浮動小数点数が非数（NaN）」か調べる。非数の時は true 、非数でない時は false を戻す。
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>VpIsNaN（非数のときは true 、非数でない時は false）</returns>
        public static bool IsNaN(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            if (vv != DECIMAL_TYPE.NaN)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// 浮動小数点数型のインスタンスがゼロか調べる。正の０のとき１、負の０のとき－１、ゼロでないときは０を戻す。
        /// 【注】.NET用に命名を修正しています（戻り値の定義は変更後の定義を採用しています）
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>0=ゼロではない、1=正の０、-1=負の０</returns>
        public static int CheckZero(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            // The returned numbers are the enum codes themselves, so positive zero gives 1 and
            // negative zero gives -1. NaN, infinities and finite nonzero values all give 0.
            if (vv == DECIMAL_TYPE.POSITIVE_ZERO) return (int)DECIMAL_TYPE.POSITIVE_ZERO;
            if (vv == DECIMAL_TYPE.NEGATIVE_ZERO) return (int)DECIMAL_TYPE.NEGATIVE_ZERO;

            return 0;
        }

        /// <summary>
        /// 浮動小数点数型のインスタンスがゼロか調べる。正の０あるいは、負の０ならtrueを戻す。
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>ゼロのとき true</returns>
        public static bool IsZero(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            if (vv == DECIMAL_TYPE.POSITIVE_ZERO || vv == DECIMAL_TYPE.NEGATIVE_ZERO)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 浮動小数点数型のインスタンスがゼロではない実数であるか会数（NaN）で水か無きを調べる。
        /// ゼロ、無限、非数の時は０、ゼロではない実数の時は設定されている値を戻す。
        /// 【注】.NET用に命名を修正しています（戻り値の定義は変更後の定義を採用しています）
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>VpIsNumber</returns>
        public static int CheckNumber(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            // Only the two finite nonzero codes pass this test; zeros, infinities and NaN give 0.
            if (vv != DECIMAL_TYPE.NEGATIVE_NUMBER && vv != DECIMAL_TYPE.POSITIVE_NUMBER)
            {
                return 0;
            }
            else
            {
                // For a nonzero finite number this returns ±2.
                return (int)vv;
            }
        }

        /// <summary>
        /// 浮動小数点数型のインスタンスがゼロではない実数であるか会数（NaN）で水か無きを調べる。
        /// ゼロ、無限、非数の時は０、ゼロではない実数の時はtrueを戻す。
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>数値のとき true</returns>
        public static bool IsNumber(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            if (vv != DECIMAL_TYPE.NEGATIVE_NUMBER && vv != DECIMAL_TYPE.POSITIVE_NUMBER)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        
        /// <summary>
        /// 浮動小数点数型のインスタンスが無限大出あるかを調べる。正の無限大今日級の時は１、負の無限大の時は－１、無限大でない時は０戻す
        /// 【注】.NET用に命名を修正しています（戻り値の定義は変更後の定義を採用しています）
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>VpIsInfinity</returns>
        public static int CheckInfinity(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            // Zeros, finite numbers and NaN all give 0 here.
            if (vv != DECIMAL_TYPE.NEGATIVE_INFINITY && vv != DECIMAL_TYPE.POSITIVE_INFINITY)
            {
                return 0;
            }
            else
            {
                // The sign of the infinity: 1 or -1.
                return Math.Sign((int)vv);
            }
        }

        /// <summary>
        /// 浮動小数点数型のインスタンスが無限大であれば、trueを戻す。
        /// </summary>
        /// <param name="v">浮動小数点数型のインスタンス</param>
        /// <returns>無限大のとき true</returns>
        public static bool IsInfinity(BigDecimal v)
        {
            DECIMAL_TYPE vv = v.ValueType;

            if (vv == DECIMAL_TYPE.NEGATIVE_INFINITY || vv == DECIMAL_TYPE.POSITIVE_INFINITY)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 最小浮動小数点数（IEEE-1596に準拠したフォーマットの絶対値）を生成
        /// 【本来の定義 ⇒ VP_DOUBLE_MIN=4.94065645841247E-324】
        /// <seealso cref="MaxDouble"/>
        /// </summary>
        public static BigDecimal MinDouble
        {
            // A fresh clone each time, for the same reason as MaxDouble.
            get { return gDoubleMin.Clone(); }
        }

        /// <summary>
        /// このクラスで多倍長計算される際の計算フォーマット。0 は無条件で倍精度実数以上の多倍長算法を採用する。特別値はマイナスに割り振ること。
        /// ユーザー側で未設定の場合は、0 で初期化されているが、いつでも値の設定変更は可能である。
        /// ※MaxDople=1.79769313486232E+308（正規表現）=1.7976931348623157 E+308（非正規表現）
        /// ※MinN=4.94065645841247E-324、MinD=4.9406564584124654E-324
        /// 【注】.NET用に命名を修正しています
        /// </summary>
        public static int MaxDigits
        {
            get { return gMaxDigitCount; }
            // A negative value is stored as 0. With 0, Add, Sub, Mul and Div size their results
            // from the operands rather than from a fixed digit count, as their first branches
            // show.
            set { gMaxDigitCount = value > 0 ? value : 0; }
        }

        /// <summary>
        /// この数値の DECIMAL_TYPE を取得する
        /// </summary>
        public DECIMAL_TYPE ValueType
        {
            // Action 0 only queries the value; the cast assumes the native code returns one of the
            // enum values.
            get { return (DECIMAL_TYPE)VpValueType(m_gmsl, 0); }
        }


        //------------------------------------------------------
        // クラス COpUnit から移植した（v.1.0.0.2 で BigDecimal クラスに移行）
        //------------------------------------------------------

        internal static int B(int f)
        {
            // Builds a default message that carries the raw code; for example, code -99 gives a
            // message ending in "(-99)。".
            return B(f, "エラーが発生しました（" + f + ")。");
        }

        internal static int B(int f, string msg)
        {
            // Codes below -10, which cover VP_ERROR_BAD_STRING and VP_ERROR_BAD_LEFT, always throw
            // with the caller's message. VP_ERROR_NOT_CONVERGED also always throws, whatever
            // RaiseException says. NaN (0) and the two infinity codes throw only when
            // RaiseException is on. Every other code passes through.
            if (f < -10)
            {
                MException.Throw(msg);
            }
            else if (f == VP_ERROR_NOT_CONVERGED)
            {
                MException.Throw("繰り返し計算が収束に失敗しました(" + msg + ")。");
            }
            else if (gRaise)
            {
                if (f == (int)DECIMAL_TYPE.NaN)
                {
                    MException.Throw("計算結果が非数値(NaN)になりました(" + msg + ")。");
                }
                else if (f == (int)DECIMAL_TYPE.POSITIVE_INFINITY)
                {
                    MException.Throw("計算結果が無限(Infinity)になりました(" + msg + ")。");
                }
                else if (f == (int)DECIMAL_TYPE.NEGATIVE_INFINITY)
                {
                    MException.Throw("計算結果が無限(-Infinity)になりました(" + msg + ")。");
                }
            }

            // The code is returned unchanged so callers can still inspect it when nothing was
            // thrown.
            return f;
        }

        /// <summary>
        /// x=SQRT(a)
        /// </summary>
        /// <param name="c">平方根の多倍長浮動小数点実数</param>
        /// <param name="a">元数（多倍長浮動小数点実数）</param>
        /// <param name="mx">くり返し計算の上限値</param>
        /// <returns>平方根</returns>
        public static BigDecimal Sqrt(BigDecimal c, BigDecimal a, int mx)
        {
            // n keeps the caller's value, and that is what VpSqrt receives; mx only sizes the
            // result buffer.
            int n = mx;
            // With mx of 0 or less, the size follows the operand: an operand of precision 4 gives
            // mx = 4 * 2 + 1 = 9.
            if (mx <= 0)
            {
                mx = VpPrec(a.m_gmsl) * 2 + 1;
            }

            // Reset adds DOUBLE_FIG - 1 on top of this request. A non-null c is reused, and it is
            // only reallocated when it is too small.
            c = Reset(c, mx + DOUBLE_FIG);
            // The code returned by B is not used here; problems surface only as exceptions.
            B(VpSqrt(c.m_gmsl, a.m_gmsl, n), "Sqrt");

            return c;
        }

        /// <summary>
        /// x=SQRT(a)
        /// </summary>
        /// <param name="c">平方根の多倍長浮動小数点実数</param>
        /// <param name="a">元数（多倍長浮動小数点実数）</param>
        /// <returns>平方根</returns>
        public static BigDecimal Sqrt(BigDecimal c, BigDecimal a)
        {
            return Sqrt(c, a, gMaxDigitCount);
        }

        /// <summary>
        /// x=SQRT(a)
        /// </summary>
        /// <param name="mx">くり返し計算の上限値（未使用のため 0 を設定しておいてください）</param>
        /// <returns>平方根</returns>
        public BigDecimal Sqrt(int mx)
        {
            // Passing null as c makes Reset allocate a new result, so this instance keeps its
            // value.
            return Sqrt((BigDecimal)null, this, mx);
        }

        /// <summary>
        /// x=SQRT(a)
        /// </summary>
        /// <returns>平方根</returns>
        public BigDecimal Sqrt()
        {
            return Sqrt((BigDecimal)null, this, gMaxDigitCount);
        }


        /// <summary>
        /// 倍精度実数型に変換する
        /// </summary>
        /// <param name="exponent">指数</param>
        /// <returns>仮数</returns>
        public static double ToDouble(out int exponent, BigDecimal a)
        {
            // Only value and exponent are passed on; the shifted field of the native result is
            // dropped.
            FRACTION n = VpVtoD(a.m_gmsl);
            exponent = n.exponent;

            return n.value;
        }

        /// <summary>
        /// 倍精度実数型に変換する
        /// </summary>
        /// <param name="exponent">指数</param>
        /// <returns>仮数</returns>
        public double ToDouble(out int exponent)
        {
            FRACTION n = VpVtoD(this.m_gmsl);
            exponent = n.exponent;

            return n.value;
        }


        /// <summary>
        /// 多倍長浮動小数点数の比較
        /// </summary>
        /// <param name="a">比較数１</param>
        /// <param name="b">比較数２</param>
        /// <returns>a = b -> 0、a > b -> 1、a < b -> -1</returns>
        public static int Compare(BigDecimal a, BigDecimal b)
        {
            // When RaiseException is off, null orders below any number: (x, null) gives 1, (null,
            // x) gives -1 and (null, null) gives 0. This lets == and != test against null without
            // throwing.
            if (IsNull(a) || IsNull(b))
            {
                if (gRaise) MException.Throw("null を数値比較に利用することはできません。");

                if (!IsNull(a)) return 1;
                if (!IsNull(b)) return -1;
                if (IsNull(a) && IsNull(b)) return 0;
            }

            int ans = VpComp(a.m_gmsl, b.m_gmsl);
            // 999 is the code this class treats as "cannot be ordered". When RaiseException is off
            // it is returned as is, so callers must check for it themselves, as >= and > do.
            if ((ans == 999) && gRaise)
            {
                MException.Throw("非数(NaN)や無限同士を数値比較に利用することはできません。");
            }

            return ans;
        }

        /// <summary>
        /// 多倍長浮動小数点数の比較
        /// </summary>
        /// <param name="b">比較数２</param>
        /// <returns>a = b -> 0、a > b -> 1、a < b -> -1</returns>
        public int Compare(BigDecimal b)
        {
            // This overload has no null check, so b must not be null.
            int ans = VpComp(this.m_gmsl, b.m_gmsl);
            if ((ans == 999) && gRaise)
            {
                MException.Throw("非数(NaN)や無限同士を数値比較に利用することはできません。");
            }

            return ans;
        }


        //------------------------------------------------------
        // クラスの初期化
        //------------------------------------------------------
        /// <summary>
        /// メンバー変数の初期化
        /// </summary>
        void Init()
        {
            // Marks the object's kind for the shared base type and starts with handle 0, meaning
            // no native buffer yet.
            m_type = SYTATOR_TYPE.TYPE_BIG_DECIMAL;
            m_gmsl = 0;
        }

        /// <summary>
        /// BigDecimal クラスを初期化する。
        /// </summary>
        internal BigDecimal()
        {
            // Leaves the handle at 0; Clone uses this constructor and then sets the handle itself.
            this.Init();
        }

        /// <summary>
        /// BigDecimal クラスを初期化する。
        /// </summary>
        /// <param name="m">有効桁数</param>
        internal BigDecimal(int m)
        {
            this.Init();
            // Zero or negative precision is rejected before anything is allocated.
            if (m <= 0) MException.Throw("有効桁数は１以上を指定してください。指定桁数=" + m);
            m_gmsl = VpAllocReal(m);
        }

        /// <summary>
        /// BigDecimal クラスを初期化する。
        /// 多倍長浮動小数点実数の有効桁数は自動的に InitialValue の文字列の長さになる。
        /// </summary>
        /// <param name="InitialValue">初期値</param>
        public BigDecimal(string InitialValue)
        {
            // Null, empty and blank strings are rejected before Init, so no native buffer exists
            // for them.
            if (InitialValue == null || InitialValue.Trim() == "") MException.Throw("数値文字列を指定してください。");

            this.Init();
            // The precision equals the string length; for example, "0.5" gets 3 digits and
            // "-12345" gets 6.
            m_gmsl = VpAllocReal(InitialValue.Length);
            // The trailing "\0" terminates the bytes for the native parser. Any error code it
            // returns goes through B, whose message quotes the input text.
            B(VpFromString(m_gmsl, System.Text.Encoding.ASCII.GetBytes(InitialValue + "\0")), "数値文字列を指定してください（" + InitialValue + "）");
        }

        /// <summary>
        /// BigDecimal クラスを初期化する。
        /// 多倍長浮動小数点実数の有効桁数は mx になる。
        /// </summary>
        /// <param name="InitialValue">初期値</param>
        internal BigDecimal(string InitialValue, int mx)
        {
            this.Init();
            if (mx <= 0) MException.Throw("有効桁数は１以上を指定してください。指定桁数=" + mx);
            // Here the buffer size comes from mx rather than from the length of the text.
            m_gmsl = VpAllocReal(mx);
            B(VpFromString(m_gmsl, System.Text.Encoding.ASCII.GetBytes(InitialValue + "\0")), "数値文字列を指定してください（" + InitialValue + "）");
        }


        //------------------------------------------------------
        // クラスの解放
        //------------------------------------------------------
        /// <summary>
        /// 文字列に変換
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // The format is a fixed string, and the first call, with a null buffer, returns the
            // size to allocate.
            int len = VpToString(this.m_gmsl, System.Text.Encoding.ASCII.GetBytes(" E 10"), null);
            byte[] result = new byte[len];
            VpToString(this.m_gmsl, System.Text.Encoding.ASCII.GetBytes(" E 10"), result);

            // Trailing NUL bytes are trimmed. For example, an 8-byte buffer holding "1.5E1" and
            // three zeros stops len at index 4, so five characters are decoded. If every byte is
            // zero, len ends at -1 and an empty string results.
            while (--len >= 0)
            {
                if (result[len] != 0) break;
            }

            return System.Text.Encoding.ASCII.GetString(result, 0, len + 1);
        }

        /// <summary>
        /// 文字列に変換
        /// </summary>
        /// <returns>文字列</returns>
        public string ToString(string format)
        {
            // Five spaces are appended to the caller's format before encoding; the rest follows
            // the same two-call pattern as ToString().
            format = format + "     ";

            int len = VpToString(this.m_gmsl, System.Text.Encoding.ASCII.GetBytes(format), null);
            byte[] result = new byte[len];
            VpToString(this.m_gmsl, System.Text.Encoding.ASCII.GetBytes(format), result);

            while (--len >= 0)
            {
                if (result[len] != 0) break;
            }

            return System.Text.Encoding.ASCII.GetString(result, 0, len + 1);
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~BigDecimal()
        {
            // The finalizer frees the native buffer only if Dispose has not already cleared the
            // handle.
            Dispose();
        }

        /// <summary>
        /// リソースを解放する
        /// </summary>
        public override void Dispose()
        {
            // Clearing the handle after freeing it makes any later call, such as the finalizer
            // after an explicit Dispose, skip VpFreeReal.
            if (m_gmsl != 0) VpFreeReal(m_gmsl);
            m_gmsl = 0;
            base.Dispose();
        }

        /// <summary>
        /// 多倍長型多倍長浮動小数点数のクローンを作る
        /// </summary>
        /// <returns>クローン</returns>
        public BigDecimal Clone()
        {
            // The parameterless constructor allocates nothing, so the only buffer is the one
            // VpClone returns.
            BigDecimal ans = new BigDecimal();

            ans.m_gmsl = VpClone(this.m_gmsl);
            // A returned handle of 0 is treated as an out-of-memory failure and thrown whatever
            // RaiseException says.
            if (ans.m_gmsl == 0)
            {
                MException.Throw("BigDecimal.Clone()に失敗しました（メモリー不足です）。");
            }


            return ans;
        }

        public static BigDecimal Parse(string val)
        {
            // Behaves exactly like the string constructor, so it throws MException for null or
            // blank text and for error codes reported while parsing.
            return new BigDecimal(val);
        }

        public static bool TryParse(out BigDecimal obj, string val)
        {
            bool b = false;

            // Any exception from the constructor is caught, so false covers both invalid text and
            // native failures, and obj is then null.
            try
            {
                obj = new BigDecimal(val);
                b = true;
            }
            catch
            {
                obj = null;
            }

            return b;
        }

        //------------------------------------------------------
        // メンバー関数
        //------------------------------------------------------
        internal int Base()
        {
            return VpBase();
        }
        
        //------------------------------------------------------
        // static メンバー関数
        //------------------------------------------------------
        internal static bool IsNull(BigDecimal v)
        {
            // The cast to object avoids the overloaded ==, which calls Compare, which would call
            // IsNull again.
            return (object)v == null ? true : false;
        }

        internal static BigDecimal Reset(BigDecimal v, int mx /*有効桁数*/)
        {
            /* 計算において、要素が 0 で計算された場合に、結果[値]が非数になるのを防ぐため、セーフティマージンとして
               倍精度データ数 DOUBLE_FIG を加算する。＜2015.12.01＞
               ※これにより、要素値次第で、計算結果の乗算位置（有効桁）が微妙にバックするのが起き得る。
            */
            mx += DOUBLE_FIG - 1;

            // A null v gets a new buffer. An existing v is reallocated only when its maximum
            // precision is below the request; otherwise its buffer is kept.
            if (IsNull(v))
            {   /* セットされていなければ新規に割り当て */
                v = new BigDecimal(mx);
            }
            else if (mx > VpMaxPrec(v.m_gmsl))
            {   /* 領域不足のとき。*//* 精度に見合ったサイズに再定義。*/
                // The old buffer is freed before the new one is allocated. The same object is
                // returned, so other references to v see the new handle.
                VpFreeReal(v.m_gmsl);
                v.m_gmsl = VpAllocReal(mx);
            }

            return v;
        }
        

        /// <summary>
        /// 演算時の丸め方法
        /// </summary>
        public static BigDecimal.ROUND_MODE RoundMode
        {
            get
            {
                // The mode is kept by the native library rather than per instance, so setting it
                // affects every later call that uses the default mode.
                return (BigDecimal.ROUND_MODE)VpGetRoundMode();
            }

            set
            {
                VpSetRoundMode((int)value);
            }
        }
        
        /// <summary>
        /// 浮動小数点数型の指数を戻す。
        /// </summary>
        /// <param name="a">浮動小数点数型</param>
        /// <returns>指数</returns>
        public static int Exponent(BigDecimal a)
        {
            return VpExponent(a.m_gmsl);
        }

        /// <summary>
        /// 浮動小数点数型の指数を戻す。
        /// </summary>
        /// <returns>指数</returns>
        public int Exponent()
        {
            return VpExponent(this.m_gmsl);
        }
        
        /// <summary>
		/// 浮動小数点数型の有効桁数を戻す。
		/// 
		/// 【注】.NET用に命名を修正しています
        /// </summary>
        public static int DigitCount(BigDecimal a)
        {
            return VpDigits(a.m_gmsl);
        }

        /// <summary>
        /// 浮動小数点数型の有効桁数を戻す。
        /// 
        /// 【注】.NET用に命名を修正しています
        /// </summary>
        public int DigitCount()
        {
            return VpDigits(this.m_gmsl);
        }
        
        /// <summary>
        /// 少数部の丸め（丸める位置 pos の設定の際に、少数部の一の位は -1、十の位は -2、百の位は -3 のように設定）。
        /// 
        /// 【注】事前に丸める桁位置を決めておかなければいけない。たとえば、整数部で丸めようとすると、小数部の桁数が０になり、整数が丸め対象となる点に留意
        /// </summary>
        /// <param name="p">浮動小数点インスタンス</param>
        /// <param name="pos">丸める位置</param>
        /// <param name="mode">丸め方法</param>
        public static void PointRound(BigDecimal p, int pos, BigDecimal.ROUND_MODE mode)
        {
            // The static overloads round p in place, while the instance overloads work on a clone.
            VpMidRound(p.m_gmsl,(int)mode, pos);
        }

        /// <summary>
        /// 少数部の丸め（丸める位置 pos の設定の際に、少数部の一の位は -1、十の位は -2、百の位は -3 のように設定）。
        /// 丸め方法は、静的フィールド変数 RoundMode を利用する。
        /// </summary>
        /// <param name="p">浮動小数点インスタンス</param>
        /// <param name="pos">丸める位置</param>
        public static void PointRound(BigDecimal p, int pos)
        {
            // The current global mode is read at call time.
            VpMidRound(p.m_gmsl, VpGetRoundMode(), pos);
        }
        
        /// <summary>
        /// 少数部の丸め（丸める位置 pos の設定の際に、少数部の一の位は -1、十の位は -2、百の位は -3 のように設定）。
        /// 
        /// 【注】事前に丸める桁位置を決めておかなければいけない。たとえば、整数部で丸めようとすると、小数部の桁数が０になり、整数が丸め対象となる点に留意
        /// 【注】現インスタンスのクローンを作り、丸めを行う。丸めでは配分演算を行うので、一旦生成するのが目的。
        /// </summary>
        /// <param name="pos">丸める位置</param>
        /// <param name="mode">丸め方法</param>
        public BigDecimal PointRound(int pos, BigDecimal.ROUND_MODE mode)
        {
            // Rounding a clone leaves this instance unchanged.
            BigDecimal p = this.Clone();
            VpMidRound(p.m_gmsl, (int)mode, pos);

            return p;
        }

        /// <summary>
        /// 少数部の丸め（丸める位置 pos の設定の際に、少数部の一の位は -1、十の位は -2、百の位は -3 のように設定）。
        /// 丸め方法は、静的フィールド変数 RoundMode を利用する。
        /// </summary>
        /// <param name="pos">丸める位置</param>
        public BigDecimal PointRound(int pos)
        {
            // The default mode is read from RoundMode when the call is made.
            return this.PointRound(pos, BigDecimal.RoundMode);
        }
        
        /// <summary>
        /// 全体の桁数の丸め
        /// 
        /// 【注】事前に丸める桁数を決めておかなくてはいけない。たとえば、1234 を 10 桁で丸めることが指定された場合は、置き換え対象がない。
        /// </summary>
        /// <param name="p">浮動小数点インスタンス</param>
        /// <param name="n">桁数</param>
        /// <param name="mode">丸め方法</param>
        public static void LengthRound(BigDecimal p, int n, BigDecimal.ROUND_MODE mode)
        {
            // Note the native argument order: the mode first, then the digit count.
            VpLeftRound(p.m_gmsl, (int)mode, n);
        }

        /// <summary>
        /// 全体の桁数の丸め（置き換え方法は、静的フィールド変数 RoundMode を利用）
        /// 
        /// 【注】事前に丸める桁数を決めておかなくてはいけない。たとえば、1234 を 10 桁で丸めることが指定された場合は、置き換え対象がない。
        /// </summary>
        /// <param name="p">浮動小数点インスタンス</param>
        /// <param name="n">桁数</param>
        public static void LengthRound(BigDecimal p, int n)
        {
            VpLeftRound(p.m_gmsl, VpGetRoundMode(), n);
        }
        
        /// <summary>
        /// 全体の桁数の丸め
        /// 
        /// 【注】事前に丸める桁数を決めておかなくてはいけない。たとえば、1234 を 10 桁で丸めることが指定された場合は、置き換え対象がない。
        /// 【注】現インスタンスのクローンを作り、丸めを行う。丸めでは配分演算を行うので、一旦生成するのが目的。
        /// </summary>
        /// <param name="n">桁数</param>
        /// <param name="mode">丸め方法</param>
        public BigDecimal LengthRound(int n, BigDecimal.ROUND_MODE mode)
        {
            BigDecimal p = this.Clone();
            VpLeftRound(p.m_gmsl, (int)mode, n);

            return p;
        }

        /// <summary>
        /// 全体の桁数の丸め（置き換え方法は、静的フィールド変数 RoundMode を利用）
        /// 
        /// 【注】事前に丸める桁数を決めておかなくてはいけない。たとえば、1234 を 10 桁で丸めることが指定された場合は、置き換え対象がない。
        /// </summary>
        /// <param name="n">桁数</param>
        public BigDecimal LengthRound(int n)
        {
            return LengthRound(n, BigDecimal.RoundMode);
        }
        
        internal static int AddSubPrec(BigDecimal a, BigDecimal b)
        {
            // The buffer must cover the exponent gap plus both precisions plus BASE_FIG + 1. For
            // example, exponents 3 and -2 with precisions 2 and 1 give 5 + 3 + BASE_FIG + 1.
            int mx = Math.Abs(VpExponent(a.m_gmsl) - VpExponent(b.m_gmsl));
            mx += VpPrec(a.m_gmsl) + VpPrec(b.m_gmsl);
            mx += BASE_FIG + 1;

            return mx;
        }

        /// <summary>
        /// 加算
        /// </summary>
        /// <param name="c">多倍長浮動小数点の値（クラスインスタンス=null可）[OUTPUT]</param>
        /// <param name="a">左辺値[IN]</param>
        /// <param name="b">右辺値[IN]</param>
        /// <param name="mx">くり返し計算の上限値（mx > 0 のとき。0 以下のとき、自動計算する）</param>
        /// <returns>演算結果値</returns>
        public static BigDecimal Add(BigDecimal c, BigDecimal a, BigDecimal b, int mx)
        {
            int _mx = AddSubPrec(a, b);

            // A positive mx that is not above the computed need reserves mx + BASE_FIG + 1 digits.
            // Otherwise the computed need is used. With a need of 20, mx of 8 reserves 8 +
            // BASE_FIG + 1, while mx of 0 or 30 reserves 20.
            if (mx <= 0 || (mx > _mx))
            {
                c = Reset(c, _mx);
            }
            else
            {
                c = Reset(c, mx + BASE_FIG + 1);
            }

            // The native routine receives the caller's original mx, which may be 0, as its
            // rounding limit.
            int ans = VpAddSub(c.m_gmsl, a.m_gmsl, b.m_gmsl, 1, mx);
            B(ans, "Add");

            return c;
        }

        /// <summary>
        /// 減算
        /// </summary>
        /// <param name="c">多倍長浮動小数点の値（クラスインスタンス=null可）[OUTPUT]</param>
        /// <param name="a">左辺値[IN]</param>
        /// <param name="b">右辺値[IN]</param>
        /// <param name="mx">くり返し計算の上限値（mx > 0 のとき。0 以下のとき、自動計算する）</param>
        /// <returns>演算結果値</returns>
        public static BigDecimal Sub(BigDecimal c, BigDecimal a, BigDecimal b, int mx)
        {
            int _mx = AddSubPrec(a, b);

            // Sizing is identical to Add; only the operation code -1 passed below differs.
            if (mx <= 0 || (mx > _mx))
            {
                c = Reset(c, _mx);
            }
            else
            {
                c = Reset(c, mx + BASE_FIG + 1);
            }

            int ans = VpAddSub(c.m_gmsl, a.m_gmsl, b.m_gmsl, -1, mx);
            B(ans, "Sub");

            return c;
        }

        /// <summary>
        /// 乗算
        /// </summary>
        /// <param name="c">多倍長浮動小数点の値（クラスインスタンス=null可）[OUTPUT]</param>
        /// <param name="a">左辺値[IN]</param>
        /// <param name="b">右辺値[IN]</param>
        /// <param name="mx">くり返し計算の上限値（mx > 0 のとき。0 以下のとき、自動計算する）</param>
        /// <returns>演算結果値</returns>
        public static BigDecimal Mul(BigDecimal c, BigDecimal a, BigDecimal b, int mx)
        {
            int alen = VpPrec(a.m_gmsl);
            int blen = VpPrec(b.m_gmsl);
            // For example, precisions 3 and 4 give req = 8 + DOUBLE_FIG.
            int req = alen + blen + DOUBLE_FIG + 1;

            // Unlike Add, a larger mx is honoured. An mx below req, including 0, reserves req, and
            // a larger mx reserves mx + DOUBLE_FIG + 1.
            if (mx < req)
            {
                c = Reset(c, req);
            }
            else
            {
                c = Reset(c, mx + DOUBLE_FIG + 1);
            }

            int ans = VpMult(c.m_gmsl, a.m_gmsl, b.m_gmsl, mx);
            B(ans, "Mul");

            return c;
        }

        /// <summary>
        /// 除算
        /// </summary>
        /// <param name="c">多倍長浮動小数点の値（クラスインスタンス=null可）[OUTPUT]</param>
        /// <param name="r">剰余（クラスインスタンス=null可）[OUTPUT]</param>
        /// <param name="a">左辺値[IN]</param>
        /// <param name="b">右辺値[IN]</param>
        /// <param name="mx">くり返し計算の上限値（mx > 0 のとき。0 以下のとき、自動計算する）</param>
        /// <returns>演算結果値</returns>
        public static BigDecimal Div(BigDecimal c, ref BigDecimal r, BigDecimal a, BigDecimal b, int mx)
        {
            // ix keeps the caller's value for VpDivd. An mx below DOUBLE_FIG, including 0, is
            // replaced by a size built from both precisions.
            int ix = mx;
            int c_prc = VpPrec(a.m_gmsl);
            int b_prc = VpPrec(b.m_gmsl);

            if (mx < DOUBLE_FIG)
            {
                // For example, precisions 3 and 2 give mx = 6 + DOUBLE_FIG.
                mx = c_prc + b_prc + DOUBLE_FIG + 1;
            }

            /* 商の多倍長浮動小数点の有効桁数の確保 */
            c = Reset(c, mx);
            
            /* 「剰余結果を戻す多倍長浮動小数点の有効桁数」の算出 */
            int nexp_a = Math.Abs(a.Exponent());
            int nexp_b = Math.Abs(b.Exponent());
            // After these two lines, nexp_a holds the larger absolute exponent and c_prc the
            // larger precision.
            if (nexp_a < nexp_b) nexp_a = nexp_b;
            if (c_prc < b_prc) c_prc = b_prc;
            // For example, mx 20, exponents 4 and -7 and precisions 3 and 5 give (20 + 7 + 5) * 2
            // = 64, plus DOUBLE_FIG + 1.
            int rx = (mx + nexp_a + c_prc) * 2 + DOUBLE_FIG + 1;

            /* 「剰余結果を戻す多倍長浮動小数点」の有効桁数の確保 */
            r = Reset(r, rx);

            /* 商結果用と剰余結果用の多倍長浮動小数点インスタンスのポインタIDは異なっていなければならない */
            if (c.m_gmsl == r.m_gmsl) MException.Throw("商と剰余に同じ変数を指定することはできません。");

			/* 除算 */
            int ans = VpDivd(c.m_gmsl, r.m_gmsl, a.m_gmsl, b.m_gmsl, ix);
            // The remainder reaches the caller through the ref parameter r.
            B(ans, "Div");

            return c;
        }


        /// <summary>
        /// 多倍長浮動小数点二項演算子
        /// </summary>
        /// <param name="a">左辺値</param>
        /// <param name="b">右辺値</param>
        /// <returns>true, false</returns>
        public static bool operator ==(BigDecimal a, BigDecimal b)
        {
            // Because Compare handles null, with RaiseException off a == null is false and null ==
            // null is true; with it on, any null operand throws.
            return (Compare(a, b) == 0);
        }

        public static bool operator !=(BigDecimal a, BigDecimal b)
        {
            return (Compare(a, b) != 0);
        }

        public static bool operator >=(BigDecimal a, BigDecimal b)
        {
            // The ordering operators reject null whatever RaiseException says, unlike == and !=.
            if (IsNull(a) || IsNull(b))
            {
                MException.Throw("null は大小関係の比較に使用できません。");
            }
            // NaN on either side gives false rather than an exception, unless RaiseException is
            // set.
            if (a.ValueType == DECIMAL_TYPE.NaN || b.ValueType == DECIMAL_TYPE.NaN)
            {
                if (gRaise)
                {
                    MException.Throw("非数値（NaN）は大小関係の比較に使用できません。");
                }
                return false;
            }

            // Two infinities do not compare (999): that is false too, as for NaN.
            int ans = Compare(a, b);
            return (ans >= 0 && ans != 999);
        }

        public static bool operator >(BigDecimal a, BigDecimal b)
        {
            if (IsNull(a) || IsNull(b))
            {
                MException.Throw("null は大小関係の比較に使用できません。");
            }
            if (a.ValueType == DECIMAL_TYPE.NaN || b.ValueType == DECIMAL_TYPE.NaN)
            {
                if (gRaise)
                {
                    MException.Throw("非数値（NaN）は大小関係の比較に使用できません。");
                }
                return false;
            }
            int ans = Compare(a, b);
            return (ans > 0 && ans != 999);
        }

        public static bool operator <=(BigDecimal a, BigDecimal b)
        {
            if (IsNull(a) || IsNull(b))
            {
                MException.Throw("null は大小関係の比較に使用できません。");
            }
            if (a.ValueType == DECIMAL_TYPE.NaN || b.ValueType == DECIMAL_TYPE.NaN)
            {
                if (gRaise)
                {
                    MException.Throw("非数値（NaN）は大小関係の比較に使用できません。");
                }
                return false;
            }

            return (Compare(a, b) <= 0);
        }

        public static bool operator <(BigDecimal a, BigDecimal b)
        {
            if (IsNull(a) || IsNull(b))
            {
                MException.Throw("null は大小関係の比較に使用できません。");
            }
            if (a.ValueType == DECIMAL_TYPE.NaN || b.ValueType == DECIMAL_TYPE.NaN)
            {
                if (gRaise)
                {
                    MException.Throw("非数値（NaN）は大小関係の比較に使用できません。");
                }
                return false;
            }

            return (Compare(a, b) < 0);
        }

        /// <summary>
        /// 絶対値の生成
        /// </summary>
        /// <param name="a">多倍長浮動小数点クラスのインスタンス</param>
        /// <returns>絶対値</returns>
        public static BigDecimal Abs(BigDecimal a)
        {
            // The work is done on a clone, so a keeps its sign. Only negative type codes lead to
            // the action-1 call, so NaN, positive zero and positive values come back as plain
            // clones.
            BigDecimal c = a.Clone();
            if (VpValueType(c.m_gmsl, 0) < 0)
            {
                VpValueType(c.m_gmsl, 1);
            }

            return c;
        }

        /// <summary>
        /// 足し算
        /// </summary>
        /// <param name="a">値１</param>
        /// <param name="b">値２</param>
        /// <returns>a + b</returns>
        public static BigDecimal operator +(BigDecimal a, BigDecimal b)  /* NaN=mlp_err もしくはこの結果のインスタンス */
        {
            // MaxDigits of 0 lets Add size the new result from the operands.
            return BigDecimal.Add(null, a, b, BigDecimal.MaxDigits);
        }

        /// <summary>
        /// 符号
        /// </summary>
        /// <param name="a">値</param>
        /// <returns>+a</returns>
        public static BigDecimal operator +(BigDecimal a)
		{
			// The same instance is returned, not a clone, so in-place changes through the result
			// also affect a.
			return a;
		}

        /// <summary>
        /// 引き算
        /// </summary>
        /// <param name="a">値１</param>
        /// <param name="b">値２</param>
        /// <returns>a - b</returns>
        public static BigDecimal operator -(BigDecimal a, BigDecimal b)  /* NaN=mlp_err */
        {
            return BigDecimal.Sub(null, a, b, BigDecimal.MaxDigits);
        }

        /// <summary>
        /// 反転（符号反転）
        /// </summary>
        /// <param name="a">値</param>
        /// <returns>-a</returns>
        public static BigDecimal operator -(BigDecimal a)  /* NaN=mlp_err */
        {
            // The operand is cloned first so that it keeps its own sign.
            BigDecimal ans = a.Clone();
            VpNegate(ans.m_gmsl);

            return ans;
        }
        
        /// <summary>
        /// 掛け算
        /// </summary>
        /// <param name="a">値１</param>
        /// <param name="b">値２</param>
        /// <returns>a * b</returns>
        public static BigDecimal operator *(BigDecimal a, BigDecimal b)  /* NaN=mlp_err */
        {
            return BigDecimal.Mul(null, a, b, BigDecimal.MaxDigits);
        }

        /// <summary>
        /// 割り算
        /// </summary>
        /// <param name="a">値１</param>
        /// <param name="b">値２</param>
        /// <returns>a / b</returns>
        public static BigDecimal operator /(BigDecimal a, BigDecimal b)  /* NaN=mlp_err */
        {
            BigDecimal r = null;
            // Div allocates r for the remainder, and the operator disposes it at once because only
            // the quotient is returned.
            BigDecimal ans = BigDecimal.Div(null, ref r, a, b, BigDecimal.MaxDigits);
            r.Dispose();

            return ans;
        }
        
        /// <summary>
        /// このインスタンスのハッシュコードを戻す
        /// </summary>
        /// <returns>ハッシュコード</returns>
        public override int GetHashCode()
        {
            // The hash comes from the value (leading digits and exponent), so values that Equals
            // finds equal get the same hash whatever their precision.
            int exponent;
            return ToDouble(out exponent).GetHashCode() ^ exponent;
        }

        /// <summary>
        /// オブジェクトのユーザー定義同値比較
        /// </summary>
        /// <param name="obj">比較対象</param>
        /// <returns>等しいとき true</returns>
        public override bool Equals(object obj)
        {
            // VpComp is called directly, so unlike == this never throws. A code of 999 is not 0
            // and gives false, as does any object that is not a BigDecimal, including null.
            if (obj is BigDecimal && VpComp(this.m_gmsl, ((BigDecimal)obj).m_gmsl) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// static メンバー・変数
        /// </summary>
        static bool gRaise = false;
        static BigDecimal gDoubleMin;
        static BigDecimal gDoubleMax;
        /// <summary>
        /// Set to the digit count of the parsed double.MaxValue; Reset, Sqrt, Mul and Div add it as
        /// a margin.
        /// </summary>
        static int DOUBLE_FIG;
        /// <summary>
        /// Set to the value VpBaseFig reports; Add and Sub add it to their buffer size.
        /// </summary>
        static int BASE_FIG;
        static int gMaxDigitCount = 0;  /* 0 で無条件で倍精度実数以上の多倍長算法を採用する。特別値はマイナスに割り振ること。 */


        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static BigDecimal()
        {
            // The field initializers for gRaise and gMaxDigitCount run before this body, so the
            // constructors here run with RaiseException off.
            double tmp = double.Epsilon;
            // The invariant culture keeps the decimal separator a period for the native parser,
            // whatever the thread culture.
            gDoubleMin = new BigDecimal(tmp.ToString(System.Globalization.CultureInfo.InvariantCulture));
            gDoubleMax = new BigDecimal(double.MaxValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // DOUBLE_FIG can only be read after gDoubleMax exists. The string constructor does not
            // call Reset, so building these values while DOUBLE_FIG is still 0 does not depend on
            // it.
            DOUBLE_FIG = BigDecimal.gDoubleMax.DigitCount();
            BASE_FIG = BigDecimal.VpBaseFig();
        }
    }
}
