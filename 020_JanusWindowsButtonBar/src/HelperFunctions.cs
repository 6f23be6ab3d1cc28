/*
 * Gathers the ButtonBar's static helpers for colours, icon and image painting, permission asserts,
 * value comparison and border drawing. Colour helpers mix two colours channel by channel, and the
 * two scheme mappers convert between the local and the Janus.Windows.Common Office2007ColorScheme
 * enums by member name. Each privileged call is wrapped the same way: assert one code-access
 * permission, make the call, and revert the assert in a finally block so it does not outlive the
 * call. DrawIcon sends icons to DrawIconEx, which uses IconToAlphaBitmap for the disabled look.
 * The remaining helpers are independent and keep no shared state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Drawing, color and general helper functions.
	/// </summary>
	class HelperFunctions
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private HelperFunctions()
		{
		}

		/// <summary>
		/// amount is the percentage taken from colorTo, and values above 100 are clamped. Each term
		/// is truncated by integer division; for example, R 200 to 100 at amount 30 gives
		/// 200*70/100 + 100*30/100 = 140 + 30 = 170.
		/// </summary>
		internal static Color Blend(Color colorFrom, Color colorTo, int amount)
		{
			if (amount > 100) 
				amount = 100;

			int red = (int) ((colorFrom.R * (100 - amount) / 100) + (colorTo.R * amount / 100));
			int green = (int) ((colorFrom.G * (100 - amount) / 100) + (colorTo.G * amount / 100));
			int blue = (int) ((colorFrom.B * (100 - amount) / 100) + (colorTo.B * amount / 100));

			if (red > 255) red = 255; if (green > 255) green = 255; if (blue > 255) blue = 255;

			return Color.FromArgb(red, green, blue);
		}

		/// <summary>
		/// Matches Black, Blue, Custom and Silver by name; every other value falls to Default.
		/// </summary>
		internal static Office2007ColorScheme ToCommonScheme(Janus.Windows.Common.Office2007ColorScheme scheme)
		{
			switch(scheme)
			{
				case Janus.Windows.Common.Office2007ColorScheme.Black:return Office2007ColorScheme.Black;
				case Janus.Windows.Common.Office2007ColorScheme.Blue:return Office2007ColorScheme.Blue;
				case Janus.Windows.Common.Office2007ColorScheme.Custom:return Office2007ColorScheme.Custom;
				case Janus.Windows.Common.Office2007ColorScheme.Silver:return Office2007ColorScheme.Silver;
				default:
					return Office2007ColorScheme.Default;
			}
		}

		/// <summary>
		/// Inverse of ToCommonScheme, again sending anything other than Black, Blue, Custom or
		/// Silver to Default.
		/// </summary>
		internal static Janus.Windows.Common.Office2007ColorScheme ToDivCommonScheme(Office2007ColorScheme scheme)
		{
			switch (scheme)
			{
				case Office2007ColorScheme.Black:
					return Janus.Windows.Common.Office2007ColorScheme.Black;
				case Office2007ColorScheme.Blue:
					return Janus.Windows.Common.Office2007ColorScheme.Blue;
				case Office2007ColorScheme.Custom:
					return Janus.Windows.Common.Office2007ColorScheme.Custom;
				case Office2007ColorScheme.Silver:
					return Janus.Windows.Common.Office2007ColorScheme.Silver;
				default:
					return Janus.Windows.Common.Office2007ColorScheme.Default;
			}
		}

		/// <summary>
		/// If the assembly has not been granted unmanaged code permission, Assert throws and the
		/// catch returns false. The finally reverts the assert on both paths, so the check leaves
		/// no assert active.
		/// </summary>
		public static bool HasUmanagedCodePermission()
		{
			try 
			{ 
				SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				perm.Assert();
				return true;
			}
			catch { return false; }
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// The assert stops the stack walk at this frame, so callers further up need not hold
		/// unmanaged code permission for Graphics.FromHdc. It is reverted even if FromHdc throws.
		/// </summary>
		internal static Graphics Graphics_FromHdc(IntPtr hdc)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				return Graphics.FromHdc(hdc);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Only Office2003, VS2005 and Office2007 count as Office paint styles.
		/// </summary>
		internal static bool IsOfficePaintStyle(VisualStyle paintStyle)
		{
			if (paintStyle == VisualStyle.Office2003 || paintStyle == VisualStyle.VS2005
				||paintStyle == VisualStyle.Office2007)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Same assert-and-revert pattern, with all-clipboard UI permission held only while
		/// AllowDrop is set.
		/// </summary>
		internal static void SetAllowDrop(Control control, bool value)
		{
			UIPermission perm = new UIPermission(UIPermissionClipboard.AllClipboard);
			perm.Assert();
			try
			{
				control.AllowDrop = value;
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Asserts all-windows UI permission just for the Focus call.
		/// </summary>
		internal static void ControlFocus(Control control)
		{
			UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
			perm.Assert();
			try
			{
				control.Focus();
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Changes the given bitmap in place, turning magenta pixels transparent, and returns that
		/// same instance. Null input returns null, and any exception also yields null.
		/// </summary>
		public static Bitmap MakeTransparent(Bitmap image)
		{
			try
			{
				if(image != null)
					image.MakeTransparent(Color.Magenta);
				return image;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Loads a bitmap embedded as a manifest resource, scoped to the ButtonBar type. A missing
		/// or unreadable resource returns null rather than throwing.
		/// </summary>
		public static Bitmap GetImageResource(string resource)
		{
			try
			{
				Bitmap originalBitmap = new Bitmap(typeof(ButtonBar), resource);
				return originalBitmap;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Builds a bitmap from an icon that keeps per-pixel alpha when the icon has any. Icons
		/// with a colour bitmap below 32 bits per pixel, or with only fully opaque or fully clear
		/// pixels, fall back to Icon.ToBitmap.
		/// </summary>
		private static Bitmap IconToAlphaBitmap(Icon ico)
		{
			SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			perm.Assert();
			try
			{
				IconNativeMethods.ICONINFO iconInfo = new IconNativeMethods.ICONINFO();
				IconNativeMethods.GetIconInfo(ico.Handle, out iconInfo);

				// FromHbitmap copies the pixels into a GDI+ bitmap, so both GDI handles that
				// GetIconInfo returned can be deleted straight away.
				Bitmap bmp = Image.FromHbitmap(iconInfo.hbmColor);
				IconNativeMethods.DeleteObject(iconInfo.hbmColor);
				IconNativeMethods.DeleteObject(iconInfo.hbmMask);

				if (Image.GetPixelFormatSize(bmp.PixelFormat) < 32)
				{
					bmp.Dispose();
					return ico.ToBitmap();
				}

				BitmapData bmData;
				Rectangle bmBounds = new Rectangle(0, 0, bmp.Width, bmp.Height);

				bmData = bmp.LockBits(bmBounds, ImageLockMode.ReadOnly, bmp.PixelFormat);
				// rbmp reads the locked buffer as 32bppArgb, so the fourth byte of each pixel is
				// treated as alpha. It wraps that buffer instead of owning its own pixels, which
				// is why result is a separate copy made before rbmp and bmp are disposed.
				Bitmap rbmp = new Bitmap(bmData.Width, bmData.Height, bmData.Stride, PixelFormat.Format32bppArgb, bmData.Scan0);
				bool isAlphaBitmap = false;
				for (int y = 0; y <= bmData.Height - 1; y++)
				{
					for (int x = 0; x <= bmData.Width - 1; x++)
					{
						// Pixel (x, y) sits at stride*y + 4*x bytes; with stride 64, x 3 and y 2
						// that is offset 140.
						Color pixelColor = Color.FromArgb(Marshal.ReadInt32(bmData.Scan0, (bmData.Stride * y) + (4 * x)));
						// Only partial alpha (1 to 254) proves a real alpha channel, and the scan
						// stops at the first such pixel.
						if (pixelColor.A > 0 & pixelColor.A < 255)
						{
							isAlphaBitmap = true;
							break;
						}
					}

					if (isAlphaBitmap)
						break;
				}
				bmp.UnlockBits(bmData);

				Bitmap result;
				if (isAlphaBitmap)
					result = new Bitmap(rbmp);
				else
				{
					using (Bitmap icoBmp = ico.ToBitmap())
						result = new Bitmap(icoBmp);
				}
				rbmp.Dispose();
				bmp.Dispose();
				return result;
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Uses the icon as is if its size matches bounds. Otherwise it asks for a frame of the
		/// bounds size and uses that frame only if one matches exactly; for example, 16x16 bounds
		/// with a 32x32 icon that holds a 16x16 frame gets that frame. The disabled path turns the
		/// icon into a bitmap, scales it to bounds and paints it grayed against mask.
		/// </summary>
		public static void DrawIconEx(Graphics g, Icon icon, Rectangle bounds, bool enabled, Color mask)
		{
			Icon ico = null;
			Icon icoSiz = null;
			// Not the best performance drawing icons.
			if (icon.Size == bounds.Size)
				ico = icon;
			else
			{
				icoSiz = new Icon(icon, bounds.Size);
				if (icoSiz.Size != bounds.Size)
					ico = icon;
				else
					ico = icoSiz;
			}
			if (enabled)
			{
				g.DrawIcon(ico, bounds);
			}
			else
			{
				Bitmap bmp = HelperFunctions.IconToAlphaBitmap(ico);
				if (bmp.Size != bounds.Size)
				{
					Bitmap sizedBmp = new Bitmap(bmp, bounds.Size);
					bmp.Dispose();
					bmp = sizedBmp;
				}
				ControlPaint.DrawImageDisabled(g, bmp, bounds.X, bounds.Y, mask);
				bmp.Dispose();
				bmp = null;
			}
			if (icoSiz != null && icoSiz != icon)
			{
				icoSiz.Dispose();
				icoSiz = null;
			}
		}

		/// <summary>
		/// An icon takes precedence over an image. An enabled image is drawn through the ImageList
		/// only when index is valid and the list's ImageSize equals bounds, so the list never
		/// rescales; otherwise the image is stretched into bounds.
		/// </summary>
		public static void DrawIcon(Graphics g, Icon icon, Image image, int index, ImageList imageList, bool enabled, Rectangle bounds, Color mask)
		{
			if (icon != null)
			{
				HelperFunctions.DrawIconEx(g, icon, bounds, enabled, mask);
			}
			else if (image != null)
			{
				if (enabled)
				{
					if (index >= 0 && imageList != null && index < imageList.Images.Count && imageList.ImageSize == bounds.Size)
					{
						imageList.Draw(g, bounds.X, bounds.Y, bounds.Width, bounds.Height, index);
					}
					else
					{
						g.DrawImage(image, bounds);
					}
				}
				else
				{
					// The temporary scaled copy lets DrawImageDisabled draw at bounds size, since
					// that method takes only a position.
					Bitmap bmp = new Bitmap(image, bounds.Width, bounds.Height);
					ControlPaint.DrawImageDisabled(g, bmp, bounds.X, bounds.Y, mask);
					bmp.Dispose();
					bmp = null;
				}
			}
		}

		/// <summary>
		/// True for both null and DBNull.Value.
		/// </summary>
		public static bool IsNullOrDBNull(object val)
		{
			if (val == null)
				return true;
			else if (Convert.IsDBNull(val))
				return true;
			else
				return false;
		}

		/// <summary>
		/// The matrix zeroes red, green and blue and scales alpha to 0.25, giving a faint black
		/// silhouette. It is drawn one pixel down and right, and the real image one pixel up and
		/// left of the original bounds; bounds at (10,10) put the shadow at (11,11) and the image
		/// at (9,9).
		/// </summary>
		public static void DrawIconShadow(Graphics g, Icon icon, Image image, Rectangle bounds)
		{
			ImageAttributes ia = new ImageAttributes();
			float[][] matrixItems ={new float[]{0, 0, 0, 0, 0}, new float[]{0, 0, 0, 0, 0}, new float[]{0, 0, 0, 0, 0}, new float[]{0, 0, 0, 0.25f, 0}, new float[]{0, 0, 0, 0, 1}};
			ColorMatrix cm = new ColorMatrix(matrixItems);
			ia.SetColorMatrix(cm, ColorMatrixFlag.Default);
			bounds.Offset(1, 1);
			if (icon != null)
			{
				Bitmap iconBmp = icon.ToBitmap();
				Bitmap bmp = new Bitmap(iconBmp, bounds.Size);
				iconBmp.Dispose();
				g.DrawImage(bmp, bounds, 1, 1, bounds.Width, bounds.Height, GraphicsUnit.Pixel, ia);
				bmp.Dispose();
				bounds.Offset(-2, -2);
				g.DrawIcon(icon, bounds);
			}
			else if (image != null)
			{
				g.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, ia);
				bounds.Offset(-2, -2);
				g.DrawImage(image, bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			}
			ia.Dispose();
			ia = null;
		}

		/// <summary>
		/// Reads a value from serialization info
		/// </summary>
		/// <param name="info">Serialization info to read from</param>
		/// <param name="objectName">name of the stored value</param>
		/// <param name="objectType">type of the stored value</param>
		/// <param name="defaultValue">default value</param>
		/// <returns>the stored value, or defaultValue if it cannot be read</returns>
		public static object FormatObjectFromDBValue(System.Runtime.Serialization.SerializationInfo info, string objectName, System.Type objectType, object defaultValue)
		{
			try
			{
				return info.GetValue(objectName, objectType);
			}
			catch
			{
				return defaultValue;
			}
		}

		/// <summary>
		/// Gets an unique key for the given collection of values
		/// </summary>
		/// <param name="objType"></param>
		/// <param name="member"></param>
		/// <param name="postfix"></param>
		/// <param name="valuesCol"></param>
		/// <returns></returns>
		internal static string GetUniqueKey(Type objType, string member, int postfix, ArrayList valuesCol)
		{
			// Works only if objType has a property named Key, found ignoring case; otherwise it
			// returns an empty string. Keys are compared ignoring case, and each clash recurses
			// with postfix + 1. For example, member "Item", postfix 1 and existing keys "item1"
			// and "Item2" give "Item3".
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(objType);
			// Access Key
			string strKey = "";
			if (props.Find("Key", true) != null)
			{
				strKey = member + postfix;
				foreach (object obj in valuesCol)
				{
					if (String.Compare(((string)props.Find("Key", true).GetValue(obj)), (strKey), true) == 0)
					{
						return GetUniqueKey(objType, member, postfix + 1, valuesCol);
					}
				}
			}
			return strKey;
		}

		/// <summary>
		/// Empty counts as Opaque. Transparent returns null, so callers must check for it before
		/// filling. UseAlpha treats -1 as fully opaque (255), and every other mode ignores
		/// backAlpha. The caller disposes the brush.
		/// </summary>
		public static System.Drawing.Brush GetSolidBrush(Color bgColor, int backAlpha, AlphaMode AlphaMode)
		{
			if (AlphaMode == AlphaMode.Empty)
				AlphaMode = AlphaMode.Opaque;
			switch (AlphaMode)
			{
				case AlphaMode.Transparent:
					return null;
				case AlphaMode.UseAlpha:
					if (backAlpha == -1) backAlpha = 255;
					return new System.Drawing.SolidBrush(Color.FromArgb(backAlpha, bgColor));
				default:
					return new System.Drawing.SolidBrush(bgColor);
			}
		}

		/// <summary>
		/// A supplied comparer decides the result alone. Without one, DBNull is treated as null,
		/// two strings compare by current culture, and null sorts before any non-null value. A
		/// non-null value that is not IComparable compares as 0, and any exception, such as
		/// CompareTo on mismatched types, gives 1.
		/// </summary>
		public static int CompareValues(object val1, object val2, System.Collections.IComparer ic)
		{
			int result = 0;
			try
			{
				if (ic == null)
				{
					if (val1 == System.DBNull.Value) val1 = null;
					if (val2 == System.DBNull.Value) val2 = null;
					if (val1 is string && val2 is string)
						result = CultureInfo.CurrentCulture.CompareInfo.Compare((string)val1, (string)val2);
					else if (val1 != null)
					{
						if (val2 != null)
						{
							if (val1 is IComparable)
								result = ((IComparable)val1).CompareTo(val2);
						}
						else result = 1;
					}
					else if (val1 == null)
					{
						if (val2 != null) result = -1;
					}
					else
					{
						if (val2 != null) result = 1;
					}
				}
				else
					result = ic.Compare(val1, val2);
			}
			catch
			{
				result = 1;
			}
			return result;
		}

		/// <summary>
		/// Each chosen side is drawn on the outermost pixel row or column, with Right - 1 and
		/// Bottom - 1 because Right and Bottom are exclusive. The returned rectangle loses one
		/// pixel per drawn side; (0,0,100,20) with Left and Top gives (1,1,99,19).
		/// </summary>
		public static Rectangle DrawBorders(Graphics g, Pen pen, Rectangle bounds, BorderFlags Flags)
		{
			Rectangle R = bounds;
			if ((Flags & BorderFlags.Left) != 0)
			{
				g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
				R.X += 1;
				R.Width -= 1;
			}
			if ((Flags & BorderFlags.Top) != 0)
			{
				g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
				R.Y += 1;
				R.Height -= 1;
			}
			if ((Flags & BorderFlags.Bottom) != 0)
			{
				g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				R.Height -= 1;
			}
			if ((Flags & BorderFlags.Right) != 0)
			{
				g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
				R.Width -= 1;
			}
			return R;
		}
		/// <summary>
		/// Draws all four sides and returns bounds shrunk by one pixel on every edge, so
		/// (0,0,100,20) becomes (1,1,98,18).
		/// </summary>
		public static Rectangle DrawBorders(Graphics g, Pen pen, Rectangle bounds)
		{
			g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
			g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
			g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			bounds.Inflate(-1,-1);
			return bounds;
		}

		/// <summary>
		/// Here percent weights color1, the reverse of Blend, where amount weights colorTo, and
		/// each channel is rounded. For example, R 200 and 100 at percent 0.25 gives 50 + 75 = 125.
		/// If either colour is Empty, the other is returned unchanged.
		/// </summary>
		public static Color BlendColor(Color color1, Color color2, float percent)
		{
			if (color1 == Color.Empty)
				return color2;
			if (color2 == Color.Empty)
				return color1;

			float realRed = (color1.R * percent) + (color2.R * (1 - percent));
			int red = (int)Math.Round(realRed, 0);
			float realGreen = (color1.G * percent) + (color2.G * (1 - percent));
			int green = (int)Math.Round(realGreen, 0);
			float realBlue = (color1.B * (percent)) + (color2.B * (1 - percent));
			int blue = (int)Math.Round(realBlue, 0);

			if (red > 255) red = 255;
			if (green > 255) green = 255;
			if (blue > 255) blue = 255;

			return Color.FromArgb(red, green, blue);
		}

		/// <summary>
		/// The styles painted with the colour scheme's flat background colours rather than the
		/// system's three-dimensional control colours.
		/// </summary>
		internal static bool IsFlatStyle(VisualStyle visualStyle)
		{
			return visualStyle != VisualStyle.Standard && visualStyle != VisualStyle.Default;
		}
	}
}
