/*
 * Paints popup menu items for a command manager in Standard, Office2003 or other visual styles,
 * themed or not. Setting CommandManager comes first, because it fixes the style, theme use, popup
 * settings, base format style and hot border pen that every draw reads. MeasureItemHeight must run
 * before DrawItem, because it creates the shared StringFormat, stores the font and widens
 * imageAreaWidth to the widest image. DrawItem then layers a base fill, the image column, the item
 * background and edit box, and finally a separator or the image and text; ReleaseResources
 * disposes the pen and the StringFormat.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Internal
{
	internal partial class PopupItemPainter
	{
		private VisualStyle visualStyle;
		private UIPopupSettings popupSettings;
		private UIFormatStyle formatStyle;
		private StringFormat stringFormat;
		private UICommandManager commandManager;
		private Font font;
		/// <summary>
		/// Only grows: each measured item raises it to its image width plus margin, and DrawItem
		/// paints the image column this wide for every item.
		/// </summary>
		private int imageAreaWidth;
		private bool useThemes;
		private Color editColor;
		/// <summary>
		/// Null when the manager uses themes with a style other than Office2003, and again after
		/// ReleaseResources, so every use checks for null first.
		/// </summary>
		private Pen hotBorderPen;
		/// <summary>
		/// Prefers command.Image. Otherwise it takes the ImageList entry at ImageIndex when the
		/// index is inside the list, and it returns null for a negative or too-large index, a
		/// missing list or a failed lookup.
		/// </summary>
		private Image GetCommandImage(UICommand command)
		{
			if (command.Image != null)
			{
				return command.Image;
			}
			Image image;
			if (command.ImageIndex >= 0 && this.commandManager.ImageList != null && command.ImageIndex < this.commandManager.ImageList.Images.Count)
			{
				try
				{
					image = this.CommandManager.ImageList.Images[command.ImageIndex];
				}
				catch
				{
					image = null;
				}
			}
			else
			{
				return null;
			}
			return image;
		}
		public int MeasureItemHeight(UICommand command, Font itemFont)
		{
			// Built once and shared by all measuring and drawing: no wrapping, text centered
			// vertically, hotkey prefixes shown and trailing spaces measured.
			if (this.stringFormat == null)
			{
				this.stringFormat = new StringFormat();
				this.stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
				this.stringFormat.Alignment = StringAlignment.Near;
				this.stringFormat.LineAlignment = StringAlignment.Center;
				this.stringFormat.HotkeyPrefix = global::System.Drawing.Text.HotkeyPrefix.Show;
				this.stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			}
			this.font = itemFont;
			// A font of height 13.6 gives 13 + 6 = 19. A 16 by 16 image in a non-Standard style
			// gives a width of 16 + 8 = 24, and its height of 18 stays below 19, so the method
			// returns 19 + 4 = 23.
			int height = (int)itemFont.GetHeight() + 6;
			int imageMargin = 8;
			if (this.visualStyle == VisualStyle.Standard)
			{
				imageMargin = 6;
			}
			int imageWidth = 0;
			// A fixed SmallImageSize replaces the font-based height outright, even when it is
			// smaller. It also leaves imageWidth at 0, so imageAreaWidth is not widened here.
			if (this.commandManager.SmallImageSize.IsEmpty)
			{
				if (command.Icon != null)
				{
					imageWidth = command.Icon.Width + imageMargin;
					if (command.Icon.Height + 2 > height)
					{
						height = command.Icon.Height + 2;
					}
				}
				else
				{
					Image image = this.GetCommandImage(command);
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
				height = this.commandManager.SmallImageSize.Height + 2;
			}
			if (command.Control != null && command.CommandType == CommandType.ControlPopup && command.CommandType == CommandType.ColorPickerCommand)
			{
				return 0;
			}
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
				if (this.commandManager != value)
				{
					this.commandManager = value;
					if (this.hotBorderPen != null)
					{
						this.hotBorderPen.Dispose();
						this.hotBorderPen = null;
					}
					if (this.commandManager != null)
					{
						this.visualStyle = this.commandManager.VisualStyle;
						this.useThemes = (this.commandManager.UseThemes && ThemeSupport.d());
						this.popupSettings = this.commandManager.a(this.visualStyle);
						// Forces the normal item text color to ControlText before any style is
						// copied from these settings.
						this.popupSettings.StateStyles.FormatStyle.ForeColor = SystemColors.ControlText;
						if (this.useThemes)
						{
							if (this.visualStyle == VisualStyle.Office2003)
							{
								// Themed Office2003 fills the image column colors, hot back color,
								// edit color and hot border pen from colors of a ToolBar Janust,
								// with a horizontal gradient and a hot Blend of 0.
								Janus.Windows.UI.Internal.Janust theme = new Janus.Windows.UI.Internal.Janust("ToolBar", true);
								this.popupSettings.ImageAreaFormatStyle.BackColor = theme.bk;
								this.popupSettings.ImageAreaFormatStyle.BackColorGradient = theme.bl;
								this.popupSettings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
								this.popupSettings.StateStyles.HotFormatStyle.BackColor = theme.bo;
								this.popupSettings.StateStyles.HotFormatStyle.Blend = 0f;
								this.editColor = theme.bf;
								this.formatStyle = new UIFormatStyle(this.popupSettings.StateStyles.FormatStyle);
								this.hotBorderPen = new Pen(theme.ax);
								theme.e();
								theme = null;
							}
							else
							{
								this.formatStyle = new UIFormatStyle();
								this.formatStyle.BackColor = SystemColors.Menu;
								this.formatStyle.ForeColor = SystemColors.ControlText;
							}
						}
						else
						{
							// Unthemed styles copy the popup's normal format style and outline hot
							// items with a Highlight pen; Office2003 also gets a horizontal image
							// column gradient.
							if (this.visualStyle == VisualStyle.Office2003)
							{
								this.popupSettings.ImageAreaFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Horizontal;
							}
							this.formatStyle = new UIFormatStyle(this.popupSettings.StateStyles.FormatStyle);
							this.hotBorderPen = new Pen(SystemColors.Highlight);
						}
					}
				}
			}
		}
		private UIFormatStyle GetItemFormatStyle(Janusl item)
		{
			// Builds a fresh style on every call from a copy of formatStyle, merged with the style
			// on item.b when that is not empty. DrawItem calls ab() on it once drawing ends.
			UIFormatStyle uIFormatStyle = new UIFormatStyle(this.formatStyle);
			if (!item.b.RealStateStyles.FormatStyle.IsEmpty)
			{
				uIFormatStyle = uIFormatStyle.a(item.b.RealStateStyles.FormatStyle);
			}
			// When item.l() is true, themed non-Office2003 styles switch to solid Highlight with
			// HighlightText, and every other case merges the popup's HotFormatStyle.
			if (item.l())
			{
				if (this.useThemes && this.visualStyle != VisualStyle.Office2003)
				{
					uIFormatStyle.BackColor = SystemColors.Highlight;
					uIFormatStyle.Blend = 0f;
					uIFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Solid;
					uIFormatStyle.ForeColor = SystemColors.HighlightText;
				}
				else
				{
					uIFormatStyle = uIFormatStyle.a(this.popupSettings.StateStyles.HotFormatStyle);
				}
			}
			return uIFormatStyle;
		}
		public void DrawItem(Graphics graphics, Janusl item, Rectangle bounds)
		{
			Brush brush = this.formatStyle.a(bounds);
			if (brush != null)
			{
				graphics.FillRectangle(brush, bounds);
			}
			UIFormatStyle uIFormatStyle = this.GetItemFormatStyle(item);
			bool imageAreaDrawn = false;
			// The separate image column is painted only for non-Standard styles that are unthemed
			// or Office2003. imageAreaDrawn tells DrawItemBackground to leave that column showing.
			if (this.visualStyle != VisualStyle.Standard && (!this.useThemes || this.visualStyle == VisualStyle.Office2003))
			{
				Rectangle rect = new Rectangle(bounds.X, bounds.Y, this.imageAreaWidth, bounds.Height);
				Brush brush2 = this.popupSettings.ImageAreaFormatStyle.a(rect);
				if (brush2 != null)
				{
					graphics.FillRectangle(brush2, rect);
				}
				this.popupSettings.ImageAreaFormatStyle.ab();
				imageAreaDrawn = true;
			}
			this.a(graphics, item, bounds);
			this.DrawItemBackground(graphics, item, imageAreaDrawn, uIFormatStyle, Rectangle.Empty);
			if (item.b != null && item.b.Separator)
			{
				this.DrawSeparator(graphics, item);
			}
			else
			{
				this.DrawItemContent(graphics, item, uIFormatStyle.ForeBrush, uIFormatStyle.BackColor, uIFormatStyle.ForeColor);
			}
			uIFormatStyle.ab();
		}
		private void DrawSeparator(Graphics graphics, Janusl item)
		{
			// Unthemed styles and Office2003 draw inset lines; themed other styles draw one line
			// across nearly the full width at Y + 3.
			if (!this.useThemes || this.visualStyle == VisualStyle.Office2003)
			{
				if (this.visualStyle == VisualStyle.Standard)
				{
					graphics.DrawLine(SystemPens.ControlDark, item.agp.X + 13, item.agp.Y + 5, item.agp.Right - 13, item.agp.Y + 5);
					graphics.DrawLine(SystemPens.ControlLightLight, item.agp.X + 13, item.agp.Y + 6, item.agp.Right - 13, item.agp.Y + 6);
				}
				else
				{
					Pen pen = null;
					if (this.useThemes)
					{
						pen = new Pen(Janust.c());
					}
					else
					{
						pen = new Pen(Janus.Windows.UI.Janusf.a(SystemColors.ControlDark, SystemColors.Window, 0.7f));
					}
					// Starts agm.Width + 8 pixels from the left edge and runs to the right edge,
					// one pixel below the top.
					graphics.DrawLine(pen, item.agp.X + item.agm.Width + 8, item.agp.Y + 1, item.agp.Right, item.agp.Y + 1);
					pen.Dispose();
					pen = null;
				}
				return;
			}
			Pen pen2 = new Pen(Janus.Windows.UI.Janusf.a(SystemColors.ControlDark, SystemColors.Window, 0.7f));
			graphics.DrawLine(pen2, item.agp.X + 1, item.agp.Y + 3, item.agp.Right - 2, item.agp.Y + 3);
			pen2.Dispose();
			pen2 = null;
		}
		public void ReleaseResources()
		{
			if (this.formatStyle != null)
			{
				this.formatStyle.ab();
			}
			if (this.stringFormat != null)
			{
				this.stringFormat.Dispose();
				this.stringFormat = null;
			}
			if (this.hotBorderPen != null)
			{
				this.hotBorderPen.Dispose();
				this.hotBorderPen = null;
			}
		}
		private void DrawItemBackground(Graphics graphics, Janusl item, bool imageAreaDrawn, UIFormatStyle style, Rectangle clip)
		{
			Rectangle rectangle = item.agp;
			// With the image column showing and item.l() false, the fill starts at agn and is
			// widened to the right edge of agp. For example, agn at X 30 with width 100 and agp's
			// right edge at 160 give width 130, and the 1-pixel inset then leaves X 31 with width
			// 128.
			if (imageAreaDrawn && !item.l())
			{
				rectangle = item.agn;
				rectangle.Width += item.agp.Right - item.agn.Right;
				rectangle.Inflate(-1, -1);
				Brush brush = style.a(rectangle);
				if (brush != null)
				{
					graphics.FillRectangle(brush, rectangle);
				}
			}
			else
			{
				// Otherwise the whole item rectangle is filled. It is inset 1 pixel on every side,
				// or only horizontally for unthemed Standard.
				if (this.visualStyle != VisualStyle.Standard || this.useThemes)
				{
					rectangle.Inflate(-1, -1);
				}
				else
				{
					rectangle.Inflate(-1, 0);
					// For unthemed Standard with item.l() true and an image, the fill starts after
					// agm.Width, so the image column keeps the base color.
					if (item.l())
					{
						Image image = Janus.Windows.UI.Janusf.a(this.CommandManager.ImageList, item, Janus.Windows.UI.CommandBars.View.SmallIcons);
						if (image != null)
						{
							rectangle.X += item.agm.Width;
							rectangle.Width -= item.agm.Width;
						}
					}
				}
				Brush brush2 = style.a(rectangle);
				if (brush2 != null)
				{
					graphics.FillRectangle(brush2, rectangle);
				}
				if (this.visualStyle != VisualStyle.Standard && item.l() && this.hotBorderPen != null)
				{
					Janus.Windows.UI.Janusf.a(graphics, this.hotBorderPen, rectangle);
				}
			}
			if (!item.agt.IsEmpty)
			{
				this.DrawEditArea(graphics, item, style);
			}
		}
		private void DrawEditArea(Graphics graphics, Janusl item, UIFormatStyle style)
		{
			// The edit box always gets the window color first; themed non-Office2003 styles then
			// draw a frame through ThemeSupport.a and return.
			graphics.FillRectangle(SystemBrushes.Window, item.agt);
			if (this.useThemes && this.visualStyle != VisualStyle.Office2003)
			{
				ThemeSupport.a(graphics, item.agt, true, true);
				if (item.b.CommandType == CommandType.ComboBoxCommand || item.b.CommandType == CommandType.FontPickerCommand)
				{
					int verticalScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
					// On the themed path, combo and font picker buttons are one scroll bar wide.
					// They sit 1 pixel in from agt's right edge and 1 pixel in from its top and
					// bottom.
					Rectangle rectangle = new Rectangle(item.agt.Right - verticalScrollBarWidth - 1, item.agt.Y + 1, verticalScrollBarWidth, item.agt.Height - 2);
					Janust.i(graphics, rectangle, item.l(), false, true);
				}
				return;
			}
			// The frame depends on item.l(). False uses editColor; true uses a sunken frame grown
			// 1 pixel vertically for non-Standard styles, or the hot border pen for Standard.
			if (!item.l())
			{
				Pen pen = new Pen(this.editColor);
				Janus.Windows.UI.Janusf.a(graphics, pen, item.agt);
				pen.Dispose();
				pen = null;
			}
			else if (this.visualStyle != VisualStyle.Standard)
			{
				Rectangle rect = item.agt;
				rect.Inflate(0, 1);
				Janus.Windows.UI.Janusf.a(graphics, this.editColor, SystemColors.ControlDark, rect, BorderStyle.SunkenLight3D);
			}
			else if (this.hotBorderPen != null)
			{
				Janus.Windows.UI.Janusf.a(graphics, this.hotBorderPen, item.agt);
			}
			if (item.b.CommandType == CommandType.ComboBoxCommand || item.b.CommandType == CommandType.FontPickerCommand)
			{
				// The button is 11 pixels wide, starts 13 pixels in from agt's right edge and is
				// inset 2 pixels vertically. For example, agt at X 100 with width 80 and height 20
				// gives X 167, width 11, height 16; when item.l() is true it grows by 2 per side
				// for non-Standard styles and by 1 for Standard.
				Rectangle rectangle2 = new Rectangle(item.agt.Right - 13, item.agt.Y + 2, 11, item.agt.Height - 4);
				Brush brush;
				if (item.l())
				{
					if (this.visualStyle != VisualStyle.Standard)
					{
						brush = new SolidBrush(style.RealBackColor);
						rectangle2.Inflate(2, 2);
					}
					else
					{
						brush = new SolidBrush(this.editColor);
						rectangle2.Inflate(1, 1);
					}
				}
				else
				{
					brush = new SolidBrush(this.editColor);
				}
				graphics.FillRectangle(brush, rectangle2);
				if (item.l() && this.hotBorderPen != null)
				{
					if (this.visualStyle == VisualStyle.Standard)
					{
						Janus.Windows.UI.Janusf.a(graphics, this.editColor, SystemColors.ControlDark, rectangle2, BorderStyle.RaisedLight3D);
					}
					else
					{
						Janus.Windows.UI.Janusf.a(graphics, this.hotBorderPen, rectangle2);
					}
				}
				brush.Dispose();
				brush = null;
				Janus.Windows.UI.Janusf.a(graphics, 11, rectangle2, 1, SystemPens.ControlText);
			}
		}
		private void DrawItemContent(Graphics graphics, Janusl item, Brush foreBrush, Color backColor, Color foreColor)
		{
			Rectangle rectangle = item.agm;
			Size size = Size.Empty;
			if (backColor.IsEmpty)
			{
				backColor = SystemColors.Control;
			}
			if (foreColor.IsEmpty)
			{
				foreColor = SystemColors.ControlText;
			}
			// An icon on item.b wins over an image-list image. Either one is sized by
			// SmallImageSize when that is set, or by its own size otherwise, and then centered in
			// agm: width 24 and a 16-pixel image add (24 - 16) / 2 = 4 to X.
			if (item.b.Icon != null)
			{
				if (this.commandManager.SmallImageSize.IsEmpty)
				{
					size = item.b.Icon.Size;
				}
				else
				{
					size = this.commandManager.SmallImageSize;
				}
				rectangle.X += (rectangle.Width - size.Width) / 2;
				rectangle.Y += (rectangle.Height - size.Height) / 2;
				rectangle.Size = size;
				// Unthemed Standard with item.l() true draws a raised frame 2 pixels outside the
				// image, then shrinks the rectangle back before the image is drawn.
				if (item.l() && this.visualStyle == VisualStyle.Standard && !this.useThemes)
				{
					rectangle.Inflate(2, 2);
					Janus.Windows.UI.Janusf.a(graphics, this.formatStyle.BackColor, SystemColors.ControlDark, rectangle, BorderStyle.RaisedLight3D);
					rectangle.Inflate(-2, -2);
				}
				Janus.Windows.UI.Janusf.a(graphics, item.b.Icon, null, -1, null, rectangle, item.n(), item.l(), false, backColor, this.visualStyle, this.useThemes, null);
			}
			else
			{
				Image image = Janus.Windows.UI.Janusf.a(this.CommandManager.ImageList, item, Janus.Windows.UI.CommandBars.View.SmallIcons);
				int imageIndex = Janus.Windows.UI.Janusf.b(this.CommandManager.ImageList, item, Janus.Windows.UI.CommandBars.View.SmallIcons);
				if (image != null)
				{
					if (this.commandManager.SmallImageSize.IsEmpty)
					{
						size = image.Size;
					}
					else
					{
						size = this.commandManager.SmallImageSize;
					}
					rectangle.X += (rectangle.Width - size.Width) / 2;
					rectangle.Y += (rectangle.Height - size.Height) / 2;
					rectangle.Size = size;
					if (item.l() && this.visualStyle == VisualStyle.Standard && !this.useThemes)
					{
						rectangle.Inflate(2, 2);
						Janus.Windows.UI.Janusf.a(graphics, this.formatStyle.BackColor, SystemColors.ControlDark, rectangle, BorderStyle.RaisedLight3D);
						rectangle.Inflate(-2, -2);
					}
					Janus.Windows.UI.Janusf.a(graphics, null, image, imageIndex, this.CommandManager.ImageList, rectangle, item.n(), item.l(), false, backColor, this.visualStyle, this.useThemes, null);
				}
			}
			if (foreBrush != null)
			{
				graphics.DrawString(item.ago, this.font, foreBrush, item.agn, this.stringFormat);
				// The string from item.h() is drawn right-aligned in the same rectangle. The
				// shared StringFormat is then reset to Near, because every other text call expects
				// that alignment.
				if (item.h() != "")
				{
					this.stringFormat.Alignment = StringAlignment.Far;
					graphics.DrawString(item.h(), this.font, foreBrush, item.agn, this.stringFormat);
					this.stringFormat.Alignment = StringAlignment.Near;
				}
			}
			if (item.b.IsParent)
			{
				// Parent items get a 17-pixel-wide area that ends 2 pixels before agp's right
				// edge, drawn with a pen in the item's text color.
				Rectangle rectangle2 = new Rectangle(item.agp.Right - 19, item.agp.Y, 17, item.agp.Height);
				Pen pen = new Pen(foreColor);
				Janus.Windows.UI.Janusf.b(graphics, 17, rectangle2, 1, pen);
				pen.Dispose();
				pen = null;
			}
		}
	}
}
