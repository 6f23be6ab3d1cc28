/*
 * Links an implementer to a visual style manager and a color scheme chosen by name.
 */
using System.Windows.Forms ;

namespace Janus.Windows.Common
{
	public interface ISupportVisualStyles
	{
		VisualStyleManager VisualStyleManager { get; set; }

	    string ColorScheme { get; set; }
	}
}
