/* Sytator.C++: shared declarations of the native solver.
   Every object lives behind a 64-bit handle (a pointer); 0 is "none".
   Indices given by the C# side are 1-based. */
#ifndef SYTATOR_H
#define SYTATOR_H
#include <stdint.h>
#include <stddef.h>

#define EXPORT __attribute__((visibility("default")))

/* error codes read by _Sytator.C() */
#define SY_ZERO_ENTRY (-1)
#define SY_NULL_PTR (-2)
#define SY_BAD_INDEX (-3)
#define SY_BAD_SIZE (-4)
#define SY_ZERO_DIVISION (-5)
#define SY_UNDEFINED_OPERATION (-6)
#define SY_BAD_VECTOR (-7)
#define SY_BAD_MATRIX (-8)
#define SY_MEMORY_OVER (-9)

/* SYTATOR_TYPE bits (_Sytator.cs) */
#define T_INT 0x1
#define T_DOUBLE 0x2
#define T_COMPLEX 0x4
#define T_DENSE 0x10
#define T_SPARSE 0x20
#define T_VECTOR 0x1000
#define T_MATRIX 0x1000000
#define T_GENERAL 0x10000
#define T_UPPER 0x20000
#define T_LOWER 0x40000
#define T_SYMMETRIC 0x80000
#define T_HERMITE 0x100000
#define T_BAND 0x200000
#define T_EXTENDED 0x20000000
#define T_OBJECT 0x40000000

typedef struct { double re, im; } SyComplex;
/* value and status returned by value (_Sytator.RESULT_DOUBLE, RESULT_COMPLEX, RESULT_LONG) */
typedef struct { double result; int32_t status; } SyResultDouble;
typedef struct { SyComplex result; int32_t status; } SyResultComplex;
typedef struct { int64_t result; int32_t status; } SyResultLong;

enum { SY_ELEM_INT = 1, SY_ELEM_DOUBLE = 2, SY_ELEM_COMPLEX = 4 };
enum { SY_KIND_VECTOR = 1, SY_KIND_MATRIX = 2 };
enum { SY_GENERAL = 0, SY_UPPER, SY_LOWER, SY_SYM, SY_HERM, SY_BAND };

#define SY_MAGIC 0x53595441u

/* A vector or matrix.
   dense: data holds count elements of elem's C type (int32_t, double or SyComplex):
     general: column-major, ld = rows; vector: n values (rows = n, cols = 1);
     SYM/HERM/UPPER: packed upper triangle by columns, (i,j) i<=j at i-1 + j*(j-1)/2;
     LOWER: packed lower triangle by columns, (i,j) i>=j at (i-j) + (j-1)*(2*rows-j+2)/2;
     BAND: LAPACK band storage, (i,j) at (klx+ku+i-j) + (j-1)*ld, klx = kl if extended.
   sparse: nnz entries sorted by (row, col) in ri/ci (1-based) with their values in data. */
typedef struct SyArray {
  uint32_t magic;
  int32_t type;       /* the type word as passed */
  int kind, elem, shape, sparse, extended;
  int rows, cols, ku, kl, ld;
  int64_t count;      /* stored elements */
  void *data;
  int *ri, *ci;       /* sparse only */
  int64_t cap;        /* sparse capacity */
} SyArray;

/* core (core_array.c) */
SyArray *sy_array(int64_t h);                      /* NULL if h is not a live vector/matrix */
int64_t sy_new_vector(int n, int type);            /* zero-filled, handle or 0 */
int64_t sy_new_matrix(int rows, int cols, int ku, int kl, int type);
void sy_free_array(int64_t h);
double sy_get_d(const SyArray *a, int i, int j);    /* logical value, 1-based; 0 if unstored */
SyComplex sy_get_c(const SyArray *a, int i, int j);
int sy_set_d(SyArray *a, int i, int j, double v);   /* 0 ok, -1 slot not storable, <= -2 error */
int sy_set_c(SyArray *a, int i, int j, SyComplex v);
/* dense double data of a dense vector or general matrix, NULL otherwise */
static inline double *sy_dd(SyArray *a) { return (a && !a->sparse && a->elem == SY_ELEM_DOUBLE) ? (double *)a->data : NULL; }
static inline SyComplex *sy_dc(SyArray *a) { return (a && !a->sparse && a->elem == SY_ELEM_COMPLEX) ? (SyComplex *)a->data : NULL; }
static inline int32_t *sy_di(SyArray *a) { return (a && !a->sparse && a->elem == SY_ELEM_INT) ? (int32_t *)a->data : NULL; }
/* logical length: n for a vector, rows*cols for a matrix */
static inline int64_t sy_size(const SyArray *a) { return (int64_t)a->rows * a->cols; }

/* error text into a two-call buffer: returns strlen(msg); writes it (no NUL) when buf != NULL */
int sy_write_text(const char *msg, uint8_t *buf);

#endif
