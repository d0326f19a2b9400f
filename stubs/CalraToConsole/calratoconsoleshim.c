/* Stand-in for the Windows console calls of CalraTo.CalcCore under Mono (kernel32 GetConsoleWindow and
   AllocConsole, user32 ShowWindow), mapped by <dllmap> in CalraTo.dll.config. A process has a console
   when one of its standard streams is a terminal; its handle is that descriptor plus one. Showing or
   hiding it is not possible from here, so ShowWindow only reports whether the window was visible. */
#include <stdint.h>
#include <unistd.h>

static int console_fd(void)
{
    for (int fd = 0; fd <= 2; fd++) if (isatty(fd)) return fd;
    return -1;
}

void *GetConsoleWindow(void)
{
    int fd = console_fd();
    return fd < 0 ? (void *)0 : (void *)(intptr_t)(fd + 1);
}

int AllocConsole(void)
{
    /* A terminal cannot be allocated for a process started without one. */
    return console_fd() >= 0;
}

int ShowWindow(void *hwnd, int cmd)
{
    return hwnd != (void *)0;
}
