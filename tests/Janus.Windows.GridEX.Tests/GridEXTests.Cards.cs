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
	}
}
