using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI
{
	internal partial class Janusf
	{
		internal static Image a(ImageList imageList, Internal.Janusl item, CommandBars.View view)
		{
			return DrawingUtilities.GetItemImage(imageList, item, view);
		}

		internal static int b(ImageList imageList, Internal.Janusl item, CommandBars.View view)
		{
			return DrawingUtilities.GetItemImageIndex(imageList, item, view);
		}
	}
}
