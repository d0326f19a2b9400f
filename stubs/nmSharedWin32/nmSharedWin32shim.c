/*
 * Stand-in for the user32.dll / gdi32.dll calls of nmShared.nmWin32 (040) under Mono on Linux, mapped by
 * <dllmap> in nmShared.dll.config (this folder, copied beside nmShared.dll). Used by the project chart (004):
 * WM_SETREDRAW and the tool bar image-list messages (SendMessage) and RedrawWindow have no X11 counterpart
 * here and do nothing; the chart's .bmp export asks CreateCompatibleBitmap for a bitmap, which is made with
 * libgdiplus (whose GdipCreateBitmapFromHBITMAP, behind Image.FromHbitmap, takes it as a GpBitmap), and
 * DeleteObject frees it.
 */
#include <stdint.h>

extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A

intptr_t SendMessageW(void *hwnd, unsigned msg, intptr_t wparam, intptr_t lparam) { return 0; }
intptr_t SendMessage(void *hwnd, unsigned msg, intptr_t wparam, intptr_t lparam) { return 0; }
int RedrawWindow(void *hwnd, void *rcUpdate, void *rgnUpdate, unsigned flags) { return 1; }
/* The approximation program's chart area (044) asks whether a window is a child of a chart: the window tree
   of Mono's X11 driver is not seen from here, so no window is (its mouse-wheel redirection stays idle). */
int IsChild(void *parent, void *hwnd) { return 0; }
/* The project settings tree (028) keeps its scroll position through Get/SetScrollInfo: Mono's X11 driver keeps
   a tree view's scroll bars inside the control, out of reach here, so both fail (return 0) and leave the
   SCROLLINFO as given (the position kept is 0). */
int GetScrollInfo(void *hwnd, int bar, void *info) { return 0; }
int SetScrollInfo(void *hwnd, int bar, void *info, int redraw) { return 0; }

void *CreateCompatibleBitmap(void *hdc, int width, int height)
{
    void *bitmap = 0;
    if (width <= 0 || height <= 0 || GdipCreateBitmapFromScan0(width, height, 0, PixelFormat32bppARGB, 0, &bitmap) != 0)
        return 0;
    return bitmap;
}

int DeleteObject(void *h)
{
    return h != 0 && GdipDisposeImage(h) == 0;
}
