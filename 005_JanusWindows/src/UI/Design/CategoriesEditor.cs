/*
 * Offers a drop-down list for picking a UICommand's category from its CommandManager's Categories.
 * EditValue works only when the edited instance is a UICommand. It fills a ListBox through
 * SetEditorProps, shows it through the editor service, and returns the selected entry's Object
 * after the drop-down closes; a mouse-up in the list closes it. Unlike AssociatedCommandEditor,
 * the entries hold the category objects themselves, matched with ==.
 */
namespace Janus.Windows.UI.Design
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Janus.Windows.EditControls;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class CategoriesEditor : UITypeEditor
    {
        private IWindowsFormsEditorService editorService = null;

        protected virtual void SetEditorProps(UICommandManager manager, UICommandCategory categoryValue, ListBox editor)
        {
            // Item height is the font height, truncated, plus 4 pixels; a font height of 13.6
            // gives 13 + 4 = 17.
            editor.ItemHeight = (int)editor.Font.GetHeight() + 4;
            int num = -1;
            // The null-valued first entry lets the user clear the category; it is also selected
            // when the current value is null or is not in the manager.
            editor.Items.Add(new NamedObject(null, b.a("ᒑᓗᓘᓗᓎᒒ")));
            if (manager != null)
            {
                for (int i = 0; i < manager.Categories.Count; i++)
                {
                    UICommandCategory category = manager.Categories[i];
                    editor.Items.Add(new NamedObject(category, category.CategoryName));
                    if (categoryValue == category)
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
            if (((context != null) && (context.Instance != null)) && (provider != null))
            {
                this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.editorService != null)
                {
                    UICommandManager commandManager = null;
                    // Any instance other than a UICommand gets value back unchanged, and no list
                    // is shown.
                    if (context.Instance is UICommand)
                    {
                        commandManager = ((UICommand)context.Instance).CommandManager;
                    }
                    else
                    {
                        return value;
                    }
                    ListBox component = new ListBox();
                    component.MouseUp += new MouseEventHandler(this.OnListBoxMouseUp);
                    // value must be null or a UICommandCategory, since the cast throws for any
                    // other type.
                    this.SetEditorProps(commandManager, (UICommandCategory)value, component);
                    this.editorService.DropDownControl(component);
                    // If nothing is selected once the list closes, null is returned and the
                    // category is cleared.
                    if (component.SelectedItem != null)
                    {
                        value = ((NamedObject)component.SelectedItem).Object;
                    }
                    else
                    {
                        return null;
                    }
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
        /// A single click both picks an entry and closes the drop-down, which ends the blocking
        /// DropDownControl call.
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
