/* Sytator.C++ core: operations on stored elements, vector-vector and matrix operations,
   norms, equality, transpose, products, registered (stored) elements of a row */
#include <math.h>
#include <string.h>
#include "sytator.h"
#include "core.h"

typedef struct { double re, im; int status; } SyVectorElement;     /* VectorElement */
typedef struct { int Index; int ArrayIndex; } SyIndexPair;         /* INDEX_PAIR */

static SyComplex cmul(SyComplex a, SyComplex b) {
  SyComplex z = {a.re * b.re - a.im * b.im, a.re * b.im + a.im * b.re};
  return z;
}
static SyComplex cdiv(SyComplex a, SyComplex b) {
  double d = b.re * b.re + b.im * b.im;
  SyComplex z = {(a.re * b.re + a.im * b.im) / d, (a.im * b.re - a.re * b.im) / d};
  return z;
}
static double cabs_(SyComplex z) { return hypot(z.re, z.im); }

/* ---- operations on the first |n| stored elements: n >= 0 x op v, n < 0 v op x ---- */
enum { OP_MUL, OP_DIV, OP_ADD, OP_SUB };
static int scalar_op(int64_t p, SyComplex v, int n, int op) {
  SyArray *a = sy_array(p);
  if (!a) return SY_NULL_PTR;
  int rev = n < 0;
  int64_t m = rev ? -(int64_t)n : n;
  if (m > a->count) m = a->count;
  if (a->elem != SY_ELEM_COMPLEX) v.im = 0; /* a complex scalar on real storage keeps its real part */
  if (op == OP_DIV && !rev && v.re == 0 && v.im == 0) return SY_ZERO_DIVISION;
  for (int64_t k = 0; k < m; k++) {
    SyComplex x = sy_raw_get(a, k);
    if (op == OP_ADD) { x.re += v.re; x.im += v.im; }
    else if (op == OP_SUB) { x.re = rev ? v.re - x.re : x.re - v.re; x.im = rev ? v.im - x.im : x.im - v.im; }
    else if (op == OP_MUL) x = cmul(x, v);
    else if (!rev) x = cdiv(x, v);
    else {
      if (x.re == 0 && x.im == 0) return SY_ZERO_DIVISION;
      x = cdiv(v, x);
    }
    sy_raw_set(a, k, x);
  }
  return 0;
}
EXPORT int SytatorArrayMultDD(int64_t p, double v, int n) { SyComplex z = {v, 0}; return scalar_op(p, z, n, OP_MUL); }
EXPORT int SytatorArrayDivDD(int64_t p, double v, int n) { SyComplex z = {v, 0}; return scalar_op(p, z, n, OP_DIV); }
EXPORT int SytatorArrayAddDD(int64_t p, double v, int n) { SyComplex z = {v, 0}; return scalar_op(p, z, n, OP_ADD); }
EXPORT int SytatorArraySubDD(int64_t p, double v, int n) { SyComplex z = {v, 0}; return scalar_op(p, z, n, OP_SUB); }
EXPORT int SytatorArrayMultCC(int64_t p, SyComplex v, int n) { return scalar_op(p, v, n, OP_MUL); }
EXPORT int SytatorArrayDivCC(int64_t p, SyComplex v, int n) { return scalar_op(p, v, n, OP_DIV); }
EXPORT int SytatorArrayAddCC(int64_t p, SyComplex v, int n) { return scalar_op(p, v, n, OP_ADD); }
EXPORT int SytatorArraySubCC(int64_t p, SyComplex v, int n) { return scalar_op(p, v, n, OP_SUB); }

EXPORT int SytatorArrayNegate(int64_t p) {
  SyArray *a = sy_array(p);
  if (!a) return SY_NULL_PTR;
  for (int64_t k = 0; k < a->count; k++) { SyComplex x = sy_raw_get(a, k); x.re = -x.re; x.im = -x.im; sy_raw_set(a, k, x); }
  return 0;
}

EXPORT int SytatorArrayConjugate(int64_t p) {
  SyArray *a = sy_array(p);
  if (!a) return SY_NULL_PTR;
  if (a->elem == SY_ELEM_COMPLEX)
    for (int64_t k = 0; k < a->count; k++) ((SyComplex *)a->data)[k].im = -((SyComplex *)a->data)[k].im;
  return 0;
}

EXPORT int SytatorArrayFill(int64_t p, SyComplex v) {
  SyArray *a = sy_array(p);
  if (!a) return SY_NULL_PTR;
  for (int64_t k = 0; k < a->count; k++) sy_raw_set(a, k, v);
  return 0;
}

/* sums over stored elements; complex elements count by modulus */
EXPORT double SytatorArrayGetAbsSum(int64_t p) {
  SyArray *a = sy_array(p);
  double s = 0;
  if (a) for (int64_t k = 0; k < a->count; k++) s += cabs_(sy_raw_get(a, k));
  return s;
}
EXPORT double SytatorArrayGetSquareSum(int64_t p) {
  SyArray *a = sy_array(p);
  double s = 0;
  if (a) for (int64_t k = 0; k < a->count; k++) { SyComplex z = sy_raw_get(a, k); s += z.re * z.re + z.im * z.im; }
  return s;
}
EXPORT double SytatorArrayGetMaxAbs(int64_t p) {
  SyArray *a = sy_array(p);
  double s = 0;
  if (a) for (int64_t k = 0; k < a->count; k++) { double t = cabs_(sy_raw_get(a, k)); if (t > s) s = t; }
  return s;
}
EXPORT SyResultComplex SytatorArraySum(int64_t p) {
  SyResultComplex r = {{0, 0}, 0};
  SyArray *a = sy_array(p);
  if (!a) r.status = SY_NULL_PTR;
  else for (int64_t k = 0; k < a->count; k++) { SyComplex z = sy_raw_get(a, k); r.result.re += z.re; r.result.im += z.im; }
  return r;
}
/* re = min, im = max of the (real parts of the) stored elements */
EXPORT SyComplex SytatorArrayGetMinMax(int64_t p) {
  SyArray *a = sy_array(p);
  SyComplex r = {0, 0};
  if (!a || a->count == 0) return r;
  r.re = r.im = sy_raw_get(a, 0).re;
  for (int64_t k = 1; k < a->count; k++) {
    double x = sy_raw_get(a, k).re;
    if (x < r.re) r.re = x;
    if (x > r.im) r.im = x;
  }
  return r;
}

/* raw storage element ix (0-based) */
EXPORT SyResultComplex SytatorArrayGetElement(int64_t p, int ix) {
  SyResultComplex r = {{0, 0}, 0};
  SyArray *a = sy_array(p);
  if (!a) r.status = SY_NULL_PTR;
  else if (ix < 0 || ix >= a->count) r.status = SY_BAD_INDEX;
  else r.result = sy_raw_get(a, ix);
  return r;
}

EXPORT int SytatorArraySetElement(int64_t p, int ix, SyComplex c) {
  SyArray *a = sy_array(p);
  if (!a) return SY_NULL_PTR;
  if (ix < 0 || ix >= a->count) return SY_BAD_INDEX;
  sy_raw_set(a, ix, c);
  return 0;
}

/* heap sort of the real raw elements lb..ub (0-based), increasing (fRev: decreasing);
   the index vector ix, if given, is first filled from its element 0 with the positions
   lb + add, lb + 1 + add, ... and then permuted alongside */
static void sort_swap(SyArray *a, SyArray *x, int64_t lb, int64_t i, int64_t j) {
  SyComplex t = sy_raw_get(a, lb + i);
  sy_raw_set(a, lb + i, sy_raw_get(a, lb + j)); sy_raw_set(a, lb + j, t);
  if (x) { t = sy_raw_get(x, i); sy_raw_set(x, i, sy_raw_get(x, j)); sy_raw_set(x, j, t); }
}
static void sort_sift(SyArray *a, SyArray *x, int64_t lb, int64_t r, int64_t n, double s) {
  for (int64_t c; (c = 2 * r + 1) < n; r = c) {
    if (c + 1 < n && s * sy_raw_get(a, lb + c + 1).re > s * sy_raw_get(a, lb + c).re) c++;
    if (s * sy_raw_get(a, lb + c).re <= s * sy_raw_get(a, lb + r).re) return;
    sort_swap(a, x, lb, r, c);
  }
}
EXPORT void SytatorHpsort(int64_t p, int64_t ix, int LB, int UB, int fRev, int add) {
  SyArray *a = sy_array(p), *x = sy_array(ix);
  if (!a || LB < 0 || UB >= a->count) return;
  int64_t n = (int64_t)UB - LB + 1;
  double s = fRev ? -1 : 1;
  if (x) for (int64_t k = 0; k < n; k++) sy_raw_set(x, k, (SyComplex){(double)(LB + k + add), 0});
  for (int64_t r = n / 2; r-- > 0;) sort_sift(a, x, LB, r, n, s);
  for (int64_t m = n; --m > 0;) { sort_swap(a, x, LB, 0, m); sort_sift(a, x, LB, 0, m, s); }
}

/* n raw elements from s[ix_s..] to t[ix_t..], 0-based */
EXPORT int SytatorArrayCopyN(int64_t t, int ix_t, int64_t s, int ix_s, int n) {
  SyArray *a = sy_array(t), *b = sy_array(s);
  if (!a || !b) return SY_NULL_PTR;
  if (n < 0 || ix_t < 0 || ix_s < 0 || ix_t + (int64_t)n > a->count || ix_s + (int64_t)n > b->count) return SY_BAD_INDEX;
  if (a->elem == b->elem) {
    size_t es = a->elem == SY_ELEM_COMPLEX ? sizeof(SyComplex) : a->elem == SY_ELEM_DOUBLE ? sizeof(double) : sizeof(int32_t);
    memmove((char *)a->data + ix_t * es, (char *)b->data + ix_s * es, n * es);
  } else
    for (int k = 0; k < n; k++) sy_raw_set(a, ix_t + k, sy_raw_get(b, ix_s + k));
  return 0;
}

/* ---- vectors ---- */
enum { VV_ADD, VV_SUB, VV_MUL, VV_MULC };
/* c_i = a_i + b_i, a_i - b_i, a_i b_i or conj(a_i) b_i */
static int vec_op(int64_t pc, int64_t pa, int64_t pb, int op) {
  SyArray *c = sy_array(pc), *a = sy_array(pa), *b = sy_array(pb);
  if (!c || !a || !b) return SY_NULL_PTR;
  if (a->rows != b->rows || c->rows < a->rows) return SY_BAD_SIZE;
  double sign = op == VV_SUB ? -1.0 : 1.0;
  for (int i = 1; i <= a->rows; i++) {
    SyComplex x = sy_get_c(a, i, 1), y = sy_get_c(b, i, 1);
    if (op == VV_MULC) x.im = -x.im;
    if (op >= VV_MUL) x = cmul(x, y);
    else { x.re += sign * y.re; x.im += sign * y.im; }
    int r = sy_set_c(c, i, 1, x);
    if (r < 0) return r;
  }
  return 0;
}
EXPORT int SytatorVecVecAdd(int64_t c, int64_t a, int64_t b) { return vec_op(c, a, b, VV_ADD); }
EXPORT int SytatorVecVecSub(int64_t c, int64_t a, int64_t b) { return vec_op(c, a, b, VV_SUB); }
EXPORT int SytatorVecVecElementwiseMul(int64_t c, int64_t a, int64_t b, int fConj) {
  return vec_op(c, a, b, fConj ? VV_MULC : VV_MUL);
}

/* sum a_i b_i (fConj: conj(a_i) b_i) */
EXPORT SyVectorElement SytatorVecVecInnerMul(int64_t pa, int64_t pb, int fConj) {
  SyVectorElement r = {0, 0, 0};
  SyArray *a = sy_array(pa), *b = sy_array(pb);
  if (!a || !b) { r.status = SY_NULL_PTR; return r; }
  if (a->rows != b->rows) { r.status = SY_BAD_SIZE; return r; }
  for (int i = 1; i <= a->rows; i++) {
    SyComplex x = sy_get_c(a, i, 1);
    if (x.re == 0 && x.im == 0) continue;
    if (fConj) x.im = -x.im;
    SyComplex z = cmul(x, sy_get_c(b, i, 1));
    r.re += z.re; r.im += z.im;
  }
  return r;
}

/* the element rule of _Sytator.EQ(double, double, eps) */
static int eq_d(double x, double y, double eps) {
  if (fabs(x) <= eps && fabs(y) <= eps) return 1;
  return fabs(x - y) / (fabs(x) + fabs(y)) <= eps;
}
static int eq_logical(SyArray *a, SyArray *b, double eps) {
  if (!a || !b) return SY_NULL_PTR;
  if (a->rows != b->rows || a->cols != b->cols) return 1;
  for (int j = 1; j <= a->cols; j++)
    for (int i = 1; i <= a->rows; i++) {
      SyComplex x = sy_get_c(a, i, j), y = sy_get_c(b, i, j);
      if (!eq_d(x.re, y.re, eps) || !eq_d(x.im, y.im, eps)) return 1;
    }
  return 0;
}
EXPORT int SytatorVecVecEq(int64_t a, int64_t b, double eps) { return eq_logical(sy_array(a), sy_array(b), eps); }
EXPORT int SytatorMatMatEq(int64_t a, int64_t b, double eps) { return eq_logical(sy_array(a), sy_array(b), eps); }

/* y = a + b over the stored elements of a (dense vectors) */
EXPORT int vmlAdd(int64_t pa, int64_t pb, int64_t py) {
  SyArray *a = sy_array(pa), *b = sy_array(pb), *y = sy_array(py);
  if (!a || !b || !y) return SY_NULL_PTR;
  int64_t n = a->count;
  if (b->count < n || y->count < n) return SY_BAD_SIZE;
  for (int64_t k = 0; k < n; k++) {
    SyComplex x = sy_raw_get(a, k), z = sy_raw_get(b, k);
    x.re += z.re; x.im += z.im;
    sy_raw_set(y, k, x);
  }
  return 0;
}

/* text of a VML status code (two-call: the length, then the text without NUL) */
EXPORT int SytatorGetVmlErrorString(int e, uint8_t *szVal) {
  const char *m;
  switch (e) {
    case SY_NULL_PTR: m = "無効なオブジェクト"; break;
    case SY_BAD_INDEX: m = "配列のインデックスが範囲外です"; break;
    case SY_BAD_SIZE: m = "演算時の配列サイズが矛盾しています"; break;
    case SY_ZERO_DIVISION: m = "ゼロで割り算を実行しようとしました"; break;
    case SY_MEMORY_OVER: m = "メモリーが不足しています"; break;
    default: m = "VML の演算でエラーが発生しました"; break;
  }
  return sy_write_text(m, szVal);
}

/* ---- matrices ---- */
/* stores v at (i,j) of a result; a position outside t's structure only takes a 0 */
static int put(SyArray *t, int i, int j, SyComplex v) {
  int r = sy_set_c(t, i, j, v);
  if (r == SY_ZERO_ENTRY) return (v.re == 0 && v.im == 0) ? 0 : SY_UNDEFINED_OPERATION;
  return r;
}

/* c = a + alpha b over c's rows and columns */
EXPORT int SytatorMatMatAdd(int64_t pc, int64_t pa, int64_t pb, double alpha) {
  SyArray *c = sy_array(pc), *a = sy_array(pa), *b = sy_array(pb);
  if (!c || !a || !b) return SY_NULL_PTR;
  if (c->rows > a->rows || c->rows > b->rows || c->cols > a->cols || c->cols > b->cols) return SY_BAD_SIZE;
  for (int j = 1; j <= c->cols; j++)
    for (int i = 1; i <= c->rows; i++) {
      SyComplex x = sy_get_c(a, i, j), y = sy_get_c(b, i, j);
      x.re += alpha * y.re; x.im += alpha * y.im;
      int r = put(c, i, j, x);
      if (r < 0) return r;
    }
  return 0;
}

/* g = m^T (fConj: m^H) */
EXPORT int SytatorMatrixTranspose(int64_t pg, int64_t pm, int fConj) {
  SyArray *g = sy_array(pg), *m = sy_array(pm);
  if (!g || !m) return SY_NULL_PTR;
  if (g->rows != m->cols || g->cols != m->rows) return SY_BAD_SIZE;
  for (int j = 1; j <= m->cols; j++)
    for (int i = 1; i <= m->rows; i++) {
      SyComplex x = sy_get_c(m, i, j);
      if (fConj) x.im = -x.im;
      int r = put(g, j, i, x);
      if (r < 0) return r;
    }
  return 0;
}

/* t = the block of s at (I, J) with t's size */
EXPORT int SytatorMatrixSubMatrix(int64_t pt, int I, int J, int64_t ps) {
  SyArray *t = sy_array(pt), *s = sy_array(ps);
  if (!t || !s) return SY_NULL_PTR;
  if (I < 1 || J < 1 || I + t->rows - 1 > s->rows || J + t->cols - 1 > s->cols) return SY_BAD_INDEX;
  for (int j = 1; j <= t->cols; j++)
    for (int i = 1; i <= t->rows; i++) {
      int r = put(t, i, j, sy_get_c(s, I + i - 1, J + j - 1));
      if (r < 0) return r;
    }
  return 0;
}

/* norms over logical elements: '1' max column sum, 'I' max row sum, 'F' Frobenius */
EXPORT double SytatorGet1Norm(int64_t p) {
  SyArray *a = sy_array(p);
  double n = 0;
  if (a) for (int j = 1; j <= a->cols; j++) {
    double s = 0;
    for (int i = 1; i <= a->rows; i++) s += cabs_(sy_get_c(a, i, j));
    if (s > n) n = s;
  }
  return n;
}
EXPORT double SytatorGetInfNorm(int64_t p) {
  SyArray *a = sy_array(p);
  double n = 0;
  if (a) for (int i = 1; i <= a->rows; i++) {
    double s = 0;
    for (int j = 1; j <= a->cols; j++) s += cabs_(sy_get_c(a, i, j));
    if (s > n) n = s;
  }
  return n;
}
EXPORT double SytatorGetENorm(int64_t p) {
  SyArray *a = sy_array(p);
  double s = 0;
  if (a) for (int j = 1; j <= a->cols; j++)
    for (int i = 1; i <= a->rows; i++) { SyComplex z = sy_get_c(a, i, j); s += z.re * z.re + z.im * z.im; }
  return sqrt(s);
}

/* the stored columns of row i: [*j0, *j1] for dense kinds; sparse: entries [*j0, *j1) */
static int row_range(const SyArray *a, int i, int64_t *j0, int64_t *j1) {
  if (i < 1 || i > a->rows) return SY_BAD_INDEX;
  if (a->sparse) {
    int64_t k = sy_sparse_find(a, i, 0);
    *j0 = -k - 1;
    k = sy_sparse_find(a, i + 1, 0);
    *j1 = -k - 1;
    return (int)(*j1 - *j0);
  }
  switch (a->shape) {
  case SY_BAND:
    *j0 = i - a->kl < 1 ? 1 : i - a->kl;
    *j1 = i + a->ku > a->cols ? a->cols : i + a->ku;
    break;
  case SY_LOWER: *j0 = 1; *j1 = i; break;
  case SY_UPPER: case SY_SYM: case SY_HERM: *j0 = i; *j1 = a->cols; break;
  default: *j0 = 1; *j1 = a->cols;
  }
  return *j1 < *j0 ? 0 : (int)(*j1 - *j0 + 1);
}
EXPORT int SytatorMatrixRegisteredCount(int64_t p, int I) {
  SyArray *a = sy_array(p);
  int64_t j0, j1;
  return a ? row_range(a, I, &j0, &j1) : SY_NULL_PTR;
}
/* the jRel-th stored element of row iAbs: its 1-based column and 0-based storage offset */
EXPORT SyIndexPair SytatorMatrixRegisteredIndex(int64_t p, int iAbs, int jRel) {
  SyIndexPair r = {0, SY_BAD_INDEX};
  SyArray *a = sy_array(p);
  int64_t j0, j1;
  if (!a) { r.ArrayIndex = SY_NULL_PTR; return r; }
  int n = row_range(a, iAbs, &j0, &j1);
  if (n < 0 || jRel < 1 || jRel > n) return r;
  if (a->sparse) {
    r.ArrayIndex = (int)(j0 + jRel - 1);
    r.Index = a->ci[r.ArrayIndex];
  } else {
    r.Index = (int)(j0 + jRel - 1);
    r.ArrayIndex = (int)sy_dense_slot(a, iAbs, r.Index, NULL);
  }
  return r;
}

/* the I-th stored element of a vector: its 1-based index and 0-based storage offset */
EXPORT SyIndexPair SytatorVectorRegisteredIndex(int64_t p, int I) {
  SyIndexPair r = {0, SY_BAD_INDEX};
  SyArray *a = sy_array(p);
  if (!a) r.ArrayIndex = SY_NULL_PTR;
  else if (I >= 1 && I <= a->count) { r.ArrayIndex = I - 1; r.Index = a->sparse ? a->ri[I - 1] : I; }
  return r;
}

/* ---- matrix products and copy over logical elements ---- */
/* s += a b (conj: conj(a) b) */
static SyComplex cmadd(SyComplex s, SyComplex a, SyComplex b, int conj) {
  if (conj) a.im = -a.im;
  s.re += a.re * b.re - a.im * b.im;
  s.im += a.re * b.im + a.im * b.re;
  return s;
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

/* t = s: the stored entries when both have one structure, else the logical elements over t (0 beyond s) */
EXPORT int SytatorArrayCopy(int64_t pt, int64_t ps) {
  SyArray *t = sy_array(pt), *s = sy_array(ps);
  if (!t || !s) return SY_NULL_PTR;
  if (t == s) return 0;
  int same = t->sparse == s->sparse && t->shape == s->shape && t->rows == s->rows && t->cols == s->cols &&
             t->ku == s->ku && t->kl == s->kl && t->extended == s->extended;
  if (t->sparse) t->count = 0;
  if (same && t->sparse) {
    for (int64_t k = 0; k < s->count; k++) {
      int r = sy_set_c(t, s->ri[k], s->ci[k], sy_raw_get(s, k));
      if (r < 0) return r;
    }
  } else if (same)
    for (int64_t k = 0; k < s->count; k++) sy_raw_set(t, k, sy_raw_get(s, k));
  else
    for (int j = 1; j <= t->cols; j++)
      for (int i = 1; i <= t->rows; i++) {
        SyComplex v = sy_get_c(s, i, j);
        if (t->sparse && v.re == 0 && v.im == 0) continue;
        int r = put(t, i, j, v);
        if (r < 0) return r;
      }
  return 0;
}
