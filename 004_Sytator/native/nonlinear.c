/* Sytator.C++: NonlinearEquations.cs and NativeDll.cs.
   Least squares min ||F(x)||2 by a trust-region (Levenberg-Marquardt) method with optional bounds
   L <= x <= U, as a reverse-communication (RCI) state machine shared by the C# delegate loop
   (SytatorOptimizeInit/Solve/Get/Finish) and the native driver SytatorMinimizeNorm2, which calls
   a user DLL function (sytator_user.h) itself. Jacobian by central differences (also RCI).
   Trial step: the SVD of J over the free variables (LAPACKE_dgesvd) gives
   s(lambda) = sum_i v_i sigma_i b_i / (sigma_i^2 + lambda), b = -U'F; lambda = 0 when the
   Gauss-Newton step fits the radius, else ||s(lambda)|| = radius by Newton's method on 1/||s||.
   With bounds, a variable at a bound whose gradient points outward is held fixed and the trial
   point is projected onto the box.
   eps (10 values, 0-based): 0 min radius, 1 ||F|| threshold, 2 singular Jacobian (column norms),
   3 min trial step, 4 min ||F|| - ||F + J s||, 5 trial-step precision, 6 Jacobian difference step,
   7 unused, 8 grow and 9 shrink factors of the coordinate search (methods 2).
   Requests: 1 evaluate F at x, 2 evaluate J at x, 0 continue; stops -1 iterations exceeded,
   -2 radius < eps0, -3 ||F|| < eps1, -4 singular Jacobian, -5 ||s|| < eps3, -6 no change.
   Status: 0 ok, 1502 bad argument, 1503 out of memory, 2 J NaN/Inf, 3 F NaN/Inf, 4 bad eps,
   < 0 error returned by the user function. Results: [stop, iterations, initial ||F||, final ||F||]. */
#include <math.h>
#include <stdlib.h>
#include <string.h>
#include <lapacke.h>
#include "core.h"
#include "sytator_user.h"

#define NL_MAGIC 0x53594e4cu
#define JC_MAGIC 0x53594a43u
#define OP_MAGIC 0x53594f50u
enum { NL_OK = 0, NL_BADARG = 1502, NL_NOMEM = 1503, NL_BADJ = 2, NL_BADF = 3, NL_BADEPS = 4 };

int SytatorGetSolverVersion(void);

/* ---- handles ---- */
typedef struct { uint32_t magic; int count; } NlCtx;
typedef struct {                     /* central-difference Jacobian */
  uint32_t magic;
  int64_t hx, hj;
  int m, n, j, phase;
  double eps, xj;
} NlJac;
typedef struct {                     /* trust-region optimizer */
  uint32_t magic;
  int m, n, bc, iter1, iter2, state, iter, stop, k;
  int64_t hx, hl, hu;
  double eps[10], delta, f0, fn;
  double *x, *f, *xt, *J, *lo, *hi, *sig, *vt, *b, *work;
  int *free_ix;
} NlOpt;

static int64_t reg(void *p) {
  if (!p) return 0;
  if (sy_reg_add((int64_t)(intptr_t)p) != 0) { free(p); return 0; }
  return (int64_t)(intptr_t)p;
}
static double *dvec(int64_t h, int n) {  /* dense double data of a vector/matrix of n elements */
  SyArray *a = sy_array(h);
  double *d = sy_dd(a);
  return (d && sy_size(a) == n) ? d : NULL;
}
static double nrm(const double *v, int n) {
  double s = 0;
  for (int i = 0; i < n; i++) s += v[i] * v[i];
  return sqrt(s);
}
static int finite_all(const double *v, int n) {
  for (int i = 0; i < n; i++) if (!isfinite(v[i])) return 0;
  return 1;
}
static int read_eps(int64_t h, double *eps) {
  SyArray *a = sy_array(h);
  if (!a || sy_size(a) < 10) return NL_BADARG;
  for (int i = 0; i < 10; i++) eps[i] = sy_get_d(a, i + 1, 1);
  for (int i = 0; i < 7; i++) if (!(eps[i] > 0) || !isfinite(eps[i])) return NL_BADEPS;
  return NL_OK;
}

/* ---- context and call counter ---- */
EXPORT int64_t SytatorNonlEqAlloc(void) {
  NlCtx *c = calloc(1, sizeof *c);
  if (c) c->magic = NL_MAGIC;
  return reg(c);
}
EXPORT int SytatorNonlEqFree(int64_t p) {
  NlCtx *c = sy_obj(p, NL_MAGIC);
  if (c && sy_reg_del(p)) { c->magic = 0; free(c); }
  return 0;
}
EXPORT int SytatorGetNonlCount(int64_t me) { NlCtx *c = sy_obj(me, NL_MAGIC); return c ? __atomic_load_n(&c->count, __ATOMIC_SEQ_CST) : 0; }
EXPORT void SytatorSetNonlCount(int64_t me, int n) { NlCtx *c = sy_obj(me, NL_MAGIC); if (c) __atomic_store_n(&c->count, n, __ATOMIC_SEQ_CST); }
EXPORT int SytatorAddNonlCount(int64_t me, int n) { NlCtx *c = sy_obj(me, NL_MAGIC); return c ? __atomic_add_fetch(&c->count, n, __ATOMIC_SEQ_CST) : 0; }

/* ---- central-difference Jacobian (RCI): column j = (F(x + h e_j) - F(x - h e_j)) / 2h,
   h = eps * max(|x_j|, 1); x is moved in its own storage and restored ---- */
static int jac_step(NlJac *s, double *x, const double *F1, const double *F2, double *J) {
  if (s->phase == 2) {
    double h = s->eps * fmax(fabs(s->xj), 1.0), d = (s->xj + h) - (s->xj - h);
    for (int i = 0; i < s->m; i++) J[i + (int64_t)s->j * s->m] = (F1[i] - F2[i]) / d;
    x[s->j] = s->xj;
    s->j++;
  }
  if (s->phase == 1) {
    x[s->j] = s->xj - s->eps * fmax(fabs(s->xj), 1.0);
    s->phase = 2;
    return 2;
  }
  if (s->j >= s->n) { s->phase = 3; return 0; }
  s->xj = x[s->j];
  x[s->j] = s->xj + s->eps * fmax(fabs(s->xj), 1.0);
  s->phase = 1;
  return 1;
}
EXPORT SyResultLong SytatorJacobianInit(int64_t me, int64_t X, int64_t Fjac, double eps) {
  SyResultLong r = {0, NL_BADARG};
  SyArray *x = sy_array(X), *j = sy_array(Fjac);
  if (!sy_obj(me, NL_MAGIC) || !sy_dd(x) || !sy_dd(j) || j->cols != sy_size(x) || !(eps > 0)) return r;
  NlJac *s = calloc(1, sizeof *s);
  if (!s) { r.status = NL_NOMEM; return r; }
  s->magic = JC_MAGIC; s->hx = X; s->hj = Fjac; s->m = j->rows; s->n = j->cols; s->eps = eps;
  r.result = reg(s);
  r.status = r.result ? NL_OK : NL_NOMEM;
  return r;
}
EXPORT SyResultLong SytatorJacobianSolve(int64_t me, int64_t handle, int64_t F1, int64_t F2, int rci) {
  SyResultLong r = {0, NL_BADARG};
  NlJac *s = sy_obj(handle, JC_MAGIC);
  if (!s) return r;
  double *x = dvec(s->hx, s->n), *J = dvec(s->hj, s->m * s->n), *f1 = dvec(F1, s->m), *f2 = dvec(F2, s->m);
  if (!x || !J || !f1 || !f2) return r;
  r.result = jac_step(s, x, f1, f2, J);
  r.status = NL_OK;
  return r;
}
EXPORT int SytatorJacobianDelete(int64_t me, int64_t handle) {
  NlJac *s = sy_obj(handle, JC_MAGIC);
  if (s && sy_reg_del(handle)) { s->magic = 0; free(s); }
  return 0;
}

/* ---- trust-region optimizer ---- */
enum { ST_START, ST_F0, ST_J, ST_FT, ST_DONE };

static void opt_free(NlOpt *o) {
  free(o->x); free(o->f); free(o->xt); free(o->J); free(o->lo); free(o->hi);
  free(o->sig); free(o->vt); free(o->b); free(o->work); free(o->free_ix);
  o->magic = 0;
  free(o);
}
static NlOpt *opt_new(int m, int n, const double *eps, int iter1, int iter2, double rs,
                      const double *lo, const double *hi, int *status) {
  NlOpt *o = calloc(1, sizeof *o);
  *status = NL_NOMEM;
  if (!o) return NULL;
  o->magic = OP_MAGIC; o->m = m; o->n = n; o->bc = lo && hi;
  o->iter1 = iter1; o->iter2 = iter2 > 0 ? iter2 : 1; o->delta = rs;
  memcpy(o->eps, eps, sizeof o->eps);
  int r = m < n ? m : n;
  o->x = malloc(sizeof(double) * n); o->xt = malloc(sizeof(double) * n);
  o->f = malloc(sizeof(double) * m); o->J = malloc(sizeof(double) * m * n);
  o->lo = malloc(sizeof(double) * n); o->hi = malloc(sizeof(double) * n);
  o->sig = malloc(sizeof(double) * r); o->vt = malloc(sizeof(double) * r * n);
  o->b = malloc(sizeof(double) * r); o->work = malloc(sizeof(double) * (2 * m * n + n));  /* J over the free set, U, gradient */
  o->free_ix = malloc(sizeof(int) * n);
  if (!o->x || !o->xt || !o->f || !o->J || !o->lo || !o->hi || !o->sig || !o->vt || !o->b || !o->work || !o->free_ix) {
    opt_free(o);
    return NULL;
  }
  for (int j = 0; j < n; j++) { o->lo[j] = o->bc ? lo[j] : -INFINITY; o->hi[j] = o->bc ? hi[j] : INFINITY; }
  *status = NL_OK;
  return o;
}

/* on J at the accepted x: the free variables, the SVD of J over them and b = -U'F */
static int opt_factor(NlOpt *o) {
  int m = o->m, n = o->n, k = 0;
  double *g = o->work + 2 * m * n;
  for (int j = 0; j < n; j++) {
    g[j] = 0;
    for (int i = 0; i < m; i++) g[j] += o->J[i + j * m] * o->f[i];
    if ((o->x[j] <= o->lo[j] && g[j] > 0) || (o->x[j] >= o->hi[j] && g[j] < 0)) continue;
    o->free_ix[k++] = j;
  }
  o->k = k;
  if (k == 0) return NL_OK;
  int r = m < k ? m : k;
  double *A = o->work, *U = o->work + m * n, superb[r > 1 ? r : 1];
  for (int c = 0; c < k; c++) memcpy(A + c * m, o->J + o->free_ix[c] * m, sizeof(double) * m);
  if (LAPACKE_dgesvd(LAPACK_COL_MAJOR, 'S', 'S', m, k, A, m, o->sig, U, m, o->vt, r, superb) != 0) return NL_BADJ;
  for (int i = 0; i < r; i++) {
    o->b[i] = 0;
    for (int l = 0; l < m; l++) o->b[i] -= U[l + i * m] * o->f[l];
  }
  return NL_OK;
}

/* ||s(lambda)|| over the SVD terms with sigma > tol, and d||s||/dlambda */
static double step_norm(const NlOpt *o, int r, double tol, double lam, double *dnorm) {
  double s2 = 0, d2 = 0;
  for (int i = 0; i < r; i++) {
    if (o->sig[i] <= tol) continue;
    double q = o->sig[i] * o->b[i] / (o->sig[i] * o->sig[i] + lam);
    s2 += q * q;
    d2 -= 2 * q * q / (o->sig[i] * o->sig[i] + lam);
  }
  double s = sqrt(s2);
  *dnorm = s > 0 ? d2 / (2 * s) : 0;
  return s;
}

/* the trial point xt for the radius delta (projected onto the box) */
static void opt_trial(NlOpt *o) {
  int n = o->n, k = o->k, r = o->m < k ? o->m : k;
  double tol = r ? o->sig[0] * (o->m > n ? o->m : n) * 2.2e-16 : 0, lam = 0, d;
  double s = step_norm(o, r, tol, 0, &d), scale = 1;
  if (s > o->delta) {
    for (int it = 0; it < o->iter2 && fabs(s - o->delta) > o->eps[5] * o->delta && d < 0; it++) {
      double nl = lam + s * (s - o->delta) / (o->delta * -d);
      if (!(nl > lam)) break;
      lam = nl;
      s = step_norm(o, r, tol, lam, &d);
    }
    if (s > o->delta) scale = o->delta / s;
  }
  memcpy(o->xt, o->x, sizeof(double) * n);
  for (int c = 0; c < k; c++) {
    double v = 0;
    for (int i = 0; i < r; i++) {
      if (o->sig[i] <= tol) continue;
      v += o->vt[i + c * r] * o->sig[i] * o->b[i] / (o->sig[i] * o->sig[i] + lam);
    }
    int j = o->free_ix[c];
    o->xt[j] = fmin(fmax(o->x[j] + scale * v, o->lo[j]), o->hi[j]);
  }
}

/* ||s|| of the projected step and ||F + J s|| */
static double opt_model(const NlOpt *o, double *res) {
  int m = o->m, n = o->n;
  double ss = 0, rr = 0;
  for (int j = 0; j < n; j++) ss += (o->xt[j] - o->x[j]) * (o->xt[j] - o->x[j]);
  for (int i = 0; i < m; i++) {
    double v = o->f[i];
    for (int j = 0; j < n; j++) v += o->J[i + j * m] * (o->xt[j] - o->x[j]);
    rr += v * v;
  }
  *res = sqrt(rr);
  return sqrt(ss);
}

/* stop: x and F get the accepted point back */
static int opt_stop(NlOpt *o, double *X, double *F, int code) {
  memcpy(X, o->x, sizeof(double) * o->n);
  memcpy(F, o->f, sizeof(double) * o->m);
  o->stop = code; o->state = ST_DONE;
  return -code;
}

/* proposes a trial point (request 1) or stops */
static int opt_propose(NlOpt *o, double *X, double *F) {
  double res;
  opt_trial(o);
  double s = opt_model(o, &res);
  if (s < o->eps[3]) return opt_stop(o, X, F, 5);
  if (o->fn - res < o->eps[4]) return opt_stop(o, X, F, 6);
  memcpy(X, o->xt, sizeof(double) * o->n);
  o->state = ST_FT;
  return 1;
}

/* one RCI step: X, F, J are the caller's storage (x is read at the start, F after request 1,
   J after request 2); returns the next request or stop, *status an error */
static int opt_step(NlOpt *o, double *X, double *F, const double *J, int *status) {
  int m = o->m, n = o->n;
  *status = NL_OK;
  switch (o->state) {
  case ST_START:
    memcpy(o->x, X, sizeof(double) * n);
    o->state = ST_F0;
    return 1;
  case ST_F0:
    if (!finite_all(F, m)) { *status = NL_BADF; return 0; }
    memcpy(o->f, F, sizeof(double) * m);
    o->f0 = o->fn = nrm(F, m);
    if (o->fn < o->eps[1]) return opt_stop(o, X, F, 3);
    o->state = ST_J;
    return 2;
  case ST_J: {
    if (!finite_all(J, m * n)) { *status = NL_BADJ; return 0; }
    memcpy(o->J, J, sizeof(double) * m * n);
    int singular = 1;
    for (int j = 0; j < n; j++) if (nrm(o->J + j * m, m) >= o->eps[2]) singular = 0;
    if (singular) return opt_stop(o, X, F, 4);
    if (o->iter >= o->iter1) return opt_stop(o, X, F, 1);
    o->iter++;
    if ((*status = opt_factor(o)) != NL_OK) return 0;
    return opt_propose(o, X, F);
  }
  case ST_FT: {
    double res, s = opt_model(o, &res), ft = finite_all(F, m) ? nrm(F, m) : INFINITY;
    double pred = o->fn * o->fn - res * res, rho = pred > 0 ? (o->fn * o->fn - ft * ft) / pred : -1;
    if (rho >= 1e-4) {            /* accepted */
      memcpy(o->x, o->xt, sizeof(double) * n);
      memcpy(o->f, F, sizeof(double) * m);
      o->fn = ft;
      if (rho > 0.75) o->delta = fmax(o->delta, 2 * s);
      else if (rho < 0.25) o->delta = 0.25 * s;
      if (o->fn < o->eps[1]) return opt_stop(o, X, F, 3);
      o->state = ST_J;
      return 2;
    }
    o->delta = 0.25 * s;         /* rejected: shrink and retry with the same J */
    if (o->delta < o->eps[0]) return opt_stop(o, X, F, 2);
    return opt_propose(o, X, F);
  }
  default:
    return -o->stop;
  }
}

/* sizes m = |F|, n = |x|; J (m x n) is checked unless FJAC is -1 */
static int opt_check(int64_t FJAC, int64_t F, int64_t X, int64_t L, int64_t U, int bc, int *m, int *n) {
  SyArray *j = FJAC == -1 ? NULL : sy_array(FJAC), *f = sy_array(F), *x = sy_array(X);
  if ((FJAC != -1 && !sy_dd(j)) || !sy_dd(f) || !sy_dd(x)) return NL_BADARG;
  *m = (int)sy_size(f); *n = (int)sy_size(x);
  if (*m < 1 || *n < 1 || (j && (j->rows != *m || j->cols != *n))) return NL_BADARG;
  if (bc && (!dvec(L, *n) || !dvec(U, *n))) return NL_BADARG;
  return NL_OK;
}

EXPORT SyResultLong SytatorOptimizeInit(int64_t me, int64_t FJAC, int64_t F, int64_t X, int64_t LW, int64_t UP,
                                     int64_t Eps, int iter1, int iter2, double rs, int bc) {
  SyResultLong r = {0, NL_BADARG};
  int m, n;
  double eps[10];
  if (!sy_obj(me, NL_MAGIC) || (r.status = opt_check(FJAC, F, X, LW, UP, bc, &m, &n)) != NL_OK) return r;
  if ((r.status = read_eps(Eps, eps)) != NL_OK) return r;
  if (iter1 < 1 || !(rs > 0)) { r.status = NL_BADARG; return r; }
  NlOpt *o = opt_new(m, n, eps, iter1, iter2, rs, bc ? dvec(LW, n) : NULL, bc ? dvec(UP, n) : NULL, &r.status);
  if (!o) return r;
  o->hx = X;
  r.result = (int64_t)(intptr_t)o;
  if (sy_reg_add(r.result) != 0) { opt_free(o); r.result = 0; r.status = NL_NOMEM; }
  return r;
}
EXPORT SyResultLong SytatorOptimizeSolve(int64_t me, int64_t Handle, int64_t FJAC, int64_t F, int rci, int bc) {
  SyResultLong r = {0, NL_BADARG};
  NlOpt *o = sy_obj(Handle, OP_MAGIC);
  if (!o) return r;
  double *X = dvec(o->hx, o->n), *f = dvec(F, o->m), *J = dvec(FJAC, o->m * o->n);
  if (!X || !f || !J) return r;
  r.result = opt_step(o, X, f, J, &r.status);
  return r;
}
static void put_results(int64_t h, int stop, int iter, double f0, double fn) {
  SyArray *a = sy_array(h);
  if (!a) return;
  sy_set_d(a, 1, 1, stop); sy_set_d(a, 2, 1, iter); sy_set_d(a, 3, 1, f0); sy_set_d(a, 4, 1, fn);
}
EXPORT int SytatorOptimizeGet(int64_t me, int64_t Handle, int64_t Results, int bc) {
  NlOpt *o = sy_obj(Handle, OP_MAGIC);
  if (!o || !sy_array(Results)) return NL_BADARG;
  put_results(Results, o->stop, o->iter, o->f0, o->fn);
  return NL_OK;
}
EXPORT int SytatorOptimizeFinish(int64_t me, int64_t Handle, int bc) {
  NlOpt *o = sy_obj(Handle, OP_MAGIC);
  if (o && sy_reg_del(Handle)) opt_free(o);
  return 0;
}

/* ---- native driver: the user function is called by the library ---- */
typedef struct { NlCtx *c; SytatorEquationsFunc fn; int64_t me, ti, td, tc, X; } NlCall;

static int call_f(const NlCall *k, int64_t F, double *f, int m) {
  __atomic_add_fetch(&k->c->count, 1, __ATOMIC_SEQ_CST);
  return k->fn(k->me, k->ti, k->td, k->tc, k->X, F);
}
static int call_jac(const NlCall *k, double *x, int64_t F1, int64_t F2, double *J, int m, int n, double eps) {
  NlJac s = {JC_MAGIC, 0, 0, m, n, 0, 0, eps, 0};
  double *f1 = dvec(F1, m), *f2 = dvec(F2, m);
  if (!f1 || !f2) return NL_BADARG;
  for (int q; (q = jac_step(&s, x, f1, f2, J)) != 0;) {
    __atomic_add_fetch(&k->c->count, 1, __ATOMIC_SEQ_CST);
    int e = k->fn(k->me, k->ti, k->td, k->tc, k->X, q == 1 ? F1 : F2);
    if (e) { x[s.j] = s.xj; return e; }
  }
  return NL_OK;
}

/* coordinate search (methods 2), as the C# MinimizeByDelegate's SIMPLE branch */
static int simple_search(const NlCall *k, int64_t F, double *x, double *f, int m, int n, const double *lo,
                         const double *hi, const double *eps, int iter1, int *stop, int *iter, double *f0, double *fn) {
  double *dd = malloc(sizeof(double) * n), s2;
  int e;
  if (!dd) return NL_NOMEM;
  if ((e = call_f(k, F, f, m)) != NL_OK) { free(dd); return e; }
  s2 = nrm(f, m); s2 *= s2;
  *f0 = *fn = sqrt(s2); *iter = 0; *stop = 0;
  for (int j = 0; j < n; j++) { dd[j] = x[j] / 1000.0; if (fabs(dd[j]) < eps[3]) dd[j] = eps[3] * 100.0; }
  for (int flag = 1; flag > 0;) {
    if (sqrt(s2) < eps[1]) { *stop = 3; break; }
    flag = 0;
    if (++*iter > iter1) { *stop = 1; break; }
    for (int j = 0; j < n; j++) {
      double x1 = x[j];
      for (;;) {
        x[j] = x1 + dd[j];
        double d1 = fabs(x1), d = fabs(dd[j]);
        int shrink = (d1 < eps[3] && d > eps[3]) || d / (d1 + d) > eps[3];
        if ((lo && x[j] < lo[j]) || (hi && x[j] > hi[j])) { if (shrink) { dd[j] *= eps[9]; continue; } break; }
        int r = call_f(k, F, f, m);
        if (r != NL_OK) { x[j] = x1; free(dd); return r; }
        double t = nrm(f, m);
        if (t * t < s2) { s2 = t * t; flag++; dd[j] *= eps[8]; x1 = x[j]; break; }
        if (shrink) dd[j] *= eps[9]; else break;
      }
      x[j] = x1;
    }
  }
  if (!*stop) *stop = 5;
  *fn = sqrt(s2);
  free(dd);
  return NL_OK;
}

EXPORT SyResultDouble SytatorMinimizeNorm2(int64_t me, int64_t dll, int64_t func, int64_t TI, int64_t TD, int64_t TC,
                                      int64_t X, int64_t F, int64_t F1, int64_t F2, int64_t JAC, int64_t EPS,
                                      int iter1, int iter2, double rs, int64_t rInfo, int64_t L, int64_t U, int methods) {
  SyResultDouble r = {0, NL_BADARG};
  NlCtx *c = sy_obj(me, NL_MAGIC);
  int m, n, bc = L && U, stop = 0, iter = 0;
  double eps[10], f0 = 0, fn = 0;
  if (!c || !func || (r.status = opt_check(methods == 2 ? -1 : JAC, F, X, L, U, bc, &m, &n)) != NL_OK) return r;
  if ((r.status = read_eps(EPS, eps)) != NL_OK) return r;
  NlCall k = {c, (SytatorEquationsFunc)(intptr_t)func, me, TI, TD, TC, X};
  double *x = dvec(X, n), *f = dvec(F, m), *J = dvec(JAC, m * n);
  const double *lo = L ? dvec(L, n) : NULL, *hi = U ? dvec(U, n) : NULL;
  if (methods == 2) {
    r.status = simple_search(&k, F, x, f, m, n, lo, hi, eps, iter1, &stop, &iter, &f0, &fn);
  } else {
    if (iter1 < 1 || !(rs > 0)) return r;
    NlOpt *o = opt_new(m, n, eps, iter1, iter2, rs, bc ? lo : NULL, bc ? hi : NULL, &r.status);
    if (!o) return r;
    for (int q = 0;;) {
      q = opt_step(o, x, f, J, &r.status);
      if (r.status != NL_OK || q < 0) break;
      if (q == 1) r.status = call_f(&k, F, f, m);
      else if (q == 2) r.status = call_jac(&k, x, F1, F2, J, m, n, eps[6]);
      if (r.status != NL_OK) break;
    }
    stop = o->stop; iter = o->iter; f0 = o->f0; fn = o->fn;
    opt_free(o);
  }
  put_results(rInfo, stop, iter, f0, fn);
  r.result = fn;
  return r;
}

EXPORT SyResultDouble SytatorComputeEquations(int64_t me, int64_t dll, int64_t func, int64_t TI, int64_t TD, int64_t TC,
                                         int64_t X, int64_t F, int64_t L, int64_t U, int64_t EPS) {
  SyResultDouble r = {0, NL_BADARG};
  NlCtx *c = sy_obj(me, NL_MAGIC);
  SyArray *f = sy_array(F);
  if (!c || !func || !sy_dd(f) || !sy_dd(sy_array(X))) return r;
  NlCall k = {c, (SytatorEquationsFunc)(intptr_t)func, me, TI, TD, TC, X};
  r.status = call_f(&k, F, sy_dd(f), (int)sy_size(f));
  r.result = nrm(sy_dd(f), (int)sy_size(f));
  return r;
}

EXPORT int SytatorComputeJacobian(int64_t me, int64_t dll, int64_t func, int64_t TI, int64_t TD, int64_t TC,
                                  int64_t X, int64_t JM, int64_t F1, int64_t F2, int64_t L, int64_t U, int64_t EPS) {
  NlCtx *c = sy_obj(me, NL_MAGIC);
  SyArray *x = sy_array(X), *j = sy_array(JM);
  double eps[10];
  int e;
  if (!c || !func || !sy_dd(x) || !sy_dd(j) || j->cols != sy_size(x)) return NL_BADARG;
  if ((e = read_eps(EPS, eps)) != NL_OK) return e;
  NlCall k = {c, (SytatorEquationsFunc)(intptr_t)func, me, TI, TD, TC, X};
  return call_jac(&k, sy_dd(x), F1, F2, sy_dd(j), j->rows, j->cols, eps[6]);
}

/* ---- user DLLs: the accessor table handed to their init function ---- */
static int api_count(int64_t h) { SyArray *a = sy_array(h); return a ? (int)sy_size(a) : SY_NULL_PTR; }
static double api_get_d(int64_t h, int i) { return sy_get_d(sy_array(h), i, 1); }
static int api_set_d(int64_t h, double v, int i) { SyArray *a = sy_array(h); return a ? sy_set_d(a, i, 1, v) : SY_NULL_PTR; }
static SytatorComplex api_get_c(int64_t h, int i) { SyComplex z = sy_get_c(sy_array(h), i, 1); return (SytatorComplex){z.re, z.im}; }
static int api_set_c(int64_t h, SytatorComplex v, int i) { SyArray *a = sy_array(h); return a ? sy_set_c(a, i, 1, (SyComplex){v.re, v.im}) : SY_NULL_PTR; }
static int api_get_i(int64_t h, int i) { return (int)sy_get_d(sy_array(h), i, 1); }
static int api_set_i(int64_t h, int v, int i) { return api_set_d(h, v, i); }

EXPORT int SytatorInitNativeDll(int64_t p, int state) {
  static SytatorApi api = {sizeof(SytatorApi), 0, 1, api_count, api_get_d, api_set_d, api_get_c, api_set_c, api_get_i, api_set_i};
  if (!p) return -1;
  api.version = SytatorGetSolverVersion();
  return ((SytatorInitFunc)(intptr_t)p)(state, &api);
}
