/*
 * Holds page geometry divided by the print scale; at scale 0.5, a margin height of 1000 gives
 * 2000. RowCountLeft returns the height still unused, pageHeight minus usedHeight.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCP
	{
		internal JNSCI layout;
		private int usedHeight = 0;
		private int left;
		private int pageHeight;
		private int top;
		private int rowCount = 1;

		internal JNSCP(System.Drawing.Rectangle marginBounds, float scale)
		{
			pageHeight = (int) (marginBounds.Height / scale);
			left = (int) (marginBounds.Left / scale);
			top = (int) (marginBounds.Top / scale);
			layout = new JNSCI();
		}

		#region Properties
		public int RowCount
		{
			get{return rowCount;}
		}

		internal int RowCountLeft
		{
			get{return pageHeight - usedHeight;}
		}
		#endregion
	}
}
