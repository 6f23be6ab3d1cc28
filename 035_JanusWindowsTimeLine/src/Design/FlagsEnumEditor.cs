/*
 * Edits a flags enum value in the property grid through a drop-down CheckedListBox with one entry
 * per enum value. EditValue records which values of the edited type act as None and All, then
 * fills and shows the list. Once the drop-down closes, it ORs the checked entries back into a
 * value of the same type. While the list is open, the ItemCheck handler uses the two recorded
 * values to keep None, All and the single flags consistent. DayOfWeek, ThemedArea, OwnerDrawnArea
 * and AllowItemDrag are the types for which a result is built.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;

using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;


namespace Janus.Windows.TimeLine.Design
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FlagsEnumEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Set by EditValue and read by checkListBox_ItemCheck. For a DayOfWeek value they are not
        /// set and keep whatever an earlier call left.
        /// </summary>
        private object allAreaNoneItem;
        private object allAreaItem;
        private IWindowsFormsEditorService editorService = null; //get local service

        public FlagsEnumEditor()
        {

        }

        private void FillItems(object obj, CheckedListBox checkListBox)
        {
            try
            {
                Type type = obj.GetType();
                
                // Items are added in Enum.GetValues order, so list index i always matches values
                // index i and SetItemChecked(i) marks the matching entry.
                Array values = Enum.GetValues(type);

                for (int i = 0; i < values.Length; i++)
                {
                    checkListBox.Items.Add(values.GetValue(i));
                    // The casts to int require an enum whose underlying type is int. Any other
                    // type throws, and the catch below shows the message, leaving the list partly
                    // filled.
                    if ((int)values.GetValue(i) != 0)
                    {
                        // A nonzero value is checked only when all of its bits are present: for a
                        // value of 6, entries 2 and 4 are checked and 1 is not.
                        if (((int)obj & (int)values.GetValue(i)) == (int)values.GetValue(i))
                        {
                            checkListBox.SetItemChecked(i, true);
                        }
                    }
                    else
                    {
                        // Every value contains the zero entry's bits, so the zero entry is checked
                        // only when the whole value is zero.
                        if ((int)obj == 0)
                        {
                            checkListBox.SetItemChecked(i, true);
                        }

                    }
                }
                checkListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;

            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            
        }


        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                if (context != null && context.Instance != null && provider != null)
                {
                    editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                   
                    if (editorService != null)
                    {
                        if (value.GetType() == typeof(ThemedArea))
                        {
                            this.allAreaNoneItem = ThemedArea.None;
                            this.allAreaItem = ThemedArea.All;
                        }
                        else if (value.GetType() == typeof(OwnerDrawnArea))
                        {
                            this.allAreaNoneItem = OwnerDrawnArea.None;
                            this.allAreaItem = OwnerDrawnArea.All;
                        }
                        else if (value.GetType() == typeof(AllowItemDrag))
                        {
                            this.allAreaNoneItem = AllowItemDrag.None;
                            this.allAreaItem = AllowItemDrag.All;
                        }

                        CheckedListBox checkListBox = new CheckedListBox();
                        checkListBox.CheckOnClick = true;
                        checkListBox.ItemCheck += new ItemCheckEventHandler(checkListBox_ItemCheck);
                        FillItems(value, checkListBox);
                        // DropDownControl returns only after the drop-down closes, so the checked
                        // state read below is the user's final choice.
                        editorService.DropDownControl(checkListBox);                        
                        if (value.GetType() == typeof(DayOfWeek))
                        {
                            DayOfWeek checkedValues = (DayOfWeek)0;
                            // If nothing is checked, the result is DayOfWeek.Monday because the
                            // loop adds nothing to it.
                            if (checkListBox.CheckedItems.Count == 0)
                                checkedValues = DayOfWeek.Monday;
                            for (int i = 0; i < checkListBox.CheckedItems.Count; i++)
                            {
                                checkedValues |= (DayOfWeek)checkListBox.CheckedItems[i];
                            }
                            value = checkedValues;
                        }
                        else if (value.GetType() == typeof(ThemedArea))
                        {
                            // For this type and the two below, an empty selection gives None.
                            ThemedArea checkedValues = ThemedArea.None;
                            for (int i = 0; i < checkListBox.CheckedItems.Count; i++)
                            {
                                checkedValues |= (ThemedArea)checkListBox.CheckedItems[i];
                            }
                            value = checkedValues;
                        }
                        else if (value.GetType() == typeof(AllowItemDrag))
                        {
                            AllowItemDrag checkedValues = AllowItemDrag.None;
                            for (int i = 0; i < checkListBox.CheckedItems.Count; i++)
                            {
                                checkedValues |= (AllowItemDrag)checkListBox.CheckedItems[i];
                            }
                            value = checkedValues;
                        }
                        else if (value.GetType() == typeof(OwnerDrawnArea))
                        {
                            OwnerDrawnArea checkedValues = OwnerDrawnArea.None;
                            for (int i = 0; i < checkListBox.CheckedItems.Count; i++)
                            {
                                checkedValues |= (OwnerDrawnArea)checkListBox.CheckedItems[i];
                            }
                            value = checkedValues;
                        }
                        checkListBox.Dispose();
                    }
                }
                return value;
            }
            catch(Exception ex)
            {
                // Any exception, including one from value.GetType() when value is null, shows its
                // message and makes the edited value null.
                MessageBox.Show(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Gets the editor style used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle">UITypeEditorStyle</see> value that indicates the style of editor used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"></see> method. If the <see cref="T:System.Drawing.Design.UITypeEditor">UITypeEditor</see> does not support this method, then <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see> will return <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.None"></see>.
        /// </returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Only a property with an instance gets the drop-down; otherwise the base style
            // applies.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// ItemCheck is raised before the clicked entry's state changes. e.NewValue is the state it
        /// is about to take, and that change is applied after this handler returns. The
        /// SetItemChecked calls here raise ItemCheck again for each entry they touch.
        /// </summary>
        private void checkListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox checkListBox = (CheckedListBox)sender;
            object item = checkListBox.Items[e.Index];
           
            // Only the three types with None and All entries get this coordination; DayOfWeek
            // entries toggle freely.
            if (item.GetType() == typeof(ThemedArea)
                || item.GetType() == typeof(AllowItemDrag)
                || item.GetType() == typeof(OwnerDrawnArea))
            {
                // Two items count as equal when TimeLineHelper.Compare returns 0.
                if (TimeLineHelper.Compare(this.allAreaItem, item, null) == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        // Checking All unchecks None and checks every other entry, leaving All
                        // itself to the pending change.
                        for (int i = 0; i < checkListBox.Items.Count; i++)
                        {

                            if (TimeLineHelper.Compare(checkListBox.Items[i], this.allAreaNoneItem, null) == 0)
                                checkListBox.SetItemChecked(i, false);
                            else if (TimeLineHelper.Compare(checkListBox.Items[i], this.allAreaItem, null) != 0)
                                checkListBox.SetItemChecked(i, true);
                        }
                    }
                }
                else if (TimeLineHelper.Compare(item, this.allAreaNoneItem ,null) == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        // Checking None unchecks every other entry.
                        for (int i = 0; i < checkListBox.Items.Count; i++)
                        {
                            if (TimeLineHelper.Compare(checkListBox.Items[i], this.allAreaNoneItem, null) != 0)
                                checkListBox.SetItemChecked(i, false);
                        }
                    }
                }
                else
                {
                    // Toggling a single flag clears the first and last entries. This relies on
                    // None being first, because Enum.GetValues sorts by value and zero comes
                    // first, and on All being the last, largest value.
                    checkListBox.SetItemChecked(0, false);
                    checkListBox.SetItemChecked(checkListBox.Items.Count - 1, false);
                }

            }

        }
    }
}
