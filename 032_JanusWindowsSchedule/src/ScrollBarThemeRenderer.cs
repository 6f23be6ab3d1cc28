/*
 * Draws the parts of a scroll bar with the Windows visual style renderer: arrow buttons, thumbs
 * with grippers, and the track on either side of the thumb. Static helpers report whether themed
 * drawing, layered windows and unmanaged code calls are available. Each draw method picks a
 * VisualStyleElement from its flags, with disabled before pressed and pressed before hot, then
 * calls SetElement. SetElement reuses one VisualStyleRenderer per instance and reports whether the
 * current theme defines the element. When the theme does not define it, nothing is drawn and no
 * exception reaches the caller.
 */
using System;
using Janus.Windows.Common.Layouts;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.Schedule
{
  internal class ScrollBarThemeRenderer
  {
      /// <summary>
      /// Null until the first defined element is requested, then retargeted by each later
      /// SetElement call.
      /// </summary>
      private VisualStyleRenderer Renderer;

      // Methods
      public static bool IsVisualStyleActive(bool VisualStylesIsEnabled)
      {
          try
          {
              // Base check: the user has styles enabled, the OS supports them, and the application
              // enables them at least in the client area.
              bool flag = VisualStyleInformation.IsEnabledByUser && VisualStyleInformation.IsSupportedByOS;
              flag = flag && ((Application.VisualStyleState == VisualStyleState.ClientAndNonClientAreasEnabled) || (Application.VisualStyleState == VisualStyleState.ClientAreaEnabled));
              // When the caller passes false, the base check is returned unchanged. The colour
              // scheme is examined only when both are true.
              if (flag && VisualStylesIsEnabled)
              {
                  // The "NormalColor" scheme is accepted at once. For any other scheme, a system
                  // colour is read from the Menu theme class and accepted only if it equals one of
                  // three fixed RGB values.
                  if (VisualStyleInformation.ColorScheme == "NormalColor")
                  {
                      return true;
                  }
                  IntPtr hTheme = NativeMethods.OpenThemeData(IntPtr.Zero, "Menu");
                  int num = NativeMethods.GetThemeSysColor(hTheme, 13);
                  Color color = ColorTranslator.FromOle(num);
                  // The theme handle is closed and cleared as soon as the colour has been read,
                  // before any comparison.
                  NativeMethods.CloseThemeData(ref hTheme);
                  hTheme = IntPtr.Zero;
                  // Example: R 0x31, G 0x6a, B 0xc5 returns true. A colour that differs in any
                  // channel from all three triples returns false.
                  if (((color.R == 0x31) && (color.G == 0x6a)) && (color.B == 0xc5))
                  {
                      return true;
                  }
                  if (((color.R == 0x93) && (color.G == 160)) && (color.B == 0x70))
                  {
                      return true;
                  }
                  if (((color.R == 0xb2) && (color.G == 180)) && (color.B == 0xbf))
                  {
                      return true;
                  }
                  return false;
              }
              return flag;
          }
          catch
          {
              // Any exception from the theme queries or native calls is reported as false.
              return false;
          }
      }

      /// <summary>
      /// Returns true only if the OS reports layered window support and a device capability value
      /// read from the screen's device context is at least 16. For example, 8 gives false and 32
      /// gives true.
      /// </summary>
      public static bool IsLayeredWindowSupported()
      {
          // The UnmanagedCode assertion covers the native calls below. The finally block reverts
          // it on every path, including the early returns and the catch.
          SecurityPermission permission1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
          permission1.Assert();
          try
          {
              if (!System.Windows.Forms.OSFeature.Feature.IsPresent(System.Windows.Forms.OSFeature.LayeredWindows))
              {
                  return false;
              }
              // The screen DC from GetDC(IntPtr.Zero) is released right after the single value is
              // read, before it is compared.
              IntPtr hdc = NativeMethods.GetDC(IntPtr.Zero);
              IntPtr ptr2 = NativeMethods.GetDeviceCaps(hdc, 12);
              int num = ptr2.ToInt32();
              NativeMethods.ReleaseDC(IntPtr.Zero, hdc);
              if (num < 0x10)
              {
                  return false;
              }
              return true;
          }
          catch
          {
              return false;
          }
          finally
          {
              SecurityPermission.RevertAssert();
          }
      }

      /// <summary>
      /// Assert throws when the calling code lacks UnmanagedCode permission, so reaching the return
      /// means the permission is granted. The finally block reverts the assertion either way.
      /// </summary>
      public static bool HasUnmanagedCodePermission()
      {
          try
          {
              SecurityPermission permission1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
              permission1.Assert();
              return true;
          }
          catch
          {
              return false;
          }
          finally
          {
              SecurityPermission.RevertAssert();
          }
      }

      /// <summary>
      /// Returns false and leaves the renderer untouched when the current theme does not define
      /// element. Otherwise the first call builds the renderer and later calls retarget it with
      /// SetParameters, so one instance draws every part.
      /// </summary>
      private bool SetElement(VisualStyleElement element)
      {
          if (!VisualStyleRenderer.IsElementDefined(element))
          {
              return false;
          }
          if (Renderer == null)
          {
              Renderer = new VisualStyleRenderer(element);
              return true;
          }
          Renderer.SetParameters(element);
          return true;
      }

      public void DrawScrollButtonUpState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement upState;
          // The order is disabled, then pressed, then hot, then normal. For example, isHot and
          // isPressed both true give UpPressed, and isDisabled overrides both.
          if (isDisabled)
          {
              upState = VisualStyleElement.ScrollBar.ArrowButton.UpDisabled;
          }
          else if (isPressed)
          {
              upState = VisualStyleElement.ScrollBar.ArrowButton.UpPressed;
          }
          else if (isHot)
          {
              upState = VisualStyleElement.ScrollBar.ArrowButton.UpHot;
          }
          else
          {
              upState = VisualStyleElement.ScrollBar.ArrowButton.UpNormal;
          }
          if (this.SetElement(upState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// Same precedence as the up button, using the Down elements.
      /// </summary>
      public void DrawScrollButtonDownState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement downState;
          if (isDisabled)
          {
              downState = VisualStyleElement.ScrollBar.ArrowButton.DownDisabled;
          }
          else if (isPressed)
          {
              downState = VisualStyleElement.ScrollBar.ArrowButton.DownPressed;
          }
          else if (isHot)
          {
              downState = VisualStyleElement.ScrollBar.ArrowButton.DownHot;
          }
          else
          {
              downState = VisualStyleElement.ScrollBar.ArrowButton.DownNormal;
          }
          if (this.SetElement(downState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// Thumbs have no disabled state, so only pressed and hot are checked, in that order.
      /// </summary>
      public void DrawScrollThumbVerticalState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed)
      {
          VisualStyleElement verticalThumbState;
          if (isPressed)
          {
              verticalThumbState = VisualStyleElement.ScrollBar.ThumbButtonVertical.Pressed;
          }
          else if (isHot)
          {
              verticalThumbState = VisualStyleElement.ScrollBar.ThumbButtonVertical.Hot;
          }
          else
          {
              verticalThumbState = VisualStyleElement.ScrollBar.ThumbButtonVertical.Normal;
          }
          if (this.SetElement(verticalThumbState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
          // The gripper is painted over the same rectangle in its Normal state whatever the flags.
          // It is drawn even when the thumb element itself is undefined.
          if (this.SetElement(VisualStyleElement.ScrollBar.GripperVertical.Normal))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// Paints the lower part of the vertical track into rect. The caller supplies the rectangle;
      /// this method does not split the track around the thumb.
      /// </summary>
      public void DrawScrollRailVerticalLowerState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement verticalLowerTrackState;
          if (isDisabled)
          {
              verticalLowerTrackState = VisualStyleElement.ScrollBar.LowerTrackVertical.Disabled;
          }
          else if (isPressed)
          {
              verticalLowerTrackState = VisualStyleElement.ScrollBar.LowerTrackVertical.Pressed;
          }
          else if (isHot)
          {
              verticalLowerTrackState = VisualStyleElement.ScrollBar.LowerTrackVertical.Hot;
          }
          else
          {
              verticalLowerTrackState = VisualStyleElement.ScrollBar.LowerTrackVertical.Normal;
          }
          if (this.SetElement(verticalLowerTrackState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// Counterpart of the lower track method, for the upper part of the vertical track, with the
      /// same flag precedence.
      /// </summary>
      public void DrawScrollRailVerticalUpperState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement verticalUpperTrackState;
          if (isDisabled)
          {
              verticalUpperTrackState = VisualStyleElement.ScrollBar.UpperTrackVertical.Disabled;
          }
          else if (isPressed)
          {
              verticalUpperTrackState = VisualStyleElement.ScrollBar.UpperTrackVertical.Pressed;
          }
          else if (isHot)
          {
              verticalUpperTrackState = VisualStyleElement.ScrollBar.UpperTrackVertical.Hot;
          }
          else
          {
              verticalUpperTrackState = VisualStyleElement.ScrollBar.UpperTrackVertical.Normal;
          }
          if (this.SetElement(verticalUpperTrackState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// Horizontal arrow buttons follow the same disabled, pressed, hot, normal order as the
      /// vertical ones.
      /// </summary>
      public void DrawScrollButtonLeftState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement leftState;
          if (isDisabled)
          {
              leftState = VisualStyleElement.ScrollBar.ArrowButton.LeftDisabled;
          }
          else if (isPressed)
          {
              leftState = VisualStyleElement.ScrollBar.ArrowButton.LeftPressed;
          }
          else if (isHot)
          {
              leftState = VisualStyleElement.ScrollBar.ArrowButton.LeftHot;
          }
          else
          {
              leftState = VisualStyleElement.ScrollBar.ArrowButton.LeftNormal;
          }
          if (this.SetElement(leftState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      public void DrawScrollButtonRightState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement rightState;
          if (isDisabled)
          {
              rightState = VisualStyleElement.ScrollBar.ArrowButton.RightDisabled;
          }
          else if (isPressed)
          {
              rightState = VisualStyleElement.ScrollBar.ArrowButton.RightPressed;
          }
          else if (isHot)
          {
              rightState = VisualStyleElement.ScrollBar.ArrowButton.RightHot;
          }
          else
          {
              rightState = VisualStyleElement.ScrollBar.ArrowButton.RightNormal;
          }
          if (this.SetElement(rightState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// Mirrors the vertical thumb: pressed before hot, then the horizontal gripper in its Normal
      /// state on top, drawn separately from the thumb.
      /// </summary>
      public void DrawScrollThumbHorizontalState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed)
      {
          VisualStyleElement horizontalThumbState;
          if (isPressed)
          {
              horizontalThumbState = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Pressed;
          }
          else if (isHot)
          {
              horizontalThumbState = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Hot;
          }
          else
          {
              horizontalThumbState = VisualStyleElement.ScrollBar.ThumbButtonHorizontal.Normal;
          }
          if (this.SetElement(horizontalThumbState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
          if (this.SetElement(VisualStyleElement.ScrollBar.GripperHorizontal.Normal))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      /// <summary>
      /// The left and right parts of the horizontal track mirror the vertical track methods. Each
      /// draws into the rectangle it is given, with the usual precedence.
      /// </summary>
      public void DrawScrollRailHorizontalLeftState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement HorizontalLeftTrackState;
          if (isDisabled)
          {
              HorizontalLeftTrackState = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Disabled;
          }
          else if (isPressed)
          {
              HorizontalLeftTrackState = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Pressed;
          }
          else if (isHot)
          {
              HorizontalLeftTrackState = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Hot;
          }
          else
          {
              HorizontalLeftTrackState = VisualStyleElement.ScrollBar.LeftTrackHorizontal.Normal;
          }
          if (this.SetElement(HorizontalLeftTrackState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }

      public void DrawScrollRailHorizontalRightState(Graphics graphics, Rectangle rect, bool isHot, bool isPressed, bool isDisabled)
      {
          VisualStyleElement HorizontalRightTrackState;
          if (isDisabled)
          {
              HorizontalRightTrackState = VisualStyleElement.ScrollBar.RightTrackHorizontal.Disabled;
          }
          else if (isPressed)
          {
              HorizontalRightTrackState = VisualStyleElement.ScrollBar.RightTrackHorizontal.Pressed;
          }
          else if (isHot)
          {
              HorizontalRightTrackState = VisualStyleElement.ScrollBar.RightTrackHorizontal.Hot;
          }
          else
          {
              HorizontalRightTrackState = VisualStyleElement.ScrollBar.RightTrackHorizontal.Normal;
          }
          if (this.SetElement(HorizontalRightTrackState))
          {
              Renderer.DrawBackground(graphics, rect);
          }
      }
  }
}
