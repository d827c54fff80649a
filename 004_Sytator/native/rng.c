/* Sytator.C++: random number streams behind RandomNumber.cs (own code).
   A stream = one basic generator (GENERATOR of RandomNumber.cs) seeded from the constructor's
   seed; SytatorRngGenerate fills a dense double vector with one distribution.

   GENERATOR values (RandomNumber.cs):
     1 MT19937_1998A   Mersenne Twister, 1998 seeding (two 16-bit halves of a 69069 LCG)
     2 MT19937_2002A   Mersenne Twister, 2002 seeding init_genrand(seed)
     3 MT19937_2002B   Mersenne Twister, 2002 seeding init_by_array({seed})
     4 TT800           twisted GFSR TT800 with tempering, state from a 69069 LCG
     5 TT800_2007      TT800, state from the 2002 Mersenne Twister seeding recurrence
     6 MAT0w3056       xorshift (MAT0-type transforms) generator, 128 words, plus a Weyl sequence
     7 MAT0w32768      lag-1038 multiply-with-carry generator (~2^33000 period)
     8 WELL607         WELL607a
     9 WELL1024A       WELL1024a
    10 WELL1024f       the second WELL1024 parameter set (WELL1024b)
     0x40 MT_0421_64   64-bit Mersenne Twister (MT19937-64), combined with one or more of
                       RAMDOM/RTC/TIME/PLATFORM (seed taken from OS entropy / real-time clock /
                       time of day / process and monotonic clock: not reproducible) or the
                       output scramblers FEEDBACK/COMBINATION/SIN/AM_MIX/PCG; NONE = plain
     0x800000 MT19937, 0x900000 MT2203 (served by the Mersenne Twister core, init_by_array with
                       the generator id, so it is a separate stream from MT19937)
   The callers fix only these names; the parameter choices above are this file's. */
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <stdarg.h>
#include <math.h>
#include <time.h>
#include <unistd.h>
#include <fcntl.h>
#include "sytator.h"
#include "core.h"
#include "rngvsl.h"

enum {
  G_MT1998 = 1, G_MT2002A, G_MT2002B, G_TT800, G_TT800_2007, G_XOR128, G_MWC1038,
  G_WELL607, G_WELL1024A, G_WELL1024F,
  G_MT64 = 0x40,
  F_RAMDOM = 0x100, F_RTC = 0x200, F_FEEDBACK = 0x400, F_TIME = 0x800, F_PLATFORM = 0x1000,
  F_COMBINATION = 0x2000, F_SIN = 0x4000, F_AM_MIX = 0x8000, F_NONE = 0x10000, F_PCG = 0x20000,
  F_ALL = 0x3FF00,
  G_VSL_MT19937 = 0x800000, G_VSL_MT2203 = 0x900000
};

/* distributions (RandomNumber.DIST) */
enum {
  D_UNIFORM = 1, D_UNIFORM_INT, D_GAUSSIAN, D_EXPONENTIAL, D_LAPLACE, D_WEIBULL, D_CAUCHY,
  D_RAYLEIGH, D_LOGNORMAL, D_GUMBEL, D_GAMMA, D_BETA, D_BITS, D_BITS32, D_BITS64, D_BERNOULLI,
  D_GEOMETRIC, D_BINOMIAL, D_HYPERGEOMETRIC, D_POISSON, D_NEGBINOMIAL
};
/* methods (RandomNumber.*_METHOD) */
enum { GM_BOXMULLER, GM_BOXMULLER2, GM_ICDF, GM_RATIO };
enum { LM_BOXMULLER, LM_ICDF, LM_NORMAL };
enum { PM_PTPE, PM_POISNORM, PM_INVERSE, PM_DUALITY };

#define RNG_BADARGS (-3)
#define RNG_BADVEC (-7)
#define RNG_NULL (-2)

typedef struct Rng {
  SyMsgHead h;
  int gen, flags, is64;
  union {
    struct { uint32_t mt[624]; int i; } mt;
    struct { uint64_t mt[312]; int i; } mt64;
    struct { uint32_t x[25]; int k; } tt;
    struct { uint32_t s[32]; unsigned i; } well;
    struct { uint32_t x[128]; unsigned i; uint32_t w; } xg;
    struct { uint32_t q[1038]; unsigned i; uint32_t c; } mwc;
  } u;
  /* MT_0421_64 scramblers */
  uint64_t last, aux, pcg, cnt;
} Rng;

/* ---------------- messages ---------------- */
static _Thread_local char g_msg0[SY_MSG_LEN] = "ハンドルが指定されていません。";

void sy_msg_set(SyMsgHead *h, const char *fmt, ...) {
  va_list ap;
  va_start(ap, fmt);
  vsnprintf(h ? h->msg : g_msg0, SY_MSG_LEN, fmt, ap);
  va_end(ap);
}

/* two-call message of an RNG stream or a summary-statistics task; 0 = the last failure */
EXPORT int SytatorGetBrngErrorString(int64_t p, uint8_t *szVal) {
  if (!p) return sy_write_text(g_msg0, szVal);
  if (!sy_reg_has(p)) return sy_write_text("無効なハンドルです。", szVal);
  SyMsgHead *h = (SyMsgHead *)(intptr_t)p;
  if (h->magic != SY_RNG_MAGIC && h->magic != SY_VSL_MAGIC) return sy_write_text("乱数・統計のハンドルではありません。", szVal);
  return sy_write_text(h->msg[0] ? h->msg : "エラーはありません。", szVal);
}

/* ---------------- Mersenne Twister (32 bit) ---------------- */
static void mt_seed2002(Rng *r, uint32_t s) {
  uint32_t *m = r->u.mt.mt;
  m[0] = s;
  for (int i = 1; i < 624; i++) m[i] = 1812433253u * (m[i - 1] ^ (m[i - 1] >> 30)) + (uint32_t)i;
  r->u.mt.i = 624;
}
static void mt_seed1998(Rng *r, uint32_t s) {
  uint32_t *m = r->u.mt.mt;
  for (int i = 0; i < 624; i++) {
    m[i] = s & 0xffff0000u; s = 69069u * s + 1;
    m[i] |= (s & 0xffff0000u) >> 16; s = 69069u * s + 1;
  }
  r->u.mt.i = 624;
}
static void mt_seed_array(Rng *r, const uint32_t *key, int len) {
  uint32_t *m = r->u.mt.mt;
  mt_seed2002(r, 19650218u);
  int i = 1, j = 0;
  for (int k = 624 > len ? 624 : len; k; k--) {
    m[i] = (m[i] ^ ((m[i - 1] ^ (m[i - 1] >> 30)) * 1664525u)) + key[j] + (uint32_t)j;
    if (++i >= 624) { m[0] = m[623]; i = 1; }
    if (++j >= len) j = 0;
  }
  for (int k = 623; k; k--) {
    m[i] = (m[i] ^ ((m[i - 1] ^ (m[i - 1] >> 30)) * 1566083941u)) - (uint32_t)i;
    if (++i >= 624) { m[0] = m[623]; i = 1; }
  }
  m[0] = 0x80000000u;
}
static uint32_t mt_next(Rng *r) {
  uint32_t *m = r->u.mt.mt, y;
  if (r->u.mt.i >= 624) {
    for (int k = 0; k < 624; k++) {
      y = (m[k] & 0x80000000u) | (m[(k + 1) % 624] & 0x7fffffffu);
      m[k] = m[(k + 397) % 624] ^ (y >> 1) ^ ((y & 1u) ? 0x9908b0dfu : 0u);
    }
    r->u.mt.i = 0;
  }
  y = m[r->u.mt.i++];
  y ^= y >> 11;
  y ^= (y << 7) & 0x9d2c5680u;
  y ^= (y << 15) & 0xefc60000u;
  return y ^ (y >> 18);
}

/* ---------------- MT19937-64 ---------------- */
static void mt64_seed(Rng *r, uint64_t s) {
  uint64_t *m = r->u.mt64.mt;
  m[0] = s;
  for (int i = 1; i < 312; i++) m[i] = 6364136223846793005ull * (m[i - 1] ^ (m[i - 1] >> 62)) + (uint64_t)i;
  r->u.mt64.i = 312;
}
static uint64_t mt64_next(Rng *r) {
  uint64_t *m = r->u.mt64.mt, x;
  if (r->u.mt64.i >= 312) {
    for (int k = 0; k < 312; k++) {
      x = (m[k] & 0xFFFFFFFF80000000ull) | (m[(k + 1) % 312] & 0x7FFFFFFFull);
      m[k] = m[(k + 156) % 312] ^ (x >> 1) ^ ((x & 1u) ? 0xB5026F5AA96619E9ull : 0ull);
    }
    r->u.mt64.i = 0;
  }
  x = m[r->u.mt64.i++];
  x ^= (x >> 29) & 0x5555555555555555ull;
  x ^= (x << 17) & 0x71D67FFFEDA60000ull;
  x ^= (x << 37) & 0xFFF7EEE000000000ull;
  return x ^ (x >> 43);
}

/* ---------------- TT800 ---------------- */
static uint32_t tt_next(Rng *r) {
  uint32_t *x = r->u.tt.x;
  if (r->u.tt.k >= 25) {
    for (int k = 0; k < 25; k++)
      x[k] = x[(k + 7) % 25] ^ (x[k] >> 1) ^ ((x[k] & 1u) ? 0x8ebfd028u : 0u);
    r->u.tt.k = 0;
  }
  uint32_t y = x[r->u.tt.k++];
  y ^= (y << 7) & 0x2b5b2500u;
  y ^= (y << 15) & 0xdb8b0000u;
  return y ^ (y >> 16);
}

/* ---------------- WELL (index runs downwards modulo R) ---------------- */
#define T0P(t, v) ((v) ^ ((v) >> (t)))
#define T0N(t, v) ((v) ^ ((v) << (t)))
static uint32_t well607_next(Rng *r) {
  uint32_t *s = r->u.well.s; unsigned i = r->u.well.i;
  const unsigned R = 19;
  uint32_t z0 = (s[(i + R - 1) % R] & ~1u) | (s[(i + R - 2) % R] & 1u);
  uint32_t z1 = T0P(19, s[i]) ^ T0P(11, s[(i + 16) % R]);
  uint32_t z2 = T0N(14, s[(i + 15) % R]) ^ s[(i + 14) % R];
  uint32_t v1 = z1 ^ z2;
  s[i] = v1;
  s[(i + R - 1) % R] = T0P(18, z0) ^ z1 ^ T0N(5, v1);
  r->u.well.i = (i + R - 1) % R;
  return s[r->u.well.i];
}
static uint32_t well1024_next(Rng *r) {
  uint32_t *s = r->u.well.s; unsigned i = r->u.well.i;
  uint32_t z0 = s[(i + 31) & 31], z1, z2;
  if (r->gen == G_WELL1024A) {
    z1 = s[i] ^ T0P(8, s[(i + 3) & 31]);
    z2 = T0N(19, s[(i + 24) & 31]) ^ T0N(14, s[(i + 10) & 31]);
    s[i] = z1 ^ z2;
    s[(i + 31) & 31] = T0N(11, z0) ^ T0N(7, z1) ^ T0N(13, z2);
  } else {
    uint32_t v = s[(i + 25) & 31];
    z1 = T0N(21, s[i]) ^ T0P(17, s[(i + 22) & 31]);
    z2 = ((v & 1u) ? (v >> 1) ^ 0x8bdcb91eu : v >> 1) ^ T0P(15, s[(i + 26) & 31]);
    s[i] = z1 ^ z2;
    s[(i + 31) & 31] = T0N(14, z0) ^ T0N(21, z1) ^ z2;
  }
  r->u.well.i = (i + 31) & 31;
  return s[r->u.well.i];
}

/* ---------------- xorshift 128 words + Weyl ---------------- */
static uint32_t xg_next(Rng *r) {
  uint32_t *x = r->u.xg.x;
  unsigned i = r->u.xg.i = (r->u.xg.i + 1) & 127;
  uint32_t t = x[i], v = x[(i + 128 - 95) & 127];
  t ^= t << 17; t ^= t >> 12;
  v ^= v << 13; v ^= v >> 15;
  x[i] = (v ^= t);
  r->u.xg.w += 0x61c88647u;
  return v + (r->u.xg.w ^ (r->u.xg.w >> 16));
}

/* ---------------- multiply-with-carry, lag 1038 ---------------- */
static uint32_t mwc_next(Rng *r) {
  unsigned i = r->u.mwc.i = (r->u.mwc.i + 1) % 1038;
  uint64_t t = 611373678ull * r->u.mwc.q[i] + r->u.mwc.c;
  r->u.mwc.c = (uint32_t)(t >> 32);
  return r->u.mwc.q[i] = (uint32_t)t;
}

/* fill n words from a seed with the 2002 Mersenne Twister recurrence (never all zero) */
static void fill_words(uint32_t *w, int n, uint32_t s) {
  w[0] = s;
  for (int i = 1; i < n; i++) w[i] = 1812433253u * (w[i - 1] ^ (w[i - 1] >> 30)) + (uint32_t)i;
}

/* ---------------- MT_0421_64 and its flags ---------------- */
static uint64_t mix64(uint64_t z) {
  z += 0x9E3779B97F4A7C15ull;
  z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9ull;
  z = (z ^ (z >> 27)) * 0x94D049BB133111EBull;
  return z ^ (z >> 31);
}
static uint32_t pcg32(uint64_t *st) {
  uint64_t old = *st;
  *st = old * 6364136223846793005ull + 1442695040888963407ull;
  uint32_t x = (uint32_t)(((old >> 18) ^ old) >> 27), rot = (uint32_t)(old >> 59);
  return (x >> rot) | (x << ((32 - rot) & 31));
}
static uint64_t mt64_flags_next(Rng *r) {
  uint64_t y = mt64_next(r);
  int f = r->flags;
  if (f & F_FEEDBACK) y ^= (r->last << 23) | (r->last >> 41);
  if (f & F_COMBINATION) { r->aux ^= r->aux >> 12; r->aux ^= r->aux << 25; r->aux ^= r->aux >> 27; y += r->aux * 0x2545F4914F6CDD1Dull; }
  if (f & F_SIN) { double s = fabs(sin((double)++r->cnt)) * 1e4; y ^= (uint64_t)((s - floor(s)) * 18446744073709551616.0); }
  if (f & F_AM_MIX) y = mix64(y);
  if (f & F_PCG) y ^= ((uint64_t)pcg32(&r->pcg) << 32) | pcg32(&r->pcg);
  r->last = y;
  return y;
}
static uint64_t entropy_seed(int f, uint32_t seed) {
  uint64_t s = seed;
  struct timespec ts;
  if (f & F_RAMDOM) {
    uint64_t e = 0;
    int fd = open("/dev/urandom", O_RDONLY);
    if (fd >= 0) { if (read(fd, &e, sizeof e) != (ssize_t)sizeof e) e = 0; close(fd); }
    if (!e) { clock_gettime(CLOCK_REALTIME, &ts); e = mix64((uint64_t)ts.tv_nsec ^ ((uint64_t)ts.tv_sec << 30)); }
    s ^= e;
  }
  if (f & F_RTC) { clock_gettime(CLOCK_REALTIME, &ts); s ^= mix64((uint64_t)ts.tv_sec * 1000000000ull + (uint64_t)ts.tv_nsec); }
  if (f & F_TIME) s ^= (uint64_t)time(NULL) << 32;
  if (f & F_PLATFORM) { clock_gettime(CLOCK_MONOTONIC, &ts); s ^= mix64(((uint64_t)getpid() << 40) ^ (uint64_t)ts.tv_nsec ^ ((uint64_t)ts.tv_sec << 20)); }
  return s;
}

/* ---------------- raw output ---------------- */
static uint32_t next32(Rng *r) {
  switch (r->gen) {
    case G_TT800: case G_TT800_2007: return tt_next(r);
    case G_WELL607: return well607_next(r);
    case G_WELL1024A: case G_WELL1024F: return well1024_next(r);
    case G_XOR128: return xg_next(r);
    case G_MWC1038: return mwc_next(r);
    case G_MT64: return (uint32_t)(mt64_flags_next(r) >> 32);
    default: return mt_next(r);
  }
}
static uint64_t next64(Rng *r) {
  if (r->is64) return mt64_flags_next(r);
  uint64_t hi = next32(r);
  return (hi << 32) | next32(r);
}
/* 53 random bits */
static uint64_t next53(Rng *r) {
  if (r->is64) return mt64_flags_next(r) >> 11;
  uint64_t a = next32(r) >> 5, b = next32(r) >> 6;
  return (a << 26) | b;
}
static double u01(Rng *r) { return (double)next53(r) * (1.0 / 9007199254740992.0); }          /* [0,1) */
static double uo(Rng *r) { return ((double)next53(r) + 0.5) * (1.0 / 9007199254740992.0); }  /* (0,1) */

/* ---------------- alloc / free ---------------- */
EXPORT int64_t SytatorRngAlloc(int gen, uint32_t seed) {
  int base = gen & ~F_ALL, flags = gen & F_ALL;
  int ok = (base >= G_MT1998 && base <= G_WELL1024F && !flags) || (base == G_MT64) ||
           ((base == G_VSL_MT19937 || base == G_VSL_MT2203) && !flags);
  if (!ok) { sy_msg_set(NULL, "基本乱数発生器 %d (0x%X) はサポートされていません。", gen, (unsigned)gen); return 0; }
  Rng *r = calloc(1, sizeof *r);
  if (!r) { sy_msg_set(NULL, "メモリが不足しています。"); return 0; }
  r->h.magic = SY_RNG_MAGIC;
  r->gen = base; r->flags = flags;
  switch (base) {
    case G_MT1998: mt_seed1998(r, seed); break;
    case G_MT2002A: case G_VSL_MT19937: mt_seed2002(r, seed); break;
    case G_MT2002B: mt_seed_array(r, &seed, 1); break;
    case G_VSL_MT2203: { uint32_t key[2] = { seed, (uint32_t)base }; mt_seed_array(r, key, 2); r->gen = G_MT2002B; break; }
    case G_TT800: { uint32_t s = seed; for (int i = 0; i < 25; i++) { r->u.tt.x[i] = s = 69069u * s + 1; } r->u.tt.k = 25; break; }
    case G_TT800_2007: fill_words(r->u.tt.x, 25, seed); r->u.tt.k = 25; break;
    case G_WELL607: fill_words(r->u.well.s, 19, seed); break;
    case G_WELL1024A: case G_WELL1024F: fill_words(r->u.well.s, 32, seed); break;
    case G_XOR128:
      fill_words(r->u.xg.x, 128, seed); r->u.xg.w = seed;
      for (int i = 0; i < 512; i++) xg_next(r);   /* discard the start-up transient */
      break;
    case G_MWC1038: fill_words(r->u.mwc.q, 1038, seed); r->u.mwc.c = 362436u; r->u.mwc.i = 1037; break;
    case G_MT64: {
      uint64_t s = entropy_seed(flags, seed);
      r->is64 = 1;
      mt64_seed(r, s);
      r->aux = mix64(s ^ 0x5851F42D4C957F2Dull) | 1u;
      r->pcg = mix64(s + 0x14057B7EF767814Full);
      break;
    }
  }
  if (r->gen == G_VSL_MT19937) r->gen = G_MT2002A;
  if (sy_reg_add((int64_t)(intptr_t)r)) { free(r); sy_msg_set(NULL, "メモリが不足しています。"); return 0; }
  return (int64_t)(intptr_t)r;
}

EXPORT void SytatorRngFree(int64_t p) {
  if (!sy_obj(p, SY_RNG_MAGIC)) return;
  if (sy_reg_del(p)) free((void *)(intptr_t)p);
}

/* ---------------- distributions ---------------- */
/* standard normal by the ratio of uniforms (Kinderman-Monahan) */
static double gauss_ratio(Rng *r) {
  for (;;) {
    double u = uo(r), v = 1.7156 * (u01(r) - 0.5), x = v / u;
    if (x * x <= -4 * log(u)) return x;
  }
}
/* standard gamma(k), Marsaglia-Tsang; k < 1 by U^(1/k) boosting */
static double gamma1(Rng *r, double k) {
  if (k < 1) return gamma1(r, k + 1) * pow(uo(r), 1 / k);
  double d = k - 1.0 / 3, c = 1 / sqrt(9 * d);
  for (;;) {
    double x, v;
    do { x = gauss_ratio(r); v = 1 + c * x; } while (v <= 0);
    v = v * v * v;
    double u = uo(r);
    if (u < 1 - 0.0331 * x * x * x * x || log(u) < 0.5 * x * x + d * (1 - v + log(v))) return d * v;
  }
}
static double beta1(Rng *r, double p, double q) {
  double x = gamma1(r, p), y = gamma1(r, q);
  return x / (x + y);
}
/* binomial(n, p), exact: split by beta-distributed order statistics (Knuth), then trials */
static double binom1(Rng *r, long n, double p) {
  long k = 0;
  while (n > 40) {
    long a = 1 + n / 2, b = n + 1 - a;
    double x = beta1(r, (double)a, (double)b);
    if (x >= p) { n = a - 1; p /= x; }
    else { k += a; n = b - 1; p = (p - x) / (1 - x); }
  }
  for (long i = 0; i < n; i++) if (u01(r) < p) k++;
  return (double)k;
}
/* Poisson(mu), exact: split by gamma-distributed arrival times (Knuth), then small-mu method */
static double poisson1(Rng *r, double mu, int inverse) {
  long k = 0;
  while (mu > 30) {
    long m = (long)(mu * 7 / 8);
    double x = gamma1(r, (double)m);
    if (x >= mu) return (double)k + binom1(r, m - 1, mu / x);
    k += m; mu -= x;
  }
  if (inverse) {   /* sequential inversion of the CDF */
    double u = u01(r), pk = exp(-mu), F = pk;
    long j = 0;
    while (u >= F && pk > 0) { j++; pk *= mu / j; F += pk; }
    return (double)(k + j);
  }
  double e = exp(-mu), prod = uo(r);
  long j = 0;
  while (prod > e) { prod *= uo(r); j++; }
  return (double)(k + j);
}

static int bad(Rng *r, const char *what, double v, const char *rule) {
  sy_msg_set(&r->h, "パラメータが正しくありません: %s = %g (%s)", what, v, rule);
  return RNG_BADARGS;
}

/* fills every element of the dense double vector vec; 0 or an error code with a message */
EXPORT int SytatorRngGenerate(int64_t h, int dist, int method, int64_t vec, double p1, double p2, double p3, double p4) {
  Rng *r = sy_obj(h, SY_RNG_MAGIC);
  if (!r) { sy_msg_set(NULL, "乱数発生器のハンドルが無効です。"); return RNG_NULL; }
  r->h.msg[0] = 0;
  SyArray *a = sy_array(vec);
  double *x = sy_dd(a);
  if (!x) { sy_msg_set(&r->h, "出力には double の密ベクトルを指定してください。"); return RNG_BADVEC; }
  int64_t n = sy_size(a);

  /* parameter rules */
  switch (dist) {
    case D_UNIFORM: if (!(p1 < p2)) return bad(r, "区間の終了点", p2, "開始点より大きい値"); break;
    case D_UNIFORM_INT: if (!(p1 < p2)) return bad(r, "終了点(整数)", p2, "開始点より大きい整数"); break;
    case D_GAUSSIAN: if (!(p2 > 0)) return bad(r, "標準偏差", p2, "> 0"); break;
    case D_EXPONENTIAL: case D_LAPLACE: case D_CAUCHY: case D_RAYLEIGH: case D_GUMBEL:
      if (!(p2 > 0)) return bad(r, "尺度因子", p2, "> 0");
      break;
    case D_WEIBULL:
      if (!(p2 > 0)) return bad(r, "形状因子", p2, "> 0");
      if (!(p3 > 0)) return bad(r, "尺度因子", p3, "> 0");
      break;
    case D_LOGNORMAL:
      if (!(p2 > 0)) return bad(r, "標準偏差", p2, "> 0");
      if (!(p4 > 0)) return bad(r, "尺度因子", p4, "> 0");
      break;
    case D_GAMMA:
      if (!(p1 > 0)) return bad(r, "形状因子", p1, "> 0");
      if (!(p3 > 0)) return bad(r, "尺度因子", p3, "> 0");
      break;
    case D_BETA:
      if (!(p1 > 0)) return bad(r, "形状因子1", p1, "> 0");
      if (!(p2 > 0)) return bad(r, "形状因子2", p2, "> 0");
      if (!(p4 > 0)) return bad(r, "尺度因子", p4, "> 0");
      break;
    case D_BITS: case D_BITS32: case D_BITS64: break;
    case D_BERNOULLI: if (!(p1 >= 0 && p1 <= 1)) return bad(r, "成功確率", p1, "0 <= p <= 1"); break;
    case D_GEOMETRIC: if (!(p1 > 0 && p1 <= 1)) return bad(r, "成功確率", p1, "0 < p <= 1"); break;
    case D_BINOMIAL:
      if (!(p1 >= 0)) return bad(r, "試行回数", p1, ">= 0");
      if (!(p2 >= 0 && p2 <= 1)) return bad(r, "成功確率", p2, "0 <= p <= 1");
      break;
    case D_HYPERGEOMETRIC:
      if (!(p1 >= 0)) return bad(r, "母集団の大きさ", p1, ">= 0");
      if (!(p2 >= 0 && p2 <= p1)) return bad(r, "抽出個数", p2, "0 <= 抽出個数 <= 母集団の大きさ");
      if (!(p3 >= 0 && p3 <= p1)) return bad(r, "「あたり」個数", p3, "0 <= 「あたり」個数 <= 母集団の大きさ");
      break;
    case D_POISSON: if (!(p1 > 0)) return bad(r, "分布パラメータ", p1, "> 0"); break;
    case D_NEGBINOMIAL:
      if (!(p1 > 0)) return bad(r, "位置因子１", p1, "> 0");
      if (!(p2 > 0 && p2 <= 1)) return bad(r, "位置因子２", p2, "0 < p <= 1");
      break;
    default: sy_msg_set(&r->h, "分布 %d はサポートされていません。", dist); return RNG_BADARGS;
  }
  int gm = method;
  if (dist == D_GAUSSIAN && (gm < GM_BOXMULLER || gm > GM_RATIO)) { sy_msg_set(&r->h, "正規分布の生成方法 %d はサポートされていません。", method); return RNG_BADARGS; }
  if (dist == D_LOGNORMAL && (gm < LM_BOXMULLER || gm > LM_NORMAL)) { sy_msg_set(&r->h, "対数正規分布の生成方法 %d はサポートされていません。", method); return RNG_BADARGS; }
  if (dist == D_POISSON && (gm < PM_PTPE || gm > PM_DUALITY)) { sy_msg_set(&r->h, "ポアソン分布の生成方法 %d はサポートされていません。", method); return RNG_BADARGS; }

  for (int64_t i = 0; i < n; i++) {
    double v = 0;
    switch (dist) {
      case D_UNIFORM: v = p1 + (p2 - p1) * u01(r); if (v >= p2) v = p1; break;
      case D_UNIFORM_INT: v = p1 + floor((p2 - p1) * u01(r)); break;
      case D_GAUSSIAN:
        if (gm == GM_BOXMULLER) v = sqrt(-2 * log(uo(r))) * sin(2 * M_PI * u01(r));
        else if (gm == GM_BOXMULLER2) {
          double rad = sqrt(-2 * log(uo(r))), t = 2 * M_PI * u01(r);
          x[i] = p1 + p2 * rad * sin(t);
          if (i + 1 < n) x[++i] = p1 + p2 * rad * cos(t);
          continue;
        }
        else if (gm == GM_ICDF) v = sy_norm_inv(uo(r));
        else v = gauss_ratio(r);
        v = p1 + p2 * v;
        break;
      case D_EXPONENTIAL: v = p1 - p2 * log(uo(r)); break;
      case D_LAPLACE: { double u = u01(r); v = u < 0.5 ? p1 + p2 * log(2 * u + 0x1p-54) : p1 - p2 * log(2 * (1 - u)); break; }
      case D_WEIBULL: v = p1 + p3 * pow(-log(uo(r)), 1 / p2); break;
      case D_CAUCHY: v = p1 + p2 * tan(M_PI * (uo(r) - 0.5)); break;
      case D_RAYLEIGH: v = p1 + p2 * sqrt(-log(uo(r))); break;
      case D_LOGNORMAL: {
        double z;
        if (gm == LM_ICDF) z = sy_norm_inv(uo(r));
        else if (gm == LM_NORMAL) z = gauss_ratio(r);
        else z = sqrt(-2 * log(uo(r))) * sin(2 * M_PI * u01(r));
        v = p3 + p4 * exp(p1 + p2 * z);
        break;
      }
      case D_GUMBEL: v = p1 + p2 * log(-log(uo(r))); break;
      case D_GAMMA: v = p2 + p3 * gamma1(r, p1); break;
      case D_BETA: v = p3 + p4 * beta1(r, p1, p2); break;
      case D_BITS: v = r->is64 ? (double)next64(r) : (double)next32(r); break;
      case D_BITS32: v = (double)next32(r); break;
      case D_BITS64: v = (double)next64(r); break;
      case D_BERNOULLI: v = u01(r) < p1 ? 1 : 0; break;
      case D_GEOMETRIC: v = p1 >= 1 ? 0 : floor(log(uo(r)) / log1p(-p1)); break;
      case D_BINOMIAL: v = binom1(r, (long)p1, p2); break;
      case D_HYPERGEOMETRIC: {
        long N = (long)p1, s = (long)p2, M = (long)p3, k = 0;
        for (long j = 0; j < s; j++, N--) if (u01(r) * N < M) { k++; M--; }
        v = (double)k;
        break;
      }
      case D_POISSON:
        if (gm == PM_DUALITY) {  /* arrivals of a rate-mu process in [0,1] */
          long k = 0;
          double t = -log(uo(r)) / p1;
          while (t <= 1) { k++; t -= log(uo(r)) / p1; }
          v = (double)k;
        } else v = poisson1(r, p1, gm == PM_INVERSE);
        break;
      case D_NEGBINOMIAL: {
        double lam = gamma1(r, p1) * (1 - p2) / p2;
        v = lam > 0 ? poisson1(r, lam, 0) : 0;
        break;
      }
    }
    x[i] = v;
  }
  return 0;
}
