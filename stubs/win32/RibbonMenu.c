/* Stand-in for the user32 calls that the Ribbon's popup menu window (JNSO) makes around its modal loop, for Mono
 * on X11 (built into the same libjanuswin32.so; the loop itself runs on UI.c's WaitMessage and PeekMessage). Mono
 * keeps capture, focus and the window tree in its own managed toolkit, which native code cannot reach: there is
 * no native capture to release, no window to focus, IsChild answers no so that the menu walks the controls'
 * parents itself, and AnimateWindow leaves the window to the Hide or Dispose that follows it, without animation. */
typedef void *HANDLE;

int ReleaseCapture(void) { return 1; }

HANDLE SetFocus(HANDLE hwnd) { return 0; }

int IsChild(HANDLE parent, HANDLE hwnd) { return 0; }

int AnimateWindow(HANDLE hwnd, unsigned time, unsigned flags) { return 0; }
