/* Stand-in for Windows itself: the credential vault of advapi32 (CredWriteW, CredEnumerateW, CredDeleteW,
 * CredFree). Credentials are kept in one file, named by WIN32_CREDENTIALS or else ~/.win32-credentials,
 * one a line: Type, Persist, Flags, LastWritten, then TargetName, Comment, TargetAlias, UserName (each
 * "-" when absent, else "+" and the text with \\, \t, \n escaped), then the blob in hex, tab-separated. */
#include <ctype.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/file.h>
#include <sys/time.h>
#include <unistd.h>
#include "win32.h"

#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_FOUND 1168
#define ERROR_NO_SUCH_LOGON_SESSION 1312
#define CRED_MAX_CREDENTIAL_BLOB_SIZE (5 * 512)

typedef struct {
    DWORD Flags, Type;
    WCHAR *TargetName, *Comment;
    DWORD LastWrittenLow, LastWrittenHigh;
    DWORD CredentialBlobSize;
    uint8_t *CredentialBlob;
    DWORD Persist, AttributeCount;
    void *Attributes;
    WCHAR *TargetAlias, *UserName;
} CREDENTIALW;

/* One stored credential, strings in UTF-8. */
typedef struct {
    unsigned type, persist, flags;
    unsigned long long written;
    char *target, *comment, *alias, *user;
    uint8_t *blob;
    size_t blobsize;
} entry;

static void store_path(char *buf, size_t size)
{
    const char *p = getenv("WIN32_CREDENTIALS");
    if (p && *p) snprintf(buf, size, "%s", p);
    else snprintf(buf, size, "%s/.win32-credentials", getenv("HOME") ? getenv("HOME") : ".");
}

static void put_str(FILE *f, const char *s)
{
    fputc('\t', f);
    if (!s) { fputc('-', f); return; }
    fputc('+', f);
    for (; *s; s++) {
        if (*s == '\\') fputs("\\\\", f);
        else if (*s == '\t') fputs("\\t", f);
        else if (*s == '\n') fputs("\\n", f);
        else fputc(*s, f);
    }
}

/* Takes one tab-separated field from *p; returns the unescaped text or NULL for "-". */
static char *get_str(char **p)
{
    char *s = strsep(p, "\t");
    if (!s || *s != '+') return NULL;
    char *out = malloc(strlen(s)), *o = out;
    for (s++; *s; s++) {
        if (*s == '\\' && s[1]) { s++; *o++ = *s == 't' ? '\t' : *s == 'n' ? '\n' : *s; }
        else *o++ = *s;
    }
    *o = 0;
    return out;
}

static void free_entry(entry *e)
{
    free(e->target); free(e->comment); free(e->alias); free(e->user); free(e->blob);
}

/* Reads the whole store; returns the number of entries in *list. */
static size_t load(FILE *f, entry **list)
{
    size_t n = 0, cap = 0;
    char *line = NULL;
    size_t len = 0;
    *list = NULL;
    rewind(f);
    while (getline(&line, &len, f) > 0) {
        line[strcspn(line, "\n")] = 0;
        entry e = { 0 };
        char *p = line;
        if (sscanf(p, "%u\t%u\t%u\t%llu", &e.type, &e.persist, &e.flags, &e.written) != 4) continue;
        for (int i = 0; i < 4; i++) strsep(&p, "\t");
        e.target = get_str(&p);
        e.comment = get_str(&p);
        e.alias = get_str(&p);
        e.user = get_str(&p);
        char *hex = p ? strsep(&p, "\t") : "";
        e.blobsize = strlen(hex) / 2;
        e.blob = malloc(e.blobsize + 1);
        for (size_t i = 0; i < e.blobsize; i++) sscanf(hex + 2 * i, "%2hhx", &e.blob[i]);
        if (!e.target) { free_entry(&e); continue; }
        if (n == cap) *list = realloc(*list, (cap = cap * 2 + 8) * sizeof(entry));
        (*list)[n++] = e;
    }
    free(line);
    return n;
}

static void save(FILE *f, entry *list, size_t n)
{
    if (ftruncate(fileno(f), 0) != 0) return;
    rewind(f);
    for (size_t i = 0; i < n; i++) {
        entry *e = &list[i];
        fprintf(f, "%u\t%u\t%u\t%llu", e->type, e->persist, e->flags, e->written);
        put_str(f, e->target); put_str(f, e->comment); put_str(f, e->alias); put_str(f, e->user);
        fputc('\t', f);
        for (size_t j = 0; j < e->blobsize; j++) fprintf(f, "%02x", e->blob[j]);
        fputc('\n', f);
    }
    fflush(f);
}

/* Opens the store locked (shared for reading, exclusive for changing). */
static FILE *open_store(int change)
{
    char path[4096];
    store_path(path, sizeof path);
    int fd = open(path, O_RDWR | O_CREAT, 0600);
    if (fd < 0) return NULL;
    flock(fd, change ? LOCK_EX : LOCK_SH);
    return fdopen(fd, "r+");
}

static void free_all(entry *list, size_t n)
{
    for (size_t i = 0; i < n; i++) free_entry(&list[i]);
    free(list);
}

static unsigned long long filetime_now(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return (tv.tv_sec + 11644473600ULL) * 10000000ULL + tv.tv_usec * 10ULL;
}

EXPORT BOOL CredWriteW(const CREDENTIALW *cred, DWORD flags)
{
    if (!cred || !cred->TargetName || cred->Type < 1 || cred->Type > 6 || cred->Persist < 1 || cred->Persist > 3
        || cred->CredentialBlobSize > CRED_MAX_CREDENTIAL_BLOB_SIZE || (cred->CredentialBlobSize && !cred->CredentialBlob)) {
        set_last_error(ERROR_INVALID_PARAMETER);
        return 0;
    }
    FILE *f = open_store(1);
    if (!f) { set_last_error(ERROR_NO_SUCH_LOGON_SESSION); return 0; }
    entry *list;
    size_t n = load(f, &list), i;
    entry e = { cred->Type, cred->Persist, cred->Flags, filetime_now(), w16_to_utf8(cred->TargetName),
                w16_to_utf8(cred->Comment), w16_to_utf8(cred->TargetAlias), w16_to_utf8(cred->UserName),
                malloc(cred->CredentialBlobSize + 1), cred->CredentialBlobSize };
    memcpy(e.blob, cred->CredentialBlob ? cred->CredentialBlob : (uint8_t *)"", e.blobsize);
    /* A credential with the same target name and type is replaced. */
    for (i = 0; i < n && !(list[i].type == e.type && strcasecmp(list[i].target, e.target) == 0); i++) ;
    if (i < n) free_entry(&list[i]);
    else list = realloc(list, ++n * sizeof(entry));
    list[i] = e;
    save(f, list, n);
    free_all(list, n);
    fclose(f);
    return 1;
}

/* Windows' filter rule: NULL matches all; "prefix*" matches target names starting with prefix; any
 * other filter matches that name only; all without regard to case. */
static int matches(const char *filter, const char *target)
{
    if (!filter) return 1;
    size_t n = strlen(filter);
    if (n && filter[n - 1] == '*') return strncasecmp(filter, target, n - 1) == 0;
    return strcasecmp(filter, target) == 0;
}

static size_t wsize(const char *s)
{
    return s ? (strlen(s) + 1) * sizeof(WCHAR) : 0;
}

/* Places a UTF-16 copy of s at *at and returns it. */
static WCHAR *place(char **at, const char *s)
{
    if (!s) return NULL;
    WCHAR *w = utf8_to_w16(s), *out = (WCHAR *)*at;
    size_t n = (w16len(w) + 1) * sizeof(WCHAR);
    memcpy(out, w, n);
    *at += n;
    free(w);
    return out;
}

EXPORT BOOL CredEnumerateW(const WCHAR *filter, DWORD flags, DWORD *count, CREDENTIALW ***creds)
{
    *count = 0;
    *creds = NULL;
    FILE *f = open_store(0);
    if (!f) { set_last_error(ERROR_NOT_FOUND); return 0; }
    entry *list;
    size_t n = load(f, &list), found = 0, size = 0;
    fclose(f);
    char *flt = w16_to_utf8(filter);
    for (size_t i = 0; i < n; i++) {
        if (!matches(flt, list[i].target)) continue;
        found++;
        size += sizeof(CREDENTIALW *) + sizeof(CREDENTIALW) + ((list[i].blobsize + 7) & ~7)
              + wsize(list[i].target) + wsize(list[i].comment) + wsize(list[i].alias) + wsize(list[i].user);
    }
    if (!found) {
        free(flt);
        free_all(list, n);
        set_last_error(ERROR_NOT_FOUND);
        return 0;
    }
    /* One block, freed by one CredFree: the pointer array, then the structures, then blobs and strings. */
    char *block = calloc(1, size);
    CREDENTIALW **ptrs = (CREDENTIALW **)block;
    CREDENTIALW *c = (CREDENTIALW *)(block + found * sizeof(CREDENTIALW *));
    char *at = (char *)(c + found);
    for (size_t i = 0, k = 0; i < n; i++) {
        entry *e = &list[i];
        if (!matches(flt, e->target)) continue;
        ptrs[k] = &c[k];
        c[k].Flags = e->flags;
        c[k].Type = e->type;
        c[k].Persist = e->persist;
        c[k].LastWrittenLow = (DWORD)e->written;
        c[k].LastWrittenHigh = (DWORD)(e->written >> 32);
        c[k].CredentialBlobSize = e->blobsize;
        c[k].CredentialBlob = e->blobsize ? (uint8_t *)at : NULL;
        memcpy(at, e->blob, e->blobsize);
        at += (e->blobsize + 7) & ~7;
        c[k].TargetName = place(&at, e->target);
        c[k].Comment = place(&at, e->comment);
        c[k].TargetAlias = place(&at, e->alias);
        c[k].UserName = place(&at, e->user);
        k++;
    }
    free(flt);
    free_all(list, n);
    *count = found;
    *creds = ptrs;
    return 1;
}

EXPORT BOOL CredDeleteW(const WCHAR *target, DWORD type, DWORD flags)
{
    if (!target) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    FILE *f = open_store(1);
    if (!f) { set_last_error(ERROR_NOT_FOUND); return 0; }
    entry *list;
    size_t n = load(f, &list), i;
    char *t = w16_to_utf8(target);
    for (i = 0; i < n && !(list[i].type == type && strcasecmp(list[i].target, t) == 0); i++) ;
    BOOL ok = i < n;
    if (ok) {
        free_entry(&list[i]);
        memmove(&list[i], &list[i + 1], (n - i - 1) * sizeof(entry));
        save(f, list, --n);
    }
    free(t);
    free_all(list, n);
    fclose(f);
    if (!ok) set_last_error(ERROR_NOT_FOUND);
    return ok;
}

/* Windows' CredFree returns nothing; the code declares a bool, which this answers true. */
EXPORT BOOL CredFree(void *buffer)
{
    free(buffer);
    return 1;
}
