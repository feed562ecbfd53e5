/* Stand-in for a real serial port's modem-control lines, used via LD_PRELOAD with mono.
   Lets Mono's System.IO.Ports.SerialPort (libMonoPosixHelper) set DTR/RTS on a pseudo-terminal,
   which otherwise fails with "Inappropriate ioctl for device" (ENOTTY): when the real ioctl fails
   with ENOTTY for TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC, pretend success (TIOCMGET reports 0 bits).
   Build: gcc -shared -fPIC -o libptyioctl.so ptyioctl.c -ldl */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int r, saved = errno;

    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    r = real(fd, req, arg);
    if (r == -1 && errno == ENOTTY &&
        (req == TIOCMGET || req == TIOCMSET || req == TIOCMBIS || req == TIOCMBIC)) {
        if (req == TIOCMGET)
            *(int *)arg = 0;
        errno = saved;
        r = 0;
    }
    return r;
}
