/* Stand-in for the Windows kernel32.dll entry points that the integration modules call under Mono
   (mapped by <dllmap dll="kernel32.dll" target="libkernel32shim.so"/> in the program's .config):
   console control (the handler is accepted, a break is sent as SIGINT), startup info (zero-filled
   apart from cb: a process started by the main program is started hidden, wShowWindow = 0, SW_HIDE),
   a toolhelp process snapshot read from /proc, and the performance counter (CLOCK_MONOTONIC, in ns). */
#include <dirent.h>
#include <signal.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef struct {
    uint32_t cb;
    char *lpReserved, *lpDesktop, *lpTitle;
    uint32_t dwX, dwY, dwXSize, dwYSize, dwXCountChars, dwYCountChars, dwFillAttribute, dwFlags;
    uint16_t wShowWindow, cbReserved2;
    void *lpReserved2, *hStdInput, *hStdOutput, *hStdError;
} STARTUPINFOA;

typedef struct {
    uint32_t dwSize, cntUsage, th32ProcessID;
    uintptr_t th32DefaultHeapID;
    uint32_t th32ModuleID, cntThreads, th32ParentProcessID;
    int32_t pcPriClassBase;
    uint32_t dwFlags;
    char szExeFile[260];
} PROCESSENTRY32;

typedef struct { int count, next; PROCESSENTRY32 *entries; } SNAPSHOT;

static uint32_t last_error = 0;

int SetConsoleCtrlHandler(void *handler, int add) { return 1; }
int FreeConsole(void) { return 1; }
int AttachConsole(uint32_t pid) { return 1; }
uint32_t GetLastError(void) { return last_error; }

int QueryPerformanceFrequency(int64_t *f) { *f = 1000000000; return 1; }
int QueryPerformanceCounter(int64_t *c)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    *c = (int64_t)ts.tv_sec * 1000000000 + ts.tv_nsec;
    return 1;
}

int GenerateConsoleCtrlEvent(uint32_t event, uint32_t pid)
{
    if (kill((pid_t)pid, SIGINT) != 0) { last_error = 87; return 0; }
    return 1;
}

void GetStartupInfo(STARTUPINFOA *si)
{
    memset(si, 0, sizeof(*si));
    si->cb = sizeof(*si);
}
void GetStartupInfoA(STARTUPINFOA *si) { GetStartupInfo(si); }
void GetStartupInfoW(STARTUPINFOA *si) { GetStartupInfo(si); }

void *CreateToolhelp32Snapshot(uint32_t flags, uint32_t pid)
{
    DIR *d = opendir("/proc");
    if (!d) return (void *)-1;
    SNAPSHOT *s = calloc(1, sizeof(SNAPSHOT));
    int cap = 0;
    struct dirent *de;
    while ((de = readdir(d)) != NULL) {
        char path[300], buf[1024];
        int id = atoi(de->d_name);
        if (id <= 0) continue;
        snprintf(path, sizeof path, "/proc/%d/stat", id);
        FILE *f = fopen(path, "r");
        if (!f) continue;
        size_t n = fread(buf, 1, sizeof buf - 1, f);
        fclose(f);
        buf[n] = 0;
        char *open = strchr(buf, '('), *close = strrchr(buf, ')');
        if (!open || !close) continue;
        if (s->count == cap) { cap = cap ? cap * 2 : 256; s->entries = realloc(s->entries, cap * sizeof(PROCESSENTRY32)); }
        PROCESSENTRY32 *e = &s->entries[s->count++];
        memset(e, 0, sizeof *e);
        e->dwSize = sizeof *e;
        e->th32ProcessID = id;
        int len = (int)(close - open - 1);
        if (len > 259) len = 259;
        memcpy(e->szExeFile, open + 1, len);
        e->th32ParentProcessID = (uint32_t)atoi(close + 4); /* ") S ppid" */
    }
    closedir(d);
    return s;
}

static int fill(SNAPSHOT *s, PROCESSENTRY32 *pe)
{
    if (s->next >= s->count) { last_error = 18; return 0; }
    memcpy(pe, &s->entries[s->next++], sizeof *pe);
    return 1;
}
int Process32First(SNAPSHOT *s, PROCESSENTRY32 *pe) { s->next = 0; return fill(s, pe); }
int Process32Next(SNAPSHOT *s, PROCESSENTRY32 *pe) { return fill(s, pe); }

int CloseHandle(SNAPSHOT *s)
{
    if (!s || s == (void *)-1) return 0;
    free(s->entries);
    free(s);
    return 1;
}
