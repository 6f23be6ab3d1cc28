using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// This class stores information about the drawing progress of the GridEX object, 
	/// when printed to a printer in the Page layout style.
	/// </summary>
	internal class PagePrintState
	{
		internal JNSBP printData;
		private int currentRow = 0;
		private int left;
		private int height;
		private int top;
		private int pageNumber = 1;

		/// <summary>
		/// Initializes a new instance of the <see cref="PagePrintState"/> class that can keeps track 
		/// of the drawing process for the <see cref="GridEX"/> control printing in page layout mode.
		/// </summary>
		internal PagePrintState(Rectangle marginBounds, float scale)
		{
			height = (int)(marginBounds.Height / scale);
			this.left = (int)(marginBounds.Left / scale);
			this.top = (int)(marginBounds.Top / scale);
			printData = new JNSBP();
		}

		public int PageNumber
		{
			get
			{
				return pageNumber;
			}
		}
	}
}
