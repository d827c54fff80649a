/*
 * Estimates y at an arbitrary x from a sampled point sequence, either by straight lines through
 * neighbouring points or by a natural cubic spline. The static ComputeLinear overloads check an
 * index range, then Compute finds xt with BinSearch and applies Interpolate to the segment around
 * it, extending the end segment's slope when xt lies outside the range. An instance copies the
 * chosen range into 0-based arrays X and Y, and Init solves once for the spline coefficients Z.
 * ComputeSpline then reuses BinSearch and those coefficients for each query. The search assumes x
 * increases along the range.
 */
namespace Sytator
{
	//-------------------
	// クラス宣言
	//-------------------
	/// <summary>
	/// 曲線補間 (１変数の点列から任意の点を求める)
	/// </summary>
	internal class Interpolant
	{
		//------------------------------------
		// メンバー変数
		//------------------------------------
		private double[] X;				// 点列 x
		/// <summary>
		/// X and Y hold 0-based copies of the constructor's range, so Init and ComputeSpline index
		/// them from 0 to N-1 whatever bounds the source used.
		/// </summary>
		private double[] Y;				// 点列 y
		/// <summary>
		/// Z[i] is one sixth of the spline's second derivative at X[i], as the cubic in
		/// ComputeSpline shows; Z[0] and Z[N-1] stay 0, the natural end conditions.
		/// </summary>
		private double[] Z;				// スプライン係数
		private int N;					// 点列の個数
		/// <summary>
		/// Defaults to false; when true, ComputeSpline returns the mean of the spline value and the
		/// straight-line value on the same segment.
		/// </summary>
		private bool m_fModerate;		// 線形補間との平均をとるか

		//------------------------------------
		// 線形補間
		//------------------------------------
		/// <summary>
		/// 点列から線形補間した値を求める。
		/// </summary>
		/// <param name="xt">探索したい x の値</param>
		/// <param name="x">x(xt に最も近い値)</param>
		/// <param name="y">x に対応する y の値</param>
		/// <returns>xt に対応する y の値</returns>
		public static double ComputeLinear( double xt, VectorDenseDouble x, VectorDenseDouble y )
		{
			// Uses the vector's own bounds as the search range.
			return ( ComputeLinear( xt, x, y, x.LBound, x.UBound ) );
		}
		public static double ComputeLinear( double xt, double[] x, double[] y )
		{
			return ( ComputeLinear( xt, x, y, 0, x.Length - 1 ) );
		}
		/// <summary>
		/// 点列から線形補間した値を求める。(配列、LboundとUboundで範囲を指定する)
		/// </summary>
		/// <param name="xt">探索したい x の値</param>
		/// <param name="x">x(xt に最も近い値)</param>
		/// <param name="y">x に対応する y の値</param>
		/// <param name="LBound">レンジの下限値</param>
		/// <param name="UBound">レンジの上限値</param>
		/// <returns>xt に対応する y の値</returns>
		public static double ComputeLinear( double xt, VectorDenseDouble x, VectorDenseDouble y, int LBound, int UBound )
		{
			// LBound must be non-negative and not above UBound; a single index (LBound == UBound)
			// is allowed and yields y[LBound].
			if( LBound < 0 || UBound < LBound ) MException.Throw( "Interpolant.ComputeAt() の引数 LBound,UBound に誤りがあります。" );
			// Both vectors must cover the whole range, because y is read at the same indices as x.
			if( x.UBound < UBound || y.UBound < UBound ) MException.Throw( "Interpolant.ComputeAt() の引数 x または y のインデックス上限が UBound 以下です。" );
			if( x.LBound > LBound || y.LBound > LBound ) MException.Throw( "Interpolant.ComputeAt() の引数 x または y のインデックス下限が LBound 以上です。" );
			return Compute( xt, x, y, LBound, UBound );
		}
		public static double ComputeLinear( double xt, double[] x, double[] y, int LBound, int UBound )
		{
			if( LBound < 0 || UBound < LBound ) MException.Throw( "Interpolant.ComputeAt() の引数 LBound,UBound に誤りがあります。" );
			// Arrays start at 0, so only the upper end is checked against their lengths.
			if( x.Length <= UBound || y.Length <= UBound ) MException.Throw( "Interpolant.ComputeAt() の引数 x または y のインデックス上限が UBound 以下です。" );
			return Compute( xt, x, y, LBound, UBound );
		}
		/// <summary>
		/// BinSearch's sign tells where xt lies: +1 means x[ix] is below xt, -1 means above, and 0
		/// means within _Sytator.EPS. The chosen segment is the one around xt, or the first or last
		/// segment when xt is outside the range. Example x = {0,1,2}, y = {0,10,30}, xt = 1.5:
		/// BinSearch ends with ix = 2 and -1, so the segment from x[1] to x[2] gives 10 + (30 - 10)
		/// / 1 * 0.5 = 20.
		/// </summary>
		private static double Compute( double xt, VectorDenseDouble x, VectorDenseDouble y, int LBound, int UBound )
		{
			int ix = 0;
			if( LBound == UBound ) return ( y[LBound] );	// 多項式補間とした時に N = 0
			int result = BinSearch( out ix, xt, x, LBound, UBound );
			if( result > 0 ) {
				// xt is above the last point, so the last segment's slope is extended from
				// y[UBound].
				if( ix >= UBound ) return ( Interpolate( y[ix], xt - x[ix], y[ix - 1], y[ix], x[ix - 1], x[ix] ) );
				return ( Interpolate( y[ix], xt - x[ix], y[ix], y[ix + 1], x[ix], x[ix + 1] ) );
			}
			else if( result < 0 ) {
				// xt is below the first point, so the first segment's slope is extended from
				// y[LBound].
				if( ix <= LBound ) return ( Interpolate( y[ix], xt - x[ix], y[ix], y[ix + 1], x[ix], x[ix + 1] ) );
				return ( Interpolate( y[ix - 1], xt - x[ix - 1], y[ix - 1], y[ix], x[ix - 1], x[ix] ) );
			}
			return ( y[ix] );
		}
		/// <summary>
		/// Same segment choice as the VectorDenseDouble overload, for plain arrays.
		/// </summary>
		private static double Compute( double xt, double[] x, double[] y, int LBound, int UBound )
		{
			int ix = 0;
			if( LBound == UBound ) return ( y[LBound] );	// 多項式補間とした時に N = 0
			int result = BinSearch( out ix, xt, x, LBound, UBound );
			if( result > 0 ) {
				if( ix >= UBound ) return ( Interpolate( y[ix], xt - x[ix], y[ix - 1], y[ix], x[ix - 1], x[ix] ) );
				return ( Interpolate( y[ix], xt - x[ix], y[ix], y[ix + 1], x[ix], x[ix + 1] ) );
			}
			else if( result < 0 ) {
				if( ix <= LBound ) return ( Interpolate( y[ix], xt - x[ix], y[ix], y[ix + 1], x[ix], x[ix + 1] ) );
				return ( Interpolate( y[ix - 1], xt - x[ix - 1], y[ix - 1], y[ix], x[ix - 1], x[ix] ) );
			}
			return ( y[ix] );
		}
		private static double Interpolate( double y, double dx, double y1, double y2, double x1, double x2 )
		{
			// A segment of zero width by _Sytator.EQ would divide by zero, so the start value y is
			// returned unchanged.
			if( _Sytator.EQ( x1, x2 ) ) return ( y );
			return ( y + ( y2 - y1 ) / ( x2 - x1 ) * dx );
		}
		/// <summary>
		/// 点列から探索したい値に最も近い値のインデックスを返す。
		/// 戻り値が負なら ix が探索したい値より小さく、戻り値が正なら ix が探索したい値より大きく、0なら探索した値と等しい。
		/// </summary>
		/// <param name="ix">探索した値に最も近いインデックス</param>
		/// <param name="xt">探索する値</param>
		/// <param name="x">点列</param>
		/// <param name="LBound">探索範囲の下限</param>
		/// <param name="UBound">探索範囲の上限</param>
		/// <returns>for(x == xt:0, x < xt:-1, x > xt:+1)</returns>
		public static int BinSearch( out int ix, double xt, VectorDenseDouble x, int LBound, int UBound )
		{
			int result = 0;
			ix = -1;
			if( xt < x[LBound] ) {  // xt は探索点列よりも小さい
				ix = LBound;
				return ( -1 );
			}
			if( xt > x[UBound] ) {  // xt は探索点列よりも大きい
				ix = UBound;
				return ( +1 );
			}
			while( UBound >= LBound ) {
				ix = ( UBound + LBound ) >> 1;
				double v = x[ix] - xt;
				// Values within _Sytator.EPS of xt count as an exact hit, so a near-equal xt returns
				// that point's y.
				if( System.Math.Abs( v ) <= _Sytator.EPS ) return ( 0 );
				if( v < 0.0 ) {
					LBound = ix + 1;    // xt は x[ix] より大きい
					result = +1;
				}
				else {
					UBound = ix - 1;    // xt は x[ix] より小さい
					result = -1;
				}
			}
			// ix is still -1 only if the loop body never ran, which happens when UBound < LBound
			// on entry.
			if( ix < 0 ) MException.Throw( "Interpolant.BinSearch() の引数 LBound,UBound に誤りがあります。" );
			return ( result );
		}
		/// <summary>
		/// Plain-array twin of the search above, with the same sign convention.
		/// </summary>
		public static int BinSearch( out int ix, double xt, double[] x, int LBound, int UBound )
		{
			int result = 0;
			ix = -1;
			if( xt < x[LBound] ) {  // xt は探索点列よりも小さい
				ix = LBound;
				return ( -1 );
			}
			if( xt > x[UBound] ) {  // xt は探索点列よりも大きい
				ix = UBound;
				return ( +1 );
			}
			while( UBound >= LBound ) {
				ix = ( UBound + LBound ) >> 1;
				double v = x[ix] - xt;
				if( System.Math.Abs( v ) <= _Sytator.EPS ) return ( 0 );
				if( v < 0.0 ) {
					LBound = ix + 1;    // xt は x[ix] より大きい
					result = +1;
				}
				else {
					UBound = ix - 1;    // xt は x[ix] より小さい
					result = -1;
				}
			}
			if( ix < 0 ) MException.Throw( "Interpolant.BinSearch() の引数 LBound,UBound に誤りがあります。" );
			return ( result );
		}

		//------------------------------------
		// ３次スプライン補間
		//------------------------------------
		/// <summary>
		/// 点列からスプライン補間のオブジェクトを作成する。
		/// </summary>
		/// <param name="x">点列 x</param>
		/// <param name="y">x に対応する y の値</param>
		public Interpolant( VectorDenseDouble x, VectorDenseDouble y )
		{
			// Copies the vector's full range into 0-based arrays before Init; y is read at x's
			// indices.
			int lb = x.LBound;
			int ub = x.UBound;
			N = ub - lb + 1;
			// An empty range throws; a single point is kept, and ComputeSpline then falls back to
			// ComputeLinear, which returns that y.
			if( N <= 0 ) MException.Throw( "Interpolant()に与える点列の個数が正ではありません。" );
			X = new double[N];
			Y = new double[N];
			int k = 0;
			for( int i = lb; i <= ub; i++ ) {
				X[k] = x[i];
				Y[k] = y[i];
				k++;
			}
			// The coefficients are computed once here from the copies, so later changes to the
			// source vectors do not affect this object.
			Init();
		}
		/// <summary>
		/// 点列からスプライン補間のオブジェクトを作成する。(LboundとUboundで範囲を指定する)
		/// </summary>
		/// <param name="x">点列 x</param>
		/// <param name="y">x に対応する y の値</param>
		/// <param name="LBound">レンジの下限値</param>
		/// <param name="UBound">レンジの上限値</param>
		public Interpolant( VectorDenseDouble x, VectorDenseDouble y, int LBound, int UBound )
		{
			// N counts the inclusive range, e.g. LBound = 2, UBound = 5 gives 4 points copied to
			// X[0]..X[3].
			N = UBound - LBound + 1;
			if( N <= 0 ) MException.Throw( "Interpolant()に与える点列の個数が正ではありません。" );
			X = new double[N];
			Y = new double[N];
			int k = 0;
			for( int i = LBound; i <= UBound; i++ ) {
				X[k] = x[i];
				Y[k] = y[i];
				k++;
			}
			Init();
		}
		public Interpolant( double[] x, double[] y )
		{
			int lb = 0;
			int ub = x.Length - 1;
			N = ub - lb + 1;
			if( N <= 0 ) MException.Throw( "Interpolant()に与える点列の個数が正ではありません。" );
			X = new double[N];
			Y = new double[N];
			int k = 0;
			for( int i = lb; i <= ub; i++ ) {
				X[k] = x[i];
				Y[k] = y[i];
				k++;
			}
			Init();
		}
		public Interpolant( double[] x, double[] y, int LBound, int UBound )
		{
			N = UBound - LBound + 1;
			if( N <= 0 ) MException.Throw( "Interpolant()に与える点列の個数が正ではありません。" );
			X = new double[N];
			Y = new double[N];
			int k = 0;
			for( int i = LBound; i <= UBound; i++ ) {
				X[k] = x[i];
				Y[k] = y[i];
				k++;
			}
			Init();
		}
		/// <summary>
		/// スプライン補間の値を線形補間の値と平均するかどうか
		/// </summary>
		public bool Moderate
		{
			get { return m_fModerate; }
			set { m_fModerate = value; }
		}
		// スプライン係数の計算
		private void Init()
		{
			// Solves h[i-1]Z[i-1] + 2(X[i+1]-X[i-1])Z[i] + h[i]Z[i+1] = d[i+1]-d[i] for the inner
			// Z, where h holds segment widths and d first holds segment slopes. The forward pass
			// keeps the right-hand side in Z and reuses d for the eliminated diagonal, and the
			// backward loop divides it out.
			int n = N - 1;
			double[] h = new double[N];
			double[] d = new double[N];
			Z = new double[N];
			Z[0] = 0.0;
			Z[n] = 0.0;
			for( int i = 0; i < n; i++ ) {
				h[i] = X[i + 1] - X[i];
				double s = System.Math.Abs( X[i + 1] ) + System.Math.Abs( X[i] );
				// Two points whose spacing is at most 1e-15 relative to their magnitudes, or two
				// zeros, count as duplicates and throw, since h[i] is a divisor.
				if( _Sytator.EQ( s, 0.0 ) || System.Math.Abs( h[i] / s ) <= 1e-15 ) MException.Throw( "３次スプラインに与えた点列 x[" + i + "]の値が重複しています。" );
				d[i + 1] = ( Y[i + 1] - Y[i] ) / h[i];
			}
			// With one or two points there are no inner coefficients, so Z stays all zero.
			if( N <= 2 ) return;
			Z[1] = d[2] - d[1] - h[0] * Z[0];
			d[1] = 2.0 * ( X[2] - X[0] );
			for( int i = 1; i < n - 1; i++ ) {
				double t = h[i] / d[i];
				Z[i + 1] = d[i + 2] - d[i + 1] - Z[i] * t;
				d[i + 1] = 2.0 * ( X[i + 2] - X[i] ) - h[i] * t;
			}
			// Folds in the fixed right-end value Z[N-1] = 0 before back substitution.
			Z[N - 2] -= h[N - 2] * Z[N - 1];
			for( int i = N - 2; i > 0; i-- ) {
				Z[i] = ( Z[i] - h[i] * Z[i + 1] ) / d[i];
			}
		}
		/// <summary>
		/// ３次スプライン補間した値を求める。(点列が２個以下なら線形補間)
		/// </summary>
		/// <param name="xt">探索したい x の値</param>
		/// <returns>xt に対応する y の値</returns>
		public double ComputeSpline( double xt )
		{
			// Example X = {0,1,2}, Y = {0,1,0}: Init gives Z = {0,-0.5,0}. For xt = 0.5, BinSearch
			// yields ix = 0 and +1, so h = 1 and d = 0.5, and the cubic gives ((-0.25)*0.5 +
			// 1.5)*0.5 = 0.6875, or 0.59375 when Moderate averages it with the linear 0.5.
			int ix = 0;
			if( N <= 2 ) return ( ComputeLinear( xt, X, Y ) );
			int result = BinSearch( out ix, xt, X, 0, N - 1 );
			if( result == 0 ) return ( Y[ix] );
			// -1 means X[ix] is above xt, so the segment starts one point earlier, except at the
			// first point, where the first segment's cubic is extended.
			if( result < 0 ) {
				if( ix > 0 ) ix--;
			}
			else if( result > 0 && ix >= N - 1 ) ix--;
			// When ix is the last point (xt beyond the range), the last segment is used, so ix + 1
			// stays below N.
			double h = X[ix + 1] - X[ix];
			double d = xt - X[ix];
			// Horner form of Y[ix] + (slope - (2Z[ix] + Z[ix+1])h)d + 3Z[ix]d² + (Z[ix+1] -
			// Z[ix])/h d³.
			double v = ( ( ( Z[ix + 1] - Z[ix] ) * d / h + Z[ix] * 3.0 ) * d + ( ( Y[ix + 1] - Y[ix] ) / h - ( Z[ix] * 2.0 + Z[ix + 1] ) * h ) ) * d + Y[ix];
			if( m_fModerate ) {
				// The arguments are swapped end for end, but the slope is the same, so this is the
				// straight-line value on this segment.
				double lin = Interpolate( Y[ix], xt - X[ix], Y[ix + 1], Y[ix], X[ix + 1], X[ix] );
				return ( ( v + lin ) / 2.0 );
			}
			return ( v );
		}
	}
}
