/* Stand-in for Windows itself: the service control manager's side of a service's control handler
 * (advapi32 RegisterServiceCtrlHandlerExW). One handler a service name in this process; its controls come
 * from the device world's event feed (lines written after the handler was registered):
 * "arrival"/"departure" reach a handler whose status handle holds a device notification
 * (RegisterDeviceNotificationW with DEVICE_NOTIFY_SERVICE_HANDLE, window.c) as SERVICE_CONTROL_DEVICEEVENT
 * with DBT_DEVICEARRIVAL / DBT_DEVICEREMOVECOMPLETE and a DEV_BROADCAST_DEVICEINTERFACE_W;
 * "stop <service name>" (as "sc stop" does) and "shutdown" (the system shutting down) reach it as
 * SERVICE_CONTROL_STOP / SERVICE_CONTROL_SHUTDOWN. After the handler has taken a stop or shutdown, the
 * process is sent SIGTERM, which is how the service host (mono-service) is told to end. */
#include <pthread.h>
#include <signal.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include "devworld.h"
#include "win32.h"

#define ERROR_INVALID_PARAMETER 87
#define SERVICE_CONTROL_STOP 1
#define SERVICE_CONTROL_SHUTDOWN 5
#define SERVICE_CONTROL_DEVICEEVENT 0x0B
#define DBT_DEVICEARRIVAL 0x8000
#define DBT_DEVICEREMOVECOMPLETE 0x8004

typedef DWORD (*HANDLER_FUNCTION_EX)(DWORD control, DWORD event_type, void *event_data, void *context);

static struct service {
    char *name;
    HANDLER_FUNCTION_EX handler;
    void *context;
    long pos;
    int ended;
    struct service *next;
} *services;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* The handler runs on a thread of its own that ends with the call: a thread that has called into a
 * managed handler belongs to the runtime until it ends, and the runtime waits for it at exit. */
struct call { HANDLER_FUNCTION_EX handler; DWORD code, type; void *data, *context; DWORD result; };

static void *call_handler(void *arg)
{
    struct call *c = arg;
    c->result = c->handler(c->code, c->type, c->data, c->context);
    return NULL;
}

static DWORD control(struct service *s, DWORD code, DWORD type, void *data)
{
    pthread_mutex_lock(&lock);
    struct call c = { s->ended ? NULL : s->handler, code, type, data, s->context, 0 };
    pthread_mutex_unlock(&lock);
    pthread_t t;
    if (c.handler && !pthread_create(&t, NULL, call_handler, &c)) pthread_join(t, NULL);
    return c.result;
}

static void *listen_feed(void *arg)
{
    struct service *s = arg;
    char line[4096];
    while (!s->ended) {
        if (!devworld_next_event(&s->pos, line, sizeof line, 200)) continue;
        char *name = strchr(line, ' ');
        if (name) *name++ = 0;
        if ((!strcmp(line, "arrival") || !strcmp(line, "departure")) && name) {
            size_t size;
            void *b;
            if (devnotify_registered(s) && (b = devworld_broadcast_interface(name, &size))) {
                control(s, SERVICE_CONTROL_DEVICEEVENT, *line == 'a' ? DBT_DEVICEARRIVAL : DBT_DEVICEREMOVECOMPLETE, b);
                free(b);
            }
        } else if ((!strcmp(line, "stop") && name && !strcasecmp(name, s->name)) || !strcmp(line, "shutdown")) {
            control(s, *line == 's' && line[1] == 't' ? SERVICE_CONTROL_STOP : SERVICE_CONTROL_SHUTDOWN, 0, NULL);
            s->ended = 1;
            kill(getpid(), SIGTERM);
        }
    }
    return NULL;
}

/* The returned status handle is also the recipient that RegisterDeviceNotificationW takes for the service.
 * Registering again under the same name replaces the handler, as Windows does. */
EXPORT void *RegisterServiceCtrlHandlerExW(const WCHAR *name, HANDLER_FUNCTION_EX handler, void *context)
{
    if (!name || !handler) { set_last_error(ERROR_INVALID_PARAMETER); return NULL; }
    char *n = w16_to_utf8(name);
    pthread_mutex_lock(&lock);
    struct service *s;
    for (s = services; s && (s->ended || strcasecmp(s->name, n)); s = s->next) ;
    int fresh = !s;
    if (fresh) {
        s = calloc(1, sizeof *s);
        s->name = n;
        s->pos = devworld_feed_end();
        s->next = services;
        services = s;
    } else {
        free(n);
    }
    s->handler = handler;
    s->context = context;
    pthread_mutex_unlock(&lock);
    if (fresh) {
        pthread_t t;
        pthread_create(&t, NULL, listen_feed, s);
        pthread_detach(t);
    }
    return s;
}
