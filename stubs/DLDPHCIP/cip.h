/* Stand-in helper of DLDPHCIP.dll: the few GDI+ flat API functions of libgdiplus (the System.Drawing
 * library of Mono) that the stand-in uses, with the images it loads and writes. Paths come as UTF-16
 * (CharSet.Unicode, converted by the helpers of devicelist.h); the backslashes of Windows paths become
 * slashes, as MONO_IOMAP does for managed paths. */
#ifndef CIP_H
#define CIP_H
#include <tiffio.h>
#include "../WinNativeCore/devicelist.h"

#define PATH_SIZE 4096
#define PixelFormat32bppARGB 0x26200A
#define ImageLockModeRead 1
#define ImageLockModeWrite 2

typedef void GpImage;
typedef void GpGraphics;
typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } CLSID;
typedef struct { int X, Y, Width, Height; } GpRect;
/* libgdiplus writes private fields after Reserved (palette, properties, resolution, position), room for them. */
typedef struct { uint32_t Width, Height; int32_t Stride; int32_t PixelFormat; uint8_t *Scan0; uintptr_t Reserved; uint8_t Private[128]; } BitmapData;
typedef struct { uint32_t GdiplusVersion; void *DebugEventCallback; int SuppressBackgroundThread, SuppressExternalCodecs; } GdiplusStartupInput;

int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
int GdipLoadImageFromFile(const uint16_t *file, GpImage **image);
int GdipSaveImageToFile(GpImage *image, const uint16_t *file, const CLSID *encoder, const void *parameters);
int GdipGetImageWidth(GpImage *image, uint32_t *width);
int GdipGetImageHeight(GpImage *image, uint32_t *height);
int GdipGetImageHorizontalResolution(GpImage *image, float *resolution);
int GdipGetImageVerticalResolution(GpImage *image, float *resolution);
int GdipImageRotateFlip(GpImage *image, int type);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, GpImage **bitmap);
int GdipGetImageGraphicsContext(GpImage *image, GpGraphics **graphics);
int GdipGraphicsClear(GpGraphics *graphics, uint32_t color);
int GdipSetInterpolationMode(GpGraphics *graphics, int mode);
int GdipTranslateWorldTransform(GpGraphics *graphics, float dx, float dy, int order);
int GdipRotateWorldTransform(GpGraphics *graphics, float angle, int order);
int GdipDrawImageRectI(GpGraphics *graphics, GpImage *image, int x, int y, int width, int height);
int GdipDeleteGraphics(GpGraphics *graphics);
int GdipDisposeImage(GpImage *image);
int GdipBitmapLockBits(GpImage *bitmap, const GpRect *rect, uint32_t flags, int format, BitmapData *data);
int GdipBitmapUnlockBits(GpImage *bitmap, BitmapData *data);

/* An image loaded from a file, with its size and resolution (dots per inch). */
typedef struct { GpImage *image; uint32_t width, height; float dpiX, dpiY; } picture;

/* The path in UTF-8 and in UTF-16 (either may be NULL), with slashes. */
void local_path(const uint16_t *path, char *utf8, uint16_t *wide);
int load_picture(const uint16_t *path, picture *p);
/* The pixels of the image, 3 bytes (R, G, B) a pixel, line after line, and its size; NULL when it cannot be read. */
uint8_t *image_rgb(GpImage *image, uint32_t *width, uint32_t *height);
/* One page of a TIFF file (libtiff, which keeps the resolution that libgdiplus's encoder drops; none when unknown). */
int write_tiff_page(TIFF *tiff, uint8_t *rgb, uint32_t width, uint32_t height, float dpiX, float dpiY, int page, int pages);
#endif
