// Window message numbers that CustomizeForm's message loop and CustomToolTip test. The values are the standard Win32
// ones.
namespace Janus.Windows.UI
{
	internal static class WM
	{
		internal const int SETCURSOR = 0x0020;
		internal const int NCLBUTTONDOWN = 0x00A1;
		internal const int NCLBUTTONUP = 0x00A2;
		internal const int NCRBUTTONDOWN = 0x00A4;
		internal const int NCRBUTTONUP = 0x00A5;
		internal const int NCMBUTTONDOWN = 0x00A7;
		internal const int NCMBUTTONUP = 0x00A8;
		internal const int NCXBUTTONDOWN = 0x00AB;
		internal const int NCXBUTTONUP = 0x00AC;
		internal const int KEYDOWN = 0x0100;
		internal const int KEYUP = 0x0101;
		internal const int SYSKEYDOWN = 0x0104;
		internal const int SYSKEYUP = 0x0105;
		internal const int MOUSEMOVE = 0x0200;
		internal const int LBUTTONDOWN = 0x0201;
		internal const int LBUTTONUP = 0x0202;
		internal const int RBUTTONDOWN = 0x0204;
		internal const int RBUTTONUP = 0x0205;
		internal const int MBUTTONDOWN = 0x0207;
		internal const int MBUTTONUP = 0x0208;
		internal const int XBUTTONDOWN = 0x020B;
		internal const int XBUTTONUP = 0x020C;
		internal const int ACTIVATE = 0x0006;
		internal const int PAINT = 0x000F;
		internal const int ACTIVATEAPP = 0x001C;
		internal const int MOUSEACTIVATE = 0x0021;
		internal const int NCHITTEST = 0x0084;
		internal const int NCLBUTTONDBLCLK = 0x00A3;
		internal const int NCRBUTTONDBLCLK = 0x00A6;
		internal const int NCMBUTTONDBLCLK = 0x00A9;
		internal const int LBUTTONDBLCLK = 0x0203;
		internal const int RBUTTONDBLCLK = 0x0206;
		internal const int MBUTTONDBLCLK = 0x0209;
		internal const int USER = 0x0400;
	}
}
