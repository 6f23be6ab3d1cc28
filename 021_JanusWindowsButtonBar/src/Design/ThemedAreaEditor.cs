/*
 * Edits a ThemedArea or OwnerDrawnArea flags value in the property grid through a drop-down
 * CheckedListBox. EditValue records which members stand for None and All and fills the list
 * through Show, with one entry per enum member checked to match the current value. It opens the
 * list with the editor service and, once the list closes, ORs the checked entries into the new
 * value. While the list is open, OnCheckEvent keeps the None and All entries consistent with the
 * others by reading the fields that EditValue set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
namespace Janus.Windows.ButtonBar.Design
{
    /// <summary>
    /// Designer ThemedArea UI-Type-Editor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    internal class ThemedAreaEditor : UITypeEditor
    {
        /// <summary>
        /// Taken from the provider on each EditValue call; when the host offers no such service,
        /// the value is returned unchanged.
        /// </summary>
        private IWindowsFormsEditorService Edsvc;

        /// <summary>
        /// Boxed None and All members of whichever enum is being edited. OnCheckEvent compares list
        /// items against them, so EditValue must set them before the list is filled and shown.
        /// </summary>
        private object allAreaFlags, nullAreaFlags;

        ///<inheritdoc/>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            // Without a context, an instance or a provider, nothing is edited and the incoming
            // value is returned as it came in.
            if (context != null && context.Instance != null && provider != null)
            {
                Edsvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                # region Editing Recources

                if (Edsvc != null)
                {
                    if (value.GetType() == typeof(ThemedArea))
                    {
                        this.nullAreaFlags = ThemedArea.None;
                        this.allAreaFlags = ThemedArea.All;
                    }
                    else if (value.GetType() == typeof(OwnerDrawnArea))
                    {
                        this.nullAreaFlags = OwnerDrawnArea.None;
                        this.allAreaFlags = OwnerDrawnArea.All;
                    }

                    CheckedListBox clbCheckedListBox = new CheckedListBox();
                    // With CheckOnClick, a single click toggles an entry instead of first
                    // selecting it.
                    clbCheckedListBox.CheckOnClick = true;
                    // The handler is attached before Show runs, so it also fires for each check
                    // that Show sets while filling the list.
                    clbCheckedListBox.ItemCheck += new ItemCheckEventHandler(OnCheckEvent);

                    this.Show(value, clbCheckedListBox);


                    // Displays a drop down control for selecting flags as value instead of a modal UI dialog.
                    Edsvc.DropDownControl(clbCheckedListBox);

                    // DropDownControl returns once the drop-down closes. The value is then rebuilt
                    // from scratch by ORing every checked entry, so a checked None adds nothing
                    // and a list with nothing checked yields None.
                    if (value.GetType() == typeof(ThemedArea))
                    {
                        ThemedArea tempFlags = ThemedArea.None;
                        for (int i = 0; i < clbCheckedListBox.CheckedItems.Count; i++)
                        {
                            tempFlags |= (ThemedArea)clbCheckedListBox.CheckedItems[i];
                        }
                        value = tempFlags;
                    }
                    else if (value.GetType() == typeof(OwnerDrawnArea))
                    {
                        OwnerDrawnArea tempFlags = OwnerDrawnArea.None;
                        for (int i = 0; i < clbCheckedListBox.CheckedItems.Count; i++)
                        {
                            tempFlags |= (OwnerDrawnArea)clbCheckedListBox.CheckedItems[i];
                        }
                        value = tempFlags;
                    }
                }
                #endregion
            }
            // Returns the rebuilt flags, or the original value when no editing took place.
            return value;
        }

        /// <summary>
        /// Overrides <see cref="P:System.Drawing.Design.UITypeEditor.GetEditStyle">UITypeEditor.GetEditStyle</see>.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext" /> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle" /> value that indicates the style of editor used by <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)">EditValue</see>. If the <see cref="T:System.Drawing.Design.UITypeEditor" /> does not support this method, <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle">GetEditStyle</see> will return <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.None" />.
        /// </returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                // A drop-down arrow is offered only when there is an instance to edit.
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Shows the enumeration parmeters in a CheckedListBox Control.
        /// </summary>
        /// <param name="val">The enumerted type.</param>
        /// <param name="clbCheckedListBox">The used Control.</param>
        private void Show(object val, CheckedListBox clbCheckedListBox)
        {
            // Adds every member of the value's enum type in Enum.GetValues order, so list index i
            // matches member i, which SetItemChecked depends on.
            Type tpEnumType = val.GetType();
            Array arValues = Enum.GetValues(tpEnumType);
            for (int i = 0; i < arValues.Length; i++)
            {
                clbCheckedListBox.Items.Add(arValues.GetValue(i));
                // A nonzero member is checked when all of its bits are in the value. For example,
                // with a value of 5, a member 4 is checked (5 & 4 == 4) but a member 2 is not (5 &
                // 2 == 0).
                if ((int)arValues.GetValue(i) != 0)
                {
                    if (((int)val & (int)arValues.GetValue(i)) == (int)arValues.GetValue(i))
                    {
                        clbCheckedListBox.SetItemChecked(i, true);
                    }
                }
                else
                {
                    // The zero member has no bits to test, so it is checked only when the whole
                    // value is zero.
                    if ((int)val == 0)
                    {
                        clbCheckedListBox.SetItemChecked(i, true);
                    }
                }
            }
            clbCheckedListBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        /// <summary>
        /// Occurs when item state changes.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An <see cref="System.Windows.Forms.ItemCheckEventArgs"/> that contains the event data.</param>
        private void OnCheckEvent(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox clbCheckedListBox = (CheckedListBox)sender;
            Object vl = clbCheckedListBox.Items[e.Index];
            // Checking the All entry checks every other entry and unchecks None; unchecking All
            // leaves the rest as they are.
            if (Comparer.Default.Compare(allAreaFlags, vl) == 0)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    for (int i = 0; i < clbCheckedListBox.Items.Count; i++)
                    {
                        if (Comparer.Default.Compare(clbCheckedListBox.Items[i], nullAreaFlags) == 0)
                        {
                            clbCheckedListBox.SetItemChecked(i, false);
                        }
                        else if (Comparer.Default.Compare(clbCheckedListBox.Items[i], allAreaFlags) != 0)
                        {
                            clbCheckedListBox.SetItemChecked(i, true);
                        }
                    }
                }
            }
            else if (Comparer.Default.Compare(vl, nullAreaFlags) == 0)
            {
                // Checking None unchecks every other entry, including All; unchecking None changes
                // nothing else.
                if (e.NewValue == CheckState.Checked)
                {
                    for (int i = 0; i < clbCheckedListBox.Items.Count; i++)
                    {
                        if (Comparer.Default.Compare(clbCheckedListBox.Items[i], nullAreaFlags) != 0)
                        {
                            clbCheckedListBox.SetItemChecked(i, false);
                        }
                    }
                }
            }
            else
            {
                // Toggling any other entry unchecks the first and last entries of the list, which
                // Show added in ascending value order.
                clbCheckedListBox.SetItemChecked(0, false);
                clbCheckedListBox.SetItemChecked(clbCheckedListBox.Items.Count - 1, false);
            }
        }
    }
}
