/*
 * Binds an OfficeFormAdorner to the form being designed and, once the designer host finishes
 * loading, calls b on its Adorner cast to JNSAC. Initialize subscribes to LoadComplete and Dispose
 * unsubscribes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Windows.Ribbon.Design
{
	public class OfficeFormAdornerDesigner : System.ComponentModel.Design.ComponentDesigner
	{
        private OfficeFormAdorner adorner;
        private IDesignerHost designerHost;

        public OfficeFormAdornerDesigner()
        {

        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            this.designerHost = (IDesignerHost)this.GetService(typeof(IDesignerHost));
            // Without a host nothing is wired and adorner stays null, so OnLoadComplete does
            // nothing.
            if (this.designerHost != null)
            {
                this.designerHost.LoadComplete += new EventHandler(this.OnLoadComplete);
                this.adorner = (OfficeFormAdorner)this.Component;
                // Only an unset Form is filled in, so an explicit assignment is kept, and a root
                // that isn't a Form leaves it null.
                if (this.adorner.Form == null && this.designerHost.RootComponent is Form)
                {
                    this.adorner.Form = (Form)this.designerHost.RootComponent;
                }
            }
        }

	    protected override void Dispose(bool disposing)
		{
            if (this.designerHost != null)
            {
                // A new delegate still removes the handler, since delegates with the same target
                // and method compare equal.
                this.designerHost.LoadComplete -= new EventHandler(this.OnLoadComplete);
            }
			base.Dispose(disposing);
		}

	    private void OnLoadComplete(object sender, System.EventArgs e)
	    {
            // Skips the call when either the component or its Adorner is null.
            if (this.adorner != null && this.adorner.Adorner != null)
            {
                ((JNSAC)this.adorner.Adorner).b(null, System.EventArgs.Empty);
            }
        }
	}
}
