/*
 * Stand-in for the printer calls of the vendor library ZALLETRA.dll (see README, "Stand-ins"): the
 * SNMP reads of a network printer (Printer_GetInfo_From_Address, Printer_GetMib_From_Address,
 * Printer_GetNextMib_From_Address) and the device properties of a port or a printer (getIpAddress,
 * getIconPath). The printers are devices: they answer from "NetworkPrinters.txt" beside this
 * library, one tab-separated line a record ('#' starts a comment):
 *   snmp <address> <community> <sysObjectID> <sysDescr> <sysName> <sysLocation> <hrDeviceDescr>
 *   mib <address> <OID> <value>
 *   property <device> <key> <value>     (IPAddress of a WSD port, IconPath of a printer)
 * An address without an snmp line for the community given does not answer, as an unreachable
 * printer. The SNMP calls take and give UTF-8 (CharSet.Ansi), the properties UTF-16 (Unicode).
 * Every call returns 1 on success, 0 on failure.
 */
#define _GNU_SOURCE
#include "beside.h"
#include "../WinNativeCore/devicelist.h"

#define FIELDS 8
#define LINE_SIZE 4096
#define OUT_SIZE 0xc1c /* bytes of the callers' SNMP buffers */
#define PROPERTY_SIZE 0x200 /* characters of the smaller property buffer (ipAddressWSD) */

/* The next record of this kind whose first field is key: its number of fields, 0 at the end. */
static int next_record(FILE *file, const char *kind, const char *key, char *line, char **field)
{
    while (fgets(line, LINE_SIZE, file)) {
        char *rest = line;
        int n = 0;
        line[strcspn(line, "\r\n")] = 0;
        while (n < FIELDS && rest)
            field[n++] = strsep(&rest, "\t");
        if (n >= 3 && !strcmp(field[0], kind) && !strcmp(field[1], key))
            return n;
    }
    return 0;
}

/* The first record of this kind whose next fields are key and key2: its number of fields, else 0. */
static int find(const char *kind, const char *key, const char *key2, char *line, char **field)
{
    FILE *file = key && key2 ? open_beside("NetworkPrinters.txt") : NULL;
    int n = 0;
    if (!file)
        return 0;
    while ((n = next_record(file, kind, key, line, field)) && strcmp(field[2], key2))
        ;
    fclose(file);
    return n;
}

static int reachable(const char *address, const char *community)
{
    char line[LINE_SIZE], *field[FIELDS];
    return find("snmp", address, community, line, field) >= 8;
}

/* The MAC address and the uptime are not asked for (NULL). */
int Printer_GetInfo_From_Address(const char *address, const char *community, char *macAddress, char *sysOID,
                                 char *sysDescr, char *sysName, char *sysLocation, char *hrDeviceDescr, char *sysUpTime)
{
    char line[LINE_SIZE], *field[FIELDS], *out[] = { sysOID, sysDescr, sysName, sysLocation, hrDeviceDescr };
    (void)macAddress, (void)sysUpTime;
    if (find("snmp", address, community, line, field) < 8)
        return 0;
    for (int i = 0; i < 5; i++)
        if (out[i])
            snprintf(out[i], OUT_SIZE, "%s", field[3 + i]);
    return 1;
}

static int give_value(const char *value, unsigned char *data, int *length)
{
    *length = (int)strnlen(value, OUT_SIZE);
    memcpy(data, value, (size_t)*length);
    return 1;
}

int Printer_GetMib_From_Address(const char *address, const char *community, const char *oid, unsigned char *data, int *length)
{
    char line[LINE_SIZE], *field[FIELDS];
    if (!reachable(address, community) || find("mib", address, oid, line, field) < 4)
        return 0;
    return give_value(field[3], data, length);
}

/* Compares two OIDs number by number; a prefix comes first. */
static int oid_compare(const char *a, const char *b)
{
    while (*a && *b) {
        char *end_a, *end_b;
        unsigned long x = strtoul(a, &end_a, 10), y = strtoul(b, &end_b, 10);
        if (x != y)
            return x < y ? -1 : 1;
        a = end_a + (*end_a == '.');
        b = end_b + (*end_b == '.');
    }
    return (*a != 0) - (*b != 0);
}

/* The printer's first OID after oid, with its value: one step of a walk. */
int Printer_GetNextMib_From_Address(const char *address, const char *community, const char *oid, char *oidNext,
                                    unsigned char *data, int *length)
{
    char line[LINE_SIZE], *field[FIELDS], next[LINE_SIZE] = "", value[LINE_SIZE] = "";
    FILE *file = oid && reachable(address, community) ? open_beside("NetworkPrinters.txt") : NULL;
    if (!file)
        return 0;
    while (next_record(file, "mib", address, line, field) >= 4)
        if (oid_compare(field[2], oid) > 0 && (!*next || oid_compare(field[2], next) < 0)) {
            snprintf(next, sizeof next, "%s", field[2]);
            snprintf(value, sizeof value, "%s", field[3]);
        }
    fclose(file);
    if (!*next)
        return 0;
    snprintf(oidNext, OUT_SIZE, "%s", next);
    return give_value(value, data, length);
}

/* The property key of a device (a port or a printer). */
static int get_property(const uint16_t *device, const uint16_t *key, uint16_t *value)
{
    char line[LINE_SIZE], *field[FIELDS], name[LINE_SIZE], wanted[LINE_SIZE];
    utf16_to_utf8(device, name, sizeof name);
    utf16_to_utf8(key, wanted, sizeof wanted);
    if (find("property", name, wanted, line, field) < 4)
        return 0;
    utf8_to_utf16(field[3], value, PROPERTY_SIZE);
    return 1;
}

int getIpAddress(const uint16_t *deviceName, const uint16_t *keyName, uint16_t *ipAddress)
{
    return get_property(deviceName, keyName, ipAddress);
}

int getIconPath(const uint16_t *deviceName, const uint16_t *keyName, uint16_t *iconPath)
{
    return get_property(deviceName, keyName, iconPath);
}
