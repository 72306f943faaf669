/* Stand-in helper: the data file of a native stand-in, found beside the library that holds this code.
 * Shared by the ZALLETRA and ModelStatus stand-ins; include it after defining _GNU_SOURCE (dladdr). */
#ifndef BESIDE_H
#define BESIDE_H
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

static FILE *open_beside(const char *name)
{
    Dl_info self;
    char path[4096], *slash;
    if (!dladdr((void *)open_beside, &self) || !self.dli_fname)
        return NULL;
    snprintf(path, sizeof path, "%s", self.dli_fname);
    slash = strrchr(path, '/');
    snprintf(slash ? slash + 1 : path, sizeof path - (size_t)(slash ? slash + 1 - path : 0), "%s", name);
    return fopen(path, "r");
}
#endif
