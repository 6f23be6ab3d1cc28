/*
 * Adds this panel's entries to the filtered properties that the base builder fills, mapping each
 * property key to the type used for it.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Web.UI.Callback;
using Janus.Web.UI.Dock;
namespace Janus.Web.UI.Design
{
    public class UIPanelBuilder : FilteredPropertiesBuilder
    {
        public UIPanelBuilder() : base()
        {
        }

        protected override void FillFilteredProperties()
        {
            base.FillFilteredProperties ();

            filteredProperties.Add(global::a.lh("ᓓᓠᓞᒣᒾᒲᒲᓗᓗᓎᓛᒬᓘᓗᓝᓊᓒᓗᓎᓛᒯᓛᓊᓖᓎ"), typeof(UIInnerContainerFrame));
            
            // Both branches use the same key; it maps to the designer type when InDesigner is set
            // and to the runtime UIInnerContainer type otherwise.
            if (InDesigner)
                filteredProperties.Add(global::a.lh("ᒲᓗᓗᓎᓛᒬᓘᓗᓝᓊᓒᓗᓎᓛᒽᓎᓖᓙᓕᓊᓝᓎ"), typeof(UIInnerContainerDesigner));
            else
                filteredProperties.Add(global::a.lh("ᒲᓗᓗᓎᓛᒬᓘᓗᓝᓊᓒᓗᓎᓛᒽᓎᓖᓙᓕᓊᓝᓎ"), typeof(UIInnerContainer));
        }
    }
}
