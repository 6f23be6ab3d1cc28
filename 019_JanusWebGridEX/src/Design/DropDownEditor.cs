/*
 * Shows a design-time drop-down list for a grid column and returns the drop-down object the user
 * picks, or null for "(None)". EditValue gets the Windows Forms editor service and builds a
 * ListBox through AddKey. It shows the list with DropDownControl and reads the selection back once
 * the list closes. The service is stored in a field so the list's mouse-up handler can close the
 * drop-down that EditValue opened.
 */
namespace Janus.Web.GridEX.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class DropDownEditor : UITypeEditor
    {
        /// <summary>
        /// Set on each EditValue call and read by DropDown_MouseUp, which runs while
        /// DropDownControl is still showing the list.
        /// </summary>
        private IWindowsFormsEditorService editorService;
        

        public DropDownEditor()
        {
        }

        /// <summary>
        /// Adds one entry per drop-down of the column's grid, shown by its Key, then a "(None)"
        /// entry whose object is null, and preselects the column's current drop-down. Example:
        /// drop-downs A and B with the column using B gives A, B, (None) with index 1 selected;
        /// with no grid, or no match, j stays -1 and "(None)" is selected.
        /// </summary>
        private void AddKey(GridEXColumn col, ListBox box)
        {
            GridEX gex = col.GridEX;
            int j = -1;
            if (gex != null)
            {
                foreach (GridEXDropDown drop in gex.DropDowns)
                {
                    box.Items.Add(new EditorListItem(drop, drop.Key));
                    if (drop == col.DropDown)
                    {
                        j = box.Items.Count - 1;
                    }
                }
            }
            // Added after the loop, so "(None)" is always present and always last, even when the
            // column has no grid.
            box.Items.Add(new EditorListItem(null, "(None)"));
            if (j == -1)
            {
                box.SelectedIndex = box.Items.Count - 1;
            }
            else
            {
                box.SelectedIndex = j;
            }
            box.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Works only when the context has an instance and the provider supplies the editor
        /// service; otherwise the incoming value is returned unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (((context != null) && (context.Instance != null)) && (provider != null))
            {
                this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.editorService != null)
                {
                    ListBox box = new ListBox();
                    box.MouseUp += new MouseEventHandler(this.DropDown_MouseUp);
                    this.AddKey((GridEXColumn)context.Instance, box);
                    // DropDownControl returns only after the drop-down closes, so the selection
                    // read next is the final one; closing without a click leaves the preselected
                    // item.
                    this.editorService.DropDownControl(box);
                    // SelectedItem is set here because AddKey always selects an index.
                    value = ((EditorListItem)box.SelectedItem).Object;
                }
            }

            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        

        /// <summary>
        /// Runs after the click has changed the selection, so closing here commits the clicked
        /// item.
        /// </summary>
        private void DropDown_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.editorService != null)
            {
                this.editorService.CloseDropDown();
            }
        }
    }
}
