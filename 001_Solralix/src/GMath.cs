using System;
using SolralixSerializer;

namespace Solralix
{
	/// <summary>
	/// Compute various functions in general.
	/// </summary>
	internal static class GMath {
		/// <summary>
		/// Is the given two values equal?
		/// </summary>
		/// <param name="a">one value</param>
		/// <param name="b">another value</param>
		/// <param name="e">epsilon</param>
		/// <returns>(|a - b| / (|a| + |b|)) <= epsilon </returns>
		public static bool IsEqual( double a, double b, double e ){
			// Scale-free relative test: the difference is measured against |a| + |b|, so 1000 and
			// 1001 differ by about 0.0005 in relative terms.
			double fa = Math.Abs( a );
			double fb = Math.Abs( b );

			// Both values zero is handled first, because the relative formula would divide 0 by 0
			// and give NaN, which compares false.
			if( fa <= 0 && fb <= 0 )
				return true;
			if( Math.Abs( ( a - b ) / ( fa + fb ) ) <= e )
				return true;

			return false;
		}

		/// <summary>
		/// Do binary search on vector x for a number xt. 
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="ix">The index where the number xt is found or where it is inserted.</param>
		/// <param name="xt">The number to be searched.</param>
		/// <param name="x">The vector</param>
		/// <param name="LBound">To search range</param>
		/// <param name="UBound">To search range</param>
		/// <returns>0 if xt is found or sgn(xt - x[ix]).</returns>
		public static int BinSearch<T>( out int ix, T xt, GVector<T> x, int LBound, int UBound )
		{
			int ixc = 0;	// index of midpoint of upper/lower bounds
			int ixr;		// function return: 0=normal, -1=value<array[0]

			ix = -1;
			// Bounds are inclusive. If the range is empty the loop is skipped, ix stays -1 and 0
			// is returned as if found.
			while( UBound >= LBound ) {
				ix = ( UBound + LBound ) / 2;
				// Compare is negated so that a positive ixc means xt lies above x[ix] and the
				// search moves right.
				ixc = -x.Compare( ix, xt );
				if( ixc > 0 ) {
					LBound = ix + 1;
				} else if ( ixc < 0 ) {
					UBound = ix -1;
				} else {
					return 0;
				}
			}
			// When xt is not found, ix is the last probed index and the sign tells which side of
			// x[ix] xt falls on. Interpolate relies on this to pick the bracketing pair.
			ixr = ixc;

			return ixr;
		}

		/// <summary>
		/// Dot product of two vectors a and b.
		/// </summary>
		/// <param name="c">The result</param>
		/// <param name="a">A vector</param>
		/// <param name="b">A vector</param>
		/// <returns></returns>
		public static bool Mult( out double c, GVector<double> a, GVector<double> b )
		{
			c = 0;
			if( a.Count != b.Count )
				return false;
			for( int i = 0; i < a.Count; i ++ )
				c += a[i] * b[i];
			return true;
		}

		/// <summary>
		/// Compute c = a × b.
		/// </summary>
		/// <param name="c"></param>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static bool Mult( GVector<double> c, GMatrix<double> a, GVector<double> b )
		{
			// The checks use c.Length, the capacity, but b.Count, the filled size. On success
			// c.Count is set to the number of rows.
			if( c.Length < a.LengthV )
				return false;
			if( b.Count < a.LengthH )
				return false;

			for( int k = 0; k < a.LengthV; k ++ ) {
				double dsum = 0;
				for( int i = 0; i < a.LengthH; i ++ ) {
					dsum += a[k,i] * b[i];
				}
				c[k] = dsum;
			}
			c.Count = a.LengthV;
			return true;
		}

		/// <summary>
		/// Sort vector v by heapsort.
		/// </summary>
		/// <typeparam name="T">A mathematical type which can be compared by <, > and == operators</typeparam>
		/// <param name="v"></param>
		public static void Sort<T>( GVector<T> v )
		{
			Sort<T>( v, 0, v.Count - 1 );
		}

		/// <summary>
		/// Sort vector v by heapsort.
		/// </summary>
		/// <typeparam name="T">A mathematical type which can be compared by <, > and == operators</typeparam>
		/// <param name="v">A vector to be sorted</param>
		/// <param name="ixFrom">start index</param>
		/// <param name="ixTo">end index</param>
		public static void Sort<T>( GVector<T> v, int ixFrom, int ixTo )
		{
			// n is the offset of the last element relative to ixFrom. Heap3 works in these 0-based
			// offsets and adds iOffset only when it touches v.
			int n = ixTo - ixFrom;
			int iRoot;

			// Make a heap of vector v[0] to v[n].
			for( iRoot = n / 2 ; iRoot >= 0 ; iRoot -- ) {
				int iNode = iRoot;
				while( ( iNode = Heap3( v, iNode, n , ixFrom) ) >= 0 )
					;
			}

			// Sort.
			for( int i = n ; i > 0 ; i -- ) {
				v.Swap( ixFrom, ixFrom + i );
				iRoot = 0;
				// Heap3 returns the child it swapped into, or -1 once the heap order holds, so
				// this loop sifts one element all the way down.
				while( ( iRoot = Heap3( v, iRoot, i - 1 , ixFrom) ) >= 0 )
					;
			}
		}

		private static int Heap3<T>(GVector<T> v, int root, int limit, int iOffset )
		{
			int l;

			// l is the right child, 2*root + 2. l - 1 is the left child.
			l = ( root + 1 ) * 2;

			// When the right child lies beyond limit, only the left child can exist, and only if
			// it is within limit too.
			if( l > limit ) {
				int c1 = l - 1;
				if( c1 > limit )
					return -1;
				if( v.Compare(root+iOffset, v[c1+iOffset] ) < 0 ) {
					v.Swap( root+iOffset, c1+iOffset );
					return c1;
				}
				return -1;
			}

			int c = l;
			// Pick the larger of the two children. The parent is swapped only when it is smaller
			// than that child, which builds a max-heap.
			if( v.Compare(l+iOffset-1, v[l+iOffset] ) > 0 )
				c = l - 1;

			if( v.Compare(root+iOffset, v[c+iOffset] ) < 0 ) {
				v.Swap( root+iOffset, c+iOffset );
				return c;
			}
			return -1;
		}

		/// <summary>
		/// Interpolate passed points table x[i], y[i] by number xt.
		/// </summary>
		/// <param name="xt">a number to be looked up</param>
		/// <param name="x">x coordinates table</param>
		/// <param name="y">y coordinates table</param>
		/// <returns>an interpolated value</returns>
		/// <remarks> x[i] must be in ascending order.</remarks>
		public static double Interpolate( double xt, GVector<double> x, GVector<double> y)
		{
			int nt;	// index where x[ix] <= xt < x[ix+1]
			int ixmax = x.Count - 1;
			int ixmin = 0;
			int ix = 0;

			// With a single point the table gives a constant. An empty x still reads y[0].
			if( x.Count <= 1 )
				return y[0];

			int ixr = BinSearch( out nt, xt, x, ixmin, ixmax );

			if( ixr == 0 )
				return y[nt];
			// xt lies above x[nt]. Past the last point the value is clamped to y[ixmax] rather
			// than extrapolated.
			if( ixr > 0 ) {
				if( nt >= ixmax ) 
					return y[ixmax];
				ix = nt;
			} else {
				// xt lies below x[nt]. Before the first point the value is clamped to y[0], and
				// otherwise the bracketing pair is nt-1 and nt.
				if( nt <= ixmin )
					return y[ixmin];
				ix = nt - 1;
			}
			// Linear interpolation. For example, x = {0, 2}, y = {10, 20} and xt = 0.5 give 10 + 5
			// * 0.5 = 12.5.
			return y[ix] + ( y[ix+1] - y[ix] ) / ( x[ix+1] - x[ix] ) * ( xt - x[ix] );
		}

		/// <summary>
		/// Mathematical norm of a given vector fv.
		/// </summary>
		/// <param name="fv">A vector</param>
		/// <returns>norm</returns>
		public static double VectorNorm( GVector<double> fv )
		{
			return VectorNorm( fv, fv.Count );
		}

		/// <summary>
		/// Mathematical norm of a given vector fv.
		/// </summary>
		/// <param name="fv">A vector</param>
		/// <param name="n">Size of the vector</param>
		/// <returns>norm</returns>
		public static double VectorNorm( GVector<double> fv, int n )
		{
			double fSum2;
			
			fSum2 = 0.0;
			for( int i = 0; i < n; i ++ )
				fSum2 += fv[i] * fv[i];
				
			// This returns the sum of squares without a square root. For {3, 4} it returns 25, not
			// 5, so tolerances compared against it must be squared values.
			return fSum2;
		}

		/// <summary>
		/// LU decomposition.
		/// </summary>
		/// <param name="a">Input and output argument. see the description below.</param>
		/// <param name="scales">Scale factors. dimension is nxn.</param>
		/// <param name="index">Index. dimension is n.</param>
		/// <param name="n">Matrix size. index and scales also have the same size.</param>
		/// <returns>0 if successfully completed, otherwise the index number of a row which is not suitable to be a pivot row.</returns>
		/// <remarks>
		/// <para>Output arguments a[] are set as by the following rule.</para>
		/// <para>
		/// for ( i = 1; i<=n; ++i ) {
		///     for ( j = i; j<=n; ++j ) { a[i][ index[j] ] -= dsum2; }
		/// 	dsum2 = a[ i ][ index[ j ] ];
		/// 	for ( j =  i + 1; j <= n; ++j ) { dsum2 -= a[i][ index[j] ] * a[i][ index[j] ] / a[i][ index[i] ]; }
		/// }
		/// </para>
		/// <para>To compute a derivative of x in F(x) = 0, a[index[i]][j] are expressed by</para>
		/// <para>â F[index[i]]</para>
		/// <para>â x[j]</para>
		/// 
		/// </remarks>
		public static int LuDecomp( GMatrix<double> a, GVector<double> scales, GVector<int> index, int n )
		{
			double dsum, max;
			int ixTrue = -1;
			int ixs, ix1, ixn, temp, s1;

			// Set scales[] as maximum number of each row.
			for( s1 = 0; s1 < n; s1 ++ ) {
				// Rows are never moved in memory. index[] records the row order, and every later
				// access goes through it.
				index[s1] = s1;
				max = 0;
				for( ix1 = 0; ix1 < n; ix1 ++ ) {
					double da = Math.Abs( a[ s1, ix1 ] );
					if( da > max )
						max = da;
				}
				if( max > 0 ) {
					scales[s1] = 1 / max;
				} else {
					return s1;
				}
			}

			// For all columns
			int ixEnd = n - 1;
			for( ixs = 0; ixs < ixEnd; ixs ++ ) {
				// Search maximum element in column ixs except for a[2][2].
				// See the function description above.
				max = 0;
				// Scaled partial pivoting over the rows not yet used. ixTrue keeps its value from
				// earlier columns if no larger candidate is found.
				for( s1 = ixs; s1 < n; s1 ++ ) {
					dsum = Math.Abs( a[ index[ s1 ], ixs ] ) * scales[ index[s1] ];
					if( dsum > max ) {
						max = dsum;
						ixTrue = s1;
					}
				}
				if( max <= 0 ) {
					return ixs;
				}
				// Replace a true pivot row by the diagonal element.
				if( ixTrue != ixs ) {
					temp = index[ixs];
					index[ixs] = index[ixTrue];
					index[ixTrue] = temp;
				}
				// Reduce columns under the diagonal element.
				double dTrue = a[ index[ixs], ixs ];
				for( s1 = ixs + 1; s1 < n; s1 ++ ) {
					ixn = index[s1];
					double dw = a[ixn, ixs] / dTrue;
					// The multiplier is stored in place of the eliminated entry, so a holds L
					// below the diagonal and U on and above it, in index order.
					a[ixn,ixs] = dw;
					// A zero multiplier leaves the row unchanged, so the update loop is skipped.
					if( dw != 0 ) {
						for( ix1 = ixs + 1; ix1 < n; ix1 ++ ) {
							a[ ixn, ix1 ] -= dw * a[ index[ixs], ix1 ];
						}
					}
				}
			}
			// Test if the last row is normal.
			if( a[ index[ixEnd], ixEnd ] == 0 ) {
				return ixEnd;
			}
			return n;
		}

		/// <summary>
		/// Solve simultaneous linear equations ax = b by using a which is created by the function GMath.LuDecomp().
		/// </summary>
		/// <param name="x">The vector, the solution.</param>
		/// <param name="a">A</param>
		/// <param name="b">A vector</param>
		/// <param name="ps">The index[] which is created by the function GMath.LuDecomp()</param>
		/// <param name="n">The size of equations to be solved.</param>
		public static void LuSolve( GVector<double> x, GMatrix<double> a, GVector<double> b, GVector<int> ps, int n )
		{
			double dsum = 0;

			int s1;
			int s2;
			int ixs;		// ps[i]
			// Solve ly' = b on L and b.
			for( s1 = 0; s1 < n; s1 ++ ) {
				dsum = 0;
				ixs = ps[s1];
				for( s2 = 0; s2 < s1; s2 ++ ) {
					dsum += a[ixs, s2] * x[s2];
				}
				// Forward substitution with a unit-diagonal L. b is read in the permuted order
				// ps[s1].
				x[s1] = b[ixs] - dsum;
			}

			// Solve ux = y' on U and y'.
			for( s1 = n -1; s1 >= 0; s1 -- ) {
				dsum = 0;
				ixs = ps[s1];
				for( s2 = s1 + 1; s2 < n; s2 ++ ) {
					dsum += a[ixs, s2] * x[s2];
				}
				// Back substitution divides by the U diagonal, which LuDecomp checked to be
				// nonzero when it returned n.
				x[s1] = ( x[s1] - dsum ) / a[ixs, s1];
			}
		}

		/// <summary>
		/// Compute standard normal distribution of ratio(lower) of X >= x.
		/// </summary>
		/// <param name="x">A number</param>
		/// <returns>ratio(lower) of X >= x</returns>
		public static double InvertNorm( double x )
		{
			double z, t, d, dt;
			double result = 0, q = 1;

			z = x;
			if( z <= 0 )
				return 1E+75;
			// Fold to the lower half-probability. The sign is restored at the end from the
			// original x.
			if( z > 0.5 ) {
				z = 1.0 - z;
			}
			if( z <= 0 ) {
				return -1E+75;
			}

			// 2.5066... is sqrt(2*pi). In the tail a continued-fraction form of the Mills ratio is
			// refined by Newton steps, at most 10 of them.
			if( z < 0.01 ) {
				z = 2.50662827463100024173 * z;
				t = 3.0;
				dt = Math.Sqrt( -2.0 * Math.Log(t * z) );
				t = dt + 1 / dt;

				dt = Math.Sqrt( -2.0 * Math.Log(t * z) );
				for( int i = 1; i <= 10; i ++ ) {
					d = dt;
					int iter = 10;
					if( d < 7.5 )
						iter = (int) ( 110 / ( d - 1 ) );
					else if ( d < 12.5 )
						iter = (int) ( -1.6 * d + 30 );
					else
						iter = 10;
					
					double dt2 = dt * dt;
					double p0 = 0;
					double p1 = 1;
					double q0 = 1;
					double q1 = dt;
					for( int p = 1; p <= iter; p ++  ) {
						d = (double)p;
						result = dt * p1 + d * p0;
						q = dt * q1 + d * q0;
						p0 = p1;
						q0 = q1;
						p1 = result;
						q1 = q;
					}
					t = result / q - z * Math.Exp( 0.5 * dt2 );
					dt += t;
					if( Math.Abs( t ) <= 1.0E-14 )
						break;

				}
			} else {
				// In the central region Newton's method is applied to the series for the integral
				// of exp(-t²/2), measured from 0.
				z = 2.50662827463100024173 * ( 0.5 - z );
				dt = 1.5*z;
				for( int i = 1; i <= 10; i ++ ) {
					double dt2 = dt * dt;
					result = dt;
					q = dt;
					double v = dt;
					for( int p = 1; p <= 15; p ++ ) {
						v *= dt2  / ( 2.0 * p + 1 );
						result += v;
						if( Math.Abs( v ) <= 1.0E-14 )
							break;
					}

					t = result - z * Math.Exp( 0.5 * dt2 );
					dt -= t;
					if( Math.Abs( t ) <= 1.0E-14 )
						break;
				}
			}
			if( x <= 0.5 ) {
				return dt;
			}
			return -dt;
		}

		/// <summary>
		/// Standard normal distribution.
		/// </summary>
		/// <param name="dX">A number</param>
		/// <returns>ratio(lower) of X <= dX</returns>
		public static double UpperNorm( double dX )
		{
  			// The constant is 1/sqrt(2*pi), the standard normal density at 0.
  			double xUmi = 0.39894228040143265;	// (1.0/sqrt(2.0*3.141592653589793238462643))
			double dP = -1;
			double dpr = 0;

			double dU, dD, dW, b, dpr2;
			int N = 26;

			dU = dX >= 0 ? dX : -dX;
			dD = dU * dU;
			dW = Math.Exp( -dD * 0.5) * xUmi;

			// For |x| <= 3 a continued fraction for the central integral is evaluated from 26
			// terms backward. Beyond 3 a tail continued fraction is used, with 32 terms between 3
			// and 4.
			if (dU <= 3) {
				b = N;
				for( int M = 1; M <= N; M ++ ) {
					dpr = b * dD / (2 * b + 1 + dP*dpr);
					dP = -dP;
					b -=  1;
				}
				dpr2 = 0.5 - dW * dU /(1 - dpr);
			} else {
				if (dU < 4){
					N = 32;
				}
				b = N;
				for( int M = 1; M <= N; M ++ ) {
					dpr = b  / (dU + dpr);
					b -= 1;

				}
				dpr2 = dW  / ( dU + dpr );
			}
			
			// The series is computed on |x|, and symmetry gives the value for negative x.
			if ( dX < 0 ) {
				dpr2 = 1 - dpr2;
			}
			return dpr2;
		}
	}
}
