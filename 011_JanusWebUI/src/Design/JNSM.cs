/*
 * Builder named on UIPanelManager (missing in the first commit): maps the child tags of the panel
 * manager, named after the inner properties that AddParsedSubObject routes by type.
 */
namespace Janus.Web.UI.Design
{
	using Janus.Web.UI.Dock;

	internal class JNSM : JNSG
	{
		public JNSM() : base()
		{
		}

		protected override void FillFilteredProperties()
		{
			base.FillFilteredProperties();
			this.filteredProperties.Add("ClientEvents", typeof(UIClientEvents));
			this.filteredProperties.Add("DefaultPanelSettings", typeof(DefaultPanelSettings));
			this.filteredProperties.Add("PanelPadding", typeof(PanelPadding));
			this.filteredProperties.Add("TabSettings", typeof(TabSettings));
			this.filteredProperties.Add("TabStripFormatStyle", typeof(UIFormatStyle));
			this.filteredProperties.Add("Layout", typeof(UIPanelLayout));
			this.filteredProperties.Add("Panel", typeof(UIPanel));
			this.filteredProperties.Add("GroupPanel", typeof(UIPanelGroup));
		}
	}
}
