// The painting and focus helper that the tab control, the combo boxes, the check boxes and the rebar call as
// UIHelper. Each member hands on to the helper that already draws the same for the rest of the assembly
// (DrawingUtilities, DrawingHelper, ControlUtilities).
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI
{
	internal class UIHelper
	{
		internal static Control GetParent(Control control)
		{
			return control == null ? null : control.Parent;
		}

		internal static Form GetForm(Control control)
		{
			return control == null ? null : control.FindForm();
		}

		internal static Form GetParentForm(Control control)
		{
			return control == null ? null : control.FindForm();
		}

		// The outermost form: for an MDI child this is the MDI parent.
		internal static Form GetTopForm(Control control)
		{
			return control == null ? null : control.TopLevelControl as Form;
		}

		internal static Control GetTopLevelControl(Control control)
		{
			return DrawingHelper.TopLevelControl(control);
		}

		internal static MouseEventArgs PointInClientCoords(Control source, Control target, MouseEventArgs e)
		{
			return DrawingUtilities.TranslateMouseEventArgs(source, target, e);
		}

		// The rebar a command bar lies in: its parent, unless the bar floats in its own window.
		internal static Control GetRebarParent(Control bar)
		{
			Control parent = bar.Parent;
			return parent is Janus.Windows.UI.CommandBars.FloatingForm ? null : parent;
		}

		// A combo about to drop its list from the keyboard closes a list it still has open.
		internal static void ClearComboPopup(UIComboBase combo)
		{
			if (combo.DroppedDown)
				combo.DroppedDown = false;
		}

		internal static bool FocusControl(Control control)
		{
			return DrawingHelper.Control_Focus(control);
		}

		// Gives the control the focus before a click or key moves its selection.
		internal static void PrepareFocusChange(Control control)
		{
			if (control != null && !control.Focused && control.CanFocus)
				control.Focus();
		}

		// The control repaints without its focus cue.
		internal static void RemoveFocus(Control control, bool update)
		{
			if (control == null)
				return;
			control.Invalidate();
			if (update)
				control.Update();
		}

		internal static void ShowFocusCues(Control control, bool show)
		{
			if (control != null)
				control.Invalidate();
		}

		internal static void DrawRectangle(Graphics g, Pen pen, Rectangle bounds)
		{
			DrawingUtilities.DrawRectangleBorder(g, pen, bounds);
		}

		internal static void FillBackground(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		// The style's background (colours, gradient and background image) over bounds.
		internal static void DrawImageOverlay(Graphics g, UIFormatStyle style, Rectangle clipBounds, Rectangle bounds)
		{
			DrawingUtilities.DrawBackground(g, style, clipBounds, bounds);
		}

		internal static Rectangle Draw3DBorder(Graphics g, Color backColor, Color borderColor, Rectangle bounds, BorderStyle borderStyle)
		{
			return DrawingUtilities.DrawBorder(g, backColor, borderColor, bounds, borderStyle);
		}

		// The one-pixel flat border of the Office 2003 look.
		internal static Rectangle DrawOffice2003(Graphics g, Pen pen, Rectangle bounds)
		{
			return DrawingHelper.DrawFlatBorder(g, pen, bounds);
		}

		internal static void DrawArrowHead(Graphics g, int size, Rectangle bounds, int direction, Pen pen)
		{
			DrawingUtilities.DrawVerticalTriangle(g, size, bounds, direction, pen);
		}

		internal static void DrawImage(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			ControlUtilities.DrawImage(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed, backColor, visualStyle, useThemes, attributes);
		}

		internal static void DrawTabImage(Graphics g, Icon icon, Image image, int imageIndex, ImageList imageList, Rectangle bounds,
			bool enabled, bool hot, bool pressed, Color backColor, VisualStyle visualStyle, bool useThemes, object attributes)
		{
			ControlUtilities.DrawImage(g, icon, image, imageIndex, imageList, bounds, enabled, hot, pressed, backColor, visualStyle, useThemes, attributes);
		}

		internal static void DrawImageCenter(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageCentered(g, image, bounds);
		}

		internal static void DrawImageStretch(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageStretched(g, image, bounds);
		}

		internal static void DrawImageTile(Graphics g, Image image, Rectangle bounds)
		{
			DrawingUtilities.DrawImageTiled(g, image, bounds);
		}

		// Draws the image's shape in one colour.
		internal static void DrawMaskImage(Graphics g, Image image, Rectangle bounds, Color color)
		{
			DrawingUtilities.DrawImageRecolored(g, image, bounds, color);
		}

		internal static void DrawFlatTab(Graphics g, Rectangle bounds, TabStripAlignment alignment, bool selected, bool isHorizontal)
		{
			DrawingUtilities.DrawFlatTabBorder(g, bounds, alignment, selected, !isHorizontal);
		}

		internal static Rectangle DrawTab(Graphics g, TabVisualStyle tabStyle, TabStripAlignment alignment, Color backColor, Color defaultBackColor,
			Rectangle bounds, Rectangle stripBounds, bool selected, bool isHorizontal, Brush backBrush)
		{
			return DrawingUtilities.DrawTabBorder(g, tabStyle, alignment, backColor, defaultBackColor, bounds, stripBounds, selected, isHorizontal, backBrush);
		}

		// The pane under the tabs, drawn by the window theme's TAB class; image is set only when the part is
		// drawn into a bitmap, which this does not do.
		internal static void DrawThemedTabPane(Graphics g, ref Image image, Rectangle bounds, Rectangle clipBounds, TabStripAlignment alignment, int part)
		{
			image = null;
			IntPtr theme = BRARORA.OpenThemeData(IntPtr.Zero, "TAB");
			if (theme == IntPtr.Zero)
				return;
			IntPtr hdc = g.GetHdc();
			try
			{
				BRARORA.DrawThemeBackground(theme, hdc, part, 1, BRARORA.Rect.FromRectangle(bounds), BRARORA.Rect.FromRectangle(clipBounds));
			}
			finally
			{
				g.ReleaseHdc(hdc);
				BRARORA.CloseThemeData(ref theme);
			}
		}

		// The images drawn by the tab strip, loaded as bitmaps beside UIFormatStyle (null when absent).
		internal static Image GetResourceImage(string name)
		{
			return DrawingHelper.LoadBitmap(name + ".bmp");
		}
	}
}
