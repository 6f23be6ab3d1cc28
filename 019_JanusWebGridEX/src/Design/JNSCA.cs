/*
 * Supplies the design-time filtered-property list for a FilteredPropertiesBuilder subclass by
 * overriding FillFilteredProperties, which adds one property entry typed as GridEXFilterCondition.
 */
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;
using System.Resources;
using System.CodeDom;
using System.Web;
using System.Web.UI;

using System.Windows.Forms;
using System.ComponentModel.Design;

using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Data;

namespace Janus.Web.GridEX.Design
{	
	#region class JNSCA
	internal class JNSCA : FilteredPropertiesBuilder
	{		
		#region Public methods
		public JNSCA()
		{}
		protected override void FillFilteredProperties()
		{
			// The key comes from a.asl at run time rather than a literal, and is paired with the
			// GridEXFilterCondition type.
			filteredProperties.Add(a.asl("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
		}		
		#endregion		
	}
	#endregion
}
