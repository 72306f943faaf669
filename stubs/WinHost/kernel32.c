/* Stand-in for kernel32.dll (stubs/WinHost): the private-profile (INI file) functions that
   SetupCommonLib.IniFile calls, which really read and write the file, and the WOW64 file-system
   redirection pair that ScnDrvInst calls (Linux has no redirection: nothing to switch). */
#include <ctype.h>
#include <pthread.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

#define INI_LINES 1024
#define INI_LEN 1024

static char ini[INI_LINES][INI_LEN];
static int nini;
/* One file in memory at a time: callers on several threads take turns. */
static pthread_mutex_t ini_lock = PTHREAD_MUTEX_INITIALIZER;

static void ini_load(const char *file)
{
    FILE *fp = fopen(file, "r");
    nini = 0;
    if (!fp)
        return;
    while (nini < INI_LINES && fgets(ini[nini], INI_LEN, fp))
        ini[nini][strcspn(ini[nini], "\r\n")] = 0, nini++;
    fclose(fp);
}

/* Copies s without its surrounding blanks into out. */
static void trim(char *out, const char *s, size_t n)
{
    while (n && isspace((unsigned char)*s))
        s++, n--;
    while (n && isspace((unsigned char)s[n - 1]))
        n--;
    memcpy(out, s, n);
    out[n] = 0;
}

/* 1 if line i is the header of the section (NULL: any section). */
static int is_section(int i, const char *section)
{
    char name[INI_LEN];
    const char *s = ini[i] + strspn(ini[i], " \t"), *end = strchr(s, ']');
    if (*s != '[' || !end)
        return 0;
    trim(name, s + 1, end - s - 1);
    return !section || !strcasecmp(name, section);
}

/* The line of key in section, or -1; *last gets the section's last line (-1: no section). */
static int find_key(const char *section, const char *key, int *last)
{
    char name[INI_LEN];
    int in = 0;
    *last = -1;
    for (int i = 0; i < nini; i++) {
        if (is_section(i, NULL)) {
            in = is_section(i, section);
            if (in)
                *last = i;
            continue;
        }
        if (!in)
            continue;
        *last = i;
        const char *eq = strchr(ini[i], '=');
        if (!eq)
            continue;
        trim(name, ini[i], eq - ini[i]);
        if (!strcasecmp(name, key))
            return i;
    }
    return -1;
}

static int get_profile(const char *section, const char *key, const char *def,
                       char *buf, int size, const char *file)
{
    char value[INI_LEN];
    int last, i;
    ini_load(file);
    i = find_key(section, key, &last);
    if (i < 0) {
        trim(value, def ? def : "", def ? strlen(def) : 0);
    } else {
        const char *eq = strchr(ini[i], '=') + 1;
        size_t n;
        trim(value, eq, strlen(eq));
        n = strlen(value);
        if (n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0])
            memmove(value, value + 1, n - 2), value[n - 2] = 0;
    }
    if (size <= 0)
        return 0;
    snprintf(buf, size, "%s", value);
    return (int)strlen(buf);
}

static int write_profile(const char *section, const char *key, const char *value, const char *file)
{
    int last, i, at;
    FILE *fp;
    ini_load(file);
    i = find_key(section, key, &last);
    if (i >= 0) {
        if (!value) { /* a NULL value deletes the key */
            memmove(ini[i], ini[i + 1], (size_t)(nini - i - 1) * INI_LEN);
            nini--;
        } else {
            snprintf(ini[i], INI_LEN, "%s=%s", key, value);
        }
    } else if (value && nini + 2 <= INI_LINES) {
        if (last < 0) {
            snprintf(ini[nini++], INI_LEN, "[%s]", section);
            last = nini - 1;
        }
        at = last + 1;
        memmove(ini[at + 1], ini[at], (size_t)(nini - at) * INI_LEN);
        snprintf(ini[at], INI_LEN, "%s=%s", key, value);
        nini++;
    }
    fp = fopen(file, "w");
    if (!fp)
        return 0;
    for (i = 0; i < nini; i++)
        fprintf(fp, "%s\r\n", ini[i]);
    fclose(fp);
    return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *buf, int size, const char *file)
{
    int n;
    pthread_mutex_lock(&ini_lock);
    n = get_profile(section, key, def, buf, size, file);
    pthread_mutex_unlock(&ini_lock);
    return n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    int done;
    pthread_mutex_lock(&ini_lock);
    done = write_profile(section, key, value, file);
    pthread_mutex_unlock(&ini_lock);
    return done;
}

int Wow64DisableWow64FsRedirection(void **old)
{
    *old = NULL;
    return 1;
}

int Wow64RevertWow64FsRedirection(void *old)
{
    return 1;
}
