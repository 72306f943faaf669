/* Stand-in for the Windows host (stubs/WinHost): reads and writes the state file (see state.h). */
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include "state.h"

#define ST_MAX 256
#define ST_FILE "WinHost.state"

static st_rec recs[ST_MAX];
static int nrecs;

void st_copy(char *dst, const char *src)
{
    snprintf(dst, ST_LEN, "%s", src ? src : "");
}

void st_load(void)
{
    char line[ST_FIELDS * ST_LEN];
    FILE *fp = fopen(ST_FILE, "r");
    nrecs = 0;
    if (!fp)
        return;
    while (nrecs < ST_MAX && fgets(line, sizeof line, fp)) {
        char *p = line, *tab;
        int i = 0;
        line[strcspn(line, "\r\n")] = 0;
        if (!*line)
            continue;
        memset(&recs[nrecs], 0, sizeof recs[nrecs]);
        for (; i < ST_FIELDS && p; i++, p = tab ? tab + 1 : NULL) {
            tab = strchr(p, '\t');
            if (tab)
                *tab = 0;
            st_copy(recs[nrecs].f[i], p);
        }
        nrecs++;
    }
    fclose(fp);
}

void st_save(void)
{
    FILE *fp = fopen(ST_FILE, "w");
    if (!fp)
        return;
    for (int r = 0; r < nrecs; r++) {
        int last = ST_FIELDS - 1;
        while (last > 0 && !recs[r].f[last][0])
            last--;
        for (int i = 0; i <= last; i++)
            fprintf(fp, i ? "\t%s" : "%s", recs[r].f[i]);
        fputc('\n', fp);
    }
    fclose(fp);
}

st_rec *st_find(const char *kind, const char *name)
{
    for (int r = 0; r < nrecs; r++)
        if (!strcmp(recs[r].f[0], kind) && (!name || !strcasecmp(recs[r].f[1], name)))
            return &recs[r];
    return NULL;
}

st_rec *st_add(const char *kind, const char *name)
{
    st_rec *rec = &recs[nrecs < ST_MAX ? nrecs++ : ST_MAX - 1];
    memset(rec, 0, sizeof *rec);
    st_copy(rec->f[0], kind);
    st_copy(rec->f[1], name);
    return rec;
}

st_rec *st_put(const char *kind, const char *name)
{
    st_rec *rec = st_find(kind, name);
    if (!rec)
        return st_add(kind, name);
    memset(rec->f[2], 0, sizeof rec->f - 2 * ST_LEN);
    return rec;
}

int st_count(const char *kind)
{
    int n = 0;
    for (int r = 0; r < nrecs; r++)
        n += !strcmp(recs[r].f[0], kind);
    return n;
}

st_rec *st_at(int i) { return &recs[i]; }
int st_size(void) { return nrecs; }
