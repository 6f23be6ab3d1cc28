// The JNS-named files call DrawingHelper's helpers under the short name `a`; each overload here hands on to the
// DrawingHelper method of the same signature and job (the callers show which), so no job is written twice.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI
{
	internal partial class DrawingHelper
	{
		internal static Color a(Color colorOne, Color colorTwo, float alpha)
		{
			return GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Rectangle a(Graphics g, Pen pnl, Rectangle rcBounds)
		{
			return DrawFlatBorder(g, pnl, rcBounds);
		}

		internal static void a(Graphics g, UIFormatStyle renderOs, Rectangle rcFill, Rectangle rcPaint)
		{
			FillBackGround(g, renderOs, rcFill, rcPaint);
		}

		internal static int a(ImageList imageList, CommandItem item, Janus.Windows.UI.CommandBars.View view)
		{
			return GetImageIndex(imageList, item, view);
		}

		internal static void a(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle rcIcon, bool enabled, bool hot, bool pushed, Color backColor, VisualStyle style, bool showShadows, ImageAttributes ia)
		{
			DrawIcon(g, icon, image, imageIndex, imageList, rcIcon, enabled, hot, pushed, backColor, style, showShadows, ia);
		}

		internal static Form a(Control control)
		{
			return GetOwnerWindow(control);
		}

		internal static void a(Control control, bool value)
		{
			Control_SetCapture(control, value);
		}

		internal static Graphics a(IntPtr hdc)
		{
			return Graphics_FromHdc(hdc);
		}

		internal static Blend a(int autoSize)
		{
			return GetShadowBlend(autoSize);
		}

		internal static Bitmap a(string strName)
		{
			return LoadBitmap(strName);
		}

		internal static Rectangle a(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawBorders(g, backColor, borderColor, bounds, borderStyle);
		}

		// DrawingHelper has no shadow-corner helper of its own: DrawingUtilities draws the bottom corner.
		internal static void a(Graphics graphics, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawBottomShadowCorner(graphics, location, startAlpha, alphaStep, color);
		}
	
		internal static void a(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		internal static void a(Graphics g, int size, Rectangle bounds, int direction, Color color)
		{
			using (Pen pen = new Pen(color))
				DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		internal static void a(Graphics g, Image image, Rectangle bounds, Color color)
		{
			DrawImage(g, image, bounds, color);
		}

		// Draws an item's image (the image, else the list's entry at imageIndex) and its text in the
		// bounds: the image at the near edge (the far edge after the text or right-to-left), aligned
		// vertically as asked, and the text in the rest; a disabled item draws both greyed.
		internal static void a(Graphics g, Brush foreBrush, string text, Image image, int imageIndex, ImageList images,
			Rectangle bounds, Janus.Windows.EditControls.ImageHorizontalAlignment imageAlign,
			Janus.Windows.EditControls.ImageVerticalAlignment imageVerticalAlign, StringFormat format, Font font,
			bool rightToLeft, bool enabled, Color disabledColor)
		{
			if (image == null && images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
				image = images.Images[imageIndex];
			Rectangle textBounds = bounds;
			if (image != null)
			{
				bool far = rightToLeft != (imageAlign == Janus.Windows.EditControls.ImageHorizontalAlignment.AfterText || imageAlign == Janus.Windows.EditControls.ImageHorizontalAlignment.Far);
				int x = far ? bounds.Right - image.Width - 2 : bounds.X + 2;
				int y;
				if (imageVerticalAlign == Janus.Windows.EditControls.ImageVerticalAlignment.Near || imageVerticalAlign == Janus.Windows.EditControls.ImageVerticalAlignment.TopOfText)
					y = bounds.Y;
				else if (imageVerticalAlign == Janus.Windows.EditControls.ImageVerticalAlignment.Far || imageVerticalAlign == Janus.Windows.EditControls.ImageVerticalAlignment.BottomOfText)
					y = bounds.Bottom - image.Height;
				else
					y = bounds.Y + (bounds.Height - image.Height) / 2;
				if (enabled)
					g.DrawImage(image, x, y, image.Width, image.Height);
				else
					ControlPaint.DrawImageDisabled(g, image, x, y, disabledColor.IsEmpty ? SystemColors.Control : disabledColor);
				int used = image.Width + 4;
				textBounds.Width -= used;
				if (!far)
					textBounds.X += used;
			}
			if (string.IsNullOrEmpty(text) || textBounds.Width <= 0)
				return;
			if (enabled)
				g.DrawString(text, font, foreBrush, textBounds, format);
			else
				ControlPaint.DrawStringDisabled(g, text, font, disabledColor.IsEmpty ? SystemColors.Control : disabledColor, textBounds, format);
		}

		// The right-hand shadow corner (a draws the bottom one).
		internal static void b(Graphics graphics, Point location, int startAlpha, int alphaStep, Color color)
		{
			DrawingUtilities.DrawRightShadowCorner(graphics, location, startAlpha, alphaStep, color);
		}

		internal static Control b(Control control)
		{
			return control == null ? null : control.Parent;
		}

		internal static Form FindRootForm(Control control)
		{
			return GetOwnerWindow(control);
		}

		internal static Rectangle DrawRectangle(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawBorders(g, backColor, borderColor, bounds, borderStyle);
		}

		internal static Rectangle DrawRectangle(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawFlatBorder(g, pen, bounds);
		}

		// The state of a window-theme button part: 1 normal, 2 hot, 3 pressed, 4 disabled.
		internal static int GetRebarPartState(bool enabled, bool hot, bool pressed)
		{
			if (!enabled)
				return 4;
			if (pressed)
				return 3;
			return hot ? 2 : 1;
		}

		internal static Rectangle DrawEmptyRectWithPen(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawFlatBorder(g, pen, bounds);
		}

		// The images beside UIFormatStyle, by file name (null when absent).
		internal static Bitmap LoadImage(string name)
		{
			return LoadBitmap(name);
		}

		// Keeps a dialog in front of the other windows of the application while true.
		internal static void SetFormForeground(Form form, bool value)
		{
			if (form != null && form.TopMost != value)
				form.TopMost = value;
		}

		// Colour blends.
		internal static Color Blend(Color colorOne, Color colorTwo, float alpha)
		{
			return GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color BlendColors(Color colorOne, Color colorTwo, float alpha)
		{
			return GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		// The text colour of a disabled item: the two colours blended.
		internal static Color GetButtonTextColor(Color colorOne, Color colorTwo, float alpha)
		{
			return GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		internal static Color GetColor(Color colorOne, Color colorTwo, float alpha)
		{
			return GetSystemColorBlend(colorOne, colorTwo, alpha);
		}

		// Borders and backgrounds.
		internal static Rectangle DrawBorderBox(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawBorders(g, backColor, borderColor, bounds, borderStyle);
		}

		internal static Rectangle DrawBorderLine(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawFlatBorder(g, pen, bounds);
		}

		internal static void PaintBackground(Graphics g, UIFormatStyle style, Rectangle fill, Rectangle paint)
		{
			FillBackGround(g, style, fill, paint);
		}

		internal static void PaintRectangle(Graphics g, UIFormatStyle style, Rectangle fill, Rectangle paint)
		{
			FillBackGround(g, style, fill, paint);
		}

		internal static void DrawArrow(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		// A command item's image (GetCheckImage, csg) and image index.
		internal static Image GetCheckImage(ImageList imageList, CommandItem item, Janus.Windows.UI.CommandBars.View view)
		{
			return GetImage(imageList, item, view);
		}

		internal static int GetIconSize(ImageList imageList, CommandItem item, Janus.Windows.UI.CommandBars.View view)
		{
			return GetImageIndex(imageList, item, view);
		}

		internal static Image csg(ImageList imageList, CommandItem item, Janus.Windows.UI.CommandBars.View view)
		{
			return GetImage(imageList, item, view);
		}

		// Windows and forms.
		internal static Graphics FromWin32Handle(IntPtr hdc)
		{
			return Graphics_FromHdc(hdc);
		}

		internal static Form GetParentForm(Control control)
		{
			return GetOwnerWindow(control);
		}

		internal static Form FindParentForm(Control control)
		{
			return GetOwnerWindow(control);
		}

		// An icon, an image or an image list's image, greyed when disabled (the command's combo and font
		// pickers in a popup menu draw theirs through this).
		internal static void DrawImage(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			Janus.Windows.EditControls.ControlUtilities.DrawImage(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed,
				backColor, visualStyle, useThemes, attributes);
		}

		// Repaints a control drawn by its own code; invalidateChildren also repaints its child controls.
		internal static void Paint_ProgressBar(Control control, bool invalidateChildren)
		{
			control.Invalidate(invalidateChildren);
		}

		// A click on a control drawn by its own code gives it the focus, as a click on a native control does.
		internal static void FocusProgressBar_FixQuirk_UserClick(Control control)
		{
			if (!control.Focused && control.CanFocus)
				control.Focus();
		}

		// A menu item's check area: its check style's background (the highlight blended toward the window
		// when it has none, darker while hot) framed in the highlight colour; a disabled item keeps the frame
		// only.
		internal static void a(Graphics g, Rectangle bounds, UIFormatStyle style, bool themed, bool hot, bool enabled)
		{
			Color back = style != null ? style.BackColor : Color.Empty;
			if (back.IsEmpty)
				back = a(SystemColors.Highlight, SystemColors.Window, hot ? 0.5f : 0.7f);
			Color border = SystemColors.Highlight;
			if (enabled)
			{
				using (SolidBrush brush = new SolidBrush(back))
					g.FillRectangle(brush, bounds);
			}
			using (Pen pen = new Pen(border))
				g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
		}

		internal static Control FindParent(Control control)
		{
			return control == null ? null : control.Parent;
		}
}
}
