/* Stand-in for Windows itself: window classes, windows, the message loop and the device and shell
 * notifications of user32/shell32. A window's messages come from the device world's event feed (lines
 * written after the window was made): "arrival"/"departure" reach a window registered with
 * RegisterDeviceNotificationW as WM_DEVICECHANGE with a DEV_BROADCAST_DEVICEINTERFACE_W, "power" reaches
 * every window as WM_POWERBROADCAST, both sent (GetMessageW calls the window procedure itself), and
 * "drive" is posted as the message given to SHChangeNotifyRegister with SHCNE_DRIVEADD and an item list
 * that SHGetPathFromIDListW turns into the folder's path. PostMessageW queues a message for the window's
 * own thread, and only that thread may destroy the window (DestroyWindow sends it WM_DESTROY first;
 * DefWindowProcW destroys it on WM_CLOSE). GetMessageW answers 0 only for the WM_QUIT that
 * PostQuitMessage posts to its thread. */
#include <pthread.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include "devworld.h"
#include "win32.h"

#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_WINDOW_HANDLE 1400
#define ERROR_CANNOT_FIND_WND_CLASS 1407
#define ERROR_CLASS_ALREADY_EXISTS 1410
#define ERROR_INVALID_DATA 13
#define ERROR_INVALID_PARAMETER 87
#define WM_DESTROY 0x0002
#define WM_CLOSE 0x0010
#define WM_QUIT 0x0012
#define WM_POWERBROADCAST 0x0218
#define WM_DEVICECHANGE 0x0219
#define DBT_DEVICEARRIVAL 0x8000
#define DBT_DEVICEREMOVECOMPLETE 0x8004
#define DBT_DEVTYP_DEVICEINTERFACE 5
#define DEVICE_NOTIFY_ALL_INTERFACE_CLASSES 4
#define SHCNE_DRIVEADD 0x100
#define MAX_PATH 260

typedef LRESULT (*WNDPROC)(HWND, UINT, WPARAM, LPARAM);

typedef struct {
    UINT style;
    WNDPROC lpfnWndProc;
    int cbClsExtra, cbWndExtra;
    HANDLE hInstance, hIcon, hCursor, hbrBackground;
    const WCHAR *lpszMenuName, *lpszClassName;
} WNDCLASSW;

typedef struct {
    HWND hwnd;
    UINT message;
    WPARAM wParam;
    LPARAM lParam;
    DWORD time;
    int32_t x, y;
} MSG;

static struct wclass { char *name; WNDPROC proc; struct wclass *next; } *classes;
/* Windows stay listed once made, so that a stale handle is known as destroyed. */
static struct window {
    WNDPROC proc;
    pthread_t owner;
    long pos;
    int destroyed;
    UINT shell_msg;
    DWORD shell_events, shell_id;
    struct window *next;
} *windows;
/* Device notification registrations, for windows and service handles alike. */
static struct devnotify { HANDLE recipient; int usb; struct devnotify *next; } *notifies;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static uint16_t atoms = 0xC000;

static struct window *find_window(HWND h)
{
    struct window *w;
    for (w = windows; w && (HWND)w != h; w = w->next) ;
    return w;
}

EXPORT uint16_t RegisterClassW(const WNDCLASSW *wc)
{
    if (!wc || !wc->lpszClassName || !wc->lpfnWndProc) { set_last_error(ERROR_INVALID_PARAMETER); return 0; }
    char *name = w16_to_utf8(wc->lpszClassName);
    pthread_mutex_lock(&lock);
    struct wclass *c;
    for (c = classes; c && strcasecmp(c->name, name); c = c->next) ;
    uint16_t atom = 0;
    if (!c) {
        c = calloc(1, sizeof *c);
        c->name = name;
        c->proc = wc->lpfnWndProc;
        c->next = classes;
        classes = c;
        atom = atoms++;
    }
    pthread_mutex_unlock(&lock);
    if (!atom) { free(name); set_last_error(ERROR_CLASS_ALREADY_EXISTS); }
    return atom;
}

EXPORT HWND CreateWindowExW(DWORD ex_style, const WCHAR *class_name, const WCHAR *window_name, DWORD style,
                            int x, int y, int width, int height, HWND parent, HANDLE menu, HANDLE instance, void *param)
{
    char *name = w16_to_utf8(class_name);
    struct wclass *c;
    struct window *w = NULL;
    pthread_mutex_lock(&lock);
    for (c = classes; c && name && strcasecmp(c->name, name); c = c->next) ;
    if (c && name) {
        w = calloc(1, sizeof *w);
        w->proc = c->proc;
        w->owner = pthread_self();
        w->pos = devworld_feed_end();
        w->next = windows;
        windows = w;
    }
    pthread_mutex_unlock(&lock);
    free(name);
    if (!w) set_last_error(ERROR_CANNOT_FIND_WND_CLASS);
    return (HWND)w;
}

/* As on Windows, another thread than the window's own is refused. */
EXPORT BOOL DestroyWindow(HWND h)
{
    pthread_mutex_lock(&lock);
    struct window *w = find_window(h);
    int ok = w && !w->destroyed, mine = ok && pthread_equal(w->owner, pthread_self());
    pthread_mutex_unlock(&lock);
    if (!mine) { set_last_error(ok ? ERROR_ACCESS_DENIED : ERROR_INVALID_WINDOW_HANDLE); return 0; }
    w->proc(h, WM_DESTROY, 0, 0);
    pthread_mutex_lock(&lock);
    ok = !w->destroyed;
    if (ok) {
        w->destroyed = 1;
        for (struct devnotify **n = &notifies; *n; ) {
            if ((*n)->recipient == h) { struct devnotify *gone = *n; *n = gone->next; free(gone); }
            else n = &(*n)->next;
        }
    }
    pthread_mutex_unlock(&lock);
    if (!ok) set_last_error(ERROR_INVALID_WINDOW_HANDLE);
    return ok;
}

EXPORT void *RegisterDeviceNotificationW(HANDLE recipient, const void *filter, DWORD flags)
{
    static const uint8_t usb_guid[16] = { 0x10, 0xBF, 0xDC, 0xA5, 0x30, 0x65, 0xD2, 0x11,
                                          0x90, 0x1F, 0x00, 0xC0, 0x4F, 0xB9, 0x51, 0xED };
    const DWORD *hdr = filter;
    if (!recipient || !hdr || hdr[0] < 12) { set_last_error(ERROR_INVALID_PARAMETER); return NULL; }
    if (hdr[1] != DBT_DEVTYP_DEVICEINTERFACE || hdr[0] < 28) { set_last_error(ERROR_INVALID_DATA); return NULL; }
    struct devnotify *n = calloc(1, sizeof *n);
    n->recipient = recipient;
    n->usb = (flags & DEVICE_NOTIFY_ALL_INTERFACE_CLASSES) || memcmp((const uint8_t *)filter + 12, usb_guid, 16) == 0;
    pthread_mutex_lock(&lock);
    n->next = notifies;
    notifies = n;
    pthread_mutex_unlock(&lock);
    return n;
}

EXPORT BOOL UnregisterDeviceNotification(void *handle)
{
    pthread_mutex_lock(&lock);
    struct devnotify **n;
    for (n = &notifies; *n && *n != handle; n = &(*n)->next) ;
    struct devnotify *gone = *n;
    if (gone) *n = gone->next;
    pthread_mutex_unlock(&lock);
    free(gone);
    if (!gone) set_last_error(ERROR_INVALID_PARAMETER);
    return gone != NULL;
}

int devnotify_registered(void *recipient)
{
    int found = 0;
    pthread_mutex_lock(&lock);
    for (struct devnotify *n = notifies; n && !found; n = n->next)
        found = n->recipient == recipient && n->usb;
    pthread_mutex_unlock(&lock);
    return found;
}

EXPORT DWORD SHChangeNotifyRegister(HWND h, int sources, DWORD events, UINT msg, int entries, const void *entry)
{
    static DWORD ids;
    DWORD id = 0;
    pthread_mutex_lock(&lock);
    struct window *w = find_window(h);
    if (w && !w->destroyed) {
        w->shell_msg = msg;
        w->shell_events = events;
        id = w->shell_id = ++ids;
    }
    pthread_mutex_unlock(&lock);
    return id;
}

EXPORT BOOL SHChangeNotifyDeregister(DWORD id)
{
    struct window *w;
    pthread_mutex_lock(&lock);
    for (w = windows; w && (!id || w->shell_id != id); w = w->next) ;
    if (w) w->shell_msg = w->shell_events = w->shell_id = 0;
    pthread_mutex_unlock(&lock);
    return w != NULL;
}

/* An item list here: one item holding the folder's path (cb, then UTF-16 text), then the empty item. */
static void *make_pidl(const char *path)
{
    WCHAR *w = utf8_to_w16(path);
    size_t n = (w16len(w) + 1) * sizeof(WCHAR);
    uint8_t *p = calloc(1, 2 + n + 2);
    uint16_t cb = 2 + n;
    memcpy(p, &cb, 2);
    memcpy(p + 2, w, n);
    free(w);
    return p;
}

EXPORT BOOL SHGetPathFromIDListW(const void *pidl, WCHAR *path)
{
    if (!pidl || !path) return 0;
    uint16_t cb;
    memcpy(&cb, pidl, 2);
    size_t n = cb > 2 ? (cb - 2) / sizeof(WCHAR) : 0;
    if (n == 0 || n > MAX_PATH) { path[0] = 0; return 0; }
    memcpy(path, (const uint8_t *)pidl + 2, n * sizeof(WCHAR));
    return 1;
}

EXPORT intptr_t TranslateMessage(const MSG *msg)
{
    return 0; /* no key messages, so no character message is made */
}

EXPORT LRESULT DefWindowProcW(HWND h, UINT msg, WPARAM wp, LPARAM lp)
{
    if (msg == WM_CLOSE) { DestroyWindow(h); return 0; }
    return msg == WM_DEVICECHANGE || msg == WM_POWERBROADCAST;
}

EXPORT LRESULT DispatchMessageW(const MSG *msg)
{
    pthread_mutex_lock(&lock);
    struct window *w = find_window(msg->hwnd);
    WNDPROC proc = w && !w->destroyed ? w->proc : NULL;
    pthread_mutex_unlock(&lock);
    return proc ? proc(msg->hwnd, msg->message, msg->wParam, msg->lParam) : 0;
}

/* The item lists of the last posted shell message, freed at the thread's next GetMessageW. */
static __thread void **posted_items;

static DWORD tick(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return (DWORD)(t.tv_sec * 1000 + t.tv_nsec / 1000000);
}

/* Posted messages in order, each for the thread that owns its window; a thread's posted quit. */
static struct posted { MSG msg; pthread_t owner; struct posted *next; } *posted;
static __thread int quit_posted, quit_code;

EXPORT BOOL PostMessageW(HWND h, UINT message, WPARAM wp, LPARAM lp)
{
    struct posted *p = calloc(1, sizeof *p), **end;
    pthread_mutex_lock(&lock);
    struct window *w = find_window(h);
    int ok = w && !w->destroyed;
    if (ok) {
        p->msg = (MSG){ h, message, wp, lp, tick(), 0, 0 };
        p->owner = w->owner;
        for (end = &posted; *end; end = &(*end)->next) ;
        *end = p;
    }
    pthread_mutex_unlock(&lock);
    if (!ok) { free(p); set_last_error(ERROR_INVALID_WINDOW_HANDLE); }
    return ok;
}

EXPORT void PostQuitMessage(int code)
{
    quit_posted = 1;
    quit_code = code;
}

/* Turns one event line for window w into a sent message (handled here) or a posted one (1, in *msg). */
static int deliver(struct window *w, char *line, MSG *msg)
{
    char *arg = strchr(line, ' ');
    if (!arg) return 0;
    *arg++ = 0;
    HWND h = (HWND)w;
    if (!strcmp(line, "power")) {
        w->proc(h, WM_POWERBROADCAST, (WPARAM)strtol(arg, NULL, 0), 0);
    } else if (!strcmp(line, "arrival") || !strcmp(line, "departure")) {
        size_t size;
        void *b;
        if (devnotify_registered(h) && (b = devworld_broadcast_interface(arg, &size))) {
            w->proc(h, WM_DEVICECHANGE, *line == 'a' ? DBT_DEVICEARRIVAL : DBT_DEVICEREMOVECOMPLETE, (LPARAM)b);
            free(b);
        }
    } else if (!strcmp(line, "drive")) {
        if (w->shell_msg && (w->shell_events & SHCNE_DRIVEADD)) {
            posted_items = calloc(2, sizeof(void *));
            posted_items[0] = make_pidl(arg);
            *msg = (MSG){ h, w->shell_msg, (WPARAM)posted_items, SHCNE_DRIVEADD, tick(), 0, 0 };
            return 1;
        }
    }
    return 0;
}

EXPORT intptr_t GetMessageW(MSG *msg, HWND filter, UINT min, UINT max)
{
    if (posted_items) { free(posted_items[0]); free(posted_items); posted_items = NULL; }
    pthread_t self = pthread_self();
    for (;;) {
        struct posted **at, *p;
        pthread_mutex_lock(&lock);
        for (at = &posted; *at && !pthread_equal((*at)->owner, self); at = &(*at)->next) ;
        if ((p = *at)) *at = p->next;
        struct window *first = windows;
        pthread_mutex_unlock(&lock);
        if (p) { *msg = p->msg; free(p); return 1; }
        if (quit_posted) {
            quit_posted = 0;
            *msg = (MSG){ NULL, WM_QUIT, quit_code, 0, tick(), 0, 0 };
            return 0;
        }
        for (struct window *w = first; w; w = w->next) {
            char line[4096];
            pthread_mutex_lock(&lock);
            int mine = pthread_equal(w->owner, self) && !w->destroyed;
            pthread_mutex_unlock(&lock);
            if (!mine) continue;
            if (devworld_next_event(&w->pos, line, sizeof line, 0) && deliver(w, line, msg)) return 1;
        }
        struct timespec step = { 0, 20 * 1000000L };
        nanosleep(&step, NULL);
    }
}
