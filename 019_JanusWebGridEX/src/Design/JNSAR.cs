using System.Windows.Forms;
using System.Web.UI.Design.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using System.Web.UI.Design;

namespace Janus.Web.GridEX.Design
{
	internal class JNSAR: JNSL
	{
		public JNSAR()
		{
		}

		protected override void FillFilteredProperties() 
		{
			fk.Add(a.asl("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), typeof(GridEXFilterCondition));
		}
	}

}
