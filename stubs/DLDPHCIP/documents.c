/* Stand-in for the documents of DLDPHCIP.dll under Mono: the scan screen's pages joined into one PDF (libhpdf,
 * each page an image of its own size at its resolution, 72 dots per inch when it has none, locked with the
 * password when one is given) or one multi-page TIFF (libtiff: libgdiplus cannot add pages to a TIFF), from the
 * pixels that libgdiplus reads. 0 when the file is written, as the caller tests it. */
#define _DEFAULT_SOURCE
#include <hpdf.h>
#include <sys/random.h>
#include "cip.h"

/* The pixels of the page file; NULL when it cannot be read. */
static uint8_t *load_rgb(const uint16_t *path, picture *p)
{
    uint8_t *rgb = load_picture(path, p) ? image_rgb(p->image, &p->width, &p->height) : NULL;
    if (p->image) {
        GdipDisposeImage(p->image);
    }
    return rgb;
}

int write_tiff_page(TIFF *tiff, uint8_t *rgb, uint32_t width, uint32_t height, float dpiX, float dpiY, int page, int pages)
{
    int ok = 1;
    TIFFSetField(tiff, TIFFTAG_SUBFILETYPE, pages > 1 ? FILETYPE_PAGE : 0);
    TIFFSetField(tiff, TIFFTAG_PAGENUMBER, page, pages);
    TIFFSetField(tiff, TIFFTAG_IMAGEWIDTH, width);
    TIFFSetField(tiff, TIFFTAG_IMAGELENGTH, height);
    TIFFSetField(tiff, TIFFTAG_BITSPERSAMPLE, 8);
    TIFFSetField(tiff, TIFFTAG_SAMPLESPERPIXEL, 3);
    TIFFSetField(tiff, TIFFTAG_PHOTOMETRIC, PHOTOMETRIC_RGB);
    TIFFSetField(tiff, TIFFTAG_PLANARCONFIG, PLANARCONFIG_CONTIG);
    TIFFSetField(tiff, TIFFTAG_COMPRESSION, COMPRESSION_LZW);
    TIFFSetField(tiff, TIFFTAG_ROWSPERSTRIP, TIFFDefaultStripSize(tiff, 0));
    if (dpiX > 0 && dpiY > 0) {
        TIFFSetField(tiff, TIFFTAG_RESOLUTIONUNIT, RESUNIT_INCH);
        TIFFSetField(tiff, TIFFTAG_XRESOLUTION, dpiX);
        TIFFSetField(tiff, TIFFTAG_YRESOLUTION, dpiY);
    }
    for (uint32_t y = 0; ok && y < height; y++) {
        ok = TIFFWriteScanline(tiff, rgb + (size_t)y * width * 3, y, 0) == 1;
    }
    return ok && TIFFWriteDirectory(tiff);
}

int convert_multi_file_to_pdf(const uint16_t **PathInput, int num, const uint16_t *output, const uint16_t *passWord)
{
    static const uint16_t none[1];
    char path[PATH_SIZE], user[PATH_SIZE], owner[33];
    unsigned char random[16];
    HPDF_Doc pdf = HPDF_New(NULL, NULL);
    int ok = pdf && HPDF_SetCompressionMode(pdf, HPDF_COMP_ALL) == HPDF_OK;
    for (int i = 0; ok && i < num; i++) {
        picture p;
        uint8_t *rgb = load_rgb(PathInput[i], &p);
        HPDF_Image image = rgb ? HPDF_LoadRawImageFromMem(pdf, rgb, p.width, p.height, HPDF_CS_DEVICE_RGB, 8) : NULL;
        HPDF_Page page = image ? HPDF_AddPage(pdf) : NULL;
        if ((ok = page != NULL)) {
            float width = p.width * 72.0f / (p.dpiX > 0 ? p.dpiX : 72), height = p.height * 72.0f / (p.dpiY > 0 ? p.dpiY : 72);
            HPDF_Page_SetWidth(page, width);
            HPDF_Page_SetHeight(page, height);
            HPDF_Page_DrawImage(page, image, 0, 0, width, height);
        }
        free(rgb);
    }
    utf16_to_utf8(passWord ? passWord : none, user, sizeof(user));
    if (ok && user[0]) {
        /* The owner password, which libhpdf needs beside the password that opens the file, is random. */
        ok = getrandom(random, sizeof(random), 0) == sizeof(random);
        for (size_t i = 0; i < sizeof(random); i++) {
            snprintf(owner + 2 * i, 3, "%02x", random[i]);
        }
        ok = ok && HPDF_SetPassword(pdf, owner, user) == HPDF_OK && HPDF_SetEncryptionMode(pdf, HPDF_ENCRYPT_R3, 16) == HPDF_OK;
    }
    local_path(output, path, NULL);
    ok = ok && HPDF_SaveToFile(pdf, path) == HPDF_OK;
    if (pdf) {
        HPDF_Free(pdf);
    }
    return ok ? 0 : -1;
}

int convert_multi_file_to_tiff(const uint16_t **PathInput, int num, const uint16_t *output)
{
    char path[PATH_SIZE];
    local_path(output, path, NULL);
    TIFF *tiff = TIFFOpen(path, "w");
    int ok = tiff != NULL;
    for (int i = 0; ok && i < num; i++) {
        picture p;
        uint8_t *rgb = load_rgb(PathInput[i], &p);
        ok = rgb && write_tiff_page(tiff, rgb, p.width, p.height, p.dpiX, p.dpiY, i, num);
        free(rgb);
    }
    if (tiff) {
        TIFFClose(tiff);
    }
    if (!ok) {
        remove(path);
    }
    return ok ? 0 : -1;
}
