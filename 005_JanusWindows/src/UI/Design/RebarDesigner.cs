using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI.Design
{
    /// <summary>
    /// Designer for the rebar container: its grid is never drawn, and command-bar edits are
    /// reported as a change to CommandManager.
    /// </summary>
    public class RebarDesigner : System.Windows.Forms.Design.ParentControlDesigner
    {
        public RebarDesigner()
            : base()
        {
        }

        public override SelectionRules SelectionRules
        {
            get
            {
                // Visible only, so the designer offers no move or resize handles.
                return SelectionRules.Visible;
            }
        }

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
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Set after base initialization, which would otherwise leave the grid drawn.
            DrawGrid = false;
        }

    }
}
