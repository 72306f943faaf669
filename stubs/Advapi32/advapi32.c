/*
 * Stand-in for the Windows Credential Manager calls of advapi32.dll that 008 makes (CredReadW, CredWriteW,
 * CredFree, CredDeleteW; see README, "Stand-ins"). Credentials of the user are kept, one a line, in the file
 * credentials.txt of the user's data folder ($XDG_DATA_HOME, else ~/.local/share), as Mono's local application
 * data: type, then target, user name and blob in hex. Strings come as UTF-16, as CharSet.Unicode passes them.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct {
    int32_t Flags;
    int32_t Type;
    uint16_t *TargetName;
    uint16_t *Comment;
    int64_t LastWritten;
    int32_t CredentialBlobSize;
    uint8_t *CredentialBlob;
    int32_t Persist;
    int32_t AttributeCount;
    void *Attributes;
    uint16_t *TargetAlias;
    uint16_t *UserName;
} CREDENTIALW;

#define LINE 8192

static size_t wide_bytes(const uint16_t *s)
{
    size_t n = 0;
    while (s && s[n])
        n++;
    return n * 2;
}

static void store_path(char *path, size_t size)
{
    const char *data = getenv("XDG_DATA_HOME");
    if (data && *data)
        snprintf(path, size, "%s/credentials.txt", data);
    else
        snprintf(path, size, "%s/.local/share/credentials.txt", getenv("HOME") ? getenv("HOME") : ".");
}

static void put_hex(FILE *f, const void *data, size_t n)
{
    const uint8_t *b = data;
    size_t i;
    fputc('\t', f);
    for (i = 0; i < n; i++)
        fprintf(f, "%02x", b[i]);
}

/* The hex field number index of a line (0 = type), decoded into out; its length in bytes, or -1. */
static long field(const char *line, int index, uint8_t *out, size_t size)
{
    const char *p = line;
    size_t n = 0;
    unsigned int byte;
    while (index-- > 0 && (p = strchr(p, '\t')) != NULL)
        p++;
    if (p == NULL)
        return -1;
    while (p[0] && p[0] != '\t' && p[0] != '\n' && n < size && sscanf(p, "%2x", &byte) == 1) {
        out[n++] = (uint8_t)byte;
        p += 2;
    }
    return (long)n;
}

/* Copies the store without the credential of target and type; true when it held one. */
static int remove_credential(const uint16_t *target, int type)
{
    char path[4096], tmp[4200], line[LINE];
    uint8_t name[LINE];
    size_t bytes = wide_bytes(target);
    int found = 0;
    FILE *in, *out;
    store_path(path, sizeof path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    in = fopen(path, "r");
    if (in == NULL)
        return 0;
    out = fopen(tmp, "w");
    if (out == NULL) {
        fclose(in);
        return 0;
    }
    while (fgets(line, sizeof line, in)) {
        if (atoi(line) == type && field(line, 1, name, sizeof name) == (long)bytes && memcmp(name, target, bytes) == 0)
            found = 1;
        else
            fputs(line, out);
    }
    fclose(in);
    fclose(out);
    rename(tmp, path);
    return found;
}

int CredWriteW(const CREDENTIALW *credential, uint32_t flags)
{
    char path[4096];
    FILE *f;
    (void)flags;
    if (credential == NULL || credential->TargetName == NULL)
        return 0;
    remove_credential(credential->TargetName, credential->Type);
    store_path(path, sizeof path);
    f = fopen(path, "a");
    if (f == NULL)
        return 0;
    fprintf(f, "%d", credential->Type);
    put_hex(f, credential->TargetName, wide_bytes(credential->TargetName));
    put_hex(f, credential->UserName, wide_bytes(credential->UserName));
    put_hex(f, credential->CredentialBlob, credential->CredentialBlob ? (size_t)credential->CredentialBlobSize : 0);
    fprintf(f, "\t%d\n", credential->Persist);
    return fclose(f) == 0;
}

int CredReadW(const uint16_t *target, uint32_t type, int32_t flags, CREDENTIALW **credential)
{
    char path[4096], line[LINE];
    uint8_t name[LINE], user[LINE], blob[LINE];
    size_t bytes = wide_bytes(target);
    FILE *f;
    (void)flags;
    *credential = NULL;
    store_path(path, sizeof path);
    f = fopen(path, "r");
    if (f == NULL)
        return 0;
    while (fgets(line, sizeof line, f)) {
        long user_n, blob_n;
        const char *persist;
        CREDENTIALW *c;
        if (atoi(line) != (int)type || field(line, 1, name, sizeof name) != (long)bytes || memcmp(name, target, bytes) != 0)
            continue;
        user_n = field(line, 2, user, sizeof user);
        blob_n = field(line, 3, blob, sizeof blob);
        persist = strrchr(line, '\t');
        /* One block: the structure, then target, user name (both ending in 0) and blob. */
        c = calloc(1, sizeof *c + bytes + 2 + (size_t)user_n + 2 + (size_t)blob_n);
        if (c == NULL)
            break;
        c->Type = (int32_t)type;
        c->TargetName = (uint16_t *)(c + 1);
        memcpy(c->TargetName, target, bytes);
        c->UserName = (uint16_t *)((uint8_t *)c->TargetName + bytes + 2);
        memcpy(c->UserName, user, (size_t)user_n);
        c->CredentialBlob = (uint8_t *)c->UserName + user_n + 2;
        memcpy(c->CredentialBlob, blob, (size_t)blob_n);
        c->CredentialBlobSize = (int32_t)blob_n;
        c->Persist = persist ? atoi(persist + 1) : 0;
        *credential = c;
        fclose(f);
        return 1;
    }
    fclose(f);
    return 0;
}

int CredFree(void *buffer)
{
    free(buffer);
    return 1;
}

int CredDeleteW(const uint16_t *target, uint32_t type, int32_t flags)
{
    (void)flags;
    return remove_credential(target, (int)type);
}
