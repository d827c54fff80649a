/* libkernel32.so: a stand-in for the Windows API kernel32 functions that NativeDll.cs imports
   (LoadLibrary, GetProcAddress, FreeLibrary), over dlopen/dlsym/dlclose. Sytator.dll.config maps
   "kernel32" to this library on non-Windows systems. A bare file name is looked for first in the
   program's folder (where this library is copied, next to the assemblies), as Windows does, then
   by the system's search (LD_LIBRARY_PATH, ...) and in the current folder. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <limits.h>
#include <stdio.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

static void *open_in(const char *dir, size_t len, const char *name) {
  char path[PATH_MAX];
  if (snprintf(path, sizeof path, "%.*s/%s", (int)len, dir, name) >= (int)sizeof path) return NULL;
  return dlopen(path, RTLD_NOW);
}

EXPORT void *LoadLibrary(const char *name) {
  if (!name || !*name) return NULL;
  if (strchr(name, '/')) return dlopen(name, RTLD_NOW);
  Dl_info info;
  void *h = NULL;
  if (dladdr((void *)LoadLibrary, &info) && info.dli_fname) {
    const char *slash = strrchr(info.dli_fname, '/');
    if (slash) h = open_in(info.dli_fname, (size_t)(slash - info.dli_fname), name);
  }
  if (!h) h = dlopen(name, RTLD_NOW);
  if (!h) h = open_in(".", 1, name);
  return h;
}

EXPORT void *GetProcAddress(void *module, const char *name) {
  return module && name ? dlsym(module, name) : NULL;
}

/* BOOL: nonzero on success */
EXPORT int FreeLibrary(void *module) {
  return module && dlclose(module) == 0;
}
