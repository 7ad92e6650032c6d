/* Stand-in for Windows itself: CopyFileExW of kernel32, copying in chunks with the progress routine's
 * calls, its answers and the cancel flag honoured as Windows does, keeping the source's times. */
#include <errno.h>
#include <fcntl.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>
#include "win32.h"

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_PATH_NOT_FOUND 3
#define ERROR_ACCESS_DENIED 5
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_WRITE_FAULT 29
#define ERROR_READ_FAULT 30
#define ERROR_FILE_EXISTS 80
#define ERROR_INVALID_PARAMETER 87
#define ERROR_DISK_FULL 112
#define ERROR_REQUEST_ABORTED 1235

#define CALLBACK_CHUNK_FINISHED 0
#define CALLBACK_STREAM_SWITCH 1
#define PROGRESS_CONTINUE 0
#define PROGRESS_CANCEL 1
#define PROGRESS_STOP 2
#define CHUNK (1 << 20)

typedef DWORD (*PROGRESS_ROUTINE)(int64_t total, int64_t transferred, int64_t stream_size, int64_t stream_transferred,
                                  DWORD stream, DWORD reason, HANDLE src, HANDLE dst, void *data);

static DWORD error_of(int e)
{
    switch (e) {
    case ENOENT: return ERROR_FILE_NOT_FOUND;
    case ENOTDIR: return ERROR_PATH_NOT_FOUND;
    case EEXIST: return ERROR_FILE_EXISTS;
    case ENOSPC: return ERROR_DISK_FULL;
    case ENOMEM: return ERROR_NOT_ENOUGH_MEMORY;
    default: return ERROR_ACCESS_DENIED;
    }
}

/* A UTF-8 path with Windows' backslash separators turned into slashes. */
static char *unix_path(const WCHAR *w)
{
    char *p = w16_to_utf8(w);
    for (char *c = p; c && *c; c++)
        if (*c == '\\') *c = '/';
    return p;
}

EXPORT BOOL CopyFileExW(const WCHAR *existing, const WCHAR *newname, PROGRESS_ROUTINE progress, void *data,
                        BOOL *cancel, DWORD flags)
{
    if (!existing || !newname) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    char *from = unix_path(existing), *to = unix_path(newname), *buf = NULL;
    DWORD err = 0, answer = PROGRESS_CONTINUE;
    int in = -1, out = -1, created = 0;
    struct stat st;

    in = open(from, O_RDONLY);
    if (in < 0 || fstat(in, &st) != 0) {
        /* A missing folder on the way is a path, not a file, not found. */
        char *slash = strrchr(from, '/');
        struct stat d;
        err = error_of(errno);
        if (err == ERROR_FILE_NOT_FOUND && slash && slash != from) {
            *slash = 0;
            if (stat(from, &d) != 0) err = ERROR_PATH_NOT_FOUND;
        }
        goto done;
    }
    if (S_ISDIR(st.st_mode)) { err = ERROR_ACCESS_DENIED; goto done; }
    out = open(to, O_WRONLY | O_CREAT | O_TRUNC, st.st_mode & 0777);
    if (out < 0) {
        err = errno == EISDIR ? ERROR_ACCESS_DENIED : errno == ENOENT ? ERROR_PATH_NOT_FOUND : error_of(errno);
        goto done;
    }
    created = 1;

    int64_t total = st.st_size, done_bytes = 0;
    if (progress) {
        answer = progress(total, 0, total, 0, 1, CALLBACK_STREAM_SWITCH, (HANDLE)(intptr_t)in, (HANDLE)(intptr_t)out, data);
    }
    buf = malloc(CHUNK);
    for (;;) {
        if (answer == PROGRESS_CANCEL || answer == PROGRESS_STOP || (cancel && *cancel)) {
            err = ERROR_REQUEST_ABORTED;
            break;
        }
        ssize_t n = read(in, buf, CHUNK);
        if (n < 0) { err = ERROR_READ_FAULT; break; }
        if (n == 0) break;
        for (ssize_t w = 0, k; w < n; w += k) {
            k = write(out, buf + w, n - w);
            if (k < 0) { err = errno == ENOSPC ? ERROR_DISK_FULL : ERROR_WRITE_FAULT; break; }
        }
        if (err) break;
        done_bytes += n;
        if (progress) {
            answer = progress(total, done_bytes, total, done_bytes, 1, CALLBACK_CHUNK_FINISHED,
                              (HANDLE)(intptr_t)in, (HANDLE)(intptr_t)out, data);
        }
    }
    if (!err) {
        struct timespec times[2] = { st.st_atim, st.st_mtim };
        futimens(out, times);
    }

done:
    if (in >= 0) close(in);
    if (out >= 0) close(out);
    /* A failed or cancelled copy removes its partial target. */
    if (err && created) unlink(to);
    free(buf);
    free(from);
    free(to);
    if (err) { set_last_error(err); return 0; }
    return 1;
}
