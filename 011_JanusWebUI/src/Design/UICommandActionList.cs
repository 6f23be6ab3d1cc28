/*
 * Supplies the smart-tag action list for the command manager designer. It offers two method items,
 * labelled ImagesLoaderDescription and AboutDescription, in the categories Images and About.
 * Choosing an item calls the matching method below, which forwards to the designer passed in the
 * constructor.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Janus.Web.UI.CommandBars;


namespace Janus.Web.UI.Design
{
    /// <summary>
    /// Summary description for UICommandActionList.
    /// </summary>
    public class UICommandActionList : DesignerActionList
    {
        /// <summary>
        /// The designer that this list is bound to through its Component; both actions forward to
        /// it.
        /// </summary>
        private UICommandManagerDesigner designer;

        public UICommandActionList(UICommandManagerDesigner designer)
            : base(designer.Component)
        {
            this.designer = designer;
        }

        /// <summary>
        /// Each method item finds its method on this list by the name string, so renaming
        /// OnDesigner or OnAbout without changing the string breaks the item. The true flag also
        /// lists each item as a designer verb.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection Items = new DesignerActionItemCollection();

            // Add Designer
            Items.Add(new DesignerActionMethodItem(this, "OnDesigner", "ImagesLoaderDescription", "Images", true));

            // Add About
            Items.Add(new DesignerActionMethodItem(this, "OnAbout", "AboutDescription", "About", true));

            return Items;
        }

        public void OnDesigner()
        {
            designer.OnDesigner();
        }

        public void OnAbout()
        {
            designer.OnAbout();
        }
    }
}
