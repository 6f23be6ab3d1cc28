using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Diagnostics.CodeAnalysis;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		/// <summary>
		/// Gets the color used to draw the grid lines of the table, taken from the visual style,
		/// the parent table or the control when not set.
		/// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Color GetInheritedGridLineColor()
		{
			if (GridEX.HasDownLevelVisualStyle || GridEX.HasVisualStyleVersion)
			{
				if (!GridEX.IsCustom)
				{
					Color clr = Color.Empty;
					if (GridEX.VisualStyle == VisualStyle.Office2003Blue)
						clr = ColorTranslator.FromHtml("b8cce4"); // office 2003 blue skin
					else if (GridEX.VisualStyle == VisualStyle.Office2003Olive)
						clr = ColorTranslator.FromHtml("ccc1a5");// office 2003 olive skin
					else if (GridEX.VisualStyle == VisualStyle.Office2003Silver)
						clr = ColorTranslator.FromHtml("cdd0d9");// office 2003 silver skin

					if (!clr.IsEmpty)
						return clr;
				}
			}


			Color style = GridLineColor;
			if (style.IsEmpty )
			{
				if (ParentTable != null)
					return ParentTable.GetInheritedGridLineColor();
				else
					return az.GridLineColor;
			}
			else
				return style;
		}
	}
}
