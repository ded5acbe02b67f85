/* Stand-in for the TechnoCaller box driver "DllTechnoCaller x86.dll" (native, can't be had), built as libDllTechnoCaller.so.
 * The boxes are simulated by the device file "TechnoCaller" in the caller-ID device folder: the environment variable
 * CALBEVAN_CALLERID_DEVICES, else $TMPDIR (or /tmp) + /CalbevanCallerID. Whoever drives the boxes appends one driver answer
 * per line, e.g. "7:DeviceConnect,V1,Lines=2", "7:L1:Ring=1", "7:L1:CallerID=09121234567", "7:L1:HookOff", "7:L1:HookOn". */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ANSWER_SIZE 300

static long position;

/* Copies the next complete answer line into data (ANSI, NUL-terminated) and returns its length; 0 when there is none. */
short GetNewAnswer(unsigned char *data)
{
    char path[4096], line[ANSWER_SIZE];
    const char *folder = getenv("CALBEVAN_CALLERID_DEVICES");
    const char *tmp = getenv("TMPDIR");
    if (folder)
        snprintf(path, sizeof path, "%s/TechnoCaller", folder);
    else
        snprintf(path, sizeof path, "%s/CalbevanCallerID/TechnoCaller", tmp && *tmp ? tmp : "/tmp");
    FILE *f = fopen(path, "rb");
    if (!f)
        return 0;
    fseek(f, position, SEEK_SET);
    int n = 0, c;
    while ((c = fgetc(f)) != EOF && c != '\n')
        if (n < ANSWER_SIZE - 1 && c != '\r')
            line[n++] = (char)c;
    if (c == EOF) {
        fclose(f);
        return 0;
    }
    position = ftell(f);
    fclose(f);
    memcpy(data, line, n);
    data[n] = 0;
    return (short)n;
}
