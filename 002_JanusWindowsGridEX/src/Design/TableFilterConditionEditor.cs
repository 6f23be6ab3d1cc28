namespace Janus.Windows.GridEX.Design {
    using System;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Reflection;

    public class TableFilterConditionEditor : UITypeEditor {
        // Fields
        private IWindowsFormsEditorService srv = null;

        // Methods
        public TableFilterConditionEditor() {
        }

        private void FillList(GridEXTable table, IFilterCondition condition, ListBox list) {
            list.DisplayMember = "Descr";
            list.Items.Add(new GridEXValueListItem(null, "<Nessun filtro>"));
            list.Items.Add(new GridEXValueListItem(new object(), "<Definito dall'utente>..."));
            if (table.FilterCondition is GridEXFilterCondition) {
                list.SelectedIndex = 1;
            } else if (table.FilterCondition == null) {
                list.SelectedIndex = 0;
            }
            foreach (GridEXStoredFilter filter in table.StoredFilters) {
                list.Items.Add(new GridEXValueListItem(filter, string.Concat(new object[] { "[", table.StoredFilters.IndexOf(filter), "] ", ((Janus.Data.IJanusStoredFilter)filter).Key, "" })));
                if (table.FilterCondition == filter) {
                    list.SelectedIndex = list.Items.Count - 1;
                }
            }
            list.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            if (((context != null) && (context.Instance != null)) && (provider != null)) {
                try {
                    this.srv = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
                    if (this.srv != null) {
                        GridEXTable instance = (GridEXTable) context.Instance;
                        ListBox box = new ListBox();
                        box.MouseUp += new MouseEventHandler(this.list_MouseUp);
                        this.FillList(instance, instance.FilterCondition, box);
                        this.srv.DropDownControl(box);
                        if (box.SelectedIndex == 1) {
                            JNSFE dialog = new JNSFE();
                            dialog.Text = "Modifica filtro di tabella";
                            dialog.Table = instance;
                            if (instance.FilterCondition is GridEXFilterCondition) {
                                dialog.FilterCondition = (GridEXFilterCondition)((GridEXFilterCondition)instance.FilterCondition).Clone();
                            } else {
                                dialog.FilterCondition = new GridEXFilterCondition();
                            }
                            if (this.srv.ShowDialog(dialog) == DialogResult.OK) {
                                value = dialog.FilterCondition;
                            }
                            dialog.Dispose();
                        } else {
                            value = ((GridEXValueListItem)box.SelectedItem).Value;
                        }
                    }
                } catch (Exception exception) {
                    MessageBox.Show(exception.ToString());
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            if ((context != null) && (context.Instance != null)) {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        private void list_MouseUp(object sender, MouseEventArgs e) {
            if (this.srv != null) {
                this.srv.CloseDropDown();
            }
        }
    }
}
