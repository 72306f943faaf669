/* Stand-in for the Windows host (stubs/WinHost): the host's state file.
   What Windows would do to the machine (ports, printers, drivers, the default printer, driver data,
   scanners, firewall ports, services) is kept as tab-separated lines in "WinHost.state" in the
   current folder: field 0 is the kind, field 1 the name; a run or a test reads it back. */
#ifndef WINHOST_STATE_H
#define WINHOST_STATE_H

#define ST_FIELDS 7
#define ST_LEN 260

typedef struct { char f[ST_FIELDS][ST_LEN]; } st_rec;

void st_load(void);
void st_save(void);
/* The first record of this kind whose name (field 1) matches, ignoring case (name NULL: the first
   of this kind); NULL if none. */
st_rec *st_find(const char *kind, const char *name);
/* A new record of this kind and name at the end. */
st_rec *st_add(const char *kind, const char *name);
/* The record of this kind and name with its other fields cleared, added if there is none. */
st_rec *st_put(const char *kind, const char *name);
int st_count(const char *kind);
st_rec *st_at(int i);
int st_size(void);
void st_copy(char *dst, const char *src);

#endif
