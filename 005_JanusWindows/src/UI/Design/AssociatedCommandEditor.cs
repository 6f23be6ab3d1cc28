/*
 * Offers a drop-down list for choosing a key from the Commands of the context menu attached to the
 * UIButton being edited. EditValue finds the owning object, builds a ListBox through
 * SetEditorProps and shows it through the editor service. When a mouse-up closes the drop-down,
 * the selected entry's Object is returned as the new value. The service is kept in a field so the
 * mouse-up handler can reach it.
 */
namespace Janus.Windows.UI.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Janus.Windows.EditControls;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class AssociatedCommandEditor : UITypeEditor
    {
        /// <summary>
        /// Set on every EditValue call and read by OnListBoxMouseUp; it stays null until a provider
        /// supplies the service.
        /// </summary>
        private IWindowsFormsEditorService editorService = null;

        protected virtual void SetEditorProps(UIContextMenu ctMenu, string key, ListBox editor)
        {
            // Holds the index of the entry that matches key; -1 means nothing matched, and then
            // the first entry is selected.
            int num = -1;
            // This first entry is added even when ctMenu is null, so the list always has an item
            // to select.
            editor.Items.Add(new NamedObject(b.a(""), b.a("ᒑᓗᓘᓗᓎᒒ")));
            if (ctMenu != null)
            {
                CultureInfo invariantCulture = CultureInfo.InvariantCulture;
                foreach (UICommand command in ctMenu.Commands)
                {
                    editor.Items.Add(new NamedObject(command.Key, command.Key));
                    // The comparison ignores case under the invariant culture, so key "save"
                    // matches command key "SAVE"; if several commands match, num is overwritten
                    // and the last one is selected.
                    if (string.Compare(key, command.Key, true, invariantCulture) == 0)
                    {
                        num = editor.Items.Count - 1;
                    }
                }
            }
            if (num == -1)
            {
                editor.SelectedIndex = 0;
            }
            else
            {
                editor.SelectedIndex = num;
            }
            editor.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context instance, a provider or the editor service, value comes back
            // unchanged.
            if (((context != null) && (context.Instance != null)) && (provider != null))
            {
                this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.editorService != null)
                {
                    UIContextMenu dropDownContextMenu = null;
                    object owner = null;
                    // A custom type descriptor can stand in for the real object, so it is asked
                    // for the property owner; otherwise the instance is the owner.
                    if (context.Instance is ICustomTypeDescriptor)
                    {
                        owner = ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
                    }
                    else
                    {
                        owner = context.Instance;
                    }
                    // For any owner other than a UIButton the menu stays null, and the list holds
                    // only the first entry.
                    if (owner is UIButton)
                    {
                        dropDownContextMenu = ((UIButton)owner).DropDownContextMenu;
                    }
                    ListBox component = new ListBox();
                    component.MouseUp += new MouseEventHandler(this.OnListBoxMouseUp);
                    this.SetEditorProps(dropDownContextMenu, (string)value, component);
                    // This call blocks until the drop-down closes.
                    this.editorService.DropDownControl(component);
                    // The selection left when the drop-down closes becomes the result, even if the
                    // user dismissed it; a key matching no command therefore comes back as the
                    // first entry's Object.
                    value = ((NamedObject)component.SelectedItem).Object;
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
        /// Any mouse-up closes the list, so one click both selects an entry and commits it.
        /// </summary>
        private void OnListBoxMouseUp(object sender, MouseEventArgs e)
        {
            if (this.editorService != null)
            {
                this.editorService.CloseDropDown();
            }
        }
    }
}
