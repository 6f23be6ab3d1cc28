namespace Janus.Web.GridEX.Design
{
    // Maps the page navigator template panel's Template tag to the container its content is built in.
    internal class GridEXTemplateBuilder : FilteredPropertiesBuilder
    {
        public GridEXTemplateBuilder()
        {
        }

        protected override void FillFilteredProperties()
        {
            if (base.InDesigner)
            {
                base.filteredProperties.Add("Template", typeof(DesignTimeTemplateContent));
            }
            else
            {
                base.filteredProperties.Add("Template", typeof(GridEXTemplatePanel));
            }
        }
    }
}
