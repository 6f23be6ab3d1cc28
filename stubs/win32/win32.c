/* Stand-in for the user32/gdi32 functions that Janus.Windows.Common calls (the SuperTip window), for Mono on X11.
 * Each function does the nearest plain thing: device contexts are libgdiplus Graphics objects (the kind that
 * Graphics.FromHdc takes under Mono), windows are the X windows behind Mono's handles. libX11 and libgdiplus are
 * opened at run time, so building needs only a C compiler. */
#include <dlfcn.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef void *HANDLE;
typedef struct { int x, y; } POINTAPI;
typedef struct { int cx, cy; } SIZEAPI;
typedef struct { int left, top, right, bottom; } RECTAPI;
typedef struct { HANDLE hdc; int fErase; int x, y, width, height; int fRestore, fIncUpdate, reserved[8]; } PAINTSTRUCTAPI;

/* libX11 */
typedef unsigned long XID;
typedef struct { int x, y, width, height, border_width, depth; void *visual; XID root; int cls, bit_gravity,
	win_gravity, backing_store; unsigned long backing_planes, backing_pixel; int save_under; XID colormap;
	int map_installed, map_state; long all_event_masks, your_event_mask, do_not_propagate_mask; int override_redirect;
	void *screen; } XWindowAttributes;
static void *(*pXOpenDisplay)(const char *);
static int (*pXFlush)(void *);
static int (*pXSync)(void *, int);
static int (*pXMapRaised)(void *, XID);
static int (*pXMapWindow)(void *, XID);
static int (*pXUnmapWindow)(void *, XID);
static int (*pXMoveWindow)(void *, XID, int, int);
static int (*pXResizeWindow)(void *, XID, unsigned, unsigned);
static int (*pXReparentWindow)(void *, XID, XID, int, int);
static int (*pXGetWindowAttributes)(void *, XID, XWindowAttributes *);
static int (*pXTranslateCoordinates)(void *, XID, XID, int, int, int *, int *, XID *);
static int (*pXQueryTree)(void *, XID, XID *, XID *, XID **, unsigned *);
static int (*pXFree)(void *);
static int (*pXDefaultDepth)(void *, int);
static XID (*pXDefaultRootWindow)(void *);

/* libgdiplus */
static int (*pGdipCreateBitmapFromScan0)(int, int, int, int, void *, void **);
static int (*pGdipGetImageGraphicsContext)(void *, void **);
static int (*pGdipDeleteGraphics)(void *);
static int (*pGdipDisposeImage)(void *);
static int (*pGdipCreateFromXDrawable_linux)(XID, void *, void **);
static int (*pGdipDrawImageRectI)(void *, void *, int, int, int, int);
static int (*pGdipGetImageWidth)(void *, unsigned *);
static int (*pGdipGetImageHeight)(void *, unsigned *);
static int (*pGdipBitmapGetPixel)(void *, int, int, unsigned *);
/* libX11 and libXext: the 1-bit mask that gives a layered window the shape of the pixels it paints */
static XID (*pXCreatePixmap)(void *, XID, unsigned, unsigned, unsigned);
static int (*pXFreePixmap)(void *, XID);
static void *(*pXCreateGC)(void *, XID, unsigned long, void *);
static int (*pXFreeGC)(void *, void *);
static int (*pXSetForeground)(void *, void *, unsigned long);
static int (*pXFillRectangle)(void *, XID, void *, int, int, unsigned, unsigned);
static int (*pXDrawPoint)(void *, XID, void *, int, int);
static void (*pXShapeCombineMask)(void *, XID, int, int, int, XID, int);

static void *display;
static int loaded;

#define LOAD(lib, name) p##name = dlsym(lib, #name)

static int init(void)
{
	if (!loaded) {
		void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
		void *gdip = dlopen("libgdiplus.so.0", RTLD_LAZY);
		if (!gdip)
			gdip = dlopen("libgdiplus.so", RTLD_LAZY);
		if (x11) {
			LOAD(x11, XOpenDisplay); LOAD(x11, XFlush); LOAD(x11, XSync); LOAD(x11, XMapRaised); LOAD(x11, XMapWindow);
			LOAD(x11, XUnmapWindow); LOAD(x11, XMoveWindow); LOAD(x11, XResizeWindow); LOAD(x11, XReparentWindow);
			LOAD(x11, XGetWindowAttributes); LOAD(x11, XTranslateCoordinates); LOAD(x11, XQueryTree);
			LOAD(x11, XFree); LOAD(x11, XDefaultDepth); LOAD(x11, XDefaultRootWindow);
			LOAD(x11, XCreatePixmap); LOAD(x11, XFreePixmap); LOAD(x11, XCreateGC); LOAD(x11, XFreeGC);
			LOAD(x11, XSetForeground); LOAD(x11, XFillRectangle); LOAD(x11, XDrawPoint);
			void *xext = dlopen("libXext.so.6", RTLD_LAZY);
			if (xext)
				LOAD(xext, XShapeCombineMask);
			display = pXOpenDisplay(NULL);
		}
		if (gdip) {
			LOAD(gdip, GdipCreateBitmapFromScan0); LOAD(gdip, GdipGetImageGraphicsContext);
			LOAD(gdip, GdipDeleteGraphics); LOAD(gdip, GdipDisposeImage); LOAD(gdip, GdipCreateFromXDrawable_linux);
			LOAD(gdip, GdipDrawImageRectI); LOAD(gdip, GdipGetImageWidth); LOAD(gdip, GdipGetImageHeight);
			LOAD(gdip, GdipBitmapGetPixel);
		}
		loaded = 1;
	}
	return display != NULL && pGdipDeleteGraphics != NULL;
}

/* Device contexts handed out: a Graphics, the bitmap behind it (screen DC) or the bitmap selected (memory DC). */
#define MAXDC 64
static struct dc { void *graphics; void *bitmap; int memory; } dcs[MAXDC];

struct dc *find_dc(HANDLE h)
{
	for (int i = 0; i < MAXDC; i++)
		if (h != NULL && (dcs[i].graphics == h || (dcs[i].memory && (HANDLE)&dcs[i] == h)))
			return &dcs[i];
	return NULL;
}

static struct dc *new_dc(void)
{
	for (int i = 0; i < MAXDC; i++)
		if (dcs[i].graphics == NULL && !dcs[i].memory)
			return &dcs[i];
	return NULL;
}

/* The top-level X window (the child of the root) that holds a Mono handle. */
static XID top_window(XID w)
{
	XID root, parent, *children;
	unsigned n;
	while (pXQueryTree(display, w, &root, &parent, &children, &n)) {
		if (children)
			pXFree(children);
		if (parent == root || parent == 0)
			break;
		w = parent;
	}
	return w;
}

/* GetDC(NULL) is the screen: a small bitmap's Graphics for measuring text; GetDC(hwnd) draws on the window. */
HANDLE GetDC(HANDLE hwnd)
{
	struct dc *dc;
	void *graphics = NULL, *bitmap = NULL;
	if (!init() || (dc = new_dc()) == NULL)
		return NULL;
	if (hwnd == NULL) {
		if (pGdipCreateBitmapFromScan0(1, 1, 0, 0x26200A, NULL, &bitmap) != 0)
			return NULL;
		pGdipGetImageGraphicsContext(bitmap, &graphics);
	} else {
		pGdipCreateFromXDrawable_linux((XID)(uintptr_t)hwnd, display, &graphics);
	}
	if (graphics == NULL) {
		if (bitmap)
			pGdipDisposeImage(bitmap);
		return NULL;
	}
	dc->graphics = graphics;
	dc->bitmap = bitmap;
	dc->memory = 0;
	return graphics;
}

int ReleaseDC(HANDLE hwnd, HANDLE hdc)
{
	struct dc *dc = find_dc(hdc);
	if (dc == NULL || dc->memory)
		return 0;
	pGdipDeleteGraphics(dc->graphics);
	if (dc->bitmap)
		pGdipDisposeImage(dc->bitmap);
	memset(dc, 0, sizeof *dc);
	pXFlush(display);
	return 1;
}

/* BITSPIXEL (12) is the depth of the screen; LOGPIXELSX/Y (88/90) are 96. */
HANDLE GetDeviceCaps(HANDLE hdc, int index)
{
	if (!init())
		return 0;
	if (index == 12)
		return (HANDLE)(intptr_t)pXDefaultDepth(display, 0);
	if (index == 88 || index == 90)
		return (HANDLE)(intptr_t)96;
	return 0;
}

/* A memory DC only remembers the bitmap selected into it (a libgdiplus bitmap from Bitmap.GetHbitmap). */
HANDLE CreateCompatibleDC(HANDLE hdc)
{
	struct dc *dc;
	if (!init() || (dc = new_dc()) == NULL)
		return NULL;
	dc->memory = 1;
	dc->bitmap = NULL;
	return dc;
}

HANDLE SelectObject(HANDLE hdc, HANDLE obj)
{
	struct dc *dc = find_dc(hdc);
	void *old;
	if (dc == NULL || !dc->memory)
		return NULL;
	old = dc->bitmap;
	dc->bitmap = obj;
	return old;
}

int DeleteDC(HANDLE hdc)
{
	struct dc *dc = find_dc(hdc);
	if (dc == NULL || !dc->memory)
		return 0;
	memset(dc, 0, sizeof *dc);
	return 1;
}

HANDLE DeleteObject(HANDLE obj)
{
	if (init() && obj != NULL)
		pGdipDisposeImage(obj);
	return (HANDLE)1;
}

/* Moves the window to the destination and paints the memory DC's bitmap on it (no alpha blending with the screen). */
/* X has no per-pixel alpha without a compositing manager: a layered window takes the shape of the pixels its
 * bitmap paints (alpha above zero), so the parts it leaves see-through (a menu shadow's inside) let what lies
 * below show and take the mouse. */
static void shape_to_bitmap(XID hwnd, void *bitmap, unsigned width, unsigned height, int sx, int sy)
{
	XID top, mask;
	void *gc;
	if (pXShapeCombineMask == NULL || pGdipBitmapGetPixel == NULL || pXCreatePixmap == NULL || width == 0 || height == 0)
		return;
	top = top_window(hwnd);
	mask = pXCreatePixmap(display, top, width, height, 1);
	gc = pXCreateGC(display, mask, 0, NULL);
	pXSetForeground(display, gc, 0);
	pXFillRectangle(display, mask, gc, 0, 0, width, height);
	pXSetForeground(display, gc, 1);
	for (unsigned y = 0; y < height; y++)
		for (unsigned x = 0; x < width; x++) {
			unsigned argb = 0;
			if (pGdipBitmapGetPixel(bitmap, (int)x + sx, (int)y + sy, &argb) == 0 && (argb >> 24) != 0)
				pXDrawPoint(display, mask, gc, (int)x, (int)y);
		}
	pXShapeCombineMask(display, top, 0, 0, 0, mask, 0);
	pXFreeGC(display, gc);
	pXFreePixmap(display, mask);
}

int UpdateLayeredWindow(HANDLE hwnd, HANDLE hdcDst, POINTAPI *pos, SIZEAPI *size, HANDLE hdcSrc, POINTAPI *src,
	int key, void *blend, int flags)
{
	struct dc *dc = find_dc(hdcSrc);
	void *graphics = NULL;
	unsigned width = 0, height = 0;
	if (!init() || hwnd == NULL)
		return 0;
	if (pos != NULL)
		pXMoveWindow(display, top_window((XID)(uintptr_t)hwnd), pos->x, pos->y);
	if (dc != NULL && dc->bitmap != NULL) {
		pGdipGetImageWidth(dc->bitmap, &width);
		pGdipGetImageHeight(dc->bitmap, &height);
		shape_to_bitmap((XID)(uintptr_t)hwnd, dc->bitmap, width, height, src ? src->x : 0, src ? src->y : 0);
		pGdipCreateFromXDrawable_linux((XID)(uintptr_t)hwnd, display, &graphics);
		if (graphics != NULL) {
			pGdipDrawImageRectI(graphics, dc->bitmap, src ? -src->x : 0, src ? -src->y : 0, width, height);
			pGdipDeleteGraphics(graphics);
		}
	}
	pXFlush(display);
	return 1;
}

/* SW_HIDE (0) unmaps the window; the other commands map and raise it. */
int ShowWindow(HANDLE hwnd, int cmd)
{
	XID w;
	if (!init() || hwnd == NULL)
		return 0;
	w = (XID)(uintptr_t)hwnd;
	if (cmd == 0) {
		pXUnmapWindow(display, top_window(w));
	} else {
		pXMapWindow(display, w);
		pXMapRaised(display, top_window(w));
	}
	pXFlush(display);
	return 0;
}

int SetWindowPos(HANDLE hwnd, HANDLE after, int x, int y, int cx, int cy, unsigned flags)
{
	XID top;
	if (!init() || hwnd == NULL)
		return 0;
	top = top_window((XID)(uintptr_t)hwnd);
	if (!(flags & 0x2))
		pXMoveWindow(display, top, x, y);
	if (!(flags & 0x1) && cx > 0 && cy > 0)
		pXResizeWindow(display, top, cx, cy);
	if (flags & 0x80)
		pXUnmapWindow(display, top);
	else if (flags & 0x40)
		pXMapRaised(display, top);
	pXFlush(display);
	return 1;
}

/* A window parented to the desktop (the root window, from GetDesktopWindow) becomes a top-level window
 * itself and the previous parent is returned, so that a second call can put it back. The reparent is done by the
 * server before the call returns (XSync), so that Mono's next move of the window, sent on its own connection,
 * comes after it. */
HANDLE SetParent(HANDLE child, HANDLE parent)
{
	XID root, old, *children;
	unsigned n;
	if (!init() || child == NULL || parent == NULL)
		return NULL;
	if (pXDefaultRootWindow != NULL && (XID)(uintptr_t)parent == pXDefaultRootWindow(display)) {
		old = 0;
		if (pXQueryTree(display, (XID)(uintptr_t)child, &root, &old, &children, &n) && children)
			pXFree(children);
		pXReparentWindow(display, (XID)(uintptr_t)child, (XID)(uintptr_t)parent, 0, 0);
		pXSync(display, 0);
		return (HANDLE)(uintptr_t)old;
	}
	pXReparentWindow(display, top_window((XID)(uintptr_t)child), (XID)(uintptr_t)parent, 0, 0);
	pXSync(display, 0);
	return NULL;
}

/* The desktop is the X root window. */
HANDLE GetDesktopWindow(void)
{
	if (!init() || pXDefaultRootWindow == NULL)
		return NULL;
	return (HANDLE)(uintptr_t)pXDefaultRootWindow(display);
}

int GetWindowRect(HANDLE hwnd, RECTAPI *rect)
{
	XWindowAttributes attributes;
	XID child;
	int x = 0, y = 0;
	if (!init() || hwnd == NULL || !pXGetWindowAttributes(display, (XID)(uintptr_t)hwnd, &attributes))
		return 0;
	pXTranslateCoordinates(display, (XID)(uintptr_t)hwnd, attributes.root, 0, 0, &x, &y, &child);
	rect->left = x;
	rect->top = y;
	rect->right = x + attributes.width;
	rect->bottom = y + attributes.height;
	return 1;
}

HANDLE BeginPaint(HANDLE hwnd, PAINTSTRUCTAPI *ps)
{
	RECTAPI rect;
	memset(ps, 0, sizeof *ps);
	ps->hdc = GetDC(hwnd);
	if (GetWindowRect(hwnd, &rect)) {
		ps->width = rect.right - rect.left;
		ps->height = rect.bottom - rect.top;
	}
	return ps->hdc;
}

int EndPaint(HANDLE hwnd, PAINTSTRUCTAPI *ps)
{
	return ReleaseDC(hwnd, ps->hdc);
}

/* The pointer is X's own: there is no cursor to load or set here. */
HANDLE LoadCursor(HANDLE instance, unsigned id)
{
	return NULL;
}

HANDLE SetCursor(HANDLE cursor)
{
	return NULL;
}
