using System;
using System.Numerics;
using System.Text;
using System.Runtime.InteropServices;

namespace Sytator
{
	/// <summary>
	/// VML 演算抽象クラスです。
	/// </summary>
	public abstract class _VML : _Sytator
	{
        /********************
		 ********************
		 ********************
		 *** Frac Group：小数部取得 ***
		 ********************
		 ********************
		 ********************/
		#region Frac Group：小数部取得
		/* Frac 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlFrac (long a, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Arithmetic Group：四則演算 ***
		 ********************
		 ********************
		 ********************/

		#region Arithmetic Group：四則演算

		/* Add 演算（倍精度実数） */
		/* Add 演算（倍精度複素数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAdd (long a, long b, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlSub (long a, long b, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlMul (long a, long b, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlMulByConj (long a, long b, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlSqr (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlConj (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAbs (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlArg (long a, long y);
		/* LinearFrac 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlLinearFrac (long a, long b, double scale_a, double shift_a, double scale_b, double shift_b, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Power & Root Group：べき乗と累乗根 ***
		 ********************
		 ********************
		 ********************/

		#region Power & Root Group：べき乗と累乗根

		/* Inv 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlInv (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlDiv (long a, long b, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlSqrt (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlInvSqrt (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCbrt (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlInvCbrt (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlPow2o3 (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlPow3o2 (long a, long y);
		/* Pow 演算（倍精度実数 / 倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlPow (long a, long b, long y);
		/* Powx 演算（倍精度実数 / 倍精度準数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlPowx (long a, Complex b, long y);
		/* Hypot */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlHypot (long a, long b, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Exponential & Logarithmic Group：指数関数と対数関数 ***
		 ********************
		 ********************
		 ********************/

		#region Exponential Group：指数関数

		/* Exp 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlExp (long a, long y);
		/* Expm1 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlExpm1 (long a, long y);

		#endregion

		#region Logarithmic Group：対数関数

		/* Ln 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlLn (long a, long y);
		/* Log10 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlLog10 (long a, long y);
		/* Log1p 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlLog1p (long a, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Triangle & ArcTriangle Group：三角関数と逆三角関数 ***
		 ********************
		 ********************
		 ********************/

		#region Triangle Group：三角関数

		/* Cos 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCos (long a, long y);
		/* Sin 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlSin (long a, long y);
		/* SinCos 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlSinCos (long a, long y, long z);
		/* cis 演算（倍精度実数 → 倍精度複素数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCIS (long a, long y);
		/* Tan 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlTan (long a, long y);

		#endregion

		#region ArcTriangle Group：逆三角関数

		/* ACos 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAcos (long a, long y);
		/* ASin 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAsin (long a, long y);
		/* ATan 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAtan (long a, long y);
		/* ATan2 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAtan2 (long a, long b, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Hyperbolic & ArcHyperbolic Group：双曲線関数と逆双曲線関数 ***
		 ********************
		 ********************
		 ********************/

		#region Hyperbolic Group：双曲線関数

		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCosh (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlSinh (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlTanh (long a, long y);

		#endregion

		#region ArcHyperbolic Group：逆双曲線関数

		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAcosh (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAsinh (long a, long y);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlAtanh (long a, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Error & InverseError Group：誤差関数 ***
		 ********************
		 ********************
		 ********************/

		#region Error & InverseError Group：誤差関数

		/* Erf 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlErf (long a, long y);
		/* Erfc 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlErfc (long a, long y);
		/* CdfNorm 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCdfNorm (long a, long y);
		/* ErfInv 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlErfInv (long a, long y);
		/* ErfcInv 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlErfcInv (long a, long y);
		/* CdfNormInv 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCdfNormInv (long a, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Gamma Group：ガンマ関数 ***
		 ********************
		 ********************
		 ********************/

		#region Gamma Group：ガンマ関数

		/* LGamma 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlLGamma (long a, long y);
		/* TGamma 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlTGamma (long a, long y);

		#endregion

		/********************
		 ********************
		 ********************
		 *** Rounding Group：丸め演算 ***
		 ********************
		 ********************
		 ********************/

		#region Rounding Group：丸め演算

		/* Floor 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlFloor (long a, long y);
		/* Ceil 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlCeil (long a, long y);
		/* Trunc 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlTrunc (long a, long y);
		/* Round 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlRound (long a, long y);
		/* NearbyInt 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlNearbyInt (long a, long y);
		/* Rint 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlRint (long a, long y);
		/* Modf 演算（倍精度実数） */
		[DllImport("Sytator.C++.dll")]
		internal static extern int vmlModf (long a, long y, long z);

		#endregion

		/********************
		 ********************
		 ********************
		 *** VSL Convolution & Correlation ：畳込み & 相関計算 ***
		 ********************
		 ********************
		 ********************/

		#region VSL Conv & Correlation：畳込み＆相関計算

		[DllImport("Sytator.C++.dll")]
		internal static extern int vslConv (long x, long y, long z);
		[DllImport("Sytator.C++.dll")]
		internal static extern int vslCorr (long x, long y, long z);

		#endregion

		//<summary>Vector Math Library  (Intel® MKL) の関数です。エラーを報告します。</summary>
		//<param name="e">Code</param>
		//<param name="szVal">エラーの文字列。</param>
		//<returns>エラーを返す。</returns>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGetVmlErrorString (int e, byte[] szVal);

		//<summary>VML の演算を実行した結果をチェックし、エラーが発生した場合は処理を中止して、エラーの内容を出力します。</summary>
		//<param name="s">演算の名前。</param>
		//<param name="e">VML 演算が返した結果。</param>
		private static void V (string s, int e)
		{
			// Any non-zero status from the native call counts as failure. Zero is the only value
			// that lets the caller go on. The status code and its text both go into the exception
			// message, so the raw code is kept even when the text lookup gives little.
			if (e != 0) {
				// The operation name `s` is the only thing that tells one failing call from
				// another in the message. Each wrapper therefore passes its own name, even when
				// several overloads share one native entry point.
				MException.Throw ("_VML 演算 " + s + " でエラーが発生しました（コード=" + e + "," + GetMessage (e) + "）");
			}
		}

		//<summary>Vector Math Library (Intel® MKL) でエラーが発生した際のエラーメッセージを取得する。</summary>
		//<param name="e">MKL 演算の結果を示すコード。</param>
		//<returns>エラーメッセージ。</returns>
		private static string GetMessage (int e)
		{
			// The buffer starts as null on purpose. The first call is a size query, and its return
			// value is taken as the number of bytes the message needs.
			byte[] sz = null;
			int n = SytatorGetVmlErrorString (e, sz);
			// The buffer is sized from the length the first call reported, so the second call has
			// room to write the whole message.
			sz = new byte[n];
			// The second call fills the buffer. Its return value is not used, because the length
			// is already known from the first call.
			SytatorGetVmlErrorString (e, sz);
			// The native side writes bytes in the system default code page. They are converted to
			// UTF-16 first and then read back as a .NET string. Reading them straight as Unicode
			// would pair up the single-byte characters wrongly.
			return System.Text.Encoding.Unicode.GetString (System.Text.Encoding.Convert (System.Text.Encoding.Default, System.Text.Encoding.Unicode, sz));
		}

		/********************
		 ********************
		 ********************
		 *** Frac Group：小数部取得 ***
		 ********************
		 ********************
		 ********************/
		#region Frac Group：小数部取得 #Frac Frac#

		//<summary>ベクトル x の要素の小数部を計算し、x に格納して返します。</summary>
		//<param name="x">入力ベクトル。</param>
		//<returns>x の小数部</returns>
		public static VectorDenseDouble Frac (VectorDenseDouble x)
		{
			// The same handle is passed as source and destination, so the fractional parts replace
			// the input values in place and nothing is allocated.
			V ("Frac", vmlFrac (x.m_gmsl, x.m_gmsl));
			return x;
		}
		//<summary>ベクトル x の要素の小数部を計算し、x に格納して返します。</summary>
		//<param name="x">ベクトル以外の_Array の要素も扱う場合は、 _Array を使用する。</param>
		//<returns>x の小数部</returns>
		public static _Array Frac (_Array x)
		{
			// This overload accepts any _Array, not only vectors, and works in place on its handle
			// the same way as the vector form.
			V ("Frac", vmlFrac (x.m_gmsl, x.m_gmsl));
			return x;
		}
		//<summary>ベクトル x の小数部を計算し、ベクトル y に格納して返します。</summary>
		//<param name="x">入力ベクトル。</param>
		//<param name="y">出力ベクトル。サイズが不足していたら、自動的に拡張。 null を指定すると newでベクトルを生成する。</param>
		//<returns>x の小数部</returns>
		public static VectorDenseDouble Frac (VectorDenseDouble y, VectorDenseDouble x)
		{
			// When the caller's y is null or has fewer elements than x, a new vector the size of x
			// takes its place. This reassigns only the local parameter, so the caller's own
			// variable still holds the old vector and the result must be read from the return
			// value. A y that is already large enough is reused as it is.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			// Input and output handles differ here, so x is left unchanged.
			V ("Frac", vmlFrac (x.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>ベクトル x の要素の小数部を計算し、x に格納して返します。</summary>
		//<param name="x">入力ベクトル。</param>
		//<returns>x の小数部</returns>
		public static VectorDenseComplex Frac (VectorDenseComplex x)
		{
			// In-place form for complex vectors. It goes through the same native entry point as
			// the real form and works on the handle alone.
			V ("Frac", vmlFrac (x.m_gmsl, x.m_gmsl));
			return x;
		}

		//<summary>ベクトル x の要素の小数部を計算し、ベクトル y に格納して返します。</summary>
		//<param name="x">入力ベクトル。</param>
		//<param name="y">出力ベクトル。サイズが不足していたら、自動的に拡張。 null を指定すると newでベクトルを生成する。</param>
		//<returns>x の小数部</returns>
		public static VectorDenseComplex Frac (VectorDenseComplex y, VectorDenseComplex x)
		{
			// Same rule as the real overload: a missing or short y is replaced by a new vector
			// sized from x, and only the returned reference points at it.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Frac", vmlFrac (x.m_gmsl, y.m_gmsl));
			return y;
		}
		#endregion

		#region VSL Conv & Correlation：畳込み & 相関計算

		/* #Convolut 精度：d 使用例 1 #

		C#:

		VML.Convolut (y, x1, x2) ;

		------------------------
		*/

		//<summary>ベクトル X1 と X2 を畳込んで出力します。</summary>
		//<param name="y">畳込んだベクトル。null を指定すると new でベクトルを生成します。</param>
		//<param name="x1">ベクトル X1。ただし y と同じベクトルは使用できません。</param>
		//<param name="x2">ベクトル X2。ただし y と同じベクトルは使用できません。</param>
		//<returns>畳込んだベクトルをかえします。</returns>

		public static VectorDenseDouble Convolut (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Both inputs are checked before their Count is read to size the output. A null here
			// would otherwise fail on the property access with a less descriptive exception.
			if (x1 == null || x2 == null) {
				MException.Throw ("_VML.Convolut() の右辺ベクトルには null の引数を指定できません。");
			}
			// A full linear convolution of lengths n1 and n2 has n1 + n2 - 1 outputs. For example,
			// x1 of 3 elements and x2 of 4 elements need a y of 6. A y shorter than that is
			// replaced. A longer y is kept.
			if (y == null || y.Count < (x1.Count + x2.Count - 1)) {
				y = new VectorDenseDouble (x1.Count + x2.Count - 1);
			}
			// The alias check comes after the allocation step on purpose. A freshly created y can
			// never match an input, so only a caller-supplied y can fail the check. The output
			// must not share storage with an input, because the native routine would overwrite
			// values it still has to read.
			if (object.ReferenceEquals (y, x1) || object.ReferenceEquals (y, x2)) {
				MException.Throw ("_VML.Convolut() には右辺と左辺に同じベクトルを指定できません。");
			}
			// The argument order is first input, second input, then output. This differs from the
			// element-wise wrappers, whose output also comes last but which take only one or two
			// inputs.
			V ("Convolut", vslConv (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>ベクトル X1 と X2 を畳込んで出力します。</summary>
		//<param name="y">畳込んだベクトル。null を指定すると new でベクトルを生成します。</param>
		//<param name="x1">ベクトル X1。ただし y と同じベクトルは使用できません。</param>
		//<param name="x2">ベクトル X2。ただし y と同じベクトルは使用できません。</param>
		//<returns>畳込んだベクトルをかえします。</returns>

		public static VectorDenseComplex Convolut (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// Complex version of the null guard. Count is read right after it, so the guard must
			// stay first.
			if (x1 == null || x2 == null) {
				MException.Throw ("_VML.Convolut() の右辺ベクトルには null の引数を指定できません。");
			}
			// Output length is x1.Count + x2.Count - 1. For example, 5 and 2 complex elements give
			// 6.
			if (y == null || y.Count < (x1.Count + x2.Count - 1)) {
				y = new VectorDenseComplex (x1.Count + x2.Count - 1);
			}
			// The output may not be the same object as either input. The check runs after a
			// possible reallocation, so it only rejects a caller-supplied y.
			if (object.ReferenceEquals (y, x1) || object.ReferenceEquals (y, x2)) {
				MException.Throw ("_VML.Convolut() には右辺と左辺に同じベクトルを指定できません。");
			}
			V ("Convolut", vslConv (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Correlat 精度：d 使用例 1 #

		C#:

		VML.Correlat (y, x1, x2) ;

		------------------------
		*/

		//<summary>ベクトル X1 と X2 の相関出力します。</summary>
		//<param name="y">相関を出力したベクトル。null を指定すると new でベクトルを生成します。</param>
		//<param name="x1">ベクトル X1。ただし y と同じベクトルは使用できません。</param>
		//<param name="x2">ベクトル X2。ただし y と同じベクトルは使用できません。</param>
		//<returns>相関を出力したベクトルをかえします。</returns>

		public static VectorDenseDouble Correlat (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Correlation sizes its output from both inputs, so neither may be null when their
			// counts are read below.
			if (x1 == null || x2 == null) {
				MException.Throw ("_VML.Correlat() の右辺ベクトルには null の引数を指定できません。");
			}
			// The correlation output is sized the same way as the convolution output, n1 + n2 - 1.
			// For example, 4 and 4 elements give 7.
			if (y == null || y.Count < (x1.Count + x2.Count - 1)) {
				y = new VectorDenseDouble (x1.Count + x2.Count - 1);
			}
			// The output must be a separate vector from both inputs for the same reason as in
			// Convolut.
			if (object.ReferenceEquals (y, x1) || object.ReferenceEquals (y, x2)) {
				MException.Throw ("_VML.Correlat() には右辺と左辺に同じベクトルを指定できません。");
			}
			// The native correlation takes the same argument order as the convolution: x1, x2,
			// then the output.
			V ("Correlat", vslCorr (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>ベクトル X1 と X2 の相関出力します。</summary>
		//<param name="y">相関を出力したベクトル。null を指定すると new でベクトルを生成します。</param>
		//<param name="x1">ベクトル X1。ただし y と同じベクトルは使用できません。</param>
		//<param name="x2">ベクトル X2。ただし y と同じベクトルは使用できません。</param>
		//<returns>相関を出力したベクトルをかえします。</returns>

		public static VectorDenseComplex Correlat (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// The complex correlation needs non-null inputs before their counts are used.
			if (x1 == null || x2 == null) {
				MException.Throw ("_VML.Correlat() の右辺ベクトルには null の引数を指定できません。");
			}
			// The complex output length is again n1 + n2 - 1. For example, 2 and 3 elements give
			// 4.
			if (y == null || y.Count < (x1.Count + x2.Count - 1)) {
				y = new VectorDenseComplex (x1.Count + x2.Count - 1);
			}
			// A caller-supplied y equal to x1 or x2 is rejected before any native work runs.
			if (object.ReferenceEquals (y, x1) || object.ReferenceEquals (y, x2)) {
				MException.Throw ("_VML.Correlat() には右辺と左辺に同じベクトルを指定できません。");
			}
			V ("Correlat", vslCorr (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		/********************
		 ********************
		 ********************
		 *** Arithmetic Group：四則演算 ***
		 ********************
		 ********************
		 ********************/

		#region Arithmetic Group：四則演算

		/* #Add 精度：d 使用例 1 #

		C#:

		VML.Add (y, x1, x2) ;

		------------------------
		*/
		/* #Add 精度：d 使用例 2 #

		C#:

		VML.Add (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の和をとり、y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定すると newでベクトルを生成する。サイズが不足していたら、拡張されます。</param>
		//<param name="x1">加算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<param name="x2">加算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>x1+x2の結果をかえす。</returns>
		public static VectorDenseDouble Add (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// The length is taken from x1. A null x1 or x2 therefore fails on Count here, before
			// any size check.
			int n = x1.Count;
			// Element-wise operations need equal lengths. A mismatch throws before y is touched or
			// allocated.
			if (n != x2.Count) {
				MException.Throw ("_VML.Add() の引数 x1 と x2 のサイズが異なります。");
			}
			// y is replaced only when it is missing or shorter than n. A longer y is reused as is.
			if (y == null || y.Count < n) {
				y = new VectorDenseDouble (n);
			}
			// The native add reads x1 and x2 and writes y. Any y, new or reused, is at least n
			// long by this point.
			V ("Add", vmlAdd (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の和をとり、x1 に格納して返します。</summary>
		//<param name="x1">加算する左右項目のベクトル、及び出力先。サイズは等しくなければいけません。</param>
		//<param name="x2">加算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>加算した結果が格納されて返ってくる。</returns>
		public static VectorDenseDouble Add (VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// In this two-argument form x1 is both an input and the destination, so no output
			// vector is ever allocated.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Add() の引数 x1 と x2 のサイズが異なります。");
			}
			// The sum is written back over x1, so the caller's x1 changes.
			V ("Add", vmlAdd (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}
		/* #Add 精度：z 使用例 1 #

		C#:

		VML.Add (y, x1, x2) ;

		------------------------
		*/
		/* #Add 精度：z 使用例 2 #

		C#:

		VML.Add (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の和をとり、y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定すると newでベクトルを生成する。サイズが不足していたら、拡張されます。</param>
		//<param name="x1">加算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<param name="x2">加算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>x1+x2の結果をかえす。</returns>
		public static VectorDenseComplex Add (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// Complex addition follows the same length rule as the real one: the count comes from
			// x1 and x2 must match it.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Add() の引数 x1 と x2 のサイズが異なります。");
			}
			// Sizing the output depends only on n, which equals both input lengths once the check
			// above has passed.
			if (y == null || y.Count < n) {
				y = new VectorDenseComplex (n);
			}
			V ("Add", vmlAdd (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の和をとり、x1 に格納して返します。</summary>
		//<param name="x1">加算する左右項目のベクトル、及び出力先。サイズは等しくなければいけません。</param>
		//<param name="x2">加算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>加算した結果が格納されて返ってくる。</returns>
		public static VectorDenseComplex Add (VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// In-place complex form. x1 receives the result.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Add() の引数 x1 と x2 のサイズが異なります。");
			}
			// The destination handle is x1's own, so the original x1 values are lost after this
			// call.
			V ("Add", vmlAdd (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}

		/* #Sub 精度：d 使用例 1 #

		C#:

		VML.Sub (y, x1, x2) ;

		------------------------
		*/
		/* #Sub 精度：d 使用例 2 #

		C#:

		VML.Sub (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の差をとり、y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定すると newでベクトルを生成する。サイズが不足していたら、拡張されます。</param>
		//<param name="x1">計算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<param name="x2">計算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>x1-x2の結果をかえす。</returns>
		public static VectorDenseDouble Sub (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Subtraction computes x1 - x2 element by element, so the order of the two inputs
			// matters.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Sub() の引数 x1 と x2 のサイズが異なります。");
			}
			// A missing or short y is replaced by a new vector of n elements.
			if (y == null || y.Count < n) {
				y = new VectorDenseDouble (n);
			}
			V ("Sub", vmlSub (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の差をとり、x1 に格納して返します。</summary>
		//<param name="x1">計算する左右項目のベクトル、及び出力先。サイズは等しくなければいけません。</param>
		//<param name="x2">計算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>計算した結果がかえってきます。</returns>
		public static VectorDenseDouble Sub (VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// In-place subtraction. x1 is overwritten with x1 - x2.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Sub() の引数 x1 と x2 のサイズが異なります。");
			}
			// x2 is only read. x1 receives the differences.
			V ("Sub", vmlSub (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}
		/* #Sub 精度：z 使用例 1 #

		C#:

		VML.Sub (y, x1, x2) ;

		------------------------
		*/
		/* #Sub 精度：z 使用例 2 #

		C#:

		VML.Sub (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の差をとり、y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定すると newでベクトルを生成する。サイズが不足していたら、拡張されます。</param>
		//<param name="x1">計算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<param name="x2">計算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>x1-x2の結果をかえす。</returns>
		public static VectorDenseComplex Sub (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// The complex subtraction needs equal lengths just like the real one.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Sub() の引数 x1 と x2 のサイズが異なります。");
			}
			// A new complex vector replaces a missing or short y.
			if (y == null || y.Count < n) {
				y = new VectorDenseComplex (n);
			}
			V ("Sub", vmlSub (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の差をとり、x1 に格納して返します。</summary>
		//<param name="x1">計算する左右項目のベクトル、及び出力先。サイズは等しくなければいけません。</param>
		//<param name="x2">計算する左右項目のベクトル。サイズは等しくなければいけません。</param>
		//<returns>計算した結果がかえってきます。</returns>
		public static VectorDenseComplex Sub (VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// In-place complex subtraction into x1.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Sub() の引数 x1 と x2 のサイズが異なります。");
			}
			// The result overwrites x1, and the same x1 reference is returned.
			V ("Sub", vmlSub (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}

		/* #Mul 精度：d 使用例 1 #

		C#:

		VML.Mul (y, x1, x2) ;

		------------------------
		*/
		/* #Mul 精度：d 使用例 2 #

		C#:

		VML.Mul (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の積を y に計算して出力します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合は newでベクトルを生成してかえします。またサイズが足りなかった場合は、自動的に拡張されます。</param>
		//<param name="x1">左辺ベクトル。x1とx2は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1とx2は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseDouble Mul (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Element-wise product. The count from x1 sets both the required length of x2 and the
			// minimum size of y.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Mul() の引数 x1 と x2 のサイズが異なります。");
			}
			// A y at least n long is reused. Otherwise a new one of exactly n elements is created.
			if (y == null || y.Count < n) {
				y = new VectorDenseDouble (n);
			}
			V ("Mul", vmlMul (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の積を x1 に計算して出力します。</summary>
		//<param name="x1">左辺ベクトル。x1とx2は同じサイズでなければいけません。また2引数のメソッドでは、出力先も兼ねており、その場所を書き換えて出力します</param>
		//<param name="x2">右辺ベクトル。x1とx2は同じサイズでなければいけません。</param>
		//<returns>出力したベクトルをかえします。</returns>
		public static VectorDenseDouble Mul (VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// The two-argument product writes into x1 instead of a separate output.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Mul() の引数 x1 と x2 のサイズが異なります。");
			}
			// x1 is both an input and the output of the native call.
			V ("Mul", vmlMul (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}

		/* #Mul 精度：z 使用例 1 #

		C#:

		VML.Mul (y, x1, x2) ;

		------------------------
		*/
		/* #Mul 精度：z 使用例 2 #

		C#:

		VML.Mul (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の積を y に計算して出力します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合は newでベクトルを生成してかえします。またサイズが足りなかった場合は、自動的に拡張されます。</param>
		//<param name="x1">左辺ベクトル。x1とx2は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1とx2は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseComplex Mul (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// The complex product needs inputs of the same length.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Mul() の引数 x1 と x2 のサイズが異なります。");
			}
			// A short or null complex y is replaced by a fresh vector of n elements.
			if (y == null || y.Count < n) {
				y = new VectorDenseComplex (n);
			}
			V ("Mul", vmlMul (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の積を x1 に計算して出力します。</summary>
		//<param name="x1">左辺ベクトル。x1とx2は同じサイズでなければいけません。また2引数のメソッドでは、出力先も兼ねており、その場所を書き換えて出力します</param>
		//<param name="x2">右辺ベクトル。x1とx2は同じサイズでなければいけません。</param>
		//<returns>出力したベクトルをかえします。</returns>
		public static VectorDenseComplex Mul (VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// In-place complex product into x1.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Mul() の引数 x1 と x2 のサイズが異なります。");
			}
			// After this call x1 holds x1 times x2, element by element.
			V ("Mul", vmlMul (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}

		/* #MulByConj 精度：z 使用例 1 #

		C#:

		VML.MulByConj (y, x1, x2) ;

		------------------------
		*/

		//<summary>複素数 x1 と複素数 x2 の共役複素数の積を y に計算して出力します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合は newでベクトルを生成してかえします。またサイズが足りなかった場合は、自動的に拡張されます。</param>
		//<param name="x1">左辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseComplex MulByConj (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// Computes x1 times the conjugate of x2 per element, so swapping x1 and x2 changes the
			// result.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Mul() の引数 x1 と x2 のサイズが異なります。");
			}
			// A short or null y is replaced by a new complex vector of n elements.
			if (y == null || y.Count < n) {
				y = new VectorDenseComplex (n);
			}
			V ("MulByConj", vmlMulByConj (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Div 精度：d 使用例 1 #

		C#:

		VML.Div (y, x1, x2) ;

		------------------------
		*/
		/* #Div 精度：d 使用例 2 #

		C#:

		VML.Div (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の除算（x1 / x2）を y に計算して出力します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合は newでベクトルを生成してかえします。またサイズが足りなかった場合は、自動的に拡張されます。</param>
		//<param name="x1">左辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseDouble Div (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Division is x1 / x2 element by element. The order of the inputs matters and the
			// length of x1 rules.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Div() の引数 x1 と x2 のサイズが異なります。");
			}
			// The output is created or reused by the same size rule as the other binary
			// operations.
			if (y == null || y.Count < n) {
				y = new VectorDenseDouble (n);
			}
			// A zero divisor in x2 is handled by the native routine. Any non-zero status it
			// returns is raised by V.
			V ("Div", vmlDiv (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の除算（x1 / x2）を x1 に計算して出力します。</summary>
		//<param name="x1">左辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseDouble Div (VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// In-place division. x1 receives x1 / x2.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Div() の引数 x1 と x2 のサイズが異なります。");
			}
			// x1 is both a dividend and the destination.
			V ("Div", vmlDiv (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}

		/* #Div 精度：z 使用例 1 #

		C#:

		VML.Div (y, x1, x2) ;

		------------------------
		*/
		/* #Div 精度：z 使用例 2 #

		C#:

		VML.Div (x1, x2) ;

		------------------------
		*/

		//<summary>x1 と x2 の除算（x1 / x2）を y に計算して出力します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合は newでベクトルを生成してかえします。またサイズが足りなかった場合は、自動的に拡張されます。</param>
		//<param name="x1">左辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseComplex Div (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// Complex division requires x1 and x2 of the same length.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Div() の引数 x1 と x2 のサイズが異なります。");
			}
			// A null or short y is replaced by a vector sized from x1.
			if (y == null || y.Count < n) {
				y = new VectorDenseComplex (n);
			}
			V ("Div", vmlDiv (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		//<summary>x1 と x2 の除算（x1 / x2）を x1 に計算して出力します。</summary>
		//<param name="x1">左辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<param name="x2">右辺ベクトル。x1 と x2 は同じサイズでなければいけません。</param>
		//<returns>結果をかえします。</returns>
		public static VectorDenseComplex Div (VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// In-place complex division into x1.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Div() の引数 x1 と x2 のサイズが異なります。");
			}
			// The quotients overwrite x1.
			V ("Div", vmlDiv (x1.m_gmsl, x2.m_gmsl, x1.m_gmsl));
			return x1;
		}

		/* #Sqr 精度：d 使用例 1 #

		C#:

		VML.Sqr (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分を 2乗して、x に格納して返します。</summary>
		//<param name="x">入力ベクトル。自らに格納する。</param>
		//<returns>x の各成分の２乗値を返す。</returns>
		public static VectorDenseDouble Sqr (VectorDenseDouble x)
		{
			// The squares replace the input values in place.
			V ("Sqr", vmlSqr (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Sqr 精度：d 使用例 2 #

		C#:

		VML.Sqr (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分を 2乗して、y に格納して返します。</summary>
		//<param name="y">出力ベクトル。 y のサイズが足りない場合は自動的に拡張されます。 null を指定した場合は newして出力します。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>x の各成分の２乗値を返す。</returns>
		public static VectorDenseDouble Sqr (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A short or null y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Sqr", vmlSqr (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Conjugate 精度：z 使用例 1 #

		C#:

		VML.Conjugate (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の共役複素数を計算して、x に上書きする。</summary>
		//<param name="x">入力ベクトル兼出力ベクトル。</param>
		//<returns>共役複素数の要素をもったベクトルをかえします。</returns>
		public static VectorDenseComplex Conjugate (VectorDenseComplex x)
		{
			// The conjugates overwrite x in place.
			V ("Conj", vmlConj (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Conjugate 精度：z 使用例 2 #

		C#:

		VML.Conjugate (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の共役複素数を計算して、y に出力する。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、newでベクトルを作成して返します。足りない大きさを指定した場合は、自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>共役複素数の要素をもったベクトルをかえします。</returns>
		public static VectorDenseComplex Conjugate (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A missing or short output is replaced by a new complex vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Conj", vmlConj (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Abs 精度：d 使用例 1 #

		C#:

		VML.Abs (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の絶対値を計算して、x に出力する。</summary>
		//<param name="x">入力ベクトル兼出力ベクトル。</param>
		//<returns>絶対値の要素をもったベクトルをかえします。</returns>
		public static VectorDenseDouble Abs (VectorDenseDouble x)
		{
			// Absolute values replace x in place.
			V ("Abs", vmlAbs (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Abs 精度：d 使用例 2 #

		C#:

		VML.Abs (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の絶対値を計算して、y に出力する。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は newしてベクトルを作成して出力します。足りないサイズを指定した場合は拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>絶対値のベクトルをかえします。</returns>
		public static VectorDenseDouble Abs (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A short or null y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Abs", vmlAbs (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Abs 精度：z 使用例 3 #

		C#:

		VML.Abs (y, x) ;

		------------------------
		*/

		//<summary>入力する複素数のベクトルの各成分の絶対値を計算して、出力する実数のベクトルに格納します。</summary>
		//<param name="y">出力したデータを格納するベクトル。 null を指定するとnewして作成します。足りない大きさを指定した場合は自動的に拡張されます。</param>
		//<param name="x">入力する複素数のベクトル。</param>
		//<returns>入力ベクトルの各成分の絶対値をベクトルにしてかえします。</returns>
		public static VectorDenseDouble Abs (VectorDenseDouble y, VectorDenseComplex x)
		{
			// The input is complex but the output is real. y is sized by element count, one real
			// modulus per complex element.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			// The native abs takes a complex source and a real destination here, so the two
			// handles refer to vectors of different element types.
			V ("Abs", vmlAbs (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Arg 精度：z 使用例 3 #

		C#:

		VML.Arg (y, x) ;

		------------------------
		*/

		//<summary>入力した複素数のベクトルの偏角（原点を中心とした偏角）を計算して、出力する実数のベクトルに指定されたベクトルに格納します。。</summary>
		//<param name="y">出力したデータを格納するベクトル。 null を指定するとnewして作成します。足りない大きさを指定した場合は自動的に拡張されます。</param>
		//<param name="x">入力する複素数のベクトル。</param>
		//<returns>入力ベクトルの各成分の偏角をベクトルにしてかえします。</returns>
		public static VectorDenseDouble Arg (VectorDenseDouble y, VectorDenseComplex x)
		{
			// One real argument value is produced per complex element, so y needs x.Count real
			// elements.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			// The argument of each complex element goes into the real vector y.
			V ("Arg", vmlArg (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #LinearFrac 精度：d 使用例 1 #

		C#:

		x1 = new VectorDenseDouble (1.0, -1.0, 2.0, -2.0, 2.0, -2.0, 4.0, -4.0, 5.0, -5.0, 6.0, -6.0, 7.0, -7.0, 8.0, -8.0) ;
		x2 = new VectorDenseDouble (1.0, 1.0, 2.0, 2.0, 2.0, 2.0, 4.0, 4.0, 5.0, 5.0, 6.0, 6.0, 7.0, 7.0, 8.0, 8.0) ;
		y = new VectorDenseDouble (X1, size = "16") ;

		VML.LinearFrac (y, x1, 1.1, 1, x2, 2, 3) ;

		------------------------
		*/

		//<summary>2つのベクトルの線形演算を行います。</summary>
		//<param name="y">サイズが足りない場合（または null の場合）は自動的にベクトルを new して返します。</param>
		//<param name="x1">左辺に使う入力ベクトルです。</param>
		//<param name="scale1">左辺の計算に使います。式の中で x1 と乗算されます。</param>
		//<param name="shift1">左辺の計算に使います。式の中で乗算された x1 に加算されます。</param>
		//<param name="x2">右辺に使う入力ベクトルです。</param>
		//<param name="scale2">右辺の計算に使います。式の中で x2 と乗算されます。</param>
		//<param name="shift2">右辺の計算に使います。式の中で乗算された x2 に加算されます。</param>
		//<returns>線形演算の結果のベクトル</returns>
		public static VectorDenseDouble LinearFrac (VectorDenseDouble y, VectorDenseDouble x1, double scale1, double shift1, VectorDenseDouble x2, double scale2, double shift2)
		{
			// Both inputs feed one formula per element, so they must be the same length.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.LinearFrac() の引数 x1 と x2 のサイズが異なります。");
			}
			// The output is sized from x1, which after the check equals x2 in length.
			if (y == null || y.Count < x1.Count) {
				y = new VectorDenseDouble (x1.Count);
			}
			// Each element is (scale1*x1 + shift1) / (scale2*x2 + shift2). For example, x1 = 1 and
			// x2 = 1 with scales 1.1 and 2 and shifts 1 and 3 give 2.1 / 5 = 0.42. The native call
			// takes the four constants in the order scale_a, shift_a, scale_b, shift_b.
			V ("LinearFrac", vmlLinearFrac (x1.m_gmsl, x2.m_gmsl, scale1, shift1, scale2, shift2, y.m_gmsl));
			return y;
		}

		#endregion

		/********************
		 ********************
		 ********************
		 *** Power & Root Group：べき乗と累乗根 ***
		 ********************
		 ********************
		 ********************/

		#region Power & Root Group：べき乗と累乗根

		/* #Inv 精度：d 使用例 1 #

		C#:

		VML.Inv (x) ;

		------------------------
		*/

		//<summary>x を逆数にして x に格納して返します。</summary>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力のベクトルに逆数を格納して、あなたに返してきます。</returns>
		public static VectorDenseDouble Inv (VectorDenseDouble x)
		{
			// Reciprocals replace the input values in place.
			V ("Inv", vmlInv (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Inv 精度：d 使用例 2 #

		C#:

		VML.Inv (y, x) ;

		------------------------
		*/

		//<summary>x を逆数にして y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定した場合は newしてベクトルを作成してかえします。サイズが不足した場合は拡張されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>要素ごとに逆数を求めたベクトルを返します。</returns>
		public static VectorDenseDouble Inv (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Inv", vmlInv (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* ##( Div )## */

		/* #Sqrt 精度：d 使用例 1 #

		C#:

		VML.Sqrt (x) ;

		------------------------
		*/

		//<summary>x の平方根をxに代入して返します。</summary>
		//<param name="x">入力と出力のベクトルです。</param>
		//<returns>出力のベクトル。入力と同じ変数にはいります。</returns>
		public static VectorDenseDouble Sqrt (VectorDenseDouble x)
		{
			// Square roots overwrite x.
			V ("Sqrt", vmlSqrt (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Sqrt 精度：d 使用例 2 #

		C#:

		VML.Sqrt (y, x) ;

		------------------------
		*/

		//<summary>x の平方根をyに代入して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定したらnewしてベクトルを生成して返します。またサイズが足りなかったら拡張されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>出力のベクトル。y と同じベクトルです。</returns>
		public static VectorDenseDouble Sqrt (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A missing or short output is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Sqrt", vmlSqrt (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Sqrt 精度：z 使用例 1 #

		C#:

		VML.Sqrt (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の各成分の平方根をxに代入して返します。</summary>
		//<param name="x">入力と出力のベクトルです。</param>
		//<returns>出力のベクトル。入力と同じ変数にはいります。</returns>
		public static VectorDenseComplex Sqrt (VectorDenseComplex x)
		{
			// The complex square roots overwrite x in place.
			V ("Sqrt", vmlSqrt (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Sqrt 精度：z 使用例 2 #

		C#:

		VML.Sqrt (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の各成分の平方根をyに代入して返します。</summary>
		//<param name="y">出力ベクトル。null を指定した場合は、newしてベクトルを作成して返します。足りない大きさを指定した場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの各成分の平方根を格納したベクトルが入っています。</returns>
		public static VectorDenseComplex Sqrt (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex output is replaced by a new vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Sqrt", vmlSqrt (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #InvSqrt 精度：d 使用例 1 #

		C#:

		VML.InvSqrt (x) ;

		------------------------
		*/

		//<summary>x の平方根の逆数をxに代入して返します。</summary>
		//<param name="x">入力と出力のベクトルです。</param>
		//<returns>入力と同じベクトルに格納された平方根の逆数の結果のベクトルがはいる。</returns>
		public static VectorDenseDouble InvSqrt (VectorDenseDouble x)
		{
			// Reciprocal square roots overwrite x.
			V ("InvSqrt", vmlInvSqrt (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #InvSqrt 精度：d 使用例 2 #

		C#:

		VML.InvSqrt (y, x) ;

		------------------------
		*/

		//<summary>x の平方根の逆数をyに代入して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定したらnewしてベクトルを作成して返します。サイズが不足してたら自動的に拡張されて返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>出力のベクトル。y が null なら new して返されます。</returns>
		public static VectorDenseDouble InvSqrt (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector sized from x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("InvSqrt", vmlInvSqrt (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Cbrt 精度：d 使用例 1 #

		C#:

		VML.Cbrt (x) ;

		------------------------
		*/

		//<summary>x の立方根をxに代入して返します。</summary>
		//<param name="x">入力と出力のベクトルです。</param>
		//<returns>入力であり、出力のベクトルでもあるベクトル。</returns>
		public static VectorDenseDouble Cbrt (VectorDenseDouble x)
		{
			// Cube roots overwrite x.
			V ("Cbrt", vmlCbrt (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Cbrt 精度：d 使用例 2 #

		C#:

		VML.Cbrt (y, x) ;

		------------------------
		*/

		//<summary>x の立方根をyに代入して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定したら、newしてベクトルを作成して出力します。サイズがたりなかったら自動的に拡張されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの各成分の立方根を格納したベクトルが出力のベクトル。</returns>
		public static VectorDenseDouble Cbrt (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Cbrt", vmlCbrt (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #InvCbrt 精度：d 使用例 1 #

		C#:

		VML.InvCbrt (x) ;

		------------------------
		*/

		//<summary>x の立方根の逆数をxに代入して返します。</summary>
		//<param name="x">入力ベクトルの各成分の立方根の逆数の値が返ってきます。</param>
		//<returns>結果のベクトル。</returns>
		public static VectorDenseDouble InvCbrt (VectorDenseDouble x)
		{
			// Reciprocal cube roots overwrite x.
			V ("InvCbrt", vmlInvCbrt (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #InvCbrt 精度：d 使用例 2 #

		C#:

		VML.InvCbrt (y, x) ;

		------------------------
		*/

		//<summary>x の立方根の逆数をyに代入して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定したら入力ベクトルのサイズと等しいnewしたベクトルを返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの各成分の立方根をそれぞれ計算後、逆数をとった値のベクトルを返します。</returns>
		public static VectorDenseDouble InvCbrt (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A short y is also replaced, not only a null one.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("InvCbrt", vmlInvCbrt (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Pow2o3 精度：d 使用例 1 #

		C#:

		VML.Pow2o3 (x) ;

		------------------------
		*/

		//<summary>x の2/3乗をxに代入して返します。</summary>
		//<param name="x">入力ベクトルの各成分の2/3乗の値が返ってきます。</param>
		//<returns>入力ベクトルの各成分の2/3乗の値のベクトルです。</returns>
		public static VectorDenseDouble Pow2o3 (VectorDenseDouble x)
		{
			// Each element is raised to the power 2/3 in place.
			V ("Pow2o3", vmlPow2o3 (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Pow2o3 精度：d 使用例 2 #

		C#:

		VML.Pow2o3 (y, x) ;

		------------------------
		*/

		//<summary>x の2/3乗をyに代入して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定したらnewしてベクトルを作成します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの各成分の2/3乗の値のベクトルです。</returns>
		public static VectorDenseDouble Pow2o3 (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Pow2o3", vmlPow2o3 (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Pow3o2 精度：d 使用例 1 #

		C#:

		VML.Pow3o2 (x) ;

		------------------------
		*/

		//<summary>x の3/2乗をxに代入して返します。</summary>
		//<param name="x">入力と出力のベクトルです。</param>
		//<returns>出力のベクトル。入力と同じ変数にはいります。</returns>
		public static VectorDenseDouble Pow3o2 (VectorDenseDouble x)
		{
			// Each element is raised to the power 3/2 in place.
			V ("Pow3o2", vmlPow3o2 (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Pow3o2 精度：d 使用例 2 #

		C#:

		VML.Pow3o2 (y, x) ;

		------------------------
		*/

		//<summary>x の3/2乗をyに代入して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定したらnewしてベクトルを作成して返します。サイズが足りなかったら自動的に拡張されて返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの各成分の3/2乗の値のベクトルです。</returns>
		public static VectorDenseDouble Pow3o2 (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector sized from x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Pow3o2", vmlPow3o2 (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Pow 精度：d 使用例 1 #

		C#:

		VML.Pow (y, x1, x2) ;

		------------------------
		*/

		//<summary>底を入力ベクトルである x1 と、指数を入力ベクトルである x2 としてべき乗X1^X2をもとめyに代入して返します。</summary>
		//<param name="y">出力ベクトル。null を指定したらベクトルを作成して返されます。サイズが足りない場合は自動的に拡張されます。</param>
		//<param name="x1">底のベクトルです。</param>
		//<param name="x2">指数のベクトルです。</param>
		//<returns>y をとりだしてもいいし、返り値のベクトルをつかってもいいです。</returns>
		public static VectorDenseDouble Pow (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Base and exponent vectors pair up element by element, so their lengths must match.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Pow() の引数 x1 と x2 のサイズが異なります。");
			}
			// The output is sized from x1, the base vector.
			if (y == null || y.Count < x1.Count) {
				y = new VectorDenseDouble (x1.Count);
			}
			// x1 supplies the bases and x2 the exponents. Swapping them computes a different
			// result.
			V ("Pow", vmlPow (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Pow 精度：z 使用例 1 #

		C#:

		VML.Pow (y, x1, x2) ;

		------------------------
		*/

		//<summary>底を入力ベクトルである x1 と、指数を入力ベクトルである x2 としてべき乗X1^X2をもとめyに代入して返します。</summary>
		//<param name="y">出力ベクトル。null を指定したらベクトルを作成して返されます。サイズが足りない場合は自動的に拡張されます。</param>
		//<param name="x1">底のベクトルです。</param>
		//<param name="x2">指数のベクトルです。</param>
		//<returns>y をとりだしてもいいし、返り値のベクトルをつかってもいいです。</returns>
		public static VectorDenseComplex Pow (VectorDenseComplex y, VectorDenseComplex x1, VectorDenseComplex x2)
		{
			// The complex power needs base and exponent vectors of the same length.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Pow() の引数 x1 と x2 のサイズが異なります。");
			}
			// A null or short complex output is replaced by a vector of x1's length.
			if (y == null || y.Count < x1.Count) {
				y = new VectorDenseComplex (x1.Count);
			}
			V ("Pow", vmlPow (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Powx 精度：d 使用例 1 #

		C#:

		VML.Powx (y, x, b) ;

		------------------------
		*/

		//<summary>vdPowx 演算です。b は実数です。 y = x^b です。</summary>
		//<param name="y">出力ベクトル。null を指定したらベクトルを作成して返されます。サイズが足りない場合は自動的に拡張されます。</param>
		//<param name="x">底のベクトルです。</param>
		//<param name="b">指数の値です。</param>
		//<returns>y をとりだしてもいいし、返り値のベクトルをつかってもいいです。</returns>
		public static VectorDenseDouble Powx (VectorDenseDouble y, VectorDenseDouble x, double b)
		{
			// A scalar exponent needs only x to set the output size.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			// The native parameter is a Complex, so the real exponent b converts implicitly to a
			// Complex with zero imaginary part before the call.
			V ("Powx", vmlPowx (x.m_gmsl, b, y.m_gmsl));
			return y;
		}
		/* #Powx 精度：z 使用例 1 #

		C#:

		VML.Powx (y, x, b) ;

		------------------------
		*/

		//<summary>vzPowx 演算です。b は倍精度複素数です。 y = x^b です。</summary>
		//<param name="y">出力ベクトル。null を指定したらベクトルを作成して返されます。サイズが足りない場合は自動的に拡張されます。</param>
		//<param name="x">底のベクトルです。</param>
		//<param name="b">指数の値です。</param>
		//<returns>y をとりだしてもいいし、返り値のベクトルをつかってもいいです。</returns>
		public static VectorDenseComplex Powx (VectorDenseComplex y, VectorDenseComplex x, Complex b)
		{
			// A null or short complex output is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			// The complex exponent b is passed through unchanged and applied to every element of
			// x.
			V ("Powx", vmlPowx (x.m_gmsl, b, y.m_gmsl));
			return y;
		}

		/* #Hypot 精度：d 使用例 1 #

		C#:

		VML.Hypot (y, x1, x2) ;

		------------------------
		*/

		//<summary>s = sqrt( X1^2 + X2^2 ) な演算を行います。</summary>
		//<param name="y">y は出力ベクトル。</param>
		//<param name="x1">x1は入力ベクトル。</param>
		//<param name="x2">x2は入力ベクトル。</param>
		//<returns>結果は、返されるベクトルもしくは、y から取り出してもいいです。</returns>
		public static VectorDenseDouble Hypot (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// The two legs of each hypotenuse come from matching positions, so x1 and x2 must be
			// the same length.
			int n = x1.Count;
			if (n != x2.Count) {
				MException.Throw ("_VML.Pow() の引数 x1 と x2 のサイズが異なります。");
			}
			// The output is sized from x1. For example, legs 3 and 4 give 5 in the matching slot
			// of y.
			if (y == null || y.Count < x1.Count) {
				y = new VectorDenseDouble (x1.Count);
			}
			V ("Hypot", vmlHypot (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		/********************
		 ********************
		 ********************
		 *** Exponential & Logarithmic Group：指数関数と対数関数 ***
		 ********************
		 ********************
		 ********************/

		#region Exponential Group：指数関数

		/* #Exp 精度：d 使用例 1 #

		C#:

		VML.Exp (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各要素を e^x の演算し、全部1つ1つの要素に出力した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力ベクトルの値を指数関数にかませたベクトルです。</returns>
		public static VectorDenseDouble Exp (VectorDenseDouble x)
		{
			// Exponentials overwrite x.
			V ("Exp", vmlExp (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Exp 精度：d 使用例 2 #

		C#:

		VML.Exp (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分で e^x を計算して、1成分ずつ計算した値をベクトル y に出力して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>各成分でe^xを計算した値を格納したベクトルです。</returns>
		public static VectorDenseDouble Exp (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Exp", vmlExp (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Exp 精度：z 使用例 1 #

		C#:

		VML.Exp (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の各成分で e^x を計算して、1成分ずつ計算した値を再び x に上書きして返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>各成分でe^xを計算した値を格納したベクトルです。</returns>
		public static VectorDenseComplex Exp (VectorDenseComplex x)
		{
			// Complex exponentials overwrite x.
			V ("Exp", vmlExp (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Exp 精度：z 使用例 2 #

		C#:

		VML.Exp (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の各成分で e^x を計算して、1成分ずつ計算した値を y に上書きして返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張される。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>各成分でe^xを計算した値を格納したベクトルです。</returns>
		public static VectorDenseComplex Exp (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Exp", vmlExp (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Expm1 精度：d 使用例 1 #

		C#:

		VML.Expm1 (x) ;

		------------------------
		*/

		//<summary>x の各要素について exp(x)-1 を計算して、もとの値に上書きして返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>各要素について exp(x)-1 を計算した値のベクトル。</returns>
		public static VectorDenseDouble Expm1 (VectorDenseDouble x)
		{
			// Computes exp(x) - 1 in place.
			V ("Expm1", vmlExpm1 (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Expm1 精度：d 使用例 2 #

		C#:

		VML.Expm1 (y, x) ;

		------------------------
		*/

		//<summary>x の各要素について exp(x)-1 を計算して、y に格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>各成分の exp(x)-1 を計算した値のベクトル。</returns>
		public static VectorDenseDouble Expm1 (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Expm1", vmlExpm1 (x.m_gmsl, y.m_gmsl));
			return y;
		}
		
		#endregion

		#region Logarithmic Group：対数関数

		/* #Log 精度：d 使用例 1 #

		C#:

		VML.Log (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分について自然対数をとり、x に上書きして返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力ベクトルの値の自然対数をとったベクトルです。</returns>
		public static VectorDenseDouble Log (VectorDenseDouble x)
		{
			// "Log" maps to the native natural-log entry point vmlLn, not to a base-10 routine.
			V ("Log", vmlLn (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Log 精度：d 使用例 2 #

		C#:

		VML.Log (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分について自然対数をとり、y へ格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>出力ベクトル。入力ベクトルの各成分の自然対数を格納したベクトルです。</returns>
		public static VectorDenseDouble Log (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			// Natural logarithm into y. x is left unchanged.
			V ("Log", vmlLn (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Log 精度：z 使用例 1 #

		C#:

		VML.Log (x) ;

		------------------------
		*/

		//<summary>入力した複素数ベクトル x の自然対数を各成分で計算し、x に上書きして返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力ベクトルの値をlogをかませた結果を格納したベクトルです。</returns>
		public static VectorDenseComplex Log (VectorDenseComplex x)
		{
			// Complex natural logarithm, written back into x.
			V ("Log", vmlLn (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Log 精度：z 使用例 2 #

		C#:

		VML.Log (y, x) ;

		------------------------
		*/

		//<summary>入力した複素数ベクトル x の自然対数を各成分で計算し、格納したベクトルを出力ベクトルである y にいれて返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの値をlogをかませた結果を格納したベクトルです。</returns>
		public static VectorDenseComplex Log (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Log", vmlLn (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Log10 精度：d 使用例 1 #

		C#:

		VML.Log10 (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分について常用対数をとり、x に上書きして返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力ベクトルの値を常用対数の値をとったベクトルです。</returns>
		public static VectorDenseDouble Log10 (VectorDenseDouble x)
		{
			// Base-10 logarithms overwrite x.
			V ("Log10", vmlLog10 (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Log10 精度：d 使用例 2 #

		C#:

		VML.Log10 (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分について常用対数をとり、y へ格納して返します。</summary>
		//<param name="y">{出力ベクトル}。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの値を常用対数の値をとったベクトルです。</returns>
		public static VectorDenseDouble Log10 (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Log10", vmlLog10 (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Log10 精度：z 使用例 1 #

		C#:

		VML.Log10 (x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の各成分について常用対数をとり、x に上書きして返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力ベクトルの値に常用対数をかませた結果のベクトルです。</returns>
		public static VectorDenseComplex Log10 (VectorDenseComplex x)
		{
			// Complex base-10 logarithm in place.
			V ("Log10", vmlLog10 (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Log10 精度：z 使用例 2 #

		C#:

		VML.Log10 (y, x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の各成分について常用対数をとり、y へ格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの値に常用対数をかませた結果のベクトルです。</returns>
		public static VectorDenseComplex Log10 (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Log10", vmlLog10 (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Log1p 精度：d 使用例 1 #

		C#:

		VML.Log1p (x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分を(1 + X)として自然対数をとり、結果を x に格納して返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力のベクトルの各成分に1を+したものに自然対数のかまされたものが格納されている結果のベクトル。</returns>
		public static VectorDenseDouble Log1p (VectorDenseDouble x)
		{
			// Computes ln(1 + x) in place.
			V ("Log1p", vmlLog1p (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Log1p 精度：d 使用例 2 #

		C#:

		VML.Log1p (y, x) ;

		------------------------
		*/

		//<summary>入力ベクトル x の各成分について (1 + x)として自然対数をとり、 y へ格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定した場合は、格納できる大きさのベクトルを生成してかえします。 y に 与えられた大きさが x のサイズより小さい場合は自動的に拡張されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力のベクトルの各成分に1を+したものに自然対数のかまされたものが格納されている出力ベクトルのy。</returns>
		public static VectorDenseDouble Log1p (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Log1p", vmlLog1p (x.m_gmsl, y.m_gmsl));
			return y;
		}
		#endregion

		/********************
		 ********************
		 ********************
		 *** Triangle & ArcTriangle Group：三角関数と逆三角関数 ***
		 ********************
		 ********************
		 ********************/

		#region Triangle Group：三角関数

		/* #Cos 精度：d 使用例 1 #

		C#:

		VML.Cos (x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数のコサインの引数として、計算した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力として与えたベクトルの各値のコサインをかけたベクトルです。</returns>
		public static VectorDenseDouble Cos (VectorDenseDouble x)
		{
			// Cosines overwrite x.
			V ("Cos", vmlCos (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Cos 精度：d 使用例 2 #

		C#:

		VML.Cos (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数のコサインの引数として、計算した結果をベクトルである y に格納して返します。</summary>
		//<param name="y">出力先ベクトル。 null を指定した場合はnewしてベクトルを作成して返されます。足りないサイズが指定された場合は拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>結果のベクトル。入力として与えたベクトルの各値のコサインをかけたベクトルです。</returns>
		public static VectorDenseDouble Cos (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector sized from x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Cos", vmlCos (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Cos 精度：z 使用例 1 #

		C#:

		VML.Cos (x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の要素の値を三角関数のコサインの引数として、計算した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力ベクトルの値に対してコサインをかませた出力結果が入ったベクトルです。</returns>
		public static VectorDenseComplex Cos (VectorDenseComplex x)
		{
			// Complex cosine in place.
			V ("Cos", vmlCos (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Cos 精度：z 使用例 2 #

		C#:

		VML.Cos (y, x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の要素の値を三角関数のコサインの引数として、計算した結果を ベクトル y に格納して返します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズをもった出力ベクトルが指定された場合は、自動的に拡張されて返します。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの値に対してコサインをかませた出力結果が入ったベクトルです。</returns>
		public static VectorDenseComplex Cos (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Cos", vmlCos (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Sin 精度：d 使用例 1 #

		C#:

		VML.Sin (x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数のサインの引数として、計算した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力ベクトルの値に対してサインをかまされた出力が格納されているベクトルです。</returns>
		public static VectorDenseDouble Sin (VectorDenseDouble x)
		{
			// Sines overwrite x.
			V ("Sin", vmlSin (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Sin 精度：d 使用例 2 #

		C#:

		VML.Sin (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数のサインの引数として、計算した結果をベクトルである y に格納して返します。</summary>
		//<param name="y">出力先ベクトル。 null を指定した場合はnewしてベクトルを作成して返されます。足りないサイズが指定された場合は拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>y を呼び出せば、結果を読んだことになる。入力ベクトルの値に対してサインをかまされた出力が格納されているベクトルです。</returns>
		public static VectorDenseDouble Sin (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Sin", vmlSin (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Sin 精度：z 使用例 1 #

		C#:

		VML.Sin (x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の要素の値を三角関数の正弦の引数として、計算した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力ベクトルの値に対して正弦をかませた出力結果が入ったベクトルです。</returns>
		public static VectorDenseComplex Sin (VectorDenseComplex x)
		{
			// Complex sine in place.
			V ("Sin", vmlSin (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Sin 精度：z 使用例 2 #

		C#:

		VML.Sin (y, x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の要素の値を三角関数の正弦の引数として、計算した結果を ベクトル y に格納して出力して返します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズをもった出力ベクトルが指定された場合は、自動的に拡張されて返します。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの値に対して正弦をかませた出力結果が入ったベクトルです。</returns>
		public static VectorDenseComplex Sin (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Sin", vmlSin (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Tan 精度：d 使用例 1 #

		C#:

		VML.Tan (x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数の正接の引数として、計算した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力ベクトルの値に対して正接をかまされた出力が格納されているベクトルです。</returns>
		public static VectorDenseDouble Tan (VectorDenseDouble x)
		{
			// Tangents overwrite x.
			V ("Tan", vmlTan (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Tan 精度：d 使用例 2 #

		C#:

		VML.Tan (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数の正接の引数として、計算した結果をベクトルである y に格納して返します。</summary>
		//<param name="y">出力先ベクトル。 null を指定した場合はnewしてベクトルを作成して返されます。足りないサイズが指定された場合は拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>y を呼び出せば、結果を読んだことになる。入力ベクトルの値に対して正接をかませられた出力が格納されているベクトルです。</returns>
		public static VectorDenseDouble Tan (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Tan", vmlTan (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Tan 精度：z 使用例 1 #

		C#:

		VML.Tan (x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の要素の値を三角関数の正接の引数として、計算した結果を x に格納して返します。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力ベクトルの値に対して正接をかませた出力結果が入ったベクトルです。</returns>
		public static VectorDenseComplex Tan (VectorDenseComplex x)
		{
			// Complex tangent in place.
			V ("Tan", vmlTan (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Tan 精度：z 使用例 2 #

		C#:

		VML.Tan (y, x) ;

		------------------------
		*/

		//<summary>入力された複素数ベクトル x の要素の値を三角関数の正接の引数として、計算した結果を ベクトル y に格納して出力して返します。</summary>
		//<param name="y">出力するベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズをもった出力ベクトルが指定された場合は、自動的に拡張されて返します。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>入力ベクトルの値に対して正接をかませた出力結果が入ったベクトルです。</returns>
		public static VectorDenseComplex Tan (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Tan", vmlTan (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #SinCos 精度：d 使用例 1 #

		C#:

		VML.SinCos (sinx, cosx, x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の値を三角関数の正弦と余弦の引数として、計算した結果をそれぞれベクトルである sinx と cosx に格納します。</summary>
		//<param name="sinx">出力先ベクトル。</param>
		//<param name="cosx">出力先ベクトル。</param>
		//<param name="x">入力ベクトル。 sinx と cosx はこのサイズ以上でなければいけません。</param>
		public static void SinCos (VectorDenseDouble sinx, VectorDenseDouble cosx, VectorDenseDouble x)
		{
			// This method returns nothing, so it cannot hand back a newly created output. Both
			// output vectors must therefore be supplied by the caller, and all three arguments are
			// checked for null.
			if (sinx == null || cosx == null || x == null) {
				MException.Throw ("_VML.SinCos() の引数に null があります。");
			}
			// Both outputs must hold at least x.Count elements. Instead of replacing a short
			// output as the other wrappers do, this method throws.
			if (sinx.Count < x.Count || cosx.Count < x.Count) {
				MException.Throw ("_VML.SinCos() の引数にサイズの不足したベクトルが指定されています。");
			}
			// The native argument order is input, sine output, cosine output. This differs from
			// the public parameter order, where x comes last.
			V ("SinCos", vmlSinCos (x.m_gmsl, sinx.m_gmsl, cosx.m_gmsl));
		}

		/* #CiS 精度：z 使用例 1 #

		C#:

		VML.CIS (y, x) ;

		------------------------
		*/

		//<summary>Vector Math Library (Intel® MKL) の（VML）の演算のCiSです。複素数を解とする演算。cis θ = cos θ + isin θです。</summary>
		//<param name="y">演算に使う出力ベクトルです。</param>
		//<param name="x">演算に使う入力ベクトルです。複素数が返ってきます。</param>
		//<returns>結果は、y を参照してもいいです。</returns>
		public static VectorDenseComplex CiS (VectorDenseComplex y, VectorDenseDouble x)
		{
			// The input is real and the output complex. One complex value is produced per real
			// element, so y needs x.Count elements.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			// Each complex result holds cos in its real part and sin in its imaginary part.
			V ("CiS", vmlCIS (x.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		#region ArcTriangle Group：逆三角関数

		/* #Acos 精度：d 使用例 1 #

		C#:

		VML.Acos (x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素に逆余弦を演算し、結果を x に格納します。さらに x に格納した結果を戻り値のベクトルとして返します。</summary>
		//<param name="x">演算対象であり、かつ出力先でもあるベクトルです。</param>
		//<returns>x に格納されたベクトルが返ってきます。</returns>
		public static VectorDenseDouble Acos (VectorDenseDouble x)
		{
			// Arc cosines overwrite x.
			V ("Acos", vmlAcos (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Acos 精度：d 使用例 2 #

		C#:

		VML.Acos (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆余弦を計算し、ベクトル y に格納したベクトルを返します。</summary>
		//<param name="y">出力ベクトルです。指定されてなかったら（ y が null の場合）、newしてベクトルを作成して返します。指定されたけど足りないサイズだった場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの値を逆余弦にかけたベクトルを返します。</returns>
		public static VectorDenseDouble Acos (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Acos", vmlAcos (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Acos 精度：z 使用例 1 #

		C#:

		VML.Acos (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の各値を逆余弦の演算を行います。その後に x に格納して返します。</summary>
		//<param name="x">入力および演算結果を格納して返してくるベクトルです。</param>
		//<returns>逆余弦の演算結果が格納されたベクトルです。</returns>
		public static VectorDenseComplex Acos (VectorDenseComplex x)
		{
			// Complex arc cosine in place.
			V ("Acos", vmlAcos (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Acos 精度：z 使用例 2 #

		C#:

		VML.Acos (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の各値を逆余弦の演算を行います。その後に出力ベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定するとnewしてベクトルを作成します。足りないサイズが指定された場合は、自動的に拡張されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>逆余弦の演算結果が格納されたベクトルです。</returns>
		public static VectorDenseComplex Acos (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Acos", vmlAcos (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Asin 精度：d 使用例 1 #

		C#:

		VML.Asin (x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素に逆正弦を演算し、結果を x に格納します。さらに x に格納した結果を戻り値のベクトルとして返します。</summary>
		//<param name="x">演算対象であり、かつ出力先でもあるベクトルです。</param>
		//<returns>x に格納されたベクトルが返ってきます。</returns>
		public static VectorDenseDouble Asin (VectorDenseDouble x)
		{
			// Arc sines overwrite x.
			V ("Asin", vmlAsin (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Asin 精度：d 使用例 2 #

		C#:

		VML.Asin (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆正弦を計算し、ベクトル y に格納したベクトルを返します。</summary>
		//<param name="y">出力ベクトルです。指定されてなかったら（ y が null の場合）、newしてベクトルを作成して返します。指定されたけど足りないサイズだった場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの値を逆正弦にかけたベクトルを返します。</returns>
		public static VectorDenseDouble Asin (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Asin", vmlAsin (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Asin 精度：z 使用例 1 #

		C#:

		VML.Asin (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆正弦を演算し、x に格納して返します。</summary>
		//<param name="x">入力であり、出力を格納して返してくるベクトルです。</param>
		//<returns>演算結果が格納された x のベクトルが返ってきます。</returns>
		public static VectorDenseComplex Asin (VectorDenseComplex x)
		{
			// Complex arc sine in place.
			V ("Asin", vmlAsin (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Asin 精度：z 使用例 2 #

		C#:

		VML.Asin (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆正弦を演算し、y に格納して返します。</summary>
		//<param name="y">出力するベクトルに結果を格納して返してくるベクトルです。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズの場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力の複素数ベクトルに逆正弦をかけた答えが入っています。</returns>
		public static VectorDenseComplex Asin (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Asin", vmlAsin (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Atan 精度：d 使用例 1 #

		C#:

		VML.Atan (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆正接を演算し、x に格納して返します。</summary>
		//<param name="x">入力であり出力を格納して返す目的のベクトル。</param>
		//<returns>結果が格納された入力ベクトルです。</returns>
		public static VectorDenseDouble Atan (VectorDenseDouble x)
		{
			// Arc tangents overwrite x.
			V ("Atan", vmlAtan (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Atan 精度：d 使用例 2 #

		C#:

		VML.Atan (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆正接を演算し、出力ベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合はnewしてベクトルを作成して出力して返します。足りないサイズを指定した場合は自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの値に逆正接をかませた値が入ったベクトルを返します。</returns>
		public static VectorDenseDouble Atan (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Atan", vmlAtan (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Atan 精度：z 使用例 1 #

		C#:

		VML.Atan (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆正接を演算し、x に結果を格納して返します。</summary>
		//<param name="x">入力で出力を格納して返す目的であるベクトル。</param>
		//<returns>結果を格納した x が返ってきます。</returns>
		public static VectorDenseComplex Atan (VectorDenseComplex x)
		{
			// Complex arc tangent in place.
			V ("Atan", vmlAtan (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Atan 精度：z 使用例 2 #

		C#:

		VML.Atan (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆正接を演算し、出力ベクトルである y に格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズの場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの値に逆正接をかませた結果を格納したベクトルが入っています。</returns>
		public static VectorDenseComplex Atan (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Atan", vmlAtan (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Atan2 精度：d 使用例 1 #

		C#:

		VML.Atan2 (y, x1, x2) ;

		------------------------
		*/

		//<summary>ベクトル x1 と ベクトル x2の成分同士の x1/x2 の逆正接を演算して、結果をベクトル ｙ に出力します。</summary>
		//<param name="y">出力するベクトルです。 null を指定した場合は、newしてベクトルを作成して出力します。足りないサイズの場合は、拡張されて返されます。</param>
		//<param name="x1">入力ベクトルです。</param>
		//<param name="x2">入力ベクトルです。</param>
		//<returns>y から引き出してもいいですし、返り値のベクトルから引き出してもいいです。入力ベクトルの値に逆正接をかませた結果を格納したベクトルが入っています。</returns>
		public static VectorDenseDouble Atan2 (VectorDenseDouble y, VectorDenseDouble x1, VectorDenseDouble x2)
		{
			// Each result uses one element from x1 and the matching one from x2, so the lengths
			// must agree.
			if (x1.Count != x2.Count) {
				MException.Throw ("_VML.Atan2() の引数ベクトルのサイズが異なっています");
			}
			// The output is sized from x1.
			if (y == null || y.Count < x1.Count) {
				y = new VectorDenseDouble (x1.Count);
			}
			// x1 is passed first and x2 second, so they fill the native a and b slots in that
			// order.
			V ("Atan2", vmlAtan2 (x1.m_gmsl, x2.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		/********************
		 ********************
		 ********************
		 *** Hyperbolic & ArcHyperbolic Group：双曲線関数と逆双曲線関数 ***
		 ********************
		 ********************
		 ********************/

		#region Hyperbolic Group：双曲線関数
		
		/* #Cosh 精度：d 使用例 1 #

		C#:

		VML.Cosh (x) ;

		------------------------
		*/

		//<summary>x を引数として双曲線関数を演算して、結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力ベクトルでもあるベクトル。</param>
		//<returns>出力。入力であるのと同じベクトルを返してきます。だから、入力に格納した結果を返します。</returns>
		public static VectorDenseDouble Cosh (VectorDenseDouble x)
		{
			// Hyperbolic cosines overwrite x.
			V ("Cosh", vmlCosh (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Cosh 精度：d 使用例 2 #

		C#:

		VML.Cosh (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の値で双曲線関数の演算を行い、結果を ベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトル。指定しなかった場合は new して出力します。指定されていても、左辺に渡されているベクトルのサイズが足りていない場合も、x の大きさに自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>結果がベクトルとして格納されているベクトルが返ってきます。</returns>
		public static VectorDenseDouble Cosh (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Cosh", vmlCosh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Cosh 精度：z 使用例 1 #

		C#:

		VML.Cosh (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値で双曲線の余弦の演算を行って、結果を xに格納して返します。</summary>
		//<param name="x">入力であり出力であるベクトルです。</param>
		//<returns>結果は本変数である xにも入ります。</returns>
		public static VectorDenseComplex Cosh (VectorDenseComplex x)
		{
			// Complex hyperbolic cosine in place.
			V ("Cosh", vmlCosh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Cosh 精度：z 使用例 2 #

		C#:

		VML.Cosh (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値で双曲線の余弦の演算を行って、結果を 出力ベクトルであるyに格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズの場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>出力ベクトルに格納された結果のベクトルが返ってきます。</returns>
		public static VectorDenseComplex Cosh (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Cosh", vmlCosh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Sinh 精度：d 使用例 1 #

		C#:

		VML.Sinh (x) ;

		------------------------
		*/

		//<summary>x を引数として双曲線関数を演算して、結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力ベクトルでもあるベクトル。</param>
		//<returns>出力。入力であるのと同じベクトルを返してきます。だから、入力に格納した結果を返します。</returns>
		public static VectorDenseDouble Sinh (VectorDenseDouble x)
		{
			// Hyperbolic sines overwrite x.
			V ("Sinh", vmlSinh (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Sinh 精度：d 使用例 2 #

		C#:

		VML.Sinh (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の値で双曲線関数の演算を行い、結果を ベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトル。指定しなかった場合は new して出力します。指定されていても、左辺に渡されているベクトルのサイズが足りていない場合も、x の大きさに自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>結果がベクトルとして格納されているベクトルが返ってきます。</returns>
		public static VectorDenseDouble Sinh (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Sinh", vmlSinh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Sinh 精度：z 使用例 1 #

		C#:

		VML.Sinh (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値で双曲線の正弦の演算を行って、結果を xに格納して返します。</summary>
		//<param name="x">入力であり出力であるベクトルです。</param>
		//<returns>結果は本変数である xにも入ります。</returns>
		public static VectorDenseComplex Sinh (VectorDenseComplex x)
		{
			// Complex hyperbolic sine in place.
			V ("Sinh", vmlSinh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Sinh 精度：z 使用例 2 #

		C#:

		VML.Sinh (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値で双曲線の正弦の演算を行って、結果を 出力ベクトルであるyに格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズの場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>出力ベクトルに格納された結果のベクトルが返ってきます。</returns>
		public static VectorDenseComplex Sinh (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Sinh", vmlSinh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Tanh 精度：d 使用例 1 #

		C#:

		VML.Tanh (x) ;

		------------------------
		*/

		//<summary>x を引数として双曲線関数を演算して、結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力ベクトルでもあるベクトル。</param>
		//<returns>出力。入力であるのと同じベクトルを返してきます。だから、入力に格納した結果を返します。</returns>
		public static VectorDenseDouble Tanh (VectorDenseDouble x)
		{
			// Hyperbolic tangents overwrite x.
			V ("Tanh", vmlTanh (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Tanh 精度：d 使用例 2 #

		C#:

		VML.Tanh (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の各成分の値で双曲線関数の演算を行い、結果を ベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトル。指定しなかった場合は new して出力します。指定されていても、左辺に渡されているベクトルのサイズが足りていない場合も、x の大きさに自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>結果がベクトルとして格納されているベクトルが返ってきます。</returns>
		public static VectorDenseDouble Tanh (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Tanh", vmlTanh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Tanh 精度：z 使用例 1 #

		C#:

		VML.Tanh (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値で双曲線の正接の演算を行って、結果を xに格納して返します。</summary>
		//<param name="x">入力であり出力であるベクトルです。</param>
		//<returns>結果は本変数である xにも入ります。</returns>
		public static VectorDenseComplex Tanh (VectorDenseComplex x)
		{
			// Complex hyperbolic tangent in place.
			V ("Tanh", vmlTanh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Tanh 精度：z 使用例 2 #

		C#:

		VML.Tanh (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値で双曲線の正接の演算を行って、結果を 出力ベクトルであるyに格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合はnewしてベクトルを作成して返します。足りないサイズの場合は、自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>出力ベクトルに格納された結果のベクトルが返ってきます。</returns>
		public static VectorDenseComplex Tanh (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Tanh", vmlTanh (x.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		#region ArcHyperbolic Group：逆双曲線関数
		/* #Acosh 精度：d 使用例 1 #

		C#:

		VML.Acosh (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数を演算し、x に格納して返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力に結果を格納しても返す都合上かえってくるベクトル。入力ベクトルのそれぞれに逆双曲線関数を演算した結果の値のベクトルがえられます。</returns>
		public static VectorDenseDouble Acosh (VectorDenseDouble x)
		{
			// Inverse hyperbolic cosines overwrite x.
			V ("Acosh", vmlAcosh (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Acosh 精度：d 使用例 2 #

		C#:

		VML.Acosh (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数を演算し、結果を ベクトルであるy に格納して返します。</summary>
		//<param name="y">出力させるベクトル。　null を指定した場合は、サイズが x と同じベクトルを new して演算結果を格納して返します。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>結果のベクトル。ベクトルyに結果は格納されてます。</returns>
		public static VectorDenseDouble Acosh (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Acosh", vmlAcosh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Acosh 精度：z 使用例 1 #

		C#:

		VML.Acosh (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆双曲線関数を演算し、結果を xに格納して返します。出力先もxでかまいません。</summary>
		//<param name="x">入力および出力するベクトル。</param>
		//<returns>入力に結果を格納しても返す都合上かえってくるベクトル。入力ベクトルのそれぞれに逆双曲線関数を演算した結果の値のベクトルがえられます。</returns>
		public static VectorDenseComplex ACosh (VectorDenseComplex x)
		{
			// In-place complex inverse hyperbolic cosine. This overload is spelled ACosh, while
			// the two-argument form below is Acosh.
			V ("Acosh", vmlAcosh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Acosh 精度：z 使用例 2 #

		C#:

		VML.Acosh (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆双曲線関数を演算し、結果を出力ベクトルであるy に格納して返します。</summary>
		//<param name="y">出力させるベクトル。　null を指定した場合は、サイズが x と同じベクトルを new して演算結果を格納して返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果のベクトル。ベクトルyに結果は格納されてます。</returns>
		public static VectorDenseComplex Acosh (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Acosh", vmlAcosh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Asinh 精度：d 使用例 1 #

		C#:

		VML.Asinh (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数 arsinh を演算して、x へ格納して返します。</summary>
		//<param name="x">入力ベクトルであり、出力ベクトルでもあります。</param>
		//<returns>演算結果の値がベクトルとして格納されているベクトルを返します。</returns>
		public static VectorDenseDouble Asinh (VectorDenseDouble x)
		{
			// Inverse hyperbolic sines overwrite x.
			V ("Asinh", vmlAsinh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Asinh 精度：d 使用例 2 #

		C#:

		VML.Asinh (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数 arsinh を演算して、y へ格納して返します。</summary>
		//<param name="y">出力ベクトルです。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>演算結果の値がベクトルとして格納されているベクトルを返します。</returns>
		public static VectorDenseDouble Asinh (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Asinh", vmlAsinh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Asinh 精度：z 使用例 1 #

		C#:

		VML.Asinh (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数 arsinh を演算して、x へ格納して返します。</summary>
		//<param name="x">入力ベクトルであり、出力ベクトルでもあります。</param>
		//<returns>演算結果の値がベクトルとして格納されているベクトルを返します。</returns>
		public static VectorDenseComplex Asinh (VectorDenseComplex x)
		{
			// Complex inverse hyperbolic sine in place.
			V ("Asinh", vmlAsinh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Asinh 精度：z 使用例 2 #

		C#:

		VML.Asinh (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆双曲線関数 arsinh を演算して、y へ格納して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定したら新規のベクトルを用意して出力します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>演算結果の値がベクトルとして格納されているベクトルを返します。</returns>
		public static VectorDenseComplex Asinh (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Asinh", vmlAsinh (x.m_gmsl, y.m_gmsl));
			return y;
		}

		/* #Atanh 精度：d 使用例 1 #

		C#:

		VML.Atanh (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数を演算し、x に格納して返します。</summary>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果は、入力ベクトルである x に格納されます。xには結果が入ってるのです。</returns>
		public static VectorDenseDouble Atanh (VectorDenseDouble x)
		{
			// Inverse hyperbolic tangents overwrite x.
			V ("Atanh", vmlAtanh (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Atanh 精度：d 使用例 2 #

		C#:

		VML.Atanh (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値に逆双曲線関数を演算し、y に格納して返します。</summary>
		//<param name="y">出力せせるベクトルです。 null を指定した場合は newしてから出力します。足りないサイズを指定した場合は、自動的に拡張されて出力されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果は、出力ベクトルである y に格納して y を出力する。</returns>
		public static VectorDenseDouble Atanh (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Atanh", vmlAtanh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Atanh 精度：z 使用例 1 #

		C#:

		VML.Atanh (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆双曲線関数を演算し、x に格納して返します。</summary>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果は、入力ベクトルである x に格納されます。xには結果が入ってるのです。</returns>
		public static VectorDenseComplex Atanh (VectorDenseComplex x)
		{
			// Complex inverse hyperbolic tangent in place.
			V ("Atanh", vmlAtanh (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Atanh 精度：z 使用例 2 #

		C#:

		VML.Atanh (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値に逆双曲線関数を演算し、y に格納して返します。</summary>
		//<param name="y">出力せせるベクトルです。 null を指定した場合は、newしてから出力します。足りないサイズを指定した場合は、自動的に拡張されて出力されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果は、出力ベクトルである y に格納して y を出力する。</returns>
		public static VectorDenseComplex Atanh (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Atanh", vmlAtanh (x.m_gmsl, y.m_gmsl));
			return y;
		}
		
		#endregion

		/********************
		 ********************
		 ********************
		 *** Error & InverseError Group：誤差関数 ***
		 ********************
		 ********************
		 ********************/

		#region Error & InverseError Group：誤差関数

		/* #Erf 精度：d 使用例 1 #

		C#:

		VML.Erf (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値で誤差関数の演算を行い、結果をベクトル x に格納して返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力に結果を格納して返しても都合上返り値のベクトルで返してくれる。</returns>
		public static VectorDenseDouble Erf (VectorDenseDouble x)
		{
			// The error function overwrites x.
			V ("Erf", vmlErf (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Erf 精度：d 使用例 2 #

		C#:

		VML.Erf (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値で誤差関数の演算を行い、結果をベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定した場合は new を行って出力する。足りない場合は拡張されて出力する。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの値で誤差関数の演算を行いyに結果を格納して返します。</returns>
		public static VectorDenseDouble Erf (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Erf", vmlErf (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Erfc 精度：d 使用例 1 #

		C#:

		VML.Erfc (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値から余誤差関数の演算を行い、結果をベクトル x に格納して返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力に結果を格納して返しても都合上返り値のベクトルで返してくれる。</returns>
		public static VectorDenseDouble Erfc (VectorDenseDouble x)
		{
			// The complementary error function overwrites x.
			V ("Erfc", vmlErfc (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Erfc 精度：d 使用例 2 #

		C#:

		VML.Erfc (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値から余誤差関数の演算を行い、結果をベクトル y に格納して返します。</summary>
		//<param name="y">出力ベクトル。null を指定した場合は new を行って出力する。足りない場合は拡張されて出力する。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>入力ベクトルの値から余誤差関数の演算を行いyに結果を格納して返します。</returns>
		public static VectorDenseDouble Erfc (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Erfc", vmlErfc (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #CdfNorm 精度：d 使用例 1 #

		C#:

		VML.CdfNorm (x) ;

		------------------------
		*/

		//<summary>正規分布の累積分布関数を演算し、ベクトルxに格納します。そして返します。</summary>
		//<param name="x">入力および出力ベクトルです。</param>
		//<returns>演算結果が格納された入力ベクトルを返します。</returns>
		public static VectorDenseDouble CdfNorm (VectorDenseDouble x)
		{
			// The normal cumulative distribution overwrites x.
			V ("CdfNorm", vmlCdfNorm (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #CdfNorm 精度：d 使用例 2 #

		C#:

		VML.CdfNorm (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値について正規分布の累積分布関数の演算を行い、結果をベクトルy に格納して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定している場合は、newして出力します。</param>
		//<param name="x">入力のベクトルです。</param>
		//<returns>結果がyにはおさまっている、返り値もyですので、返してきたものか y を重要視してもしなくても問題なし。</returns>
		public static VectorDenseDouble CdfNorm (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("CdfNorm", vmlCdfNorm (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #ErfInv 精度：d 使用例 1 #

		C#:

		VML.ErfInv (x) ;

		------------------------
		*/

		//<summary>誤差関数の逆演算を行い、結果をベクトルx に格納する。そして返します。</summary>
		//<param name="x">入力および出力ベクトルです。</param>
		//<returns>演算結果が格納された入力ベクトルを返します。</returns>
		public static VectorDenseDouble ErfInv (VectorDenseDouble x)
		{
			// The inverse error function overwrites x.
			V ("ErfInv", vmlErfInv (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #ErfInv 精度：d 使用例 2 #

		C#:

		VML.ErfInv (y, x) ;

		------------------------
		*/

		//<summary>誤差関数の逆演算を行い、結果をベクトルy に格納する。そして返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は newして出力します。</param>
		//<param name="x">入力のベクトルです。</param>
		//<returns>y を参照すればいいですが、返り値も結果が格納されています。</returns>
		public static VectorDenseDouble ErfInv (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("ErfInv", vmlErfInv (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #ErfcInv 精度：d 使用例 1 #

		C#:

		VML.ErfcInv (x) ;

		------------------------
		*/

		//<summary>余誤差関数の逆演算を行い、結果をベクトルx に格納する。そして返します。</summary>
		//<param name="x">入力および出力ベクトルです。</param>
		//<returns>演算結果が格納された入力ベクトルを返します。</returns>
		public static VectorDenseDouble ErfcInv (VectorDenseDouble x)
		{
			// The inverse complementary error function overwrites x.
			V ("ErfcInv", vmlErfcInv (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #ErfcInv 精度：d 使用例 2 #

		C#:

		VML.ErfcInv (y, x) ;

		------------------------
		*/

		//<summary>余誤差関数の逆演算を行い、結果をベクトルy に格納する。そして返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は newして出力します。</param>
		//<param name="x">入力のベクトルです。</param>
		//<returns>y を参照すればいいですが、返り値も結果が格納されています。</returns>
		public static VectorDenseDouble ErfcInv (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("ErfcInv", vmlErfcInv (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #CdfNormInv 精度：d 使用例 1 #

		C#:

		VML.CdfNormInv (x) ;

		------------------------
		*/

		//<summary>正規分布の累積分布関数の逆演算を行い、結果をベクトルx に格納する。そして返します。</summary>
		//<param name="x">入力および出力ベクトルです。</param>
		//<returns>演算結果が格納された入力ベクトルを返します。</returns>
		public static VectorDenseDouble CdfNormInv (VectorDenseDouble x)
		{
			// The inverse normal cumulative distribution overwrites x.
			V ("CdfNormInv", vmlCdfNormInv (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #CdfNormInv 精度：d 使用例 2 #

		C#:

		VML.CdfNormInv (y, x) ;

		------------------------
		*/

		//<summary>正規分布の累積分布関数の逆演算を行い、結果をyに格納して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定した場合は newして出力します。</param>
		//<param name="x">入力のベクトルです。</param>
		//<returns>結果のベクトルが返されます。</returns>
		public static VectorDenseDouble CdfNormInv (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("CdfNormInv", vmlCdfNormInv (x.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		/********************
		 ********************
		 ********************
		 *** Gamma Group：ガンマ関数 ***
		 ********************
		 ********************
		 ********************/

		#region Gamma Group：ガンマ関数

		/* #LogGamma 精度：d 使用例 1 #

		C#:

		VML.LogGamma (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値についてガンマ関数の自然対数を演算して、結果をベクトル x に格納します。</summary>
		//<param name="x">入力ベクトルそして出力ベクトル。</param>
		//<returns>x 。出力先と入力の変数が同じためですが、入力のベクトルについて処理が行われた結果を返していることになります。</returns>
		public static VectorDenseDouble LogGamma (VectorDenseDouble x)
		{
			// LogGamma maps to the native vmlLGamma entry point and works in place.
			V ("LogGamma", vmlLGamma (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #LogGamma 精度：d 使用例 2 #

		C#:

		VML.LogGamma (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値についてガンマ関数の自然対数を演算して、結果をベクトル y に格納します。</summary>
		//<param name="y">出力ベクトルです。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>戻り値は入力ベクトルのガンマ関数の自然対数をとったベクトルが返ってきます。</returns>
		public static VectorDenseDouble LogGamma (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("LogGamma", vmlLGamma (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Gamma 精度：d 使用例 1 #

		C#:

		VML.Gamma (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値についてガンマ関数の演算を行い、結果を x に格納して返します。</summary>
		//<param name="x">入力がされるベクトルそしてこのアルゴリズムではこのベクトルに書き込んできます。x が出力と入力のベクトルに当たる都合上返ってくるのも x です。</param>
		//<returns>x のガンマ関数演算の結果が返ってきます。</returns>
		public static VectorDenseDouble Gamma (VectorDenseDouble x)
		{
			// Gamma maps to the native vmlTGamma entry point, the gamma value itself rather than
			// its logarithm.
			V ("Gamma", vmlTGamma (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Gamma 精度：d 使用例 2 #

		C#:

		VML.Gamma (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値についてガンマ関数の演算を行って、結果をベクトル y に格納します。</summary>
		//<param name="y">出力ベクトルです。サイズが不足していると最低でもｘと同じだけのサイズをもったベクトルを newして返します。</param>
		//<param name="x">入力である、ベクトルです。</param>
		//<returns>y と同じ結果。</returns>
		public static VectorDenseDouble Gamma (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Gamma", vmlTGamma (x.m_gmsl, y.m_gmsl));
			return y;
		}

		#endregion

		/********************
		 ********************
		 ********************
		 *** Rounding Group：丸め演算 ***
		 ********************
		 ********************
		 ********************/

		#region Rounding Group：丸め演算

		/* #Floor 精度：d 使用例 1 #

		C#:

		VML.Floor (x) ;

		------------------------
		*/

		//<summary>x の要素を切り捨てして出力します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>x の入力したベクトル。切り捨てによる演算を行った結果を出力する。</returns>
		public static VectorDenseDouble Floor (VectorDenseDouble x)
		{
			// Floor values overwrite x.
			V ("Floor", vmlFloor (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Floor 精度：d 使用例 2 #

		C#:

		VML.Floor (x) ;

		------------------------
		*/

		//<summary>ベクトル x の小数部を切り捨てた演算を行い、 x に格納して返します。</summary>
		//<param name="x">入力ベクトルです。</param>
		//<returns>x の小数以下を切り捨てたベクトルを返します。</returns>
		public static _Array Floor (_Array x)
		{
			// This overload accepts any _Array and works in place on its handle.
			V ("Floor", vmlFloor (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Floor 精度：d 使用例 3 #

		C#:

		VML.Floor (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の要素の少数を切り捨て、結果を ベクトルである y に格納して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定した場合は、サイズが入力ベクトルのxと等しくnewして返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果のベクトルが返ってきます。yにその結果は入っているので、y でもさしつかえない</returns>
		public static VectorDenseDouble Floor (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Floor", vmlFloor (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Floor 精度：z 使用例 1 #

		C#:

		VML.Floor (x) ;

		------------------------
		*/

		//<summary>入力ベクトルである x の値を切り捨て演算し、格納して返します。</summary>
		//<param name="x">入力であり出力であるベクトル。</param>
		//<returns>x に格納された結果が返ります。</returns>
		public static VectorDenseComplex Floor (VectorDenseComplex x)
		{
			// Complex floor in place, through the same native entry point as the real form.
			V ("Floor", vmlFloor (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Floor 精度：z 使用例 2 #

		C#:

		VML.Floor (y, x) ;

		------------------------
		*/

		//<summary>入力ベクトルである x の値を切り捨て演算し、y に格納して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定した場合は入力にサイズが対応して作った新しいベクトルが生成され、結果を返します。足りないサイズの場合は、自動的に拡張されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>結果のベクトルが返ってきます。</returns>
		public static VectorDenseComplex Floor (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Floor", vmlFloor (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Ceil 精度：d 使用例 1 #

		C#:

		VML.Ceil (x) ;

		------------------------
		*/

		//<summary>ベクトル x の小数部を切り上げて処理の結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力でもあるベクトルです。</param>
		//<returns>入力であり出力であるベクトル。演算結果が格納されているので、x を返してきます。</returns>
		public static VectorDenseDouble Ceil (VectorDenseDouble x)
		{
			// Ceiling values overwrite x.
			V ("Ceil", vmlCeil (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Ceil 精度：d 使用例 2 #

		C#:

		VML.Ceil (x) ;

		------------------------
		*/

		//<summary>ベクトル x の小数部を切り上げて処理の結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力でもあるベクトルです。</param>
		//<returns>入力であり出力であるベクトル。演算結果が格納されているので、x を返してきます。</returns>
		public static _Array Ceil (_Array x)
		{
			// In-place ceiling on any _Array handle.
			V ("Ceil", vmlCeil (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Ceil 精度：d 使用例 3 #

		C#:

		VML.Ceil (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の小数部を切り上げて処理の結果を y に格納して返します。</summary>
		//<param name="y">出力するベクトル。指定されてなければ入力にあわせて作成され、出力で返ってくる時点で new されていなくてもサイズを調整して返してくる。</param>
		//<param name="x">入力するベクトル。</param>
		//<returns>出力した値のベクトル。</returns>
		public static VectorDenseDouble Ceil (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Ceil", vmlCeil (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Ceil 精度：z 使用例 1 #

		C#:

		VML.Ceil (x) ;

		------------------------
		*/

		//<summary>複素数ベクトルx の小数部を切り上げて処理の結果を x に格納して返します。</summary>
		//<param name="x">入力であり出力であるベクトルです。</param>
		//<returns>入力であり出力であるベクトル。</returns>
		public static VectorDenseComplex Ceil (VectorDenseComplex x)
		{
			// Complex ceiling in place.
			V ("Ceil", vmlCeil (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Ceil 精度：z 使用例 2 #

		C#:

		VML.Ceil (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトルxの小数部を切り上げて処理の結果を y に格納して返します。</summary>
		//<param name="y">出力するベクトルです。 null を指定した場合は出力に適したサイズで new して返します。足りないサイズを指定した場合は、自動的に拡張されて返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>出力ベクトル。</returns>
		public static VectorDenseComplex Ceil (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Ceil", vmlCeil (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Trunc 精度：d 使用例 1 #

		C#:

		VML.Trunc (x) ;

		------------------------
		*/

		//<summary>ベクトル x の小数部を切り捨てて処理の結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力でもあるベクトルです。</param>
		//<returns>入力であり出力であるベクトル。</returns>
		public static VectorDenseDouble Trunc (VectorDenseDouble x)
		{
			// Truncated values overwrite x.
			V ("Trunc", vmlTrunc (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Trunc 精度：d 使用例 2 #

		C#:

		VML.Trunc (x) ;

		------------------------
		*/

		//<summary>ベクトル x の小数部を切り捨てて処理の結果を x に格納して返します。</summary>
		//<param name="x">入力であり出力であるベクトルです。</param>
		//<returns>結果のベクトルが返ってくるわけですが、入力も結果を兼ねているので x を取り出してもよし。</returns>
		public static _Array Trunc (_Array x)
		{
			// In-place truncation on any _Array handle.
			V ("Trunc", vmlTrunc (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Trunc 精度：d 使用例 3 #

		C#:

		VML.Trunc (y, x) ;

		------------------------
		*/

		//<summary>ベクトルxの小数部を切り捨てて演算を行い、結果を y に格納して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定した場合は、x と同じサイズのベクトルを new して返します。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>サイズがｘに当てはめられた、切り捨てによる演算結果のベクトルが返される。</returns>
		public static VectorDenseDouble Trunc (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			V ("Trunc", vmlTrunc (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Trunc 精度：z 使用例 1 #

		C#:

		VML.Trunc (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の演算を行い、結果を x に格納して返します。</summary>
		//<param name="x">入力であり、出力でもあるベクトルです。</param>
		//<returns>入力であり出力であるベクトル。</returns>
		public static VectorDenseComplex Trunc (VectorDenseComplex x)
		{
			// Complex truncation in place.
			V ("Trunc", vmlTrunc (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Trunc 精度：z 使用例 2 #

		C#:

		VML.Trunc (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の演算を行い、結果を y に格納して返します。</summary>
		//<param name="y">出力ベクトルです。 null を指定した場合は適したサイズでベクトルを作成して返されます。入力のサイズが大きい場合は自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>出力ベクトル。</returns>
		public static VectorDenseComplex Trunc (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Trunc", vmlTrunc (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Round 精度：d 使用例 1 #

		C#:

		VML.Round (y, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値を丸め演算を行い、結果を ベクトルyに格納して返します。</summary>
		//<param name="y">出力ベクトルです。null を指定したらサイズが入力のベクトルx と同じベクトルを生成して返します。指定はされたけどサイズがたりない時は自動的に拡張されて返されます。</param>
		//<param name="x">入力ベクトルです。</param>
		//<returns>丸めた結果が格納されたベクトルが返ってきます。</returns>
		public static VectorDenseDouble Round (VectorDenseDouble y, VectorDenseDouble x)
		{
			// A null or short y is replaced by a vector of x's length.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseDouble (x.Count);
			}
			// Rounded values go into y. x is left unchanged.
			V ("Round", vmlRound (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Round 精度：d 使用例 2 #

		C#:

		VML.Round (x) ;

		------------------------
		*/

		//<summary>ベクトルxの値を丸める演算を行い、結果を返します。x には結果が格納されているので、x を出しても問題なし。</summary>
		//<param name="x">入力兼出力ベクトルです。</param>
		//<returns>丸めた結果を格納したベクトルが返ってくるが、自らに格納しているのでそのまま使っても可能。</returns>
		public static VectorDenseDouble Round (VectorDenseDouble x)
		{
			// Rounded values overwrite x.
			V ("Round", vmlRound (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Round 精度：d 使用例 3 #

		C#:

		VML.Round (x) ;

		------------------------
		*/

		//<summary>ベクトル x の値を丸める演算を行い、結果を x に格納し返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>丸めの結果のベクトルが返ってきます。</returns>
		public static _Array Round (_Array x)
		{
			// In-place rounding on any _Array handle.
			V ("Round", vmlRound (x.m_gmsl, x.m_gmsl));
			return x;
		}
		/* #Round 精度：z 使用例 1 #

		C#:

		VML.Round (x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値を丸める演算を行い、結果を x ベクトル格納して返します。</summary>
		//<param name="x">入力および出力ベクトル。</param>
		//<returns>入力であり出力であるベクトル。</returns>
		public static VectorDenseComplex Round (VectorDenseComplex x)
		{
			// Complex rounding in place.
			V ("Round", vmlRound (x.m_gmsl, x.m_gmsl));
			return x;
		}

		/* #Round 精度：z 使用例 2 #

		C#:

		VML.Round (y, x) ;

		------------------------
		*/

		//<summary>複素数ベクトル x の値を丸める演算を行い、結果を y ベクトル格納して返します。</summary>
		//<param name="y">出力ベクトル。 null を指定した場合は x のサイズが対応された出力用ベクトルを返します。また、足りないサイズを指定した場合は、自動的に拡張されて出力されます。</param>
		//<param name="x">入力ベクトル。</param>
		//<returns>出力ベクトル。</returns>
		public static VectorDenseComplex Round (VectorDenseComplex y, VectorDenseComplex x)
		{
			// A null or short complex y is replaced by a vector the size of x.
			if (y == null || y.Count < x.Count) {
				y = new VectorDenseComplex (x.Count);
			}
			V ("Round", vmlRound (x.m_gmsl, y.m_gmsl));
			return y;
		}
		/* #Modf 精度：d 使用例 1 #

		C#:

		VML.Modf (y, z, x) ;

		------------------------
		*/

		//<summary>ベクトル x の値について整数部と小数部に分けます。ベクトル y は整数部を、ベクトル z は小数部を格納して返します。</summary>
		//<param name="y">出力のベクトルです。サイズはベクトルxと同じであり、整数部の結果を格納します。</param>
		//<param name="z">出力のベクトルです。サイズはベクトルxと同じであり、小数部の結果を格納します。</param>
		//<param name="x">入力のベクトルです。サイズはベクトルyとzと同じである必要があります。</param>

		public static void Modf (VectorDenseDouble y, VectorDenseDouble z, VectorDenseDouble x)
		{
			// Unlike the other wrappers, this method demands exact equality of lengths and never
			// allocates, because it returns nothing through which a new vector could reach the
			// caller. The null test on each output comes before its Count by short-circuit order,
			// so a null y or z gets the descriptive message.
			if (y == null || y.Count != x.Count || z == null || z.Count != x.Count) {
				MException.Throw ("_VML.Modf() の引数ベクトルのサイズは全て等しくなければなりません。");
			}
			// The native order is input, integer-part output, fractional-part output. For example,
			// 2.75 gives 2 in y and 0.75 in z.
			V ("Modf", vmlModf (x.m_gmsl, y.m_gmsl, z.m_gmsl));
		}
		#endregion
	}
}
