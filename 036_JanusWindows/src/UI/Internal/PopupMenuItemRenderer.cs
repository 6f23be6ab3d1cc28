/*
 * Measures and paints the items of a popup menu using a command manager's styles. Assigning
 * CommandManager, which the constructor does, fixes the visual style, whether themes apply, the
 * popup settings, the base format style and usually a highlight pen. MeasureItemHeight must run
 * before DrawItem, because it creates the shared text renderer, stores the font and widens the
 * image column that every later layout uses. DrawItem fills the background and image column,
 * writes layout rectangles onto the item, then draws its background, edit box, separator or image,
 * text and submenu arrow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	internal class PopupMenuItemRenderer
	{
		private JanusColorScheme colorScheme;

		/// <summary>
		/// Width of the image column shared by all items; it starts at 24 and only grows as
		/// MeasureItemHeight sees wider images.
		/// </summary>
		private int imageAreaWidth = 24;

		private UICommandManager commandManager;

		private UIPopupSettings popupSettings;

		private UIFormatStyle baseFormatStyle;

		private TextFormat textRenderer;

		private System.Drawing.Font font;

		private VisualStyle visualStyle;

		/// <summary>
		/// True for Office2007 always, and for other styles only when the manager's UseThemes is
		/// set and VisualStyleSupport.a(flag) returns true.
		/// </summary>
		private bool useThemes;

		private System.Drawing.Color borderColor;

		/// <summary>
		/// Not created by the themed branch for styles outside Office2003, VS2005 and Office2007,
		/// so it can be null; the drawing code checks for that.
		/// </summary>
		private System.Drawing.Pen highlightPen;

		internal PopupMenuItemRenderer(UICommandManager commandManager)
		{
			this.CommandManager = commandManager;
			this.colorScheme = this.CommandManager.o();
			// The setter has already run here, so useThemes is known; only unthemed renderers take
			// the border color from the scheme's Control color.
			if (this.colorScheme != null && !this.useThemes)
			{
				this.borderColor = JNSCB.a(ColorName.Control, this.colorScheme);
			}
		}

		private System.Drawing.Image GetCommandImage(UICommand command)
		{
			// Whatever q() returns wins over the small-icon list when it is not null.
			if (command.q() != null)
			{
				return command.q();
			}
			ImageList imageList = this.commandManager.a(Janus.Windows.UI.CommandBars.View.SmallIcons, command);
			if (imageList != null)
			{
				try
				{
					// A key present in the list is preferred over the index, the index is
					// range-checked, and any exception from the list yields null.
					if (command.E().Length > 0 && imageList.Images.ContainsKey(command.E()))
					{
						return imageList.Images[command.E()];
					}
					if (command.v() >= 0 && command.v() < imageList.Images.Count)
					{
						return imageList.Images[command.v()];
					}
				}
				catch
				{
					return null;
				}
			}
			return null;
		}

		public int MeasureItemHeight(UICommand command, System.Drawing.Font itemFont)
		{
			// The renderer is built once, from the manager's settings at the first call, so later
			// changes to those settings do not reach it.
			if (this.textRenderer == null)
			{
				this.textRenderer = new TextFormat(!this.commandManager.UseCompatibleTextRendering);
				this.textRenderer.a(false);
				this.textRenderer.a(StringAlignment.Near);
				this.textRenderer.b(StringAlignment.Center);
				if (this.commandManager.UseMnemonic)
				{
					this.textRenderer.c(true);
				}
			}
			this.font = itemFont;
			// Example: a font height of 13.6 truncates to 13, giving 19; a 16x16 image with margin
			// 8 gives width 24, and 16+2 does not exceed 19, so the final 4 makes 23.
			int height = (int)itemFont.GetHeight() + 6;
			int imageMargin = 8;
			if (this.visualStyle == VisualStyle.Standard)
			{
				imageMargin = 6;
			}
			int imageWidth = 0;
			System.Drawing.Image image;
			System.Drawing.Size smallImageSize = this.commandManager.SmallImageSize;
			// An empty SmallImageSize lets each item's own image decide; otherwise the fixed size
			// is used whether or not the item has an image.
			if (smallImageSize.IsEmpty)
			{
				if (command.p() != null)
				{
					imageWidth = command.p().Width + imageMargin;
					if (command.p().Height + 2 > height)
					{
						height = command.p().Height + 2;
					}
				}
				else
				{
					image = this.GetCommandImage(command);
					if (image != null)
					{
						imageWidth = image.Width + imageMargin;
						if (image.Height + 2 > height)
						{
							height = image.Height + 2;
						}
					}
				}
			}
			else
			{
				imageWidth = smallImageSize.Width + imageMargin;
				if (smallImageSize.Height + 2 > height)
				{
					height = smallImageSize.Height + 2;
				}
			}
			// Control popups and color pickers that host a control report zero height and return
			// before widening the image column.
			if (command.Control != null && (command.CommandType == CommandType.ControlPopup || command.CommandType == CommandType.ColorPickerCommand))
			{
				return 0;
			}
			// Widening affects every item laid out afterwards; for example, a 32-pixel image with
			// margin 8 makes the column 40.
			if (this.imageAreaWidth < imageWidth)
			{
				this.imageAreaWidth = imageWidth;
			}
			height += 4;
			return height;
		}

		public UICommandManager CommandManager
		{
			get
			{
				return this.commandManager;
			}
			set
			{
				if (this.commandManager == value)
				{
					return;
				}
				this.commandManager = value;
				if (this.commandManager == null)
				{
					return;
				}
				this.visualStyle = this.commandManager.VisualStyle;
				// flag groups Office2003, VS2005 and Office2007, which get a horizontal gradient
				// in the image column.
				bool flag = this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.VS2005 || this.visualStyle == VisualStyle.Office2007;
				this.useThemes = this.visualStyle == VisualStyle.Office2007 || this.commandManager.UseThemes && VisualStyleSupport.a(flag);
				this.popupSettings = this.commandManager.a(this.visualStyle);
				this.popupSettings.StateStyles.FormatStyle.ForeColor = JNSCB.a(ColorName.ControlText, this.colorScheme);
				if (this.useThemes)
				{
					if (flag)
					{
						// Colors are copied from this renderer into the settings, border color and
						// pen; then czs() is called on it and it is dropped.
						Office2007Renderer colors = new Office2007Renderer(ColorName.Control.ToString(), this.visualStyle, this.commandManager.Office2007ColorScheme, this.commandManager.Office2007CustomColor);
						this.popupSettings.ImageAreaFormatStyle.BackColor = colors.y;
						this.popupSettings.ImageAreaFormatStyle.BackColorGradient = colors.z;
						this.popupSettings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
						this.popupSettings.StateStyles.HotFormatStyle.BackColor = colors.C;
						this.popupSettings.StateStyles.HotFormatStyle.Blend = 0f;
						this.borderColor = colors.t;
						this.baseFormatStyle = new UIFormatStyle(this.popupSettings.StateStyles.FormatStyle);
						this.highlightPen = new System.Drawing.Pen(colors.bhw);
						colors.czs();
						colors = null;
					}
					else
					{
						// Themed styles outside that group use the system Menu color as background
						// and get no new highlight pen.
						this.baseFormatStyle = new UIFormatStyle();
						this.baseFormatStyle.BackColor = SystemColors.Menu;
						this.baseFormatStyle.ForeColor = JNSCB.a(ColorName.ControlText, this.colorScheme);
					}
				}
				else
				{
					if (flag)
					{
						this.popupSettings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
					}
					// Unthemed styles copy the popup settings' normal style and build the pen from
					// the scheme's Highlight color.
					this.baseFormatStyle = new UIFormatStyle(this.popupSettings.StateStyles.FormatStyle);
					this.highlightPen = new System.Drawing.Pen(JNSCB.a(ColorName.Highlight, this.colorScheme));
				}
			}
		}

		private UIFormatStyle GetItemFormatStyle(CommandItem item)
		{
			// Each call returns a new style built on a copy of the base, which DrawItem disposes
			// after use.
			UIFormatStyle uIFormatStyle = new UIFormatStyle(this.baseFormatStyle);
			if (!item.Command.ac().FormatStyle.a())
			{
				uIFormatStyle = uIFormatStyle.a(item.Command.ac().FormatStyle);
			}
			// When d() is true, themed styles other than Office2003 get a solid Highlight fill
			// with HighlightText; the rest merge in the popup's HotFormatStyle.
			if (item.d())
			{
				if (this.useThemes && this.visualStyle != VisualStyle.Office2003)
				{
					uIFormatStyle.BackColor = JNSCB.a(ColorName.Highlight, this.colorScheme);
					uIFormatStyle.Blend = 0f;
					uIFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Solid;
					uIFormatStyle.ForeColor = JNSCB.a(ColorName.HighlightText, this.colorScheme);
				}
				else
				{
					uIFormatStyle = uIFormatStyle.a(this.popupSettings.StateStyles.HotFormatStyle);
				}
			}
			return uIFormatStyle;
		}

		public void DrawItem(Graphics graphics, CommandItem item, Rectangle bounds)
		{
			// The base background covers the whole item first, so later fills paint over it.
			System.Drawing.Brush brush = this.baseFormatStyle.a(bounds);
			if (brush != null)
			{
				graphics.FillRectangle(brush, bounds);
			}
			UIFormatStyle uIFormatStyle = this.GetItemFormatStyle(item);
			bool imageAreaDrawn = false;
			// The image column is filled for every non-Standard style except themed ones other
			// than Office2003 and Office2007; imageAreaDrawn tells DrawItemBackground to leave
			// that column alone.
			if (this.visualStyle != VisualStyle.Standard && (!this.useThemes || this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.Office2007))
			{
				Rectangle rectangle = new Rectangle(bounds.X, bounds.Y, this.imageAreaWidth, bounds.Height);
				System.Drawing.Brush imageAreaBrush = this.popupSettings.ImageAreaFormatStyle.a(rectangle);
				if (imageAreaBrush != null)
				{
					graphics.FillRectangle(imageAreaBrush, rectangle);
				}
				this.popupSettings.ImageAreaFormatStyle.DisposeInternal();
				imageAreaDrawn = true;
			}
			// Layout must come before the background and content steps, which read Bounds,
			// ImageBounds, TextBounds and TextBoxRectangle from the item.
			this.LayoutItem(graphics, item, bounds);
			this.DrawItemBackground(graphics, item, imageAreaDrawn, uIFormatStyle, Rectangle.Empty);
			// Commands whose ag() is true draw a separator and no image or text.
			if (item.Command != null && item.Command.ag())
			{
				this.DrawSeparator(graphics, item);
			}
			else
			{
				this.DrawItemContent(graphics, item, uIFormatStyle.a(), uIFormatStyle.BackColor, uIFormatStyle.ForeColor);
			}
			uIFormatStyle.DisposeInternal();
		}

		private void DrawSeparator(Graphics graphics, CommandItem item)
		{
			// There are three looks: an etched double line for Standard, a line starting past the
			// image column for other unthemed styles and for themed Office2003 and Office2007, and
			// a nearly full-width line for the remaining themed styles.
			if (!this.useThemes || this.visualStyle == VisualStyle.Office2003 || this.visualStyle == VisualStyle.Office2007)
			{
				if (this.visualStyle == VisualStyle.Standard)
				{
					System.Drawing.Pen darkPen = new System.Drawing.Pen(JNSCB.a(ColorName.ControlDark, this.colorScheme));
					System.Drawing.Pen lightPen = new System.Drawing.Pen(ControlPaint.LightLight(JNSCB.a(ColorName.Control, this.colorScheme)));
					graphics.DrawLine(darkPen, item.Bounds.X + 13, item.Bounds.Y + 5, item.Bounds.Right - 13, item.Bounds.Y + 5);
					graphics.DrawLine(lightPen, item.Bounds.X + 13, item.Bounds.Y + 6, item.Bounds.Right - 13, item.Bounds.Y + 6);
					darkPen.Dispose();
					lightPen.Dispose();
					return;
				}
				System.Drawing.Pen linePen = null;
				if (this.useThemes)
				{
					linePen = new System.Drawing.Pen(Office2007Renderer.a());
				}
				else
				{
					linePen = new System.Drawing.Pen(JNSCB.a(JNSCB.a(ColorName.ControlDark, this.colorScheme), JNSCB.a(ColorName.Window, this.colorScheme), 0.7f));
				}
				// The line starts 8 pixels right of the image column; for example, a 24-pixel
				// column at X=0 starts it at 32.
				graphics.DrawLine(linePen, item.Bounds.X + item.ImageBounds.Width + 8, item.Bounds.Y + 1, item.Bounds.Right, item.Bounds.Y + 1);
				linePen.Dispose();
				linePen = null;
				return;
			}
			System.Drawing.Pen pen = new System.Drawing.Pen(JNSCB.a(JNSCB.a(ColorName.ControlDark, this.colorScheme), JNSCB.a(ColorName.Window, this.colorScheme), 0.7f));
			graphics.DrawLine(pen, item.Bounds.X + 1, item.Bounds.Y + 3, item.Bounds.Right - 2, item.Bounds.Y + 3);
			pen.Dispose();
			pen = null;
		}

		private void LayoutItem(Graphics graphics, CommandItem item, Rectangle bounds)
		{
			int offset = 0;
			int textStart = this.imageAreaWidth + offset;
			item.Bounds = bounds;
			item.ImageBounds = new Rectangle(bounds.X + offset, bounds.Y, this.imageAreaWidth, bounds.Height);
			// Items whose command's Y() is true split the row into a label sized to its text and
			// an edit box filling the rest.
			if (item.Command.Y())
			{
				int width = (int)this.textRenderer.a(graphics, item.cdk, this.font, 0).Width + 4;
				item.TextBounds = new Rectangle(bounds.X + textStart + 6, bounds.Y, width, bounds.Height);
				// The edit box gets at least 35 pixels, taken from the label: at X=0 with width
				// 150, column 24 and text 90 wide, the label ends at 124, leaving 25, so the label
				// shrinks by 10 and the box spans 114 to 149.
				int editWidth = item.Bounds.Width - item.TextBounds.Right - 1;
				if (editWidth < 35)
				{
					item.TextBounds.Width -= 35 - editWidth;
					editWidth = 35;
				}
				item.TextBoxRectangle = new Rectangle(item.TextBounds.Right, bounds.Y + 1, editWidth, bounds.Height - 2);
			}
			else
			{
				// Text starts 6 pixels right of the image column.
				item.TextBounds = new Rectangle(bounds.X + textStart + 6, bounds.Y, bounds.Width - textStart - 2, bounds.Height);
			}
		}

		public void ReleaseResources()
		{
			if (this.baseFormatStyle != null)
			{
				this.baseFormatStyle.DisposeInternal();
			}
			if (this.textRenderer != null)
			{
				this.textRenderer.cyt();
			}
			if (this.highlightPen != null)
			{
				this.highlightPen.Dispose();
				this.highlightPen = null;
			}
		}

		private void DrawItemBackground(Graphics graphics, CommandItem item, bool imageAreaDrawn, UIFormatStyle style, Rectangle clip)
		{
			Rectangle itemBounds = item.Bounds;
			// The whole row is filled when the image column was not painted or d() is true;
			// otherwise only the text part is filled, so the column stays visible.
			if (!imageAreaDrawn || item.d())
			{
				// Most styles inset one pixel on every side, while Standard unthemed insets only
				// horizontally.
				if (this.visualStyle != VisualStyle.Standard || this.useThemes)
				{
					itemBounds.Inflate(-1, -1);
				}
				else
				{
					itemBounds.Inflate(-1, 0);
					// For Standard unthemed rows with an image, the fill starts after the image
					// column, leaving the image's raised frame from DrawItemContent on the base
					// background.
					if (item.d())
					{
						ImageList imageList = this.commandManager.a(Janus.Windows.UI.CommandBars.View.SmallIcons, item.Command);
						System.Drawing.Image image = JNSCB.dbi(imageList, item, Janus.Windows.UI.CommandBars.View.SmallIcons);
						if (image != null)
						{
							itemBounds.X += item.ImageBounds.Width;
							itemBounds.Width -= item.ImageBounds.Width;
						}
					}
				}
				System.Drawing.Brush brush = style.a(itemBounds);
				if (brush != null)
				{
					graphics.FillRectangle(brush, itemBounds);
				}
				if (this.visualStyle != VisualStyle.Standard && item.d() && this.highlightPen != null)
				{
					JNSCB.a(graphics, this.highlightPen, itemBounds);
				}
			}
			else
			{
				// This fill runs from the text's left edge to the item's right edge, inset by one
				// pixel.
				itemBounds = item.TextBounds;
				itemBounds.Width += item.Bounds.Right - item.TextBounds.Right;
				itemBounds.Inflate(-1, -1);
				System.Drawing.Brush textBrush = style.a(itemBounds);
				if (textBrush != null)
				{
					graphics.FillRectangle(textBrush, itemBounds);
				}
			}
			// TextBoxRectangle is set by LayoutItem only for items whose command's Y() is true.
			if (!item.TextBoxRectangle.IsEmpty)
			{
				this.DrawEditArea(graphics, item, style);
			}
		}

		private void DrawEditArea(Graphics graphics, CommandItem item, UIFormatStyle style)
		{
			graphics.FillRectangle(SystemBrushes.Window, item.TextBoxRectangle);
			// Themed drawing also requires VisualStyleSupport.a() to return true; it draws the
			// border and, for combo and font pickers, a drop-down button as wide as a vertical
			// scroll bar, then skips the manual drawing below.
			if (this.useThemes && this.visualStyle != VisualStyle.Office2003 && VisualStyleSupport.a())
			{
				VisualStyleSupport.a(graphics, item.TextBoxRectangle, true, true);
				if ((item.Command.CommandType == CommandType.ComboBoxCommand || item.Command.CommandType == CommandType.FontPickerCommand) && VisualStyleSupport.a())
				{
					int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
					Rectangle rectangle = new Rectangle(item.TextBoxRectangle.Right - verticalScrollBarWidth - 1, item.TextBoxRectangle.Y + 1, verticalScrollBarWidth, item.TextBoxRectangle.Height - 2);
					Office2007Renderer.czu(graphics, rectangle, item.d(), false, true);
				}
				return;
			}
			// The manual border uses borderColor normally, a sunken 3D edge grown one pixel
			// vertically when d() is true outside Standard, and the highlight pen in Standard.
			if (!item.d())
			{
				System.Drawing.Pen pen = new System.Drawing.Pen(this.borderColor);
				JNSCB.a(graphics, pen, item.TextBoxRectangle);
				pen.Dispose();
				pen = null;
			}
			else if (this.visualStyle != VisualStyle.Standard)
			{
				Rectangle editBounds = item.TextBoxRectangle;
				editBounds.Inflate(0, 1);
				JNSCB.a(graphics, this.borderColor, editBounds, BorderStyle.SunkenLight3D);
			}
			else if (this.highlightPen != null)
			{
				JNSCB.a(graphics, this.highlightPen, item.TextBoxRectangle);
			}
			if (item.Command.CommandType == CommandType.ComboBoxCommand || item.Command.CommandType == CommandType.FontPickerCommand)
			{
				// The manual button is 11 pixels wide, 13 from the box's right edge and 2 in from
				// top and bottom; when d() is true it grows by 2 outside Standard or by 1 in
				// Standard.
				Rectangle buttonBounds = new Rectangle(item.TextBoxRectangle.Right - 13, item.TextBoxRectangle.Y + 2, 11, item.TextBoxRectangle.Height - 4);
				System.Drawing.Brush brush = null;
				if (item.d())
				{
					if (this.visualStyle != VisualStyle.Standard)
					{
						brush = new SolidBrush(style.a());
						buttonBounds.Inflate(2, 2);
					}
					else
					{
						brush = new SolidBrush(this.borderColor);
						buttonBounds.Inflate(1, 1);
					}
				}
				else
				{
					brush = new SolidBrush(this.borderColor);
				}
				graphics.FillRectangle(brush, buttonBounds);
				if (item.d() && this.highlightPen != null)
				{
					if (this.visualStyle == VisualStyle.Standard)
					{
						JNSCB.a(graphics, this.borderColor, buttonBounds, BorderStyle.RaisedLight3D);
					}
					else
					{
						JNSCB.a(graphics, this.highlightPen, buttonBounds);
					}
				}
				brush.Dispose();
				brush = null;
				System.Drawing.Pen arrowPen = new System.Drawing.Pen(JNSCB.a(ColorName.ControlText, this.colorScheme));
				JNSCB.b(graphics, 11, buttonBounds, 1, arrowPen);
				arrowPen.Dispose();
			}
		}

		private void DrawItemContent(Graphics graphics, CommandItem item, System.Drawing.Brush textBrush, System.Drawing.Color backColor, System.Drawing.Color foreColor)
		{
			Rectangle imageBounds = item.ImageBounds;
			System.Drawing.Size empty = System.Drawing.Size.Empty;
			// Empty colors from the item's style fall back to the scheme's Control and ControlText
			// colors.
			if (backColor.IsEmpty)
			{
				backColor = JNSCB.a(ColorName.Control, this.colorScheme);
			}
			if (foreColor.IsEmpty)
			{
				foreColor = JNSCB.a(ColorName.ControlText, this.colorScheme);
			}
			if (item.Command.p() != null)
			{
				System.Drawing.Size smallImageSize = this.commandManager.SmallImageSize;
				if (smallImageSize.IsEmpty)
				{
					empty = item.Command.p().Size;
				}
				else
				{
					empty = this.commandManager.SmallImageSize;
				}
				// The image is centered in the column using integer halves: a 16x16 image in a
				// 24x23 column moves right 4 and down 3.
				imageBounds.X += (imageBounds.Width - empty.Width) / 2;
				imageBounds.Y += (imageBounds.Height - empty.Height) / 2;
				imageBounds.Size = empty;
				// Standard unthemed rows with d() true get a raised 3D frame 2 pixels outside the
				// image, and the bounds are restored before the image is drawn.
				if (item.d() && this.visualStyle == VisualStyle.Standard && !this.useThemes)
				{
					imageBounds.Inflate(2, 2);
					JNSCB.a(graphics, this.baseFormatStyle.BackColor, imageBounds, BorderStyle.RaisedLight3D);
					imageBounds.Inflate(-2, -2);
				}
				JNSCB.a(graphics, item.Command.p(), null, -1, null, imageBounds, ((ControlItem)item).b(), item.d(), false, backColor, this.visualStyle, this.useThemes, null);
			}
			else
			{
				// Without p(), the image comes from the manager's small-icon list, and nothing is
				// drawn when no image resolves.
				ImageList imageList = this.commandManager.a(Janus.Windows.UI.CommandBars.View.SmallIcons, item.Command);
				System.Drawing.Image image = JNSCB.dbi(imageList, item, Janus.Windows.UI.CommandBars.View.SmallIcons);
				int imageIndex = JNSCB.a(imageList, item, Janus.Windows.UI.CommandBars.View.SmallIcons);
				if (image != null)
				{
					Size smallImageSize2 = this.commandManager.SmallImageSize;
					if (smallImageSize2.IsEmpty)
					{
						empty = image.Size;
					}
					else
					{
						empty = this.commandManager.SmallImageSize;
					}
					imageBounds.X += (imageBounds.Width - empty.Width) / 2;
					imageBounds.Y += (imageBounds.Height - empty.Height) / 2;
					imageBounds.Size = empty;
					if (item.d() && this.visualStyle == VisualStyle.Standard && !this.useThemes)
					{
						imageBounds.Inflate(2, 2);
						JNSCB.a(graphics, this.baseFormatStyle.BackColor, imageBounds, BorderStyle.RaisedLight3D);
						imageBounds.Inflate(-2, -2);
					}
					JNSCB.a(graphics, null, image, imageIndex, imageList, imageBounds, ((ControlItem)item).b(), item.d(), false, backColor, this.visualStyle, this.useThemes, null);
				}
			}
			if (textBrush != null)
			{
				this.textRenderer.a(graphics, item.cdk, item.TextBounds, this.font, textBrush);
				// A non-empty second string from item.a() is drawn right-aligned in the same
				// bounds; alignment is then reset to Near because every item shares this renderer.
				if (item.a() != "")
				{
					this.textRenderer.a(StringAlignment.Far);
					this.textRenderer.a(graphics, item.a(), item.TextBounds, this.font, textBrush);
					this.textRenderer.a(StringAlignment.Near);
				}
			}
			if (item.Command.IsParent)
			{
				// Parent commands get an arrow in a 17-pixel box ending 2 pixels before the item's
				// right edge, drawn in the foreground color.
				Rectangle rectangle = new Rectangle(item.Bounds.Right - 19, item.Bounds.Y, 17, item.Bounds.Height);
				System.Drawing.Pen pen = new System.Drawing.Pen(foreColor);
				JNSCB.a(graphics, 17, rectangle, 1, pen);
				pen.Dispose();
				pen = null;
			}
		}
	}
}
