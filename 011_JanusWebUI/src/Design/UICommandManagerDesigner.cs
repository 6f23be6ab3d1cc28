/*
 * Gives the command manager control its design-time support: an action list, template groups built
 * from the custom commands found in its command bars, placeholder HTML when there are no bars, and
 * a command designer dialog loaded by reflection. The dialog runs inside a designer transaction.
 * The transaction is committed and the design-time HTML refreshed only when the dialog returns OK;
 * in every other case it is cancelled.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;

using System.ComponentModel.Design.Serialization;

using Janus.Web.UI.CommandBars;

namespace Janus.Web.UI.Design
{
	/// <summary>
	/// Designer for UICommandManager.
	/// </summary>
	public class UICommandManagerDesigner : ControlDesigner
	{
		/// <summary>
		/// Cached action list, created on the first read of ActionLists and reused by later reads.
		/// </summary>
		private UICommandActionList mCommandLists = null;

		public UICommandManagerDesigner()
		{
		}

		private UICommandManager mRef 
		{
			get { return (Janus.Web.UI.CommandBars.UICommandManager)Component; }
		}
		
		// Put this in here so that the command designer extends
		new public Janus.Web.UI.CommandBars.UICommandManager Control
		{
			get
			{
				if (Component is Janus.Web.UI.CommandBars.UICommandManager)
					return (Janus.Web.UI.CommandBars.UICommandManager)Component;
				
				// Callers depend on the designer having been initialized with a UICommandManager;
				// any other component makes every use of Control throw.
				throw new InvalidOperationException();
			}
		}


		public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
		{
			get 
			{
				DesignerActionListCollection dacl = new DesignerActionListCollection();
				dacl.AddRange(base.ActionLists);
				if (mCommandLists == null)
					mCommandLists = new UICommandActionList(this);
				dacl.Add(mCommandLists);
				return dacl;
			}
		}

		/// <summary>
		/// Walks the commands depth-first. Each Custom command adds a template definition named by
		/// its Key and bound to its "MenuTemplate" property, and then its child commands are
		/// visited the same way. A null or empty collection adds nothing.
		/// </summary>
		private void CheckRecurseCommands(UICommandCollection cmds, System.Web.UI.Design.TemplateGroup attr)
		{
			if (cmds != null && cmds.Count>0)	
			{
				foreach(UICommand cmd in cmds)
				{
					if (cmd.CommandType == CommandType.Custom)
					{
						TemplateDefinition td = new TemplateDefinition(this, cmd.Key, cmd, "MenuTemplate");
						attr.AddTemplateDefinition(td);
					}
					if (cmd.mCommands != null && cmd.mCommands.Count>0)
						CheckRecurseCommands(cmd.mCommands,attr);
				}
			}
		}

		public override System.Web.UI.Design.TemplateGroupCollection TemplateGroups
		{
			get
			{
				TemplateGroupCollection tgc = base.TemplateGroups;
				
				// One group, named after the control ID, gathers the templates from all bars; it
				// is added even when no custom command exists.
				System.Web.UI.Design.TemplateGroup attr = new System.Web.UI.Design.TemplateGroup(this.Control.ID);

				foreach(UICommandBar bar in this.mRef.CommandBars)
				{
					CheckRecurseCommands(bar.Commands,attr);
				}
				tgc.Add(attr);

				return tgc;

			}
		}



		public override void Initialize(IComponent component)
		{
            base.Initialize(component);
			// Template editing must be on for the designer to offer the groups from
			// TemplateGroups.
			SetViewFlags(ViewFlags.TemplateEditing, true);
		}

		protected override string GetEmptyDesignTimeHtml()
		{
			string html = 
				"<table class='layout-table' border='2' cellspacing='0' bgcolor='black' style='width:100%;position:static;cursor:default;display:table;'><tr valign='middle' align='middle'>" + 
				"<th class='layout-panel-one' valign='middle' align='left' nowrap forecolor='black'>&nbsp;<br>" +
				"Start by adding new commands by right-clicking on<br>" + 
				"the Command Manager control in the design window,<br>"+
				"and choosing the Command Designer menu option.<br>"+
				"&nbsp;</th></tr></table>";
            return CreatePlaceHolderDesignTimeHtml(html);
		}

		protected override string GetErrorDesignTimeHtml(Exception e)
		{
			// Rendering errors are rethrown instead of being turned into error HTML.
			throw e;
		}

		public override string GetDesignTimeHtml()
		{
			string retVal =  string.Empty; 
			// With no command bars, the instructional placeholder is shown instead of a real
			// rendering.
			if (this.mRef.CommandBars.Count == 0) 
				retVal = GetEmptyDesignTimeHtml();
			else
			{
				// Child controls are built before the base rendering so that it has content to
				// render.
				this.mRef.FormatControls();
				this.mRef.RecreateCommands(false,true);
				retVal = base.GetDesignTimeHtml();
			}
			// The children built for rendering are cleared after each pass, in both branches.
			this.Control.Controls.Clear();
			return retVal;
		}


		private void SignalPropertiesChanged(IComponentChangeService changeService)
		{
			// Null member and values report the whole component as changed.
			changeService.OnComponentChanged(Control, null, null, null);
		}
		public void OnAbout()
		{
			UIAboutDialog ad = new UIAboutDialog();
			ad.ShowDialog((Janus.Web.UI.CommandBars.UICommandManager) Component);
		}

		DesignerTransaction commmandTransaction = null;
		public void OnDesigner() 
		{
			bool changed = false;
			try
			{
				IComponentChangeService cs = null;
				
				if (Control.Site != null)
				{
					IDesignerHost dh = (IDesignerHost)Control.Site.GetService(typeof(IDesignerHost));
					commmandTransaction = dh.CreateTransaction("CommandDesigner");
					cs = (IComponentChangeService)Control.Site.GetService(typeof(IComponentChangeService));
					if (cs != null)
					{
						try 
						{
							cs.OnComponentChanging(Control, null);
						}
						catch (CheckoutException cx) 
						{
							// Could not check out. Pass cancel to the client
							if (cx == CheckoutException.Canceled)
								return;
							throw cx;
						}
					}
				}

				try
				{
					string dlgAssem = UIPanelManagerDesigner.GetWapench();
					// An empty path skips the dialog, leaving changed false.
					if (dlgAssem != "")
					{
						System.Reflection.Assembly assem = System.AppDomain.CurrentDomain.Load(Janus.Web.UI.Internal.Utility.ReadFile(dlgAssem));
						Type panelDlgType = assem.GetType("Janus.Web.UI.CommandBars.UICommandDesignerForm");
						object aboutDlgObj = Activator.CreateInstance(panelDlgType, new object[]{ new System.Reflection.Assembly[]{
							typeof(UICommandManager).Assembly,typeof(Janus.Web.Common.IJanusControl).Assembly} });

						System.Reflection.MethodInfo pi = aboutDlgObj.GetType().GetMethod("ShowDialog");
						// The dialog gets the manager and this designer; only an OK result counts
						// as a change.
						object dlgResult = pi.Invoke(aboutDlgObj, new object[]{Control, this});

						if ((DialogResult)dlgResult == DialogResult.OK)
							changed = true;

						if (aboutDlgObj is IDisposable)
							((IDisposable)aboutDlgObj).Dispose();

						aboutDlgObj = null;
					}
				}
				catch (Exception x)
				{
					throw x;
				}
				finally
				{
					// The change notification is raised only after OK, and only when a change
					// service was found.
					if (changed && cs != null)
						SignalPropertiesChanged(cs);
				}
			}
			catch (System.Exception e)
			{
				// Any exception, including those rethrown above, ends in a message box rather than
				// propagating to the designer host.
				MessageBox.Show(e.ToString(),"Internal Error");
			}
			finally
			{
				if (commmandTransaction != null)
				{
					if (changed)
					{
						commmandTransaction.Commit();
						UpdateDesignTimeHtml();					
					}
					else 
						commmandTransaction.Cancel();
				}
			}
		}
		
	}
}
