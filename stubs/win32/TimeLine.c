/* Stand-in for the user32 and uxtheme functions that Janus.Windows.TimeLine calls beyond those of win32.c and
 * ButtonBar.c, for Mono on X11 (built into the same libjanuswin32.so). There are no visual-style themes here:
 * no theme is active and the theme drawing calls fail, so the control draws its plain way; the caret calls
 * and messages do nothing. */
#include <stdint.h>

typedef void *HANDLE;
typedef struct { int left, top, right, bottom; } RECTAPI;

#define E_FAIL ((int)0x80004005)

int IsThemeActive(void) { return 0; }
int IsAppThemed(void) { return 0; }
int GetThemeAppProperties(void) { return 0; }

int DrawThemeBackground(HANDLE theme, HANDLE hdc, int part, int state, RECTAPI *rect, RECTAPI *clip) { return E_FAIL; }
int DrawThemeEdge(HANDLE theme, HANDLE hdc, int part, int state, RECTAPI *rect, int edge, int flags, RECTAPI *content) { return E_FAIL; }
int DrawThemeIcon(HANDLE theme, HANDLE hdc, int part, int state, RECTAPI *rect, HANDLE images, int index) { return E_FAIL; }
int DrawThemeText(HANDLE theme, HANDLE hdc, int part, int state, const uint16_t *text, int count, int flags, int flags2, RECTAPI *rect) { return E_FAIL; }

int GetThemeBackgroundContentRect(HANDLE theme, HANDLE hdc, int part, int state, RECTAPI *bounds, RECTAPI *content)
{
	if (bounds == 0 || content == 0)
		return E_FAIL;
	*content = *bounds;
	return 0;
}

int HideCaret(HANDLE hwnd) { return 1; }
int ShowCaret(HANDLE hwnd) { return 1; }
intptr_t SendMessageW(HANDLE hwnd, unsigned msg, uintptr_t wparam, intptr_t lparam) { return 0; }
intptr_t SendMessage(HANDLE hwnd, unsigned msg, uintptr_t wparam, intptr_t lparam) { return 0; }
int DrawFocusRect(HANDLE hdc, RECTAPI *rect) { return 1; }
