/* Stand-in for the WIA device functions of DLDPHUTS.dll that the dashboard's DeviceManager calls
 * under Mono: the scanners of this machine are the devices of the list named by WIA_DEVICE_LIST
 * (see ../WinNativeCore/devicelist.h), and a device is connected when it is listed. Strings come
 * and go as UTF-8 (CharSet.Auto is Ansi on Unix); the message callback takes UTF-16. */
#define _DEFAULT_SOURCE
#include "../WinNativeCore/devicelist.h"

#define DEVICE_RECORD_SIZE 1024 /* characters the caller reserves per device */
#define SCANNER_OK -1
#define MSG_WIA_ERROR_OFFLINE 5

typedef void (*message_callback)(const uint16_t *message, int line);
static message_callback on_message;
int wia_device_open; /* the scanner that CreateDeviceAndCheckConnect found, until Release */

void GetMessageError(message_callback callback)
{
    on_message = callback;
}

void GetMessageErrorForWin2003(message_callback callback)
{
    on_message = callback;
}

/* The device list, or NULL after an error message to the caller. */
static FILE *open_devices(int line)
{
    uint16_t message[DEVICE_FIELD_SIZE];
    FILE *file = open_wia_devices();
    if (!file && on_message) {
        utf8_to_utf16("ERROR: no WIA device list (WIA_DEVICE_LIST)", message, DEVICE_FIELD_SIZE);
        on_message(message, line);
    }
    return file;
}

int WiaGetNumDevices(int *deviceNum, int osPlatform)
{
    char id[DEVICE_FIELD_SIZE];
    wia_device_entry entry;
    FILE *file = open_devices(__LINE__);
    (void)osPlatform;
    *deviceNum = 0;
    if (!file) {
        return 0;
    }
    while (next_wia_device(file, id, &entry)) {
        (*deviceNum)++;
    }
    fclose(file);
    return 1;
}

/* Each device as "id?name?description?port?model name?url?network?friendly name*": a listed
 * device is local ("0"), with no port, model name or url, and its name as friendly name. */
int EnumerateDevices(char *devices, int deviceNum)
{
    char id[DEVICE_FIELD_SIZE];
    wia_device_entry entry;
    size_t size = (size_t)deviceNum * DEVICE_RECORD_SIZE, used = 0;
    FILE *file = open_devices(__LINE__);
    devices[0] = 0;
    if (!file) {
        return 0;
    }
    for (int i = 0; i < deviceNum && used < size && next_wia_device(file, id, &entry); i++) {
        used += snprintf(devices + used, size - used, "%s?%s?%s????0?%s*", id, entry.name, entry.description, entry.name);
    }
    fclose(file);
    return 1;
}

int CreateDeviceAndCheckConnect(const char *deviceId)
{
    uint16_t id[DEVICE_FIELD_SIZE];
    wia_device_entry entry;
    utf8_to_utf16(deviceId ? deviceId : "", id, DEVICE_FIELD_SIZE);
    wia_device_open = find_wia_device(id, &entry);
    return wia_device_open ? SCANNER_OK : MSG_WIA_ERROR_OFFLINE;
}

/* Closes the device that CreateDeviceAndCheckConnect opened. */
void Release(void)
{
    wia_device_open = 0;
}
