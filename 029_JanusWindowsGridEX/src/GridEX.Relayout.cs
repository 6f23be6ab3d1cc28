// Laying the grid out again after a setting that changes its layout: the sizes are recalculated and the grid
// repainted, as after a resize of its client area.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		internal void n()
		{
			this.CalculateDimensions();
			this.RepaintControl();
		}

		// The size of the images of the grid's image list; empty without an image list.
		internal System.Drawing.Size GetImageSize()
		{
			System.Windows.Forms.ImageList images = this.GetImageList();
			return images == null ? System.Drawing.Size.Empty : images.ImageSize;
		}
	}
}
