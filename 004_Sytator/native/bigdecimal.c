/* BigDecimal: arbitrary-precision decimal floating point behind the Vp* entry points of
   004_Sytator/src/BigDecimal.cs.
   A value is sign * m * 10^e with m a GMP integer without trailing zeros (the C# side sees it as
   0.d1d2...dn * 10^E, E = n + e). Precisions, capacities and exponents are decimal digits.
   Kinds (DECIMAL_TYPE): 0 NaN, +-1 zero, +-2 finite, +-3 infinity. Round modes (ROUND_MODE):
   1 UP, 2 DOWN, 3 HALF_UP, 4 HALF_DOWN, 5 CEIL, 6 FLOOR, 7 HALF_EVEN. */
#include <gmp.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include "sytator.h"

enum { K_NAN = 0, K_ZERO = 1, K_NUM = 2, K_INF = 3 };
enum { R_UP = 1, R_DOWN, R_HALF_UP, R_HALF_DOWN, R_CEIL, R_FLOOR, R_HALF_EVEN };

#define VP_BASE_FIG 9
#define VP_ERROR_BAD_STRING (-999)
#define VP_COMP_UNORDERED 999
#define VP_EXP_LIMIT 1000000000L /* |E| beyond this is taken as overflow / underflow */

typedef struct {
    int kind;  /* K_NAN, K_ZERO, K_NUM, K_INF */
    int sign;  /* +1 or -1 */
    long e;    /* value = sign * m * 10^e */
    int cap;   /* capacity in decimal digits */
    mpz_t m;   /* magnitude, > 0 and not divisible by 10 for K_NUM */
} Vp;

typedef struct { double value; int exponent; int shifted; } VpFraction;

static volatile int g_round = R_HALF_UP;

#define VP(h) ((Vp *)(intptr_t)(h))

static void pow10z(mpz_t t, unsigned long n) { mpz_ui_pow_ui(t, 10, n); }

/* exact number of decimal digits of m (0 for 0) */
static long ndig(const mpz_t m)
{
    if (mpz_sgn(m) == 0) return 0;
    size_t s = mpz_sizeinbase(m, 10);
    if (s == 1) return 1;
    mpz_t t;
    mpz_init(t);
    pow10z(t, s - 1);
    long n = mpz_cmpabs(m, t) < 0 ? (long)s - 1 : (long)s;
    mpz_clear(t);
    return n;
}

static int kind_of(const Vp *v) { return v->kind == K_NAN ? 0 : v->sign * v->kind; }

static void set_special(Vp *v, int kind, int sign)
{
    v->kind = kind;
    v->sign = sign < 0 ? -1 : 1;
    v->e = 0;
    mpz_set_ui(v->m, 0);
}

/* strips trailing zeros; a zero mantissa becomes a (signed) zero; huge exponents overflow */
static void normalize(Vp *v)
{
    if (v->kind != K_NUM) return;
    if (mpz_sgn(v->m) == 0) { set_special(v, K_ZERO, v->sign); return; }
    mpz_t ten;
    mpz_init_set_ui(ten, 10);
    v->e += (long)mpz_remove(v->m, v->m, ten);
    mpz_clear(ten);
    long E = v->e + ndig(v->m);
    if (E > VP_EXP_LIMIT) set_special(v, K_INF, v->sign);
    else if (E < -VP_EXP_LIMIT) set_special(v, K_ZERO, v->sign);
}

/* whether to add one unit to the truncated quotient q: c compares the dropped part with half a
   unit (-1 below, 0 equal, 1 above), nz tells whether anything was dropped */
static int round_up(int mode, int sign, int c, int nz, const mpz_t q)
{
    switch (mode) {
    case R_UP: return nz;
    case R_DOWN: return 0;
    case R_HALF_DOWN: return c > 0;
    case R_CEIL: return nz && sign > 0;
    case R_FLOOR: return nz && sign < 0;
    case R_HALF_EVEN: return c > 0 || (c == 0 && mpz_odd_p(q));
    default: return c >= 0; /* R_HALF_UP */
    }
}

/* rounds v to a multiple of 10^enew */
static void round_at(Vp *v, long enew, int mode)
{
    if (v->kind != K_NUM || v->e >= enew) return;
    unsigned long d = (unsigned long)(enew - v->e);
    mpz_t q, r, p;
    mpz_inits(q, r, p, NULL);
    int c, nz = 1;
    if ((long)d > ndig(v->m)) { /* everything is dropped, and it is below half a unit */
        mpz_set_ui(q, 0);
        c = -1;
    } else {
        pow10z(p, d);
        mpz_tdiv_qr(q, r, v->m, p);
        nz = mpz_sgn(r) != 0;
        mpz_mul_2exp(r, r, 1);
        c = mpz_cmp(r, p);
    }
    if (round_up(mode, v->sign, c, nz, q)) mpz_add_ui(q, q, 1);
    mpz_swap(v->m, q);
    v->e = enew;
    mpz_clears(q, r, p, NULL);
    normalize(v);
}

/* rounds v to n significant digits */
static void round_sig(Vp *v, long n, int mode)
{
    if (v->kind != K_NUM || n <= 0) return;
    long nd = ndig(v->m);
    if (nd > n) round_at(v, v->e + nd - n, mode);
}

/* keeps v within its capacity, then rounds to ix digits when ix > 0 */
static int finish(Vp *v, int ix)
{
    normalize(v);
    round_sig(v, v->cap, g_round);
    if (ix > 0) round_sig(v, ix, g_round);
    return kind_of(v);
}

static Vp *vp_new(int mx)
{
    Vp *v = (Vp *)malloc(sizeof(Vp));
    if (!v) return NULL;
    mpz_init(v->m);
    v->cap = mx > 0 ? mx : 1;
    set_special(v, K_ZERO, 1);
    return v;
}

static void vp_copy(Vp *dst, const Vp *src)
{
    dst->kind = src->kind;
    dst->sign = src->sign;
    dst->e = src->e;
    mpz_set(dst->m, src->m);
}

EXPORT int64_t VpAllocReal(int mx) { return (int64_t)(intptr_t)vp_new(mx); }

EXPORT void VpFreeReal(int64_t p)
{
    Vp *v = VP(p);
    if (!v) return;
    mpz_clear(v->m);
    free(v);
}

EXPORT int VpBaseFig(void) { return VP_BASE_FIG; }

EXPORT int VpBase(void) { return 1000000000; }

EXPORT int VpMaxPrec(int64_t p) { return VP(p)->cap; }

EXPORT int VpPrec(int64_t p)
{
    Vp *v = VP(p);
    return v->kind == K_NUM ? (int)ndig(v->m) : 1;
}

EXPORT int VpExponent(int64_t p)
{
    Vp *v = VP(p);
    return v->kind == K_NUM ? (int)(v->e + ndig(v->m)) : 0;
}

EXPORT int VpDigits(int64_t p)
{
    Vp *v = VP(p);
    return v->kind == K_NUM ? (int)ndig(v->m) : 0;
}

EXPORT void VpNegate(int64_t p)
{
    Vp *v = VP(p);
    if (v->kind != K_NAN) v->sign = -v->sign;
}

EXPORT int VpValueType(int64_t p, int action)
{
    Vp *v = VP(p);
    if (action == 1 && v->kind != K_NAN) v->sign = -v->sign;
    return kind_of(v);
}

EXPORT int64_t VpClone(int64_t p)
{
    Vp *v = VP(p), *c = vp_new(v->cap);
    if (c) vp_copy(c, v);
    return (int64_t)(intptr_t)c;
}

EXPORT int VpGetRoundMode(void) { return g_round; }

EXPORT int VpSetRoundMode(int m)
{
    if (m >= R_UP && m <= R_HALF_EVEN) g_round = m;
    return g_round;
}

/* (mode, pos): keeps pos fraction digits; pos <= 0 rounds in the integer part (-1 = tens) */
EXPORT void VpMidRound(int64_t p, int f, int nf) { round_at(VP(p), -(long)nf, f); }

/* (mode, n): keeps n significant digits */
EXPORT void VpLeftRound(int64_t y, int f, int nf) { round_sig(VP(y), nf, f); }

/* ---- parsing and formatting ---- */

static int word(const char **s, const char *w)
{
    size_t n = strlen(w);
    if (strncmp(*s, w, n) != 0) return 0;
    *s += n;
    return 1;
}

/* sign, digits ('_' between digits), '.', digits, exponent e/E[+-]digits, or NaN / Infinity;
   blanks around; anything else is a bad string. szVal ends with a NUL. */
EXPORT int VpFromString(int64_t p, const char *szVal)
{
    Vp *v = VP(p);
    const char *s = szVal;
    int sign = 1, kind = -1;
    while (isspace((unsigned char)*s)) s++;
    if (*s == '+' || *s == '-') sign = *s++ == '-' ? -1 : 1;
    if (word(&s, "NaN")) kind = K_NAN;
    else if (word(&s, "Infinity")) kind = K_INF;
    if (kind >= 0) {
        while (isspace((unsigned char)*s)) s++;
        if (*s) { set_special(v, K_NAN, 1); return VP_ERROR_BAD_STRING; }
        set_special(v, kind, sign);
        return kind_of(v);
    }
    char *dig = (char *)malloc(strlen(s) + 2);
    long nd = 0, nfrac = 0, ex = 0;
    int dot = 0, ok = 1, any = 0;
    for (;; s++) {
        if (isdigit((unsigned char)*s)) {
            dig[nd++] = *s;
            any = 1;
            if (dot) nfrac++;
        } else if (*s == '_' && any && isdigit((unsigned char)s[1])) {
            continue;
        } else if (*s == '.' && !dot) {
            dot = 1;
        } else break;
    }
    if (!any) ok = 0;
    if (ok && (*s == 'e' || *s == 'E')) {
        int es = 1;
        s++;
        if (*s == '+' || *s == '-') es = *s++ == '-' ? -1 : 1;
        if (!isdigit((unsigned char)*s)) ok = 0;
        while (isdigit((unsigned char)*s)) {
            if (ex < 10 * VP_EXP_LIMIT) ex = ex * 10 + (*s - '0');
            s++;
        }
        ex *= es;
    }
    while (isspace((unsigned char)*s)) s++;
    if (*s) ok = 0;
    if (!ok) {
        free(dig);
        set_special(v, K_NAN, 1);
        return VP_ERROR_BAD_STRING;
    }
    dig[nd] = 0;
    mpz_set_str(v->m, dig, 10);
    free(dig);
    v->kind = K_NUM;
    v->sign = sign;
    v->e = ex - nfrac;
    return finish(v, 0);
}

/* fmt is a fixed 5-character field: [0] sign of positives ('+' or ' ', else none), [1] 'E' or
   'F', [2] group separator, [3..4] group length (blank: no grouping). The NULL buffer call
   returns the size including the NUL. */
EXPORT int VpToString(int64_t p, const char *fmt, char *szVal)
{
    Vp *v = VP(p);
    char *ds = v->kind == K_NUM ? mpz_get_str(NULL, 10, v->m) : NULL;
    long nd = ds ? (long)strlen(ds) : 0, E = v->e + nd;
    int fixed = fmt[1] == 'F' || fmt[1] == 'f', group = 0;
    char sep = fmt[2];
    for (int i = 3; i < 5; i++)
        if (isdigit((unsigned char)fmt[i])) group = group * 10 + (fmt[i] - '0');
    long size = 64 + nd + (fixed ? labs(E) : 0);
    if (group > 0) size += size / group;
    char *out = (char *)malloc(size), *o = out;

    if (v->kind != K_NAN) {
        if (v->sign < 0) *o++ = '-';
        else if (fmt[0] == '+' || fmt[0] == ' ') *o++ = fmt[0];
    }
    if (v->kind == K_NAN) o += sprintf(o, "NaN");
    else if (v->kind == K_INF) o += sprintf(o, "Infinity");
    else if (v->kind == K_ZERO) o += sprintf(o, "0.0");
    else {
        long ip = fixed ? (E > 0 ? E : 0) : 0, k = 0, i;
        /* integer part: digits then zeros up to E */
        if (ip == 0) *o++ = '0';
        for (i = 0; i < ip; i++) *o++ = i < nd ? ds[i] : '0';
        *o++ = '.';
        /* fraction: leading zeros (F with E < 0), then the remaining digits */
        long lead = (fixed && E < 0) ? -E : 0, nfr = lead + (nd > ip ? nd - ip : 0);
        if (nfr == 0) *o++ = '0';
        for (i = 0; i < nfr; i++, k++) {
            if (group > 0 && k > 0 && k % group == 0) *o++ = sep;
            *o++ = i < lead ? '0' : ds[ip + i - lead];
        }
        if (!fixed) o += sprintf(o, "E%ld", E);
    }
    *o++ = 0;
    int len = (int)(o - out);
    if (szVal) memcpy(szVal, out, len);
    free(out);
    if (ds) {
        void (*fr)(void *, size_t);
        mp_get_memory_functions(NULL, NULL, &fr);
        fr(ds, nd + 1);
    }
    return len;
}

/* ---- arithmetic ---- */

EXPORT int VpAddSub(int64_t pc, int64_t pa, int64_t pb, int operation, int ixRound)
{
    Vp *c = VP(pc), *a = VP(pa), *b = VP(pb);
    int sb = operation < 0 ? -b->sign : b->sign;
    if (a->kind == K_NAN || b->kind == K_NAN) set_special(c, K_NAN, 1);
    else if (a->kind == K_INF && b->kind == K_INF)
        set_special(c, a->sign == sb ? K_INF : K_NAN, a->sign);
    else if (a->kind == K_INF) set_special(c, K_INF, a->sign);
    else if (b->kind == K_INF) set_special(c, K_INF, sb);
    else if (a->kind == K_ZERO && b->kind == K_ZERO)
        set_special(c, K_ZERO, a->sign < 0 && sb < 0 ? -1 : 1);
    else if (b->kind == K_ZERO) vp_copy(c, a);
    else if (a->kind == K_ZERO) { vp_copy(c, b); c->sign = sb; }
    else {
        long emin = a->e < b->e ? a->e : b->e;
        mpz_t x, y, t;
        mpz_inits(x, y, t, NULL);
        pow10z(t, a->e - emin);
        mpz_mul(x, a->m, t);
        if (a->sign < 0) mpz_neg(x, x);
        pow10z(t, b->e - emin);
        mpz_mul(y, b->m, t);
        if (sb < 0) mpz_neg(y, y);
        mpz_add(x, x, y);
        c->kind = K_NUM;
        c->sign = mpz_sgn(x) < 0 ? -1 : 1;
        mpz_abs(c->m, x);
        c->e = emin;
        mpz_clears(x, y, t, NULL);
    }
    return finish(c, ixRound);
}

EXPORT int VpMult(int64_t pc, int64_t pa, int64_t pb, int ixRound)
{
    Vp *c = VP(pc), *a = VP(pa), *b = VP(pb);
    int s = a->sign * b->sign;
    if (a->kind == K_NAN || b->kind == K_NAN) set_special(c, K_NAN, 1);
    else if (a->kind == K_INF || b->kind == K_INF)
        set_special(c, a->kind == K_ZERO || b->kind == K_ZERO ? K_NAN : K_INF, s);
    else if (a->kind == K_ZERO || b->kind == K_ZERO) set_special(c, K_ZERO, s);
    else {
        mpz_mul(c->m, a->m, b->m); /* GMP allows c to alias a or b */
        c->e = a->e + b->e;
        c->kind = K_NUM;
        c->sign = s;
    }
    return finish(c, ixRound);
}

/* c = a / b truncated to c's capacity, then rounded to ixRound digits; r = a - b * c exactly */
EXPORT int VpDivd(int64_t pc, int64_t pr, int64_t pa, int64_t pb, int ixRound)
{
    Vp *c = VP(pc), *r = VP(pr), *a = VP(pa), *b = VP(pb);
    int s = a->sign * b->sign;
    if (a->kind == K_NAN || b->kind == K_NAN || (a->kind == K_INF && b->kind == K_INF) ||
        (a->kind == K_ZERO && b->kind == K_ZERO)) {
        set_special(c, K_NAN, 1);
        set_special(r, K_NAN, 1);
    } else if (a->kind == K_INF || b->kind == K_ZERO) {
        set_special(c, K_INF, s);
        set_special(r, K_NAN, 1);
    } else if (a->kind == K_ZERO || b->kind == K_INF) {
        set_special(c, K_ZERO, s);
        vp_copy(r, a);
    } else {
        long na = ndig(a->m), nb = ndig(b->m), k = c->cap - na + nb;
        long ea = a->e, eb = b->e;
        int sa = a->sign, sb = b->sign;
        mpz_t ma, mb, n, d, t;
        mpz_init_set(ma, a->m);
        mpz_init_set(mb, b->m);
        mpz_inits(n, d, t, NULL);
        pow10z(t, labs(k));
        if (k >= 0) { mpz_mul(n, ma, t); mpz_set(d, mb); }
        else { mpz_set(n, ma); mpz_mul(d, mb, t); }
        mpz_tdiv_q(c->m, n, d);
        if (ndig(c->m) > c->cap) { mpz_tdiv_q_ui(c->m, c->m, 10); k--; }
        c->kind = K_NUM;
        c->sign = s;
        c->e = ea - eb - k;
        finish(c, ixRound);
        /* r = sa*ma*10^ea - sb*mb * c, both scaled to the smaller exponent */
        long ebc = eb + c->e, emin = ea < ebc ? ea : ebc;
        pow10z(t, ea - emin);
        mpz_mul(n, ma, t);
        if (sa < 0) mpz_neg(n, n);
        pow10z(t, ebc - emin);
        mpz_mul(d, mb, c->m);
        mpz_mul(d, d, t);
        if (sb * c->sign < 0) mpz_neg(d, d);
        mpz_sub(n, n, d);
        r->kind = K_NUM;
        r->sign = mpz_sgn(n) < 0 ? -1 : 1;
        mpz_abs(r->m, n);
        r->e = emin;
        mpz_clears(ma, mb, n, d, t, NULL);
    }
    finish(r, 0);
    return finish(c, 0);
}

/* -1, 0, 1; 999 when NaN is involved or both are infinite */
EXPORT int VpComp(int64_t pa, int64_t pb)
{
    Vp *a = VP(pa), *b = VP(pb);
    if (a->kind == K_NAN || b->kind == K_NAN || (a->kind == K_INF && b->kind == K_INF))
        return VP_COMP_UNORDERED;
    int ka = a->kind == K_ZERO ? 0 : a->sign * a->kind, kb = b->kind == K_ZERO ? 0 : b->sign * b->kind;
    if (ka != kb || a->kind != K_NUM) return ka < kb ? -1 : ka > kb ? 1 : 0;
    /* both finite, same sign: compare exponents, then aligned mantissas */
    long Ea = a->e + ndig(a->m), Eb = b->e + ndig(b->m);
    int c;
    if (Ea != Eb) c = Ea < Eb ? -1 : 1;
    else {
        long emin = a->e < b->e ? a->e : b->e;
        mpz_t x, y;
        mpz_inits(x, y, NULL);
        pow10z(x, a->e - emin);
        mpz_mul(x, x, a->m);
        pow10z(y, b->e - emin);
        mpz_mul(y, y, b->m);
        c = mpz_cmp(x, y);
        c = c < 0 ? -1 : c > 0;
        mpz_clears(x, y, NULL);
    }
    return a->sign * c;
}

/* value = 0.d1d2... (from the leading 17 digits) * 10^exponent; shifted = 1 when digits were
   left out of the double */
EXPORT VpFraction VpVtoD(int64_t p)
{
    Vp *v = VP(p);
    VpFraction f = {0.0, 0, 0};
    if (v->kind == K_NAN) f.value = 0.0 / 0.0;
    else if (v->kind == K_INF) f.value = v->sign / 0.0;
    else if (v->kind == K_ZERO) f.value = v->sign < 0 ? -0.0 : 0.0;
    else {
        char buf[24] = "0.";
        char *ds = mpz_get_str(NULL, 10, v->m);
        size_t nd = strlen(ds);
        strncpy(buf + 2, ds, 17);
        f.value = v->sign * strtod(buf, NULL);
        f.exponent = (int)(v->e + (long)nd);
        f.shifted = nd > 17;
        void (*fr)(void *, size_t);
        mp_get_memory_functions(NULL, NULL, &fr);
        fr(ds, nd + 1);
    }
    return f;
}

/* y = sqrt(x) truncated to y's capacity, then rounded to ixRound digits */
EXPORT int VpSqrt(int64_t py, int64_t px, int ixRound)
{
    Vp *y = VP(py), *x = VP(px);
    if (x->kind == K_NAN || (x->sign < 0 && x->kind != K_ZERO)) set_special(y, K_NAN, 1);
    else if (x->kind != K_NUM) set_special(y, x->kind, x->sign);
    else {
        mpz_t m, t;
        mpz_inits(m, t, NULL);
        long e = x->e;
        mpz_set(m, x->m);
        if (e % 2 != 0) { mpz_mul_ui(m, m, 10); e--; }
        long k = y->cap + 1 - ndig(m) / 2;
        if (k < 0) k = 0;
        pow10z(t, 2 * k);
        mpz_mul(m, m, t);
        mpz_sqrt(y->m, m);
        y->e = e / 2 - k;
        y->kind = K_NUM;
        y->sign = 1;
        mpz_clears(m, t, NULL);
        normalize(y);
        round_sig(y, y->cap, R_DOWN);
    }
    return finish(y, ixRound);
}
