/*
 * Builder for command bar markup that fills the base name-to-type table with six child tags. One
 * is "ClientSideEvents"; the other five take their names from string constants and map to the
 * style, popup settings, command bar and layout types.
 */
namespace Janus.Web.UI.Design
{
	using System.Web.UI;
	using System.Windows.Forms;
	using Janus.Web.UI.CommandBars;
	
	///	<summary>
	///	Provides a base implementation of <see cref="ControlBuilder" /> that indicates whether a property can be persisted
	///	as a child control or as an attribute.
	///	</summary>
	internal class UICommandManagerBuilder: FilteredPropertiesBuilder
	{
		public UICommandManagerBuilder(): base()
		{
		}

		protected override void FillFilteredProperties()
		{
			this.filteredProperties.Add("ClientSideEvents", typeof(UICommandBarClientEvents));
			// These keys are used as they stand, so a constant equal, ignoring case, to another
			// key would make Hashtable.Add throw during Init.
			this.filteredProperties.Add(Janus.Web.UI.UISTR.JST74, typeof(UIFormatStyle));
			this.filteredProperties.Add(Janus.Web.UI.UISTR.JST75, typeof(UIStateStyles));
			this.filteredProperties.Add(Janus.Web.UI.UISTR.JST93, typeof(UIPopupSettings)); 
			this.filteredProperties.Add(Janus.Web.UI.UISTR.JST94, typeof(UICommandBar));
			this.filteredProperties.Add(Janus.Web.UI.UISTR.JST95, typeof(UICommandBarsLayout));
			
		}
	}

}
