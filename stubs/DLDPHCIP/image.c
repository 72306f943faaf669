/* Stand-in for the page edits of DLDPHCIP.dll (the image library of the scan screen) under Mono: turn, flip,
 * cut, fit to a paper size, the looks of the enhance tool, the colour sliders and the change of file type, done
 * on the files handed in through libgdiplus, which reads BMP, JPEG, GIF, PNG and TIFF, writes them (by the output's
 * extension, TIFF when none matches; TIFF through libtiff, which keeps the page's resolution) and gives the pixels
 * of the looks. As the callers test them: the resize returns 0 on success, the other edits 1. */
#define _DEFAULT_SOURCE
#include <math.h>
#include <strings.h>
#include "cip.h"

#define WHITE 0xFFFFFFFF
#define InterpolationModeHighQualityBicubic 7
#define RotateNoneFlipX 4
#define RotateNoneFlipY 6

void local_path(const uint16_t *path, char *utf8, uint16_t *wide)
{
    char text[PATH_SIZE];
    utf16_to_utf8(path, text, sizeof(text));
    for (char *c = text; *c; c++) {
        *c = *c == '\\' ? '/' : *c;
    }
    if (utf8) {
        strcpy(utf8, text);
    }
    if (wide) {
        utf8_to_utf16(text, wide, PATH_SIZE);
    }
}

int load_picture(const uint16_t *path, picture *p)
{
    static uintptr_t token;
    GdiplusStartupInput input = { 1, NULL, 0, 0 };
    uint16_t wide[PATH_SIZE];
    local_path(path, NULL, wide);
    p->image = NULL;
    if ((!token && GdiplusStartup(&token, &input, NULL) != 0) || GdipLoadImageFromFile(wide, &p->image) != 0) {
        return 0;
    }
    GdipGetImageWidth(p->image, &p->width);
    GdipGetImageHeight(p->image, &p->height);
    GdipGetImageHorizontalResolution(p->image, &p->dpiX);
    GdipGetImageVerticalResolution(p->image, &p->dpiY);
    return 1;
}

/* A white bitmap of width x height with the picture drawn into the rectangle
 * (x, y, drawWidth, drawHeight) turned by angle degrees clockwise about the bitmap's centre. */
static GpImage *draw(const picture *p, int width, int height, float angle, int x, int y, int drawWidth, int drawHeight)
{
    GpImage *bitmap = NULL;
    GpGraphics *graphics = NULL;
    if (width < 1 || height < 1 || GdipCreateBitmapFromScan0(width, height, 0, PixelFormat32bppARGB, NULL, &bitmap) != 0) {
        return NULL;
    }
    if (GdipGetImageGraphicsContext(bitmap, &graphics) != 0) {
        GdipDisposeImage(bitmap);
        return NULL;
    }
    GdipGraphicsClear(graphics, WHITE);
    GdipSetInterpolationMode(graphics, InterpolationModeHighQualityBicubic);
    if (angle != 0) {
        GdipTranslateWorldTransform(graphics, width / 2.0f, height / 2.0f, 0);
        GdipRotateWorldTransform(graphics, angle, 0);
    }
    GdipDrawImageRectI(graphics, p->image, x, y, drawWidth, drawHeight);
    GdipDeleteGraphics(graphics);
    return bitmap;
}

uint8_t *image_rgb(GpImage *image, uint32_t *width, uint32_t *height)
{
    BitmapData data;
    picture p = { image, 0, 0, 0, 0 };
    GdipGetImageWidth(image, &p.width);
    GdipGetImageHeight(image, &p.height);
    GpImage *bitmap = draw(&p, p.width, p.height, 0, 0, 0, p.width, p.height);
    GpRect rect = { 0, 0, (int)p.width, (int)p.height };
    uint8_t *rgb = NULL;
    if (bitmap && GdipBitmapLockBits(bitmap, &rect, ImageLockModeRead, PixelFormat32bppARGB, &data) == 0) {
        rgb = malloc((size_t)p.width * p.height * 3);
        for (uint32_t y = 0; rgb && y < p.height; y++) {
            for (uint32_t x = 0; x < p.width; x++) {
                const uint8_t *bgra = data.Scan0 + (size_t)y * data.Stride + x * 4;
                uint8_t *out = rgb + ((size_t)y * p.width + x) * 3;
                out[0] = bgra[2], out[1] = bgra[1], out[2] = bgra[0];
            }
        }
        GdipBitmapUnlockBits(bitmap, &data);
    }
    if (bitmap) {
        GdipDisposeImage(bitmap);
    }
    *width = p.width, *height = p.height;
    return rgb;
}

/* Writes the image at the page's resolution with the encoder of the path's extension (the GDI+ encoders are
 * {557CF40n-1A04-11D3-9A73-0000F81EF32E}, n: BMP 0, JPEG 1, GIF 2, TIFF 5, PNG 6); 1 when written. */
static int save(GpImage *image, const uint16_t *path, const picture *page)
{
    CLSID encoder = { 0x557CF400, 0x1A04, 0x11D3, { 0x9A, 0x73, 0x00, 0x00, 0xF8, 0x1E, 0xF3, 0x2E } };
    char utf8[PATH_SIZE];
    uint16_t wide[PATH_SIZE];
    uint32_t width, height;
    local_path(path, utf8, wide);
    const char *dot = strrchr(utf8, '.'), *type = dot ? dot + 1 : "";
    encoder.Data1 += !strcasecmp(type, "bmp") ? 0 : !strcasecmp(type, "jpg") || !strcasecmp(type, "jpeg") ? 1
        : !strcasecmp(type, "gif") ? 2 : !strcasecmp(type, "png") ? 6 : 5;
    if (image && encoder.Data1 == 0x557CF405) {
        uint8_t *rgb = image_rgb(image, &width, &height);
        TIFF *tiff = rgb ? TIFFOpen(utf8, "w") : NULL;
        int ok = tiff && write_tiff_page(tiff, rgb, width, height, page->dpiX, page->dpiY, 0, 1);
        if (tiff) {
            TIFFClose(tiff);
        }
        free(rgb);
        return ok;
    }
    return image && GdipSaveImageToFile(image, wide, &encoder, NULL) == 0;
}

/* Saves the new image made from the loaded one (or the loaded one itself when made is it) and frees both. */
static int finish(picture *p, GpImage *made, const uint16_t *output)
{
    int ok = save(made, output, p);
    if (made && made != p->image) {
        GdipDisposeImage(made);
    }
    GdipDisposeImage(p->image);
    return ok;
}

int Wrc_CIP_RotateLR(const uint16_t *input, const uint16_t *output, float rotateType)
{
    picture p;
    double angle = fmod(rotateType, 360.0), turn = angle * M_PI / 180.0;
    if (!load_picture(input, &p)) {
        return 0;
    }
    if (fmod(angle, 90.0) == 0) {
        return finish(&p, GdipImageRotateFlip(p.image, ((int)(angle / 90.0) + 4) % 4) == 0 ? p.image : NULL, output);
    }
    int width = (int)(fabs(p.width * cos(turn)) + fabs(p.height * sin(turn)) + 0.5);
    int height = (int)(fabs(p.width * sin(turn)) + fabs(p.height * cos(turn)) + 0.5);
    return finish(&p, draw(&p, width, height, (float)angle, -(int)p.width / 2, -(int)p.height / 2, p.width, p.height), output);
}

/* fLipType: mirrored left to right, else top to bottom. */
int Wrc_CIP_RotateFlip(const uint16_t *input, const uint16_t *output, int fLipType)
{
    picture p;
    if (!load_picture(input, &p)) {
        return 0;
    }
    return finish(&p, GdipImageRotateFlip(p.image, fLipType ? RotateNoneFlipX : RotateNoneFlipY) == 0 ? p.image : NULL, output);
}

/* The rectangle (cropX, cropY, cropW, cropH) of the page, scaled by radioX and radioY. */
int Wrc_CIP_Crop(const uint16_t *input, const uint16_t *output, int cropX, int cropY, int cropW, int cropH, float radioX, float radioY)
{
    picture p;
    if (!load_picture(input, &p)) {
        return 0;
    }
    return finish(&p, draw(&p, (int)(cropW * radioX), (int)(cropH * radioY), 0, -(int)(cropX * radioX), -(int)(cropY * radioY), p.width, p.height), output);
}

/* The page on paper of fNewWidth x fNewHeight pixels, turned the way the page is (landscape when it is not
 * taller than wide), the page scaled to fit and centred, xMargin and yMargin the paper left beside it. */
int Wrc_CIP_Resize(const uint16_t *input, const uint16_t *output, float fNewWidth, float fNewHeight, float xMargin, float yMargin)
{
    picture p;
    if (!load_picture(input, &p)) {
        return -1;
    }
    int portrait = p.width < p.height;
    int width = (int)(portrait ? fNewWidth : fNewHeight), height = (int)(portrait ? fNewHeight : fNewWidth);
    GpImage *paper = draw(&p, width, height, 0, (int)(xMargin / 2), (int)(yMargin / 2), (int)(width - xMargin), (int)(height - yMargin));
    return finish(&p, paper, output) ? 0 : -1;
}

/* Each channel (R, G, B) of a pixel made from the three channels and an offset. */
typedef const float colour_matrix[3][4];
static colour_matrix identity = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 } };

static uint8_t clamp(float value)
{
    return value < 0 ? 0 : value > 255 ? 255 : (uint8_t)(value + 0.5f);
}

/* Each inner pixel five times itself less its four neighbours. */
static void sharpen(BitmapData *data)
{
    size_t size = (size_t)data->Stride * data->Height;
    uint8_t *copy = malloc(size);
    if (!copy) {
        return;
    }
    memcpy(copy, data->Scan0, size);
    for (uint32_t y = 1; y + 1 < data->Height; y++) {
        for (uint32_t x = 4; x + 4 < data->Width * 4; x++) {
            const uint8_t *c = copy + (size_t)y * data->Stride + x;
            if (x % 4 != 3) {
                data->Scan0[(size_t)y * data->Stride + x] = clamp(5.0f * c[0] - c[-4] - c[4] - c[-data->Stride] - c[data->Stride]);
            }
        }
    }
    free(copy);
}

/* The page scaled by zoom (the preview's size, 1 for the saved page), its colours made by the matrix. */
static int enhance(const uint16_t *input, const uint16_t *output, double zoom, colour_matrix m, int isSharpen)
{
    picture p;
    BitmapData data;
    if (!load_picture(input, &p)) {
        return 0;
    }
    int width = (int)(p.width * zoom + 0.5), height = (int)(p.height * zoom + 0.5);
    GpImage *bitmap = draw(&p, width, height, 0, 0, 0, width, height);
    GpRect rect = { 0, 0, width, height };
    int locked = bitmap && GdipBitmapLockBits(bitmap, &rect, ImageLockModeRead | ImageLockModeWrite, PixelFormat32bppARGB, &data) == 0;
    if (locked) {
        if (isSharpen) {
            sharpen(&data);
        }
        for (int y = 0; y < height; y++) {
            for (int x = 0; x < width; x++) {
                uint8_t *bgra = data.Scan0 + (size_t)y * data.Stride + x * 4;
                float rgb[3] = { bgra[2], bgra[1], bgra[0] };
                for (int k = 0; k < 3; k++) {
                    bgra[2 - k] = clamp(m[k][0] * rgb[0] + m[k][1] * rgb[1] + m[k][2] * rgb[2] + m[k][3]);
                }
            }
        }
        GdipBitmapUnlockBits(bitmap, &data);
    } else if (bitmap) {
        GdipDisposeImage(bitmap);
        bitmap = NULL;
    }
    return finish(&p, bitmap, output);
}

int Wrc_CIP_Enhance_Normal(const uint16_t *input, const uint16_t *output, double isZoomOut)
{
    return enhance(input, output, isZoomOut, identity, 0);
}

int Wrc_CIP_Enhance_Black_White(const uint16_t *input, const uint16_t *output, double isZoomOut)
{
    static colour_matrix grey = { { 0.299f, 0.587f, 0.114f, 0 }, { 0.299f, 0.587f, 0.114f, 0 }, { 0.299f, 0.587f, 0.114f, 0 } };
    return enhance(input, output, isZoomOut, grey, 0);
}

int Wrc_CIP_Enhance_Saturation(const uint16_t *input, const uint16_t *output, double isZoomOut)
{
    static colour_matrix saturated = { { 1.3457f, -0.3047f, -0.041f, 0 }, { -0.1543f, 1.1953f, -0.041f, 0 }, { -0.1543f, -0.3047f, 1.459f, 0 } };
    return enhance(input, output, isZoomOut, saturated, 0);
}

int Wrc_CIP_Enhance_Sepia(const uint16_t *input, const uint16_t *output, double isZoomOut)
{
    static colour_matrix sepia = { { 0.393f, 0.769f, 0.189f, 0 }, { 0.349f, 0.686f, 0.168f, 0 }, { 0.272f, 0.534f, 0.131f, 0 } };
    return enhance(input, output, isZoomOut, sepia, 0);
}

int Wrc_CIP_Enhance_Sharpen(const uint16_t *input, const uint16_t *output, double isZoomOut)
{
    return enhance(input, output, isZoomOut, identity, 1);
}

int Wrc_CIP_Enhance_Tint(const uint16_t *input, const uint16_t *output, double isZoomOut)
{
    static colour_matrix warm = { { 1.1f, 0, 0, 10 }, { 0, 1, 0, 0 }, { 0, 0, 0.85f, 0 } };
    return enhance(input, output, isZoomOut, warm, 0);
}

/* The sliders' offsets, -100 to 100 each, as a share of the full channel. */
int Wrc_CIP_RGB(const uint16_t *input, const uint16_t *output, int red, int green, int blue)
{
    colour_matrix shifted = { { 1, 0, 0, red * 2.55f }, { 0, 1, 0, green * 2.55f }, { 0, 0, 1, blue * 2.55f } };
    return enhance(input, output, 1, shifted, 0);
}

/* The page in the file type of the output's extension. */
int ConvertImage(const uint16_t *strInputPath, const uint16_t *strPathOutput)
{
    picture p;
    return load_picture(strInputPath, &p) && finish(&p, p.image, strPathOutput);
}
