/*
 * Part of the stand-ins (stubs/Hmg4kDevice, stubs/HsiSensor) - not the program's code.
 *
 * Linux pseudo-terminals refuse the modem-line ioctls (TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC) with
 * ENOTTY, and Mono's SerialPort.Open sets DTR/RTS with them, so opening the stand-in's port fails
 * with "Inappropriate ioctl for device". Preloaded into the client's Mono process, this library lets
 * those calls succeed on such a device (no modem lines; reads report DSR, CTS and CD set), so the
 * program's own ComPortClass opens the pseudo-terminal unchanged. Every other ioctl is passed on.
 *
 * Each stand-in builds it at start (gcc -shared -fPIC -o ptyshim.so ptyshim.c -ldl) and prints
 * the LD_PRELOAD setting to start HmgWin or the demo with.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *arg;
    int result;

    va_start(args, request);
    arg = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
    {
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    }

    result = real_ioctl(fd, request, arg);
    if (result == -1 && errno == ENOTTY
        && (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET && arg)
        {
            *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
        }
        errno = 0;
        result = 0;
    }

    return result;
}
