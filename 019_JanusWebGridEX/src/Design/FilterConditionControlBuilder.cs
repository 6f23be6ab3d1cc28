using System.Web.UI;
using System.Web.UI.Design;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// Descriptor that filters one property, mapping it to the GridEXFilterCondition type.
	/// The ControlBuilder that GridEXFilterCondition names (this class stood in Design/_cs, a file without the .cs
	/// extension, as JNSBV : JNSD, names from another pass for this class and FilteredPropertiesBuilder).
	/// </summary>
	internal class FilterConditionControlBuilder : FilteredPropertiesBuilder
	{
	
		public FilterConditionControlBuilder()
		{

		}

		protected override void FillFilteredProperties()
		{

			filteredProperties.Add(a.ase("ᓓᓠᓐᒣᒰᓛᓒᓍᒮᓁᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
			
		}

	
	}
}
