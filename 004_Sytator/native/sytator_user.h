/* Sytator.C++: what a user's native DLL (NativeDll.cs) sees of the library.
   SytatorInitNativeDll(p, state) calls the DLL's init function p as
     int init(int state, const SytatorApi *api)      state 1 after load, 0 before unload
   and the DLL reads and writes Sytator vectors through the accessor table it is handed, so it
   needs no link to the library: every vector arrives as its 64-bit handle (as C# passes
   v.SytatorHandle), elements are 1-based like the C# indexers. The table stays valid while the
   library is loaded.
   A function for NonlinearEquations("name", dll) has the form
     int name(int64_t eq, int64_t tagInt, int64_t tagDouble, int64_t tagComplex, int64_t x, int64_t f)
   (the handles of the NonlinearEquations context, its TagInt/TagDouble/TagComplex, 0 when unset,
   the unknowns x and the function values f to fill); it returns 0, or < 0 for a user error. */
#ifndef SYTATOR_USER_H
#define SYTATOR_USER_H
#include <stdint.h>

typedef struct { double re, im; } SytatorComplex;

typedef struct SytatorApi {
  int size;                                             /* sizeof(SytatorApi) */
  int version;                                          /* solver version (10011) */
  int index_base;                                       /* 1 */
  int (*Count)(int64_t h);                              /* logical length; < 0 if h is no vector */
  double (*GetDouble)(int64_t h, int i);                /* 0 outside the vector */
  int (*SetDouble)(int64_t h, double v, int i);         /* 0 ok, < 0 error code of _Sytator */
  SytatorComplex (*GetComplex)(int64_t h, int i);
  int (*SetComplex)(int64_t h, SytatorComplex v, int i);
  int (*GetInt)(int64_t h, int i);
  int (*SetInt)(int64_t h, int v, int i);
} SytatorApi;

typedef int (*SytatorInitFunc)(int state, const SytatorApi *api);
typedef int (*SytatorEquationsFunc)(int64_t eq, int64_t tagInt, int64_t tagDouble, int64_t tagComplex,
                                    int64_t x, int64_t f);

#endif
