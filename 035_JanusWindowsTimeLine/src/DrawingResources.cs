using System.Drawing;
using System.Globalization;
using System.Resources;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// The arrow bitmaps of the calendar's caption buttons, read from the assembly's
	/// Janus.Windows.TimeLine.DrawingResources resources.
	/// </summary>
	internal class DrawingResources
	{
		private static ResourceManager resourceManager;
		private static CultureInfo resourceCulture;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceManager, null))
					resourceManager = new ResourceManager("Janus.Windows.TimeLine.DrawingResources", typeof(DrawingResources).Assembly);
				return resourceManager;
			}
		}

		internal static Bitmap ButtonLeft
		{
			get { return (Bitmap)ResourceManager.GetObject("ButtonLeft", resourceCulture); }
		}

		internal static Bitmap ButtonRight
		{
			get { return (Bitmap)ResourceManager.GetObject("ButtonRight", resourceCulture); }
		}
	}
}
