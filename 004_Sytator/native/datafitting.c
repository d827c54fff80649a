/* Sytator.C++: 1-D data fitting splines behind DataFitting.cs (SytatorDf*).
   A task keeps the x/y handles; SytatorDfEditSpline reads them and builds, for every function,
   one polynomial c0 + c1 t + c2 t^2 + c3 t^3 (t = x - x_i) per interval [x_i, x_i+1].
   Codes as DataFitting.cs: order 0 step-wise, 2 linear, 3 quadratic, 4 cubic; type 0 default,
   2 natural (the only cubic type), 7/8 step-wise continuous right/left; boundary-condition bits
   1 not-a-knot, 2 free end, 4/8 first derivative left/right, 16/32 second derivative left/right,
   64 periodic, 128 Q value (quadratic: value at (x0+x1)/2). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>
#include <lapacke.h>
#include "sytator.h"
#include "core.h"

enum { O_STD = 0, O_LINEAR = 2, O_QUADRATIC = 3, O_CUBIC = 4 };
enum { T_DEF = 0, T_NATURAL = 2, T_CR = 7, T_CL = 8 };
enum { BC_NAK = 1, BC_FREE = 2, BC_1L = 4, BC_1R = 8, BC_2L = 16, BC_2R = 32, BC_PER = 64, BC_Q = 128 };
#define DF_ERR (-1)
#define STRIDE(n) ((size_t)4 * ((n) - 1) + 2)

#define DF_MAGIC 0x53594446u /* first word, tells a task from other handles */

typedef struct {
  uint32_t magic;
  int64_t hx, hy;
  int nx, ny, ymat;
  int order, type, bc;
  double bv[2];
  int built;
  double *x;     /* knots (copy made at build) */
  double *c;     /* per function: (nx-1) * 4 coefficients, then y0 and y(nx-1) */
  char msg[512];
} DfTask;

static DfTask *task(int64_t p) { return sy_obj(p, DF_MAGIC); }

static int fail(DfTask *t, const char *m) {
  snprintf(t->msg, sizeof t->msg, "%s", m);
  return DF_ERR;
}

EXPORT int64_t SytatorDfAlloc(int64_t x, int64_t y, int hint) {
  (void)hint;
  SyArray *xa = sy_array(x), *ya = sy_array(y);
  if (!xa || !ya || xa->kind != SY_KIND_VECTOR) return 0;
  int nx = (int)sy_size(xa);
  int ymat = ya->kind == SY_KIND_MATRIX;
  if (nx < 2 || (ymat ? ya->rows : (int)sy_size(ya)) != nx) return 0;
  DfTask *t = calloc(1, sizeof *t);
  if (!t) return 0;
  t->magic = DF_MAGIC; t->hx = x; t->hy = y; t->nx = nx; t->ymat = ymat; t->ny = ymat ? ya->cols : 1;
  t->order = O_LINEAR;
  strcpy(t->msg, "OK");
  if (sy_reg_add((int64_t)(intptr_t)t) != 0) { free(t); return 0; }
  return (int64_t)(intptr_t)t;
}

EXPORT void SytatorDfFree(int64_t p) {
  if (!task(p) || !sy_reg_del(p)) return;
  DfTask *t = (DfTask *)(intptr_t)p;
  t->magic = 0;
  free(t->x); free(t->c); free(t);
}

EXPORT int SytatorDfStatusString(int64_t p, uint8_t *sz) {
  DfTask *t = task(p);
  const char *m = t ? t->msg : "invalid data fitting task handle";
  int n = (int)strlen(m);
  if (n > 511) n = 511;
  if (sz) memcpy(sz, m, n);
  return n;
}

/* ---- construction ---- */

/* solves the tridiagonal system (sub a, diagonal b, super c) for nrhs columns of r, n rows */
static int tridiag(int n, int nrhs, double *a, double *b, double *c, double *r) {
  if (n == 1) { for (int k = 0; k < nrhs; k++) r[k] /= b[0]; return b[0] != 0 ? 0 : 1; }
  return LAPACKE_dgtsv(LAPACK_COL_MAJOR, n, nrhs, a + 1, b, c, r, n);
}

/* slopes m[0..n-1] of a C2 cubic (natural type) under the end conditions cl, cr */
static int natural_slopes(DfTask *t, int n, int cl, int cr, const double *h, const double *d, double *m) {
  int N = cl == BC_PER ? n - 1 : n, info;
  double *w = malloc(sizeof(double) * 5 * N);
  if (!w) return fail(t, "out of memory");
  double *a = w, *b = w + N, *c = w + 2 * N, *r = w + 3 * N; /* r: 2 columns */
  for (int i = 1; i < n - 1; i++) {
    a[i] = h[i]; b[i] = 2 * (h[i - 1] + h[i]); c[i] = h[i - 1];
    r[i] = 3 * (h[i] * d[i - 1] + h[i - 1] * d[i]);
  }
  if (cl == BC_PER) {
    /* unknowns m0..m(n-2), m(n-1) = m0: cyclic system, corners beta = A[0][N-1], alpha = A[N-1][0] */
    double beta = h[0], alpha = h[n - 3];
    b[0] = 2 * (h[n - 2] + h[0]); c[0] = h[n - 2];
    r[0] = 3 * (h[0] * d[n - 2] + h[n - 2] * d[0]);
    if (N == 2) { /* both off-diagonal slots are corners too */
      double a10 = a[1] + alpha, a01 = c[0] + beta, det = b[0] * b[1] - a01 * a10;
      m[0] = (r[0] * b[1] - a01 * r[1]) / det; m[1] = (b[0] * r[1] - a10 * r[0]) / det;
    } else {
      double g = -b[0];
      b[0] -= g; b[N - 1] -= alpha * beta / g;
      for (int i = 0; i < N; i++) r[N + i] = 0;
      r[N] = g; r[2 * N - 1] = alpha;
      if ((info = tridiag(N, 2, a, b, c, r)) != 0) { free(w); return fail(t, "singular periodic spline system"); }
      double *x = r, *z = r + N;
      double f = (x[0] + beta * x[N - 1] / g) / (1 + z[0] + beta * z[N - 1] / g);
      for (int i = 0; i < N; i++) m[i] = x[i] - f * z[i];
    }
    m[n - 1] = m[0];
    free(w);
    return 0;
  }
  if (cl == BC_1L) { b[0] = 1; c[0] = 0; r[0] = t->bv[0]; }
  else if (cl == BC_2L || cl == BC_FREE) { b[0] = 2; c[0] = 1; r[0] = 3 * d[0] - (cl == BC_FREE ? 0 : t->bv[0]) * h[0] / 2; }
  else { b[0] = h[1]; c[0] = h[0] + h[1]; r[0] = ((h[0] + 2 * (h[0] + h[1])) * h[1] * d[0] + h[0] * h[0] * d[1]) / (h[0] + h[1]); }
  int k = n - 1;
  if (cr == BC_1R) { a[k] = 0; b[k] = 1; r[k] = t->bv[1]; }
  else if (cr == BC_2R || cr == BC_FREE) { a[k] = 1; b[k] = 2; r[k] = 3 * d[k - 1] + (cr == BC_FREE ? 0 : t->bv[1]) * h[k - 1] / 2; }
  else { a[k] = h[k - 1] + h[k - 2]; b[k] = h[k - 2];
         r[k] = (h[k - 1] * h[k - 1] * d[k - 2] + (2 * (h[k - 2] + h[k - 1]) + h[k - 1]) * h[k - 2] * d[k - 1]) / (h[k - 2] + h[k - 1]); }
  info = tridiag(n, 1, a, b, c, r);
  if (info == 0) memcpy(m, r, sizeof(double) * n);
  free(w);
  return info == 0 ? 0 : fail(t, "singular cubic spline system");
}

/* splits the boundary-condition bits of a cubic into a left and a right condition */
static int split_bc(int bc, int *cl, int *cr) {
  if (bc == BC_NAK || bc == BC_FREE || bc == BC_PER) { *cl = *cr = bc; return 0; }
  int l = bc & (BC_1L | BC_2L), r = bc & (BC_1R | BC_2R);
  if ((bc & ~(BC_1L | BC_2L | BC_1R | BC_2R)) || (l != BC_1L && l != BC_2L) || (r != BC_1R && r != BC_2R)) return -1;
  *cl = l; *cr = r;
  return 0;
}

/* builds the pieces of one function with values y */
static int build1(DfTask *t, const double *x, const double *y, double *c) {
  int n = t->nx, cl = 0, cr = 0;
  double *h = malloc(sizeof(double) * 3 * n), *d = h + n, *m = h + 2 * n;
  if (!h) return fail(t, "out of memory");
  for (int i = 0; i < n - 1; i++) { h[i] = x[i + 1] - x[i]; d[i] = (y[i + 1] - y[i]) / h[i]; }
  int st = 0;
  for (int i = 0; i < 4 * (n - 1); i++) c[i] = 0;
  c[4 * (n - 1)] = y[0]; c[4 * (n - 1) + 1] = y[n - 1];
  if (t->order == O_STD) {
    for (int i = 0; i < n - 1; i++) c[4 * i] = t->type == T_CR ? y[i] : y[i + 1];
  } else if (t->order == O_LINEAR) {
    /* boundary conditions do not apply to a linear spline and are ignored */
    for (int i = 0; i < n - 1; i++) { c[4 * i] = y[i]; c[4 * i + 1] = d[i]; }
  } else if (t->order == O_QUADRATIC) {
    /* interpolating, C1; the free slope is fixed by s((x0+x1)/2) = bv1 */
    double q = t->bv[0] - y[0];
    double c2 = 2 * (y[1] - y[0] - 2 * q) / (h[0] * h[0]), b = d[0] - c2 * h[0];
    for (int i = 0; i < n - 1; i++) {
      if (i > 0) { b += 2 * c2 * h[i - 1]; c2 = (d[i] - b) / h[i]; }
      c[4 * i] = y[i]; c[4 * i + 1] = b; c[4 * i + 2] = c2;
    }
  } else {
    split_bc(t->bc, &cl, &cr);
    double ymax = 1e-300;
    for (int i = 0; i < n; i++) if (fabs(y[i]) > ymax) ymax = fabs(y[i]);
    if (cl == BC_PER && fabs(y[n - 1] - y[0]) > sy_eps * ymax)
      st = fail(t, "periodic boundary condition: the first and last function values differ");
    else st = natural_slopes(t, n, cl, cr, h, d, m);
    if (st == 0)
      for (int i = 0; i < n - 1; i++) {
        c[4 * i] = y[i]; c[4 * i + 1] = m[i];
        c[4 * i + 2] = (3 * d[i] - 2 * m[i] - m[i + 1]) / h[i];
        c[4 * i + 3] = (m[i] + m[i + 1] - 2 * d[i]) / (h[i] * h[i]);
      }
  }
  free(h);
  return st;
}

static int check_settings(DfTask *t) {
  int n = t->nx, cl, cr;
  if (t->order == O_STD) {
    if (t->type != T_CR && t->type != T_CL) return fail(t, "step-wise spline needs type continuous right (7) or left (8)");
  } else if (t->order == O_LINEAR || t->order == O_QUADRATIC) {
    if (t->type != T_DEF) return fail(t, "bad spline type for a linear or quadratic spline");
    if (t->order == O_QUADRATIC && t->bc != BC_Q) return fail(t, "bad boundary condition: a quadratic spline needs Q value (128)");
  } else if (t->order == O_CUBIC) {
    if (t->type != T_NATURAL) return fail(t, "bad spline type for a cubic spline");
    if (split_bc(t->bc, &cl, &cr) != 0) return fail(t, "bad boundary condition for a cubic spline");
    if (cl == BC_NAK && n < 4) return fail(t, "not-a-knot condition needs at least 4 points");
    if (cl == BC_PER && n < 3) return fail(t, "periodic condition needs at least 3 points");
  } else return fail(t, "bad spline order");
  return 0;
}

EXPORT int SytatorDfEditSpline(int64_t p, int order, int type, int bc_type, double bv1, double bv2) {
  DfTask *t = task(p);
  if (!t) return DF_ERR;
  t->order = order; t->type = type; t->bc = bc_type; t->bv[0] = bv1; t->bv[1] = bv2;
  t->built = 0;
  if (check_settings(t) != 0) return DF_ERR;
  SyArray *xa = sy_array(t->hx), *ya = sy_array(t->hy);
  if (!xa || !ya) return fail(t, "the x or y data has been freed");
  int n = t->nx, ny = t->ny;
  double *x = realloc(t->x, sizeof(double) * n), *c = realloc(t->c, sizeof(double) * STRIDE(n) * ny);
  double *y = malloc(sizeof(double) * n);
  if (x) t->x = x;
  if (c) t->c = c;
  if (!x || !c || !y) { free(y); return fail(t, "out of memory"); }
  for (int i = 0; i < n; i++) {
    x[i] = sy_get_d(xa, i + 1, 1);
    if (i > 0 && !(x[i] > x[i - 1])) { free(y); return fail(t, "x values must be strictly increasing"); }
  }
  for (int j = 0; j < ny; j++) {
    for (int i = 0; i < n; i++) y[i] = sy_get_d(ya, i + 1, t->ymat ? j + 1 : 1);
    if (build1(t, x, y, c + STRIDE(n) * j) != 0) { free(y); return DF_ERR; }
  }
  free(y);
  t->built = 1;
  strcpy(t->msg, "OK");
  return 0;
}

/* ---- evaluation ---- */

/* interval holding x (end intervals extended); continuous-left step-wise takes x_i into interval i-1 */
static int cell(const DfTask *t, double x) {
  const double *k = t->x;
  int lo = 0, hi = t->nx - 2;
  int left = t->order == O_STD && t->type == T_CL;
  while (lo < hi) {
    int mid = (lo + hi + 1) / 2;
    if (left ? k[mid] < x : k[mid] <= x) lo = mid; else hi = mid - 1;
  }
  return lo;
}

static double eval1(const DfTask *t, int j, double x) {
  int n = t->nx;
  const double *c = t->c + STRIDE(n) * j;
  if (t->order == O_STD) {
    /* the step beyond the ends keeps the end value */
    if (t->type == T_CR && x >= t->x[n - 1]) return c[4 * (n - 1) + 1];
    if (t->type == T_CL && x <= t->x[0]) return c[4 * (n - 1)];
  }
  int i = cell(t, x);
  const double *a = c + 4 * i;
  double s = x - t->x[i];
  return a[0] + s * (a[1] + s * (a[2] + s * a[3]));
}

/* integral from x0 to x */
static double prim1(const DfTask *t, int j, double x) {
  int n = t->nx;
  const double *c = t->c + STRIDE(n) * j;
  double acc = 0;
  if (t->order == O_STD && t->type == T_CL && x < t->x[0]) return (x - t->x[0]) * eval1(t, j, x);
  int last = n - 2, i = cell(t, x);
  if (t->order == O_STD && t->type == T_CR && x > t->x[n - 1]) i = n - 1;
  for (int k = 0; k < i && k <= last; k++) {
    const double *a = c + 4 * k;
    double h = t->x[k + 1] - t->x[k];
    acc += h * (a[0] + h * (a[1] / 2 + h * (a[2] / 3 + h * a[3] / 4)));
  }
  double s = x - t->x[i];
  if (i > last) return acc + s * eval1(t, j, x);
  const double *a = c + 4 * i;
  return acc + s * (a[0] + s * (a[1] / 2 + s * (a[2] / 3 + s * a[3] / 4)));
}

static int ready(DfTask *t) {
  if (!t) return DF_ERR;
  if (!t->built) { if (strcmp(t->msg, "OK") == 0) fail(t, "spline is not constructed"); return DF_ERR; }
  return 0;
}

static int put(DfTask *t, SyArray *o, int i, int j, double v) {
  int s = sy_set_d(o, i, j, v);
  return s < 0 ? fail(t, "cannot store a result in the output") : 0;
}

EXPORT SyResultDouble SytatorDfComputeAt1(int64_t p, double x) {
  DfTask *t = task(p);
  SyResultDouble r = {0, DF_ERR};
  if (ready(t) != 0) return r;
  r.result = eval1(t, 0, x); r.status = 0;
  return r;
}

EXPORT SyResultDouble SytatorDfIntegrate1(int64_t p, double x1, double x2) {
  DfTask *t = task(p);
  SyResultDouble r = {0, DF_ERR};
  if (ready(t) != 0) return r;
  r.result = prim1(t, 0, x2) - prim1(t, 0, x1); r.status = 0;
  return r;
}

/* one value (point i, all functions) of a vector (ny) or matrix (count x ny) output */
static int run(DfTask *t, int64_t hx1, int64_t hx2, double x1, double x2, int64_t hy, int integ) {
  if (ready(t) != 0) return DF_ERR;
  SyArray *o = sy_array(hy), *a1 = hx1 ? sy_array(hx1) : NULL, *a2 = hx2 ? sy_array(hx2) : NULL;
  if (!o || (hx1 && !a1) || (hx2 && !a2)) return fail(t, "invalid vector or matrix handle");
  int cnt = a1 ? (int)sy_size(a1) : 1;
  if (a2 && sy_size(a2) != cnt) return fail(t, "the two bound vectors differ in size");
  int mat = o->kind == SY_KIND_MATRIX;
  if (a1 && t->ny > 1 ? (!mat || o->rows < cnt || o->cols < t->ny) : sy_size(o) < (a1 ? cnt : t->ny))
    return fail(t, "the output is too small");
  for (int i = 0; i < cnt; i++) {
    double u = a1 ? sy_get_d(a1, i + 1, 1) : x1, v = a2 ? sy_get_d(a2, i + 1, 1) : x2;
    for (int j = 0; j < t->ny; j++) {
      double r = integ ? prim1(t, j, v) - prim1(t, j, u) : eval1(t, j, u);
      int oi = a1 ? i + 1 : j + 1, oj = (a1 && mat) ? j + 1 : 1;
      if (put(t, o, oi, oj, r) != 0) return DF_ERR;
    }
  }
  return 0;
}

EXPORT int SytatorDfComputeAt2(int64_t p, double x, int64_t y) { DfTask *t = task(p); return t ? run(t, 0, 0, x, 0, y, 0) : DF_ERR; }
EXPORT int SytatorDfComputeAt3(int64_t p, int64_t x, int64_t y) { DfTask *t = task(p); return t ? run(t, x, 0, 0, 0, y, 0) : DF_ERR; }
EXPORT int SytatorDfIntegrate2(int64_t p, double x1, double x2, int64_t y) { DfTask *t = task(p); return t ? run(t, 0, 0, x1, x2, y, 1) : DF_ERR; }
EXPORT int SytatorDfIntegrate3(int64_t p, int64_t x1, int64_t x2, int64_t y) { DfTask *t = task(p); return t ? run(t, x1, x2, 0, 0, y, 1) : DF_ERR; }
