// Six members of UICommandBar.InputAndMdi.cs as the first commit holds them, written against a newer bar (UIUtilities' image
// and colour drawing, a CommandBarVisualStyleRenderer with OSVersionInfo, IsFocusedBar, pens from the renderer, a
// Lock/Clone/ClearAll command collection) that no part has: DrawCommandImage, DrawBackground, ProcessUpKey,
// ClearDesignerCommands, SelectFirstElement and ShowCommandPopupMenu. Nothing calls them (the selected item's frame
// that DrawBackground draws is drawn by the bar's a(Graphics, Rectangle, UIFormatStyle)). The project leaves this file out of the build.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;
using UIElement = Janus.Windows.UI.Internal.CommandItem;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UICommandBar
	{
        /// <summary>
        /// An icon from GetIcon takes priority, and the method returns after drawing it. Otherwise
        /// the image comes from the image list for ActualView. For a ColorPickerCommand with a
        /// replaceable color, pixels of that color are remapped to the Color held in ControlValue,
        /// so the image shows the picker's current value.
        /// </summary>
        private void DrawCommandImage(Graphics graphics, UIElement element, Color color)
		{
			Rectangle lImageRectangle = element.ImageRectangle;
			
			if(element.Command.GetIcon() != null)
			{
				ImageAttributes attributes = null;
				Color replaceableColor = element.Command.GetImageReplaceableColor();
				
				// The remap is used only when both conditions hold. Every other command is drawn
				// with null attributes.
				if(!replaceableColor.IsEmpty && element.Command.CommandType == CommandType.ColorPickerCommand)
				{
					attributes = new ImageAttributes();
					ColorMap remap = new ColorMap();
					remap.NewColor = (Color)element.Command.ControlValue;
					remap.OldColor = element.Command.GetImageReplaceableColor();

					attributes.SetRemapTable(new ColorMap[]{remap}, ColorAdjustType.Bitmap);
					
                    UIUtilities.DrawImage(graphics, element.Command.GetIcon(), null, -1, null, lImageRectangle, element.Enabled, element.Selected, element.Pressed, color, IsMenuBar(), GetVisualStyle(), attributes);
					// The attributes are disposed only after DrawImage has returned, because
					// DrawImage needs the remap table during the draw.
					attributes.Dispose();
				}
				else
                    UIUtilities.DrawImage(graphics, element.Command.GetIcon(), null, -1, null, lImageRectangle, element.Enabled, element.Selected, element.Pressed, color, IsMenuBar(), GetVisualStyle(), null);
				
				return;
			}

			View actualView = InheritsView;
			ImageList il = GetImageList(actualView, element.Command);
			
			// Example: in LargeIcons view, with no large image list for this command, both the
			// view and the list switch to small icons, so the small image is drawn instead of
			// nothing.
			if (actualView == View.LargeIcons && il == null)
			{
				actualView = View.SmallIcons;
				il = GetImageList(actualView, element.Command);
			}
			Image lsourceImage = DrawingHelper.GetImage(il, element, actualView);
			int num = DrawingHelper.GetImageIndex(il, element, actualView);
			// When neither an icon nor an image-list image exists, nothing is drawn.
			if (lsourceImage != null)
			{
				ImageAttributes attributes = null;
				
				if(!element.Command.GetImageReplaceableColor().IsEmpty && element.Command.CommandType == CommandType.ColorPickerCommand)
				{
					attributes = new ImageAttributes();
					ColorMap remap = new ColorMap();
					remap.NewColor = (Color)element.Command.ControlValue;
					remap.OldColor = element.Command.GetImageReplaceableColor();

					attributes.SetRemapTable(new ColorMap[]{remap}, ColorAdjustType.Bitmap);
                    UIUtilities.DrawImage(graphics, null, lsourceImage, num, il, lImageRectangle, element.Enabled, element.Selected, element.Pressed, color, IsMenuBar(), GetVisualStyle(), attributes);
					attributes.Dispose();
				}
				else
                    UIUtilities.DrawImage(graphics, null, lsourceImage, num, il, lImageRectangle, element.Enabled, element.Selected, element.Pressed, color, IsMenuBar(), GetVisualStyle(), null);
			}
		}

		/// <summary>
		/// Does nothing unless a popup menu is active. It draws a border in a darkened form of the
		/// format's back color, then renders the area through a CommandBarVisualStyleRenderer in
		/// screen coordinates.
		/// </summary>
		private void DrawBackground(Graphics g, Rectangle rectangle, UIFormatStyle format)
		{
			if (GetActiveMenu() != null)
			{
				// The border is skipped only when selectedElement equals chevronItem, the bar is focused and the bar
				// type is not Menu, all at the same time.
				if(selectedElement != chevronItem || !IsFocusedBar() || CommandBarType == CommandBarType.Menu)
				{
					bool releasePen = true;
					Color color = format.BackColor;

					// An empty format color falls back to the Control color of the visual style
					// manager.
					if(color.IsEmpty)
						color = UIUtilities.GetColor(ColorName.Control, GetVisualStyleManager());

					Pen pen = null;
					//Cache Pens
					if (office2007Renderer == null)
						pen = new Pen(ControlPaint.Dark(color, 0.4f));
					else
					{
						// This pen is not created here, so releasePen is cleared and the pen is
						// not disposed at the end.
						pen = office2007Renderer.GetPen();
						releasePen = false;
					}

					// A horizontal non-main menu gets all four sides, and a horizontal main menu
					// leaves out the top line. The vertical case mirrors this: a vertical main
					// menu leaves out the left line.
					if(childMenu.Horizontal)
					{
						if(!GetActiveMenu().IsMainMenu)
						{
							g.DrawLine(pen, rectangle.X, rectangle.Y, (rectangle.Right - 1), rectangle.Y);
							g.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X, (rectangle.Bottom - 1));
							g.DrawLine(pen, (rectangle.Right - 1), rectangle.Y, (rectangle.Right - 1), (rectangle.Bottom - 1));
							g.DrawLine(pen, rectangle.X, rectangle.Bottom, (rectangle.Right - 1), rectangle.Bottom);
						}
						else
						{
							g.DrawLine(pen, rectangle.X, (rectangle.Bottom - 1), (rectangle.Right - 1), (rectangle.Bottom - 1));
							g.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X, (rectangle.Bottom - 1));
							g.DrawLine(pen, (rectangle.Right - 1), rectangle.Y, (rectangle.Right - 1), (rectangle.Bottom - 1));
						}

					}
					else
					{
						if(!GetActiveMenu().IsMainMenu)
						{
							g.DrawLine(pen, rectangle.X, rectangle.Y, rectangle.X, (rectangle.Bottom - 1));
							g.DrawLine(pen, rectangle.X, rectangle.Y, (rectangle.Right - 1), rectangle.Y);
							g.DrawLine(pen, rectangle.X, (rectangle.Bottom - 1), (rectangle.Right - 1), (rectangle.Bottom - 1));
							g.DrawLine(pen, rectangle.Right, rectangle.Y, rectangle.Right, (rectangle.Bottom - 1));
						}
						else
						{
							g.DrawLine(pen, (rectangle.Right - 1), rectangle.Y, (rectangle.Right - 1), (rectangle.Bottom - 1));
							g.DrawLine(pen, rectangle.X, rectangle.Y, (rectangle.Right - 1), rectangle.Y);
							g.DrawLine(pen, rectangle.X, (rectangle.Bottom - 1), (rectangle.Right - 1), (rectangle.Bottom - 1));
						}
					}
				
					if (releasePen)
					{
						pen.Dispose();
						pen = null;
					}
				}

                // The renderer gets a screen rectangle 4 pixels wider and taller. Example: a
                // 100x20 rectangle at client (0,0) becomes 104x24 at the control's screen origin.
                rectangle.Location = PointToScreen(rectangle.Location);
                rectangle.Width += 4;
                rectangle.Height += 4;

				// The renderer is created and configured once, on the first call with an active
				// menu, and later calls pass only the rectangle. Before Windows XP it is never
				// created, so nothing is rendered.
				if(aad == null)
				{
					if (OSVersionInfo.IsXPOrLater())
					{
						aad = new CommandBarVisualStyleRenderer();
						// The background is filled when isHorizontal is false or the menu is the main menu.
						// Without isHorizontal the start edge is left out, and with isHorizontal a main menu leaves
						// out the end edge.
						aad.FillBackground = !isHorizontal || childMenu.IsMainMenu;

						if (!childMenu.Horizontal && !childMenu.IsMainMenu && !isHorizontal)
							aad.DrawMainMenu = false;

						if (!isHorizontal)
							aad.DrawStartEdge = false;
						else if (childMenu.IsMainMenu)
							aad.DrawEndEdge = false;

						aad.IsMainMenu = childMenu.IsMainMenu;
						aad.Render(rectangle, GetVisualStyle(), IsMenuBar(), GetVisualStyleManager());
					}
				}
				else
					aad.Render(rectangle);
			}
		}

		/// <summary>
		/// Arrow keys are ignored while a popup is open. On a vertical bar Up selects the previous
		/// element, and on a horizontal bar it acts like Enter.
		/// </summary>
		internal void ProcessUpKey()
		{
			if (GetActiveMenu() == null)
			{
                savedCursorPosition = Cursor.Position;

				if (IsVertical())
					SelectPreviousElement();
				else
					ProcessEnterPressed();
			}
		}

		/// <summary>
		/// Removes all child controls. When zu has a Lock, ClearAll runs on the old collection and
		/// zu becomes its clone. A null clone leaves zu unchanged.
		/// </summary>
		internal void ClearDesignerCommands()
		{
			Controls.Clear();

			if (zu.Lock != null)
			{
				UICommandCollection clone = zu.Clone();

				if (clone != null)
				{
					zu.ClearAll();
					zu = clone;
				}
			}
		}

		/// <summary>
		/// Selects the first enabled element whose command can activate and returns true, or
		/// returns false when none qualifies.
		/// </summary>
		internal bool SelectFirstElement()
		{
			for (int i = 0; i < zu.Count; i++)
			{
                UIElement element = (UIElement)this.ye.GetElement(i);

                if (element.Enabled && element.Command.CanActivate())
				{
                    savedCursorPosition = Cursor.Position;

                    SetActiveElement(element);
                    return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A command with its own element opens that element's popup. Otherwise the first navigable
		/// element whose command tree contains the key has its submenu opened as the active
		/// UIRebarMenu, which shows the nested command. Nothing opens when no element contains the
		/// command or CloseActiveMenus returns false.
		/// </summary>
		private void ShowCommandPopupMenu(UICommand command)
		{
			UIElement element = ye.GetElement(command);

			if(element != null)
			{
				ShowInternalPopup(element, false);
				return;
			}
			
			foreach( UIElement c in ye)
			{
				if (!c.Command.IsExcludedFromNavigation() && ContainsSubCommand(command.Key, c.Command))
				{
					element = c;
					break;
				}
			}

            if (element != null && CloseActiveMenus(CommandCloseReason.CommandFocused))
			{
				UIPopupSettings ups = GetPopupSettings(element.Command);
				
				UIRebarMenu menu = new UIRebarMenu(element.Command.Commands, element, this, ups, true);
				menu.Horizontal = isHorizontal;
				SetActiveMenu(menu);
				
				GetActiveMenu().a(command, PointToScreen(element.Bounds.Location));
			}
		}
	}
}
