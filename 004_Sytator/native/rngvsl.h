/* Sytator.C++: what rng.c, vsl.c and stat.c share: the message head every RNG stream and
   summary-statistics task starts with, read by SytatorGetBrngErrorString. */
#ifndef SYTATOR_RNGVSL_H
#define SYTATOR_RNGVSL_H
#include "sytator.h"

#define SY_RNG_MAGIC 0x52474E42u   /* "BNGR" */
#define SY_VSL_MAGIC 0x4C53564Bu   /* "KVSL" */
#define SY_MSG_LEN 512

typedef struct { uint32_t magic; char msg[SY_MSG_LEN]; } SyMsgHead;

/* message of an object (h == NULL: the calling thread's message for handle 0) */
void sy_msg_set(SyMsgHead *h, const char *fmt, ...) __attribute__((format(printf, 2, 3)));

/* summary-statistics task (vsl.c; the further estimates and task functions in stat.c) */
enum {
  P_SUM, P_MIN, P_MAX, P_MEAN, P_WEIGHT, P_R2, P_R3, P_R4, P_C2, P_C3, P_C4, P_VARC, P_KURT,
  P_SKEW, P_MNAD, P_MDAD, P_COV, P_COR, P_QORDER, P_QMAT, P_COUNT
};
typedef struct VslStat VslStat;   /* stat.c: the rows given since Compute(.., 0, ..) */
typedef struct VslTask {
  SyMsgHead h;
  int64_t data;
  int p;
  int64_t out[P_COUNT];
  /* accumulated since the last Compute(.., 0, ..), per column */
  double nobs;
  double *mean, *m2, *mn, *mx;   /* mean, sum of squared deviations, minimum, maximum */
  VslStat *st;
} VslTask;

/* stat.c: the properties it writes (input P_QORDER included), its part of Compute (after
   vsl.c's, same n) and of Free */
#define P_STAT ((1u << P_SUM) | (1u << P_R3) | (1u << P_R4) | (1u << P_C3) | (1u << P_C4) | (1u << P_VARC) | \
  (1u << P_KURT) | (1u << P_SKEW) | (1u << P_MNAD) | (1u << P_MDAD) | (1u << P_COV) | (1u << P_COR) | \
  (1u << P_QORDER) | (1u << P_QMAT))
int sy_vsl_stat_compute(VslTask *t, SyArray *a, int n);
void sy_vsl_stat_free(VslTask *t);

#endif
