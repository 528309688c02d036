/*
 * スタンドイン: ワイヤレススイッチの Bluetooth シリアルポートの代わりにする pty のための LD_PRELOAD ライブラリです。
 * pty は TIOCMGET/TIOCMSET などに ENOTTY を返し、Mono の SerialPort が開けないため、
 * 端末ではそれらに答えます。DTR/RTS は覚えておき、CD/DSR/CTS はいつもオンと答えます。
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

#define MAX_FD 1024

/* fd ごとの DTR/RTS */
static int lines[MAX_FD];

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int *bits;
    int ret;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (real_ioctl == NULL)
    {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    ret = real_ioctl(fd, request, arg);
    if ((ret != -1) || (errno != ENOTTY) || (fd < 0) || (fd >= MAX_FD) || !isatty(fd))
    {
        return ret;
    }

    bits = (int *)arg;
    switch (request)
    {
    case TIOCMGET:
        *bits = lines[fd] | TIOCM_CD | TIOCM_DSR | TIOCM_CTS;
        return 0;
    case TIOCMSET:
        lines[fd] = *bits & (TIOCM_DTR | TIOCM_RTS);
        return 0;
    case TIOCMBIS:
        lines[fd] |= *bits & (TIOCM_DTR | TIOCM_RTS);
        return 0;
    case TIOCMBIC:
        lines[fd] &= ~*bits;
        return 0;
    }
    errno = ENOTTY;
    return ret;
}
