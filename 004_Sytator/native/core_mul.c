/* Sytator.C++ core: matrix products and copy over logical elements (any storage kind) */
#include "sytator.h"

static SyComplex cmadd(SyComplex s, SyComplex a, SyComplex b, int conj) {
  if (conj) a.im = -a.im;
  s.re += a.re * b.re - a.im * b.im;
  s.im += a.re * b.im + a.im * b.re;
  return s;
}

/* stores v at (i,j) of a result; a position outside t's structure only takes a 0 */
static int put(SyArray *t, int i, int j, SyComplex v) {
  int r = sy_set_c(t, i, j, v);
  if (r == SY_ZERO_ENTRY) return (v.re == 0 && v.im == 0) ? 0 : SY_UNDEFINED_OPERATION;
  return r;
}

/* c = a b (fConj: conj(a) b) */
EXPORT int SytatorMatMatMul(int64_t pc, int64_t pa, int64_t pb, int fConj) {
  SyArray *c = sy_array(pc), *a = sy_array(pa), *b = sy_array(pb);
  if (!c || !a || !b) return SY_NULL_PTR;
  if (a->cols != b->rows || c->rows != a->rows || c->cols != b->cols) return SY_BAD_SIZE;
  for (int j = 1; j <= c->cols; j++)
    for (int i = 1; i <= c->rows; i++) {
      SyComplex s = {0, 0};
      for (int k = 1; k <= a->cols; k++) s = cmadd(s, sy_get_c(a, i, k), sy_get_c(b, k, j), fConj);
      int r = put(c, i, j, s);
      if (r < 0) return r;
    }
  return 0;
}

/* vl = m vr (fConj: conj(m) vr) */
EXPORT int SytatorMatVecMul(int64_t pvl, int64_t pm, int64_t pvr, int fConj) {
  SyArray *vl = sy_array(pvl), *m = sy_array(pm), *vr = sy_array(pvr);
  if (!vl || !m || !vr) return SY_NULL_PTR;
  if (vr->rows != m->cols || vl->rows != m->rows) return SY_BAD_SIZE;
  for (int i = 1; i <= m->rows; i++) {
    SyComplex s = {0, 0};
    for (int k = 1; k <= m->cols; k++) s = cmadd(s, sy_get_c(m, i, k), sy_get_c(vr, k, 1), fConj);
    int r = put(vl, i, 1, s);
    if (r < 0) return r;
  }
  return 0;
}

/* vl_j = sum_i vr_i m(i,j) */
EXPORT int SytatorVecMatMul(int64_t pvl, int64_t pvr, int64_t pm, int fConj) {
  SyArray *vl = sy_array(pvl), *m = sy_array(pm), *vr = sy_array(pvr);
  if (!vl || !m || !vr) return SY_NULL_PTR;
  if (vr->rows != m->rows || vl->rows != m->cols) return SY_BAD_SIZE;
  for (int j = 1; j <= m->cols; j++) {
    SyComplex s = {0, 0};
    for (int k = 1; k <= m->rows; k++) s = cmadd(s, sy_get_c(m, k, j), sy_get_c(vr, k, 1), fConj);
    int r = put(vl, j, 1, s);
    if (r < 0) return r;
  }
  return 0;
}

/* t(i,j) = s(i,j) */
EXPORT int SytatorMatrixCopy(int64_t pt, int64_t ps) {
  SyArray *t = sy_array(pt), *s = sy_array(ps);
  if (!t || !s) return SY_NULL_PTR;
  if (t->rows != s->rows || t->cols != s->cols) return SY_BAD_SIZE;
  for (int j = 1; j <= t->cols; j++)
    for (int i = 1; i <= t->rows; i++) {
      int r = put(t, i, j, sy_get_c(s, i, j));
      if (r < 0) return r;
    }
  return 0;
}
