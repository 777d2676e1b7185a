/*
 * Stand-in for a serial line's modem-control lines (DTR, RTS, CTS, ...): a pseudo-terminal has
 * none, so the kernel refuses TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC on it, and Mono's
 * SerialPort.Open fails. Loaded with LD_PRELOAD, this lets those four requests succeed on a
 * terminal as they would on a serial line, keeping each descriptor's lines here.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

static int lines[1024];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    va_start(args, request);
    int *arg = va_arg(args, int *);
    va_end(args);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, arg);
    if (result == 0 || errno != ENOTTY || fd < 0 || fd >= 1024 || !isatty(fd))
        return result;
    switch (request) {
    case TIOCMGET: *arg = lines[fd]; break;
    case TIOCMSET: lines[fd] = *arg; break;
    case TIOCMBIS: lines[fd] |= *arg; break;
    case TIOCMBIC: lines[fd] &= ~*arg; break;
    default: return result;
    }
    return 0;
}
