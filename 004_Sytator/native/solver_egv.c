/* Sytator.C++: eigenvalue problems (EgvSolver.cs) through LAPACK.
   Symmetric / symmetric band: dsyevx (B: dsygvx); Hermite / complex band: zheevx (B: zhegvx);
   general: ?geev (B: ?ggev). Band matrices are densified, so q is not needed.
   Two passes: with work = rwork = 0 the sizes of rwork (12th argument), work (11th) and iwork
   are written to iwork[2], [3], [4] (0-based) and 0 is returned; the second pass solves, writes
   the eigenvalue count to iwork[1] and returns LAPACK's info. The LAPACKE drivers allocate
   their own workspace. */
#include <string.h>
#include "core.h"
#include "solver.h"

static void put_val(SyArray *V, int i, double re, double im) {
  if (V && i <= V->rows) sy_set_c(V, i, 1, (SyComplex){re, im});
}

EXPORT int SytatorEgvSolve(int64_t A, int64_t B, int64_t Vals, int64_t Vecs, int64_t ifail, double min, double max,
                           int il, int iu, double eps, int64_t work, int64_t rwork, int64_t iwork, int64_t q) {
  SyArray *a = sy_array(A), *b = sy_array(B), *vals = sy_array(Vals), *vecs = sy_array(Vecs), *iwa = sy_array(iwork);
  int32_t *iw = sy_di(iwa);
  if (!a || !vals || !iw || (B && !b) || (Vecs && !vecs)) return SY_NULL_PTR;
  int n = a->rows, cplx = sy_is_cplx(a);
  if (n != a->cols || n <= 0 || (b && (b->rows != n || b->cols != n)) || (vecs && (vecs->rows != n || vecs->cols < n)))
    return SY_BAD_SIZE;
  if (!work && !rwork) {  /* pass 1: buffer sizes */
    if (iwa->count < 5) return SY_BAD_SIZE;
    iw[2] = 7 * n; iw[3] = 16 * n; iw[4] = 5 * n;
    return 0;
  }
  if (iwa->count < 2) return SY_BAD_SIZE;
  char range = min < max ? 'V' : il <= iu ? 'I' : 'A', jobz = vecs ? 'V' : 'N';
  int herm = cplx ? (a->shape == SY_HERM || a->shape == SY_BAND) : (a->shape == SY_SYM || a->shape == SY_BAND);
  size_t es = cplx ? sizeof(SyComplex) : sizeof(double), nn = (size_t)n * n;
  void *ad = cplx ? (void *)sy_dense_c(a) : (void *)sy_dense_d(a);
  void *bd = !b ? NULL : cplx ? (void *)sy_dense_c(b) : (void *)sy_dense_d(b);
  void *z = malloc(es * nn);
  double *w = malloc(sizeof(double) * 3 * (n + 1));          /* wr/alphar, wi/alphai, beta */
  SyComplex *wc = malloc(sizeof(SyComplex) * 2 * (n + 1));  /* w/alpha, beta */
  lapack_int *fl = calloc(n + 1, sizeof(lapack_int)), m = n, info;
  if (!ad || (b && !bd) || !z || !w || !wc || !fl) info = SY_MEMORY_OVER;
  else if (herm) {
    if (cplx)
      info = b ? LAPACKE_zhegvx(LAPACK_COL_MAJOR, 1, jobz, range, 'U', n, ad, n, bd, n, min, max, il, iu, eps, &m, w, z, n, fl)
               : LAPACKE_zheevx(LAPACK_COL_MAJOR, jobz, range, 'U', n, ad, n, min, max, il, iu, eps, &m, w, z, n, fl);
    else
      info = b ? LAPACKE_dsygvx(LAPACK_COL_MAJOR, 1, jobz, range, 'U', n, ad, n, bd, n, min, max, il, iu, eps, &m, w, z, n, fl)
               : LAPACKE_dsyevx(LAPACK_COL_MAJOR, jobz, range, 'U', n, ad, n, min, max, il, iu, eps, &m, w, z, n, fl);
    if (info >= 0)
      for (int i = 1; i <= m; i++) put_val(vals, i, w[i - 1], 0);
  } else if (cplx) {
    zc *al = (zc *)wc, *be = (zc *)(wc + n + 1);
    info = b ? LAPACKE_zggev(LAPACK_COL_MAJOR, 'N', jobz, n, ad, n, bd, n, al, be, NULL, 1, z, n)
             : LAPACKE_zgeev(LAPACK_COL_MAJOR, 'N', jobz, n, ad, n, al, NULL, 1, z, n);
    if (info == 0)
      for (int i = 0; i < n; i++) {
        SyComplex x = wc[i], y = b ? wc[n + 1 + i] : (SyComplex){1, 0};
        double d = y.re * y.re + y.im * y.im;  /* alpha / beta */
        put_val(vals, i + 1, (x.re * y.re + x.im * y.im) / d, (x.im * y.re - x.re * y.im) / d);
      }
  } else {
    double *wr = w, *wi = w + n + 1, *be = w + 2 * (n + 1);
    info = b ? LAPACKE_dggev(LAPACK_COL_MAJOR, 'N', jobz, n, ad, n, bd, n, wr, wi, be, NULL, 1, z, n)
             : LAPACKE_dgeev(LAPACK_COL_MAJOR, 'N', jobz, n, ad, n, wr, wi, NULL, 1, z, n);
    if (info == 0)
      for (int i = 0; i < n; i++) put_val(vals, i + 1, wr[i] / (b ? be[i] : 1), wi[i] / (b ? be[i] : 1));
  }
  if (info >= 0) {
    if (vecs && m > 0) {
      if (cplx) sy_store_c(vecs, z, n, m, n);
      else sy_store_d(vecs, z, n, m, n);
    }
    SyArray *fa = sy_array(ifail);
    int32_t *f = sy_di(fa);
    if (f && herm) memcpy(f, fl, sizeof(int32_t) * (fa->count < n ? fa->count : n));
    iw[1] = m;
  }
  free(ad); free(bd); free(z); free(w); free(wc); free(fl);
  return (int)info;
}

/* sparse symmetric / Hermite A (and B): the eigenvalues in (min, max], or all of them if
   min >= max, by the dense path above; the count in the real part, the status in .status
   (EgvSolver.GetSparseErrorString: 1 none found, 2 no convergence, -3 B not positive definite) */
EXPORT SyResultComplex SytatorEgvSolveS(int64_t A, int64_t B, int64_t Vals, int64_t Vecs, double min, double max, int64_t res) {
  int64_t iwork = sy_new_vector(2, T_INT | T_DENSE | T_VECTOR);
  int info = SytatorEgvSolve(A, B, Vals, Vecs, 0, min, max, 1, 0, 0, res, res, iwork, 0);
  int m = info >= 0 ? sy_di(sy_array(iwork))[1] : 0;
  SyResultComplex r = {{m, 0}, info < 0 ? info : info > sy_array(A)->rows ? -3 : info > 0 ? 2 : m == 0 ? 1 : 0};
  sy_free_array(iwork);
  return r;
}
