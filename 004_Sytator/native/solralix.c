/* Sytator.C++: the linear solvers behind Solralix's Newton blocks (SolralixSolver.cs).
   A common memory holds the LU workspace shared by a processor's handles; the dense handle keeps
   A (n x n) and b, the sparse handle a CSR pattern with its values and b. Both solve A.dx = b by
   LAPACK dgetrf/dgetrs (dgesv), as a general (unsymmetric) matrix whatever type was asked:
   a finite-difference Jacobian is never symmetric. Indices from C# are 1-based. */
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <lapacke.h>
#include "sytator.h"

#define SOLRALIX_SOLVER_VERSION 10011
#define M_COMMON 0x534c434du
#define M_GENERAL 0x534c4745u
#define M_SPARSE 0x534c5350u

typedef struct {
  uint32_t magic;
  int64_t max_a;       /* doubles in lu (>= n*n of the largest block) */
  int max_v;
  double *lu;
  lapack_int *ipiv;
} SolCommon;

typedef struct {
  uint32_t magic;
  int nmax, n, err;
  double *a, *b, *x;   /* a column-major with leading dimension nmax */
  SolCommon *cm;
} SolGeneral;

typedef struct {
  uint32_t magic;
  int nmax, n, err;
  int64_t nnz, cap;
  int *row, *col;      /* 1-based, sorted by (row, col) */
  int *rowptr;         /* nmax + 1 entries, 0-based starts; valid when !dirty */
  int dirty;
  double *val, *b, *x;
  SolCommon *cm;
} SolSparse;

static SolCommon *common(int64_t p) { SolCommon *c = (SolCommon *)(intptr_t)p; return (c && c->magic == M_COMMON) ? c : NULL; }
static SolGeneral *general(int64_t p) { SolGeneral *g = (SolGeneral *)(intptr_t)p; return (g && g->magic == M_GENERAL) ? g : NULL; }
static SolSparse *sparse(int64_t p) { SolSparse *s = (SolSparse *)(intptr_t)p; return (s && s->magic == M_SPARSE) ? s : NULL; }

EXPORT int SolralixGetSolverVersion(void) { return SOLRALIX_SOLVER_VERSION; }
EXPORT int SolralixGetSolverPlatform(void) { return -(int)(sizeof(void *) * 8); }
EXPORT int SolralixGetNumOfProcessors(void) { return (int)sysconf(_SC_NPROCESSORS_ONLN); }

EXPORT int64_t SolralixAllocCommonMemory(int max_A, int max_vector, int fSparse, int dummy) {
  if (max_vector < 1) max_vector = 1;
  int64_t na = (int64_t)max_vector * max_vector;
  if (max_A > na) na = max_A;
  SolCommon *c = calloc(1, sizeof *c);
  if (!c) return 0;
  c->lu = malloc(sizeof(double) * na);
  c->ipiv = malloc(sizeof(lapack_int) * max_vector);
  if (!c->lu || !c->ipiv) { free(c->lu); free(c->ipiv); free(c); return 0; }
  c->magic = M_COMMON; c->max_a = na; c->max_v = max_vector;
  return (int64_t)(intptr_t)c;
}

EXPORT void SolralixFreeCommonMemory(int64_t p) {
  SolCommon *c = common(p);
  if (!c) return;
  c->magic = 0; free(c->lu); free(c->ipiv); free(c);
}

/* solves lu (n x n, column-major, overwritten) . x = x (rhs in, solution out) */
static int lu_solve(SolCommon *c, int n, double *x) {
  if (n <= 0) return 0;
  return (int)LAPACKE_dgesv(LAPACK_COL_MAJOR, n, 1, c->lu, n, c->ipiv, x, n);
}

/* ---------------------------------------------------------------- dense */

EXPORT int64_t SolralixGeneralAlloc(int n, int type, int64_t common_memory) {
  SolCommon *c = common(common_memory);
  if (!c || n < 1 || n > c->max_v || (int64_t)n * n > c->max_a) return 0;
  SolGeneral *g = calloc(1, sizeof *g);
  if (!g) return 0;
  g->a = calloc((size_t)n * n, sizeof(double));
  g->b = calloc(n, sizeof(double));
  g->x = calloc(n, sizeof(double));
  if (!g->a || !g->b || !g->x) { free(g->a); free(g->b); free(g->x); free(g); return 0; }
  g->magic = M_GENERAL; g->nmax = n; g->n = n; g->cm = c;
  return (int64_t)(intptr_t)g;
}

EXPORT void SolralixGeneralReset(int64_t p) {
  SolGeneral *g = general(p);
  if (!g) return;
  memset(g->a, 0, sizeof(double) * g->nmax * g->nmax);
  memset(g->b, 0, sizeof(double) * g->nmax);
  memset(g->x, 0, sizeof(double) * g->nmax);
  g->err = 0;
}

EXPORT int SolralixGeneralSetEquationSize(int64_t p, int n) {
  SolGeneral *g = general(p);
  if (!g) return SY_NULL_PTR;
  if (n < 0 || n > g->nmax) return g->err = SY_BAD_SIZE;
  g->n = n;
  return 0;
}

EXPORT void SolralixGeneralSetMatrixElement(int64_t p, int i, int j, double v) {
  SolGeneral *g = general(p);
  if (!g) return;
  if (i < 1 || j < 1 || i > g->n || j > g->n) { g->err = SY_BAD_INDEX; return; }
  g->a[(i - 1) + (size_t)(j - 1) * g->nmax] = v;
}

EXPORT int SolralixGeneralSetConstantVectorElement(int64_t p, int i, double v) {
  SolGeneral *g = general(p);
  if (!g) return SY_NULL_PTR;
  if (i < 1 || i > g->n) return g->err = SY_BAD_INDEX;
  g->b[i - 1] = v;
  return 0;
}

/* A.x = b; 0 ok, > 0 singular (dgetrf's info), < 0 bad argument */
EXPORT int SolralixGeneralSolve(int64_t p) {
  SolGeneral *g = general(p);
  if (!g) return SY_NULL_PTR;
  int n = g->n;
  for (int j = 0; j < n; j++) memcpy(g->cm->lu + (size_t)j * n, g->a + (size_t)j * g->nmax, sizeof(double) * n);
  memcpy(g->x, g->b, sizeof(double) * n);
  return g->err = lu_solve(g->cm, n, g->x);
}

EXPORT double SolralixGeneralGetSolutionVectorElement(int64_t p, int i) {
  SolGeneral *g = general(p);
  return (g && i >= 1 && i <= g->n) ? g->x[i - 1] : 0.0;
}

EXPORT void SolralixGeneralFree(int64_t p) {
  SolGeneral *g = general(p);
  if (!g) return;
  g->magic = 0; free(g->a); free(g->b); free(g->x); free(g);
}

/* ---------------------------------------------------------------- sparse */

static int sp_reserve(SolSparse *s, int64_t cap) {
  if (cap <= s->cap) return 0;
  int *r = realloc(s->row, sizeof(int) * cap);
  if (r) s->row = r;
  int *c = realloc(s->col, sizeof(int) * cap);
  if (c) s->col = c;
  double *v = realloc(s->val, sizeof(double) * cap);
  if (v) s->val = v;
  if (!r || !c || !v) return SY_MEMORY_OVER;
  s->cap = cap;
  return 0;
}

EXPORT int64_t SolralixSparseAlloc(int n, int non_zeros, int type, int64_t common_memory) {
  SolCommon *c = common(common_memory);
  if (!c || n < 1 || n > c->max_v || (int64_t)n * n > c->max_a) return 0;
  SolSparse *s = calloc(1, sizeof *s);
  if (!s) return 0;
  s->rowptr = calloc(n + 1, sizeof(int));
  s->b = calloc(n, sizeof(double));
  s->x = calloc(n, sizeof(double));
  if (!s->rowptr || !s->b || !s->x || sp_reserve(s, non_zeros > 0 ? non_zeros : n)) {
    free(s->rowptr); free(s->b); free(s->x); free(s->row); free(s->col); free(s->val); free(s);
    return 0;
  }
  s->magic = M_SPARSE; s->nmax = n; s->n = n; s->cm = c;
  return (int64_t)(intptr_t)s;
}

EXPORT void SolralixSparseReset(int64_t p) {
  SolSparse *s = sparse(p);
  if (!s) return;
  s->nnz = 0; s->dirty = 1; s->err = 0;
  memset(s->b, 0, sizeof(double) * s->nmax);
  memset(s->x, 0, sizeof(double) * s->nmax);
}

EXPORT int SolralixSparseSetEquationSize(int64_t p, int n, int non_zeros) {
  SolSparse *s = sparse(p);
  if (!s) return SY_NULL_PTR;
  if (n < 0 || n > s->nmax) return s->err = SY_BAD_SIZE;
  s->n = n; s->dirty = 1;
  return sp_reserve(s, non_zeros);
}

/* registers (i,j) in the pattern with value v (kept sorted; rows then columns ascending) */
EXPORT int SolralixSparseAddNonZeroMatrixElement(int64_t p, int i, int j, double v) {
  SolSparse *s = sparse(p);
  if (!s) return SY_NULL_PTR;
  if (i < 1 || j < 1 || i > s->n || j > s->n) return s->err = SY_BAD_INDEX;
  int64_t k = s->nnz;
  while (k > 0 && (s->row[k - 1] > i || (s->row[k - 1] == i && s->col[k - 1] >= j))) k--;
  if (k < s->nnz && s->row[k] == i && s->col[k] == j) { s->val[k] = v; return 0; }
  if (sp_reserve(s, s->nnz < s->cap ? s->cap : 2 * s->cap + 8)) return s->err = SY_MEMORY_OVER;
  memmove(s->row + k + 1, s->row + k, sizeof(int) * (s->nnz - k));
  memmove(s->col + k + 1, s->col + k, sizeof(int) * (s->nnz - k));
  memmove(s->val + k + 1, s->val + k, sizeof(double) * (s->nnz - k));
  s->row[k] = i; s->col[k] = j; s->val[k] = v;
  s->nnz++; s->dirty = 1;
  return 0;
}

static void sp_index(SolSparse *s) {
  if (!s->dirty) return;
  memset(s->rowptr, 0, sizeof(int) * (s->nmax + 1));
  for (int64_t k = 0; k < s->nnz; k++) s->rowptr[s->row[k]]++;
  for (int i = 0; i < s->nmax; i++) s->rowptr[i + 1] += s->rowptr[i];
  s->dirty = 0;
}

/* position in the value array of (i,j), which must be entry number offset (0-based) of row i;
   -1 when it is not there */
EXPORT int SolralixSparseGetInternalOffsetIndex(int64_t p, int i, int j, int offset) {
  SolSparse *s = sparse(p);
  if (!s || i < 1 || i > s->n || offset < 0) return -1;
  sp_index(s);
  int k = s->rowptr[i - 1] + offset;
  return (k < s->rowptr[i] && s->col[k] == j) ? k : -1;
}

EXPORT void SolralixSparseSetInternalValue(int64_t p, int i, double v) {
  SolSparse *s = sparse(p);
  if (!s) return;
  if (i < 0 || i >= s->nnz) { s->err = SY_BAD_INDEX; return; }
  s->val[i] = v;
}

EXPORT int SolralixSparseSetConstantVectorElement(int64_t p, int i, double v) {
  SolSparse *s = sparse(p);
  if (!s) return SY_NULL_PTR;
  if (i < 1 || i > s->n) return s->err = SY_BAD_INDEX;
  s->b[i - 1] = v;
  return 0;
}

/* A.x = b with A scattered from the pattern into the common LU workspace */
EXPORT int SolralixSparseSolve(int64_t p) {
  SolSparse *s = sparse(p);
  if (!s) return SY_NULL_PTR;
  int n = s->n;
  double *lu = s->cm->lu;
  memset(lu, 0, sizeof(double) * n * n);
  for (int64_t k = 0; k < s->nnz; k++)
    if (s->row[k] <= n && s->col[k] <= n) lu[(s->row[k] - 1) + (size_t)(s->col[k] - 1) * n] = s->val[k];
  memcpy(s->x, s->b, sizeof(double) * n);
  return s->err = lu_solve(s->cm, n, s->x);
}

EXPORT double SolralixSparseGetSolutionVectorElement(int64_t p, int i) {
  SolSparse *s = sparse(p);
  return (s && i >= 1 && i <= s->n) ? s->x[i - 1] : 0.0;
}

EXPORT void SolralixSparseFree(int64_t p) {
  SolSparse *s = sparse(p);
  if (!s) return;
  s->magic = 0;
  free(s->row); free(s->col); free(s->val); free(s->rowptr); free(s->b); free(s->x); free(s);
}
