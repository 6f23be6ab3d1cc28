/*
 * Reports whether themed drawing can be used for the current user, OS and application, and draws
 * themed borders for combo box drop-down buttons. Each method is a standalone static helper with
 * no shared state. The checks read VisualStyleInformation and Application.VisualStyleState, and
 * two of them call native theme or device functions through NativeMethods. UseVistaComposite and
 * CompatibilityAvailable assert unmanaged-code permission and revert it in a finally block. The
 * drawing methods return false when the current theme lacks the element, leaving the caller to
 * draw another way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Security;
using System.Security.Permissions;
using Microsoft.Win32;
using Janus.Windows.Common;
#pragma warning disable 1591, 0419

namespace Janus.Windows.UI.Internal
{
    internal partial class VisualStyleSupport
    {
        /// <summary>
        /// Returns true only when the user has themes on, the OS supports them, and the application
        /// styles at least the client area; NonClientAreaEnabled alone or NoneEnabled gives false.
        /// </summary>
        public static bool VisualStyles()
        {
            bool useVisualStyles = System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser &&
                                   System.Windows.Forms.VisualStyles.VisualStyleInformation.IsSupportedByOS;

            useVisualStyles = useVisualStyles && (System.Windows.Forms.Application.VisualStyleState ==
                                                  System.Windows.Forms.VisualStyles.VisualStyleState.
                                                      ClientAndNonClientAreasEnabled ||
                                                  System.Windows.Forms.Application.VisualStyleState ==
                                                  System.Windows.Forms.VisualStyles.VisualStyleState.
                                                      ClientAreaEnabled);

            return useVisualStyles;
        }
        /// <summary>
        /// Applies the same test as VisualStyles, optionally narrowed to certain color schemes; any
        /// exception, including from the native calls, makes it return false.
        /// </summary>
        public static bool VisualStyleAvailable(bool checkForBlueSilver)
        {
            try
            {
                bool useVisualStyles = System.Windows.Forms.VisualStyles.VisualStyleInformation.IsEnabledByUser &&
                           System.Windows.Forms.VisualStyles.VisualStyleInformation.IsSupportedByOS;

                useVisualStyles = useVisualStyles && (System.Windows.Forms.Application.VisualStyleState ==
                                                      System.Windows.Forms.VisualStyles.VisualStyleState.
                                                          ClientAndNonClientAreasEnabled ||
                                                      System.Windows.Forms.Application.VisualStyleState ==
                                                      System.Windows.Forms.VisualStyles.VisualStyleState.
                                                          ClientAreaEnabled);

                // With checkForBlueSilver false, the result equals that of VisualStyles().
                if (useVisualStyles && checkForBlueSilver)
                {
                    // A scheme named "NormalColor" is accepted without querying the theme's
                    // colors.
                    if (System.Windows.Forms.VisualStyles.VisualStyleInformation.ColorScheme == "NormalColor")
                        return true;

                    // Otherwise the theme is opened with a null window and system color index 13
                    // is read; the value is an OLE color, so FromOle turns it into a Color whose
                    // components are compared below.
                    IntPtr hDC = NativeMethods.OpenThemeData(IntPtr.Zero, "msstyles.dll");
                    int colorCode = NativeMethods.GetThemeSysColor(hDC, 13);
                    
                    Color color = System.Drawing.ColorTranslator.FromOle(colorCode);

                    // Closing here, before the comparisons, releases the theme handle on every
                    // return path that follows.
                    NativeMethods.CloseThemeData(hDC);
                    hDC = IntPtr.Zero;

                    // Only exact RGB matches count; a color off by one in any component falls
                    // through to false.
                    if (color.R == 49 && color.G == 106 && color.B == 197) // blue
                        return true;
                    if (color.R == 147 && color.G == 160 && color.B == 112) // olive green
                        return true;
                    if (color.R == 178 && color.G == 180 && color.B == 191) // silver
                        return true;

                    return false;
                }
                return useVisualStyles;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true when layered windows are present and the screen color depth is at least 16;
        /// any exception gives false.
        /// </summary>
        public static bool UseVistaComposite()
        {
            SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            // The assert covers the native calls below, and RevertAssert in finally ends it on
            // every return path.
            permission.Assert();

            try
            {
                if (!OSFeature.Feature.IsPresent(OSFeature.LayeredWindows))
                {
                    return false;
                }

                // A screen device context is taken with a null window and released with the same
                // null window before the depth is tested; for example 8 returns false, while 16 or
                // 32 returns true.
                IntPtr hDc = NativeMethods.GetDC(IntPtr.Zero);
                IntPtr result = NativeMethods.GetDeviceCaps(hDc, 12);
                int iColorDepth = result.ToInt32();
                NativeMethods.ReleaseDC(IntPtr.Zero, hDc);
                //Don't use 16 bit display depth 5,6,5
                if (iColorDepth < 16)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns true when unmanaged-code permission can be asserted; if Assert throws, it
        /// returns false.
        /// </summary>
        public static bool CompatibilityAvailable()
        {
            try
            {
                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                permission.Assert();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Draws the border in the theme's border color, using the Disabled element when not
        /// enabled, and returns false without drawing if the theme doesn't define that element.
        /// </summary>
        public static bool DrawDropDownButtonNormal(Graphics g, Rectangle rectangle, bool enabled, bool visualStylesActiveOnClient)
        {
            VisualStyleElement element = VisualStyleElement.ComboBox.DropDownButton.Normal;
            if (!enabled) element = VisualStyleElement.ComboBox.DropDownButton.Disabled;
            if (!VisualStyleRenderer.IsElementDefined(element)) return false;
            VisualStyleRenderer renderer = new VisualStyleRenderer(element);
            Color color = renderer.GetColor(ColorProperty.BorderColor);
            Pen pen = new Pen(color);
            // The second border below is drawn at the rectangle returned here, not the one passed
            // in.
            rectangle = JNSCB.DrawBorder(g, pen, rectangle);
            pen.Dispose();
            if (!visualStylesActiveOnClient)
            {
                pen = new Pen(SystemColors.ControlLightLight);
                JNSCB.DrawBorder(g, pen, rectangle);
                pen.Dispose();
                pen = null;
            }
            return true;
        }

        /// <summary>
        /// Picks Disabled over Hot over Normal, so a disabled button under the mouse still draws as
        /// Disabled.
        /// </summary>
        public static bool DrawDropDownButtonHot(Graphics g, Rectangle rectangle, bool enabled, bool mouseOver)
        {
            VisualStyleElement element = VisualStyleElement.ComboBox.DropDownButton.Normal;
            if (!enabled)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Disabled;
            }
            else if (mouseOver)
            {
                element = VisualStyleElement.ComboBox.DropDownButton.Hot;
            }
            if (!VisualStyleRenderer.IsElementDefined(element)) return false;
            VisualStyleRenderer renderer = new VisualStyleRenderer(element);
            Color color = renderer.GetColor(ColorProperty.BorderColor);
            Pen pen = new Pen(color);
            rectangle = JNSCB.DrawBorder(g, pen, rectangle);
            pen.Dispose();
            // Here the extra ControlLightLight border depends on the theme's display name being
            // exactly "Windows XP style", not on client-area state.
            if (VisualStyleInformation.DisplayName == "Windows XP style")
            {
                pen = new Pen(SystemColors.ControlLightLight);
                JNSCB.DrawBorder(g, pen, rectangle);
                pen.Dispose();
                pen = null;
            }
            return true;
        }
    }
}
