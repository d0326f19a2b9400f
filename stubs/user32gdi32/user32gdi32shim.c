/*
 * Stand-in for the user32.dll / gdi32.dll calls of nmTextView's text viewer (027) under Mono on Linux,
 * mapped by <dllmap> in nmTextView.dll.config. Mono's Graphics.GetHdc() hands out the libgdiplus
 * GpGraphics pointer as the "HDC" and Font.ToHfont() the GpFont pointer as the "HFONT", so the text
 * calls (DrawText, FillRect, brushes, text and background colours) are done here with libgdiplus.
 * libgdiplus keeps a graphics whose HDC is out "busy" and refuses fills on it, so each drawing call
 * releases the HDC for its time and takes it again.
 * The caret, cursor and window-relation calls have no X11 counterpart here: they do nothing.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

typedef struct { float X, Y, Width, Height; } RectF;
typedef struct { int32_t left, top, right, bottom; } RECT;
typedef struct { int32_t x, y; } POINT;
typedef uint16_t WCHAR;

extern int GdipCreateSolidFill(uint32_t argb, void **brush);
extern int GdipDeleteBrush(void *brush);
extern int GdipFillRectangleI(void *graphics, void *brush, int x, int y, int w, int h);
extern int GdipDrawString(void *graphics, const WCHAR *s, int len, const void *font, const RectF *rc, const void *format, const void *brush);
extern int GdipMeasureString(void *graphics, const WCHAR *s, int len, const void *font, const RectF *layout, const void *format, RectF *box, int *fitted, int *lines);
extern int GdipStringFormatGetGenericTypographic(void **format);
extern int GdipCloneStringFormat(const void *format, void **clone);
extern int GdipSetStringFormatFlags(void *format, int flags);
extern int GdipGetDC(void *graphics, void **hdc);
extern int GdipReleaseDC(void *graphics, void *hdc);

#define DT_CALCRECT 0x400
#define StringFormatFlagsMeasureTrailingSpaces 0x800
#define StringFormatFlagsNoWrap 0x1000
#define MAX_DC 64
#define MAX_BRUSH 1024

/* State of one device context: the selected font and the text and background colours. */
typedef struct { void *hdc; void *font; uint32_t text; uint32_t bk; } DCSTATE;
static DCSTATE dcs[MAX_DC];
/* Brushes made by CreateSolidBrush: the handle is the index + 1, the colour a COLORREF. */
static uint32_t brushes[MAX_BRUSH];
static int brush_used[MAX_BRUSH];
static void *format;

static DCSTATE *dc(void *hdc)
{
    int i, free_i = -1;
    for (i = 0; i < MAX_DC; i++) {
        if (dcs[i].hdc == hdc) return &dcs[i];
        if (free_i < 0 && dcs[i].hdc == NULL) free_i = i;
    }
    if (free_i < 0) free_i = (int)(((uintptr_t)hdc >> 4) % MAX_DC);
    dcs[free_i].hdc = hdc; dcs[free_i].font = NULL; dcs[free_i].text = 0; dcs[free_i].bk = 0xFFFFFF;
    return &dcs[free_i];
}

static uint32_t argb(uint32_t colorref)
{
    return 0xFF000000u | ((colorref & 0xFF) << 16) | (colorref & 0xFF00) | ((colorref >> 16) & 0xFF);
}

static void *string_format(void)
{
    if (!format) {
        void *generic = NULL;
        GdipStringFormatGetGenericTypographic(&generic);
        GdipCloneStringFormat(generic, &format);
        GdipSetStringFormatFlags(format, StringFormatFlagsMeasureTrailingSpaces | StringFormatFlagsNoWrap);
    }
    return format;
}

static void dc_unbusy(void *hdc) { GdipReleaseDC(hdc, hdc); }
static void dc_busy(void *hdc) { void *h = NULL; GdipGetDC(hdc, &h); }

static int is_brush(void *h) { uintptr_t i = (uintptr_t)h; return i >= 1 && i <= MAX_BRUSH && brush_used[i - 1]; }

static int draw_text(void *hdc, const WCHAR *s, int n, RECT *rc, unsigned flags)
{
    DCSTATE *d = dc(hdc);
    float h = 0;
    RectF layout = { (float)rc->left, (float)rc->top, 100000.0f, 100000.0f }, box = { 0, 0, 0, 0 };
    if (!d->font) return 0;
    dc_unbusy(hdc);
    {
        /* A line is as high as GDI+ measures "A" (truncated), which is the viewer's line height. */
        static const WCHAR A[] = { 'A', 0 };
        RectF zero = { 0, 0, 0, 0 }, a = { 0, 0, 0, 0 };
        GdipMeasureString(hdc, A, 1, d->font, &zero, NULL, &a, NULL, NULL);
        h = (float)(int)a.Height;
    }
    if (n > 0) GdipMeasureString(hdc, s, n, d->font, &layout, string_format(), &box, NULL, NULL);
    if (flags & DT_CALCRECT) {
        rc->right = rc->left + (int)ceilf(box.Width);
        rc->bottom = rc->top + (int)ceilf(h);
        dc_busy(hdc);
        return (int)ceilf(h);
    }
    {
        void *bk = NULL, *fg = NULL;
        GdipCreateSolidFill(argb(d->bk), &bk);
        GdipFillRectangleI(hdc, bk, rc->left, rc->top, rc->right - rc->left, rc->bottom - rc->top);
        GdipDeleteBrush(bk);
        if (n > 0) {
            GdipCreateSolidFill(argb(d->text), &fg);
            GdipDrawString(hdc, s, n, d->font, &layout, string_format(), fg);
            GdipDeleteBrush(fg);
        }
    }
    dc_busy(hdc);
    return (int)ceilf(h);
}

int DrawTextW(void *hdc, const WCHAR *s, int n, RECT *rc, unsigned flags)
{
    if (n < 0) { n = 0; while (s[n]) n++; }
    return draw_text(hdc, s, n, rc, flags);
}

/* Mono passes ANSI strings as UTF-8; n counts the characters of the managed string. */
int DrawTextA(void *hdc, const char *s, int n, RECT *rc, unsigned flags)
{
    size_t len = strlen(s);
    WCHAR *w = malloc((len + 1) * sizeof(WCHAR));
    int count = 0, r;
    const unsigned char *p = (const unsigned char *)s;
    while (*p && (n < 0 || count < n)) {
        uint32_t c = *p++;
        if (c >= 0xF0 && p[0] && p[1] && p[2]) { c = ((c & 7) << 18) | ((p[0] & 0x3F) << 12) | ((p[1] & 0x3F) << 6) | (p[2] & 0x3F); p += 3; }
        else if (c >= 0xE0 && p[0] && p[1]) { c = ((c & 15) << 12) | ((p[0] & 0x3F) << 6) | (p[1] & 0x3F); p += 2; }
        else if (c >= 0xC0 && p[0]) { c = ((c & 31) << 6) | (p[0] & 0x3F); p += 1; }
        w[count++] = (WCHAR)(c > 0xFFFF ? '?' : c);
    }
    r = draw_text(hdc, w, count, rc, flags);
    free(w);
    return r;
}

int FillRect(void *hdc, const RECT *rc, void *hbrush)
{
    void *b = NULL;
    if (!is_brush(hbrush)) return 0;
    dc_unbusy(hdc);
    GdipCreateSolidFill(argb(brushes[(uintptr_t)hbrush - 1]), &b);
    GdipFillRectangleI(hdc, b, rc->left, rc->top, rc->right - rc->left, rc->bottom - rc->top);
    GdipDeleteBrush(b);
    dc_busy(hdc);
    return 1;
}

void *CreateSolidBrush(uint32_t colorref)
{
    uintptr_t i;
    for (i = 0; i < MAX_BRUSH; i++)
        if (!brush_used[i]) { brush_used[i] = 1; brushes[i] = colorref; return (void *)(i + 1); }
    return NULL;
}

/* Only brushes of CreateSolidBrush are freed: a font handle is Mono's own GpFont. */
int DeleteObject(void *h)
{
    if (is_brush(h)) { brush_used[(uintptr_t)h - 1] = 0; return 1; }
    return 1;
}

void *SelectObject(void *hdc, void *h)
{
    DCSTATE *d = dc(hdc);
    void *old = d->font;
    if (is_brush(h)) return NULL;
    d->font = h;
    return old;
}

uint32_t SetTextColor(void *hdc, uint32_t c) { DCSTATE *d = dc(hdc); uint32_t o = d->text; d->text = c; return o; }
uint32_t SetBkColor(void *hdc, uint32_t c) { DCSTATE *d = dc(hdc); uint32_t o = d->bk; d->bk = c; return o; }
uint32_t GetBkColor(void *hdc) { return dc(hdc)->bk; }

short GetKeyState(int key) { return 0; }
int IsChild(void *parent, void *hwnd) { return 0; }
int CreateCaret(void *hwnd, void *bmp, int w, int h) { return 1; }
int SetCaretPos(int x, int y) { return 1; }
int ShowCaret(void *hwnd) { return 1; }
int HideCaret(void *hwnd) { return 1; }
int DestroyCaret(void) { return 1; }
int GetCursorPos(POINT *p) { p->x = 0; p->y = 0; return 0; }
int ScreenToClient(void *hwnd, POINT *p) { return 1; }
