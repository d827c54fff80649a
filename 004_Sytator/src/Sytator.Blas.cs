/*
 * Wraps native routines that multiply the library's matrices by vectors or by dense matrices. They
 * cover full, band, packed and CSR sparse storage in real and complex forms. Each public overload
 * forwards only its operands' m_gmsl handles, the transpose mode and the scalars to one extern
 * entry point, and the arithmetic happens in the native DLL. Most entry points take complex
 * scalars as separate real and imaginary doubles, so one routine serves both element types, and
 * real overloads send 0 as the imaginary part. Every public method passes the native status to C,
 * which throws on any nonzero value.
 */
using System.Runtime.InteropServices;
using System.Numerics;

namespace Sytator
{
	public sealed class _Blas : _Sytator
	{
		// dense vector/matrix with full   storage
		// dense vector/matrix with packed storage
		// sparse vector/matrix with CSR   storage

		#region full

		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGemv(
			long	y,
			long	a,
			long	x,
			int		trans,
			double	alpha_re,
			double	alpha_im,
			double	beta_re,
			double	beta_im);
		/// <summary>
		/// Has the same parameter list as SytatorGemv but is used for band storage, so LeMv chooses
		/// between the two only by the C# type of A.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGbmv(
			long	y,
			long	a,
			long	x,
			int		trans,
			double	alpha_re,
			double	alpha_im,
			double	beta_re,
			double	beta_im);

		#endregion
		#region packed

		/// <summary>
		/// Takes only real alpha and beta and no transpose flag, so the symmetric double LeMv has
		/// no trans parameter.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorDspmv(
			long	y,
			long	a,
			long	x,
			double	alpha,
			double	beta);
		/// <summary>
		/// Unlike the other entry points, alpha and beta cross as Complex values rather than split
		/// doubles.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorHpmv(
			long		y,
			long		a,
			long		x,
			Complex		alpha,
			Complex		beta);

		/// <summary>
		/// Has a single vector handle and no scalars; every Mv overload here sets diag_one to 0.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorTpmv(
			long	x,
			long	a,
			int		trans,
			int		diag_one);

		/// <summary>
		/// The matrix comes first and then x and y, unlike the y-first order of the other products.
		/// fConjY is an int flag, and the overloads without y pass 0 as its handle.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorLeMvv(
			long	A,
			long	x,
			long	y,
			double	alpha_re,
			double	alpha_im,
			int		fConjY);

		#endregion
		#region csr

		/// <summary>
		/// Sparse product with no alpha or beta; only the transpose mode is given.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorCsrGemv(
			long	y,
			long	a,
			long	x,
			int		trans);
		/// <summary>
		/// Takes neither a transpose mode nor any scalars.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorCsrSymv(
			long	y,
			long	a,
			long	x);
		/// <summary>
		/// Used by every sparse LeMv overload, whatever the matrix shape, so those overloads differ
		/// only in the handles they pass.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorCsrmv(
			long	y,
			long	a,
			long	x,
			int		trans,
			double	alpha_re,
			double	alpha_im,
			double	beta_re,
			double	beta_im);

		#endregion
		#region matrix multiplication

		/// <summary>
		/// Takes both transpose modes as MATRIX_OPERATION directly; the marshaller passes an enum
		/// as its underlying integer, where the other entry points get an explicit int cast.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorGemm(
			long			c,
			long			a,
			long			b,
			MATRIX_OPERATION	transa,
			MATRIX_OPERATION	transb,
			double			alpha_re,
			double			alpha_im,
			double			beta_re,
			double			beta_im);

		/// <summary>
		/// Only a carries a transpose mode; b and c are dense general matrices in every caller
		/// here.
		/// </summary>
		[DllImport("Sytator.C++.dll")]
		internal static extern int SytatorCsrmm(
			long	c,
			long	a,
			long	b,
			int		transa,
			double	alpha_re,
			double	alpha_im,
			double	beta_re,
			double	beta_im);

		#endregion

		/// <summary>
		/// Turns a native status into an exception. A status of 0 returns silently; any other
		/// value, e.g. 3 from SytatorGemv inside LeMv, throws through MException.Throw with s and
		/// the code in the message.
		/// </summary>
		private static void C(string s, int e)
		{
			if (e != 0)
			{
				MException.Throw("_Blas 演算 " + s + " でエラーが発生しました（null配列、要素サイズ等を確認してください、コード:" + e + "）");
			}
		}

		#region LeMvv()

		// 対称／エルミート行列 × 実ベクトル ＋ 実ベクトル
		public static void LeMvv(
			MatrixDenseGeneralDouble	A,
			double						alpha,
			VectorDenseDouble			x,
			VectorDenseDouble			y)
		{
			// Real alpha is sent with imaginary part 0 and with fConjY 0.
			C("LeMvv", SytatorLeMvv(A.m_gmsl, x.m_gmsl, y.m_gmsl, alpha, 0, 0));
		}
		public static void LeMvv(
			MatrixDenseSymmetricDouble	A,
			double						alpha,
			VectorDenseDouble			x,
			VectorDenseDouble			y)
		{
			C("LeMvv", SytatorLeMvv(A.m_gmsl, x.m_gmsl, y.m_gmsl, alpha, 0, 0));
		}
		public static void LeMvv(
			MatrixDenseHermite	A,
			Complex				alpha,
			VectorDenseComplex	x,
			VectorDenseComplex	y)
		{
			C("LeMvv", SytatorLeMvv(A.m_gmsl, x.m_gmsl, y.m_gmsl, alpha.Real, alpha.Imaginary, 0));
		}
		// 以下y未指定はyの領域を確保してくれる簡易下位関数
		public static void LeMvv(
			MatrixDenseSymmetricDouble	A,
			double						alpha,
			VectorDenseDouble			x)
		{
			// 0 fills the y handle slot.
			C("LeMvv", SytatorLeMvv(A.m_gmsl, x.m_gmsl, 0, alpha, 0, 0));
		}
		public static void LeMvv(
			MatrixDenseHermite	A,
			double				alpha,
			VectorDenseComplex	x)
		{
			// Alpha is real even for the Hermite matrix, so its imaginary part goes as 0.
			C("LeMvv", SytatorLeMvv(A.m_gmsl, x.m_gmsl, 0, alpha, 0, 0));
		}
		public static void LeMvv(
			MatrixDenseGeneralComplex	A,
			Complex						alpha,
			VectorDenseComplex			x,
			VectorDenseComplex			y,
			bool						fConjY)
		{
			// The bool becomes the native int flag (true → 1, false → 0); this is the only
			// overload that lets the caller set it.
			C("LeMvv", SytatorLeMvv(A.m_gmsl, x.m_gmsl, y.m_gmsl, alpha.Real, alpha.Imaginary, fConjY ? 1 : 0));
		}

		#endregion
		#region full

		public static void LeMv(
			VectorDenseDouble		y,
			MatrixDenseGeneralDouble	A,
			VectorDenseDouble		x,
			MATRIX_OPERATION		trans,
			double					alpha,
			double					beta)
		{
			// For example, alpha 2.0 and beta 1.0 reach the native side as (2, 0, 1, 0).
			C("LeMv", SytatorGemv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha, 0, beta, 0));
		}
		public static void LeMv(
			VectorDenseComplex		y,
			MatrixDenseGeneralComplex	A,
			VectorDenseComplex		x,
			MATRIX_OPERATION		trans,
			Complex					alpha,
			Complex					beta)
		{
			// Complex scalars are split into Real and Imaginary in the order the extern declares.
			C("LeMv", SytatorGemv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMv(
			VectorDenseDouble		y,
			MatrixDenseBandDouble	A,
			VectorDenseDouble		x,
			MATRIX_OPERATION		trans,
			double					alpha,
			double					beta)
		{
			C("LeMv", SytatorGbmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha, 0, beta, 0));
		}
		public static void LeMv(
			VectorDenseComplex		y,
			MatrixDenseBandComplex	A,
			VectorDenseComplex		x,
			MATRIX_OPERATION		trans,
			Complex					alpha,
			Complex					beta)
		{
			C("LeMv", SytatorGbmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}

		#endregion
		#region packed

		public static void LeMv(
			VectorDenseDouble			y,
			MatrixDenseSymmetricDouble	A,
			VectorDenseDouble			x,
			double						alpha,
			double						beta)
		{
			// No transpose mode is sent.
			C("LeMv", SytatorDspmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, alpha, beta));
		}
		public static void LeMv(
			VectorDenseComplex	y,
			MatrixDenseHermite	A,
			VectorDenseComplex	x,
			Complex				alpha,
			Complex				beta)
		{
			C("LeMv", SytatorHpmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, alpha, beta));
		}

		public static void Mv(
			VectorDenseDouble				y,
			MatrixDenseUpperTriangleDouble	A,
			MATRIX_OPERATION				trans)
		{
			// y fills the native x slot and is the only vector argument. All four triangular
			// overloads make this same call and differ only in A's handle.
			C("Mv", SytatorTpmv(y.m_gmsl, A.m_gmsl, (int)trans, 0));
		}
		public static void Mv(
			VectorDenseDouble				y,
			MatrixDenseLowerTriangleDouble	A,
			MATRIX_OPERATION				trans)
		{
			C("Mv", SytatorTpmv(y.m_gmsl, A.m_gmsl, (int)trans, 0));
		}
		public static void Mv(
			VectorDenseComplex					y,
			MatrixDenseUpperTriangleComplex	A,
			MATRIX_OPERATION					trans)
		{
			C("Mv", SytatorTpmv(y.m_gmsl, A.m_gmsl, (int)trans, 0));
		}
		public static void Mv(
			VectorDenseComplex					y,
			MatrixDenseLowerTriangleComplex	A,
			MATRIX_OPERATION					trans)
		{
			C("Mv", SytatorTpmv(y.m_gmsl, A.m_gmsl, (int)trans, 0));
		}

		#endregion
		#region sparse

		public static void Mv(
			VectorDenseDouble			y,
			MatrixSparseGeneralDouble	A,
			VectorDenseDouble			x,
			MATRIX_OPERATION			trans)
		{
			// Unscaled sparse product; trans is cast to int.
			C("Mv", SytatorCsrGemv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans));
		}
		public static void Mv(
			VectorDenseComplex			y,
			MatrixSparseGeneralComplex	A,
			VectorDenseComplex			x,
			MATRIX_OPERATION			trans)
		{
			C("Mv", SytatorCsrGemv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans));
		}
		public static void Mv(
			VectorDenseDouble			y,
			MatrixSparseSymmetricDouble	A,
			VectorDenseDouble			x)
		{
			C("Mv", SytatorCsrSymv(y.m_gmsl, A.m_gmsl, x.m_gmsl));
		}
		public static void Mv(
			VectorDenseComplex				y,
			MatrixSparseSymmetricComplex	A,
			VectorDenseComplex				x)
		{
			C("Mv", SytatorCsrSymv(y.m_gmsl, A.m_gmsl, x.m_gmsl));
		}
		public static void LeMv(
			VectorDenseDouble			y,
			MatrixSparseGeneralDouble	A,
			VectorDenseDouble			x,
			MATRIX_OPERATION			trans,
			double						alpha,
			double						beta)
		{
			// Real overloads send 0 for both imaginary parts.
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha, 0, beta, 0));
		}
		public static void LeMv(
			VectorDenseComplex			y,
			MatrixSparseGeneralComplex	A,
			VectorDenseComplex			x,
			MATRIX_OPERATION			trans,
			Complex						alpha,
			Complex						beta)
		{
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMv(
			VectorDenseDouble				y,
			MatrixSparseSymmetricDouble		A,
			VectorDenseDouble				x,
			double							alpha,
			double							beta)
		{
			// This overload has no trans parameter and always sends 1 as the transpose argument.
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, 1, alpha, 0, beta, 0));
		}
		public static void LeMv(
			VectorDenseComplex				y,
			MatrixSparseSymmetricComplex	A,
			VectorDenseComplex				x,
			MATRIX_OPERATION				trans,
			Complex							alpha,
			Complex							beta)
		{
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMv(
			VectorDenseComplex			y,
			MatrixSparseHermite			A,
			VectorDenseComplex			x,
			MATRIX_OPERATION			trans,
			Complex						alpha,
			Complex						beta)
		{
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, (int)trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMv(
			VectorDenseDouble					y,
			MatrixSparseUpperTriangleDouble		A,
			VectorDenseDouble					x,
			MATRIX_OPERATION					trans,
			double								alpha,
			double								beta)
		{
			// The local only holds the int cast of trans; the triangular shape reaches Csrmv
			// through A's handle alone.
			int Trans = (int)trans;
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, Trans, alpha, 0, beta, 0));
		}
		public static void LeMv(
			VectorDenseComplex						y,
			MatrixSparseUpperTriangleComplex		A,
			VectorDenseComplex						x,
			MATRIX_OPERATION						trans,
			Complex									alpha,
			Complex									beta)
		{
			int Trans = (int)trans;
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, Trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMv(
			VectorDenseDouble						y,
			MatrixSparseLowerTriangleDouble		A,
			VectorDenseDouble						x,
			MATRIX_OPERATION						trans,
			double									alpha,
			double									beta)
		{
			int Trans = (int)trans;
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, Trans, alpha, 0, beta, 0));
		}
		public static void LeMv(
			VectorDenseComplex						y,
			MatrixSparseLowerTriangleComplex		A,
			VectorDenseComplex						x,
			MATRIX_OPERATION						trans,
			Complex									alpha,
			Complex									beta)
		{
			int Trans = (int)trans;
			C("LeMv", SytatorCsrmv(y.m_gmsl, A.m_gmsl, x.m_gmsl, Trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}

		#endregion
		#region matrix multiplication

		// dense matrix multiplications
		public static void LeMm(
			MatrixDenseGeneralDouble	c,
			MatrixDenseGeneralDouble	a,
			MatrixDenseGeneralDouble	b,
			MATRIX_OPERATION			transa,
			MATRIX_OPERATION			transb,
			double						alpha,
			double						beta)
		{
			// The enums pass through without a cast.
			C("LeMm", SytatorGemm(c.m_gmsl, a.m_gmsl, b.m_gmsl, transa, transb, alpha, 0, beta, 0));
		}
		public static void LeMm(
			MatrixDenseGeneralComplex	c,
			MatrixDenseGeneralComplex	a,
			MatrixDenseGeneralComplex	b,
			MATRIX_OPERATION				transa,
			MATRIX_OPERATION				transb,
			Complex							alpha,
			Complex							beta)
		{
			C("LeMm", SytatorGemm(
				c.m_gmsl, a.m_gmsl, b.m_gmsl,
				transa, transb, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}

		// sparse matrix generic type multiplications
		public static void LeMm(
			MatrixDenseGeneralDouble	c,
			MatrixSparseGeneralDouble	a,
			MatrixDenseGeneralDouble	b,
			MATRIX_OPERATION			transa,
			double						alpha,
			double						beta)
		{
			// Sparse a times dense b into dense c; b cannot be transposed because Csrmm takes no
			// mode for it.
			C("LeMm", SytatorCsrmm(c.m_gmsl, a.m_gmsl, b.m_gmsl, (int)transa, alpha, 0, beta, 0));
		}

		// sparse matrix symmetric, triangle type and hermite matrix multiplications
		public static void LeMm(
			MatrixDenseGeneralDouble		c,
			MatrixSparseSymmetricDouble		a,
			MatrixDenseGeneralDouble			b,
			MATRIX_OPERATION					transa,
			double								alpha,
			double								beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha, 0, beta, 0));
		}
		public static void LeMm(
			MatrixDenseGeneralDouble				c,
			MatrixSparseUpperTriangleDouble		a,
			MatrixDenseGeneralDouble				b,
			MATRIX_OPERATION						transa,
			double									alpha,
			double									beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha, 0, beta, 0));
		}
		public static void LeMm(
			MatrixDenseGeneralDouble				c,
			MatrixSparseLowerTriangleDouble		a,
			MatrixDenseGeneralDouble				b,
			MATRIX_OPERATION						transa,
			double									alpha,
			double									beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha, 0, beta, 0));
		}
		public static void LeMm(
			MatrixDenseGeneralComplex	c,
			MatrixSparseGeneralComplex	a,
			MatrixDenseGeneralComplex		b,
			MATRIX_OPERATION					transa,
			Complex								alpha,
			Complex								beta)
		{
			C("LeMm", SytatorCsrmm(
				c.m_gmsl, a.m_gmsl, b.m_gmsl, (int)transa, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMm(
			MatrixDenseGeneralComplex		c,
			MatrixSparseSymmetricComplex	a,
			MatrixDenseGeneralComplex		b,
			MATRIX_OPERATION					transa,
			Complex								alpha,
			Complex								beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(
				c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMm(
			MatrixDenseGeneralComplex				c,
			MatrixSparseUpperTriangleComplex		a,
			MatrixDenseGeneralComplex				b,
			MATRIX_OPERATION							transa,
			Complex									alpha,
			Complex									beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(
				c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMm(
			MatrixDenseGeneralComplex				c,
			MatrixSparseLowerTriangleComplex		a,
			MatrixDenseGeneralComplex				b,
			MATRIX_OPERATION							transa,
			Complex									alpha,
			Complex									beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(
				c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}
		public static void LeMm(
			MatrixDenseGeneralComplex		c,
			MatrixSparseHermite				a,
			MatrixDenseGeneralComplex		b,
			MATRIX_OPERATION					transa,
			Complex								alpha,
			Complex								beta)
		{
			int Trans = (int)transa;
			C("LeMm", SytatorCsrmm(
				c.m_gmsl, a.m_gmsl, b.m_gmsl, Trans, alpha.Real, alpha.Imaginary, beta.Real, beta.Imaginary));
		}

		#endregion
	}
}
