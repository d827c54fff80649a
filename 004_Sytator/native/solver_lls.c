/* Sytator.C++: linear least squares (LlsSolver.cs) through LAPACK ?gels and ?gglse.
   Called twice: work = 0 asks for the optimal workspace length, then the solve. */
#include "core.h"
#include "solver.h"

static char op_char(int trans, int cplx) { return trans == 2 ? 'T' : trans == 3 ? (cplx ? 'C' : 'T') : 'N'; }

/* min |b - op(A) x|: the solution overwrites the first rows of b; A is overwritten by its QR/LQ */
EXPORT int SytatorGeLs(int trans, int64_t a, int64_t b, int64_t work) {
  SyArray *A = sy_array(a), *B = sy_array(b);
  if (!A || !B) return SY_NULL_PTR;
  int m = A->rows, n = A->cols, nrhs = B->cols, ldb = B->rows, cplx = sy_is_cplx(A);
  if (ldb < (m > n ? m : n) || cplx != sy_is_cplx(B)) return SY_BAD_SIZE;
  char t = op_char(trans, cplx);
  lapack_int info, lwork;
  if (cplx) {
    zc q;
    info = LAPACKE_zgels_work(LAPACK_COL_MAJOR, t, m, n, nrhs, &q, m, &q, ldb, &q, -1);
    if (info != 0 || !work) return info != 0 ? (int)info : sy_lwork(((double *)&q)[0]);
    lwork = sy_lwork(((double *)&q)[0]);
    void *own, *w = sy_work(work, 2 * (size_t)lwork, &own);
    SyComplex *ad = sy_dense_c(A), *bd = sy_dense_c(B);
    if (!w || !ad || !bd) info = SY_MEMORY_OVER;
    else {
      info = LAPACKE_zgels_work(LAPACK_COL_MAJOR, t, m, n, nrhs, (zc *)ad, m, (zc *)bd, ldb, w, lwork);
      if (info >= 0) { sy_store_c(A, ad, m, n, m); sy_store_c(B, bd, ldb, nrhs, ldb); }
    }
    free(own); free(ad); free(bd);
  } else {
    double q;
    info = LAPACKE_dgels_work(LAPACK_COL_MAJOR, t, m, n, nrhs, &q, m, &q, ldb, &q, -1);
    if (info != 0 || !work) return info != 0 ? (int)info : sy_lwork(q);
    lwork = sy_lwork(q);
    void *own, *w = sy_work(work, lwork, &own);
    double *ad = sy_dense_d(A), *bd = sy_dense_d(B);
    if (!w || !ad || !bd) info = SY_MEMORY_OVER;
    else {
      info = LAPACKE_dgels_work(LAPACK_COL_MAJOR, t, m, n, nrhs, ad, m, bd, ldb, w, lwork);
      if (info >= 0) { sy_store_d(A, ad, m, n, m); sy_store_d(B, bd, ldb, nrhs, ldb); }
    }
    free(own); free(ad); free(bd);
  }
  return (int)info;
}

/* min |c - A x| subject to B x = d (A m x n, B p x n); x gets the n-vector solution */
EXPORT int SytatorGeLse(int64_t a, int64_t b, int64_t c, int64_t d, int64_t x, int64_t work) {
  SyArray *A = sy_array(a), *B = sy_array(b), *C = sy_array(c), *D = sy_array(d), *X = sy_array(x);
  if (!A || !B || !C || !D || !X) return SY_NULL_PTR;
  int m = A->rows, n = A->cols, p = B->rows, cplx = sy_is_cplx(A);
  if (B->cols != n || C->rows < m || D->rows < p || X->rows < n) return SY_BAD_SIZE;
  lapack_int info, lwork;
  int lda = m > 1 ? m : 1, ldb = p > 1 ? p : 1;
  if (cplx) {
    zc q;
    info = LAPACKE_zgglse_work(LAPACK_COL_MAJOR, m, n, p, &q, lda, &q, ldb, &q, &q, &q, &q, -1);
    if (info != 0 || !work) return info != 0 ? (int)info : sy_lwork(((double *)&q)[0]);
    lwork = sy_lwork(((double *)&q)[0]);
    void *own, *w = sy_work(work, 2 * (size_t)lwork, &own);
    SyComplex *ad = sy_dense_c(A), *bd = sy_dense_c(B), *cd = sy_dense_c(C), *dd = sy_dense_c(D), *xd = sy_dense_c(X);
    if (!w || !ad || !bd || !cd || !dd || !xd) info = SY_MEMORY_OVER;
    else {
      info = LAPACKE_zgglse_work(LAPACK_COL_MAJOR, m, n, p, (zc *)ad, lda, (zc *)bd, ldb, (zc *)cd, (zc *)dd, (zc *)xd, w, lwork);
      if (info == 0) sy_store_c(X, xd, n, 1, n);
    }
    free(own); free(ad); free(bd); free(cd); free(dd); free(xd);
  } else {
    double q;
    info = LAPACKE_dgglse_work(LAPACK_COL_MAJOR, m, n, p, &q, lda, &q, ldb, &q, &q, &q, &q, -1);
    if (info != 0 || !work) return info != 0 ? (int)info : sy_lwork(q);
    lwork = sy_lwork(q);
    void *own, *w = sy_work(work, lwork, &own);
    double *ad = sy_dense_d(A), *bd = sy_dense_d(B), *cd = sy_dense_d(C), *dd = sy_dense_d(D), *xd = sy_dense_d(X);
    if (!w || !ad || !bd || !cd || !dd || !xd) info = SY_MEMORY_OVER;
    else {
      info = LAPACKE_dgglse_work(LAPACK_COL_MAJOR, m, n, p, ad, lda, bd, ldb, cd, dd, xd, w, lwork);
      if (info == 0) sy_store_d(X, xd, n, 1, n);
    }
    free(own); free(ad); free(bd); free(cd); free(dd); free(xd);
  }
  return (int)info;
}
