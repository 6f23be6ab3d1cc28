/* Stand-in for the user32 calls that the Ribbon's popup menu window (PopupMenuWindow) makes around its modal loop, for Mono
 * on X11 (built into the same libjanuswin32.so; the loop itself runs on UI.c's WaitMessage and PeekMessage). Mono
 * keeps capture, focus and the window tree in its own managed toolkit: ReleaseCapture lets Mono's capture go
 * (System.Windows.Forms.XplatUI.GrabInfo and UngrabWindow, reached through Mono's embedding functions as UI.c
 * reaches Application.DoEvents), so that a menu opened from a mouse handler gets the clicks that follow; there is
 * no window to focus, IsChild answers no so that the menu walks the controls' parents itself, and AnimateWindow
 * leaves the window to the Hide or Dispose that follows it, without animation. Mono paints only the windows it has
 * shown itself: the Ribbon's .dll.config sends its ShowWindow to RibbonShowWindow, which shows or hides its menus,
 * key tips and backstage through Mono's toolkit (XplatUI.SetVisible, without activation), and any other window as
 * win32.c's ShowWindow does. */
#include <dlfcn.h>

typedef void *HANDLE;

static void *(*invoke)(void *, void *, void **, void **);

/* UI.c's GC-unsafe region, inside which Mono's embedding functions are called. */
void *enter_mono(void **stackdata);
void leave_mono(void *cookie, void **stackdata);

/* A static method of Mono's System.Windows.Forms.XplatUI, found through Mono's embedding functions; 0 outside Mono. */
static void *xplatui_method(const char *name, int count)
{
	void *(*image_loaded)(const char *) = dlsym(RTLD_DEFAULT, "mono_image_loaded");
	void *(*class_from_name)(void *, const char *, const char *) = dlsym(RTLD_DEFAULT, "mono_class_from_name");
	void *(*method_from_name)(void *, const char *, int) = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
	void *image, *xplatui;
	invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
	if (!image_loaded || !class_from_name || !method_from_name || !invoke)
		return 0;
	image = image_loaded("System.Windows.Forms");
	xplatui = image ? class_from_name(image, "System.Windows.Forms", "XplatUI") : 0;
	return xplatui ? method_from_name(xplatui, name, count) : 0;
}

int ReleaseCapture(void)
{
	static void *grab_info, *ungrab_window;
	void *exception = 0;
	HANDLE hwnd = 0;
	int confined = 0, released = 0;
	int area[4];
	void *args[3];
	void *stackdata, *cookie = enter_mono(&stackdata);
	if (!grab_info) {
		grab_info = xplatui_method("GrabInfo", 3);
		ungrab_window = xplatui_method("UngrabWindow", 1);
	}
	if (grab_info && ungrab_window) {
		args[0] = &hwnd;
		args[1] = &confined;
		args[2] = area;
		invoke(grab_info, 0, args, &exception);
		released = 1;
		if (!exception && hwnd != 0) {
			args[0] = &hwnd;
			invoke(ungrab_window, 0, args, &exception);
			released = exception == 0;
		}
	}
	leave_mono(cookie, &stackdata);
	return released;
}

HANDLE SetFocus(HANDLE hwnd) { return 0; }

int IsChild(HANDLE parent, HANDLE hwnd) { return 0; }

int AnimateWindow(HANDLE hwnd, unsigned time, unsigned flags) { return 0; }

int ShowWindow(HANDLE hwnd, int cmd);

int RibbonShowWindow(HANDLE hwnd, int cmd)
{
	static void *set_visible;
	void *exception = 0;
	unsigned char visible = cmd != 0, activate = 0;
	void *args[3];
	void *stackdata, *cookie = enter_mono(&stackdata);
	if (!set_visible)
		set_visible = xplatui_method("SetVisible", 3);
	if (set_visible) {
		args[0] = &hwnd;
		args[1] = &visible;
		args[2] = &activate;
		invoke(set_visible, 0, args, &exception);
	}
	leave_mono(cookie, &stackdata);
	return !set_visible || exception ? ShowWindow(hwnd, cmd) : 0;
}
