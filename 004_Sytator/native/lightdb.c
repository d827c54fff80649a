/* Sytator.C++: LightDB, the keyed-record file store behind LightDB.cs (LDB_*).
   File: a 40-byte header (LdbHeader), a 256-byte user area, then the records, each key bytes
   followed by data bytes (fixed sizes), in ascending key order. The whole file is read at open,
   kept in memory and written back by LDB_Flush and LDB_Close (a read-only open never writes).
   Keys compare element by element per their type code (SYTATOR_TYPE_LIGHT_DB: 1 UBYTE, 2 SBYTE,
   3 USHORT, 4 SSHORT, 5 UINT, 6 SINT, 7 ULONG, 8 SLONG, 9 FLOAT, 10 DOUBLE, 11 COMPLEX = real then
   imaginary, 12 STRING = UTF-16 code units, zero padded). Sizes are in bytes.
   Modes: "N " new (fails if the file exists), "NT" new or truncated, "OR" read-only, "OW" writable.
   Returns: 0 ok, 1 key not found / no further record, < 0 error whose text LDB_GetMsg gives
   (Shift_JIS, no NUL). Paths come as NUL-terminated Shift_JIS bytes.
   LDB_IO_CALL: iFunc 0 add, 1 read, 2 setup (add or replace), 3 delete, 4 minimum, 5 maximum,
   6 next, 7 previous, 8 reread, 9 get field, 10 set field, 11 change; the key and data arrays hold
   sKey and sData bytes (never more is read or written; a shorter key is zero padded). Walks follow
   the key of the current record: read, add, setup, change and delete set it to their key, so next
   and previous give the neighbours of that key; with no current key next starts at the minimum and
   previous at the maximum. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdarg.h>
#include <errno.h>
#include <fcntl.h>
#include <unistd.h>
#include <iconv.h>
#include "sytator.h"

#define LDB_MAGIC 0x53594C44u
#define LDB_USER_SIZE 256
#define LDB_NOT_FOUND 1
enum { LDB_E_ARG = -1, LDB_E_OPEN = -2, LDB_E_FORMAT = -3, LDB_E_IO = -4, LDB_E_MEMORY = -5,
       LDB_E_DUP = -6, LDB_E_READONLY = -7, LDB_E_CLOSED = -8 };
enum { IO_ADD, IO_READ, IO_SETUP, IO_DELETE, IO_MIN, IO_MAX, IO_NEXT, IO_PREV, IO_REREAD,
       IO_GETFIELD, IO_SETFIELD, IO_CHANGE };

static const char LDB_ID[8] = "SYLDB01";
static const int ELEM[13] = { 0, 1, 1, 2, 2, 4, 4, 8, 8, 4, 8, 16, 2 };
static const char *TNAME[13] = { "?", "UBYTE", "SBYTE", "USHORT", "SSHORT", "UINT", "SINT",
                                 "ULONG", "SLONG", "FLOAT", "DOUBLE", "COMPLEX", "STRING" };

typedef struct {
  char id[8];
  int32_t key_type, key_size, data_type, data_size, user_size, reserved;
  int64_t count;
} LdbHeader;

typedef struct {
  uint32_t magic;
  FILE *f;                  /* NULL = closed */
  int writable, dirty, rsize, has_cur, field;
  LdbHeader h;
  uint8_t user[LDB_USER_SIZE];
  uint8_t *rec, *cur, *tmp; /* records; key of the current record; the given key, padded */
  int64_t cap;
  char *path;               /* UTF-8 */
  uint8_t msg[512];
  int msglen;
} Ldb;

#define REC(d, i) ((d)->rec + (int64_t)(i) * (d)->rsize)

static Ldb *get(int64_t h) {
  Ldb *d = (Ldb *)(intptr_t)h;
  return (d && d->magic == LDB_MAGIC) ? d : NULL;
}

/* n bytes from -> to; returns the bytes written (at most cap); a copy if iconv lacks the pair */
static size_t conv(const char *to, const char *from, const char *in, size_t n, char *out, size_t cap) {
  iconv_t cd = iconv_open(to, from);
  char *ip = (char *)in, *op = out;
  size_t il = n, ol = cap;
  if (cd == (iconv_t)-1) { n = n < cap ? n : cap; memcpy(out, in, n); return n; }
  iconv(cd, &ip, &il, &op, &ol);
  iconv_close(cd);
  return cap - ol;
}

/* sets the message (UTF-8 text converted to Shift_JIS, then the Shift_JIS path if any) */
static int fail(Ldb *d, int code, const char *path, const char *fmt, ...) {
  char u[400];
  va_list ap;
  va_start(ap, fmt);
  vsnprintf(u, sizeof u, fmt, ap);
  va_end(ap);
  size_t n = conv("CP932", "UTF-8", u, strlen(u), (char *)d->msg, sizeof d->msg);
  if (path) {
    size_t k = strlen(path);
    if (k > sizeof d->msg - n) k = sizeof d->msg - n;
    memcpy(d->msg + n, path, k);
    n += k;
  }
  d->msglen = (int)n;
  return code;
}

static int cmp_key(const Ldb *d, const uint8_t *a, const uint8_t *b) {
  int t = d->h.key_type;
  if (t == 11) t = 10;          /* complex: re, im as doubles */
  if (t == 12) t = 3;           /* string: UTF-16 units */
  int es = ELEM[t], n = d->h.key_size / es;
  for (int i = 0; i < n; i++, a += es, b += es) {
    int c = 0;
#define CMPT(T) { T x, y; memcpy(&x, a, sizeof x); memcpy(&y, b, sizeof y); c = (x > y) - (x < y); } break
    switch (t) {
    case 1: CMPT(uint8_t);
    case 2: CMPT(int8_t);
    case 3: CMPT(uint16_t);
    case 4: CMPT(int16_t);
    case 5: CMPT(uint32_t);
    case 6: CMPT(int32_t);
    case 7: CMPT(uint64_t);
    case 8: CMPT(int64_t);
    case 9: CMPT(float);
    default: CMPT(double);
    }
#undef CMPT
    if (c) return c;
  }
  return 0;
}

/* first index whose key is >= key */
static int64_t find(const Ldb *d, const uint8_t *key, int *found) {
  int64_t lo = 0, hi = d->h.count;
  while (lo < hi) {
    int64_t m = lo + (hi - lo) / 2;
    if (cmp_key(d, REC(d, m), key) < 0) lo = m + 1; else hi = m;
  }
  *found = lo < d->h.count && cmp_key(d, REC(d, lo), key) == 0;
  return lo;
}

static int bad_type(int t, int s) { return t < 1 || t > 12 || s <= 0 || s % ELEM[t]; }

static int ldb_write(Ldb *d) {
  if (!d->f || !d->writable || !d->dirty) return 0;
  int64_t bytes = d->h.count * d->rsize;
  if (fseek(d->f, 0, SEEK_SET) || fwrite(&d->h, sizeof d->h, 1, d->f) != 1
      || fwrite(d->user, LDB_USER_SIZE, 1, d->f) != 1 || (bytes && fwrite(d->rec, bytes, 1, d->f) != 1)
      || fflush(d->f) || ftruncate(fileno(d->f), (off_t)(sizeof d->h + LDB_USER_SIZE + bytes)))
    return fail(d, LDB_E_IO, NULL, "LightDB ファイルに書き込めません（%s）: %s", strerror(errno), d->path);
  d->dirty = 0;
  return 0;
}

static void ldb_close(Ldb *d) {
  if (!d->f) return;
  ldb_write(d);
  fclose(d->f);
  free(d->rec); free(d->cur); free(d->tmp); free(d->path);
  d->f = NULL; d->rec = d->cur = d->tmp = NULL; d->path = NULL;
  d->cap = 0; d->writable = d->dirty = d->has_cur = 0;
}

static void print_header(const char *path, const LdbHeader *h) {
  int kt = h->key_type >= 1 && h->key_type <= 12 ? h->key_type : 0;
  int dt = h->data_type >= 1 && h->data_type <= 12 ? h->data_type : 0;
  printf("LightDB %s: key %s x%d (%d bytes), data %s x%d (%d bytes), user area %d bytes, %lld records\n",
         path, TNAME[kt], kt ? h->key_size / ELEM[kt] : 0, h->key_size, TNAME[dt], dt ? h->data_size / ELEM[dt] : 0,
         h->data_size, h->user_size, (long long)h->count);
}

static void print_key(const Ldb *d, const uint8_t *k) {
  int t = d->h.key_type, es = ELEM[t], n = d->h.key_size / es;
  if (t == 12) {
    int u = 0;
    while (u < n && (k[2 * u] || k[2 * u + 1])) u++;
    char s[1024];
    size_t m = conv("UTF-8", "UTF-16LE", (const char *)k, 2 * u, s, sizeof s - 1);
    s[m] = 0;
    printf("\"%s\"", s);
    return;
  }
  for (int i = 0; i < n; i++, k += es) {
    union { uint8_t b[16]; uint8_t u8; int8_t i8; uint16_t u16; int16_t i16; uint32_t u32; int32_t i32;
            uint64_t u64; int64_t i64; float f; double x[2]; } v;
    memcpy(v.b, k, es);
    if (i) printf(" ");
    switch (t) {
    case 1: printf("%u", v.u8); break;
    case 2: printf("%d", v.i8); break;
    case 3: printf("%u", v.u16); break;
    case 4: printf("%d", v.i16); break;
    case 5: printf("%u", v.u32); break;
    case 6: printf("%d", v.i32); break;
    case 7: printf("%llu", (unsigned long long)v.u64); break;
    case 8: printf("%lld", (long long)v.i64); break;
    case 9: printf("%.9g", v.f); break;
    case 10: printf("%.17g", v.x[0]); break;
    default: printf("(%.17g,%.17g)", v.x[0], v.x[1]); break;
    }
  }
}

EXPORT int64_t LDB_Alloc(void) {
  Ldb *d = calloc(1, sizeof(Ldb));
  if (!d) return 0;
  d->magic = LDB_MAGIC;
  return (int64_t)(intptr_t)d;
}

EXPORT void LDB_Free(int64_t p) {
  Ldb *d = get(p);
  if (!d) return;
  ldb_close(d);
  d->magic = 0;
  free(d);
}

EXPORT void LDB_Close(int64_t db) {
  Ldb *d = get(db);
  if (d) ldb_close(d);
}

EXPORT void LDB_Flush(int64_t p) {
  Ldb *d = get(p);
  if (d) ldb_write(d);
}

EXPORT int LDB_GetMsg(int64_t p, uint8_t *sz, int cb) {
  Ldb *d = get(p);
  if (!d) return 0;
  int n = d->msglen < cb ? d->msglen : (cb > 0 ? cb : 0);
  if (sz) memcpy(sz, d->msg, n);
  return n;
}

EXPORT int LDB_GetFieldOffset(int64_t p) {
  Ldb *d = get(p);
  return d ? d->field : 0;
}

EXPORT void LDB_SetFieldOffset(int64_t p, int i) {
  Ldb *d = get(p);
  if (d && i >= 0) d->field = i;
}

/* io 1 write cb bytes, 2 read cb bytes (at most the area), 3 the area's size */
EXPORT int LDB_UserArea(int64_t db, uint8_t *pbytes, int cb, int io) {
  Ldb *d = get(db);
  if (!d) return LDB_E_ARG;
  if (!d->f) return fail(d, LDB_E_CLOSED, NULL, "LightDB ファイルはオープンされていません。");
  if (io == 3) return LDB_USER_SIZE;
  if (cb < 0 || (cb > 0 && !pbytes)) return fail(d, LDB_E_ARG, NULL, "ユーザー領域のバッファーが正しくありません。");
  if (io == 2) {
    int n = cb < LDB_USER_SIZE ? cb : LDB_USER_SIZE;
    memcpy(pbytes, d->user, n);
    return n;
  }
  if (io != 1) return fail(d, LDB_E_ARG, NULL, "ユーザー領域の処理番号 %d は使用できません。", io);
  if (!d->writable) return fail(d, LDB_E_READONLY, NULL, "LightDB ファイルは読み込み専用でオープンされています。");
  if (cb > LDB_USER_SIZE)
    return fail(d, LDB_E_ARG, NULL, "ユーザー領域（%d バイト）を超える %d バイトは書き込めません。", LDB_USER_SIZE, cb);
  memcpy(d->user, pbytes, cb);
  d->dirty = 1;
  return cb;
}

EXPORT int LDB_Open(int64_t db, const uint8_t *szPath, const uint8_t *szMode,
                    int fKeyType, int sKey, int fDataType, int sData, int nItems, int nPagesCached) {
  Ldb *d = get(db);
  if (!d) return LDB_E_ARG;
  ldb_close(d);
  (void)nItems; (void)nPagesCached;
  if (!szPath || !szMode) return fail(d, LDB_E_ARG, NULL, "ファイル名またはオープンモードが指定されていません。");
  const char *sp = (const char *)szPath;
  char m0 = (char)szMode[0], m1 = (char)szMode[1];
  int create = m0 == 'N' && (m1 == ' ' || m1 == 'T'), writable = create || (m0 == 'O' && m1 == 'W');
  if (!create && !(m0 == 'O' && (m1 == 'R' || m1 == 'W')))
    return fail(d, LDB_E_ARG, NULL, "オープンモード \"%c%c\" は使用できません。", m0, m1);
  if (bad_type(fKeyType, sKey) || bad_type(fDataType, sData))
    return fail(d, LDB_E_ARG, NULL, "キー・データの型または大きさが正しくありません（キー型 %d, %d バイト, データ型 %d, %d バイト）。",
                fKeyType, sKey, fDataType, sData);
  char up[4096];
  size_t n = conv("UTF-8", "CP932", sp, strlen(sp), up, sizeof up - 1);
  up[n] = 0;
  int fd = create ? open(up, O_RDWR | O_CREAT | (m1 == 'T' ? O_TRUNC : O_EXCL), 0666) : open(up, writable ? O_RDWR : O_RDONLY);
  if (fd < 0) {
    if (errno == ENOENT) return fail(d, LDB_E_OPEN, sp, "LightDB ファイルが見つかりません: ");
    if (errno == EEXIST) return fail(d, LDB_E_OPEN, sp, "LightDB ファイルは既に存在します: ");
    return fail(d, LDB_E_OPEN, sp, "LightDB ファイルを開けません（%s）: ", strerror(errno));
  }
  FILE *f = fdopen(fd, writable ? "r+b" : "rb");
  LdbHeader h;
  memset(&h, 0, sizeof h);
  memset(d->user, 0, LDB_USER_SIZE);
  if (create) {
    memcpy(h.id, LDB_ID, 8);
    h.key_type = fKeyType; h.key_size = sKey; h.data_type = fDataType; h.data_size = sData;
    h.user_size = LDB_USER_SIZE;
  } else {
    if (fread(&h, sizeof h, 1, f) != 1 || memcmp(h.id, LDB_ID, 8) || h.user_size != LDB_USER_SIZE || h.count < 0) {
      fclose(f);
      return fail(d, LDB_E_FORMAT, sp, "LightDB ファイルではありません: ");
    }
    if (h.key_type != fKeyType || h.key_size != sKey || h.data_type != fDataType || h.data_size != sData) {
      fclose(f);
      return fail(d, LDB_E_FORMAT, NULL, "キー・データの型または大きさがファイル（キー型 %d, %d バイト, データ型 %d, %d バイト）と一致しません: %s",
                  h.key_type, h.key_size, h.data_type, h.data_size, up);
    }
  }
  d->h = h;
  d->rsize = sKey + sData;
  d->cap = h.count > 64 ? h.count : 64;
  d->rec = malloc(d->cap * d->rsize);
  d->cur = malloc(sKey);
  d->tmp = malloc(sKey);
  d->path = strdup(up);
  d->f = f;
  d->writable = writable;
  if (!d->rec || !d->cur || !d->tmp || !d->path) {
    d->writable = 0;
    ldb_close(d);
    return fail(d, LDB_E_MEMORY, NULL, "メモリーが不足して LightDB ファイルを開けません。");
  }
  if (create) {
    d->dirty = 1;
    int r = ldb_write(d);
    if (r < 0) { d->dirty = 0; ldb_close(d); }
    return r;
  }
  if (fread(d->user, LDB_USER_SIZE, 1, f) != 1 || (h.count && fread(d->rec, h.count * d->rsize, 1, f) != 1)) {
    d->writable = 0;
    ldb_close(d);
    return fail(d, LDB_E_FORMAT, sp, "LightDB ファイルが壊れています（レコードが足りません）: ");
  }
  return 0;
}

EXPORT int LDB_IO_CALL(int iFunc, int64_t db, void *pKey, int sKey, void *pData, int sData) {
  Ldb *d = get(db);
  if (!d) return LDB_E_ARG;
  if (!d->f) return fail(d, LDB_E_CLOSED, NULL, "LightDB ファイルはオープンされていません。");
  int ks = d->h.key_size, ds = d->h.data_size;
  int kn = pKey && sKey > 0 ? (sKey < ks ? sKey : ks) : 0;
  int dn = pData && sData > 0 ? (sData < ds ? sData : ds) : 0;
  int change = iFunc == IO_ADD || iFunc == IO_SETUP || iFunc == IO_DELETE || iFunc == IO_SETFIELD || iFunc == IO_CHANGE;
  if (change && !d->writable) return fail(d, LDB_E_READONLY, NULL, "LightDB ファイルは読み込み専用でオープンされています。");
  uint8_t *key = d->tmp, *r;
  memset(key, 0, ks);
  if (kn) memcpy(key, pKey, kn);
  int found;
  int64_t i;
  switch (iFunc) {
  case IO_ADD: case IO_SETUP: case IO_CHANGE:
    i = find(d, key, &found);
    memcpy(d->cur, key, ks); d->has_cur = 1;
    if (found && iFunc == IO_ADD) return fail(d, LDB_E_DUP, NULL, "同じキーのレコードが既に登録されています。");
    if (!found && iFunc == IO_CHANGE) return LDB_NOT_FOUND;
    if (!found) {
      if (d->h.count == d->cap) {
        uint8_t *p = realloc(d->rec, 2 * d->cap * d->rsize);
        if (!p) return fail(d, LDB_E_MEMORY, NULL, "メモリーが不足してレコードを追加できません。");
        d->rec = p; d->cap *= 2;
      }
      memmove(REC(d, i + 1), REC(d, i), (d->h.count - i) * d->rsize);
      d->h.count++;
      memcpy(REC(d, i), key, ks);
    }
    r = REC(d, i) + ks;
    memset(r, 0, ds);
    if (dn) memcpy(r, pData, dn);
    d->dirty = 1;
    return 0;
  case IO_READ: case IO_GETFIELD: case IO_SETFIELD: case IO_DELETE:
    i = find(d, key, &found);
    memcpy(d->cur, key, ks); d->has_cur = 1;
    if (!found) return LDB_NOT_FOUND;
    r = REC(d, i) + ks;
    if (iFunc == IO_READ) { if (dn) memcpy(pData, r, dn); return 0; }
    if (iFunc == IO_DELETE) {
      memmove(REC(d, i), REC(d, i + 1), (d->h.count - i - 1) * d->rsize);
      d->h.count--;
      d->dirty = 1;
      return 0;
    }
    if (d->field >= ds) return fail(d, LDB_E_ARG, NULL, "フィールド位置 %d バイトがデータ（%d バイト）の範囲外です。", d->field, ds);
    dn = pData && sData > 0 ? (sData < ds - d->field ? sData : ds - d->field) : 0;
    if (iFunc == IO_GETFIELD) { if (dn) memcpy(pData, r + d->field, dn); return 0; }
    if (dn) memcpy(r + d->field, pData, dn);
    d->dirty = 1;
    return 0;
  case IO_MIN: case IO_MAX:
    if (d->h.count == 0) return LDB_NOT_FOUND;
    i = iFunc == IO_MIN ? 0 : d->h.count - 1;
    break;
  case IO_NEXT:
    i = 0;
    if (d->has_cur) { i = find(d, d->cur, &found); if (found) i++; }
    if (i >= d->h.count) return LDB_NOT_FOUND;
    break;
  case IO_PREV:
    i = d->has_cur ? find(d, d->cur, &found) - 1 : d->h.count - 1;
    if (i < 0) return LDB_NOT_FOUND;
    break;
  case IO_REREAD:
    if (!d->has_cur) return LDB_NOT_FOUND;
    i = find(d, d->cur, &found);
    if (!found) return LDB_NOT_FOUND;
    break;
  default:
    return fail(d, LDB_E_ARG, NULL, "LightDB の処理番号 %d は使用できません。", iFunc);
  }
  r = REC(d, i);
  memcpy(d->cur, r, ks); d->has_cur = 1;
  if (kn) memcpy(pKey, r, kn);
  if (dn) memcpy(pData, r + ks, dn);
  return 0;
}

/* checks the key order; detail also prints the header and every key */
EXPORT void LDB_Verify(int64_t p, int detail) {
  Ldb *d = get(p);
  if (!d || !d->f) return;
  int64_t bad = 0;
  if (detail) print_header(d->path, &d->h);
  for (int64_t i = 0; i < d->h.count; i++) {
    int wrong = i > 0 && cmp_key(d, REC(d, i - 1), REC(d, i)) >= 0;
    bad += wrong;
    if (detail || wrong) {
      printf("  %lld: ", (long long)i + 1);
      print_key(d, REC(d, i));
      printf(wrong ? "  <- not above the previous key\n" : "\n");
    }
  }
  printf("LightDB verify %s: %lld records, %s\n", d->path, (long long)d->h.count, bad ? "NG" : "OK");
  fflush(stdout);
}

EXPORT void LDB_DumpHeader(const char *szPath) {
  LdbHeader h;
  FILE *f = szPath ? fopen(szPath, "rb") : NULL;
  int ok = f && fread(&h, sizeof h, 1, f) == 1 && !memcmp(h.id, LDB_ID, 8);
  if (f) fclose(f);
  if (ok) print_header(szPath, &h);
  else printf("LightDB %s: no LightDB header\n", szPath ? szPath : "(null)");
  fflush(stdout);
}
