/* Stand-in for the kernel32.dll profile (ini file) functions that norteNo's INIManager calls under Mono
   (mapped by <dllmap dll="kernel32.dll" target="libkernel32shim.so"/> in norteNo.dll.config): reads and writes
   "key=value" lines of a [section] in a text file, names compared without case, the Windows path's '\' taken
   as '/'. As on Windows, a missing value gives the default, and a file is not written where its folder is missing. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *unix_path(const char *path)
{
    char *p = strdup(path ? path : ""), *c;
    for (c = p; *c; c++) if (*c == '\\') *c = '/';
    return p;
}

static char *trim(char *s)
{
    char *e;
    while (isspace((unsigned char)*s)) s++;
    e = s + strlen(s);
    while (e > s && isspace((unsigned char)e[-1])) *--e = 0;
    return s;
}

/* Reads the whole file (NULL if missing). */
static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    long n;
    char *buf;
    if (!f) return NULL;
    fseek(f, 0, SEEK_END); n = ftell(f); fseek(f, 0, SEEK_SET);
    buf = malloc(n + 1);
    n = (long)fread(buf, 1, n, f);
    buf[n] = 0;
    fclose(f);
    return buf;
}

/* True if line (trimmed copy) is "[section]". */
static int is_section(const char *line, const char *section)
{
    size_t n = strlen(line);
    if (n < 2 || line[0] != '[' || line[n - 1] != ']') return 0;
    return section == NULL || (strlen(section) == n - 2 && strncasecmp(line + 1, section, n - 2) == 0);
}

/* If line is "key=value" for key, returns the value (in line). */
static char *key_value(char *line, const char *key)
{
    char *eq = strchr(line, '=');
    if (!eq) return NULL;
    *eq = 0;
    if (strcasecmp(trim(line), key) != 0) { *eq = '='; return NULL; }
    return trim(eq + 1);
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buffer, int size, const char *path)
{
    char *file = unix_path(path), *text = read_all(file), *line, *save = NULL, *value = NULL;
    int in_section = 0, n;
    if (text && section && key)
        for (line = strtok_r(text, "\r\n", &save); line && !value; line = strtok_r(NULL, "\r\n", &save))
        {
            char *t = trim(line);
            if (t[0] == '[') in_section = is_section(t, section);
            else if (in_section) value = key_value(t, key);
        }
    if (!value) value = (char *)(def ? def : "");
    n = (int)strlen(value);
    if (size > 0)
    {
        if (n > size - 1) n = size - 1;
        memcpy(buffer, value, n);
        buffer[n] = 0;
    }
    else n = 0;
    free(text);
    free(file);
    return n;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
    char *file = unix_path(path), *text = read_all(file), *line, *save = NULL;
    int in_section = 0, found_section = 0, done = 0;
    FILE *f;
    if (!section || !key) { free(text); free(file); return 0; }
    f = fopen(file, "wb");
    if (!f) { free(text); free(file); return 0; }
    if (text)
        for (line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save))
        {
            char copy[4096], *t;
            strncpy(copy, line, sizeof copy - 1); copy[sizeof copy - 1] = 0;
            t = trim(copy);
            if (t[0] == '[')
            {
                if (in_section && !done && value) { fprintf(f, "%s=%s\r\n", key, value); done = 1; }
                in_section = is_section(t, section);
                found_section |= in_section;
            }
            else if (in_section && !done && key_value(t, key))
            {
                if (value) fprintf(f, "%s=%s\r\n", key, value);
                done = 1;
                continue;
            }
            fprintf(f, "%s\r\n", line);
        }
    if (!done && value)
    {
        if (!found_section) fprintf(f, "[%s]\r\n", section);
        fprintf(f, "%s=%s\r\n", key, value);
    }
    fclose(f);
    free(text);
    free(file);
    return 1;
}
