/* Sytator.C++: start-up entry points (version, platform, processors) */
#include <string.h>
#include <unistd.h>
#include <stdio.h>
#include <gmp.h>
#include <fftw3.h>
#include "sytator.h"

#define SYTATOR_SOLVER_VERSION 10011

EXPORT int SytatorGetSolverVersion(void) { return SYTATOR_SOLVER_VERSION; }

/* > 0: N bits static link, <= 0: N bits dynamic link */
EXPORT int SytatorGetSolverPlatform(void) { return -(int)(sizeof(void *) * 8); }

EXPORT int SytatorGetNumOfProcessors(void) { return (int)sysconf(_SC_NPROCESSORS_ONLN); }

EXPORT int SytatorGetMaxThreds(void) { return (int)sysconf(_SC_NPROCESSORS_ONLN); }

/* the text of the libraries doing the linear algebra; returns the byte count written (no NUL) */
EXPORT int GetMklVersion(uint8_t *st, int len) {
  char text[256];
  snprintf(text, sizeof text, "Sytator.C++ native: LAPACK/LAPACKE, BLAS, %s, GMP %s", fftw_version, gmp_version);
  int n = (int)strlen(text);
  if (n > len) n = len;
  if (st) memcpy(st, text, n);
  return n;
}

int sy_write_text(const char *msg, uint8_t *buf) {
  int n = (int)strlen(msg);
  if (buf) memcpy(buf, msg, n);
  return n;
}
