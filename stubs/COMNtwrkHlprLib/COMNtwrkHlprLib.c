/*
 * Stand-in for the native in-process COM server COMNtwrkHlprLib.dll (network helper, licence engine,
 * math parser) that the interop assembly COMNtwrkHlprLibLib (043) and the DllImport calls of 002 and
 * 029 reach. Built with gcc as libCOMNtwrkHlprLib.so and served to Mono through the class registration
 * of 043 (DllGetClassObject) and <dllmap>.
 *  - MathParser: parses and evaluates expressions for real (numbers, pi, e, + - * / ^, comparisons,
 *    and/or, sin ... max); FastParseExpression is the same parser as a plain export.
 *  - StateManager keeps the state it is given; FontCOMHelper reports the character range of the font
 *    (from fontconfig, which libgdiplus draws with, opened at run time).
 *  - Licence classes (nmLicense, sigmaLicServerCore, sigmaLicClientCore, and sigmaTaskGenerator/
 *    sigmaNLPacketGenerator that work under a licence) always refuse: their class factory answers
 *    CLASS_E_NOTLICENSED, and RegisterIOSODefender/UnregisterIOSODefender fail.
 *  - Activation request only (it grants nothing): DllFuncCallHpr.GetRegInfo in register mode (1) writes
 *    this machine's hardware description (machine id, host name, processor model) to the given file and
 *    leaves every limit and licence value at zero/empty; RegCodeHelper.GetProgID/GetRegCode return hashes
 *    (FNV-1a) of that description. Every other mode of GetRegInfo and ManageNetLicense refuse with
 *    CLASS_E_NOTLICENSED.
 *  - The network helper (COMNtwrkHlprClass, ICOMNtwrkHlpr in the vtable order of 043) is created and
 *    answers as a helper that reaches no model agent: LogWorkMode and the cache folder of Init are
 *    kept in the object; ConnectToModelServer, SyncH2HBathCopy, RequestOutFile, RequestSafeFile,
 *    SendInFile(2), RunModel and CopyFile answer false, Connected false, InitModel 0 (undefined),
 *    SyncRequest and AsyncRequestEnd fail with HRESULT_FROM_WIN32(ERROR_NOT_CONNECTED) (no array),
 *    AsyncRequestBegin and ClearLog take the call; ShutdownAllServers and TermModelsByIDContext
 *    answer true (no server and no model of the helper runs). Not served: the model agent itself
 *    (connection, model run and file transfer on a calculation node) and the helper's events
 *    (_ICOMNtwrkHlprEvents: no caller subscribes).
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <math.h>
#include <locale.h>
#include <stdio.h>
#include <unistd.h>
#include <iconv.h>
#include <dlfcn.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK                        ((HRESULT)0)
#define E_NOTIMPL                   ((HRESULT)0x80004001)
#define E_NOINTERFACE               ((HRESULT)0x80004002)
#define E_POINTER                   ((HRESULT)0x80004003)
#define E_FAIL                      ((HRESULT)0x80004005)
#define E_OUTOFMEMORY               ((HRESULT)0x8007000E)
#define CLASS_E_NOAGGREGATION       ((HRESULT)0x80040110)
#define CLASS_E_CLASSNOTAVAILABLE   ((HRESULT)0x80040111)
#define CLASS_E_NOTLICENSED         ((HRESULT)0x80040112)

static const GUID IID_IUnknown      = {0x00000000, 0x0000, 0x0000, {0xC0,0,0,0,0,0,0,0x46}};
static const GUID IID_IDispatch     = {0x00020400, 0x0000, 0x0000, {0xC0,0,0,0,0,0,0,0x46}};
static const GUID IID_IClassFactory = {0x00000001, 0x0000, 0x0000, {0xC0,0,0,0,0,0,0,0x46}};

/* Coclasses (CLSID) and their default interfaces (IID), as in 043. */
static const GUID CLSID_MathParser    = {0x650B1A26, 0x8C77, 0x4FB5, {0x8A,0x37,0x51,0x10,0xFE,0x88,0x78,0xDF}};
static const GUID IID_IMathParser     = {0x1C559014, 0x6A1F, 0x4272, {0xB9,0x89,0xEF,0xBE,0x4C,0x44,0x57,0xB1}};
static const GUID CLSID_StateManager  = {0x6947C8C9, 0x5CC2, 0x41BC, {0xB8,0x4C,0x3C,0xF3,0xD6,0x9B,0x66,0xEB}};
static const GUID IID_IStateManager   = {0x808EFF4B, 0xD880, 0x4188, {0xBA,0xAC,0x5B,0xFB,0x35,0x78,0x92,0xB7}};
static const GUID CLSID_FontCOMHelper = {0x5E461DCD, 0x20AE, 0x4A5E, {0x88,0x66,0x15,0x60,0xBA,0xEC,0xDD,0x8B}};
static const GUID IID_IFontCOMHelper  = {0x1EA69454, 0xEA01, 0x43FF, {0xB6,0xC1,0x2D,0xEA,0x6C,0xBB,0xF7,0x16}};
static const GUID CLSID_RegCodeHelper  = {0x965E80B1, 0xF9E5, 0x48CD, {0xAA,0xA4,0x25,0x90,0x68,0xDB,0x13,0xE6}};
static const GUID IID_IRegCodeHelper   = {0xA0D4C05A, 0x816A, 0x4A25, {0xB2,0xEB,0x26,0xA3,0xC3,0x5C,0x18,0x6E}};
static const GUID CLSID_DllFuncCallHpr = {0xCFFA50DB, 0xBF3C, 0x4FFC, {0xA4,0x44,0x28,0xF4,0xC0,0x49,0x59,0xEE}};
static const GUID IID_IDllFuncCallHpr  = {0x673B3067, 0xDE10, 0x4155, {0x90,0x85,0x33,0x0A,0x42,0xD0,0x04,0x3C}};
static const GUID CLSID_COMNtwrkHlpr  = {0x569D38C5, 0x43FD, 0x4459, {0x94,0x1C,0xC3,0x89,0x9D,0x48,0xBA,0xB3}};
static const GUID IID_ICOMNtwrkHlpr   = {0x7324B281, 0x5CC5, 0x47FD, {0xBA,0x80,0xC5,0x04,0xC7,0xEE,0x3E,0x16}};
static const GUID CLSID_Licensed[] = {
    {0x69AE4EEE, 0x698E, 0x44AB, {0xB3,0xFA,0x06,0x29,0x7A,0xAF,0x7C,0x5A}}, /* nmLicense */
    {0x45622554, 0x5E71, 0x45A6, {0x98,0x99,0x05,0xF2,0x99,0xC8,0xEE,0x5A}}, /* sigmaLicServerCore */
    {0x0ED5E75F, 0x8585, 0x4571, {0xAD,0x9D,0xBB,0xAC,0xE5,0x93,0x84,0x9B}}, /* sigmaLicClientCore */
    {0xDD97322A, 0x64D6, 0x40EB, {0xBA,0x1E,0x0E,0x84,0x73,0x91,0xAB,0x30}}, /* sigmaTaskGenerator */
    {0xFDA7899B, 0xBBFF, 0x4584, {0x84,0xB5,0x1B,0xB9,0x5C,0x3B,0x31,0xED}}, /* sigmaNLPacketGenerator */
};

static int same_guid(const GUID *a, const GUID *b) { return memcmp(a, b, sizeof(GUID)) == 0; }

/* ---------------------------------------------------------------- expression parser */

typedef struct { const char *s; int err; } Parser;

static void skip_ws(Parser *p) { while (*p->s == ' ' || *p->s == '\t') p->s++; }

/* Takes the operator op if it comes next (whole word for "and"/"or"). */
static int take(Parser *p, const char *op)
{
    size_t n = strlen(op);
    skip_ws(p);
    if (strncasecmp(p->s, op, n) != 0) return 0;
    if (isalpha((unsigned char)op[0]) && (isalnum((unsigned char)p->s[n]) || p->s[n] == '_')) return 0;
    p->s += n;
    return 1;
}

static double parse_or(Parser *p);

static double number(Parser *p)
{
    static locale_t c_locale;
    char *end;
    if (!c_locale) c_locale = newlocale(LC_NUMERIC_MASK, "C", (locale_t)0);
    double v = strtod_l(p->s, &end, c_locale);   /* '.' whatever the process locale */
    if (end == p->s) { p->err = 1; return 0; }
    /* strtod also reads "inf", "nan" and hex; a number here is decimal digits only. */
    for (const char *c = p->s; c < end; c++)
        if (!(isdigit((unsigned char)*c) || *c == '.' || *c == 'e' || *c == 'E' || *c == '+' || *c == '-')) { p->err = 1; return 0; }
    p->s = end;
    return v;
}

static double call(const char *name, double *a, int n, int *err)
{
    if (n == 1) {
        double x = a[0];
        if (!strcasecmp(name, "sin")) return sin(x);
        if (!strcasecmp(name, "cos")) return cos(x);
        if (!strcasecmp(name, "tg")) return tan(x);
        if (!strcasecmp(name, "ctg")) return 1.0 / tan(x);
        if (!strcasecmp(name, "arcsin")) return asin(x);
        if (!strcasecmp(name, "arccos")) return acos(x);
        if (!strcasecmp(name, "arctg")) return atan(x);
        if (!strcasecmp(name, "arcctg")) return M_PI / 2 - atan(x);
        if (!strcasecmp(name, "sh")) return sinh(x);
        if (!strcasecmp(name, "ch")) return cosh(x);
        if (!strcasecmp(name, "th")) return tanh(x);
        if (!strcasecmp(name, "cth")) return 1.0 / tanh(x);
        if (!strcasecmp(name, "exp")) return exp(x);
        if (!strcasecmp(name, "lg")) return log10(x);
        if (!strcasecmp(name, "ln")) return log(x);
        if (!strcasecmp(name, "sqrt")) return sqrt(x);
        if (!strcasecmp(name, "abs")) return fabs(x);
    }
    if (n >= 1 && (!strcasecmp(name, "min") || !strcasecmp(name, "max"))) {
        double r = a[0];
        for (int i = 1; i < n; i++)
            r = (!strcasecmp(name, "min")) ? (a[i] < r ? a[i] : r) : (a[i] > r ? a[i] : r);
        return r;
    }
    *err = 1;
    return 0;
}

static double primary(Parser *p)
{
    skip_ws(p);
    char c = *p->s;
    if (c == '(') {
        p->s++;
        double v = parse_or(p);
        if (!take(p, ")")) p->err = 1;
        return v;
    }
    /* A minus right before a number belongs to it: a value put in place of a parameter stays one value. */
    if (c == '-' && (isdigit((unsigned char)p->s[1]) || p->s[1] == '.')) return number(p);
    if (isdigit((unsigned char)c) || c == '.') return number(p);
    if (isalpha((unsigned char)c)) {
        char name[32];
        int n = 0;
        while (isalnum((unsigned char)*p->s) || *p->s == '_') {
            if (n < 31) name[n++] = *p->s;
            p->s++;
        }
        name[n] = 0;
        if (!strcasecmp(name, "pi")) return M_PI;
        if (!strcasecmp(name, "e")) return M_E;
        if (!take(p, "(")) { p->err = 1; return 0; }
        double args[64];
        int na = 0;
        do {
            double v = parse_or(p);
            if (na < 64) args[na++] = v;
        } while (!p->err && (take(p, ",") || take(p, ";")));
        if (!take(p, ")")) p->err = 1;
        return p->err ? 0 : call(name, args, na, &p->err);
    }
    p->err = 1;
    return 0;
}

static double unary(Parser *p);

static double power(Parser *p)
{
    double b = primary(p);
    if (take(p, "^")) return pow(b, unary(p));   /* right-associative: 2^3^2 = 2^9 */
    return b;
}

static double unary(Parser *p)
{
    skip_ws(p);
    if (p->s[0] == '-' && !(isdigit((unsigned char)p->s[1]) || p->s[1] == '.')) { p->s++; return -unary(p); }
    if (take(p, "+")) return unary(p);
    return power(p);
}

static double term(Parser *p)
{
    double v = unary(p);
    for (;;) {
        if (take(p, "*")) v *= unary(p);
        else if (take(p, "/")) v /= unary(p);
        else return v;
    }
}

static double sum(Parser *p)
{
    double v = term(p);
    for (;;) {
        if (take(p, "+")) v += term(p);
        else if (take(p, "-")) v -= term(p);
        else return v;
    }
}

static double compare(Parser *p)
{
    double v = sum(p);
    for (;;) {
        if (take(p, "==") || take(p, "=")) v = (v == sum(p));
        else if (take(p, "!=") || take(p, "<>")) v = (v != sum(p));
        else if (take(p, ">=")) v = (v >= sum(p));
        else if (take(p, "<=")) v = (v <= sum(p));
        else if (take(p, ">")) v = (v > sum(p));
        else if (take(p, "<")) v = (v < sum(p));
        else return v;
    }
}

static double parse_and(Parser *p)
{
    double v = compare(p);
    while (take(p, "&&") || take(p, "and")) { double r = compare(p); v = (v != 0 && r != 0); }
    return v;
}

static double parse_or(Parser *p)
{
    double v = parse_and(p);
    while (take(p, "||") || take(p, "or")) { double r = parse_and(p); v = (v != 0 || r != 0); }
    return v;
}

/* Evaluates the whole text; *err is set for a syntax error, an unknown name or trailing text. */
static double evaluate(const char *text, int *err)
{
    Parser p = { text, 0 };
    double v = parse_or(&p);
    skip_ws(&p);
    if (*p.s != 0) p.err = 1;
    *err = p.err;
    return p.err ? 0 : v;
}

/* UTF-16 text (BSTR) to ASCII; a character outside ASCII makes the text unparsable. */
static char *narrow(const WCHAR *w, int *err)
{
    size_t n = 0;
    if (w) while (w[n]) n++;
    char *s = malloc(n + 1);
    for (size_t i = 0; i < n; i++) {
        if (w[i] > 127) *err = 1;
        s[i] = (char)w[i];
    }
    s[n] = 0;
    return s;
}

/* double FastParseExpression(string str, ref bool bErr) of 029: the text comes as UTF-8. */
double FastParseExpression(const char *str, int32_t *bErr)
{
    int err = 0;
    double v = str ? evaluate(str, &err) : (err = 1, 0);
    if (bErr) *bErr = err;
    return v;
}

/* bool RegisterIOSODefender() / UnregisterIOSODefender() of 002: the protection is never registered. */
int32_t RegisterIOSODefender(void) { return 0; }
int32_t UnregisterIOSODefender(void) { return 0; }

/* ---------------------------------------------------------------- COM objects */

typedef struct Object {
    void **vtbl;
    int refs;
    const GUID *iid;   /* the one interface the object serves besides IUnknown/IDispatch */
} Object;

static HRESULT obj_QueryInterface(Object *o, const GUID *riid, void **ppv)
{
    if (!ppv) return E_POINTER;
    if (same_guid(riid, &IID_IUnknown) || same_guid(riid, &IID_IDispatch) || same_guid(riid, o->iid)) {
        o->refs++;
        *ppv = o;
        return S_OK;
    }
    *ppv = NULL;
    return E_NOINTERFACE;
}
static uint32_t obj_AddRef(Object *o) { return ++o->refs; }
static uint32_t obj_Release(Object *o) { int r = --o->refs; if (r == 0) free(o); return r; }
static HRESULT obj_NotImpl(void) { return E_NOTIMPL; }   /* IDispatch: calls come through the vtable */

/* IMathParser.ParseExpression(BSTR sExprToPars, VARIANT_BOOL *bError, double *result) */
static HRESULT mp_ParseExpression(Object *o, const WCHAR *sExpr, int16_t *bError, double *result)
{
    int err = 0;
    char *s = narrow(sExpr, &err);
    double v = err ? 0 : evaluate(s, &err);
    free(s);
    if (bError) *bError = err ? -1 : 0;
    if (result) *result = v;
    return S_OK;
}

static int32_t g_state;
/* IStateManager.SetState(int State) */
static HRESULT sm_SetState(Object *o, int32_t state) { g_state = state; return S_OK; }

/* Under Mono the caller's font handle (Font.ToHfont, passed as int) is libgdiplus's GpFont, cut to its
 * low 32 bits. The font is found again among this process's writable mappings: the address with those
 * low bits whose object reads as a GpFont of libgdiplus 6 (style 0..15, a positive size, and at offset 8
 * the family name that libgdiplus matched). Gives that name, or 0. */
static int gpfont_face(uint32_t low, char *face, size_t size)
{
    char line[512];
    int found = 0;
    FILE *maps = fopen("/proc/self/maps", "r");
    if (!maps) return 0;
    while (!found && fgets(line, sizeof line, maps)) {
        unsigned long start, end;
        char perms[8];
        if (sscanf(line, "%lx-%lx %7s", &start, &end, perms) != 3 || perms[0] != 'r' || perms[1] != 'w') continue;
        uintptr_t a = sizeof(void *) > 4 ? (((uintptr_t)start >> 16 >> 16) << 16 << 16) | low : low;
        if (sizeof(void *) > 4 && a < start) a += (uintptr_t)1 << 16 << 16;
        if (a < start || a % 8 || a + 32 > end) continue;
        int32_t style = *(int32_t *)(a + 4);
        float em = *(float *)(a + 24);
        const char *name = *(const char **)(a + 8);
        if (style < 0 || style > 15 || !(em > 0 && em < 1e6) || !name) continue;
        /* the name must lie in a readable mapping too */
        FILE *m2 = fopen("/proc/self/maps", "r");
        char l2[512];
        size_t avail = 0;
        while (m2 && !avail && fgets(l2, sizeof l2, m2)) {
            unsigned long s2, e2;
            char p2[8];
            if (sscanf(l2, "%lx-%lx %7s", &s2, &e2, p2) == 3 && p2[0] == 'r' && (uintptr_t)name >= s2 && (uintptr_t)name < e2)
                avail = e2 - (uintptr_t)name;
        }
        if (m2) fclose(m2);
        size_t n = 0;
        while (n < avail && n < size - 1 && name[n] && (unsigned char)name[n] >= 0x20) n++;
        if (n == avail) continue;
        if (n == 0 || name[n]) continue;
        memcpy(face, name, n + 1);
        found = 1;
    }
    fclose(maps);
    return found;
}

/* IFontCOMHelper.GetFontInfo(int varFont, out int FirstChar, out int LastChar): the lowest and highest
 * character (up to U+FFFF) that the font holds, from its character set in fontconfig (which libgdiplus
 * draws with); 0 and 0 when the font is not found. */
static HRESULT fh_GetFontInfo(Object *o, int32_t font, int32_t *first, int32_t *last)
{
    char face[256];
    if (!first || !last) return E_POINTER;
    *first = *last = 0;
    void *fc = dlopen("libfontconfig.so.1", RTLD_LAZY);
    if (!fc || !gpfont_face((uint32_t)font, face, sizeof face)) return S_OK;
    void *(*create)(void) = dlsym(fc, "FcPatternCreate");
    int (*add)(void *, const char *, const char *) = dlsym(fc, "FcPatternAddString");
    int (*subst)(void *, void *, int) = dlsym(fc, "FcConfigSubstitute");
    void (*defaults)(void *) = dlsym(fc, "FcDefaultSubstitute");
    void *(*match)(void *, void *, int *) = dlsym(fc, "FcFontMatch");
    int (*charset)(void *, const char *, int, void **) = dlsym(fc, "FcPatternGetCharSet");
    uint32_t (*firstpage)(void *, uint32_t *, uint32_t *) = dlsym(fc, "FcCharSetFirstPage");
    uint32_t (*nextpage)(void *, uint32_t *, uint32_t *) = dlsym(fc, "FcCharSetNextPage");
    void (*destroy)(void *) = dlsym(fc, "FcPatternDestroy");
    if (!create || !add || !subst || !defaults || !match || !charset || !firstpage || !nextpage || !destroy) return S_OK;
    void *pat = create(), *found = NULL, *cs = NULL;
    int res;
    add(pat, "family", face);
    subst(NULL, pat, 0 /* FcMatchPattern */);
    defaults(pat);
    found = match(NULL, pat, &res);
    if (found && charset(found, "charset", 0, &cs) == 0 /* FcResultMatch */) {
        uint32_t map[8], next, lo = 0x10000, hi = 0;
        for (uint32_t base = firstpage(cs, map, &next); base != 0xFFFFFFFFu && base < 0x10000; base = nextpage(cs, map, &next))
            for (int w = 0; w < 8; w++)
                for (int b = 0; b < 32; b++)
                    if (map[w] >> b & 1) {
                        uint32_t c = base + w * 32 + b;
                        if (c < lo) lo = c;
                        if (c > hi) hi = c;
                    }
        if (hi >= lo) { *first = (int32_t)lo; *last = (int32_t)hi; }
    }
    if (found) destroy(found);
    destroy(pat);
    return S_OK;
}

/* This machine's hardware description for an activation request: machine id, host name, processor model. */
static void describe(char *buf, size_t size)
{
    char id[64] = "", host[256] = "", cpu[256] = "", line[512];
    FILE *f = fopen("/etc/machine-id", "r");
    if (f) { if (fgets(id, sizeof id, f)) id[strcspn(id, "\n")] = 0; fclose(f); }
    gethostname(host, sizeof host - 1);
    if ((f = fopen("/proc/cpuinfo", "r"))) {
        while (fgets(line, sizeof line, f))
            if (!strncmp(line, "model name", 10) && strchr(line, ':')) {
                char *v = strchr(line, ':') + 1;
                snprintf(cpu, sizeof cpu, "%s", v + (*v == ' '));
                cpu[strcspn(cpu, "\n")] = 0;
                break;
            }
        fclose(f);
    }
    snprintf(buf, size, "MachineId=%s\r\nHostName=%s\r\nCPU=%s\r\n", id, host, cpu);
}

static uint64_t fnv1a(const char *s, uint64_t h) { while (*s) h = (h ^ (uint8_t)*s++) * 0x100000001B3ULL; return h; }

/* Mono's COM interop takes a System.Array return as an interface pointer: the byte array is made in the
   runtime that loaded this library (its exported embedding calls) and handed back through its COM wrapper. */
extern void *mono_domain_get(void), *mono_get_byte_class(void), *mono_get_corlib(void);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
extern void *mono_array_new(void *domain, void *eclass, uintptr_t n);
extern char *mono_array_addr_with_size(void *array, int size, uintptr_t idx);
extern void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
extern void *mono_object_unbox(void *obj);

static HRESULT byte_array(const uint64_t *data, size_t n, void **ret)
{
    void *exc = NULL, *a, *p;
    if (!ret) return E_POINTER;
    a = mono_array_new(mono_domain_get(), mono_get_byte_class(), n * sizeof(uint64_t));
    memcpy(mono_array_addr_with_size(a, 1, 0), data, n * sizeof(uint64_t));
    p = mono_runtime_invoke(mono_class_get_method_from_name(mono_class_from_name(mono_get_corlib(),
        "System.Runtime.InteropServices", "Marshal"), "GetIUnknownForObject", 1), NULL, &a, &exc);
    if (exc || !p) return E_FAIL;
    *ret = *(void **)mono_object_unbox(p);
    return S_OK;
}

/* IRegCodeHelper.GetRegCode(): the request code, a hash of the description (no key of any kind). */
static HRESULT rc_GetRegCode(Object *o, void **ret)
{
    char desc[1024];
    uint64_t h[2];
    describe(desc, sizeof desc);
    h[0] = fnv1a(desc, 0xCBF29CE484222325ULL);
    h[1] = fnv1a(desc, h[0]);
    return byte_array(h, 2, ret);
}

/* IRegCodeHelper.GetProgID(): the hardware id, a hash of the description. */
static HRESULT rc_GetProgID(Object *o, void **ret)
{
    char desc[1024];
    uint64_t h;
    describe(desc, sizeof desc);
    h = fnv1a(desc, 0x84222325CBF29CE4ULL);
    return byte_array(&h, 1, ret);
}

/* IDllFuncCallHpr.GetRegInfo(...): register mode (KeyWhatToDo 1) writes the description to IOSODir (a
   Windows path: '\' as '/'); the registration itself (every other mode) is refused. */
static HRESULT dh_GetRegInfo(Object *o, int32_t *hWnd, int32_t *key, const WCHAR *dir, int32_t *varMax,
    int32_t *objMax, int32_t *conMax, int32_t *simMax, int32_t *cpuMax, WCHAR **owner, WCHAR **org,
    int32_t *ey, int32_t *em, int32_t *ed, int32_t *lang, int32_t *licType, int32_t *licNo, int32_t *tsCode,
    int32_t *tsy, int32_t *tsm, int32_t *tsd)
{
    int32_t *values[] = { varMax, objMax, conMax, simMax, cpuMax, ey, em, ed, licType, licNo, tsCode, tsy, tsm, tsd };
    WCHAR **texts[] = { owner, org };
    char desc[1024], path[4096] = "", *in = (char *)dir, *out = path;
    size_t n = 0, left = sizeof path - 1;
    if (!key || *key != 1) return CLASS_E_NOTLICENSED;
    if (dir) while (dir[n]) n++;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    n *= 2;
    iconv(cd, &in, &n, &out, &left);
    iconv_close(cd);
    for (char *c = path; *c; c++) if (*c == '\\') *c = '/';
    describe(desc, sizeof desc);
    FILE *f = fopen(path, "wb");
    if (!f) return E_FAIL;
    fputs(desc, f);
    fclose(f);
    for (size_t i = 0; i < sizeof values / sizeof values[0]; i++) if (values[i]) *values[i] = 0;
    for (size_t i = 0; i < 2; i++) if (texts[i] && *texts[i]) { ((uint32_t *)*texts[i])[-1] = 0; (*texts[i])[0] = 0; }
    return S_OK;
}

/* IDllFuncCallHpr.ManageNetLicense(...): refused. */
static HRESULT dh_ManageNetLicense(Object *o) { return CLASS_E_NOTLICENSED; }

/* The network helper: the object keeps what it is given; no model agent is ever reached. */
#define HR_NOT_CONNECTED ((HRESULT)0x800708CA)   /* HRESULT_FROM_WIN32(ERROR_NOT_CONNECTED) */

typedef struct NetHelper {
    Object obj;
    int32_t logWorkMode;   /* LogWorkMode */
    WCHAR *cacheDir;       /* Init(sCacheDirectoryPath) */
} NetHelper;

static uint32_t nh_Release(NetHelper *h)
{
    int r = --h->obj.refs;
    if (r == 0) { free(h->cacheDir); free(h); }
    return r;
}

/* A VARIANT_BOOL answer: -1 true, 0 false. */
static HRESULT answer(int16_t *pb, int ok) { if (!pb) return E_POINTER; *pb = ok ? -1 : 0; return S_OK; }

static HRESULT nh_ConnectToModelServer(NetHelper *h, const WCHAR *user, const WCHAR *pass, const WCHAR *session,
    int32_t modelID, const WCHAR *ip, uint16_t port, int32_t ssl, int16_t *pbResult) { return answer(pbResult, 0); }
static HRESULT nh_ShutdownAllServers(NetHelper *h, int32_t type, int16_t *pbResult) { return answer(pbResult, 1); }
static HRESULT nh_TermModelsByIDContext(NetHelper *h, int32_t context, int32_t killMode, int16_t *pbResult) { return answer(pbResult, 1); }
static HRESULT nh_SyncRequest(NetHelper *h, const WCHAR *user, const WCHAR *pass, int32_t modelID, const WCHAR *ip,
    uint16_t port, const WCHAR *path, int32_t type, int32_t ssl, void **ret)
{
    if (ret) *ret = NULL;
    return HR_NOT_CONNECTED;
}
static HRESULT nh_AsyncRequestBegin(NetHelper *h) { return S_OK; }
static HRESULT nh_AsyncRequestEnd(NetHelper *h, void **ret)
{
    if (ret) *ret = NULL;
    return HR_NOT_CONNECTED;
}
static HRESULT nh_SyncH2HBathCopy(NetHelper *h, const WCHAR *user, const WCHAR *pass, int32_t modelID, const WCHAR *ip,
    uint16_t port, const WCHAR *ipDest, uint16_t portDest, int32_t ssl, const WCHAR *task, int16_t *pbResult) { return answer(pbResult, 0); }
static HRESULT nh_RequestFile(NetHelper *h, int32_t modelID, const WCHAR *path, int16_t *pbResult) { return answer(pbResult, 0); }
static HRESULT nh_SendInFile(NetHelper *h, int32_t modelID, const void *a, const void *b, int16_t *pbResult) { return answer(pbResult, 0); }
static HRESULT nh_RunModel(NetHelper *h, int32_t modelID, int32_t runType, const WCHAR *exec, const WCHAR *param,
    int16_t showGUI, int32_t completionSign, double delay, int16_t *pbResult) { return answer(pbResult, 0); }
static HRESULT nh_InitModel(NetHelper *h, int32_t modelID, int32_t runType, const WCHAR *id, int32_t outFiles,
    const WCHAR *settings, int32_t *ret)
{
    if (!ret) return E_POINTER;
    *ret = 0;   /* undefined: the model was not initialised */
    return S_OK;
}
static HRESULT nh_CopyFile(NetHelper *h, int32_t modelID, const WCHAR *src, const WCHAR *dest, int16_t *ret) { return answer(ret, 0); }
static HRESULT nh_ClearLog(NetHelper *h) { return S_OK; }
static HRESULT nh_Init(NetHelper *h, const WCHAR *dir)
{
    size_t n = 0;
    if (dir) while (dir[n]) n++;
    free(h->cacheDir);
    h->cacheDir = malloc((n + 1) * sizeof(WCHAR));
    if (!h->cacheDir) return E_OUTOFMEMORY;
    if (n) memcpy(h->cacheDir, dir, n * sizeof(WCHAR));
    h->cacheDir[n] = 0;
    return S_OK;
}
static HRESULT nh_Connected(NetHelper *h, const WCHAR *session, const WCHAR *ip, int16_t *ret) { return answer(ret, 0); }
static HRESULT nh_put_LogWorkMode(NetHelper *h, int32_t mode) { h->logWorkMode = mode; return S_OK; }

/* A class derived from the coclass (014's singleton) calls the coclass constructor, an internal call that
   Mono's runtime does not hold (it reports it as "out of sync"); the object itself is made by the class
   factory before, so the constructor has nothing to do. Registered when Mono loads this library. */
extern void mono_add_internal_call(const char *name, const void *method);
static void nh_ctor(void *self) { }
__attribute__((constructor)) static void register_ctor(void)
{
    mono_add_internal_call("COMNtwrkHlprLibLib.COMNtwrkHlprClass::.ctor", nh_ctor);
}

#define DISPATCH_SLOTS obj_QueryInterface, obj_AddRef, obj_Release, obj_NotImpl, obj_NotImpl, obj_NotImpl, obj_NotImpl
static void *vtbl_MathParser[] = { DISPATCH_SLOTS, mp_ParseExpression };
static void *vtbl_StateManager[] = { DISPATCH_SLOTS, sm_SetState };
static void *vtbl_FontCOMHelper[] = { DISPATCH_SLOTS, fh_GetFontInfo };
static void *vtbl_RegCodeHelper[] = { DISPATCH_SLOTS, rc_GetRegCode, rc_GetProgID };
static void *vtbl_DllFuncCallHpr[] = { DISPATCH_SLOTS, dh_GetRegInfo, dh_ManageNetLicense };
static void *vtbl_COMNtwrkHlpr[] = { obj_QueryInterface, obj_AddRef, nh_Release, obj_NotImpl, obj_NotImpl, obj_NotImpl,
    obj_NotImpl, nh_ConnectToModelServer, nh_ShutdownAllServers, nh_TermModelsByIDContext, nh_SyncRequest,
    nh_AsyncRequestBegin, nh_AsyncRequestEnd, nh_SyncH2HBathCopy, nh_RequestFile /* RequestOutFile */,
    nh_RequestFile /* RequestSafeFile */, nh_SendInFile, nh_SendInFile /* SendInFile2 */, nh_RunModel, nh_InitModel,
    nh_CopyFile, nh_ClearLog, nh_Init, nh_Connected, nh_put_LogWorkMode };

/* Class factory: one static factory per served class. */
typedef struct Factory {
    void **vtbl;
    void **obj_vtbl;     /* NULL: a licensed class that is refused */
    const GUID *iid;
    size_t size;         /* of the object; 0: a plain Object */
} Factory;

static HRESULT cf_QueryInterface(Factory *f, const GUID *riid, void **ppv)
{
    if (!ppv) return E_POINTER;
    if (same_guid(riid, &IID_IUnknown) || same_guid(riid, &IID_IClassFactory)) { *ppv = f; return S_OK; }
    *ppv = NULL;
    return E_NOINTERFACE;
}
static uint32_t cf_AddRef(Factory *f) { return 2; }
static uint32_t cf_Release(Factory *f) { return 1; }
static HRESULT cf_CreateInstance(Factory *f, void *outer, const GUID *riid, void **ppv)
{
    if (!ppv) return E_POINTER;
    *ppv = NULL;
    if (outer) return CLASS_E_NOAGGREGATION;
    if (!f->obj_vtbl) return CLASS_E_NOTLICENSED;
    Object *o = calloc(1, f->size ? f->size : sizeof(Object));
    if (!o) return E_OUTOFMEMORY;
    o->vtbl = f->obj_vtbl;
    o->refs = 1;
    o->iid = f->iid;
    HRESULT hr = obj_QueryInterface(o, riid, ppv);
    ((uint32_t (*)(Object *))o->vtbl[2])(o);
    return hr;
}
static HRESULT cf_LockServer(Factory *f, int32_t lock) { return S_OK; }
static void *vtbl_Factory[] = { cf_QueryInterface, cf_AddRef, cf_Release, cf_CreateInstance, cf_LockServer };

static Factory f_MathParser = { vtbl_Factory, vtbl_MathParser, &IID_IMathParser };
static Factory f_StateManager = { vtbl_Factory, vtbl_StateManager, &IID_IStateManager };
static Factory f_FontCOMHelper = { vtbl_Factory, vtbl_FontCOMHelper, &IID_IFontCOMHelper };
static Factory f_RegCodeHelper = { vtbl_Factory, vtbl_RegCodeHelper, &IID_IRegCodeHelper };
static Factory f_DllFuncCallHpr = { vtbl_Factory, vtbl_DllFuncCallHpr, &IID_IDllFuncCallHpr };
static Factory f_COMNtwrkHlpr = { vtbl_Factory, vtbl_COMNtwrkHlpr, &IID_ICOMNtwrkHlpr, sizeof(NetHelper) };
static Factory f_Licensed = { vtbl_Factory, NULL, NULL };

/* Standard entry of an in-process COM server. */
HRESULT DllGetClassObject(const GUID *rclsid, const GUID *riid, void **ppv)
{
    Factory *f = NULL;
    if (!ppv) return E_POINTER;
    *ppv = NULL;
    if (same_guid(rclsid, &CLSID_MathParser)) f = &f_MathParser;
    else if (same_guid(rclsid, &CLSID_StateManager)) f = &f_StateManager;
    else if (same_guid(rclsid, &CLSID_FontCOMHelper)) f = &f_FontCOMHelper;
    else if (same_guid(rclsid, &CLSID_RegCodeHelper)) f = &f_RegCodeHelper;
    else if (same_guid(rclsid, &CLSID_DllFuncCallHpr)) f = &f_DllFuncCallHpr;
    else if (same_guid(rclsid, &CLSID_COMNtwrkHlpr)) f = &f_COMNtwrkHlpr;
    else
        for (size_t i = 0; i < sizeof(CLSID_Licensed) / sizeof(CLSID_Licensed[0]); i++)
            if (same_guid(rclsid, &CLSID_Licensed[i])) f = &f_Licensed;
    if (!f) return CLASS_E_CLASSNOTAVAILABLE;
    return cf_QueryInterface(f, riid, ppv);
}
