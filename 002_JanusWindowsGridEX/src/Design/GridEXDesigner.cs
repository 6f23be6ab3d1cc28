/*
 * Design-time designer for the GridEX control. On initialization it adds a project reference to
 * the common library. It offers layout, analyze, reset and about verbs. A left click on a column
 * header, column set header, group-by box header, expand box or child control is handed to the
 * grid itself and sets suppressLayoutChanges. Mouse moves then go to the grid until the button is
 * released, when the flag clears and RaiseComponentChanged reports the grid's DesignTimeLayout to
 * the change service. Each verb that alters the grid ends with the same notification.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using Janus.Windows.GridEX.Design.Designer;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Proxy designer for GridEX
	/// </summary>
	public class GridEXDesigner : ControlDesigner
	{
		/// <summary>
		/// Standard Win32 message identifiers intercepted in WndProc.
		/// </summary>
		private const int WM_SETCURSOR = 0x0020;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_LBUTTONUP = 0x0202;

		/// <summary>
		/// True from a left-button-down that was handed to the grid until the matching button-up;
		/// while set, mouse moves skip the base designer's handling.
		/// </summary>
		bool suppressLayoutChanges = false;
		
		/// <summary>
		/// Initializes the GridEXDesigner
		/// </summary>
		public GridEXDesigner()
		{
		}

		/// <summary>
		/// Initializes the GridEXDesigner with the specified component
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			System.ComponentModel.Design.ITypeResolutionService service = (System.ComponentModel.Design.ITypeResolutionService)GetService (typeof(System.ComponentModel.Design.ITypeResolutionService));

			if (service != null)
			{
				try
				{
					// Adds the assembly that defines IJanusControl to the project's references; if
					// that throws, a message box is shown and initialization continues without
					// rethrowing.
					service.ReferenceAssembly(typeof(Janus.Windows.Common.IJanusControl).Assembly.GetName());
				}
				catch
				{
					MessageBox.Show("Janus.Windows.Common.v2 assembly not found." +
									"\r\nPlease install the Common DLL.");
				}
			}
		}
		
		/// <summary>
		/// GridEX designer verbs
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Five verbs, rebuilt on every get and listed in this order.
				DesignerVerb[] verbs = new DesignerVerb[5];
				verbs[0] = new DesignerVerb("Layout...", new EventHandler(EditLayouts));
				verbs[1] = new DesignerVerb("Analyze Layouts...", new EventHandler(RetrieveLayouts));
				verbs[2] = new DesignerVerb("Analyze Layouts (Load Data)...", new EventHandler(RetrieveLayoutsFull));
				verbs[3] = new DesignerVerb("Reset...", new EventHandler(Reset));
				verbs[4] = new DesignerVerb("About", new EventHandler(this.OnAboutClick));

				return new DesignerVerbCollection(verbs);				
			}
		}

		private void RetrieveLayouts(object s, EventArgs e)
		{
			if (Control is GridEX)
			{
				GridEX gridEX = (GridEX)Control;
				if (gridEX.RootTable != null )
				{
					// The confirmation only appears when a root table already exists; a grid
					// without one is rebuilt without asking.
					if (MessageBox.Show("Are you sure?\r\n" +
										"This procedure will reset all your current layouts and create new layouts " + 
										"that match the databound source structure.",
										"Janus GridEX Designer",
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Exclamation) == DialogResult.No)
						return;
				}
				
				// Passes false, while RetrieveLayoutsFull passes true for the "(Load Data)" verb.
				gridEX.RetrieveStructure(false);
				RaiseComponentChanged();
			}
		}

		private void OnAboutClick(object s, EventArgs e)
		{
			new JNSDM().a((GridEX)Control);
		}

		private void RetrieveLayoutsFull(object s, EventArgs e)
		{
			if (Control is GridEX)
			{
				GridEX gridEX = (GridEX)Control;
				if (gridEX.RootTable != null )
				{
					if (MessageBox.Show("Are you sure?\r\n" +
										"This procedure will reset all your current layouts and create new layouts " + 
										"that match the databound source structure.",
										"Janus GridEX Designer",
										MessageBoxButtons.YesNo,
										MessageBoxIcon.Exclamation) == DialogResult.No)
						return;
				}
				
				((GridEX)Control).RetrieveStructure(true);
				RaiseComponentChanged();
			}
		}
		
		private void EditLayouts(object s, EventArgs e)
		{
			using GridEXLayoutsDialog d = new GridEXLayoutsDialog();
			d.Show((GridEX)Control);
			// Change notification is raised only when the dialog ended with OK; any other result
			// raises nothing.
			if (d.DialogResult == DialogResult.OK)
			{
				RaiseComponentChanged();
			}
		}

		private void Reset(object s, EventArgs e)
		{
			if (MessageBox.Show("Are you sure?\r\n"+
								"This procedure will remove all structure information, column layouts and custom " + 
								"formating styles.",
								"Janus GridEX Designer",
								MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				((GridEX)Control).Reset();
				// Reached only on Yes; No leaves the grid untouched.
				RaiseComponentChanged();
			}
		}
		
		/// <summary>
		/// Raises the changed event for this component.
		/// </summary>
		private void RaiseComponentChanged()
		{
			// Looks up DesignTimeLayout among this designer's properties, then raises the change
			// service's ComponentChanged with old value null and the grid's current
			// DesignTimeLayout as the new value.
			PropertyDescriptor prop = TypeDescriptor.GetProperties(this)["DesignTimeLayout"];
			System.ComponentModel.Design.IComponentChangeService svc = (System.ComponentModel.Design.IComponentChangeService)this.Component.Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			if (svc != null)
			{
				svc.OnComponentChanged(this.Control, prop, null, ((GridEX)this.Control).DesignTimeLayout);
			}
		}
		
		
		/// <summary>
		/// Allow nesting inside of the gridex control.
		/// </summary>
		/// <param name="msg"></param>
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			switch (msg.Msg)
			{
				case WM_MOUSEMOVE:
					if (suppressLayoutChanges)
					{
						DefWndProc(ref msg);
						return;
					}
					break;
				// Cursor messages always go to the grid's default procedure, so the grid's own
				// cursor is shown instead of the designer's.
				case WM_SETCURSOR:
					DefWndProc(ref msg);
					return;
				// Ends a forwarded drag: the flag is cleared, the grid receives the button-up, and
				// only then is the change reported through RaiseComponentChanged.
				case WM_LBUTTONUP:
					if (suppressLayoutChanges)
					{
						suppressLayoutChanges = false;
						DefWndProc(ref msg);
						RaiseComponentChanged();
						return;
					}
					else
						break;
				case WM_LBUTTONDOWN:
					// Any exception from the cast or hit test is swallowed and the click falls
					// through to the base designer.
					try
					{
						GridEX gridex = (GridEX)Control;

						// The hit test uses the current cursor position converted to grid client
						// coordinates, not the coordinates carried in the message.
						Point p = gridex.PointToClient(System.Windows.Forms.Cursor.Position);
						GridArea area = gridex.HitTest(p.X, p.Y);

						switch (area)
						{
							case GridArea.ColumnHeader:
							case GridArea.ColumnSetHeader:
							case GridArea.GroupByBoxHeader:
							case GridArea.ExpandBox:								
								DefWndProc(ref msg);
								suppressLayoutChanges = true;
								return;
							// Outside any grid area, a click is forwarded only if it lands on a
							// child control; otherwise it falls through to the base designer.
							case GridArea.None:
								Control childControlClicked = Control.GetChildAtPoint(p);
								if (childControlClicked == null)
									break;
								
								DefWndProc(ref msg);
								suppressLayoutChanges = true;
								return;
						}
					}
					catch{}
					break;
			}

			base.WndProc(ref msg);
		}

	}
}
