/*
 * Fills the panel manager designer's filtered property list with eight entries. Each entry pairs a
 * string returned by global::a.lh with one type: seven come from the dock namespace, plus
 * UIFormatStyle.
 */
namespace Janus.Web.UI.Design
{
    internal class UIPanelManagerPropertiesFilter : FilteredPropertiesBuilder
    {
        public UIPanelManagerPropertiesFilter()
        {
        }

        /// <summary>
        /// The base class is given one Add per type, so a new dock property type needs another call
        /// of the same shape.
        /// </summary>
        protected override void FillFilteredProperties()
        {
            this.filteredProperties.Add(global::a.lh("ᒬᓕᓒᓎᓗᓝᒮᓟᓎᓗᓝᓜ"), typeof(Janus.Web.UI.Dock.UIClientEvents));
            this.filteredProperties.Add(global::a.lh("ᒭᓎᓏᓊᓞᓕᓝᒹᓊᓗᓎᓕᒼᓎᓝᓝᓒᓗᓐᓜ"), typeof(Janus.Web.UI.Dock.DefaultPanelSettings));
            this.filteredProperties.Add(global::a.lh("ᒹᓊᓗᓎᓕ"), typeof(Janus.Web.UI.Dock.UIPanel));
            this.filteredProperties.Add(global::a.lh("ᒰᓛᓘᓞᓙᒹᓊᓗᓎᓕ"), typeof(Janus.Web.UI.Dock.UIPanelGroup));
            this.filteredProperties.Add(global::a.lh("ᒹᓊᓗᓎᓕᒹᓊᓍᓍᓒᓗᓐ"), typeof(Janus.Web.UI.Dock.PanelPadding));
            this.filteredProperties.Add(global::a.lh("ᒽᓊᓋᒼᓎᓝᓝᓒᓗᓐᓜ"), typeof(Janus.Web.UI.Dock.TabSettings));
            this.filteredProperties.Add(global::a.lh("ᒽᓊᓋᒼᓝᓛᓒᓙᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), typeof(UIFormatStyle));
            this.filteredProperties.Add(global::a.lh("ᓓᓠᓞᒣᒾᒲᒹᓊᓗᓎᓕᒵᓊᓢᓘᓞᓝ"), typeof(Janus.Web.UI.Dock.UIPanelLayout));
        }
    }
}
