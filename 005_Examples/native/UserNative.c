/* UserNative.Dll: the Examples program's own user DLL (TestNonlinearEq.cs), loaded through
   NativeDll ("OnLoad"). Sytator vectors arrive as handles and are read and written through the
   accessor table the library hands to OnLoad (sytator_user.h). */
#include <math.h>
#include <stdio.h>
#include "sytator_user.h"

#define EXPORT __attribute__((visibility("default")))

static const SytatorApi *api;

/* state 1 after load: keep the table; state 0 before unload: drop it */
EXPORT int OnLoad(int state, const SytatorApi *a) {
  if (state && (!a || a->size < (int)sizeof(SytatorApi))) return 1;
  api = state ? a : NULL;
  return 0;
}

/* logistic model residuals: f[i] = y_i - x1 / (1 + x2 exp(-x3 t_i)), (t_i, y_i) = tagComplex[i] */
EXPORT int Logistic(int64_t eq, int64_t tagInt, int64_t tagDouble, int64_t tagComplex, int64_t x, int64_t f) {
  if (!api) return -1;
  double x1 = api->GetDouble(x, 1), x2 = api->GetDouble(x, 2), x3 = api->GetDouble(x, 3);
  int n = api->Count(f);
  if (n < 0 || api->Count(tagComplex) < n) return -2;
  for (int i = 1; i <= n; i++) {
    SytatorComplex ts = api->GetComplex(tagComplex, i);
    if (api->SetDouble(f, ts.im - x1 / (1 + x2 * exp(-x3 * ts.re)), i) != 0) return -3;
  }
  return 0;
}

/* prints the text and element v of vector p; returns 1000 times that element */
EXPORT int NativeTest(const char *st, int64_t p, int v) {
  if (!api) return -1;
  double d = api->GetDouble(p, v);
  printf("NativeTest: \"%s\" p[%d]=%g\n", st, v, d);
  fflush(stdout);
  return (int)lround(1000 * d);
}
