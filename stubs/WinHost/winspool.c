/* Stand-in for winspool.drv, the Windows print spooler (stubs/WinHost): the calls that
   PrtDrvInst.PrtDrvHandler makes. Ports, installed drivers, printers, the default printer and the
   printers' driver data are lines of the host's state file (state.h), where a run or a test reads
   them back. A USB port exists only where the state file already names it ("port<TAB>USB001"). */
#define _GNU_SOURCE /* strcasestr */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include "state.h"

#define ERROR_ALREADY_EXISTS 183
#define E_FILE_NOT_FOUND 0x80070002
#define E_UNKNOWN_PRINTER_DRIVER 0x80070705
#define REG_SZ 1

typedef struct {
    char *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment, *pLocation;
    void *pDevMode;
    char *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
    void *pSecurityDescriptor;
    uint32_t Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
} PRINTER_INFO_2;

typedef struct {
    uint16_t sztPortName[64];
    uint32_t dwVersion, dwProtocol, cbSize, dwReserved;
    uint16_t sztHostAddress[49], sztSNMPCommunity[33];
    uint32_t dwDoubleSpool;
    uint16_t sztQueue[33], sztIPAddress[16];
    uint8_t Reserved[540];
    uint32_t dwPortNumber, dwSNMPEnabled, dwSNMPDevIndex;
} PORT_DATA_1;

/* A handle: the printer's name, or the port monitor's for ",XcvMonitor <name>". */
typedef struct { char name[ST_LEN]; } handle;

/* printer record fields: 1 name, 2 driver, 3 port, 4 share name, 5 attributes */
enum { P_NAME = 1, P_DRIVER, P_PORT, P_SHARE, P_ATTR };

static void from_utf16(char *out, const uint16_t *in, int max)
{
    int i = 0;
    for (; i < max - 1 && in[i]; i++)
        out[i] = in[i] < 128 ? (char)in[i] : '?';
    out[i] = 0;
}

int OpenPrinter(const char *name, handle **ph, void *defaults)
{
    st_load();
    if (!name || (strncmp(name, ",XcvMonitor ", 12) && !st_find("printer", name)))
        return 0;
    *ph = calloc(1, sizeof(handle));
    st_copy((*ph)->name, name);
    return 1;
}

int ClosePrinter(handle *h)
{
    free(h);
    return 1;
}

int XcvDataW(handle *h, const uint16_t *dataName, PORT_DATA_1 *in, uint32_t cbIn,
             void *out, uint32_t cbOut, uint32_t *needed, uint32_t *status)
{
    char command[32], port[64], host[64];
    st_rec *rec;
    from_utf16(command, dataName, sizeof command);
    *needed = 0;
    if (strcmp(command, "AddPort") || cbIn < sizeof(PORT_DATA_1))
        return 0;
    from_utf16(port, in->sztPortName, sizeof port);
    from_utf16(host, in->sztHostAddress, sizeof host);
    st_load();
    if (st_find("port", port)) {
        *status = ERROR_ALREADY_EXISTS;
        return 1;
    }
    rec = st_put("port", port);
    st_copy(rec->f[2], host);
    snprintf(rec->f[3], ST_LEN, "%u", in->dwPortNumber);
    st_save();
    *status = 0;
    return 1;
}

/* Fills one PRINTER_INFO_2 from a printer record, its strings taken from *strings. */
static void fill(PRINTER_INFO_2 *info, st_rec *rec, char **strings)
{
    const int fields[] = { P_NAME, P_SHARE, P_PORT, P_DRIVER };
    char **targets[] = { &info->pPrinterName, &info->pShareName, &info->pPortName, &info->pDriverName };
    memset(info, 0, sizeof *info);
    for (int i = 0; i < 4; i++) {
        *targets[i] = strcpy(*strings, rec->f[fields[i]]);
        *strings += strlen(rec->f[fields[i]]) + 1;
    }
    info->Attributes = (uint32_t)strtoul(rec->f[P_ATTR], NULL, 10);
}

static uint32_t size_of(st_rec *rec)
{
    return sizeof(PRINTER_INFO_2) + strlen(rec->f[P_NAME]) + strlen(rec->f[P_SHARE]) +
           strlen(rec->f[P_PORT]) + strlen(rec->f[P_DRIVER]) + 4;
}

int EnumPrinters(uint32_t flags, const char *name, uint32_t level, uint8_t *buf, uint32_t cb,
                 uint32_t *needed, uint32_t *returned)
{
    uint32_t size = 0, n = 0;
    char *strings;
    st_load();
    for (int i = 0; i < st_size(); i++)
        if (!strcmp(st_at(i)->f[0], "printer"))
            size += size_of(st_at(i)), n++;
    *needed = size;
    *returned = 0;
    if (level != 2 || cb < size)
        return n == 0;
    strings = (char *)buf + n * sizeof(PRINTER_INFO_2);
    for (int i = 0; i < st_size(); i++)
        if (!strcmp(st_at(i)->f[0], "printer"))
            fill((PRINTER_INFO_2 *)buf + (*returned)++, st_at(i), &strings);
    return 1;
}

int GetPrinter(handle *h, uint32_t level, uint8_t *buf, uint32_t cb, uint32_t *needed)
{
    st_rec *rec;
    char *strings;
    st_load();
    rec = st_find("printer", h->name);
    if (!rec || level != 2)
        return 0;
    *needed = size_of(rec);
    if (cb < *needed)
        return 0;
    strings = (char *)buf + sizeof(PRINTER_INFO_2);
    fill((PRINTER_INFO_2 *)buf, rec, &strings);
    return 1;
}

/* Level 2 renames the printer; its default-printer and driver-data lines follow the new name. */
int SetPrinter(handle *h, uint32_t level, PRINTER_INFO_2 *info, uint32_t command)
{
    st_load();
    if (level != 2 || !info || !info->pPrinterName || !st_find("printer", h->name) ||
        (strcasecmp(h->name, info->pPrinterName) && st_find("printer", info->pPrinterName)))
        return 0;
    for (int i = 0; i < st_size(); i++) {
        st_rec *rec = st_at(i);
        if ((!strcmp(rec->f[0], "printer") || !strcmp(rec->f[0], "default") || !strcmp(rec->f[0], "data")) &&
            !strcasecmp(rec->f[1], h->name))
            st_copy(rec->f[1], info->pPrinterName);
    }
    st_copy(h->name, info->pPrinterName);
    st_save();
    return 1;
}

uint32_t UploadPrinterDriverPackage(const char *server, const char *inf, const char *env, uint32_t flags,
                                    void *hwnd, char *destInf, uint32_t *cchDestInf)
{
    FILE *fp = inf ? fopen(inf, "r") : NULL;
    if (!fp)
        return E_FILE_NOT_FOUND;
    fclose(fp);
    snprintf(destInf, *cchDestInf, "%s", inf);
    *cchDestInf = (uint32_t)strlen(destInf) + 1;
    return 0;
}

/* Installs a driver that the INF names (in quotes, as INF model lines do). */
uint32_t InstallPrinterDriverFromPackage(const char *server, const char *inf, const char *driver,
                                         const char *env, uint32_t flags)
{
    char line[1024], quoted[ST_LEN + 2];
    int found = 0;
    FILE *fp = fopen(inf, "r");
    st_rec *rec;
    if (!fp)
        return E_FILE_NOT_FOUND;
    snprintf(quoted, sizeof quoted, "\"%s\"", driver);
    while (!found && fgets(line, sizeof line, fp))
        found = strcasestr(line, quoted) != NULL;
    fclose(fp);
    if (!found)
        return E_UNKNOWN_PRINTER_DRIVER;
    st_load();
    rec = st_put("driver", driver);
    st_copy(rec->f[2], inf);
    st_save();
    return 0;
}

handle *AddPrinter(const char *server, uint32_t level, PRINTER_INFO_2 *info)
{
    st_rec *rec;
    handle *h;
    st_load();
    if (level != 2 || !info->pPrinterName || st_find("printer", info->pPrinterName) ||
        !st_find("driver", info->pDriverName) || !st_find("port", info->pPortName))
        return NULL;
    rec = st_put("printer", info->pPrinterName);
    st_copy(rec->f[P_DRIVER], info->pDriverName);
    st_copy(rec->f[P_PORT], info->pPortName);
    st_copy(rec->f[P_SHARE], info->pShareName);
    snprintf(rec->f[P_ATTR], ST_LEN, "%u", info->Attributes);
    st_save();
    h = calloc(1, sizeof(handle));
    st_copy(h->name, info->pPrinterName);
    return h;
}

/* Driver data: "data<TAB>printer<TAB>value name<TAB>value" (REG_SZ as text, REG_DWORD as a number). */
uint32_t SetPrinterData(handle *h, const char *valueName, uint32_t type, const uint8_t *data, uint32_t cb)
{
    char value[ST_LEN];
    st_rec *rec = NULL;
    if (type == REG_SZ)
        from_utf16(value, (const uint16_t *)data, cb / 2 < ST_LEN ? cb / 2 + 1 : ST_LEN);
    else
        snprintf(value, sizeof value, "%u", cb >= 4 ? *(const uint32_t *)data : 0);
    st_load();
    for (int i = 0; i < st_size() && !rec; i++)
        if (!strcmp(st_at(i)->f[0], "data") && !strcasecmp(st_at(i)->f[1], h->name) &&
            !strcasecmp(st_at(i)->f[2], valueName))
            rec = st_at(i);
    if (!rec)
        rec = st_add("data", h->name);
    st_copy(rec->f[2], valueName);
    st_copy(rec->f[3], value);
    st_save();
    return 0;
}

int SetDefaultPrinter(const char *name)
{
    st_rec *rec;
    st_load();
    if (!name || !st_find("printer", name))
        return 0;
    rec = st_find("default", NULL);
    if (rec)
        st_copy(rec->f[1], name);
    else
        st_add("default", name);
    st_save();
    return 1;
}
