using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.Design
{
    public partial class RebarDesigner : System.Windows.Forms.Design.ParentControlDesigner
    {
        private void VerbEditCommandBarsEventHandler(object sender, EventArgs e)
        {
            if (Control is Janus.Windows.UI.CommandBars.UIRebar)
            {
                RebarCommandBarsDesignerDialog d = new RebarCommandBarsDesignerDialog();
                d.InitDialog((Control as Janus.Windows.UI.CommandBars.UIRebar).CommandManager);
                // A result other than OK reports no change.
                if (d.DialogResult == DialogResult.OK)
                    CommitChanges();
            }
        }
        private void CommitChanges()
        {
            // Changing then changed must both be raised so the designer records the edit and marks
            // the document modified.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)["CommandManager"];
            RaiseComponentChanging(prop);
            RaiseComponentChanged(prop, null, Component.Site);
        }
    }
}
