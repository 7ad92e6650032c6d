/* Stand-in for Windows itself: reading the device world (see README "The device world"), the folder named
 * by DEVICE_WORLD that stands in for the connected devices and their events. */
#ifndef DEVWORLD_H
#define DEVWORLD_H
#include <stddef.h>

/* The device world folder, or NULL when DEVICE_WORLD is not set. */
const char *devworld_dir(void);
/* Copies the index-th value (from 0) of key in devices/<name>.device into buf; 1 when found, else 0. */
int devworld_value(const char *name, const char *key, int index, char *buf, size_t size);
/* The device interface path Windows names a USB device by in a DEV_BROADCAST_DEVICEINTERFACE:
 * \\?\ + PNPDeviceID with '#' for '\' + #{A5DCBF10-6530-11D2-901F-00C04FB951ED}. 1 when the device's
 * record is (or was, earlier in this process) there, else 0. */
int devworld_interface_path(const char *name, char *buf, size_t size);
/* The end of the event feed now: a listener that starts now passes this as its position. */
long devworld_feed_end(void);
/* Waits up to timeout_ms (-1: for ever) for the next whole event line after *pos; copies it without its
 * newline into buf, moves *pos past it and returns 1; returns 0 on timeout. */
int devworld_next_event(long *pos, char *buf, size_t size, int timeout_ms);

/* A DEV_BROADCAST_DEVICEINTERFACE_W for the device (size in *size, the buffer zero-padded well past it;
 * free it), as Windows passes with DBT_DEVICEARRIVAL / DBT_DEVICEREMOVECOMPLETE; NULL when the device is
 * unknown (see devworld_interface_path). */
void *devworld_broadcast_interface(const char *name, size_t *size);

/* RegisterDeviceNotificationW (window.c) keeps the registrations for window and service handles alike:
 * 1 when recipient holds a live registration that device-interface events (USB) reach. */
int devnotify_registered(void *recipient);
#endif
