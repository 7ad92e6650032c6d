/* Stand-in for Windows itself: reading the device world (see devworld.h and README "The device world"). */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include "devworld.h"
#include "win32.h"

#define USB_INTERFACE_GUID "{A5DCBF10-6530-11D2-901F-00C04FB951ED}"

const char *devworld_dir(void)
{
    const char *d = getenv("DEVICE_WORLD");
    return d && *d ? d : NULL;
}

static void chomp(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r')) s[--n] = 0;
}

int devworld_value(const char *name, const char *key, int index, char *buf, size_t size)
{
    const char *dir = devworld_dir();
    if (!dir || !name || size == 0) return 0;
    char path[4096], line[4096];
    snprintf(path, sizeof path, "%s/devices/%s.device", dir, name);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    size_t klen = strlen(key);
    int found = 0;
    while (!found && fgets(line, sizeof line, f)) {
        chomp(line);
        if (strncmp(line, key, klen) == 0 && line[klen] == '=' && index-- == 0) {
            snprintf(buf, size, "%s", line + klen + 1);
            found = 1;
        }
    }
    fclose(f);
    return found;
}

/* Paths of the devices seen in this process, so that a departure is named after its record is gone. */
static struct seen { char *name, *path; struct seen *next; } *seen_list;
static pthread_mutex_t seen_lock = PTHREAD_MUTEX_INITIALIZER;

int devworld_interface_path(const char *name, char *buf, size_t size)
{
    char id[2048];
    struct seen *s;
    pthread_mutex_lock(&seen_lock);
    if (devworld_value(name, "PNPDeviceID", 0, id, sizeof id)) {
        char path[2200];
        snprintf(path, sizeof path, "\\\\?\\%s#" USB_INTERFACE_GUID, id);
        for (char *p = path + 4; *p; p++)
            if (*p == '\\') *p = '#';
        for (s = seen_list; s && strcmp(s->name, name); s = s->next) ;
        if (!s) {
            s = calloc(1, sizeof *s);
            s->name = strdup(name);
            s->next = seen_list;
            seen_list = s;
        }
        free(s->path);
        s->path = strdup(path);
    } else {
        for (s = seen_list; s && strcmp(s->name, name); s = s->next) ;
    }
    if (s) snprintf(buf, size, "%s", s->path);
    pthread_mutex_unlock(&seen_lock);
    return s != NULL;
}

static void feed_path(char *path, size_t size)
{
    snprintf(path, size, "%s/events", devworld_dir());
}

long devworld_feed_end(void)
{
    char path[4096];
    struct stat st;
    if (!devworld_dir()) return 0;
    feed_path(path, sizeof path);
    return stat(path, &st) == 0 ? (long)st.st_size : 0;
}

/* One whole line after *pos, if the feed holds one now. */
static int read_line(long *pos, char *buf, size_t size)
{
    char path[4096];
    if (!devworld_dir()) return 0;
    feed_path(path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f) return 0;
    int got = 0;
    if (fseek(f, *pos, SEEK_SET) == 0) {
        char line[4096];
        if (fgets(line, sizeof line, f) && strchr(line, '\n')) {
            *pos += (long)strlen(line);
            chomp(line);
            snprintf(buf, size, "%s", line);
            got = 1;
        }
    }
    fclose(f);
    return got;
}

int devworld_next_event(long *pos, char *buf, size_t size, int timeout_ms)
{
    struct timespec step = { 0, 20 * 1000000L };
    for (int waited = 0; ; waited += 20) {
        if (read_line(pos, buf, size)) {
            if (buf[0]) return 1;
            continue; /* an empty line is no event */
        }
        if (timeout_ms >= 0 && waited >= timeout_ms) return 0;
        nanosleep(&step, NULL);
    }
}

void *devworld_broadcast_interface(const char *name, size_t *size)
{
    char path[2300];
    if (!devworld_interface_path(name, path, sizeof path)) return NULL;
    WCHAR *w = utf8_to_w16(path);
    size_t header = 3 * sizeof(DWORD) + 16, namesize = (w16len(w) + 1) * sizeof(WCHAR);
    /* dbcc_size, dbcc_devicetype (DBT_DEVTYP_DEVICEINTERFACE), dbcc_reserved, dbcc_classguid, dbcc_name */
    uint8_t *b = calloc(1, header + namesize + 4096);
    static const uint8_t usb_guid[16] = { 0x10, 0xBF, 0xDC, 0xA5, 0x30, 0x65, 0xD2, 0x11,
                                          0x90, 0x1F, 0x00, 0xC0, 0x4F, 0xB9, 0x51, 0xED };
    DWORD head[3] = { (DWORD)(header + namesize), 5, 0 };
    memcpy(b, head, sizeof head);
    memcpy(b + 12, usb_guid, 16);
    memcpy(b + header, w, namesize);
    free(w);
    *size = header + namesize;
    return b;
}
