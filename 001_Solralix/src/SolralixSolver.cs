/*
 * Bridges a block solver's Newton step to a native linear solver reached through P/Invoke, with
 * one dense and one sparse path. AllocTag builds a SolralixWorkSpace holding the native handles
 * and reusable vectors and stores it on Processor.SolverTag; FreeTag releases the native memory.
 * For each solve, OnStartSolve binds the base solver's buffers to that workspace and resets the
 * native system, ComputeJacobian fills the matrix by finite differences column by column, and
 * SolveJacobian solves it against the current residuals. OnStopSolve drops the buffer references
 * without freeing them.
 */
using System;
using System.Collections.Generic;

namespace Solralix
{
	// matrix kind of a native solver handle
	internal enum MklSolralixType { SOLRALIX_SYMM = 1, SOLRALIX_UNSYMM = 11 }

	/// <summary>
	/// Per-processor scratch area shared by every solve on that processor; vectors are sized for
	/// the largest block, and each solve narrows their Count to its own size.
	/// </summary>
	internal class SolralixWorkSpace {
		/// <summary>
		/// Native handles stay 0 when not allocated; FreeTag uses 0 to skip the matching free call.
		/// </summary>
		public long mkl_common;
		public long mkl_sparse = 0;
		public long mkl_general = 0;
		public int size;
		public int non_zeros;
		public DVector dx;
		public DVector xNow;
		public DVector xNew;
		public DVector fxNow;
		public DVector fxNew;
		public DVector deltx;
		/// <summary>
		/// One running offset per Jacobian row, used by dfdxj to locate the next registered sparse
		/// entry in that row.
		/// </summary>
		public int[] non_zero_count;

		public SolralixWorkSpace(int n, int max_non_zeros) {
			size = n;
			non_zeros = max_non_zeros;
			dx = new DVector( n );
			// Zero steps make dfdxj derive a fresh perturbation on first use.
			for( int s = 0; s < n; s++ ) {
				dx[s] = 0;
			}
			xNow = new DVector( n );
			xNew = new DVector( n );
			fxNow = new DVector( n );
			fxNew = new DVector( n );
			deltx = new DVector( n );
			non_zero_count = new int[n];
		}
	}

	/// <summary>
	/// All native index arguments are 1-based: row i and column j of the block are passed as i+1
	/// and j+1.
	/// </summary>
	internal class SolralixSolver : BlockSolver
	{
		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGetSolverVersion();

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGetSolverPlatform();

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern long SolralixAllocCommonMemory( int max_A, int max_vector, int fSparse, int dummy );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixFreeCommonMemory( long p );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGetNumOfProcessors();

	// General interface to MKL
		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern long SolralixGeneralAlloc( int n, int type, long common_memory );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixGeneralReset( long p );
	
		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGeneralSetEquationSize( long p, int n );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern double SolralixGeneralGetMatrixElement( long p, int i, int j );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixGeneralSetMatrixElement( long p, int i, int j, double v );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGeneralSetConstantVectorElement( long p, int i, double v );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern double SolralixGeneralGetConstantVectorElement( long p, int i );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGeneralSolve( long p );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern double SolralixGeneralGetSolutionVectorElement( long p, int i );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixGeneralFree( long p );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixGeneralGetLastError( long p );

	// Sparse interface to MKL
		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern long SolralixSparseAlloc( int n, int non_zeros, int type, long common_memory );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixSparseReset( long p );
		
		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseSetEquationSize( long p, int n, int non_zeros );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseAddNonZeroMatrixElement( long p, int i, int j, double v );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseSetConstantVectorElement( long p, int i, double v );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern double SolralixSparseGetConstantVectorElement( long p, int i );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseGetInternalIndex( long p, int i, int j );
		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseGetInternalOffsetIndex( long p, int i, int j, int offset );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern double SolralixSparseGetInternalValue( long p, int i );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixSparseSetInternalValue( long p, int i, double v );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixSparseAddInternalValue( long p, int i, double v );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseSolve( long p );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern double SolralixSparseGetSolutionVectorElement( long p, int i );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern void SolralixSparseFree( long p );

		[System.Runtime.InteropServices.DllImport("Sytator.C++.dll")]
		public static extern int SolralixSparseGetLastError( long p );

		/// <summary>
		/// Filled only as a side effect of GetMklSolverVersion; GetMklSolverType returns 0 before
		/// that call.
		/// </summary>
		private static int m_SolverType = 0;

		public static int GetMklSolverType() {
			return m_SolverType;
		}

		public static string GetMklSolverVersion() {
			int n = SolralixGetSolverVersion();
			string strOut = "";

			// Writes each decimal digit followed by a dot, e.g. 123 gives "3.", then "2.3.", then
			// "1.2.3.".
			while( n > 0 ) {
				strOut = (n % 10).ToString() + "." + strOut;
				n = n / 10;
			}

			string ttt = "";

			// The sign selects the link kind and the magnitude is the bit count, e.g. -64 reads as
			// "64 bits dynamic link".
			m_SolverType = SolralixGetSolverPlatform();
			if( m_SolverType > 0 ) {
				ttt = m_SolverType + " bits static link";
				// MKL static link
			} else {
				ttt = -m_SolverType + " bits dynamic link";
				// MKL dynamic link
			}
			return strOut + "(" + ttt + ")";
		}

		// Allocate memories.
		public static void AllocTag( Processor pr, int maxBlockSize, int max_non_zeros) {
			bool fSerial = false;
			int fSparse = max_non_zeros > 0 ? 1 : 0;
			// A negative block size carries a serial flag; the size itself is its absolute value.
			if( maxBlockSize < 0 ) {
				maxBlockSize = -maxBlockSize;
				fSerial = true;
			}
			SolralixWorkSpace ds = new SolralixWorkSpace( maxBlockSize, max_non_zeros );
			// The common area must hold either a full n×n dense matrix or the sparse non-zeros,
			// whichever is larger; e.g. n=10 with 150 non-zeros reserves 150.
			int mat_size = maxBlockSize * maxBlockSize;

			if( max_non_zeros > 0 && max_non_zeros > mat_size ) {
				mat_size = max_non_zeros;
			}

			// Allocate common memory area.
			ds.mkl_common = SolralixAllocCommonMemory( mat_size, maxBlockSize, fSparse, 0 );

			if( fSparse != 0 ) {
				// Both paths are set up as unsymmetric: a finite-difference Jacobian is not symmetric.
				// The dense handle is allocated even when sparse is enabled, unless serial mode is on.
				ds.mkl_sparse = SolralixSparseAlloc( maxBlockSize, max_non_zeros, (int)MklSolralixType.SOLRALIX_UNSYMM, ds.mkl_common );
			}
			// With the serial flag set, no dense handle exists, so such a processor can only be
			// solved on the sparse path.
			if( fSerial == false ) {
				ds.mkl_general = SolralixGeneralAlloc( maxBlockSize, (int)MklSolralixType.SOLRALIX_UNSYMM, ds.mkl_common );
			}
			// Later callbacks cast SolverTag back to SolralixWorkSpace, so this must run before
			// OnStartSolve.
			pr.SolverTag = ds;
		}

		/// <summary>
		/// Free memories.
		/// </summary>
		public static void FreeTag( Processor pr )
		{
			// Without a workspace nothing was allocated and there is nothing to release.
			SolralixWorkSpace ds = (SolralixWorkSpace)pr.SolverTag;
			if( ds == null )
				return;
			if( ds.mkl_sparse != 0 )
				SolralixSparseFree( ds.mkl_sparse );
			if( ds.mkl_general != 0 )
				SolralixGeneralFree( ds.mkl_general );
			// The common area is freed last because both solver handles were allocated against it.
			SolralixFreeCommonMemory( ds.mkl_common );
			// Handles are zeroed but the workspace stays on SolverTag.
			ds.mkl_sparse = 0;
			ds.mkl_general = 0;
			ds.mkl_common = 0;
		}

		public SolralixSolver(Processor pr, int nb) : base( pr, nb )
		{
		}

		/// <summary>
		/// Must run after AllocTag and before ComputeJacobian, since it selects the dense or sparse
		/// native path and, for sparse, registers the matrix pattern that dfdxj writes into.
		/// </summary>
		public override void OnStartSolve( Processor pr )
		{
			SolralixWorkSpace ds = (SolralixWorkSpace) pr.SolverTag;
			// Clearing every step discards steps remembered from the previous solve.
			base.m_dx = ds.dx;
			for( int i = 0; i < m_nx; i ++ )
				m_dx[i] = 0;
			base.m_xNow = ds.xNow;
			// The block may be smaller than the allocated size; Count limits the vectors to this
			// block's unknowns.
			base.m_xNow.Count = m_nx;
			base.m_xNew = ds.xNew;
			base.m_xNew.Count = m_nx;
			base.m_fxNow = ds.fxNow;
			base.m_fxNow.Count = m_nx;
			base.m_fxNew = ds.fxNew;
			base.m_fxNew.Count = m_nx;
			base.m_deltx = ds.deltx;
			base.m_deltx.Count = m_nx;

			if( m_IsSparse ) {
				SolralixSparseReset( ds.mkl_sparse );
				SolralixSparseSetEquationSize( ds.mkl_sparse, m_nx, m_non_zeros );
				CreateSparseJacobianEntry( pr );
			} else {
				SolralixGeneralReset( ds.mkl_general );
				SolralixGeneralSetEquationSize( ds.mkl_general, m_nx );
			}
		}

		/// <summary>
		/// Only references are dropped; the vectors belong to the workspace and are reused by the
		/// next solve.
		/// </summary>
		public override void OnStopSolve(Processor pr)
		{
			m_dx = null;
			m_xNow = null;
			m_xNew = null;
			m_fxNow = null;
			m_fxNew = null;
			m_deltx = null;
		}

		/// <summary>
		/// Columns are visited in ascending order because each dfdxj call advances the per-row
		/// counters past its column.
		/// </summary>
		public override void ComputeJacobian( Processor pr )
		{
			SolralixWorkSpace ds = (SolralixWorkSpace)pr.SolverTag;
			if( m_IsSparse ) {
				for( int i = 0; i < m_nx; i ++ ) {
					ds.non_zero_count[i] = 0;
				}
			}
			for( int j = 0; j < m_nx; j ++ ) {
				dfdxj( pr, j, ds.non_zero_count );
			}
		}

		//======================================================= subroutine dFdx
		// Compute dFdx and if dFij is zero then ignore it.
		private void dfdxj(Processor pr, int j, int[] counter) {
			// Attempts at this column; after 100 the column is declared singular.
			int ec = 0;		// count total errors
			double dsave = m_xNow[j];
			double dx = m_dx[j];
			SolralixWorkSpace ds = (SolralixWorkSpace)pr.SolverTag;
			int nr = 0;		// count non_zero

			// Step choice falls back in order: the step that last worked for this column, |x_j|
			// over the derivative ratio, |f_j| over the ratio, then Eps times the ratio.
			if( IsEqual( dx, 0 ) )
				dx = Math.Abs( m_xNow[j] ) / pr.DerivativeRatio;
			if( IsEqual( dx, 0 ) )
				dx = Math.Abs( m_fxNow[j] ) / pr.DerivativeRatio;
			if( IsEqual( dx, 0 ) )
				dx = pr.Eps * pr.DerivativeRatio;

			// Repeats until at least one residual changes under the perturbation.
			while( nr <= 0 ) {
				if( ( ec = ec + 1 ) > 100 ) {
					GException.Throw( RESULT.ERROR_SINGULAR_JACOBIAN, "Singular Jacobian matrix. No change at x[" + j + "]=" + dsave + " dx=" + dx );
				}
				// differntiate in the plus direction, then the minus direction.
				double sign = -1.0;
				// Tries dx, then -dx; after a failed attempt dx is negated and multiplied by 5, so
				// 0.001 fails on ±0.001 and the next attempt tries -0.005 then +0.005.
				for( int k = 0; k < 2; k ++ ) {
					sign = -sign;
					dx = dx * sign;
					// Only column j is perturbed; Compute overwrites m_fxNew with the residuals at
					// the shifted point.
					m_xNow[j] = dsave + dx;
					Compute( m_fxNew, m_xNow );
						
					if( m_IsSparse ) {
						for( int i = 0; i < m_nx; i ++ ) {
							// Looks up the registered entry (i, j) starting from the row's
							// counter; a negative result means the entry is not in the pattern and
							// nothing is stored.
							int ix = SolralixSparseGetInternalOffsetIndex( ds.mkl_sparse, i+1, j+1, counter[i] );
							if( ix >= 0 ) {
								// Changes within the base tolerance are stored as exact zero and
								// do not count toward success.
								if( IsEqual( m_fxNew[i], m_fxNow[i] ) == false ) {
									nr ++;
									SolralixSparseSetInternalValue( ds.mkl_sparse, ix, ( m_fxNew[i] - m_fxNow[i] ) / dx );
								} else {
									SolralixSparseSetInternalValue( ds.mkl_sparse, ix, 0 );
								}
							}
						}
					} else {
						for( int i = 0; i < m_nx; i ++ ) {
							if( IsEqual( m_fxNew[i], m_fxNow[i] ) == false ) {
								nr ++;
								SolralixGeneralSetMatrixElement( ds.mkl_general, i+1, j+1, ( m_fxNew[i] - m_fxNow[i] ) / dx );
							} else {
								SolralixGeneralSetMatrixElement( ds.mkl_general, i+1, j+1, 0 );
							}
						}
					}
					// A working direction ends the attempt without trying the opposite sign.
					if( nr > 0 )
						break;
				}
				// Stores the signed step just used, so a later Jacobian for this column starts
				// from the step that worked.
				m_dx[j] = dx;
				dx = dx * 5;
			}
			// Restores x_j so the next column is differentiated around the unperturbed point.
			m_xNow[j] = dsave;
			// The row counters move past column j once, however many attempts the column took.
			for( int i = 0; m_IsSparse && i < m_nx; i ++ )
				if( SolralixSparseGetInternalOffsetIndex( ds.mkl_sparse, i+1, j+1, counter[i] ) >= 0 ) counter[i]++;
		}

		/// <summary>
		/// Solves J·deltx = fxNow with the matrix from ComputeJacobian; the right-hand side is the
		/// residual as it stands, with no sign change here.
		/// </summary>
		public override void SolveJacobian( Processor pr )
		{
			SolralixWorkSpace ds = (SolralixWorkSpace)pr.SolverTag;
			int err = 0;

			if( m_IsSparse ) {
				for( int i = 0; i < m_nx; i ++ ) {
					SolralixSparseSetConstantVectorElement( ds.mkl_sparse, i+1, m_fxNow[i] );
				}
				err = SolralixSparseSolve( ds.mkl_sparse );
			} else {
				for( int i = 0; i < m_nx; i ++ ) {
					SolralixGeneralSetConstantVectorElement( ds.mkl_general, i+1, m_fxNow[i] );
				}
				err = SolralixGeneralSolve( ds.mkl_general );
			}
			// Any nonzero native return code aborts the step as a singular Jacobian.
			if( err != 0 ) {
				GException.Throw( RESULT.ERROR_SINGULAR_JACOBIAN, "Unable to solve Jacobian equations. error code= "+ err );
			}

			if( m_IsSparse ) {
				for( int i = 0; i < m_nx; i ++ ) {
					m_deltx[i] = SolralixSparseGetSolutionVectorElement( ds.mkl_sparse, i+1 );
				}
			} else {
				for( int i = 0; i < m_nx; i ++ ) {
					m_deltx[i] = SolralixGeneralGetSolutionVectorElement( ds.mkl_general, i+1 );
				}
			}
		}

		// Register the non-zero entries of the sparse Jacobian matrix.
		private void CreateSparseJacobianEntry( Processor pr )
		{
			// Rows map to the last m_nx variables of the block in computing order and columns to
			// its first m_nx; e.g. m_nx=3, IndexStart=5, IndexEnd=10 gives rows at 8..10 and
			// columns at 5..7.
			List<Variable> order = pr.ComputingOrder;
			SolralixWorkSpace ds = (SolralixWorkSpace)pr.SolverTag;
			int ixT = IndexEnd - m_nx;
			for( int i = 1; i <= m_nx; i ++ ) {
				ixT ++;
				Variable vt = order[ixT];
				VariableT t = (VariableT)vt.Label;
				List<VariableF> fs = t.ConnectedFs;
				for( int j = 1; j <= m_nx; j ++ ) {
					Variable vf = order[IndexStart + j - 1];
					VariableF f = (VariableF)vf.Label;
					// Registers (i, j) with a zero value only when the row's T-label lists the
					// column's F-label as connected, row by row in ascending column order,
					// matching how dfdxj's row counters walk the entries.
					if( fs.Contains( f ) ) {
						SolralixSparseAddNonZeroMatrixElement( ds.mkl_sparse, i, j, 0 );
					}
				}
			}
		}
	}
}
