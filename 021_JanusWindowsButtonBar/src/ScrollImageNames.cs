// The resource names of the four scroll images that InitializeButtonBar loads into its image list;
// the assembly embeds no such image, so the list stays empty and the scroll panes draw arrows.
namespace Janus.Windows.ButtonBar
{
	internal static class ScrollImageNames
	{
		internal static string First()
		{
			return "First.bmp";
		}

		internal static string Second()
		{
			return "Second.bmp";
		}

		internal static string Third()
		{
			return "Third.bmp";
		}

		internal static string Fourth()
		{
			return "Fourth.bmp";
		}
	}
}
