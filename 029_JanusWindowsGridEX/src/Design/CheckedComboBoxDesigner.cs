/*
 * Gives a CheckedComboBox two designer verbs. One edits the control's DropDownList and, on OK,
 * reports the whole control as changed through IComponentChangeService. The other passes the
 * control to a BRARORA dialog and, on OK, raises a changing/changed pair. Snap lines and
 * new-component setup come from EditBaseDesigner.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design.Designer;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design
{
    public class CheckedComboBoxDesigner : EditBaseDesigner
    {
        public CheckedComboBoxDesigner()
        {
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Array order sets verb order: the BRARORA dialog first, the drop-down list editor
                // second. A new collection is built on every read.
                DesignerVerb[] verbs = new DesignerVerb[2];
                verbs[0] = new DesignerVerb("", new EventHandler(this.OnDesignerVerb));
                verbs[1] = new DesignerVerb("", new EventHandler(this.OnDropDownListVerb));
                return new DesignerVerbCollection(verbs);
            }
        }

        private void OnDropDownListVerb(object sender, EventArgs e)
        {
            if (this.Control is CheckedComboBox)
            {
                CheckedComboBox comboBox = (CheckedComboBox)this.Control;
                DropDownDesigner editor = new DropDownDesigner();
                // Only an OK result leads to a change notification; any other result sends none.
                if (editor.ShowEditor(comboBox.DropDownList, this.Control.Container) == DialogResult.OK)
                {
                    IComponentChangeService changeService = (IComponentChangeService)this.Control.Site.GetService(typeof(IComponentChangeService));
                    if (changeService != null)
                    {
                        // A null member and null values report the control as changed as a whole
                        // rather than one property.
                        changeService.OnComponentChanged(this.Control, null, null, null);
                    }
                }
            }
        }

        private void OnDesignerVerb(object sender, EventArgs e)
        {
            BRARORA designer = new BRARORA();
            CheckedComboBox comboBox = (CheckedComboBox)this.Control;
            designer.ShowDesigner(comboBox);
            if (designer.DialogResult == DialogResult.OK)
            {
                this.NotifyLayoutChanged();
            }
        }

        private void NotifyLayoutChanged()
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(this)[""];
            // Changing must precede Changed so listeners such as undo can record the state before
            // the change.
            this.RaiseComponentChanging(property);
            this.RaiseComponentChanged(property, null, "");
        }
    }
}
