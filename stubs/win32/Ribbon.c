/* Stand-in for the Desktop Window Manager and user32 calls that Janus.Windows.Ribbon makes (dwmapi, user32), for
 * Mono on X11 (built into the same libjanuswin32.so). There is no desktop composition here, the window manager
 * draws the frames: composition reports off, so the ribbon and the form adorner paint without glass. An icon's
 * handle under Mono is its libgdiplus bitmap, and a bitmap handle is a libgdiplus bitmap (as DeleteObject in
 * win32.c takes it): GetIconInfo hands out a copy of the icon's bitmap as its colour bitmap, with no mask. Mono
 * draws the text boxes' carets itself, so GetCaretPos has none to report (the context menu then opens at the middle
 * of the text box). */
#include <dlfcn.h>
#include <stddef.h>

typedef void *HANDLE;
typedef struct { int fIcon; int xHotspot, yHotspot; HANDLE hbmMask; HANDLE hbmColor; } ICONINFOAPI;
typedef struct { int x, y; } CARETPOINTAPI;

int DwmIsCompositionEnabled(int *enabled)
{
	if (enabled != 0)
		*enabled = 0;
	return 0;
}

int GetIconInfo(HANDLE icon, ICONINFOAPI *info)
{
	static int (*pGdipCloneImage)(void *, void **);
	static int loaded;
	void *copy = NULL;
	if (!loaded) {
		void *gdip = dlopen("libgdiplus.so.0", RTLD_LAZY);
		if (!gdip)
			gdip = dlopen("libgdiplus.so", RTLD_LAZY);
		if (gdip)
			pGdipCloneImage = (int (*)(void *, void **))dlsym(gdip, "GdipCloneImage");
		loaded = 1;
	}
	if (info == NULL)
		return 0;
	info->fIcon = 1;
	info->xHotspot = 0;
	info->yHotspot = 0;
	info->hbmMask = NULL;
	info->hbmColor = NULL;
	if (icon == NULL || pGdipCloneImage == NULL || pGdipCloneImage(icon, &copy) != 0)
		return 0;
	info->hbmColor = copy;
	return 1;
}

int GetCaretPos(CARETPOINTAPI *point)
{
	if (point != NULL) {
		point->x = 0;
		point->y = 0;
	}
	return 0;
}
