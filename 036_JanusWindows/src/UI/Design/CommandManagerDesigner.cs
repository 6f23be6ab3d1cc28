/*
 * Gives a UICommandManager its design-time behaviour. Initialize passes a handler to e(),
 * subscribes to the designer host's Activated and Deactivated events, and sets a missing
 * ContainerControl to the root component when that root is a ContainerControl. Deactivating the
 * host hides each FloatingForm that D() yields, and activating it shows them again. Two verbs open
 * dialogs. Calls to the handler given to e(), and an OK result from the toolbar dialog, are
 * reported to the designer as a change to the whole component. Dispose removes the host handlers.
 */
namespace Janus.Windows.UI.Design
{
	public class CommandManagerDesigner : System.ComponentModel.Design.ComponentDesigner
	{

		public CommandManagerDesigner()
		{
		}
		
		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize( component );
			
			// Nothing is hooked when no host service exists. Dispose looks the service up again to
			// remove the same handlers.
			System.ComponentModel.Design.IDesignerHost service = (System.ComponentModel.Design.IDesignerHost)this.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
			if (service != null)
			{
				Janus.Windows.UI.CommandBars.UICommandManager commandManager = (Janus.Windows.UI.CommandBars.UICommandManager)this.Component;
				commandManager.e(new System.EventHandler(this.commandManager_GroupChanged));
				service.Deactivated += new System.EventHandler(this.host_Deactivated);
				service.Activated += new System.EventHandler(this.host_Activated);
				// An existing ContainerControl is kept. A null one is set only when the root
				// component being designed, such as a Form, is a ContainerControl.
				if (commandManager.ContainerControl == null)
				{
						if (service.RootComponent is System.Windows.Forms.ContainerControl)
						{
							commandManager.ContainerControl = (System.Windows.Forms.ContainerControl)service.RootComponent;
						}
				}
			}
		}
		
		public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
		{
			base.InitializeNewComponent( defaultValues );
			Janus.Windows.UI.CommandBars.UICommandManager commandManager = this.Component as Janus.Windows.UI.CommandBars.UICommandManager;
			if (commandManager != null)
			{
				// Runs only when the component really is a UICommandManager, because of the "as"
				// cast.
				commandManager.l();
			}
		}
		
		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			
			get
			{
				// A new collection and new verb objects are built on every get. The verb text is
				// what appears in the designer's menu.
				System.ComponentModel.Design.DesignerVerb[] verbs = new System.ComponentModel.Design.DesignerVerb[]{
                        new System.ComponentModel.Design.DesignerVerb("Add New Toolbar...", new System.EventHandler(commandManager_Designer)), 
                        new System.ComponentModel.Design.DesignerVerb("Designer...", new System.EventHandler(commandManager_ShowDialog))
                    };
                return new System.ComponentModel.Design.DesignerVerbCollection(verbs);
			}
		}
	
		private void host_Deactivated(object sender, System.EventArgs e)
		{
			if (this.Component != null)
			{
				Janus.Windows.UI.CommandBars.UICommandManager commandManager = (Janus.Windows.UI.CommandBars.UICommandManager)this.Component;
				foreach (Janus.Windows.UI.CommandBars.FloatingForm current in commandManager.D())
				{
					current.Hide();
				}
			}
		}
		
		/// <summary>
		/// Counterpart of host_Deactivated: it shows the same set of floating forms that
		/// host_Deactivated hides.
		/// </summary>
		private void host_Activated(object sender, System.EventArgs e)
		{
			if (this.Component != null)
			{
				Janus.Windows.UI.CommandBars.UICommandManager commandManager = (Janus.Windows.UI.CommandBars.UICommandManager)this.Component;
				foreach (Janus.Windows.UI.CommandBars.FloatingForm current in commandManager.D())
				{
					current.Show();
				}
			}
		}

		private void commandManager_ShowDialog(object sender, System.EventArgs e)
		{
			new JNSCW().a((Janus.Windows.UI.CommandBars.UICommandManager)this.Component);
		}

		private void commandManager_Designer(object sender, System.EventArgs e)
		{
            // The dialog is bracketed by a(true) before it and a(false) after it. The component
            // change is raised only when the result is DialogResult.OK.
            if (this.Component is Janus.Windows.UI.CommandBars.UICommandManager)
            {
				JNSBR jNSBR = new JNSBR();
                Janus.Windows.UI.CommandBars.UICommandManager commandManager = (Janus.Windows.UI.CommandBars.UICommandManager)this.Component;
				commandManager.a( true );
				jNSBR.a(commandManager);
				if (jNSBR.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					this.NotifyComponentChanged();
				}
				commandManager.a( false );
			}
        }

		private void NotifyComponentChanged()
		{
			// A null member means the whole component changed. Changing is raised before Changed,
			// as the component change protocol expects.
			base.RaiseComponentChanging( null );
			base.RaiseComponentChanged(null, null, null);
		}
		
		private void commandManager_GroupChanged(object sender, System.EventArgs e)
		{
            this.NotifyComponentChanged();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// No host reference is stored, so the host is fetched again here. Removing
				// delegates built from the same methods detaches the ones added in Initialize.
				System.ComponentModel.Design.IDesignerHost service = (System.ComponentModel.Design.IDesignerHost)this.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
				if (service != null)
				{
					service.Deactivated -= new System.EventHandler(this.host_Deactivated);
					service.Activated -= new System.EventHandler(this.host_Activated);
				}
			}
			base.Dispose( disposing );
		}
	}
}
