/* Stand-in for the user32 and uxtheme functions that Janus.Windows.ButtonBar calls beyond those of win32.c,
 * for Mono on X11 (built into the same libjanuswin32.so). There are no visual-style themes here: no theme
 * opens, theme colours are the classic system colours, and a client rectangle is the window's size. */
#include <stdint.h>

typedef void *HANDLE;
typedef struct { int left, top, right, bottom; } RECTAPI;

int GetWindowRect(HANDLE hwnd, RECTAPI *rect);

int GetClientRect(HANDLE hwnd, RECTAPI *rect)
{
	RECTAPI window;
	if (!GetWindowRect(hwnd, &window))
		return 0;
	rect->left = 0;
	rect->top = 0;
	rect->right = window.right - window.left;
	rect->bottom = window.bottom - window.top;
	return 1;
}

HANDLE OpenThemeData(HANDLE hwnd, const uint16_t *classList)
{
	return 0;
}

int CloseThemeData(HANDLE theme)
{
	return 0;
}

/* COLORREF values (0x00BBGGRR) of the classic colour scheme, by system colour index. */
int GetThemeSysColor(HANDLE theme, int colorId)
{
	switch (colorId) {
	case 5: return 0x00FFFFFF;  /* COLOR_WINDOW */
	case 8: return 0x00000000;  /* COLOR_WINDOWTEXT */
	case 13: return 0x006A240A; /* COLOR_HIGHLIGHT */
	case 14: return 0x00FFFFFF; /* COLOR_HIGHLIGHTTEXT */
	case 15: return 0x00C8D0D4; /* COLOR_BTNFACE */
	case 16: return 0x00808080; /* COLOR_BTNSHADOW */
	case 17: return 0x00808080; /* COLOR_GRAYTEXT */
	case 18: return 0x00000000; /* COLOR_BTNTEXT */
	case 20: return 0x00FFFFFF; /* COLOR_BTNHIGHLIGHT */
	default: return 0x00C8D0D4;
	}
}

/* No theme holds the colour: E_FAIL, and the caller keeps the colour it had. */
int GetThemeColor(HANDLE theme, int partId, int stateId, int propId, int *color)
{
	return (int)0x80004005;
}
