/*
 * Paints a command bar's grip, end button, command buttons, separators, highlighted menu items and
 * the drag insertion marker. The method at 700 does most of the work for one command: it decides
 * whether the command is hot or pushed, picks a format style, and paints through the painter
 * argument or through JNSCB helpers. It then hands off to the method at 853 for the image and
 * caption. Most helpers choose among three paths: a office2007Renderer path, a w() path, or a path keyed on the
 * VisualStyle from InheritsVisualStyle. Pens, brushes and paths are disposed in the method that creates them, and
 * DisposeInternal() is called on each UIFormatStyle obtained here once it has been used.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common.Layouts;
using ImagesState=Janus.Windows.UI.UIStateStyles;
using System.Drawing.Drawing2D;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// UICommandBar defines a command bar to which commands may be added to.
	/// </summary>
	public partial class UICommandBar : Control, ICommandOwner, ICommandDropTarget, IFormatStyleOwner, IPopupMenuOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles
	{
		#region Drawing commands

		#region Some re-usable drawing functions

		/// <summary>
		/// Draws the grip as a column (vertical) or row of 2x2 dots spaced 4 pixels apart. Each dot
		/// is a light square with a dark square one pixel up and left of it, giving an embossed
		/// look. Example: a vertical item of height 20 shifts down 2 and shrinks by 8 to 12, and
		/// the loop draws at heights 12, 8 and 4, giving three dots.
		/// </summary>
		private void a(Graphics g, ControlItem item, bool vertical)
		{
			Brush darkBrush = null;
			Brush lightBrush = new SolidBrush(JNSCB.a(ColorName.Window, InheritsColorSchema));
			// The dark dot colour comes from office2007Renderer.J when office2007Renderer is set; otherwise it is the system
			// ControlDark colour resolved through InheritsColorSchema.
			if (office2007Renderer != null)
			{
				darkBrush = new SolidBrush(office2007Renderer.J);
			}
			else
			{
				darkBrush = new SolidBrush(JNSCB.a(ColorName.ControlDark, InheritsColorSchema));
			}
			Rectangle bounds = item.Bounds;
			if (vertical)
			{
				bounds.Y += 2;
				bounds.Inflate(0, -4);
				while (bounds.Height > 3)
				{
					Rectangle dot = new Rectangle(bounds.Left + 4, bounds.Y + 1, 2, 2);
					g.FillRectangle(lightBrush, dot);
					dot.Offset(-1, -1);
					g.FillRectangle(darkBrush, dot);
					bounds.Y += 4;
					bounds.Height -= 4;
				}
			}
			else
			{
				bounds.X += 2;
				bounds.Inflate(-4, 0);
				while (bounds.Width > 3)
				{
					Rectangle dot = new Rectangle(bounds.Left + 1, bounds.Y + 4, 2, 2);
					g.FillRectangle(lightBrush, dot);
					dot.Offset(-1, -1);
					g.FillRectangle(darkBrush, dot);
					bounds.X += 4;
					bounds.Width -= 4;
				}
			}
			// Both brushes are created on every call, and neither branch returns early, so they
			// are always disposed here.
			lightBrush.Dispose();
			lightBrush = null;
			darkBrush.Dispose();
			darkBrush = null;
		}

		/// <summary>
		/// Draws the grip area, using the dotted grip from the method above when w() is true, with
		/// isHorizontal passed as its vertical flag.
		/// </summary>
		private void a(Graphics g, ControlItem item, Color backColor)
		{
			VisualStyle style = InheritsVisualStyle;
			if (w())
			{
				a(g, item, isHorizontal);
				return;
			}
			Rectangle bounds = item.Bounds;
			bounds.Inflate(-1, -1);
			// With office2007Renderer set, the area is shrunk by one more pixel top and bottom and office2007Renderer draws it, so
			// the back colour argument is not used on this path.
			if (office2007Renderer != null)
			{
				bounds.Inflate(0, -1);
				office2007Renderer.a(g, bounds, isHorizontal);
				return;
			}
			// An empty back colour falls back to the system Control colour, which only the
			// Standard raised bar uses.
			if (backColor.IsEmpty)
			{
				backColor = JNSCB.a(ColorName.Control, InheritsColorSchema);
			}
			// The area shrinks 2 pixels on every side, then regains one pixel along its length:
			// width when isHorizontal is true, height otherwise.
			bounds.Inflate(-2, -2);
			if (isHorizontal)
			{
				bounds.Width += 1;
			}
			else
			{
				bounds.Height += 1;
			}
			if (style == VisualStyle.Standard)
			{
				JNSCB.a(g, backColor, bounds, BorderStyle.RaisedLight3D);
				return;
			}
			// Non-Standard styles draw GrayText lines every 2 pixels across the area, so the count
			// is half the span. Example: a span of 11 gives 5 lines.
			int lineCount = 0;
			if (isHorizontal)
			{
				bounds.Inflate(0, -1);
				lineCount = bounds.Height / 2;
			}
			else
			{
				bounds.Inflate(-1, 0);
				lineCount = bounds.Width / 2;
			}
			Color lineColor = JNSCB.a(ColorName.GrayText, InheritsColorSchema);
			Pen pen = new Pen(lineColor);
			for (int i = 0; i < lineCount; i++)
			{
				if (isHorizontal)
				{
					g.DrawLine(pen, bounds.X, bounds.Y, bounds.Right - 1, bounds.Y);
					bounds.Y += 2;
				}
				else
				{
					g.DrawLine(pen, bounds.X, bounds.Y, bounds.X, bounds.Bottom - 1);
					bounds.X += 2;
				}
			}
			pen.Dispose();
			pen = null;
		}

		/// <summary>
		/// Paints the end button of the bar and its two glyphs. The start glyph is skipped when abi
		/// is true, and the glyph images differ between the office2007Renderer.bie, plain office2007Renderer, w() and default
		/// paths. The button counts as pressed only when it is selectedElement, and as hot when c() is true.
		/// </summary>
		private void a(Graphics g, ImagesState stateStyles, CommandItem command, Rectangle bounds)
		{
			bool pressed = command == selectedElement;
			bool hot = command.c();
			Image endGlyph = null;
			Image startGlyph = null;
			if (office2007Renderer != null)
			{
				if (office2007Renderer.bie)
				{
					if (!abi)
					{
						startGlyph = JNSCB.a(BuiltInPictures.h());
					}
					endGlyph = JNSCB.a(BuiltInPictures.d());
					if (command.c()  || pressed)
					{
						office2007Renderer.c(g, bounds, ((ControlItem)command).b(), command.c(), pressed, false);
					}
				}
				else
				{
					if (!abi)
					{
						startGlyph = JNSCB.a(BuiltInPictures.c());
					}
					endGlyph = JNSCB.a(BuiltInPictures.b());
                    if (commandBarType == CommandBarType.Menu)
					{
						office2007Renderer.a(g, bounds, command.c(), pressed, isHorizontal);
					}
					else
					{
						office2007Renderer.a(g, bounds, command.c(), pressed, command.c() ? true : pressed, true, isHorizontal);
					}
				}
			}
			else
			{
				if (w())
				{
					if (!abi)
					{
						startGlyph = JNSCB.a(BuiltInPictures.c());
					}
					endGlyph = JNSCB.a(BuiltInPictures.b());
				}
				else
				{
					if (!abi)
					{
						startGlyph = JNSCB.a(BuiltInPictures.h());
					}
					endGlyph = JNSCB.a(BuiltInPictures.d());
				}
				// In every style other than Standard, a pressed end button is drawn with neither
				// hot nor pressed set, so it looks idle while pressed.
				if (InheritsVisualStyle != VisualStyle.Standard)
				{
					if (pressed)
					{
						hot = false;
						pressed = false;
					}
				}
				// Menu bars in the w() look draw the button as an eight-point polygon with clipped
				// corners. A vertical gradient is used when isHorizontal is true and a horizontal one
				// otherwise.
				if (w() && commandBarType == CommandBarType.Menu)
				{
					GraphicsPath path = new GraphicsPath();
					path.StartFigure();
					Rectangle shapeBounds = command.Bounds;
					Point[] points = new Point[8];
					LinearGradientMode gradientMode = LinearGradientMode.Vertical;
					if (isHorizontal)
					{
						shapeBounds.Y += 1;
						points[0] = new Point(shapeBounds.X, shapeBounds.Top);
						points[1] = new Point(shapeBounds.Right - 3, shapeBounds.Top);
						points[2] = new Point(shapeBounds.Right - 1, shapeBounds.Top + 2);
						points[3] = new Point(shapeBounds.Right - 1, shapeBounds.Bottom - 2);
						points[4] = new Point(shapeBounds.Right - 3, shapeBounds.Bottom);
						points[5] = new Point(shapeBounds.X, shapeBounds.Bottom);
						points[6] = new Point(shapeBounds.X + 2, shapeBounds.Bottom - 1);
						points[7] = new Point(shapeBounds.X + 2, shapeBounds.Top + 1);
					}
					else
					{
						shapeBounds.X += 1;
						gradientMode = LinearGradientMode.Horizontal;
						points[0] = new Point(shapeBounds.X, shapeBounds.Top);
						points[1] = new Point(shapeBounds.X, shapeBounds.Bottom - 3);
						points[2] = new Point(shapeBounds.X + 2, shapeBounds.Bottom - 1);
						points[3] = new Point(shapeBounds.Right - 2, shapeBounds.Bottom - 1);
						points[4] = new Point(shapeBounds.Right, shapeBounds.Bottom - 3);
						points[5] = new Point(shapeBounds.Right, shapeBounds.Top);
						points[6] = new Point(shapeBounds.Right - 1, shapeBounds.Top + 2);
						points[7] = new Point(shapeBounds.X + 1, shapeBounds.Top + 2);
					}
					path.AddPolygon(points);
					path.CloseAllFigures();
					// Anti-aliasing is turned on only for the polygon, and the previous mode is
					// restored at the end of this branch.
					SmoothingMode oldSmoothing = g.SmoothingMode;
					g.SmoothingMode = SmoothingMode.AntiAlias;
					Color lightColor = JNSCB.a(JNSCB.a(ColorName.ControlDark, InheritsColorSchema), JNSCB.a(ColorName.Window, InheritsColorSchema), 0.75f);
					if (hot || pressed)
					{
						UIFormatStyle style = GetFormatStyle(stateStyles, hot, pressed, true, false);
						// The style brush may be null, in which case nothing is drawn. When it is
						// not null, the same brush outlines and fills the path.
						Brush brush = style.a(shapeBounds);
						if (brush != null)
						{
							Pen pen = new Pen(brush);
							g.DrawPath(pen, path);
							g.FillPath(brush, path);
							brush.Dispose();
							brush = null;
							pen.Dispose();
							pen = null;
						}
						style.DisposeInternal();
					}
					else if (shapeBounds.Width > 0 && shapeBounds.Height > 0)
					{
						LinearGradientBrush gradientBrush = new LinearGradientBrush(shapeBounds, lightColor, JNSCB.a(ColorName.ControlDark, InheritsColorSchema), gradientMode);
						Blend blend = new Blend(4);
						// The repeated 0.53 position makes the blend step from 0.3 to 0.35 in the
						// middle, giving two shaded halves.
						blend.Positions = new float[] { 0, 0.53f, 0.53f, 1 };
						blend.Factors = new float[] { 0, 0.3f, 0.35f, 1 };
						gradientBrush.Blend = blend;
						Pen gradientPen = new Pen(gradientBrush);
						g.DrawPath(gradientPen, path);
						g.FillPath(gradientBrush, path);
						gradientBrush.Dispose();
						gradientBrush = null;
						gradientPen.Dispose();
						gradientPen = null;
					}
					g.SmoothingMode = oldSmoothing;
					path.Dispose();
					path = null;
				}
				else
				{
					UIFormatStyle formatStyle = GetFormatStyle(stateStyles, hot, pressed, true, false);
					if (formatStyle.BackColor.IsEmpty)
					{
						// An empty back colour in the state style is filled from abp before DrawButtonBorders
						// paints the button.
						formatStyle.BackColor = abp;
					}
					DrawingHelper.DrawButtonBorders(g, (ControlItem)command, null, InheritsVisualStyle, formatStyle, hot, pressed);
					formatStyle.DisposeInternal();
				}
			}
			if (endGlyph != null)
			{
				// The end glyph is placed at the far end of the bounds. When isHorizontal is false it is
				// rotated and right-aligned. Example: bounds width 20 and glyph width 8 give an
				// offset of 12, so the glyph area starts 12 pixels in and is 8 wide.
				Rectangle endBounds = bounds;
				if (!isHorizontal)
				{
					endGlyph.RotateFlip(RotateFlipType.Rotate90FlipX);
					int offset = bounds.Width - endGlyph.Width;
					endBounds.X += offset;
					endBounds.Width -= offset;
				}
				else
				{
					int offset = bounds.Height - endGlyph.Height;
					endBounds.Y += offset;
					endBounds.Height -= offset;
					endBounds.X += 1;
				}
				// HighlightText is used only on the plain office2007Renderer path when the button is both pressed
				// and hot. Every other case uses ControlText.
				if (office2007Renderer != null && !office2007Renderer.bie && pressed != false && command.c())
				{
					JNSCB.a(g, endGlyph, endBounds, JNSCB.a(ColorName.HighlightText, InheritsColorSchema));
				}
				else
				{
					JNSCB.a(g, endGlyph, endBounds, JNSCB.a(ColorName.ControlText, InheritsColorSchema));
				}
			}
			if (startGlyph != null)
			{
				// The start glyph takes the near end of the bounds: the glyph size plus 2 pixels,
				// along the bar's length.
				Rectangle startBounds = bounds;
				if (!isHorizontal)
				{
					startGlyph.RotateFlip(RotateFlipType.Rotate90FlipX);
					startBounds.Width = startGlyph.Width + 2;
				}
				else
				{
					startBounds.Height = startGlyph.Height + 2;
				}
				if (office2007Renderer != null && !office2007Renderer.bie)
				{
					if (pressed && command.c())
					{
						JNSCB.a(g, startGlyph, startBounds, JNSCB.a(ColorName.HighlightText, InheritsColorSchema));
						return;
					}
				}
				JNSCB.a(g, startGlyph, startBounds, JNSCB.a(ColorName.ControlText, InheritsColorSchema));
			}
		}

		/// <summary>
		/// Paints a highlighted menu item: the whole item is filled with the Highlight colour.
		/// Unless Y() is true, it then draws the image, except in Text style, and the non-empty
		/// caption in HighlightText, except in Image style.
		/// </summary>
		private void a(Graphics g, CommandItem command, Font font, TextFormat format)
		{
			using (Brush brush = new SolidBrush(JNSCB.a(ColorName.Highlight, InheritsColorSchema)))
			{
				g.FillRectangle(brush, command.Bounds);
			}	
			if (!command.Command.Y())
			{
				CommandStyle commandStyle = d(command.Command);
				if (commandStyle != CommandStyle.Text)
				{
					a(g, command, JNSCB.a(ColorName.Highlight, InheritsColorSchema));
				}
				if (commandStyle != CommandStyle.Image && command.cdk.Length > 0)
				{
					format.a(g, command.cdk, command.TextBounds, font, JNSCB.a(ColorName.HighlightText, InheritsColorSchema));
				}
			}
		}

		/// <summary>
		/// Draws Standard-style 3D button borders. When neither hot nor pressed is set, nothing is
		/// drawn.
		/// </summary>
		private void a(Graphics g, CommandItem command, Color backColor, bool hot, bool pressed)
		{
			if (backColor.IsEmpty)
			{
				backColor = abp;
			}
			// With no drop-down area (cds empty), a pressed button gets a sunken border. A checked
			// button that is pressed but not hot is first filled with a dotted brush of its back colour.
			if (command.TextBoxRectangle.IsEmpty)
			{
				if (pressed)
				{
					if (!hot && command.Command.IsChecked)
					{
						Brush brush = DrawingHelper.CreateShadowBrush(backColor);
						if (brush != null)
						{
							g.FillRectangle(brush, command.Bounds);
							brush.Dispose();
							brush = null;
						}
					}
					JNSCB.a(g, backColor, command.Bounds, BorderStyle.SunkenLight3D);
					return;
				}
				if (hot)
				{
					JNSCB.a(g, backColor, command.Bounds, BorderStyle.RaisedLight3D);
					return;
				}
			}
			else
			{
				// With a drop-down area, the button part is cdl minus the width of cds, which lies
				// on its right. Example: a cdl width of 40 and a cds width of 12 leave a button
				// part 28 wide.
				Rectangle buttonBounds = command.Bounds;
				buttonBounds.Width -= command.TextBoxRectangle.Width;
				if (pressed)
				{
					// When e is true, the split is reversed: the button part stays raised and only
					// the arrow part is sunken.
					if (command.e)
					{
						JNSCB.a(g, backColor, buttonBounds, BorderStyle.RaisedLight3D);
						JNSCB.a(g, backColor, command.TextBoxRectangle, BorderStyle.SunkenLight3D);
						return;
					}
					if (!hot && command.Command.IsChecked)
					{
						Brush brush = DrawingHelper.CreateShadowBrush(backColor);
						if (brush != null)
						{
							g.FillRectangle(brush, buttonBounds);
							brush.Dispose();
							brush = null;
						}
					}
					JNSCB.a(g, backColor, buttonBounds, BorderStyle.SunkenLight3D);
					JNSCB.a(g, backColor, command.TextBoxRectangle, BorderStyle.RaisedLight3D);
					return;
				}
				if (hot)
				{
					JNSCB.a(g, backColor, buttonBounds, BorderStyle.RaisedLight3D);
					JNSCB.a(g, backColor, command.TextBoxRectangle, BorderStyle.RaisedLight3D);
				}
			}
		}

		/// <summary>
		/// Frames the item returned by aU() with a 2-pixel black pen, if there is one.
		/// </summary>
		private void a(Graphics g)
		{
			if (aU() != null)
			{
				Rectangle bounds = aU().Bounds;
				Pen pen = new Pen(Color.Black, 2);
				JNSCB.a(g, pen, bounds);
				pen.Dispose();
				pen = null;
			}
		}

		/// <summary>
		/// Draws the drag insertion marker at the slot given by dropIndex in ye. When acb is set, the
		/// marker goes after the command at dropIndex rather than before it. When ye is empty, the marker
		/// goes just past grip, or at 0 with no length when grip is null. An dropIndex past the end is
		/// clamped to the last command.
		/// </summary>
		internal void b(Graphics g)
		{
			int position = 0;

			CommandItem command = null;
			int length = 0;
			if (ye.Count == 0)
			{
				if (grip != null)
				{
					// isHorizontal chooses layout along X; otherwise position and length are measured along
					// Y.
					if (isHorizontal)
					{
						position += grip.Bounds.Width;
						length = grip.Bounds.Height;
					}
					else
					{
						position += grip.Bounds.Height;
						length = grip.Bounds.Width;
					}
				}
			}
			else if (dropIndex >= ye.Count)
			{
				command = (CommandItem)ye.a(ye.Count - 1);
			}
			else
			{
				command = (CommandItem)ye.a(dropIndex);
			}
			if (acb && command != null)
			{
				// When the next command is not a separator (ag()), the marker goes on that
				// command's leading edge. Otherwise it goes on the current command's trailing
				// edge.
				if (dropIndex < ye.Count - 1)
				{
					CommandItem nextCommand = (CommandItem)ye.a(dropIndex + 1);
					if (!nextCommand.Command.ag())
					{
						if (isHorizontal)
						{
							position = nextCommand.Bounds.Left;
							length = nextCommand.Bounds.Height;
						}
						else
						{
							position = nextCommand.Bounds.Top;
							length = nextCommand.Bounds.Width;
						}
					}
					else if (isHorizontal)
					{
						position = command.Bounds.Right;
						length = command.Bounds.Height;
					}
					else
					{
						position = command.Bounds.Bottom;
						length = command.Bounds.Width;
					}
				}
				else if (isHorizontal)
				{
					// After the last command, the marker is moved back 6 pixels so that its
					// 7-pixel caps stay inside that command.
					position = command.Bounds.Right - 6;
					length = command.Bounds.Height;
				}
				else
				{
					position = command.Bounds.Bottom - 6;
					length = command.Bounds.Width;
				}
			}
			else if (command != null)
			{
				if (isHorizontal)
				{
					position = command.Bounds.Left;
					length = command.Bounds.Height;
				}
				else
				{
					position = command.Bounds.Top;
					length = command.Bounds.Width;
				}
			}
			Color lineColor = JNSCB.a(ColorName.Control, InheritsColorSchema);
			
			if (isHorizontal)
			{
				int top = ClientRectangle.Top + 1;
				int height = ClientRectangle.Height - 3;
				if (command != null)
				{
					top = command.Bounds.Y;
					height = command.Bounds.Height;
				}
				// The marker's extent always comes from the length found above. Its cross-axis
				// start comes from the command when there is one, otherwise from the client area.
				height = length;
				// DrawReversibleLine works in screen coordinates, so the point is converted first.
				// Reversible lines invert the pixels under them, so drawing the same marker again
				// erases it.
				Point screenPoint = PointToScreen(new Point(position, top));
				position = screenPoint.X;
				top = screenPoint.Y;
				// The shape is an I-beam: tapered 7-pixel caps at both ends joined by a 2-pixel
				// stem.
				ControlPaint.DrawReversibleLine(new Point(position, top), new Point(position + 6, top), lineColor);
				ControlPaint.DrawReversibleLine(new Point(position + 1, top + 1), new Point(position + 5, top + 1), lineColor);
				ControlPaint.DrawReversibleLine(new Point(position + 2, top + 2), new Point(position + 2, top + height - 1), lineColor);
				ControlPaint.DrawReversibleLine(new Point(position + 3, top + 2), new Point(position + 3, top + height - 1), lineColor);
				ControlPaint.DrawReversibleLine(new Point(position, top + height), new Point(position + 6, top + height), lineColor);
				ControlPaint.DrawReversibleLine(new Point(position + 1, top + height - 1), new Point(position + 5, top + height - 1), lineColor);
			}
			else
			{
				int left = ClientRectangle.Left + 1;
				int width = ClientRectangle.Width - 3;
				if (command != null)
				{
					left = command.Bounds.X;
					width = command.Bounds.Width;
				}
				width = length;
				Point screenPoint = PointToScreen(new Point(left, position));
				position = screenPoint.Y;
				left = screenPoint.X;
				ControlPaint.DrawReversibleLine(new Point(left, position), new Point(left, position + 6), lineColor);
				ControlPaint.DrawReversibleLine(new Point(left + 1, position + 1), new Point(left + 1, position + 5), lineColor);
				ControlPaint.DrawReversibleLine(new Point(left + 2, position + 2), new Point(left + width - 1, position + 2), lineColor);
				ControlPaint.DrawReversibleLine(new Point(left + 2, position + 3), new Point(left + width - 1, position + 3), lineColor);
				ControlPaint.DrawReversibleLine(new Point(left + width, position), new Point(left + width, position + 6), lineColor);
				ControlPaint.DrawReversibleLine(new Point(left + width - 1, position + 1), new Point(left + width - 1, position + 5), lineColor);
			}	
		}

		/// <summary>
		/// Draws a separator. The horizontal argument picks the line direction, and the caller
		/// passes !isHorizontal. With office2007Renderer set and w() false, office2007Renderer draws it on its own. Otherwise the line is
		/// centred. Example: a width of 8 gives x = X + 3, so the 2-pixel pair sits in the middle.
		/// </summary>
		private void a(Graphics g, CommandItem command, UIFormatStyle style, bool horizontal)
		{
			if (office2007Renderer != null && !w())
			{
				office2007Renderer.b(g, command.Bounds, !horizontal);
				return;
			}
			Rectangle bounds = command.Bounds;
			if (office2007Renderer == null)
			{
				JNSCB.a(g, style, bounds, bounds);
			}
			int x = 0;
			int y = 0;
			if (!horizontal)
			{
				bounds.Inflate(0, -1);
				x = bounds.X + (bounds.Width - 2) / 2;
				y = bounds.Y;
			}
			else
			{
				bounds.Inflate(-1, 0);
				y = bounds.Y + (bounds.Height - 2) / 2;
				x = bounds.X;
			}
			Color lineColor;
			if (office2007Renderer != null)
			{
				lineColor = office2007Renderer.K;
			}
			else
			{
				lineColor = JNSCB.a(JNSCB.a(ColorName.ControlDark, InheritsColorSchema), JNSCB.a(ColorName.Window, InheritsColorSchema), 0.7f);
			}
			Pen lightPen = null;
			Pen darkPen = null;
			// Standard draws a dark and a light line from abp. OfficeXP draws one line in a
			// ControlDark and Window blend. Other styles draw a dark line and a white line one
			// pixel along, shortened by 7 and starting 4 pixels in.
			if (InheritsVisualStyle == VisualStyle.Standard)
			{
				lineColor = abp;
				Color darkColor = ControlPaint.Dark(lineColor, 0);
				Color lightColor = ControlPaint.LightLight(lineColor);
				lightPen = new Pen(lightColor);
				darkPen = new Pen(darkColor);
				if (!horizontal)
				{
					g.DrawLine(darkPen, x, y, x, y + bounds.Height - 1);
					g.DrawLine(lightPen, x + 1, y, x + 1, y + bounds.Height - 1);
				}
				else
				{
					g.DrawLine(darkPen, x, y, x + bounds.Width - 1, y);
					g.DrawLine(lightPen, x, y + 1, x + bounds.Width - 1, y + 1);
				}
			}
			else if (InheritsVisualStyle == VisualStyle.OfficeXP)
			{
				lightPen = new Pen(lineColor);
				if (!horizontal)
				{
					g.DrawLine(lightPen, x, y, x, y + bounds.Height - 1);
				}
				else
				{
					g.DrawLine(lightPen, x, y, x + bounds.Width - 1, y);
				}
			}
			else
			{
				darkPen = new Pen(lineColor);
				lightPen = new Pen(Color.White);
				if (!horizontal)
				{
					y += 4;
					bounds.Height -= 7;
					g.DrawLine(darkPen, x, y, x, y + bounds.Height - 1);
					y += 1;
					g.DrawLine(lightPen, x + 1, y, x + 1, y + bounds.Height - 1);
				}
				else
				{
					x += 4;
					bounds.Width -= 7;
					g.DrawLine(darkPen, x, y, x + bounds.Width - 1, y);
					x += 1;
					g.DrawLine(lightPen, x, y + 1, x + bounds.Width - 1, y + 1);
				}
			}
			if (lightPen != null)
			{
				lightPen.Dispose();
				lightPen = null;
			}
			if (darkPen != null)
			{
				darkPen.Dispose();
				darkPen = null;
			}
		}

		/// <summary>
		/// Maps the command's ContentAlignment onto format. b() receives the top, middle or bottom
		/// part as Near, Center or Far, and a() receives the left, centre or right part the same
		/// way. Any other value leaves format unchanged.
		/// </summary>
		private void a(ref TextFormat format, UICommand command)
		{
			ContentAlignment alignment = command.M();
			switch (alignment)
			{
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomRight:
					format.b(StringAlignment.Far);
					break;
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleRight:
					format.b(StringAlignment.Center);
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.TopLeft:
				case ContentAlignment.TopRight:
					format.b(StringAlignment.Near);
					break;
			}
			switch (command.M())
			{
				default:
					return;
				case ContentAlignment.BottomCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.TopCenter:
					format.a(StringAlignment.Center);
					return;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.TopLeft:
					format.a(StringAlignment.Near);
					return;
				case ContentAlignment.BottomRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.TopRight:
					format.a(StringAlignment.Far);
					return;
			}
		}

		/// <summary>
		/// Paints one command. A separator is sent to the separator method and nothing else is
		/// drawn. Otherwise the background and border are painted through the painter or JNSCB
		/// helpers, then the drop-down arrow, and finally the image and caption. The caption comes
		/// last so that it lies over the background.
		/// </summary>
		internal void a(Graphics g, Office2007Renderer painter, CommandItem command, ImagesState stateStyles, TextFormat format, Rectangle paintBounds)
		{
			// A command is pushed when d() or IsChecked is true, or when it is selectedElement.
			bool pushed = command.d() || command.Command.IsChecked;
			if (!pushed && selectedElement == command)
			{
				pushed = true;
			}
			ImagesState commandStyles = stateStyles.a(command.Command.ac());
			bool hot = command.c();
			// A parent command whose popup is currently open (PopupMenu.aml) is not drawn hot.
			if (hot && command.Command.IsParent && PopupMenu != null && PopupMenu.aml == command)
			{
				hot = false;
			}
			// The pushed look is applied only to non-parent or checked commands. b() false marks
			// the disabled drawing used at 834 and 873.
			UIFormatStyle style = GetFormatStyle(commandStyles, hot, pushed && (!command.Command.IsParent || command.Command.IsChecked), ((ControlItem)command).b(), !command.e);
			if (command.Command.ag())
			{
				a(g, command, style, !isHorizontal);
				style.DisposeInternal();
				return;
			}
			a(ref format, command.Command);
			if (painter != null)
			{
                // A menu painter with bie draws a hot or pushed item as a highlighted menu item
                // and returns early, so no arrow or normal caption is drawn.
                if (commandBarType == CommandBarType.Menu && painter.bie)
				{
					if (command.c() || pushed)
					{
						a(g, command, style.czp(Font), format);
						style.DisposeInternal();
						return;
					}
				}
				else if (painter.bie)
				{
					bool highlighted = command.c() || command.e;
					painter.c(g, command.Bounds, ((ControlItem)command).b(), highlighted, command.d(), command.Command.IsChecked);
					if (!command.TextBoxRectangle.IsEmpty)
					{
						painter.b(g, command.TextBoxRectangle, ((ControlItem)command).b(), highlighted, command.e || command.d(), command.Command.IsChecked);
					}
				}
				else if (((ControlItem)command).b() && (command.c() || pushed))
				{
					if (command == selectedElement)
					{
						painter.b(g, command.Bounds);
					}
					else
					{
						Rectangle bounds = command.Bounds;
						// Hosted-control commands, other than ControlPopup and ColorPickerCommand,
						// have their highlight moved one pixel left.
						if (command.Command != null && command.Command.Control != null && command.Command.CommandType != CommandType.ControlPopup && command.Command.CommandType != CommandType.ColorPickerCommand)
						{
							bounds.X -= 1;
						}
						painter.a(g, bounds, command.c(), pushed, ((ControlItem)command).b(), true, isHorizontal);
						if (!command.TextBoxRectangle.IsEmpty)
						{
							using (Pen pen = new Pen(painter.bhw))
							{
								JNSCB.a(g, pen, command.TextBoxRectangle);
							}	
						}
					}
				}
			}
			else
			{
				// In the w() look, selectedElement with no back colour gets a vertical gradient of Control and
				// Window blends at 0.3 and 0.15. Fixed colours are used when InheritsColorSchema is null.
				if (w() && command == selectedElement)
				{
					if (style.BackColor.IsEmpty)
					{
						UIFormatStyle activeStyle = new UIFormatStyle();
						if (InheritsColorSchema != null)
						{
							Color controlColor = JNSCB.a(ColorName.Control, InheritsColorSchema);
							Color windowColor = JNSCB.a(ColorName.Window, InheritsColorSchema);
							activeStyle.BackColor = JNSCB.a(controlColor, windowColor, 0.3f);
							activeStyle.BackColorGradient = JNSCB.a(controlColor, windowColor, 0.15f);
						}
						else
						{
							activeStyle.BackColor = Color.FromArgb(249, 247, 246);
							activeStyle.BackColorGradient = Color.FromArgb(237, 235, 232);
						}
						activeStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;
						JNSCB.a(g, activeStyle, paintBounds, command.Bounds);
					}
					else
					{
						JNSCB.a(g, style, paintBounds, command.Bounds);
					}
				}
				else
				{
					JNSCB.a(g, style, paintBounds, command.Bounds);
				}
				if (((ControlItem)command).b())
				{
					if (command.c() || pushed)
					{

						// Standard uses the 3D borders from 355. Other styles draw a one-pixel
						// outline, in the colour from style.a, around the command and its arrow
						// area.
						if (InheritsVisualStyle == VisualStyle.Standard)
						{
							a(g, command, style.BackColor, command.c(), pushed);
						}
						else
						{
							Pen borderPen = new Pen(style.a(command.c(), pushed, InheritsColorSchema));
							JNSCB.a(g, borderPen, command.Bounds);
							if (!command.TextBoxRectangle.IsEmpty)
							{
								JNSCB.a(g, borderPen, command.TextBoxRectangle);
							}
							borderPen.Dispose();
							borderPen = null;
						}
					}
				}
			}
			if (!command.TextBoxRectangle.Size.IsEmpty)
			{
				// A disabled command in Standard style draws its arrow with the back colour when
				// t() is false. Otherwise a pen is used, taking ForeColor first, then GrayText
				// when disabled or ControlText when enabled.
				if (!((ControlItem)command).b() && !t() && InheritsVisualStyle == VisualStyle.Standard)
				{
					Color arrowBackColor = style.BackColor;
					if (arrowBackColor.IsEmpty)
					{
						arrowBackColor = abp;
					}
					JNSCB.b(g, JNSCD.PopUpArrow, command.TextBoxRectangle, 1, arrowBackColor);
				}
				else
				{
					Color arrowColor = style.ForeColor;
					if (arrowColor == Color.Empty)
					{
						if (!((ControlItem)command).b())
						{
							arrowColor = JNSCB.a(ColorName.GrayText, InheritsColorSchema);
						}
						else
						{
							arrowColor = JNSCB.a(ColorName.ControlText, InheritsColorSchema);
						}
					}
					Pen arrowPen = new Pen(arrowColor);
					JNSCB.b(g, JNSCD.PopUpArrow, command.TextBoxRectangle, 1, arrowPen);
					arrowPen.Dispose();
					arrowPen = null;
				}
			}
			a(g, command, style, format);
			style.DisposeInternal();
		}

		/// <summary>
		/// Draws a command's image and caption. Nothing is drawn when Y() is true on a isHorizontal bar,
		/// unless ai() is also true. An empty style back colour falls back to abp, which is first
		/// set from the system Control colour if it is empty.
		/// </summary>
		private void a(Graphics g, CommandItem command, UIFormatStyle style, TextFormat format)
		{
			CommandStyle commandStyle = d(command.Command);
			if (!command.Command.Y() || !isHorizontal || command.Command.RuntimeShowTextInContainers)
			{
				Color backColor = style.BackColor;
				if (backColor.IsEmpty)
				{
					if (abp.IsEmpty)
					{
						abp = JNSCB.a(ColorName.Control, InheritsColorSchema);
					}
					backColor = abp;
				}
				if (commandStyle != CommandStyle.Text)
				{
					a(g, command, backColor);
				}
				if (commandStyle != CommandStyle.Image && command.cdk.Length > 0)
				{
					// In Standard style, a disabled caption uses DrawStringDisabled with the back
					// colour and returns. Every other caption is drawn by format in the style's
					// font and the czq() colour.
					if (!((ControlItem)command).b() && InheritsVisualStyle == VisualStyle.Standard)
					{
						if (abp.IsEmpty)
						{
							abp = JNSCB.a(ColorName.Control, InheritsColorSchema);
						}
						ControlPaint.DrawStringDisabled(g, command.cdk, style.czp(Font), backColor, command.TextBounds, format.a());
						return;
					}
					format.a(g, command.cdk, command.TextBounds, style.czp(Font), style.czq());
				}
			}
		}

		#endregion
		#endregion
	}
}
