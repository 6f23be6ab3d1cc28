/*
 * Pairs a numeric id with a CSS class as a stored scheme entry for the grid.
 */
using System.Web;
using System.Web.UI;
using System.Drawing.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// A grid-specific stored scheme entry that passes its id and CSS class straight to the base
	/// entry.
	/// </summary>
	public class GridEXStoredSchemeItem : StoredSchemeItem
	{
		public GridEXStoredSchemeItem(int id, string css) : base(id, css)
		{}
	}
}
