/* Stand-in for WinNativeCore.dll (WIA device access and file encoding) under Mono.
 * A scanner is a device host that cannot run here: a device is one line of the list named by
 * WIA_DEVICE_LIST (see devicelist.h), and its name and description are the WIA properties read.
 * WncEncodeFile/WncDecodeFile store the data as it is (a byte copy); nothing is encoded. */
#define _DEFAULT_SOURCE
#include "devicelist.h"

#define WIAPROP_DESCRIPTION 4
#define WIAPROP_NAME 7
#define S_OK 0
#define E_FAIL ((int)0x80004005)
#define E_NOTIMPL ((int)0x80004001)

void *WncWiaCreateDevice(const uint16_t *deviceId)
{
    wia_device_entry *entry = malloc(sizeof(wia_device_entry));
    if (entry && !find_wia_device(deviceId, entry)) {
        free(entry);
        entry = NULL;
    }
    return entry;
}

int WncWiaReadPropertyBstr(void *device, uint32_t propId, uint16_t *str, uint32_t size)
{
    wia_device_entry *entry = device;
    if (!entry || !str || size == 0) {
        return E_FAIL;
    }
    if (propId == WIAPROP_NAME) {
        utf8_to_utf16(entry->name, str, size);
    } else if (propId == WIAPROP_DESCRIPTION) {
        utf8_to_utf16(entry->description, str, size);
    } else {
        return E_NOTIMPL;
    }
    return S_OK;
}

void WncWiaDeleteDevice(void *device)
{
    free(device);
}

static void copy_file(const uint16_t *dst, const uint16_t *src)
{
    char dstPath[4096], srcPath[4096], buffer[65536];
    size_t n;
    utf16_to_utf8(dst, dstPath, sizeof(dstPath));
    utf16_to_utf8(src, srcPath, sizeof(srcPath));
    FILE *in = fopen(srcPath, "rb");
    FILE *out = in ? fopen(dstPath, "wb") : NULL;
    while (out && (n = fread(buffer, 1, sizeof(buffer), in)) > 0) {
        fwrite(buffer, 1, n, out);
    }
    if (out) fclose(out);
    if (in) fclose(in);
}

void WncEncodeFile(const uint16_t *dst, const uint16_t *src)
{
    copy_file(dst, src);
}

void WncDecodeFile(const uint16_t *dst, const uint16_t *src)
{
    copy_file(dst, src);
}
