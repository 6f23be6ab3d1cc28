// Members of the group-row style class GroupRowHeaderStyle that the row control calls: the expand control's style written on
// the element itself (design time and grids without client clicks) and the class of its junction.
using System.Web.UI;

namespace Janus.Web.GridEX.Internal
{
	internal partial class GroupRowHeaderStyle
	{
		/// <summary>
		/// The CSS rule format of the classes: the class name and the rule body, nested under the grid's container.
		/// </summary>
		private const string StyleFormatDefinition = ".GridEXCnt1 .{0}{{{1}}}";

		/// <summary>
		/// The start of the class names: the grid's client id and the key of the group-row style, which names its table.
		/// </summary>
		private string ClassNamePrefix
		{
			get { return this.mstyle.ClientID + this.mstyle.Key; }
		}

		/// <summary>
		/// Writes the expand control's style on the element being opened.
		/// </summary>
		internal void AddControlStyleAttributes(HtmlTextWriter writer)
		{
			this.addControlStyle();
			this.controlStyle.AddAttributesToRender(writer);
		}

		/// <summary>
		/// The class of the expanded group's junction.
		/// </summary>
		internal string d()
		{
			return this.ClassAltNameJunction;
		}
	}
}
