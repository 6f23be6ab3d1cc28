/* Stand-in for the user32 message-queue functions that the command bars' popup menu and the drag of a command
 * (Janus.Windows.UI) run their modal loops on, for Mono on X11 (built into the same libjanuswin32.so). Mono keeps
 * window messages in its own managed queue, which native code reads through Mono's embedding functions (which the
 * mono executable exports): WaitMessage dispatches the messages waiting there, and keeps a keyboard or mouse message
 * for the loop's PeekMessage and GetMessage (below). Also the gdi32 region functions of the drag frames and the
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

/* A P/Invoke leaves its thread in Mono's GC-safe (blocking) state, in which the embedding functions may not be called
 * (one that waits for a runtime lock held by another thread aborts the process): the functions here, and those of
 * RibbonMenu.c, call them inside a GC-unsafe region, entered by enter_mono and left by leave_mono. */
void *enter_mono(void **stackdata)
{
	static void *(*enter)(void **);
	if (!enter)
		enter = dlsym(RTLD_DEFAULT, "mono_threads_enter_gc_unsafe_region");
	return enter ? enter(stackdata) : 0;
}

void leave_mono(void *cookie, void **stackdata)
{
	static void (*leave)(void *, void **);
	if (!leave)
		leave = dlsym(RTLD_DEFAULT, "mono_threads_exit_gc_unsafe_region");
	if (leave)
		leave(cookie, stackdata);
}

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

/* Mono's own queue functions (System.Windows.Forms.XplatUI), reached through the embedding functions as DoEvents is,
 * on messages of Mono's MSG type, each held by a GC handle so that it stays put between calls. */
static void *x_peek, *x_translate, *x_dispatch, *x_start_loop, *msg_class, *f_hwnd, *f_message, *f_wparam, *f_lparam;
static void *(*p_thread_current)(void);
static unsigned held, taken;   /* GC handles of the key message waiting for the loop and of the one it took */
static void *(*p_unbox)(void *);
static void *(*p_target)(unsigned);
static void (*p_free)(unsigned);

static int find_xplatui(void)
{
	if (!x_start_loop) {
		void *(*image_loaded)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
		void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
		void *(*method_from_name)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
		void *(*field_from_name)(void *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_get_field_from_name");
		void *image, *xplatui;
		p_mono_runtime_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
		p_thread_current = dlsym(RTLD_DEFAULT, "mono_thread_current");
		p_unbox = dlsym(RTLD_DEFAULT, "mono_object_unbox");
		p_target = dlsym(RTLD_DEFAULT, "mono_gchandle_get_target");
		p_free = dlsym(RTLD_DEFAULT, "mono_gchandle_free");
		if (!image_loaded || !class_from_name || !method_from_name || !field_from_name || !p_thread_current
			|| !p_mono_runtime_invoke || !p_unbox || !p_target || !p_free
			|| !(image = image_loaded("System.Windows.Forms"))
			|| !(xplatui = class_from_name(image, "System.Windows.Forms", "XplatUI"))
			|| !(msg_class = class_from_name(image, "System.Windows.Forms", "MSG")))
			return 0;
		x_peek = method_from_name(xplatui, "PeekMessage", 6);
		x_translate = method_from_name(xplatui, "TranslateMessage", 1);
		x_dispatch = method_from_name(xplatui, "DispatchMessage", 1);
		f_hwnd = field_from_name(msg_class, "hwnd");
		f_message = field_from_name(msg_class, "message");
		f_wparam = field_from_name(msg_class, "wParam");
		f_lparam = field_from_name(msg_class, "lParam");
		if (!x_peek || !x_translate || !x_dispatch || !f_hwnd || !f_message || !f_wparam || !f_lparam)
			return 0;
		x_start_loop = method_from_name(xplatui, "StartLoop", 1);
	}
	return x_start_loop != 0;
}

/* Takes the next message off Mono's queue into a new MSG held by a GC handle; 0 when none waits. */
static unsigned next_message(void)
{
	void *(*domain_get)(void) = dlsym(RTLD_DEFAULT, "mono_domain_get");
	void *(*object_new)(void *, void *) = dlsym(RTLD_DEFAULT, "mono_object_new");
	unsigned (*gchandle_new)(void *, int) = dlsym(RTLD_DEFAULT, "mono_gchandle_new");
	void *msg, *queue, *result, *exception = 0, *args[6];
	void *hwnd = 0;
	int min = 0, max = 0;
	unsigned remove = 1, handle;
	if (!domain_get || !object_new || !gchandle_new || !(msg = object_new(domain_get(), msg_class)))
		return 0;
	handle = gchandle_new(msg, 1);
	/* The calling thread's queue (each thread that makes windows has its own). */
	args[0] = p_thread_current();
	queue = p_mono_runtime_invoke(x_start_loop, 0, args, &exception);
	if (exception || !queue) {
		p_free(handle);
		return 0;
	}
	args[0] = queue; args[1] = p_unbox(msg); args[2] = &hwnd; args[3] = &min; args[4] = &max; args[5] = &remove;
	result = p_mono_runtime_invoke(x_peek, 0, args, &exception);
	if (exception || !result || !*(unsigned char *)p_unbox(result)) {
		p_free(handle);
		return 0;
	}
	return handle;
}

static void read_message(unsigned handle, MSGAPI *msg)
{
	void (*field_get)(void *, void *, void *) = dlsym(RTLD_DEFAULT, "mono_field_get_value");
	void *object = p_target(handle);
	memset(msg, 0, sizeof(*msg));
	field_get(object, f_hwnd, &msg->hwnd);
	field_get(object, f_message, &msg->message);
	field_get(object, f_wparam, &msg->wparam);
	field_get(object, f_lparam, &msg->lparam);
}

static void *call_on(void *method, unsigned handle)
{
	void *exception = 0, *args[1];
	args[0] = p_unbox(p_target(handle));
	return p_mono_runtime_invoke(method, 0, args, &exception);
}

/* Waits for input. Mono's waiting messages are translated and dispatched, as Application.DoEvents does; a keyboard
 * message (WM_KEYDOWN to WM_SYSKEYUP) or a mouse message (WM_MOUSEMOVE to WM_MOUSEHWHEEL) is kept for the loop
 * instead, which reads it through PeekMessage and GetMessage and drives the menu or the drag with it, dispatching
 * what it does not take, as it does in Win32. */
int WaitMessage(void)
{
	MSGAPI msg;
	unsigned handle;
	void *stackdata, *cookie;
	if (held)
		return 1;
	cookie = enter_mono(&stackdata);
	if (!find_xplatui()) {
		void *exception = 0;
		void *method = find_do_events();
		if (method)
			p_mono_runtime_invoke(method, 0, 0, &exception);
	} else {
		while ((handle = next_message()) != 0) {
			read_message(handle, &msg);
			if ((msg.message >= 0x100 && msg.message <= 0x105) || (msg.message >= 0x200 && msg.message <= 0x20E)) {
				held = handle;
				leave_mono(cookie, &stackdata);
				return 1;
			}
			call_on(x_translate, handle);
			call_on(x_dispatch, handle);
			p_free(handle);
		}
	}
	leave_mono(cookie, &stackdata);
	usleep(10000);
	return 1;
}

/* The kept input message, left in place or taken (PM_REMOVE); no other message is ever waiting here. */
int PeekMessage(MSGAPI *msg, HANDLE hwnd, unsigned min, unsigned max, unsigned remove)
{
	void *stackdata, *cookie;
	if (!held)
		return 0;
	cookie = enter_mono(&stackdata);
	if (msg)
		read_message(held, msg);
	if (remove & 1) {
		if (taken)
			p_free(taken);
		taken = held;
		held = 0;
	}
	leave_mono(cookie, &stackdata);
	return 1;
}
int PeekMessageW(MSGAPI *msg, HANDLE hwnd, unsigned min, unsigned max, unsigned remove)
{
	return PeekMessage(msg, hwnd, min, max, remove);
}

/* Takes the kept input message, after waiting as WaitMessage does when there is none (an empty message then). */
int GetMessage(MSGAPI *msg, HANDLE hwnd, unsigned min, unsigned max)
{
	if (!held)
		WaitMessage();
	if (!PeekMessage(msg, hwnd, min, max, 1) && msg)
		memset(msg, 0, sizeof(*msg));
	return 1;
}

/* Translation and dispatch of the message last taken (other messages were dispatched by WaitMessage). */
static int is_taken(MSGAPI *msg)
{
	MSGAPI t;
	if (!taken || !msg)
		return 0;
	read_message(taken, &t);
	return t.hwnd == msg->hwnd && t.message == msg->message && t.wparam == msg->wparam;
}

int TranslateMessage(MSGAPI *msg)
{
	void *stackdata, *cookie = enter_mono(&stackdata);
	int translated = is_taken(msg) && call_on(x_translate, taken) != 0;
	leave_mono(cookie, &stackdata);
	return translated;
}

intptr_t DispatchMessage(MSGAPI *msg)
{
	void *stackdata, *cookie = enter_mono(&stackdata);
	if (is_taken(msg)) {
		call_on(x_dispatch, taken);
		p_free(taken);
		taken = 0;
	}
	leave_mono(cookie, &stackdata);
	return 0;
}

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

/* The UI assembly's SetParent (mapped here as GetWindowDC is): a null parent is the desktop, as in Win32, and so is
 * the desktop window itself (the TimeLine's drop-down calendar is parented to GetDesktopWindow()). A Mono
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
	if ((parent != 0 && parent != GetDesktopWindow()) || child == 0)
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
	void *stackdata, *cookie = enter_mono(&stackdata);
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
	if (destroy_window && hwnd != 0) {
		args[0] = &hwnd;
		p_mono_runtime_invoke(destroy_window, 0, args, &exception);
	}
	leave_mono(cookie, &stackdata);
	return destroy_window && hwnd != 0 && exception == 0;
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
