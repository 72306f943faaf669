/* Stand-in for DLDPHUTS.dll GetDriverVersion under Mono: the driver version of a WIA device is
 * the fourth field of its line in the device list named by WIA_DEVICE_LIST (see
 * ../WinNativeCore/devicelist.h). An unknown device or an empty field gives an empty version and
 * false, so the caller goes on to the registry. */
#define _DEFAULT_SOURCE
#include "../WinNativeCore/devicelist.h"

#define DRIVER_VERSION_SIZE 128

int GetDriverVersion(const uint16_t *deviceId, uint16_t *driverVersion)
{
    wia_device_entry entry;
    if (!driverVersion) {
        return 0;
    }
    driverVersion[0] = 0;
    if (!find_wia_device(deviceId, &entry) || entry.version[0] == 0) {
        return 0;
    }
    utf8_to_utf16(entry.version, driverVersion, DRIVER_VERSION_SIZE);
    return 1;
}
