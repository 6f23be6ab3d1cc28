/*
 * Design-time support for MultiColumnCombo, with two editor verbs: one edits the combo's own
 * columns, the other the columns of its DropDownList. When an editor closes with OK, each path
 * reports the change to the designer host.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Design.Designer;

namespace Janus.Windows.GridEX.Design
{
	public class MultiColumnComboDesigner : EditBaseDesigner 
	{
		#region Constructors 

		public MultiColumnComboDesigner() : base()
		{
		}

		#endregion

		#region Private Methods 

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// A new collection is built on every read of Verbs, so the verbs keep no state
				// between reads.
				DesignerVerb[] verbs = new DesignerVerb[]
					{
						new DesignerVerb("Add/Remove Columns ...", new EventHandler(DesignerAddRemoveColumns)),
						new DesignerVerb("Add or Remove Columns to Drop Down List ...", new EventHandler(this.DesignerAddRemoveColumnsCombolist))
					};

				return new DesignerVerbCollection(verbs);
			}
		}

		private void DesignerAddRemoveColumnsCombolist(object sender, EventArgs e)
		{
			// The type check makes this verb do nothing when the designed control is not a
			// MultiColumnCombo.
			if (Control is MultiColumnCombo)
			{
				MultiColumnCombo mc = (MultiColumnCombo)Control;
				DropDownDesigner frm = new DropDownDesigner();
				if (frm.ShowEditor(mc.DropDownList, (Control.Container))== System.Windows.Forms.DialogResult.OK)
				{
					IComponentChangeService service = (IComponentChangeService)Control.Site.GetService(typeof(IComponentChangeService));
					if (service != null)
					{
						// Passing null member and values reports the whole control as changed
						// rather than one property.
						service.OnComponentChanged(Control, null, null, null);
					}
				}
			}
		}

		private void DesignerAddRemoveColumns(object sender, EventArgs e)
		{
			AddRemoveColumns();
		}

		private void AddRemoveColumns()
		{
			// Show the Column Editor.
			BRARORA frmEdit = new BRARORA();
			// This cast is unchecked, so the designed control must be a MultiColumnCombo.
			MultiColumnCombo combo = (MultiColumnCombo)Control;

			frmEdit.EditColumns(combo);
			if (frmEdit.DialogResult == System.Windows.Forms.DialogResult.OK)
			{
				OnColumnsCollectionChanged();
			}
		}
		
		private void OnColumnsCollectionChanged()
		{
			// The descriptor is looked up on this designer object, not the control; Changing is
			// raised before Changed.
			PropertyDescriptor member = TypeDescriptor.GetProperties(this)["RootTable"];
			RaiseComponentChanging(member);

			RaiseComponentChanged(member,null,"");
		}
		#endregion
	}
}
