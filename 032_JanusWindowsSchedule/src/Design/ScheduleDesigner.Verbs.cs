/*
 * Supplies the Schedule designer with three designer verbs, each wired to a handler that works on
 * the designed Control as a Schedule. The edit and field-retrieval handlers end by calling
 * Refresh, which raises component-changing and component-changed notifications so the designer
 * host records the Schedule as modified.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using Janus.Windows.Schedule;


namespace Janus.Windows.Schedule.Design {
	public partial class ScheduleDesigner {
			
		#region Constructors

		public ScheduleDesigner() {}

		#endregion
		#region Overridden components
		public override DesignerVerbCollection Verbs {
			get {
				DesignerVerb[] verbs = new DesignerVerb[]{
						new DesignerVerb(a.bck("ᒼᓌᓑᓎᓍᓞᓕᓎᒉᒭᓎᓜᓒᓐᓗᓎᓛᒗᒗᒗ"), new EventHandler(Edit)),
						new DesignerVerb(a.bck("ᒻᓎᓝᓛᓒᓎᓟᓎᒉᒯᓒᓎᓕᓍᓜ"), new EventHandler(Refresh_Click)),
						new DesignerVerb(a.bck("ᒪᓋᓘᓞᓝ"), new EventHandler(Import))
					};
				return new DesignerVerbCollection(verbs);
			}
		}

		#endregion
		#region Events handlers

		private void Refresh_Click(object sender, EventArgs e) {
			if (Control is Schedule) {
				Schedule schedule = (Schedule)Control;
				// Asks only when fields already exist; with none, retrieval runs at once.
				if (schedule.Fields.Count > 0 && MessageBox.Show(a.bck("ᒽᓑᓒᓜᒉᓘᓙᓎᓛᓊᓝᓒᓘᓗᒉᓠᓒᓕᓕᒉᓘᓟᓎᓛᓠᓛᓒᓝᓎᒉᓝᓑᓎᒉᓏᓒᓎᓕᓍᓜᒉᓢᓘᓞᒉᓌᓞᓛᓛᓎᓗᓝᓕᓢᒉᓑᓊᓟᓎᒗᑳᒭᓘᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᓝᓘᒉᓌᓘᓗᓝᓒᓗᓞᓎᒨ"), a.bck("ᒳᓊᓗᓞᓜᒉᒼᓌᓑᓎᓍᓞᓕᓎᒉᒬᓘᓗᓝᓛᓘᓕ"),
					MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) {
					return;
				}
				schedule.RetrieveFields();
				Refresh();
			}
		}

		private void Import(object sender, EventArgs e) {
			new LayoutFileImporter().Import((Schedule)Control);
		}
		#endregion
		#region Private methods

		private void Edit(object sender, EventArgs e) {
			try {
				JNSN dlg=new JNSN();
				dlg.EditSchedule((Schedule)Control);
				// Refresh runs only when the dialog closed with OK; any exception from the dialog
				// is shown in a message box instead.
				if(dlg.DialogResult == DialogResult.OK) {
					Refresh();
				}
				dlg.Dispose();
			}
			catch(Exception ex) {
				MessageBox.Show(ex.ToString());
			}
		}
        
		private void Refresh() {
			// The property is looked up by name on the designed control.
			PropertyDescriptor propDescriptor = TypeDescriptor.GetProperties(Control)[a.bck("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ")];
			RaiseComponentChanging(propDescriptor);
			// Old value Color.Empty and new value the current BackColor; the property itself is
			// never set, the pair only marks the component changed.
			RaiseComponentChanged(propDescriptor, Color.Empty, Control.BackColor);
		}
		#endregion
	
	}
}
