/* Sytator.C++: helpers shared by the LAPACK-backed solvers (solver_*.c).
   Inputs are densified into column-major buffers of logical values, results written back
   through sy_set_*; LAPACK does the work (LAPACKE, column-major). */
#ifndef SYTATOR_SOLVER_H
#define SYTATOR_SOLVER_H
#include <stdlib.h>
#include <lapacke.h>
#include "sytator.h"

typedef lapack_complex_double zc;   /* same layout as SyComplex */

static inline int sy_is_cplx(const SyArray *a) { return a->elem == SY_ELEM_COMPLEX; }

/* rows x cols logical values, column-major, ld = rows (a vector is n x 1) */
static double *sy_dense_d(const SyArray *a) {
  double *p = malloc(sizeof(double) * ((size_t)a->rows * a->cols + 1));
  if (!p) return NULL;
  for (int j = 1; j <= a->cols; j++)
    for (int i = 1; i <= a->rows; i++) p[(i - 1) + (size_t)(j - 1) * a->rows] = sy_get_d(a, i, j);
  return p;
}
static SyComplex *sy_dense_c(const SyArray *a) {
  SyComplex *p = malloc(sizeof(SyComplex) * ((size_t)a->rows * a->cols + 1));
  if (!p) return NULL;
  for (int j = 1; j <= a->cols; j++)
    for (int i = 1; i <= a->rows; i++) p[(i - 1) + (size_t)(j - 1) * a->rows] = sy_get_c(a, i, j);
  return p;
}
/* write an r x c block (leading dimension ld) into a's logical (1..r, 1..c) */
static void sy_store_d(SyArray *a, const double *p, int r, int c, int ld) {
  for (int j = 1; j <= c; j++)
    for (int i = 1; i <= r; i++) sy_set_d(a, i, j, p[(i - 1) + (size_t)(j - 1) * ld]);
}
static void sy_store_c(SyArray *a, const SyComplex *p, int r, int c, int ld) {
  for (int j = 1; j <= c; j++)
    for (int i = 1; i <= r; i++) sy_set_c(a, i, j, p[(i - 1) + (size_t)(j - 1) * ld]);
}
/* workspace of `need` doubles: the caller's dense vector h if it is large enough (a complex
   vector counts two doubles an element), else own memory returned in *own (free it) */
static void *sy_work(int64_t h, size_t need, void **own) {
  SyArray *w = sy_array(h);
  *own = NULL;
  if (w && !w->sparse && w->elem != SY_ELEM_INT && (size_t)w->count * (sy_is_cplx(w) ? 2 : 1) >= need)
    return w->data;
  return *own = malloc(sizeof(double) * (need + 1));
}
/* optimal lwork from a workspace query's first element */
static inline int sy_lwork(double w) { return w < 1 ? 1 : (int)w; }

#endif
