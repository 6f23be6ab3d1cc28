/*
 * Draws a column header with an up or down sort image when its sort order is set, and keeps the
 * header text clear of that image. The text-bounds override reserves a 17-pixel strip on one side.
 * The paint override places the image in that same strip, then lets the base class paint the
 * header content over it.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System.Drawing.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.EditControls;
	using System.Drawing.Drawing2D;
	internal class Janusat:Janusam
	{
		internal Janusat(Janusq owner,Janusae element):base(owner,element) 
		{
			
		}
		/// <summary>
		/// For example, with a sort order set and a width of 20, the text width becomes 3, and X
		/// moves 17 right when ady.a() is true; at width 17 or less the text width drops to 0.
		/// </summary>
		internal override Rectangle a(Rectangle bounds,Janusac cell,GridEXFormatStyle formatStyle)
		{
			Rectangle textBounds = base.a(bounds,cell,formatStyle);
			if(cell.agp!=null&&cell.agp.SortOrder!=SortOrder.None)
				if (textBounds.Width > 17)
				{
					if (ady.a())
						textBounds.X += 17;
					textBounds.Width = textBounds.Width - 17;
				}
				else
				{
					textBounds.Width = 0;
				}
			return textBounds;
		}			
		internal override void a(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds)
		{
			if(cell.agp!=null)
			{
				Image sortImage=null;
				if(cell.agp.SortOrder==SortOrder.Ascending)
					sortImage=Janusu.a("ImageUpXP.bmp", Color.Magenta);
				else if(cell.agp.SortOrder==SortOrder.Descending)
					sortImage=Janusu.a("ImageDownXP.bmp", Color.Magenta);
				
				if(sortImage!=null)
				{
					// Starts from the base text bounds rather than this class's narrowed ones, so
					// the image can fall inside the reserved strip.
					Rectangle imageBounds=base.a(bounds,cell,formatStyle);
					int imageX;
					if(ady.a())
					{
						imageX=imageBounds.X;
						// When cell.agt is below 2, the image moves inward by the shortfall, e.g.
						// agt 0 shifts it 2 pixels.
						if(cell.agt<2)
							imageX+=(2-cell.agt);
						imageBounds.X=imageX;
						imageBounds.Width=sortImage.Width;
					}
					else
					{
						imageX=imageBounds.Right-sortImage.Width;
						if(cell.agt<2)
							imageX-=(2-cell.agt);
						// If the image would start at or left of the area, the bounds stay whole
						// and the image is drawn into the full text area.
						if(imageX>imageBounds.X)
						{
							imageBounds.X=imageX;
							imageBounds.Width=sortImage.Width;
						}
					}

					Color imageColor=adx.a().a(Janus.Windows.GridEX.Janusc.i);
					Janusi.a(graphics,sortImage,imageBounds,imageColor);
				}
			}
			base.a(graphics, cell, formatStyle, bounds);
			// After all other drawing, a black overlay with alpha 122 covers the whole cell, only
			// in Standard style when adx.b is false and cell.agi is set.
			if(adx.adw==VisualStyle.Standard && (!adx.b) && cell.agi)
			{
				Brush shadeBrush=new SolidBrush(Color.FromArgb(122,Color.Black));
				graphics.FillRectangle(shadeBrush,bounds);
				shadeBrush.Dispose();				
			}
		}
	}
}
