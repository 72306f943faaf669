/* Stand-in for kernel32.dll CopyFileExW (stubs/WinHost), which the dashboard's CopyFileUtils calls:
   copies the file in blocks and stops when *pbCancel turns non-zero between two blocks (the partial
   copy is removed). A failure returns 0 with the Windows error code in errno, which Mono hands on as
   the last Win32 error. Paths come as UTF-16 (CharSet.Unicode). */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <sys/stat.h>
#include <unistd.h>

#define COPY_FILE_FAIL_IF_EXISTS 0x1
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_HANDLE_DISK_FULL 39
#define ERROR_FILE_EXISTS 80
#define ERROR_DISK_FULL 112
#define ERROR_REQUEST_ABORTED 1235

/* UTF-16 to UTF-8 (backslashes become slashes, as MONO_IOMAP does for managed paths). */
static void utf8(char *out, size_t size, const uint16_t *s)
{
    size_t n = 0;
    for (; *s && n + 4 < size; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c == '\\')
            c = '/';
        if (c < 0x80)
            out[n++] = c;
        else if (c < 0x800)
            out[n++] = 0xC0 | c >> 6, out[n++] = 0x80 | (c & 0x3F);
        else if (c < 0x10000)
            out[n++] = 0xE0 | c >> 12, out[n++] = 0x80 | (c >> 6 & 0x3F), out[n++] = 0x80 | (c & 0x3F);
        else
            out[n++] = 0xF0 | c >> 18, out[n++] = 0x80 | (c >> 12 & 0x3F), out[n++] = 0x80 | (c >> 6 & 0x3F), out[n++] = 0x80 | (c & 0x3F);
    }
    out[n] = 0;
}

static int win_error(int err, int source)
{
    switch (err) {
    case ENOENT: case ENOTDIR: return source ? ERROR_FILE_NOT_FOUND : ERROR_PATH_NOT_FOUND;
    case EEXIST: return ERROR_FILE_EXISTS;
    case ENOSPC: return ERROR_DISK_FULL;
    case EFBIG: return ERROR_HANDLE_DISK_FULL;
    default: return ERROR_ACCESS_DENIED;
    }
}

int CopyFileExW(const uint16_t *existing, const uint16_t *newName, void *progress, void *data,
                volatile int *pbCancel, unsigned flags)
{
    char from[4096], to[4096], block[65536];
    ssize_t n = 0;
    int in, out, err = 0;
    utf8(from, sizeof from, existing);
    utf8(to, sizeof to, newName);
    if ((in = open(from, O_RDONLY)) < 0) {
        errno = win_error(errno, 1);
        return 0;
    }
    out = open(to, O_WRONLY | O_CREAT | O_TRUNC | (flags & COPY_FILE_FAIL_IF_EXISTS ? O_EXCL : 0), 0644);
    if (out < 0) {
        err = win_error(errno, 0);
        close(in);
        errno = err;
        return 0;
    }
    while ((n = read(in, block, sizeof block)) > 0) {
        if (write(out, block, n) != n) {
            err = win_error(errno, 0);
            break;
        }
        if (pbCancel && *pbCancel) {
            err = ERROR_REQUEST_ABORTED;
            break;
        }
    }
    if (n < 0)
        err = win_error(errno, 1);
    close(in);
    close(out);
    if (err) {
        unlink(to);
        errno = err;
        return 0;
    }
    return 1;
}
