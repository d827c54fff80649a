/* Sytator.C++: singular value decomposition (SvdSolver.cs) through LAPACK ?gesvd / ?gesdd.
   work = 0 asks for the optimal workspace length. U (m x m) and V (n x n) may be 0; V receives
   V^T (V^H); the singular values go onto the diagonal of s (a band matrix, ku = kl = 0). */
#include "core.h"
#include "solver.h"

typedef struct { SyArray *A, *U, *S, *V; int m, n, mn, cplx; } Svd;

static int svd_args(Svd *z, int64_t a, int64_t u, int64_t s, int64_t v) {
  z->A = sy_array(a); z->U = sy_array(u); z->S = sy_array(s); z->V = sy_array(v);
  if (!z->A || (u && !z->U) || (v && !z->V)) return SY_NULL_PTR;
  z->m = z->A->rows; z->n = z->A->cols; z->mn = z->m < z->n ? z->m : z->n; z->cplx = sy_is_cplx(z->A);
  if ((z->U && (z->U->rows != z->m || z->U->cols < z->m)) || (z->V && (z->V->rows != z->n || z->V->cols < z->n)))
    return SY_BAD_SIZE;
  return 0;
}

/* singular values onto s's diagonal, U and V^T into u and v */
static void svd_store(Svd *z, const double *sv, void *ub, void *vb) {
  for (int i = 1; i <= z->mn && z->S; i++) {
    if (sy_is_cplx(z->S)) sy_set_c(z->S, i, i, (SyComplex){sv[i - 1], 0});
    else sy_set_d(z->S, i, i, sv[i - 1]);
  }
  if (z->cplx) {
    if (z->U) sy_store_c(z->U, ub, z->m, z->m, z->m);
    if (z->V) sy_store_c(z->V, vb, z->n, z->n, z->n);
  } else {
    if (z->U) sy_store_d(z->U, ub, z->m, z->m, z->m);
    if (z->V) sy_store_d(z->V, vb, z->n, z->n, z->n);
  }
}

/* driver 1: ?gesvd, jobu / jobvt 'A' for a given U / V, else 'N'; 2: ?gesdd, jobz 'A' if both */
static int svd_run(int drv, int64_t a, int64_t u, int64_t s, int64_t v, int64_t work, int64_t rwork) {
  Svd z;
  int r = svd_args(&z, a, u, s, v);
  if (r) return r;
  int m = z.m, n = z.n, mn = z.mn, mx = m > n ? m : n;
  char ju = z.U ? 'A' : 'N', jv = z.V ? 'A' : 'N', jz = (z.U && z.V) ? 'A' : 'N';
  if (drv == 2) ju = jv = jz;
  int ldu = ju == 'A' ? m : 1, ldvt = jv == 'A' ? n : 1;
  size_t es = z.cplx ? 2 : 1;  /* doubles per element */
  /* real work of ?gesvd (complex) / ?gesdd (complex), integer work of ?gesdd */
  size_t nr = drv == 1 ? 5 * (size_t)mn : (size_t)mn * (5 * mn + 7 > 2 * mx + 2 * mn + 1 ? 5 * mn + 7 : 2 * mx + 2 * mn + 1) + 7 * (size_t)mn;
  double q[2] = {0, 0};
  lapack_int info, lwork = -1, *iw = malloc(sizeof(lapack_int) * (8 * (size_t)mn + 1));
  void *ownr = NULL, *rw = z.cplx ? sy_work(rwork, nr, &ownr) : NULL;
  double *sv = malloc(sizeof(double) * (mn + 1));
  void *ad = NULL, *ub = malloc(sizeof(double) * es * ((size_t)ldu * (ju == 'A' ? m : 1))),
       *vb = malloc(sizeof(double) * es * ((size_t)ldvt * (jv == 'A' ? n : 1))), *ownw = NULL, *w = q;
  for (int pass = 0; pass < 2; pass++) {
    if (!iw || !sv || !ub || !vb || (z.cplx && !rw) || !w || (pass && !ad)) { info = SY_MEMORY_OVER; break; }
    double *ar = pass ? ad : q;
    if (drv == 1)
      info = z.cplx ? LAPACKE_zgesvd_work(LAPACK_COL_MAJOR, ju, jv, m, n, (zc *)ar, m, sv, ub, ldu, vb, ldvt, w, lwork, rw)
                    : LAPACKE_dgesvd_work(LAPACK_COL_MAJOR, ju, jv, m, n, ar, m, sv, ub, ldu, vb, ldvt, w, lwork);
    else
      info = z.cplx ? LAPACKE_zgesdd_work(LAPACK_COL_MAJOR, jz, m, n, (zc *)ar, m, sv, ub, ldu, vb, ldvt, w, lwork, rw, iw)
                    : LAPACKE_dgesdd_work(LAPACK_COL_MAJOR, jz, m, n, ar, m, sv, ub, ldu, vb, ldvt, w, lwork, iw);
    if (info != 0 || pass) break;
    lwork = sy_lwork(q[0]);
    if (!work) { info = lwork; break; }
    ad = z.cplx ? (void *)sy_dense_c(z.A) : (void *)sy_dense_d(z.A);
    w = sy_work(work, es * lwork, &ownw);
  }
  if (ju != 'A') z.U = NULL;   /* ?gesdd with only one of U, V: nothing computed for it */
  if (jv != 'A') z.V = NULL;
  if (work && info == 0) svd_store(&z, sv, ub, vb);
  free(iw); free(ownr); free(sv); free(ad); free(ub); free(vb); free(ownw);
  return (int)info;
}

EXPORT int SytatorGeSvd(int64_t a, int64_t u, int64_t s, int64_t v, int64_t work, int64_t rwork) {
  return svd_run(1, a, u, s, v, work, rwork);
}

EXPORT int SytatorGeSvd2(int64_t a, int64_t u, int64_t s, int64_t v, int64_t work, int64_t rwork, int64_t iwork) {
  return svd_run(2, a, u, s, v, work, rwork);
}
