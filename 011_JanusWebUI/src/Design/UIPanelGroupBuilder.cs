/*
 * Adds three collection properties of a panel group to the base builder's table-property map, each
 * paired with its item type. The base entries are filled first, and these are added after them.
 */
namespace Janus.Web.UI.Design
{
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;
    using Janus.Web.UI.Dock;

    /// <summary>
    /// UIPanelGroupBuilder builder class.
    /// </summary>
    public class UIPanelGroupBuilder : FilteredPropertiesBuilder
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public UIPanelGroupBuilder() 
        {
        }

        /// <summary>
        /// Fills in the table properties of the panel group.
        /// </summary>
        protected override void FillFilteredProperties()
        {
            base.FillFilteredProperties ();

            // The key is the property name and the value is the element type that collection
            // holds.
            filteredProperties.Add("Tabs", typeof(TabSeparator));
            filteredProperties.Add("PanelGroups", typeof(UIPanelGroup)); 
            filteredProperties.Add("Panels", typeof(UIPanel)); 
        }
    }
}
