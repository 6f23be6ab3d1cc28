/*
 * Adds a designer verb to a ribbon tab that appends a new group. Choosing the verb first raises
 * change notifications for this designer's Site property. It then has the designer host create a
 * RibbonGroup and names it from the tab's current group count. Finally it adds the group to the
 * tab.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.ComponentModel;

namespace Janus.Windows.Ribbon.Design
{
    internal class JNSBQ : ComponentDesigner
    {
        public JNSBQ()
        {
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // The collection is rebuilt on every read and holds the single "Add Tab Group"
                // verb, wired to OnAddTabGroup.
                DesignerVerb[] verbs = new DesignerVerb[] { new DesignerVerb("Add Tab Group", new EventHandler(this.OnAddTabGroup)) };
                return new DesignerVerbCollection(verbs);
            }
        }

        private RibbonTab Tab
        {
            get
            {
                return Component as RibbonTab;
            }
        }

        private void OnAddTabGroup(object b, EventArgs c)
        {
            this.NotifySiteChanged();
            IDesignerHost dh = (IDesignerHost)this.GetService(typeof(IDesignerHost));
            // Creating the group through the designer host makes it a sited component of the
            // design container, rather than a bare object.
            RibbonGroup tg = dh.CreateComponent(typeof(RibbonGroup)) as RibbonGroup;
            // The count is read before the add, so numbering starts at zero; with two existing
            // groups the new one is named "Tab group 2".
            tg.Text = "Tab group " + this.Tab.Groups.Count;
            this.Tab.Groups.Add(tg);
        }

        private void NotifySiteChanged()
        {
            IComponentChangeService ic = (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            // Without a change service, no notification is raised and the group is still added.
            if ((ic != null))
            {
                ic.OnComponentChanging(this, TypeDescriptor.GetProperties(this)["Site"]);
                ic.OnComponentChanged(this, TypeDescriptor.GetProperties(this)["Site"], null, null);
            }
        }
    }
}
