/*
 * Paints grid layout items with GDI+. The base Painter fills an item's background with a brush and
 * then an optional background image, draws the item's image and text in one call to a shared
 * drawing helper, adds raised or sunken 3D edges, and hands gridlines to an attached
 * GridLinesPainter. Subclasses change behaviour through the virtual hooks: RowPainter turns images
 * off and forces multi-line text, and CheckCellsPainter replaces the foreground with a check box
 * whose state comes from the cell value. Image list, default font, right-to-left and printing
 * state are read from the IRenderContext owner, and visual style from the DrawingStyle given to
 * the constructor.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Common;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Each paint method checks its own rectangle and style and returns early on its own, so the
	/// methods can be called independently. The virtual helpers for brush, font, text format and
	/// the image and text switches are the points that subclasses override.
	/// </summary>
	internal class Painter
	{
		/// <summary>
		/// Internal Use Only. DON'T remove or change its visibility.
		/// </summary>
		protected DrawingStyle ds;
		/// <summary>
		/// Internal Use Only. DON'T remove or change its visibility.
		/// </summary>
		protected IRenderContext owner;
		/// <summary>
		/// Optional; when it is null, PaintGridlines draws nothing.
		/// </summary>
		internal GridLinesPainter rowBorders;

		/// <summary>
		/// Read only through ShouldDrawImage, so an override of that method can ignore it. The
		/// constructor sets it to true and RowPainter clears it.
		/// </summary>
		internal bool DrawImages;

		/// <summary>
		/// Read only through ShouldDrawText; when false, PaintForeground passes an empty string, so
		/// the image is still drawn.
		/// </summary>
		internal bool DrawText;
		// Whether text too long for its cell ends with an ellipsis; wrapped text is cut at the cell's edge instead.
		internal bool UseEllipsis = true;
		/// <summary>
		/// Among the painters here, only CheckCellsPainter sets this to true.
		/// </summary>
		internal bool PainterIsolated;
		/// <summary>
		/// Internal Use Only. DON'T remove or change its visibility.
		/// </summary>
		/// <param name="owner">Internal Use Only. DON'T remove or change its visibility.</param>
		/// <param name="drawingStyle">DrawingStyle Value will be used to draw items on corresponding painters.</param>
		internal Painter(IRenderContext owner, DrawingStyle drawingStyle)
		{
			// A null style is replaced by a default DrawingStyle, so ds is never null later on.
			// GetTextRenderer reads ds.CompatibleTextRendering and CheckCellsPainter reads
			// ds.VisualStyle without checking.
			if (drawingStyle == null)
			{
				this.ds = new DrawingStyle(null, false);
			}
			else
			{
				this.ds = drawingStyle;
			}
			this.owner = owner;
			this.DrawImages = true;
			this.DrawText = true;
		}

		/// <summary>
		/// Forwards to the OnDispose hook, which is empty in the base class.
		/// </summary>
		internal void Dispose()
		{
			OnDispose();
		}

		internal virtual void OnDispose()
		{
		}

        /// <summary>
        ///     Gets the specified Image object based on the string index value of the ImageList.
        /// </summary>
        /// <param name="key">
        ///     The name of the Key used to identify the image to retrieve the image from the ImageList.
        /// </param>
        /// <returns>If the Key is not valid, this method retrieves a null reference.</returns>
        internal Image GetImage(string key)
		{
			// Returns null rather than throwing when there is no owner, the owner has no image
			// list, or the key is not in the list.
			if (owner != null)
			{
				ImageList imageList = owner.GetImageList();
				if (imageList != null && imageList.Images.ContainsKey(key))
				{
					return imageList.Images[key];
				}
			}
			return null;
		}
		internal Image GetImage(int index)
		{
			if (owner != null)
			{
				ImageList imageList = owner.GetImageList();
				// The bounds check makes -1, the usual "no image" index, and any out-of-range
				// index return null instead of throwing.
				if (imageList != null && index >= 0 && index < imageList.Images.Count)
				{
					return imageList.Images[index];
				}
			}
			return null;
		}

		/// <summary>
		/// A negative width or height also counts as empty, as happens when insets shrink a small
		/// rectangle past zero.
		/// </summary>
		internal bool ZeroSize(Rectangle rect)
		{
			return (rect.Width <= 0 || rect.Height <= 0);
		}

		/// <summary>
		/// The brush is painted first and the background image over it. The image is painted even
		/// when no brush is returned.
		/// </summary>
		internal virtual void PaintBackground(Graphics g , LayoutItem item , GridEXFormatStyle style , Rectangle rect , bool selected , bool focused)
		{
			if(ZeroSize(rect))
				return;
			Brush brush = GetBackBrush( rect , item , style , selected , focused );
			if( brush != null )
			{
				g.FillRectangle( brush , rect );
				// PaintBackground owns the brush returned by GetBackBrush and disposes it after
				// the fill.
				brush.Dispose();
				brush = null;
			}
			PaintBackgroundImage( g , rect , style );
		}

		/// <summary>
		/// The base version ignores the item and the selected and focused flags; overrides can use
		/// them to colour selected or focused items.
		/// </summary>
		internal virtual Brush GetBackBrush(Rectangle rect, LayoutItem item, GridEXFormatStyle style , bool selected , bool focused)
		{
			return style.GetBackBrush( rect );
		}

		internal virtual void PaintBackgroundImage(Graphics g, Rectangle rect , GridEXFormatStyle style)
		{
			if (style != null && style.BackgroundImage != null)
			{
				JNSCK.DrawBackgroundImage(g, style.BackgroundImage, style.BackgroundImageDrawMode, rect , rect , style.Alpha , style.BackColorAlphaMode );
			}
		}

		/// <summary>
		/// Collects image, image index, text, text format, brush and font, and passes all of them
		/// to JNSCK.DrawImage in a single call that lays out image and text together inside rect.
		/// </summary>
		internal virtual void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect , bool selected , bool focused)
		{
			if(ZeroSize(rect))
				return;
			Image image = null;
			// These defaults, -1 and an empty key, stand for "no image" when ShouldDrawImage is
			// false.
			int index = -1;
			string key = "";
			if( ShouldDrawImage() )
			{
				image = item.GetImage(owner.GetImageList());
				index = item.GetImageIndex();
				key = item.GetImageKey();
				// A non-empty key takes precedence: index is recomputed as the key's position in
				// the image list, and IndexOfKey gives -1 when the key is missing.
				if (key.Length > 0 && owner.GetImageList()!=null)
					index = owner.GetImageList().Images.IndexOfKey(key);
			}
			string text = "";
			if( ShouldDrawText() )
			{
				text = item.Text;
			}
			TextFormat textRenderer = GetTextRenderer( item , style );
			// Trimming is cleared after the format is obtained, so UseEllipsis = false overrides
			// whatever trimming the style's format asked for.
			if (!this.UseEllipsis)
				textRenderer.Trimming = StringTrimming.None;
			Brush foreBrush = GetForeBrush( style , item , selected , focused);
			Font font = GetFont( style );

			JNSCK.DrawImage(g, foreBrush, text, image, rect, style.ImageHorizontalAlignment,
			                                style.ImageVerticalAlignment, textRenderer,
			                                font , item.IsRightToLeft( owner.RightToLeft ) , index , owner.GetImageList(), owner.IsPrinting());

			// Only the brush is disposed here. The font reference is just dropped, because it
			// comes from the style or the owner's default font.
			if( foreBrush != null )
				foreBrush.Dispose();
			font = null;
			foreBrush = null;
		}

		internal virtual Font GetFont( GridEXFormatStyle style )
		{
			return style.GetFont( this.owner.DefaultFont );
		}

		// The brush of an item's text; by default the style's, whatever the item.
		internal virtual Brush GetForeBrush(GridEXFormatStyle style, LayoutItem item, bool selected, bool focused)
		{
			return GetForeBrush(style, selected, focused);
		}

		internal virtual Brush GetForeBrush(GridEXFormatStyle style, bool selected, bool focused)
		{
			Brush foreBrush = JNSCK.GetSolidBrush(style.GetForeColor(), style.Alpha, style.ForeColorAlphaMode);
			return foreBrush;
		}

		internal virtual TextFormat GetTextRenderer(LayoutItem item, GridEXFormatStyle style)
		{
			// The flag passed is the inverse of ds.CompatibleTextRendering.
			TextFormat textRenderer = item.GetStringFormat(style, !ds.CompatibleTextRendering);
            // Whether this item is laid out right-to-left is decided by the item itself, given the
            // owner's setting.
            if (item.IsRightToLeft(owner.RightToLeft))
                textRenderer.RTLLayout = RightToLeft.Yes;
			return textRenderer;
		}

		internal virtual bool ShouldDrawImage()
		{
			return this.DrawImages;
		}
		internal virtual bool ShouldDrawText()
		{
			return this.DrawText;
		}

        /// <summary>
        /// Removes the pixels taken by the 3D edges before the item computes its content area. For
        /// rect (10,10,100,20): Raised gives (12,12,97,17), Sunken gives (11,11,97,17), and either
        /// Light style gives (11,11,98,18); Flat and others keep rect.
        /// </summary>
        internal virtual Rectangle GetForegroundRect(Rectangle rect, LayoutItem item, GridEXFormatStyle style)
        {
            Rectangle foreRect;
            switch(style.Appearance)
            {
                case Appearance.Raised:
                       foreRect = new Rectangle(rect.X + 2, rect.Y + 2, rect.Width - 3, rect.Height - 3);
                    break;
                case Appearance.RaisedLight:
                case Appearance.SunkenLight:
                    foreRect = Rectangle.Inflate(rect, -1, -1);
                    break;
                     case Appearance.Sunken:
                    foreRect = new Rectangle(rect.X + 1, rect.Y + 1, rect.Width - 3, rect.Height - 3);
                    break;
                default:
                    foreRect = rect;
                    break;
            }
            foreRect = item.GetContentRect(foreRect, item.IsRightToLeft(owner.RightToLeft));

            return foreRect;
        }

		/// <summary>
		/// On screen this draws the 3D edges of the style's appearance, using GridLineColor as the
		/// base colour. When printing, a non-flat appearance is drawn as a single box in the
		/// grid-line colour blended halfway toward black. Flat and Empty print nothing.
		/// </summary>
		internal virtual void PaintAddornments(Graphics g, LayoutItem item,
		                                       GridEXFormatStyle style, Rectangle rect)
		{
			if (owner.IsPrinting())
			{
				 if (style.Appearance!=Appearance.Flat && style.Appearance != Appearance.Empty)
				{
					// Grows the box one pixel up and left while keeping its right and bottom
					// edges: (10,10,100,20) becomes (9,9,101,21).
					rect = new Rectangle(rect.X - 1, rect.Y - 1, rect.Width + 1, rect.Height + 1);
					Pen p = new Pen(JNSCK.Blend(style.GridLineColor, Color.Black, 0.5f));
					JNSCK.DrawBackground(g, p, rect);
					p.Dispose();
					return;
				}
			}
			else
			{
				Painter.DrawAppearance(g, rect, style.Appearance, style.GridLineColor);
				return;
			}
		}
 
	    internal virtual void PaintGridlines(Graphics g , LayoutItem item , Rectangle rect)
		{
			if (rowBorders != null)
			{
				rowBorders.PaintGridlines(g, item, rect, owner.RightToLeft);
				this.rowBorders.a(g, item, rect, owner.RightToLeft);
			}
		}

		#region Paint Helpers

		/// <summary>
		/// Draws a glyph recoloured for the current text: black pixels are painted in foreColor.
		/// rightToLeft chooses which side Near and Far refer to, and rightToLeftLayout mirrors the
		/// image itself.
		/// </summary>
		internal static void DrawImage(Graphics g, Image image, Rectangle foreRect,
		                               Color foreColor, bool rightToLeftLayout,
		                               ImageHorizontalAlignment imageHorizontalAlignment
									   , bool rightToLeft)
		{
			if (image != null)
			{
				ImageAttributes colorMode = new ImageAttributes();
				ColorMap cMap = new ColorMap();
				cMap.NewColor = foreColor;
				cMap.OldColor = Color.Black;
				// The glyphs come on a magenta ground (JNSCK.FillImageBackground), which is drawn as transparent.
				ColorMap groundMap = new ColorMap();
				groundMap.OldColor = Color.Magenta;
				groundMap.NewColor = Color.Transparent;
				ColorMap[] cMaps = new ColorMap[]{cMap, groundMap};
				colorMode.SetRemapTable(cMaps);
				Rectangle imageRect;

				switch (imageHorizontalAlignment)
				{
					case ImageHorizontalAlignment.Near:
					case ImageHorizontalAlignment.BeforeText:
						if (rightToLeft)
						{
							// In right-to-left text, Near means the right edge with a 4-pixel
							// margin. With foreRect.Right = 110 and a 16-pixel image, X = 90.
							imageRect = new Rectangle(
								foreRect.Right - 4 - image.Width,
								foreRect.Top + (foreRect.Height - image.Height)/2,
								image.Width, image.Height);
						}
						else
						{
							imageRect = new Rectangle(
								foreRect.Left + 4,
								foreRect.Top + (foreRect.Height - image.Height)/2,
								image.Width, image.Height);
						}
						break;
					case ImageHorizontalAlignment.Far:
					case ImageHorizontalAlignment.AfterText:
						if (rightToLeft)
						{
							int adj = foreRect.Width - image.Width/2;
							if (adj > 2)
								adj = adj = 2;
							imageRect = new Rectangle(
								foreRect.Left + adj,
								foreRect.Top + (foreRect.Height - image.Height) / 2,
								image.Width, image.Height);
						}
						else
						{
							imageRect = new Rectangle(
								foreRect.Right - 4 - image.Width,
								foreRect.Top + (foreRect.Height - image.Height)/2,
								image.Width, image.Height);
						}
						break;
					default:
						// Any other alignment centres the image on both axes.
						imageRect = new Rectangle(
							foreRect.Left + (foreRect.Width - image.Width)/2,
							foreRect.Top + (foreRect.Height - image.Height)/2,
							image.Width,
							image.Height);
						break;

				}
				// Integer division rounds the centring offset down; when the free space is odd,
				// the spare pixel shifts the image right or down. With width 25 and image 16, the
				// offset 9/2 = 4 becomes 5. This applies to every alignment.
				if ((foreRect.Width - image.Width)%2 != 0)
				{
					imageRect.X += 1;
				}
				if ((foreRect.Height - image.Height)%2 != 0)
				{
					imageRect.Y += 1;
				}


				// Setting X to the right edge and negating the width makes GDI+ draw the image
				// flipped horizontally into the same box.
				if (rightToLeftLayout)
				{
				   imageRect.X = imageRect.Right;
				   imageRect.Width = -imageRect.Width;
				   g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, colorMode);
				}
				else
				{
				    try
				    {
				        g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel,
				                    colorMode);
				    }
                    catch (Exception)
				    {				        
				    }
				}
				// The ImageAttributes holding the colour remap is released once the image is
				// drawn.
				colorMode.Dispose();
			}
		}

		/// <summary>
		/// Draws a frame of 1-pixel lines inside rect: a top-left pass, then a bottom-right pass,
		/// and for Raised and Sunken a second ring one pixel further in. When the base colour is
		/// the system Control or Window colour, shared system pens are used and left undisposed.
		/// Otherwise pens are built from blends of the base colour and disposed after each pass.
		/// </summary>
		internal static void DrawAppearance(Graphics g, Rectangle rect,
			Appearance appearance, Color BackColor)
		{
			if (appearance == Appearance.Flat || appearance==Appearance.Empty)
				return;
 
			Pen pen1 = null;

			bool isControlOrWindow = false;
			if (BackColor == SystemColors.Control || 
				BackColor == SystemColors.Window)
				isControlOrWindow = true;

			switch (appearance)
			{
				case Appearance.Raised:
				case Appearance.RaisedLight:
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlLightLight;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(Color.White, BackColor, 0.75f));
					}
					break;
				case Appearance.Sunken:
				case Appearance.SunkenLight:
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlDark;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(BackColor, Color.Black, 0.5f));
					}
					break;
			}
			// The top and left lines are light for raised and dark for sunken styles. Using Right
			// - 1 and Bottom - 1 keeps every line inside rect.
			g.DrawLine(pen1, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
			g.DrawLine(pen1, rect.Left, rect.Top, rect.Right-1, rect.Top);
			if (!isControlOrWindow)
				pen1.Dispose();
 
			// The bottom and right lines use the opposite tone. Raised uses a darker shade than
			// RaisedLight to give the deeper look.
			switch (appearance)
			{
				case Appearance.Raised:
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlDarkDark;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(Color.Black, BackColor, 0.75f));
					}
					break;
				case Appearance.RaisedLight:
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlDark;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(BackColor, Color.Black, 0.5f));
					}
					break;
				case Appearance.Sunken:
				case Appearance.SunkenLight:
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlLightLight;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(Color.White, BackColor, 0.75f));
					}
					break;
			}
			g.DrawLine(pen1, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
			g.DrawLine(pen1, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
			if (!isControlOrWindow)
				pen1.Dispose();
 
			if (appearance == Appearance.Raised || appearance == Appearance.Sunken)
			{
				// The inner ring sits one pixel inside the outer one on every side. Its tones are
				// softer, to complete the two-pixel bevel that GetForegroundRect leaves room for.
				rect.Inflate(-1, -1);
				if (appearance == Appearance.Raised)
				{
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlLight;
					}
					else
					{
						pen1 = new Pen(BackColor);
					}
				}
				else
				{
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlDarkDark;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(Color.Black, BackColor, 0.75f));
					}
				}
				g.DrawLine(pen1, rect.Left, rect.Bottom - 1, rect.Left, rect.Top);
				g.DrawLine(pen1, rect.Left, rect.Top, rect.Right - 1, rect.Top);
				if (!isControlOrWindow)
					pen1.Dispose();
 
				if (appearance == Appearance.Raised)
				{
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlDark;
					}
					else
					{
						pen1 = new Pen(JNSCK.Blend(Color.Black, BackColor, 0.5f));
					}
				}
				else
				{
					if (isControlOrWindow)
					{
						pen1 = SystemPens.ControlLight;
					}
					else
					{
						pen1 = new Pen(BackColor);
					}
				}
				g.DrawLine(pen1, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
				g.DrawLine(pen1, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
				if (!isControlOrWindow)
					pen1.Dispose();
			}
		}

		#endregion
	}
	/// <summary>
	/// Paints whole-row text without images, allowing the text to wrap over several lines.
	/// </summary>
	internal class RowPainter : Painter
	{
		internal RowPainter(IRenderContext owner, DrawingStyle drawingStyle)
			: base(owner, drawingStyle)
		{
			this.DrawImages = false;
		}
		internal override TextFormat GetTextRenderer(LayoutItem item, GridEXFormatStyle style)
		{
			TextFormat textRenderer = item.GetStringFormat(style, !ds.CompatibleTextRendering);
			textRenderer.MultiLines = true;
			// Unlike the base painter, right-to-left comes from the owner's setting alone, not
			// from the item.
			if (owner.RightToLeft)
			{
                textRenderer.RTLLayout = RightToLeft.Yes;
			}
			return textRenderer;
		}
	}
	/// <summary>
	/// Paints a cell as a check box, with an optional cell image beside it, in place of text.
	/// </summary>
	internal class CheckCellsPainter : Painter
	{
		/// <summary>
		/// Center is passed to DrawCheck as its centring flag. With Near, the check box is also
		/// moved past any cell image.
		/// </summary>
		private TextAlignment textAlignment;

		internal CheckCellsPainter(IRenderContext owner, DrawingStyle drawingStyle)
			: base(owner, drawingStyle)
		{
			this.PainterIsolated = true;
			this.textAlignment = TextAlignment.Center;
		}
		internal TextAlignment TextAlignment
		{
			get
			{
				return this.textAlignment;
			}
			set
			{
				this.textAlignment = value;
			}
		}

		internal override void PaintForeground(Graphics g, LayoutItem item, GridEXFormatStyle style, Rectangle rect , bool selected , bool focused)
		{
			if (ZeroSize(rect))
				return;
			// Nothing is drawn for empty layout rows, for the new-record row unless it is
			// selected, or for filter-row cells whose column acts as a selector.
			GridEXRow gridRow = item.LayoutRow.GridEXRow;
			if (gridRow != null)
			{
				if (item.LayoutRow is LayoutRowInfo && ((LayoutRowInfo)item.LayoutRow).rowType == LayoutRowType.EmptyRow)
					return;
				if (gridRow.RowType == Janus.Windows.GridEX.RowType.NewRecord && !selected)
					return;
				if (gridRow.RowType == Janus.Windows.GridEX.RowType.FilterRow && item.Column != null && item.Column.ActAsSelector)
					return;
			}
 
			// A RowCheckState value gives a small check box: Checked maps to True, Unchecked to
			// False, and any other state stays Empty. Other values are compared with the column's
			// true and false values, and a value matching neither stays Empty.
			object val = item.Value;
			bool showSmallCheckBox = false;
			TriState checkState = TriState.Empty;
 
			RowCheckState rowCheckState;
			if (item.Column != null)
			{
				if (val is RowCheckState)
				{
					rowCheckState = (RowCheckState) val;
					switch (rowCheckState)
					{
						case RowCheckState.Checked:
							checkState = TriState.True;
							break;
						case RowCheckState.Unchecked:
							checkState = TriState.False;
							break;
					}
					showSmallCheckBox = true;
				}
				else if (CellCheckBox.AreEqual(item.Column.CheckBoxTrueValue, val))
				{
					checkState = TriState.True;
				}
				else if (CellCheckBox.AreEqual(item.Column.CheckBoxFalseValue, val))
				{
					checkState = TriState.False;
				}
			}
			// The cell image is drawn at the near side. With Near alignment the check box
			// rectangle then starts past it: a 16-pixel image moves rect.X by 20 and shrinks the
			// width by 20.
			if (item.LayoutRow.GridEXRow!=null && item.LayoutRow.GridEXRow.Cells[item.Column].HasImage())
			{
				Image img =null;
				if (item.LayoutRow.GridEXRow.Cells[item.Column].HasValue)
							{
							   img = item.LayoutRow.GridEXRow.Cells[item.Column].Image ;
							}
                if (img != null)
                {
                    JNSCK.DrawImage(g, null, "", img,
                             rect, ImageHorizontalAlignment.Near, ImageVerticalAlignment.Center, null,
                             null, item.IsRightToLeft(owner.RightToLeft), -1, null, owner.IsPrinting());
				
                    if (textAlignment == TextAlignment.Near)
				    {
				        rect.X += img.Width + 4;
				        rect.Width -= img.Width + 4;
				    }
                }

                
			}
 
			// The renderer follows the visual style: the Office2007 renderer, the Office2003
			// colour table only when one exists, the themed renderer, and otherwise the classic
			// drawing. The themed and classic overloads take their arguments in a different order.
			if (ds.VisualStyle==VisualStyle.Office2007)
				CellCheckBoxControl.DrawCheck(g, rect, item.Column, ds.GetOffice2007Renderer(),
					checkState, textAlignment == TextAlignment.Center,
					item.CheckBoxHot, item.CheckBoxPressed, showSmallCheckBox, true);
			else if (ds.VisualStyle==VisualStyle.Office2003 && ds.ColorTable != null)
				CellCheckBoxControl.DrawCheck(g, rect, item.Column, ds.ColorTable,
					checkState, textAlignment == TextAlignment.Center,
					item.CheckBoxHot, item.CheckBoxPressed, showSmallCheckBox, true);
			else if (ds.IsThemed)
				CellCheckBoxControl.DrawCheck(g, rect, item.Column, checkState,
					item.CheckBoxHot, item.CheckBoxPressed, textAlignment == TextAlignment.Center,
					showSmallCheckBox, true);
			else
				CellCheckBoxControl.DrawCheck(g, rect, item.Column, checkState,
					textAlignment == TextAlignment.Center, showSmallCheckBox, true);
		}
	}
}
