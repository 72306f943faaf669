/*
 * Stand-in for the vendor library ZALLETRA.dll (see README, "Stand-ins"), for the calls that the
 * settings files take: DecodeXMLFile and EncodeXMLFile. The suite stores every settings file through
 * them; this stand-in stores the data as it is (a plain copy) and decodes nothing.
 * The paths come as UTF-16 (CharSet.Unicode); backslashes are turned into slashes.
 * Both return 1 on success and 0 on failure, as the callers check.
 */
#include <stdio.h>
#include <stdint.h>

static int to_path(const uint16_t *in, char *out, size_t size)
{
    size_t n = 0;
    if (in == NULL)
        return 0;
    for (; *in; in++) {
        uint32_t c = *in;
        if (c >= 0xD800 && c <= 0xDBFF && in[1] >= 0xDC00 && in[1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (in[1] - 0xDC00);
            in++;
        }
        if (c == '\\')
            c = '/';
        if (n + 4 >= size)
            return 0;
        if (c < 0x80) {
            out[n++] = (char)c;
        } else if (c < 0x800) {
            out[n++] = (char)(0xC0 | (c >> 6));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            out[n++] = (char)(0xE0 | (c >> 12));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        } else {
            out[n++] = (char)(0xF0 | (c >> 18));
            out[n++] = (char)(0x80 | ((c >> 12) & 0x3F));
            out[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            out[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    out[n] = 0;
    return n > 0;
}

static int copy_file(const uint16_t *from, const uint16_t *to)
{
    char source[4096], dest[4096], buffer[8192];
    FILE *in, *out;
    size_t read;
    int ok = 1;
    if (!to_path(from, source, sizeof source) || !to_path(to, dest, sizeof dest))
        return 0;
    in = fopen(source, "rb");
    if (in == NULL)
        return 0;
    out = fopen(dest, "wb");
    if (out == NULL) {
        fclose(in);
        return 0;
    }
    while ((read = fread(buffer, 1, sizeof buffer, in)) > 0)
        if (fwrite(buffer, 1, read, out) != read)
            ok = 0;
    if (ferror(in))
        ok = 0;
    fclose(in);
    if (fclose(out) != 0)
        ok = 0;
    return ok;
}

int DecodeXMLFile(const uint16_t *encryptedFile, const uint16_t *readableFile)
{
    return copy_file(encryptedFile, readableFile);
}

int EncodeXMLFile(const uint16_t *file, const uint16_t *encryptedFile)
{
    return copy_file(file, encryptedFile);
}
