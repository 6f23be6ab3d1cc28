/*
 * Defines a designer builder whose filtered-properties list gets a single entry mapped to the
 * GridEXFilterCondition type.
 */
using System.Windows.Forms;
using System.Web.UI.Design.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using System.Web.UI.Design;

namespace Janus.Web.GridEX.Design
{
	internal class GroupHeaderTotalBuilder: FilteredPropertiesBuilder
	{
		public GroupHeaderTotalBuilder()
		{
		}

		protected override void FillFilteredProperties() 
		{
			// The entry's key is whatever a.asl returns for this string literal.
			filteredProperties.Add(a.asl("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
		}
	}

}
