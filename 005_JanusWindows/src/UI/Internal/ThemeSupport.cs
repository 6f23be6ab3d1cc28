/*
 * Answers capability questions about Windows visual styles, layered windows, unmanaged code
 * permission and screen capability, and draws a themed combo box border. The `d`, `c` and `b`
 * methods report false instead of throwing, because each wraps its work in a catch-all. `a` draws
 * only when combo box theme data can be opened.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.UI.Internal
{
/// <summary>
///Internal cllass.
/// </summary>
internal class ThemeSupport
{

public static bool d()
{
try
{
if (!OSFeature.Feature.IsPresent(OSFeature.Themes))
{
return false;
}
SecurityPermission permission1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
// If this demand throws, the catch below turns it into false.
permission1.Demand();
if (ThemeSupport.AreThemesActive())
{
IntPtr ptr1 = BRARORA.OpenThemeData(IntPtr.Zero, "Button");
int num1 = BRARORA.GetThemeSysColor(ptr1, 13);
Color color1 = ColorTranslator.FromOle(num1);
BRARORA.CloseThemeData(ref ptr1);
ptr1 = IntPtr.Zero;
// Returns true only for one of three exact RGB values of theme system color 13; any other color
// gives false.
if (((color1.R == 0x31) && (color1.G == 0x6a)) && (color1.B == 0xc5))
{
return true;
}
if (((color1.R == 0x93) && (color1.G == 160)) && (color1.B == 0x70))
{
return true;
}
if (((color1.R == 0xb2) && (color1.G == 180)) && (color1.B == 0xbf))
{
return true;
}
}
return false;
}
catch
{
return false;
}

}

public static bool c()
{
try
{
SecurityPermission permission1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
permission1.Demand();
if (!OSFeature.Feature.IsPresent(OSFeature.LayeredWindows))
{
return false;
}
IntPtr ptr1 = BRARORA.GetDC(IntPtr.Zero);
IntPtr ptr2 = BRARORA.GetDeviceCaps(ptr1, 12);
int num1 = ptr2.ToInt32();
BRARORA.ReleaseDC(IntPtr.Zero, ptr1);
// With a capability value below 16 (for example, 8) the result is false; 16 or more gives true.
if (num1 < 0x10)
{
return false;
}
return true;
}
catch
{
return false;
}

}

public static bool b()
{
try
{
SecurityPermission permission1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
permission1.Demand();
return true;
}
catch
{
return false;
}

}

private static bool AreThemesActive()
{
int num1 = BRARORA.GetThemeAppProperties();
// Bit 0 of the app theme properties must be set and the application must be themed.
bool flag1 = ((num1 & 1) != 0);
return (flag1 && BRARORA.IsAppThemed());
}

public static bool a(Graphics A_0, Rectangle A_1, bool A_2, bool A_3)
{
IntPtr ptr1 = BRARORA.OpenThemeData(IntPtr.Zero, "ComboBox");
if (!(ptr1 != IntPtr.Zero))
{
return false;
}
int num1 = 0;
ColorTranslator.FromOle(num1);
Color color1 = Color.Empty;
// `A_2` selects theme state 1 or state 4 of part 1 as the pen color.
if (A_2)
{

BRARORA.GetThemeColor(ptr1, 1, 1, 0xed9, ref  num1);
color1 = ColorTranslator.FromOle(num1);
}
else
{
BRARORA.GetThemeColor(ptr1, 1, 4, 0xed9, ref  num1);
color1 = ColorTranslator.FromOle(num1);
}
Pen pen1 = new Pen(color1);
A_1 = Janusf.a(A_0, pen1, A_1);
pen1.Dispose();
pen1 = null;
// The second pass uses the rectangle returned by the first `Janusf.a` call.
if (!A_3)
{
pen1 = new Pen(SystemColors.Window);
Janusf.a(A_0, pen1, A_1);
pen1.Dispose();
pen1 = null;
}
BRARORA.CloseThemeData(ref ptr1);
return true;
}

}
}
