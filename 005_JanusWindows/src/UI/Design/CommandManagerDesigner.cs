/*
 * Designer for the command manager component. On initialization it registers for the manager's
 * need-save notice and the host's Activated and Deactivated events. If no container control is
 * set, it links the manager to the design surface's root container. Deactivating the host hides
 * every floating command bar form, and activating it shows them again. Verbs open a command editor
 * and an about dialog. Edited commands, or a need-save notice from the manager, are reported to
 * the change service as a change to the "Commands" property, so the designer treats the document
 * as modified.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Janus.Windows.UI.Design
{
	public class CommandManagerDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		/// <summary>
		/// Set only when a host was found. Dispose uses it to detach the same handlers, and null
		/// means nothing is attached.
		/// </summary>
		private IDesignerHost designerHost;

		public CommandManagerDesigner()
		{
			
		}

		public override void Initialize(System.ComponentModel.IComponent component)
		{
			base.Initialize (component);
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host != null)
			{
				// The component must be a UICommandManager, or this cast throws.
				Janus.Windows.UI.CommandBars.UICommandManager cmdManager = (Janus.Windows.UI.CommandBars.UICommandManager) component;
				cmdManager.AddNeedSaveHandler(new EventHandler(OnNeedSave));
				designerHost = host;
				host.Deactivated+=new EventHandler(OnFormDeactivate);
				host.Activated+=new EventHandler(OnFormActivate);
				// A container control that is already set is never overwritten, and it is filled
				// in only when the root is a ContainerControl such as a Form or UserControl.
				if (cmdManager.ContainerControl == null && host.RootComponent is System.Windows.Forms.ContainerControl)
				{
					cmdManager.ContainerControl = (System.Windows.Forms.ContainerControl) host.RootComponent;
				}
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && designerHost != null)
			{
				designerHost.Deactivated-=new EventHandler(OnFormDeactivate);
				designerHost.Activated-=new EventHandler(OnFormActivate);
				// Clearing the host makes a second Dispose skip the unsubscribe.
				designerHost = null;
			}
			base.Dispose(disposing);
		}

		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				// A new collection is built on each get, and each verb routes to its own handler.
				System.ComponentModel.Design.DesignerVerb[] o = 
					new System.ComponentModel.Design.DesignerVerb[] 
						{ 
							new System.ComponentModel.Design.DesignerVerb("Edit commands...", 
							new EventHandler(OnEditCommands)),
							new System.ComponentModel.Design.DesignerVerb("About...", 
							new EventHandler(OnAbout)),							 
						};

				return new DesignerVerbCollection(o);
			}
		}
		
		private void OnFormDeactivate(object sender, System.EventArgs e)
		{
			if (Component != null)
			{
				Janus.Windows.UI.CommandBars.UICommandManager cmdManager = (Janus.Windows.UI.CommandBars.UICommandManager) Component;
				// Every floating form the manager reports is hidden while the host is inactive,
				// and OnFormActivate shows the same set again.
				foreach (Janus.Windows.UI.CommandBars.FloatingCommandBarForm item in cmdManager.GetFloatingForms())
				{
					item.Hide();	
				}
			}
		}
		
		private void OnFormActivate(object sender, System.EventArgs e)
		{
			if (Component != null)
			{
				Janus.Windows.UI.CommandBars.UICommandManager cmdManager = (Janus.Windows.UI.CommandBars.UICommandManager) Component;
				foreach (Janus.Windows.UI.CommandBars.FloatingCommandBarForm item in cmdManager.GetFloatingForms())
				{
					item.Show();	
				}
			}
		}
		
		private void OnAbout(object sender, System.EventArgs e)
		{
			AboutDialog dialog = new AboutDialog();
			dialog.ShowAbout((Janus.Windows.UI.CommandBars.UICommandManager) Component);
		}

		private void OnEditCommands(object sender, System.EventArgs e)
		{
			if (Component is Janus.Windows.UI.CommandBars.UICommandManager)
			{
				ToolsEditorForm dialog = new ToolsEditorForm();
				Janus.Windows.UI.CommandBars.UICommandManager commandManager = (Janus.Windows.UI.CommandBars.UICommandManager) Component;
				// The editing flag is set only while the dialog is open and is cleared whether or
				// not OK was pressed.
				commandManager.SetEditingCommands(true);
				dialog.ShowEditor(commandManager);
				// Only OK reports a change; a cancelled dialog leaves the designer unnotified.
				if (dialog.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					NotifyCommandsChanged();
				}
				commandManager.SetEditingCommands(false);
			}
		}

		private void NotifyCommandsChanged()
		{
			System.ComponentModel.PropertyDescriptor x = TypeDescriptor.GetProperties(this.Component)["Commands"];
			// Changing is raised before Changed, the order the component change service expects,
			// for the property found by the name "Commands".
			RaiseComponentChanging(x);
			RaiseComponentChanged(x, null, Component.Site);
		}
		
		/// <summary>
		/// The manager's own save request takes the same notification path as an edit made in the
		/// dialog.
		/// </summary>
		private void OnNeedSave(object sender, EventArgs e)
		{
			NotifyCommandsChanged();
		}

		/// <summary>
		/// The designer calls this when the component is first created, so rebars are added only to
		/// a new manager and not to one loaded from existing code.
		/// </summary>
		public override void OnSetComponentDefaults()
		{
			base.OnSetComponentDefaults ();
			Janus.Windows.UI.CommandBars.UICommandManager commandManager = this.Component as Janus.Windows.UI.CommandBars.UICommandManager;
			if (commandManager != null)
			{
				commandManager.AddRebars();
			}
		}
	}
}
