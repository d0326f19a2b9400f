/* Stand-in for the Windows kernel32.dll entry points that the integration modules call under Mono
   (mapped by <dllmap dll="kernel32.dll" target="libkernel32shim.so"/> in the program's .config).
   GetStartupInfoA/W: a process started by the main program is started hidden, so the structure is
   zero-filled (wShowWindow = 0, SW_HIDE) apart from cb. */
#include <string.h>

typedef struct {
    int cb;
    void *lpReserved, *lpDesktop, *lpTitle;
    int dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
    short wShowWindow, cbReserved2;
    void *lpReserved2, *hStdInput, *hStdOutput, *hStdError;
} STARTUPINFO;

static void fill(STARTUPINFO *si)
{
    memset(si, 0, sizeof(*si));
    si->cb = sizeof(*si);
}

void GetStartupInfoA(STARTUPINFO *si) { fill(si); }
void GetStartupInfoW(STARTUPINFO *si) { fill(si); }
