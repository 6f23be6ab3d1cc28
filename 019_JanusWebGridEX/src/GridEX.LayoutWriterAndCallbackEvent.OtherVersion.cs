// A line of GridEX's layout writer (WriteLayoutProperties) of another version: it writes an Outlook appearance
// style that this version's grid does not hold (its Outlook look is GroupRowVisualStyle, written beside it). Left
// out of the build (named in the project).
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		private void WriteOutlookAppearanceStyle(JanusLayoutWriter writer)
		{
			if (this.outlookAppearanceStyle != null)
			{
				writer.AddValue("OutlookAppearanceStyle", outlookAppearanceStyle);
			}
		}
	}
}
