/*
 * Paints grid layout items with GDI+ by overriding the paint hooks of JNSBJ: buttons, up/down
 * spinner parts, card captions, card expand buttons, tree connector lines and expand buttons. The
 * painters branch on ajx.aju and ajx.ajv, take colors from the scheme returned by ajx.a() keyed by
 * GridColors, and otherwise fall back to controlStyle or the base implementation. Pens, brushes
 * and string formats created inside a paint call are disposed before it returns. TreeLinePainter
 * instead caches one pen, and ExpandButtonPainter caches two bitmaps; both are released in
 * OnDispose. ExpandButtonPainter calls the inherited PaintTreelines first, so connector lines lie
 * under the plus/minus glyph.
 */
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Janus.Windows.GridEX.Internal
{
	internal class ButtonPainter : JNSBJ
	{
		/// <summary>
		/// Read only by PaintAddornments, and only when neither item.ams nor item.amt is set; the
		/// constructor sets it to true.
		/// </summary>
		internal bool drawBorder;
		/// <summary>
		/// When this is null, PaintForeground draws nothing, and the non-Office2003 adornment and
		/// background paths are skipped.
		/// </summary>
		internal ControlStyle controlStyle;

		internal ButtonPainter(JNSBI owner,JNSBH drawingStyle):base(owner,drawingStyle)
		{
			drawBorder=true;
		}

		internal override void PaintAddornments(System.Drawing.Graphics g, JNSCK item, Janus.Windows.GridEX.GridEXFormatStyle style, System.Drawing.Rectangle rect)
		{
			// The Office2003 path always returns, so the controlStyle path below runs only for
			// other values of ajx.aju.
			if (ajx.aju == VisualStyle.Office2003)
			{
				// Either flag draws the HotElementBorder outline, whatever drawBorder holds.
				if (item.ams || item.amt)
				{
					Pen hotPen=new Pen(ajx.a().a(GridColors.HotElementBorder));

					JNSBA.a(g,hotPen,rect);

					hotPen.Dispose();
				}
				else if (drawBorder)
				{
					Pen buttonTextPen=new Pen(ajx.a().a(GridColors.ControlBorder));
					JNSBA.a(g,buttonTextPen,rect);
					buttonTextPen.Dispose();	
				}
				return;
			}
			// When ajx.ajv is true, no adornment is drawn outside Office2003.
			if (!ajx.ajv)
			{
				if (controlStyle!=null)
				{	
					// A FlatBorderless button gets the flat border only when neither flag is set;
					// every other case goes to controlStyle.c with both flags.
					if (drawBorder && controlStyle.ButtonAppearance==ButtonAppearance.FlatBorderless && 
						!(item.ams || item.amt))
					{
						JNSBA.a(g,controlStyle,rect,BorderStyle.Flat);
					}
					else
					{
						controlStyle.c(g,rect,item.ams,item.amt);
					}
				}
			}
		}

		internal override void PaintBackground(System.Drawing.Graphics g, JNSCK item, Janus.Windows.GridEX.GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
		{
			// Zero or negative sizes paint nothing in any style.
			if (rect.Width>0 && rect.Height>0)
			{
				if (ajx.aju == VisualStyle.Office2003)
				{
					Color backcolor;
					Color innerColor;
					// Flags are tested in the order item.ani, item.amt, item.ams. With ani both
					// colors are SystemColors.Control, so the gradient fills flat.
					if (item.ani)
					{
						backcolor = SystemColors.Control;
						innerColor = SystemColors.Control;
					}
					else if (item.amt)
					{
						backcolor=ajx.a().a(GridColors.PressedElement);
						innerColor=ajx.a().a(GridColors.PressedElementGradient);
					}
					else if (item.ams)
					{
						backcolor=ajx.a().a(GridColors.HotElement);
						innerColor=ajx.a().a(GridColors.HotElementGradient);
					}
					else
					{
						backcolor=ajx.a().a(GridColors.Button);
						innerColor=ajx.a().a(GridColors.ButtonGradient);
					}

					LinearGradientBrush b=null;

					// The brush covers the rectangle grown by one pixel on each side, so the
					// gradient's end colors fall just outside the filled area. The 90 degree angle
					// runs the gradient from top to bottom.
					b=new LinearGradientBrush(Rectangle.Inflate(rect,1,1),backcolor,innerColor,90);
					
					Blend blend=null;
					if (ajx.ajv)
					{
						blend=new Blend(4);
						// The repeated .53 position makes the blend jump at 53% of the height.
						// With factors 0, .17, .19, 1 the upper part moves only 17% toward
						// innerColor, and the lower part runs from 19% to 100%.
						blend.Positions=new float[]{0,.53f,.53f,1f};
						if (!ajx.a().a())
						{
							blend.Factors=new float[]{0f,.17f,.19f,1f};
						}
						else
						{
							blend.Factors=new float[]{0f,.6f,.6f,1f};
						}
						b.Blend=blend;
					}
					else
					{	
						blend=new Blend(4);
						blend.Positions=new float[]{0,.53f,.53f,1f};
						blend.Factors=new float[]{0f,.3f,.35f,1f};
						b.Blend=blend;
					}

					g.FillRectangle(b,rect);

					b.Dispose();
				}
				else if (ajx.ajv)
				{
					switch (item.ank)
					{
						// The spinner's shared background draws nothing in this branch.
						case LayoutItemType.CellUpDownBackground:
						break;
						case LayoutItemType.Cell:
						case LayoutItemType.CardCell:
						case LayoutItemType.CellColumnButton:
							// A DownArrow cell gets the drop-down renderer; any other button style
							// gets the text renderer with "..".
							if (item.a()==ButtonStyle.DownArrow)
							{
								JNSCY.a(g,rect,item.ams,item.amt,!item.ani);
							}
							else
							{
								JNSCY.a(g,rect,style.Font,"..",item.ams,item.amt,TextAlignment.Center,TextAlignment.Center,false,item.ani);
							}
						break;
						case LayoutItemType.CellDropDownButton:
							JNSCY.a(g,rect,item.ams,item.amt,!item.ani);
						break;
						case LayoutItemType.FilterClearButton:
							JNSCY.a(g,rect,style.Font,"..",item.ams,item.amt,TextAlignment.Center,TextAlignment.Center,false,item.ani);
						break;
						case LayoutItemType.CellDownButton:
							// Both spinner buttons call JNSCY.k here. UpDownButtonPainter sends
							// CellUpButton to JNSCY.j before this code is reached.
							JNSCY.k(g,rect,item.ams,item.amt,true);
						break;
						case LayoutItemType.CellUpButton:
							JNSCY.k(g,rect,item.ams,item.amt,true);
						break;
					}
				}
				else if (controlStyle!=null)
				{
					// Styles other than Office2003 and ajx.ajv delegate the fill to
					// controlStyle.b.
					controlStyle.b(g,rect,item.ams,item.amt);					
				}	
			}
		}
		
		internal override void PaintForeground(System.Drawing.Graphics g, JNSCK item, GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
		{
			if (controlStyle!=null)
			{
				// The grid's image list is the default, and JNSBD button data can replace it
				// below.
				ImageList list=ajy.GetImageList();
				// 1 is the default arrow direction; only CellUpButton sets -1 to flip the arrow.
				int arrowDirection=1;

				ButtonStyle buttonStyle;
				Image img=null;
				int imgIndex=-1;
				JNSBD buttonData;
				// The image source is chosen in this order: item.ana (for ButtonCell, the image
				// from the grid list, else ButtonImage), then JNSBD data in item.amm, which also
				// supplies index and list, then item.anj.
				if (null!=item.ana)
				{
					if (item.a() ==ButtonStyle.ButtonCell)
					{
						img=item.a(ajy.GetImageList());
						imgIndex=item.ccs();
					}
					if (null==img)
					{
						img=item.ana.ButtonImage;
					}
				}
				else if (item.amm is JNSBD)
				{
					buttonData=(JNSBD)item.amm;	
					img=buttonData.aiw;
					imgIndex=buttonData.aiv;
					list=buttonData.a;
				}
				else
				{
					img=item.anj;
				}

				// Stays 0 only for FilterClearButton, which always switches to the Image style.
				int arrowSize=0;

				switch (item.ank)
				{
					case LayoutItemType.CellUpDownBackground:
						// The spinner background has no foreground, so the method ends before any
						// drawing.
						return;
					case LayoutItemType.CellUpButton:
						buttonStyle =ButtonStyle.DownArrow;
						arrowDirection=-1;
						// Arrow sizes come from the width: a 16-pixel-wide button gives a 14-pixel
						// arrow.
						arrowSize=rect.Width-2;
						break;
					case LayoutItemType.CellDropDownButton:
						arrowSize=rect.Width-2;
						buttonStyle =ButtonStyle.DownArrow;		
						break;
					case LayoutItemType.CellDownButton:
						arrowSize=rect.Width-2;
						buttonStyle =ButtonStyle.DownArrow;
						break;
					case LayoutItemType.FilterClearButton:
						buttonStyle=ButtonStyle.Image;
						img=JNSBA.a("DataSetZero16.png",Color.Magenta);
						break;
					default:
						arrowSize=rect.Width-2;

						buttonStyle=item.a();						
						break;
				}

				// buttonStyle is set on every path that reaches here, because the one case without
				// it returns.
				switch (buttonStyle)
				{
					case ButtonStyle.ButtonCell:
						Font f=GetFont(style);
						StringFormat sf=GetStringFormat(item.amp,style);
						JNSBA.a(g,controlStyle.b(),item.a(),img,rect,style.ImageHorizontalAlignment,style.ImageVerticalAlignment,sf,f,item.b(ajy.RightToLeft),imgIndex,list,ajy.IsPrinting());
						break;
					case ButtonStyle.Ellipsis:
						if (ajx.aju == VisualStyle.Office2003)
						{
							Brush foreBrush;
							
							if (item.ani)
							{
								foreBrush=new SolidBrush(SystemColors.ControlDark);
							}
							else
							{
								foreBrush = new SolidBrush(ajx.a().a(GridColors.ButtonText));
							}

							// The rectangle is a local copy, so the one-pixel shift to the right
							// affects only this glyph.
							rect.Offset(1,0);

							ControlStyle.a(g,rect,foreBrush);

							foreBrush.Dispose();

							return;
						}
						// Reached only outside Office2003, because that branch returns.
						controlStyle.b(g,rect,item.amt,item.ams,!item.ani);

						break;
					case ButtonStyle.Image:

						if (img!=null)
						{
							// The image is centered and not scaled. A 16x16 image in a 20x18
							// rectangle lands at offsets (2,1). Integer division rounds the offset
							// down, and images larger than the rectangle get negative offsets and
							// overflow it.
							g.DrawImageUnscaled(img,rect.X+(rect.Width-img.Width)/2,rect.Y+(rect.Height-img.Height)/2);
						}
						else if (imgIndex>=0 && list!=null)
						{
							// List images are not centered; they are drawn at the top-left of the
							// rectangle shrunk by one pixel.
							Rectangle r=Rectangle.Inflate(rect,-1,-1);
							list.Draw(g,r.X,r.Y, imgIndex);
						}
						break;
					case ButtonStyle.TextButton:
						// Empty text draws nothing.
						if (item.a().Length > 0)
						{
							StringFormat textsf = new StringFormat();
							// With HotkeyPrefix None, an ampersand in the text is drawn literally
							// instead of underlining the next letter.
							textsf.HotkeyPrefix			=	System.Drawing.Text.HotkeyPrefix.None;
							
							textsf.Alignment			=	StringAlignment.Center;
							textsf.LineAlignment		=	StringAlignment.Center;
							
							textsf.FormatFlags			=	StringFormatFlags.NoWrap;				
					
							if (item.b(ajy.RightToLeft))
							{
								textsf.FormatFlags |= StringFormatFlags.DirectionRightToLeft;				
							}

							g.DrawString(item.a(),ajy.DefaultFont,controlStyle.b(),rect,textsf);
							textsf.Dispose();
						}
						break;
					case ButtonStyle.DownArrow:
						// In Office2003 the arrow uses the ButtonText color, or ControlDark when
						// item.ani is set, and the method returns.
						if (ajx.aju== VisualStyle.Office2003)
						{
							Pen arrowPen;
							
							if (!item.ani)
							{
								arrowPen=new Pen( ajx.a().a(GridColors.ButtonText));							
							}
							else
							{
								arrowPen=new Pen(SystemColors.ControlDark);							
							}
							ControlStyle.a(g,arrowSize,rect,arrowDirection,arrowPen);
							arrowPen.Dispose();
							return; 
						}
						else if (!ajx.ajv)
						{
							Pen pn;

							if (item.ani)
							{
								// These pens come from controlStyle and are not disposed here.
								pn = controlStyle.e();
							}
							else
							{
								pn = controlStyle.b();
							}
							// Spinner arrows take their size from the height instead: a height of
							// 8 gives an arrow of 10.
							if (item.ank==LayoutItemType.CellDownButton || item.ank == LayoutItemType.CellUpButton)
							{
								arrowSize=rect.Height+2;
							}

							ControlStyle.a(g,arrowSize,rect,arrowDirection,pn);
						}
						break;
				}
			}
		}
	}
	/// <summary>
	/// Sends the spinner parts to their own renderers before falling back to ButtonPainter's
	/// background.
	/// </summary>
	internal class UpDownButtonPainter : ButtonPainter
	{
		internal UpDownButtonPainter(JNSBI owner,JNSBH drawingStyle):base(owner,drawingStyle)
		{
		}

		internal override void PaintBackground(System.Drawing.Graphics g, JNSCK item, Janus.Windows.GridEX.GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
		{ 
			if (ajx.aju == VisualStyle.Office2003)
			{
				// In Office2003 the individual up and down buttons get a background only when
				// item.ams or item.amt is set. The shared CellUpDownBackground always reaches the
				// base fill.
				if (item.ank !=LayoutItemType.CellUpDownBackground && (!(item.ams || item.amt)))
				{
					return;
				}
			}
			else if (ajx.ajv)
			{
				// Under ajx.ajv the down button uses JNSCY.k and the up button uses JNSCY.j; other
				// item types fall through to the base method.
				switch ( item.ank )
				{
					case LayoutItemType.CellUpDownBackground:
						return;
					case LayoutItemType.CellDownButton:
						JNSCY.k(g,rect,item.ams,item.amt,true);
						return;
					case LayoutItemType.CellUpButton:
						JNSCY.j(g,rect,item.ams,item.amt,true);
						return;
				}
			}
			
			base.PaintBackground(g,item,style,rect,selected,focused);	
		}
	}
    internal class CardCaptionPainter : JNSBJ
    {
        internal CardCaptionPainter(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {
        }

        /// <summary>
        /// The gradient branches create a new brush on every call. rect is a copy, so inflating it
        /// does not change the caller's rectangle.
        /// </summary>
        internal override Brush GetBackBrush(Rectangle rect, JNSCK item, GridEXFormatStyle style, bool selected, bool focused)
        {
            Color backcolor = Color.Empty, innerColor = Color.Empty;
            if (ajx.aju == VisualStyle.Office2003)
            {
                if (ajx.ajv)
                {
                    if (selected)
                    {
                        backcolor = ajx.a().a(GridColors.SelectedCardCaption);
                        innerColor = ajx.a().a(GridColors.SelectedCardCaptionGradient);
                    }
                    else
                    {
                        backcolor = ajx.a().a(GridColors.CardCaption);
                        innerColor = ajx.a().a(GridColors.CardCaptionGradient);
                    }
                }
                else
                {
                    // In Office2003 without ajx.ajv, a caption that is both selected and focused
                    // uses the base brush.
                    if (selected && focused)
                    {
                        return base.GetBackBrush(rect, item, style, selected, focused);                        
                    }
                    else
                    {
                        backcolor = style.BackColor;
                        innerColor = style.BackColorGradient;
                        if (innerColor.IsEmpty)
                        {   
                            // With no gradient color set in the style, a second color is derived
                            // from BackColor, Black and .25 through JNSBA.a.
                            innerColor = JNSBA.a(backcolor, Color.Black, .25f);
                        }
                    }
                }
                // The one-pixel inflation keeps the gradient ends outside the painted area.
                rect.Inflate(1,1);
                return new LinearGradientBrush(rect,backcolor, innerColor, LinearGradientMode.Horizontal); 
            }
            else if (ajx.ajv)
            {
                rect.Inflate(1,1);
                if (selected)
                {
                    backcolor = ajx.a().a(GridColors.SelectedCardCaption);
                    innerColor = ajx.a().a(GridColors.SelectedCardCaptionGradient);
                }
                else
                {
                    backcolor = ajx.a().a(GridColors.CardCaption);
                    innerColor = ajx.a().a(GridColors.CardCaptionGradient);
                }
                // An angle of 0 gives the same left-to-right direction as the Horizontal mode
                // above.
                return new LinearGradientBrush(rect, backcolor, innerColor, 0f);
            }
            return base.GetBackBrush(rect, item, style, selected, focused); 
        }

        internal override Brush GetForeBrush(GridEXFormatStyle style, bool selected, bool focused)
        {
            // Only ajx.ajv changes the caption text color; every other case uses the base brush.
            if (ajx.ajv)
            {
                if (selected)
                {
                    return new SolidBrush(ajx.a().a(GridColors.SelectedCardCaptionText)); 
                }
                else
                {
                    return new SolidBrush(ajx.a().a(GridColors.CardCaptionText)); 
                }
            }
            return base.GetForeBrush(style, selected, focused);
        }
    }
	internal class CardExpandButtonPainter : JNSBJ
	{
		internal CardExpandButtonPainter(JNSBI owner,JNSBH drawingStyle):base(owner,drawingStyle)
		{
		}

		internal override void PaintBackground( Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			// The empty override suppresses the base background, so only the circle and glyph are
			// drawn.
			return;
		}

		internal override void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
		{
			// When this.a(rect) returns true, nothing is drawn.
			if (this.a(rect))
			{
				return;
			}
			
			// The glyph box is a square of side rect.Height-4, centered in rect. A 30x20 rectangle
			// at the origin gives a 16x16 box at (7,2).
			Rectangle circleRect=new Rectangle(0,0,rect.Height-4,rect.Height-4);

			circleRect.X=rect.X+(rect.Width-circleRect.Width)/2;
			circleRect.Y=rect.Y+(rect.Height-circleRect.Height)/2;

			Color foreColor = style.ForeColor;   
			// Standard with ajx.ajv draws the dark circle and scheme text colors. Standard without
			// it draws a raised frame only when item.ams is set, then shrinks the box by one
			// pixel. Any other style fills a HotElement gradient when item.ams is set.
			if (ajx.aju == VisualStyle.Standard)
			{
				if (ajx.ajv)
				{
					PaintDarkCircle(g,rect,selected);
					if (selected)
					{
						if (item.ams)
						{
							foreColor=ajx.a().a(GridColors.CardCaptionGradient);
						}
						else
						{
							foreColor=ajx.a().a(GridColors.SelectedCardCaptionText);
						}
					}
					else
					{
						if (item.ams)
						{
							// The text color at alpha 124 makes the caption text color
							// semi-transparent when item.ams is set on an unselected card.
							foreColor=Color.FromArgb(124,ajx.a().a(GridColors.CardCaptionText));
						}
						else
						{
							foreColor=ajx.a().a(GridColors.CardCaptionText);
						}
					}
				}
				else if (item.ams)
				{
					JNSBJ.a(g,circleRect,Appearance.RaisedLight,style.i());
					circleRect.Inflate(-1,-1);
				}
			}
			else
			{
				if (item.ams)
				{	
					foreColor=Color.Black;
					Brush buttonBrush = new LinearGradientBrush(circleRect,ajx.a().a(GridColors.HotElement),ajx.a().a(GridColors.HotElementGradient),90); 	
					g.FillRectangle(buttonBrush,circleRect);
					buttonBrush.Dispose();
					
					Pen hotPen=new Pen(ajx.a().a(GridColors.HotElementBorder));
					JNSBA.a(g,hotPen,circleRect);
					hotPen.Dispose();

				}
				else if (ajx.ajv)
				{
					if (selected)
					{
						foreColor= ajx.a().a(GridColors.SelectedCardCaptionText);
					}
					else
					{
						foreColor = ajx.a().a(GridColors.CardCaptionText);
					}
				}				
			}

			// The result of item.amz.GridEXRow.a().d() decides between the two DataSet images.
			// Both are tinted with foreColor.
			if (!item.amz.GridEXRow.a().d())
			{
				JNSBJ.a(g,JNSBA.a("DataSetZero16.png",Color.Magenta),circleRect,foreColor,false);
			}
			else
			{
				JNSBJ.a(g,JNSBA.a("DataSet16.png",Color.Magenta),circleRect,foreColor,false);
			}
		}
		
		private void PaintDarkCircle(System.Drawing.Graphics g, System.Drawing.Rectangle rect, bool selected)
		{
			// Shrinks by 2 on each side, drops one more pixel of height, then clamps to a square
			// on the shorter side. For example, 20x16 becomes 16x12, then 16x11, then 11x11.
			rect.Inflate(-2,-2);
			rect.Height-=1;

            if (rect.Width != rect.Height)
            {
                if (rect.Width > rect.Height)
                {
                    rect.Width = rect.Height;
                }
                else
                {
                    rect.Height = rect.Width;
                }
            }

			Brush backBrush;
			Pen pn;

			if (selected)
			{
				backBrush = new SolidBrush(Color.FromArgb(192,ajx.a().a(GridColors.SelectedCardCaption)));
				pn=new Pen(Color.FromArgb(124,ajx.a().a(GridColors.CardCaption)));
			}
			else
			{
				backBrush = new SolidBrush(Color.FromArgb(192,ajx.a().a(GridColors.SelectedCardCaptionText))); 
				pn=new Pen(Color.FromArgb(124,ajx.a().a(GridColors.CardCaptionText)));
			}

			// Antialiasing is switched on only for the ellipse, then set back to Default rather
			// than to the previous mode.
			g.SmoothingMode= SmoothingMode.AntiAlias;
			g.FillEllipse(backBrush,rect);
			g.DrawEllipse(pn,rect);
			g.SmoothingMode= SmoothingMode.Default;

			pn.Dispose();

			backBrush.Dispose(); 
		}
	}
	internal class TreeLinePainter : JNSBJ
	{
		/// <summary>
		/// Under ajx.ajv the constructor replaces the given color with the scheme's Gridline color.
		/// </summary>
		internal Color treelineColor;
		internal bool showTreelines;
		/// <summary>
		/// Built on first use by GetTreelinePen and reused for every paint until OnDispose releases
		/// it.
		/// </summary>
		private Pen treelinePen;

		internal TreeLinePainter(JNSBI owner,JNSBH drawingStyle,Color treelineColor,bool treelines):base(owner,drawingStyle)
		{
			if (drawingStyle.ajv)
			{
				this.treelineColor=ajx.a().a(GridColors.Gridline);
			}
			else
			{
				this.treelineColor=treelineColor;
			}
			showTreelines= treelines;
		}

		/// <summary>
		/// The empty background and adornment overrides leave the connector lines as this painter's
		/// only output.
		/// </summary>
		internal override void PaintBackground(System.Drawing.Graphics g, JNSCK item, Janus.Windows.GridEX.GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
		{
		}

		internal override void PaintAddornments(System.Drawing.Graphics g, JNSCK item, GridEXFormatStyle style, System.Drawing.Rectangle rect)
		{
		}

		internal override void OnDispose()
		{
			if (treelinePen!=null)
			{
				treelinePen.Dispose();
				treelinePen=null;
			}
			base.OnDispose();
		}

		internal Pen GetTreelinePen()
		{
			if (treelinePen==null)
			{
				// A 50 percent hatch over a transparent background gives dotted connector lines.
				Brush  brush = new HatchBrush(HatchStyle.Percent50,treelineColor,Color.Transparent);
				treelinePen=new Pen(brush);
				brush.Dispose();
			}
			return treelinePen;
		}

		internal void PaintTreelines(System.Drawing.Graphics g, JNSCK item, System.Drawing.Rectangle rect, Rectangle circleRect)
		{
			// An empty circleRect becomes a zero-size point at the center of an 8x8 box centered
			// in rect. For a 0,0,20,20 rectangle, X = 6 + 4 = 10 and Y = 10, so all lines meet at
			// the center.
			if (circleRect.IsEmpty)
			{
				circleRect=new Rectangle(0,0,8,8);			
				circleRect.X=rect.X+(rect.Width-circleRect.Width)/2;
				circleRect.Y=rect.Y+(rect.Height-circleRect.Height)/2;
				circleRect.X=circleRect.X+circleRect.Width/2;
				circleRect.Y=circleRect.Y+circleRect.Height/2;
				
				circleRect.Width=0;
				circleRect.Height=0;
			}

			if (showTreelines)
			{
				Pen pen = this.GetTreelinePen();
				// Each connector bit in item.amx draws one segment from the rectangle's edge to
				// the circle. Horizontal segments stop one pixel before the circle's left side.
				if ((item.amx & BorderFlags.ConnectorLeft) != 0)
				{
					// In right-to-left layout the left connector is mirrored onto the right side,
					// and the right connector onto the left side.
					if (!item.b(ajy.RightToLeft))
					{
						g.DrawLine(pen,rect.Left,circleRect.Top + circleRect.Height/2, 
							circleRect.Left-1, circleRect.Top + circleRect.Height/2 );
					}
					else
					{
						g.DrawLine(pen,circleRect.Right,circleRect.Top + circleRect.Height/2, 
							rect.Right, circleRect.Top + circleRect.Height/2 );	
					}
				}
				if ( (item.amx & BorderFlags.ConnectorTop) !=0)
				{
					g.DrawLine(pen,circleRect.Left + circleRect.Width/2,rect.Top, 
						circleRect.Left + circleRect.Width/2, circleRect.Top-1 );
				}
				if ( (item.amx & BorderFlags.ConnectorRight) !=0)
				{
					if (!item.b(ajy.RightToLeft))
					{
						g.DrawLine(pen,circleRect.Right,circleRect.Top + circleRect.Height/2, 
							rect.Right, circleRect.Top + circleRect.Height/2 );
					}
					else
					{
						g.DrawLine(pen,rect.Left,circleRect.Top + circleRect.Height/2, 
							circleRect.Left-1, circleRect.Top + circleRect.Height/2 );	
					}
				}
				if ( (item.amx & BorderFlags.ConnectorBottom) !=0)
				{
					g.DrawLine(pen,circleRect.Left + circleRect.Width/2,circleRect.Bottom, 
						circleRect.Left + circleRect.Width/2, rect.Bottom );
				}
			}
		}

		/// <summary>
		/// Returning the full rectangle lets connector lines reach the item's edges.
		/// </summary>
		internal override Rectangle GetForegroundRect(Rectangle rect, JNSCK item, GridEXFormatStyle style)
		{
			return rect;
		}

		internal override void PaintForeground(System.Drawing.Graphics g, JNSCK item, GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
		{
			if (this.a(rect))
			{
				return;
			}
			
			this.PaintTreelines(g,item,rect,Rectangle.Empty);		
		}
	}

	/// <summary>
	/// Adds the expand/collapse glyph on top of the inherited tree lines. It uses cached bitmaps
	/// when ajx.ajv is set or the style is Office2003, and otherwise draws a plain box.
	/// </summary>
	internal class ExpandButtonPainter : TreeLinePainter
	{
		private Image iconCollapsed;
		private Image iconExpanded;

		internal override void OnDispose()
		{
			if (iconCollapsed!=null)
			{
				iconCollapsed.Dispose();
			}
			
			if (iconExpanded!=null)
			{
				iconExpanded.Dispose();
			}

			base.OnDispose();
		}

		internal ExpandButtonPainter(JNSBI owner, JNSBH drawingStyle, Color treelineColor, bool treelines) : base(owner, drawingStyle, treelineColor, treelines)
		{
			// In other styles both icons stay null and PaintForeground draws the glyph by hand.
			if (ajx.ajv || ajx.aju == VisualStyle.Office2003)
			{

				this.iconCollapsed=CreateXpIcon(ajx.a() ,false);
				this.iconExpanded=CreateXpIcon(ajx.a() ,true);
			}
		}

		/// <summary>
		/// Builds a new 14x14 transparent bitmap that the caller owns. An 11x11 box at (1,1) gets a
		/// diagonal gradient from White toward HeaderBorder that stays near white until 30% of the
		/// way, a lighter top-left edge and a darker bottom-right edge.
		/// </summary>
		internal static Image CreateXpIcon(JNSCX scheme,bool expanded)
		{
			Bitmap result=new Bitmap(14, 14);
			Graphics g=Graphics.FromImage(result);
			g.Clear(Color.Transparent);
			Rectangle rect=new Rectangle(1, 1, 11, 11);
			
			LinearGradientBrush brush=new LinearGradientBrush(
				rect, Color.White, 
				scheme.a(GridColors.HeaderBorder), LinearGradientMode.ForwardDiagonal);
			
			Blend blend=new Blend(3);
			blend.Positions=new float[]{0f,.3f,1};
			blend.Factors=new float[]{0,.1f,1};
			brush.Blend=blend;
			
			g.FillRectangle(brush,rect);
			brush.Dispose();

			Pen pen=new Pen(JNSBA.a(scheme.a(GridColors.Header) ,Color.White,.5f));
			JNSBA.a(g,pen,rect);
			pen.Dispose();

			// Outer
			pen=new Pen(JNSBA.a(scheme.a(GridColors.ControlBorder) ,Color.White,.75f));
			g.DrawLine(pen ,rect.X, rect.Y+1, rect.X, rect.Bottom - 2);
			g.DrawLine(pen ,rect.X+1, rect.Y,rect.Right - 2, rect.Y);

			pen.Dispose();
			pen=new Pen(JNSBA.a(scheme.a(GridColors.ControlBorder)  ,Color.Black,.75f));
			g.DrawLine(pen ,rect.Right-1, rect.Y+1, rect.Right - 1, rect.Bottom - 2);
			g.DrawLine(pen ,rect.X+1, rect.Bottom-1,rect.Right - 2, rect.Bottom - 1);
			
			// Inner
			rect.Inflate(-3,-3);
			rect.Width-=1;
			rect.Height-=1;

			g.DrawLine(pen,rect.X,rect.Y+rect.Height/2,rect.Right,rect.Y+rect.Height/2);
			if (!expanded)
			{
				g.DrawLine(pen,rect.X+rect.Width/2,rect.Y,rect.X+rect.Width/2,rect.Bottom);
			}
			pen.Dispose();

			g.Dispose();
			return result;
		}

		/// <summary>
		/// Tree lines are painted first, so the glyph covers the point where they meet.
		/// </summary>
		internal override void PaintForeground(System.Drawing.Graphics g, JNSCK item, GridEXFormatStyle style, System.Drawing.Rectangle rect, bool selected, bool focused)
		{
			if (this.a(rect))
			{
				return;
			}
			
			this.PaintTreelines(g,item,rect,Rectangle.Empty);
						
			if (ajx.aju == VisualStyle.Office2003 || ajx.ajv)
			{
				Image icon=null;
				if (item.amz.GridEXRow.Expanded)
				{
					icon=this.iconExpanded;
				}
				else
				{
					icon=this.iconCollapsed;
				}

				if (icon!=null)
				{
					Rectangle r = new Rectangle(rect.X+(rect.Width-icon.Width)/2,rect.Y+(rect.Height-icon.Height)/2,icon.Width,icon.Height);
					g.DrawImageUnscaled(icon,r);
				}
			}
			else
			{
				bool isExpanded = item.amz.GridEXRow.Expanded;

				// When printing with PrintCollapsedRows, every row is drawn as expanded and shows
				// only the minus sign.
				if (ajy.IsPrinting() && ajy.PrintDocument.PrintCollapsedRows)
				{
					isExpanded=true;
				}
	
				// A 9x9 box is centered and shifted one pixel right and down. In a 0,0,20,20
				// rectangle it lands at (6,6).
				Rectangle expandButtonRect = new Rectangle(0,0,9,9);
				expandButtonRect.X=rect.X+(rect.Width-expandButtonRect.Width)/2+1;
				expandButtonRect.Y=rect.Y+(rect.Height-expandButtonRect.Height)/2+1;

                rect = expandButtonRect;
				g.FillRectangle(SystemBrushes.Window,rect);
				
				Pen edgePen=new Pen(treelineColor);
				JNSBA.a(g,edgePen,rect);
				edgePen.Dispose();	
				
				// The box shrinks to 5x5 and then 4x4 at (8,8). The minus runs along y=10 and the
				// plus stroke along x=10.
				rect.Inflate(-2,-2);
				rect.Width-=1;
				rect.Height-=1;
			
				g.DrawLine(SystemPens.WindowText,rect.X,rect.Y+rect.Height/2,rect.Right,rect.Y+rect.Height/2);
				if (!(isExpanded))
				{
					g.DrawLine(SystemPens.WindowText,rect.X+rect.Width/2,rect.Y,rect.X+rect.Width/2,rect.Bottom);
				}
			}
		}
	}
}
