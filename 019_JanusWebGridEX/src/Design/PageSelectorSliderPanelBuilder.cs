namespace Janus.Web.GridEX.Design {

    // Maps the page selector slider panel's client side template tag to its container.
    internal class PageSelectorSliderPanelBuilder : FilteredPropertiesBuilder {
        public PageSelectorSliderPanelBuilder() {
        }

        protected override void FillFilteredProperties() {
            if (InDesigner) {
                filteredProperties.Add("ClientSideTemplate", typeof(DesignTimeTemplateContent));
            }
            else {
                filteredProperties.Add("ClientSideTemplate", typeof(GridEXClientSideTemplate));
            }
        }
    }
}
