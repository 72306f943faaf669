/* Stand-in helper: the WIA devices of this machine, read from the device list named by
 * WIA_DEVICE_LIST (UTF-8 text, one device a line: id<TAB>name<TAB>description<TAB>driver version;
 * lines starting with '#' are skipped). Shared by the WinNativeCore and DLDPHUTS stand-ins. */
#ifndef DEVICELIST_H
#define DEVICELIST_H
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DEVICE_FIELD_SIZE 512

typedef struct {
    char name[DEVICE_FIELD_SIZE];
    char description[DEVICE_FIELD_SIZE];
    char version[DEVICE_FIELD_SIZE];
} wia_device_entry;

/* UTF-16 (as Mono passes CharSet.Unicode strings) to UTF-8. */
static void utf16_to_utf8(const uint16_t *src, char *dst, size_t size)
{
    size_t n = 0;
    for (; src && *src && n + 4 < size; src++) {
        uint32_t c = *src;
        if (c >= 0xD800 && c < 0xDC00 && src[1] >= 0xDC00 && src[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++src - 0xDC00);
        }
        if (c < 0x80) {
            dst[n++] = (char)c;
        } else if (c < 0x800) {
            dst[n++] = (char)(0xC0 | (c >> 6));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            dst[n++] = (char)(0xE0 | (c >> 12));
            dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            dst[n++] = (char)(0xF0 | (c >> 18));
            dst[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            dst[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            dst[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    dst[n] = 0;
}

/* UTF-8 to UTF-16 into a buffer of size units, always terminated. */
static void utf8_to_utf16(const char *src, uint16_t *dst, size_t size)
{
    const unsigned char *s = (const unsigned char *)src;
    size_t n = 0;
    while (*s && n + 2 < size) {
        uint32_t c = *s++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
        while (more-- > 0 && (*s & 0xC0) == 0x80) {
            c = (c << 6) | (*s++ & 0x3F);
        }
        if (c >= 0x10000) {
            c -= 0x10000;
            dst[n++] = (uint16_t)(0xD800 + (c >> 10));
            dst[n++] = (uint16_t)(0xDC00 + (c & 0x3FF));
        } else {
            dst[n++] = (uint16_t)c;
        }
    }
    dst[n] = 0;
}

static void copy_field(char *dst, const char *src)
{
    snprintf(dst, DEVICE_FIELD_SIZE, "%s", src ? src : "");
}

/* The device list, or NULL when WIA_DEVICE_LIST names no readable file. */
static FILE *open_wia_devices(void)
{
    const char *path = getenv("WIA_DEVICE_LIST");
    return path ? fopen(path, "r") : NULL;
}

/* Reads the next device of the list into id and entry; 0 at the end. */
static int next_wia_device(FILE *file, char *id, wia_device_entry *entry)
{
    char line[4 * DEVICE_FIELD_SIZE];
    while (fgets(line, sizeof(line), file)) {
        line[strcspn(line, "\r\n")] = 0;
        if (line[0] == '#' || line[0] == 0) {
            continue;
        }
        char *rest = line;
        char *fields[4] = { 0 };
        for (int i = 0; i < 4; i++) {
            fields[i] = strsep(&rest, "\t");
        }
        copy_field(id, fields[0]);
        copy_field(entry->name, fields[1]);
        copy_field(entry->description, fields[2]);
        copy_field(entry->version, fields[3]);
        return 1;
    }
    return 0;
}

/* Looks the device id up in the list; 1 and the entry when found, else 0. */
static int find_wia_device(const uint16_t *deviceId, wia_device_entry *entry)
{
    char id[DEVICE_FIELD_SIZE], wanted[DEVICE_FIELD_SIZE];
    FILE *file = open_wia_devices();
    int found = 0;
    if (!file) {
        return 0;
    }
    utf16_to_utf8(deviceId, wanted, sizeof(wanted));
    while (!found && next_wia_device(file, id, entry)) {
        found = strcmp(id, wanted) == 0;
    }
    fclose(file);
    return found;
}
#endif
