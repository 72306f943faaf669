/* Stand-in for kernel32.dll (stubs/WinHost): the loader calls through which 008 reaches a printer
   model's own library ("dlls\<vendorDLL>" beside the program): LoadLibrary (the path's backslashes
   turned into slashes), GetProcAddress and FreeLibrary, over dlopen, dlsym and dlclose. */
#include <dlfcn.h>
#include <stdio.h>

void *LoadLibrary(const char *file)
{
    char path[4096];
    int i = 0;
    for (; file && file[i] && i < (int)sizeof path - 1; i++)
        path[i] = file[i] == '\\' ? '/' : file[i];
    path[i] = 0;
    return i ? dlopen(path, RTLD_NOW | RTLD_LOCAL) : NULL;
}

void *GetProcAddress(void *module, const char *name)
{
    return module && name ? dlsym(module, name) : NULL;
}

int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
