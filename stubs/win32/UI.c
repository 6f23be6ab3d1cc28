/* Stand-in for the user32 message-queue functions that the command bars' popup menu (Janus.Windows.UI) runs
 * its modal loop on, for Mono on X11 (built into the same libjanuswin32.so). Mono keeps window messages in its
 * own managed queue, which native code cannot read: here PeekMessage finds no message, and WaitMessage lets
 * Mono dispatch what is waiting (System.Windows.Forms.Application.DoEvents, reached through Mono's embedding
 * functions, which the mono executable exports), so the menu's windows get their mouse and keyboard messages
 * through their own handlers while the loop runs. Also the gdi32 region functions of the drag frames and the
 * window-style and window-DC calls of the tabbed MDI client, the tooltip's DestroyWindow and the status bar's
 * GetKeyboardState (below). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <string.h>
#include <stdint.h>
#include <unistd.h>

typedef void *HANDLE;
/* The MSG layout: hwnd, message, wParam, lParam, time, pt. */
typedef struct { HANDLE hwnd; unsigned message; void *wparam; void *lparam; unsigned time; int x, y; } MSGAPI;

static void *do_events;
static void *(*p_mono_runtime_invoke)(void *, void *, void **, void **);

static void *find_do_events(void)
{
	if (!do_events) {
		void *(*image_loaded)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
		void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
		void *(*method_from_name)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
		p_mono_runtime_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
		if (image_loaded && class_from_name && method_from_name && p_mono_runtime_invoke) {
			void *image = image_loaded("System.Windows.Forms");
			void *application = image ? class_from_name(image, "System.Windows.Forms", "Application") : 0;
			if (application)
				do_events = method_from_name(application, "DoEvents", 0);
		}
	}
	return do_events;
}

/* Dispatches the messages waiting in Mono's queue, then gives the processor up for a moment. */
int WaitMessage(void)
{
	void *exception = 0;
	void *method = find_do_events();
	if (method)
		p_mono_runtime_invoke(method, 0, 0, &exception);
	usleep(10000);
	return 1;
}

int PeekMessage(MSGAPI *msg, HANDLE hwnd, unsigned min, unsigned max, unsigned remove) { return 0; }
int PeekMessageW(MSGAPI *msg, HANDLE hwnd, unsigned min, unsigned max, unsigned remove) { return 0; }

/* Waits as WaitMessage does and hands back an empty message. */
int GetMessage(MSGAPI *msg, HANDLE hwnd, unsigned min, unsigned max)
{
	WaitMessage();
	if (msg)
		memset(msg, 0, sizeof(*msg));
	return 1;
}

int TranslateMessage(MSGAPI *msg) { return 0; }
intptr_t DispatchMessage(MSGAPI *msg) { return 0; }

/* The hatched frames that follow a dragged panel or splitter (DrawingUtilities.DrawReversibleFrames) are inverted
 * on the screen DC through a clip region. Under Mono the screen DC is win32.c's 1x1 measuring bitmap, on which
 * nothing shows, so no region is made: the frame is not drawn while the drag itself goes on. */
typedef struct { int left, top, right, bottom; } RGNRECT;
HANDLE CreateRectRgnIndirect(RGNRECT *rect) { return 0; }
int CombineRgn(HANDLE dest, HANDLE src1, HANDLE src2, int mode) { return 0; }
int SelectClipRgn(HANDLE hdc, HANDLE region) { return 1; }
int GetClipBox(HANDLE hdc, RGNRECT *rect)
{
	if (rect)
		memset(rect, 0, sizeof(*rect));
	return 1;
}

/* Window styles and window procedures stay Mono's own: a window reports no Win32 style bits (so the tabbed MDI
 * client has no client edge to take off) and a style or procedure set here changes nothing. */
int GetWindowLong(HANDLE hwnd, int index) { return 0; }
intptr_t SetWindowLong(HANDLE hwnd, int index, intptr_t value) { return 0; }

/* The UI assembly's GetWindowDC (Janus.Windows.UI.dll.config maps it here): a DC that draws on the window, as
 * win32.c's GetDC(hwnd) does, for Graphics.FromHdc; an X11 window has no non-client area of its own. */
HANDLE GetDC(HANDLE hwnd);
HANDLE UIGetWindowDC(HANDLE hwnd) { return GetDC(hwnd); }

/* The UI assembly's SetParent (mapped here as GetWindowDC is): a null parent is the desktop, as in Win32. A Mono
 * handle is the client window inside the control's outer window, and the outer window is the one that goes to the
 * desktop, so the combo boxes' and the font picker's drop-down lists, parented to it while open, show above the form;
 * win32.c's SetParent gives it back to its previous parent when the list closes. */
HANDLE SetParent(HANDLE child, HANDLE parent);
HANDLE GetDesktopWindow(void);
HANDLE UISetParent(HANDLE child, HANDLE parent)
{
	static void *x11, *display;
	static int (*query_tree)(void *, unsigned long, unsigned long *, unsigned long *, unsigned long **, unsigned *);
	static int (*x_free)(void *);
	unsigned long root, outer = 0, *children = 0;
	unsigned n;
	if (parent != 0 || child == 0)
		return SetParent(child, parent);
	if (!x11 && (x11 = dlopen("libX11.so.6", RTLD_LAZY)) != 0) {
		void *(*open_display)(const char *) = dlsym(x11, "XOpenDisplay");
		query_tree = dlsym(x11, "XQueryTree");
		x_free = dlsym(x11, "XFree");
		display = open_display ? open_display(0) : 0;
	}
	if (display && query_tree && query_tree(display, (unsigned long)(uintptr_t)child, &root, &outer, &children, &n) && children)
		x_free(children);
	return SetParent(outer ? (HANDLE)(uintptr_t)outer : child, GetDesktopWindow());
}

/* DestroyWindow: Mono's own destruction of the window (System.Windows.Forms.XplatUI.DestroyWindow, reached through
 * the embedding functions as WaitMessage reaches Application.DoEvents), for a window that no NativeWindow holds any
 * more (the custom tooltip lets its window go first: Mono destroys no window through a NativeWindow that is not a
 * control's). */
static void *destroy_window;

int DestroyWindow(HANDLE hwnd)
{
	void *exception = 0;
	void *args[1];
	if (!destroy_window) {
		void *(*image_loaded)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
		void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
		void *(*method_from_name)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
		p_mono_runtime_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
		if (image_loaded && class_from_name && method_from_name && p_mono_runtime_invoke) {
			void *image = image_loaded("System.Windows.Forms");
			void *xplatui = image ? class_from_name(image, "System.Windows.Forms", "XplatUI") : 0;
			if (xplatui)
				destroy_window = method_from_name(xplatui, "DestroyWindow", 1);
		}
	}
	if (!destroy_window || hwnd == 0)
		return 0;
	args[0] = &hwnd;
	p_mono_runtime_invoke(destroy_window, 0, args, &exception);
	return exception == 0;
}

/* GetKeyboardState for the status bar's toggle-key panels: the X keyboard's lock indicators (Caps Lock, Num Lock and
 * Scroll Lock, the first three of the core keyboard's indicators) as the toggled state of those keys; no other key
 * is reported down. */
int GetKeyboardState(unsigned char *states)
{
	static void *display;
	static void *(*open_display)(const char *);
	static int (*indicator_state)(void *, unsigned, unsigned *);
	unsigned indicators = 0;
	if (states == 0)
		return 0;
	memset(states, 0, 256);
	if (!indicator_state) {
		void *x11 = dlopen("libX11.so.6", RTLD_LAZY);
		if (x11) {
			open_display = dlsym(x11, "XOpenDisplay");
			indicator_state = dlsym(x11, "XkbGetIndicatorState");
		}
	}
	if (!display && open_display)
		display = open_display(0);
	/* XkbUseCoreKbd is 0x0100; Success is 0. */
	if (display && indicator_state && indicator_state(display, 0x0100, &indicators) == 0) {
		if (indicators & 1)
			states[0x14] = 1;
		if (indicators & 2)
			states[0x90] = 1;
		if (indicators & 4)
			states[0x91] = 1;
	}
	return 1;
}
