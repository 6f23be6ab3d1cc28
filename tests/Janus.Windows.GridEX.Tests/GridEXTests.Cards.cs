using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// The cards of the card view as they are painted.
	public partial class GridEXTests
	{
		[Fact]
		public void AnUnselectedCardsCaptionIsPaintedInTheCardCaptionColour()
		{
			GridEX grid = CreateBoundCustomers();
			grid.View = View.CardView;
			grid.Row = 0;
			Application.DoEvents();

			// The caption of the second card: the second band of caption points down the left of the cards.
			Point caption = Point.Empty;
			int bands = 0;
			bool inCaption = false;
			for (int y = 0; y < grid.Height && caption.IsEmpty; y++)
			{
				bool hit = grid.HitTest(40, y) == GridArea.CardCaption;
				if (hit && !inCaption && ++bands == 2)
					caption = new Point(40, y + 3);
				inCaption = hit;
			}
			Assert.False(caption.IsEmpty);

			using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
			{
				grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
				Color painted = bitmap.GetPixel(caption.X, caption.Y);
				Assert.NotEqual(SystemColors.Window.ToArgb(), painted.ToArgb());
			}
		}

		[Fact]
		public void DraggingTheLineRightOfTheCardsWidensThem()
		{
			GridEX grid = CreateBoundCustomers();
			grid.View = View.CardView;
			Application.DoEvents();
			int width = grid.CardWidth;

			// The right edge of the first card, along its caption line (the caption and the expand box at its end); the
			// separator runs in the spacing after it.
			int y = 0;
			while (y < grid.Height && grid.HitTest(40, y) != GridArea.CardCaption)
				y++;
			int right = 40;
			while (right < grid.Width && (grid.HitTest(right, y) == GridArea.CardCaption || grid.HitTest(right, y) == GridArea.ExpandBox))
				right++;
			Assert.True(right < grid.Width);
			int separator = right + grid.CardSpacing / 2;

			Drag(grid, new Point(separator, y + 20), new Point(separator + 40, y + 20));

			Assert.True(grid.CardWidth > width, "card width " + grid.CardWidth + " after a drag from " + width);
			// Right of the cards lies the background (card view has no group-by box).
			Assert.Equal(GridArea.BackGround, grid.HitTest(grid.Width - 20, y));
		}
	}
}
