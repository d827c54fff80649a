/* Sytator.C++: what rng.c and vsl.c share: the message head every RNG stream and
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

#endif
