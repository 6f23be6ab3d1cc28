/*
 * Builder named on UIPanelLayout: a layout's child tags are layouts, under
 * the same (hidden) tag name that UIPanelManagerPropertiesFilter maps to UIPanelLayout.
 */
namespace Janus.Web.UI.Design
{
	internal class UIPanelLayoutBuilder : FilteredPropertiesBuilder
	{
		public UIPanelLayoutBuilder() : base()
		{
		}

		protected override void FillFilteredProperties()
		{
			base.FillFilteredProperties();
			this.filteredProperties.Add(global::a.lh("ᓓᓠᓞᒣᒾᒲᒹᓊᓗᓎᓕᒵᓊᓢᓘᓞᓝ"), typeof(Janus.Web.UI.Dock.UIPanelLayout));
		}
	}
}
