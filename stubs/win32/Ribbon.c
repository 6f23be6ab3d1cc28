/* Stand-in for the Desktop Window Manager call that Janus.Windows.Ribbon makes (dwmapi), for Mono on X11 (built
 * into the same libjanuswin32.so). There is no desktop composition here, the window manager draws the frames:
 * composition reports off, so the ribbon and the form adorner paint without glass. */
int DwmIsCompositionEnabled(int *enabled)
{
	if (enabled != 0)
		*enabled = 0;
	return 0;
}
