/* Stand-in for the scan members of DLDPHUTS.dll that the dashboard's AdjustScanner calls under Mono.
 * A listed scanner (see ../WinNativeCore/devicelist.h) scans the pages of its feeder, the image files of
 * the folder named by WIA_FEEDER in name order: each page is copied as it is (no resolution, colour or
 * size is applied) to <OutPutPath><n>.tiff, n counting from lScanAnotherIndex, and handed on through the
 * image-path callback. The flatbed scans the first page only (AdjustScanner ends that scan on its page);
 * the feeder scans every page, then reports NO_MORE_DOC. An unlisted scanner reports OFFLINE, an empty
 * feeder PAPER_EMPTY, a stop CANCEL, all through the error-code callback. GetProperty answers the WIA
 * properties of the scanner that CreateDeviceAndCheckConnect opened, in the form AdjustScanner parses. */
#define _DEFAULT_SOURCE
#include <dirent.h>
#include "../WinNativeCore/devicelist.h"

#define PATH_SIZE 4096
#define PROPERTY_SIZE 128 /* characters the caller reserves */
#define MODE_FLATBED 0
#define WIA_ERROR_OTHER 0
#define WIA_ERROR_PAPER_EMPTY 3
#define WIA_ERROR_OFFLINE 5
#define SH_CANCEL 120
#define NO_MORE_DOC 121

/* As ScanData of 001 (sequential; bool is a 4-byte BOOL, the strings UTF-16 pointers). */
typedef struct {
    int32_t iModeInputSource, lPageSize, lPageWidth, lPageHeight, lOrientation, lXpos, lYpos, lXextent, lYextent;
    int32_t lColor, lFormat, lBrightness, lContrast, lXres, lYres, lXresMin, lYresMin, lDocumentSize;
    int32_t iSSegmentation, iSSegmentationAgain;
    const uint16_t *DeviceID, *OutPutPath;
    int32_t iSScanAnother, lScanAnotherIndex;
} ScanData;

typedef void (*error_callback)(int code);
typedef void (*path_callback)(const uint16_t *path);
static error_callback on_error;
static path_callback on_path;
static volatile int stop_requested;
extern int wia_device_open;

/* WIA property id and value: bed and feeder sizes in thousandths of an inch, lists comma-separated. */
static const struct { int id; const char *value; } properties[] = {
    { 3072, "0" }, { 3073, "0" }, { 3074, "8500" }, { 3075, "11690" },
    { 3076, "8500" }, { 3077, "14000" }, { 3104, "2000" }, { 3105, "2750" },
    { 3086, "FEED,FLAT,DUP" }, { 6146, "Color,Grayscale,Black and White" },
    { 6147, "100,150,200,300,400,600" }, { 6154, "-100,100" }, { 6155, "-100,100" },
};

int GetProperty(int propertyId, char *data)
{
    data[0] = 0;
    for (size_t i = 0; wia_device_open && i < sizeof(properties) / sizeof(properties[0]); i++) {
        if (properties[i].id == propertyId) {
            snprintf(data, PROPERTY_SIZE, "%s", properties[i].value);
            return 1;
        }
    }
    return 0;
}

/* The scanners listed here have no segmentation filter. */
int CheckSegFilter(ScanData data)
{
    (void)data;
    return 0;
}

void GetErrorCode(error_callback callback) { on_error = callback; }
void GetErrorCode_V2(error_callback callback) { on_error = callback; }
void GetImagePath(path_callback callback) { on_path = callback; }
void GetImagePath_V2(path_callback callback) { on_path = callback; }

int StopScanning(int stop)
{
    stop_requested = stop;
    return 1;
}

int StopScanning_V2(int stop)
{
    return StopScanning(stop);
}

/* Reports the code; 0, the scan's result when it ends on an error. */
static int fail(int code)
{
    if (on_error) {
        on_error(code);
    }
    return 0;
}

static int is_page(const struct dirent *entry)
{
    return entry->d_name[0] != '.' && entry->d_type != DT_DIR;
}

static int copy_page(const char *from, const char *to)
{
    char buffer[65536];
    size_t n;
    FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
    int ok = out != NULL;
    while (ok && (n = fread(buffer, 1, sizeof(buffer), in)) > 0) {
        ok = fwrite(buffer, 1, n, out) == n;
    }
    if (out && fclose(out) != 0) {
        ok = 0;
    }
    if (in) {
        fclose(in);
    }
    return ok;
}

int ScanDocument(ScanData data)
{
    wia_device_entry entry;
    struct dirent **pages = NULL;
    char folder[PATH_SIZE], from[PATH_SIZE], to[PATH_SIZE];
    uint16_t path[PATH_SIZE];
    const char *feeder = getenv("WIA_FEEDER");
    int count, result = 1;
    stop_requested = 0;
    if (!find_wia_device(data.DeviceID, &entry)) {
        return fail(WIA_ERROR_OFFLINE);
    }
    count = feeder ? scandir(feeder, &pages, is_page, alphasort) : -1;
    if (count <= 0) {
        free(pages);
        return fail(WIA_ERROR_PAPER_EMPTY);
    }
    utf16_to_utf8(data.OutPutPath, folder, sizeof(folder));
    for (char *c = folder; *c; c++) {
        *c = *c == '\\' ? '/' : *c; /* as MONO_IOMAP does for managed paths */
    }
    for (int i = 0; i < count && result && !stop_requested && (i == 0 || data.iModeInputSource != MODE_FLATBED); i++) {
        snprintf(from, sizeof(from), "%s/%s", feeder, pages[i]->d_name);
        snprintf(to, sizeof(to), "%s%d.tiff", folder, data.lScanAnotherIndex + i);
        result = copy_page(from, to) ? 1 : fail(WIA_ERROR_OTHER);
        utf8_to_utf16(to, path, PATH_SIZE);
        if (result && on_path) {
            on_path(path);
        }
    }
    if (stop_requested) {
        fail(SH_CANCEL);
    } else if (result && data.iModeInputSource != MODE_FLATBED && on_error) {
        on_error(NO_MORE_DOC);
    }
    for (int i = 0; i < count; i++) {
        free(pages[i]);
    }
    free(pages);
    return result;
}

int ScanDocument_V2(ScanData data)
{
    return ScanDocument(data);
}
