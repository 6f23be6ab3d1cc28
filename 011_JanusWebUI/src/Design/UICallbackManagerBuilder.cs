/*
 * Adds a Proxies entry paired with UICallbackInstance to the base filtered-property list, after
 * the base entries are filled.
 */
namespace Janus.Web.UI.Design
{
    internal class UICallbackManagerBuilder : FilteredPropertiesBuilder
    {
        public UICallbackManagerBuilder()
        {

        }

        protected override void FillFilteredProperties()
        {
            base.FillFilteredProperties();
            filteredProperties.Add(@"Proxies", typeof(Janus.Web.UI.Callback.UICallbackInstance));
        }
    }
}
