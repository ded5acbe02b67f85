/* Stand-in for the Bitronics POS caller-ID driver "POS_CIDR.dll" (native, can't be had), built as libPOS_CIDR.so.
 * The boxes are simulated by two files in the caller-ID device folder (the environment variable CALBEVAN_CALLERID_DEVICES,
 * else $TMPDIR (or /tmp) + /CalbevanCallerID):
 *   POS_CIDR.devices  the device table, one row per box as the driver lists it: "<type> [<serial>] [<n>Line](<first>~<last>) <status>"
 *   POS_CIDR.events   one "<line>,<message>" per line, appended by whoever drives the boxes: R<rings>, C<number>,<MMDDhhmm>,
 *                     F (hook off), N<seconds>D<date> (hook on), D<key>, X (line disconnected), Q (driver unloaded).
 * After CIDR_RegisterEvent a thread hands each new event line to the callback, and (0, "") at start and whenever the device
 * table changes, as the driver does. Strings cross as UTF-16 (CharSet.Unicode). */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

typedef void (*cidr_callback)(int line, const uint16_t *msg);

static cidr_callback callback;
static pthread_t watcher;
static uint16_t info[65536];

static void device_path(char *path, size_t size, const char *name)
{
    const char *folder = getenv("CALBEVAN_CALLERID_DEVICES");
    const char *tmp = getenv("TMPDIR");
    if (folder)
        snprintf(path, size, "%s/%s", folder, name);
    else
        snprintf(path, size, "%s/CalbevanCallerID/%s", tmp && *tmp ? tmp : "/tmp", name);
}

static void widen(const char *text, uint16_t *out, size_t size)
{
    size_t i = 0;
    for (; text[i] && i < size - 1; i++)
        out[i] = (unsigned char)text[i];
    out[i] = 0;
}

/* The driver's info text: version, setting, "POS Devices: <n>", detail header, one row per box, then an empty line. */
uint16_t *CIDR_Info(void)
{
    char path[4096], row[1024], rows[60000] = "", text[61000];
    size_t length = 0;
    int count = 0;
    device_path(path, sizeof path, "POS_CIDR.devices");
    FILE *f = fopen(path, "rb");
    if (f) {
        while (fgets(row, sizeof row, f)) {
            row[strcspn(row, "\r\n")] = 0;
            if (*row && length < sizeof rows - sizeof row) {
                length += snprintf(rows + length, sizeof rows - length, "%s\r\n", row);
                count++;
            }
        }
        fclose(f);
    }
    snprintf(text, sizeof text, "BITRONICS_CID_POS (stand-in)\r\n<POS Setting in Control Panel>\r\nPOS Devices: %d\r\n<Device(s) Detail>\r\n%s", count, rows);
    widen(text, info, sizeof info / sizeof info[0]);
    return info;
}

/* Each callback runs on a thread of its own that ends with it: Mono waits at exit for every thread that entered managed
 * code, and a driver's threads don't keep a program from ending. */
struct event { int line; const uint16_t *message; };

static void *deliver(void *arg)
{
    struct event *e = arg;
    callback(e->line, e->message);
    return NULL;
}

static void call(int line, const uint16_t *message)
{
    struct event e = { line, message };
    pthread_t thread;
    if (pthread_create(&thread, NULL, deliver, &e) == 0)
        pthread_join(thread, NULL);
}

static void *watch(void *unused)
{
    char devices[4096], events[4096], line[1024];
    uint16_t message[1024];
    struct stat st;
    long position = 0, seen_size = -2, seen_time = -1;
    device_path(devices, sizeof devices, "POS_CIDR.devices");
    device_path(events, sizeof events, "POS_CIDR.events");
    for (;;) {
        long size = -1, time = -1;
        if (stat(devices, &st) == 0) {
            size = st.st_size;
            time = st.st_mtim.tv_sec * 1000000000L + st.st_mtim.tv_nsec;
        }
        if (size != seen_size || time != seen_time) {
            seen_size = size;
            seen_time = time;
            widen("", message, 1024);
            call(0, message);
        }
        FILE *f = fopen(events, "rb");
        if (f) {
            fseek(f, position, SEEK_SET);
            while (fgets(line, sizeof line, f) && strchr(line, '\n')) {
                position = ftell(f);
                line[strcspn(line, "\r\n")] = 0;
                char *comma = strchr(line, ',');
                if (!comma)
                    continue;
                widen(comma + 1, message, 1024);
                call(atoi(line), message);
            }
            fclose(f);
        }
        usleep(200000);
    }
    return NULL;
}

int CIDR_RegisterEvent(cidr_callback function, int mask)
{
    callback = function;
    if (!watcher && pthread_create(&watcher, NULL, watch, NULL) != 0)
        return 0;
    return 1;
}
