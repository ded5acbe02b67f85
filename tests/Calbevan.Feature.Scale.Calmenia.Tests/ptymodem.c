/* Test shim (LD_PRELOAD of the feature host in the serial scale test): the simulated serial scale's line is a pty, which
   has no modem lines, so the DTR/RTS ioctls that Mono's SerialPort.Open makes (DtrEnable/RtsEnable in 008) succeed here
   as no-ops instead of failing with "Inappropriate ioctl for device". Every other ioctl goes to libc unchanged. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, argument);
    if (result < 0 && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)argument = 0;
        return 0;
    }
    return result;
}
