/* Sytator.C++: discrete Fourier transforms behind _DFT.cs (SytatorFft*), handed to FFTW3.
   Domain 32 = complex input, 33 = real input; the output is always the full complex spectrum
   (for real input conjugate-even). Data are column-major (first index fastest), pages one after
   another; indices come as L 0-based values after adding ixAdd. Out of place:
   forward X(k) = scale_f * sum x(n) e^{-2 pi i nk/N}, backward x(n) = scale_b * sum X(k) e^{+2 pi i nk/N}
   (real domain: the real part), both scales 1 by default. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>
#include <fftw3.h>
#include "sytator.h"
#include "core.h"

#define DOMAIN_COMPLEX 32
#define DOMAIN_REAL 33
#define FFT_ERR (-1)

#define FFT_MAGIC 0x53594654u /* first word, tells a transform from other handles */

typedef struct {
  uint32_t magic;
  int domain, dim, pages, page;
  int *len;
  int64_t n;              /* elements of one page */
  int64_t hdata, hdft;    /* 0 = internal storage */
  double *rdata;          /* internal real input */
  SyComplex *cdata, *dft; /* internal complex input, output */
  double scale_f, scale_b;
  char msg[256];
} Fft;

static pthread_mutex_t g_plan_lock = PTHREAD_MUTEX_INITIALIZER; /* the FFTW planner is not thread-safe */

static Fft *fft(int64_t p) { return sy_obj(p, FFT_MAGIC); }

static int fail(Fft *f, const char *m) {
  snprintf(f->msg, sizeof f->msg, "%s", m);
  return FFT_ERR;
}

/* current arrays of the given page: input (real or complex) and output; -1 if a handle is gone */
static int arrays(Fft *f, int page, double **rd, SyComplex **cd, SyComplex **out) {
  *rd = NULL; *cd = NULL;
  if (!f->hdata) {
    if (f->domain == DOMAIN_REAL) *rd = f->rdata + f->n * page; else *cd = f->cdata + f->n * page;
    *out = f->dft + f->n * page;
    return 0;
  }
  SyArray *a = sy_array(f->hdata), *b = sy_array(f->hdft);
  if (!a || !b) return fail(f, "the data or transform vector/matrix has been freed");
  if (f->domain == DOMAIN_REAL) *rd = sy_dd(a); else *cd = sy_dc(a);
  *out = sy_dc(b);
  if ((!*rd && !*cd) || !*out) return fail(f, "the data or transform is not a dense array of the domain's type");
  return 0;
}

EXPORT int64_t SytatorFftAlloc(int domain, int dim, int *length, int pages, int64_t data, int64_t dft) {
  if ((domain != DOMAIN_COMPLEX && domain != DOMAIN_REAL) || dim <= 0 || !length || pages <= 0) return 0;
  int64_t n = 1;
  for (int k = 0; k < dim; k++) {
    if (length[k] <= 0 || n * length[k] > (int64_t)1 << 40) return 0;
    n *= length[k];
  }
  if (data || dft) {
    SyArray *a = sy_array(data), *b = sy_array(dft);
    if (!a || !b || pages != 1 || sy_size(a) != n || sy_size(b) != n || !sy_dc(b)
        || (domain == DOMAIN_REAL ? !sy_dd(a) : !sy_dc(a))) return 0;
  }
  Fft *f = calloc(1, sizeof *f);
  if (!f) return 0;
  f->magic = FFT_MAGIC; f->domain = domain; f->dim = dim; f->pages = pages; f->n = n;
  f->hdata = data; f->hdft = dft; f->scale_f = f->scale_b = 1;
  f->len = malloc(sizeof(int) * dim);
  if (f->len) memcpy(f->len, length, sizeof(int) * dim);
  if (!data) {
    if (domain == DOMAIN_REAL) f->rdata = fftw_malloc(sizeof(double) * n * pages);
    else f->cdata = fftw_malloc(sizeof(SyComplex) * n * pages);
    f->dft = fftw_malloc(sizeof(SyComplex) * n * pages);
  }
  if (!f->len || (!data && ((!f->rdata && !f->cdata) || !f->dft)) || sy_reg_add((int64_t)(intptr_t)f) != 0) {
    fftw_free(f->rdata); fftw_free(f->cdata); fftw_free(f->dft); free(f->len); free(f);
    return 0;
  }
  if (!data) {
    if (f->rdata) memset(f->rdata, 0, sizeof(double) * n * pages);
    if (f->cdata) memset(f->cdata, 0, sizeof(SyComplex) * n * pages);
    memset(f->dft, 0, sizeof(SyComplex) * n * pages);
  }
  strcpy(f->msg, "OK");
  return (int64_t)(intptr_t)f;
}

EXPORT void SytatorFftFree(int64_t p) {
  if (!fft(p) || !sy_reg_del(p)) return;
  Fft *f = (Fft *)(intptr_t)p;
  f->magic = 0;
  fftw_free(f->rdata); fftw_free(f->cdata); fftw_free(f->dft); free(f->len); free(f);
}

EXPORT int SytatorGetFftErrorString(int64_t p, uint8_t *szVal) {
  Fft *f = fft(p);
  return sy_write_text(f ? f->msg : "invalid FFT handle", szVal);
}

/* element offset in a page of the index ix[0..L-1] (+ixAdd each), or -1 */
static int64_t offset(Fft *f, int L, const int *ix, int ixAdd) {
  char m[160];
  if (L != f->dim || !ix) {
    snprintf(m, sizeof m, "the index has %d dimension(s), the transform %d", L, f->dim);
    return fail(f, m);
  }
  int64_t o = 0, stride = 1;
  for (int k = 0; k < L; k++) {
    int i = ix[k] + ixAdd;
    if (i < 0 || i >= f->len[k]) {
      snprintf(m, sizeof m, "index %d of dimension %d is outside the size %d", ix[k], k + 1, f->len[k]);
      return fail(f, m);
    }
    o += i * stride;
    stride *= f->len[k];
  }
  return o;
}

/* the element of the input (out = 0) or the transform (out = 1) on the current page */
static int slot(Fft *f, int out, int L, const int *ix, int ixAdd, double **rd, SyComplex **cd) {
  double *r; SyComplex *c, *o;
  int64_t off = offset(f, L, ix, ixAdd);
  if (off < 0 || arrays(f, f->page, &r, &c, &o) != 0) return FFT_ERR;
  *rd = NULL; *cd = NULL;
  if (out) *cd = o + off; else if (r) *rd = r + off; else *cd = c + off;
  return 0;
}

EXPORT SyResultDouble SytatorFftGetValDouble(int64_t pt, int L, int *ix, int ixAdd) {
  SyResultDouble res = {0, FFT_ERR};
  Fft *f = fft(pt); double *r; SyComplex *c;
  if (f && slot(f, 0, L, ix, ixAdd, &r, &c) == 0) { res.result = r ? *r : c->re; res.status = 0; }
  return res;
}

EXPORT int SytatorFftSetValDouble(int64_t pt, double v, int L, int *ix, int ixAdd) {
  Fft *f = fft(pt); double *r; SyComplex *c;
  if (!f || slot(f, 0, L, ix, ixAdd, &r, &c) != 0) return FFT_ERR;
  if (r) *r = v; else { c->re = v; c->im = 0; }
  return 0;
}

static SyResultComplex get_c(int64_t pt, int out, int L, int *ix, int ixAdd) {
  SyResultComplex res = {{0, 0}, FFT_ERR};
  Fft *f = fft(pt); double *r; SyComplex *c;
  if (f && slot(f, out, L, ix, ixAdd, &r, &c) == 0) {
    if (r) res.result.re = *r; else res.result = *c;
    res.status = 0;
  }
  return res;
}

static int set_c(int64_t pt, int out, SyComplex v, int L, int *ix, int ixAdd) {
  Fft *f = fft(pt); double *r; SyComplex *c;
  if (!f || slot(f, out, L, ix, ixAdd, &r, &c) != 0) return FFT_ERR;
  if (r) {
    if (v.im != 0) return fail(f, "a complex value cannot be stored in real data");
    *r = v.re;
  } else *c = v;
  return 0;
}

EXPORT SyResultComplex SytatorFftGetValComplex(int64_t pt, int L, int *ix, int ixAdd) { return get_c(pt, 0, L, ix, ixAdd); }
EXPORT int SytatorFftSetValComplex(int64_t pt, SyComplex v, int L, int *ix, int ixAdd) { return set_c(pt, 0, v, L, ix, ixAdd); }
EXPORT SyResultComplex SytatorFftGetFftValComplex(int64_t pt, int L, int *ix, int ixAdd) { return get_c(pt, 1, L, ix, ixAdd); }
EXPORT int SytatorFftSetFftValComplex(int64_t pt, SyComplex v, int L, int *ix, int ixAdd) { return set_c(pt, 1, v, L, ix, ixAdd); }

/* one out-of-place complex transform of a page; FFTW wants the slowest dimension first */
static int transform(Fft *f, SyComplex *in, SyComplex *out, int sign) {
  int n[32];
  if (f->dim > 32) return fail(f, "too many dimensions");
  for (int k = 0; k < f->dim; k++) n[k] = f->len[f->dim - 1 - k];
  pthread_mutex_lock(&g_plan_lock);
  fftw_plan pl = fftw_plan_dft(f->dim, n, (fftw_complex *)in, (fftw_complex *)out, sign, FFTW_ESTIMATE);
  pthread_mutex_unlock(&g_plan_lock);
  if (!pl) return fail(f, "FFTW could not plan the transform");
  fftw_execute(pl);
  pthread_mutex_lock(&g_plan_lock);
  fftw_destroy_plan(pl);
  pthread_mutex_unlock(&g_plan_lock);
  return 0;
}

static int compute(int64_t pt, int page_s, int page_e, int forward) {
  Fft *f = fft(pt);
  if (!f) return FFT_ERR;
  if (page_s == -1 && page_e == -1) { page_s = 0; page_e = f->pages - 1; }
  if (page_s < 0 || page_e < page_s || page_e >= f->pages) {
    char m[128];
    snprintf(m, sizeof m, "pages %d..%d are outside 0..%d", page_s, page_e, f->pages - 1);
    return fail(f, m);
  }
  double scale = forward ? f->scale_f : f->scale_b;
  SyComplex *tmp = NULL;
  if (f->domain == DOMAIN_REAL && !(tmp = fftw_malloc(sizeof(SyComplex) * f->n))) return fail(f, "out of memory");
  int st = 0;
  for (int p = page_s; p <= page_e && st == 0; p++) {
    double *r; SyComplex *c, *o;
    if ((st = arrays(f, p, &r, &c, &o)) != 0) break;
    if (forward) {
      if (r) for (int64_t i = 0; i < f->n; i++) { tmp[i].re = r[i]; tmp[i].im = 0; }
      if ((st = transform(f, r ? tmp : c, o, FFTW_FORWARD)) == 0 && scale != 1)
        for (int64_t i = 0; i < f->n; i++) { o[i].re *= scale; o[i].im *= scale; }
    } else {
      if ((st = transform(f, o, r ? tmp : c, FFTW_BACKWARD)) != 0) break;
      if (r) for (int64_t i = 0; i < f->n; i++) r[i] = scale * tmp[i].re;
      else if (scale != 1) for (int64_t i = 0; i < f->n; i++) { c[i].re *= scale; c[i].im *= scale; }
    }
  }
  fftw_free(tmp);
  return st;
}

EXPORT int SytatorFftComputeFoward(int64_t pt, int page_s, int page_e) { return compute(pt, page_s, page_e, 1); }
EXPORT int SytatorFftComputeBackward(int64_t pt, int page_s, int page_e) { return compute(pt, page_s, page_e, 0); }

EXPORT SyResultDouble SytatorFftGetFowardScale(int64_t pt) {
  Fft *f = fft(pt); SyResultDouble r = {0, FFT_ERR};
  if (f) { r.result = f->scale_f; r.status = 0; }
  return r;
}
EXPORT SyResultDouble SytatorFftGetBackwardScale(int64_t pt) {
  Fft *f = fft(pt); SyResultDouble r = {0, FFT_ERR};
  if (f) { r.result = f->scale_b; r.status = 0; }
  return r;
}
EXPORT int SytatorFftSetFowardScale(int64_t pt, double v) { Fft *f = fft(pt); if (!f) return FFT_ERR; f->scale_f = v; return 0; }
EXPORT int SytatorFftSetBackwardScale(int64_t pt, double v) { Fft *f = fft(pt); if (!f) return FFT_ERR; f->scale_b = v; return 0; }

EXPORT int SytatorFftGetPages(int64_t pt) { Fft *f = fft(pt); return f ? f->pages : 0; }
EXPORT int SytatorFftGetPage(int64_t pt) { Fft *f = fft(pt); return f ? f->page : 0; }
EXPORT void SytatorFftSetPage(int64_t pt, int P) {
  Fft *f = fft(pt);
  if (!f) return;
  if (P >= 0 && P < f->pages) f->page = P;
  else fail(f, "page outside the page count");
}
