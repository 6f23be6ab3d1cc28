/* Stand-in for the user32/gdi32 functions that Janus.Windows.GridEX calls beyond those of win32.c, for Mono on X11
 * (built into the same libjanuswin32.so). Device contexts are those of win32.c: a libgdiplus Graphics, or a memory
 * DC holding the libgdiplus bitmap selected into it. BitBlt copies from a memory DC's bitmap; a screen cannot be
 * read back, so a copy from a Graphics does nothing. PatBlt inverts the rectangle on the window's X drawable (the
 * grid's splitter lines are drawn with a white brush and PATINVERT); brushes are not GDI objects here. ScrollDC
 * cannot move the pixels of a libgdiplus Graphics and reports failure; ValidateRect has no update region to
 * change under Mono. */
#include <dlfcn.h>
#include <stdint.h>
#include <stddef.h>

typedef void *HANDLE;
typedef struct { int left, top, right, bottom; } RECTAPI;
typedef unsigned long XID;

struct dc { void *graphics; void *bitmap; int memory; };
struct dc *find_dc(HANDLE h);

static int (*pGdipCreateBitmapFromScan0)(int, int, int, int, void *, void **);
static int (*pGdipGetImageGraphicsContext)(void *, void **);
static int (*pGdipDeleteGraphics)(void *);
static int (*pGdipDrawImageRectRectI)(void *, void *, int, int, int, int, int, int, int, int, int, void *, void *, void *);
static void *(*pXOpenDisplay)(const char *);
static void *(*pXCreateGC)(void *, XID, unsigned long, void *);
static int (*pXSetFunction)(void *, void *, int);
static int (*pXSetForeground)(void *, void *, unsigned long);
static int (*pXFillRectangle)(void *, XID, void *, int, int, unsigned, unsigned);
static int (*pXFreeGC)(void *, void *);
static int (*pXFlush)(void *);

static void *display;
static int loaded;

#define LOAD(lib, name) p##name = dlsym(lib, #name)

static void load(void)
{
	if (!loaded) {
		void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
		void *gdip = dlopen("libgdiplus.so.0", RTLD_LAZY);
		if (!gdip)
			gdip = dlopen("libgdiplus.so", RTLD_LAZY);
		if (gdip) {
			LOAD(gdip, GdipCreateBitmapFromScan0); LOAD(gdip, GdipGetImageGraphicsContext);
			LOAD(gdip, GdipDeleteGraphics); LOAD(gdip, GdipDrawImageRectRectI);
		}
		if (x11) {
			LOAD(x11, XOpenDisplay); LOAD(x11, XCreateGC); LOAD(x11, XSetFunction); LOAD(x11, XSetForeground);
			LOAD(x11, XFillRectangle); LOAD(x11, XFreeGC); LOAD(x11, XFlush);
			if (pXOpenDisplay)
				display = pXOpenDisplay(NULL);
		}
		loaded = 1;
	}
}

/* A 32-bit ARGB libgdiplus bitmap, the kind win32.c's memory DCs hold. */
HANDLE CreateCompatibleBitmap(HANDLE hdc, int width, int height)
{
	void *bitmap = NULL;
	load();
	if (pGdipCreateBitmapFromScan0 == NULL || width <= 0 || height <= 0)
		return NULL;
	pGdipCreateBitmapFromScan0(width, height, 0, 0x26200A, NULL, &bitmap);
	return bitmap;
}

/* Copies (SRCCOPY) a memory DC's bitmap onto a Graphics or into another memory DC's bitmap. */
int BitBlt(HANDLE dest, int x, int y, int width, int height, HANDLE src, int xSrc, int ySrc, int op)
{
	struct dc *from = find_dc(src), *to = find_dc(dest);
	void *graphics = NULL;
	int owned = 0, ok;
	load();
	if (pGdipDrawImageRectRectI == NULL || from == NULL || !from->memory || from->bitmap == NULL)
		return 0;
	if (to != NULL && to->memory) {
		if (to->bitmap == NULL || pGdipGetImageGraphicsContext(to->bitmap, &graphics) != 0)
			return 0;
		owned = 1;
	} else if (to != NULL) {
		graphics = to->graphics;
	} else {
		graphics = dest;
	}
	/* UnitPixel is 2. */
	ok = pGdipDrawImageRectRectI(graphics, from->bitmap, x, y, width, height, xSrc, ySrc, width, height, 2,
		NULL, NULL, NULL) == 0;
	if (owned)
		pGdipDeleteGraphics(graphics);
	return ok;
}

/* The window's DC: the window itself, remembered in a slot until the next calls reuse it. */
static XID windows[8];
static int nextWindow;

HANDLE GetWindowDC(HANDLE hwnd)
{
	int slot = nextWindow;
	nextWindow = (nextWindow + 1) % 8;
	windows[slot] = (XID)(uintptr_t)hwnd;
	return &windows[slot];
}

HANDLE CreateBrushIndirect(void *logBrush)
{
	return NULL;
}

/* PATINVERT (0x5A0049) with the white brush inverts the rectangle; other raster operations are not drawn. */
int PatBlt(HANDLE hdc, int x, int y, int width, int height, unsigned op)
{
	XID window;
	void *gc;
	load();
	if (display == NULL || pXCreateGC == NULL || hdc < (HANDLE)&windows[0] || hdc > (HANDLE)&windows[7]
		|| op != 0x5A0049 || width <= 0 || height <= 0)
		return 0;
	window = *(XID *)hdc;
	gc = pXCreateGC(display, window, 0, NULL);
	if (gc == NULL)
		return 0;
	/* GXxor is 6. */
	pXSetFunction(display, gc, 6);
	pXSetForeground(display, gc, 0xFFFFFF);
	pXFillRectangle(display, window, gc, x, y, (unsigned)width, (unsigned)height);
	pXFreeGC(display, gc);
	pXFlush(display);
	return 1;
}

int ScrollDC(HANDLE hdc, int dx, int dy, RECTAPI *scroll, RECTAPI *clip, HANDLE region, RECTAPI *update)
{
	return 0;
}

int ValidateRect(HANDLE hwnd, RECTAPI *rect)
{
	return 1;
}
