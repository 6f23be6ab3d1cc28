/*
 * Draws a row-header cell. The base paint runs first, then one marker image chosen from the row's
 * state, then an error image when the grid shows errors and the row has error text. The row is
 * read through cell.ago.a() each time, and a missing row or grid draws nothing beyond the base
 * paint.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System.Drawing.Design;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.EditControls;
	using System.Drawing.Drawing2D;

	internal class Janust:Janusam
	{
		internal Janust(Janusq owner,Janusae element):base(owner,element) 
		{

		}

		internal override void a(Graphics graphics, Janusac cell, GridEXFormatStyle formatStyle, Rectangle bounds)
		{
			base.a(graphics, cell, formatStyle, bounds);
			
			if(cell.ago!=null && cell.ago.a()!=null)
			{
                GridEX grid = cell.ago.a().GridEX;
                if (grid == null)
                    return;

				bool isCurrent=grid.Row==cell.ago.a().Position;
				bool isFilterRow=cell.ago.a().RowType==RowType.FilterRow;
				bool isNewRecord=cell.ago.a().RowType==RowType.NewRecord;
                bool isTotalRow = cell.ago.a().RowType == RowType.TotalRow;
                bool isEditing = false;
				// A row counts as editing only when it is current, is not the filter row, and has
				// DataChanged set.
				if(isCurrent && (!isFilterRow) && cell.ago.a().DataChanged)
					isEditing=true;
				
				Color imageColor=adx.a().a(Janus.Windows.GridEX.Janusc.i);
				// In Standard style with adx.b false, a non-empty ForeColor from the format style
				// replaces the default image color.
				if(adx.adw==VisualStyle.Standard && (!adx.b) && formatStyle!=null)
				{
					if(!formatStyle.ForeColor.IsEmpty)
						imageColor=formatStyle.ForeColor;
				}

				// Only the first matching state is drawn, in the order editing, filter, total,
				// current, new record; a current total row shows the sum image, for example. The
				// editing and current images are skipped when ady.b() returns true.
				if(isEditing)
				{
					if(!ady.b())
						Janusi.a(graphics,Janusu.a("ImageEditing.bmp",Color.Magenta),
							bounds, imageColor);
				}
				else if(isFilterRow)
				{
					Janusi.a(graphics,Janusu.a("ImageFilter.bmp",Color.Magenta),
						bounds, imageColor);				
				}
                else if (isTotalRow)
                {
                    Janusi.a(graphics, Janusu.a("ImageSum.bmp", Color.Magenta),
                        bounds, imageColor);
                }
				else if(isCurrent)
				{
					if(!ady.b())
						Janusi.a(graphics,Janusu.a("ImageCurrentRow.bmp",Color.Magenta),
							bounds, imageColor);				
				}
				else if(isNewRecord)
				{
					Janusi.a(graphics,Janusu.a("ImageNewXP.bmp",Color.Magenta),
						bounds, imageColor);
				}
				
				if(grid.ShowErrors && cell.ago.a().ErrorText.Length>0)
				{
					Image errorImage=grid.bz();
					if(errorImage!=null)
					{
						Rectangle errorBounds=bounds;
						// Shrinks the area by 2 pixels on every side, so a 20 by 20 cell gives a
						// 16 by 16 area, with the image centered in it.
						errorBounds.Inflate(-2,-2);
						Janusu.a(graphics,null, "", errorImage,errorBounds, ImageHorizontalAlignment.Center, ImageVerticalAlignment.Center, null, null, ady.a(),-1,null, ady.b());
					}
				}
			}
		}
	}
}
