/*
 * Provides the design-time behaviour of the ButtonBar control. It offers verbs for managing
 * groups, auto formatting, adding a group or item and showing an about box. It also turns
 * left-button releases on the design surface into group selection and scrolling. The group and
 * item verbs end by calling Update, which reports a change of the Groups property through the
 * component change service so the host records the edit. New groups and items get keys from
 * HelperFunctions.GetUniqueKey, checked against the existing groups or the listed items.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing;

using Janus.Windows.ButtonBar;

namespace Janus.Windows.ButtonBar.Design
{
	/// <summary>
	/// Designer to support the ButtonBar Control.
	/// </summary>
	public class ButtonBarDesigner : ParentControlDesigner
	{
		/// <summary>
		/// Initializes a new instance of the Janus.Windows.ButtonBar.Design.ButtonBarDesigner class.
		/// </summary>
		public ButtonBarDesigner()
		{
		}
		/// <remarks />
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Drag and drop is enabled so controls can be dropped onto the bar, while the
			// positioning grid stays hidden on this surface.
			this.EnableDragDrop(true);
			DrawGrid = false;
		}

		/// <remarks />
		public override bool CanParent(System.Windows.Forms.Control control)
		{
			// The check compares exact types, so only a ButtonBarContainerControl itself can be
			// parented here and a type derived from it is refused.
			if (control.GetType().Equals(typeof(ButtonBarContainerControl)))
				return true;
			else
				return false;
		}

		/// <remarks />
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerb[] verbs =
					new DesignerVerb[] 
					{
						new DesignerVerb("Manage Groups...", new EventHandler(OnAddGroups)),
						new DesignerVerb("Auto Format...", new EventHandler(OnAutoFormat)),
						new DesignerVerb("Add Group", new EventHandler(OnAddGroup)),
						new DesignerVerb("Add Item", new EventHandler(OnAddItem)),
						new DesignerVerb("About", new EventHandler(OnAbout))
					};
				return new DesignerVerbCollection(verbs);
			}
		}

		private void OnAbout(object sender, EventArgs e)
		{
			BarAboutBoxDialog frm = new BarAboutBoxDialog();
			frm.BuildAbout((ButtonBar)Control);
		}

		private void OnAddGroups(object sender, EventArgs e)
		{
			GroupsDesigner d = new GroupsDesigner();
			d.ButtonBar = (ButtonBar)Control;
			d.ShowDialog();
			if (d.DialogResult == DialogResult.OK)
				Update();
		}

		private void Update()
		{
			// Passing null old and new values only signals that Groups changed, which lets the
			// host mark the form modified and regenerate its code.
			PropertyDescriptor pd =
				TypeDescriptor.GetProperties(this.Control)["Groups"];
			IComponentChangeService cs = 
				(IComponentChangeService)Control.Site.GetService(typeof(IComponentChangeService));
			if (cs != null)
				cs.OnComponentChanged(this.Control, pd, null, null);

		}

		private void OnAddItem(object sender, EventArgs e)
		{
			ButtonBar parent = (ButtonBar)Control;

			// With no selected group the item has nowhere to go, so a group is added first and the
			// item then goes into whatever SelectedGroup is after that call.
			if (parent.SelectedGroup == null)
				OnAddGroup(null, null);

			ButtonBarItem item = new ButtonBarItem("Button");

			ArrayList items = new ArrayList(parent.ItemsPanel.Items.Count);
			foreach (ButtonBarItem li in parent.ItemsPanel.Items)
			{
				items.Add(li);
			}
			// The key starts from the base "Button" with counter 1 and is checked only against the
			// items listed in parent.ItemsPanel.Items.
			item.Key = HelperFunctions.GetUniqueKey(typeof(ButtonBarItem), "Button", 1, items);

			parent.SelectedGroup.Items.Add(item);

			Update();
		}

		private void OnAddGroup(object sender, EventArgs e)
		{
			ButtonBar parent = (ButtonBar)Control;
			ButtonBarGroup group = new ButtonBarGroup("Group");

			ArrayList values = new ArrayList(parent.Groups.Count);
			foreach (ButtonBarGroup li in parent.Groups)
			{
				values.Add(li);
			}
			group.Key = HelperFunctions.GetUniqueKey(typeof(ButtonBarGroup), "Group", 1, values);

			parent.Groups.Add(group);

			Update();
		}

		private void OnAutoFormat(object sender, EventArgs e)
		{
			AutoFormatDialog dlg = new AutoFormatDialog();
			dlg.ButtonBar = (ButtonBar)Control;
			dlg.ShowDialog();
			if (dlg.DialogResult == DialogResult.OK)
			{
				PropertyDescriptor pd =
					TypeDescriptor.GetProperties(this)["BackColor"];
				// The changing and changed notifications around the dialog's edits let the host
				// record them, with Color.Empty given as the old value.
				RaiseComponentChanging(pd);
				RaiseComponentChanged(pd, Color.Empty, ((ButtonBar)Control).BackColor);
			}
		}
		/// <remarks />
		protected override void WndProc(ref System.Windows.Forms.Message msg)
		{
			switch (msg.Msg)
			{

				case 0x202:
					// WM_LBUTTONUP
					ButtonBar button = ((ButtonBar)(this.Control));
					// Cursor.Position is in screen coordinates, so it is mapped into the bar's
					// client area before any bounds are tested.
					Point cursorPos = button.PointToClient(Cursor.Position);
					// Every header is tested without stopping at a match, so if headers
					// overlapped, the last matching group would end up selected.
					foreach (ButtonBarGroup group in button.Groups)
					{
						Rectangle groupR = group.GetHeaderBounds();
						if (groupR.Contains(cursorPos))
							button.SelectedGroup = group;
					}

					// The scroll buttons act only while IsActive reports true, and any exception
					// here is dropped so the message still reaches base.WndProc.
					try
					{
						Rectangle nextR = button.nextButton.Bounds;
						if (nextR.Contains(cursorPos) && button.nextButton.IsActive())
						{
							button.ScrollNext();
						}

						if (button.previousButton.Bounds.Contains(cursorPos) && button.previousButton.IsActive())
						{
							button.ScrollPrevious();
						}
					}
					catch { }

					break;
			}
			// let base Processing
			base.WndProc(ref msg);

		}
	}
}
