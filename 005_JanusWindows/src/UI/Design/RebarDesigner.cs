using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using Janus.Windows.UI.Design;

namespace Janus.Windows.UI.Design
{
    /// <summary>
    /// Designer for the rebar container: it has no move or resize handles and its grid is never
    /// drawn.
    /// </summary>
    public partial class RebarDesigner : System.Windows.Forms.Design.ParentControlDesigner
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

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // Set after base initialization, which would otherwise leave the grid drawn.
            DrawGrid = false;
        }

    }
}
