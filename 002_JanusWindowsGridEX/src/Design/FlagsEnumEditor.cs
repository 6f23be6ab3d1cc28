/*
 * Drop-down editor for the same three flags enums. EditValue fills a CheckedListBox with every
 * member, checking those whose bits the current value contains, and shows it through the editor
 * service. When the drop-down closes, it ORs the checked members into the result. The fields
 * noneValue and allValue are set per call from the value's type and read by clb_ItemCheck, which
 * keeps the None and All entries consistent with the others.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Janus.Windows.GridEX.Internal;


namespace Janus.Windows.GridEX.Design
{
    /// <summary>
    /// This class allows you to create your own dialog editor for the flags-enumerated properties.
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class FlagsEnumEditor : UITypeEditor
	{
        #region FlagsEnumEditor Private Members

        /// <summary>
        /// The zero member of the enum being edited; checking its entry clears all the others.
        /// </summary>
        private object noneValue;
        /// <summary>
        /// The All member, or null for GridEXOwnerDrawnArea so that no entry gets All handling for
        /// that type.
        /// </summary>
        private object allValue;
        private IWindowsFormsEditorService edSvc = null;
        #endregion

        #region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FlagsEnumEditor"/> class.
		/// </summary>
        public FlagsEnumEditor()
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds members in Enum.GetValues order, so item positions equal array positions and
        /// SetItemChecked(i) targets the member just added. A nonzero member is checked when all
        /// its bits are in value, and the zero member only when value is 0. Example: with A=1, B=2
        /// and All=3, value 1 checks only A, while value 3 checks A, B and All.
        /// </summary>
        private void initCheckListBox(object value, CheckedListBox clb)
        {
            Type t = value.GetType();
            Array arr = Enum.GetValues(t);
            for (int i = 0; i < arr.Length; i++)
            {
                clb.Items.Add(arr.GetValue(i));
                // The (int) unboxing casts require enums whose underlying type is int.
                if ((int)arr.GetValue(i) != 0)
                {
                    if (((int)value & (int)arr.GetValue(i)) == (int)arr.GetValue(i))
                        clb.SetItemChecked(i, true);
                }
                else if ((int)value == 0)
                    clb.SetItemChecked(i, true);
            }
            clb.BorderStyle = BorderStyle.None;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                // With no editor service available, the value is returned unchanged.
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
               
                if (edSvc != null)
                {
                    if(value.GetType() == typeof (ColumnOwnerDrawnMode))
                    {
                        noneValue = ColumnOwnerDrawnMode.None;
                        allValue = ColumnOwnerDrawnMode.All;
                    }
                    else  if(value.GetType() == typeof (GridEXOwnerDrawnArea))
                    {
                        noneValue = GridEXOwnerDrawnArea.None;
                        allValue = null;
                    }
                    else if(value.GetType() == typeof (ThemedArea))
                    {
                        noneValue = ThemedArea.None;
                        allValue = ThemedArea.All;
                    }
                    
                    CheckedListBox clb = new CheckedListBox();
                    clb.CheckOnClick = true;
                    initCheckListBox(value,clb);
                    // The handler is attached after the initial checks, so filling the list does
                    // not trigger the None/All rules.
                    clb.ItemCheck += new ItemCheckEventHandler(clb_ItemCheck);

                    // Blocks until the user closes the drop-down.
                    edSvc.DropDownControl(clb);
                    if (value.GetType() == typeof(ColumnOwnerDrawnMode))
                    {
                        // Starts from None and ORs in each checked member. With nothing checked
                        // the result is None; checking A and B gives 3, and a checked All only
                        // adds bits its parts already set.
                        ColumnOwnerDrawnMode result = ColumnOwnerDrawnMode.None;
                        for (int i = 0; i < clb.CheckedItems.Count; i++)
                        {
                            result |= (ColumnOwnerDrawnMode)clb.CheckedItems[i];
                        }
                        value = result;
                    } 
                    else
                    if (value.GetType() == typeof(GridEXOwnerDrawnArea))
                    {
                        GridEXOwnerDrawnArea result = GridEXOwnerDrawnArea.None;
                        for (int i = 0; i < clb.CheckedItems.Count; i++)
                        {
                            result |= (GridEXOwnerDrawnArea)clb.CheckedItems[i];
                        }
                        value = result;
                    }
                    else if (value.GetType() == typeof(ThemedArea))
                    {
                        ThemedArea result = ThemedArea.None;
                        for (int i = 0; i < clb.CheckedItems.Count; i++)
                        {
                            result |= (ThemedArea)clb.CheckedItems[i];
                        }
                        value = result;
                    }
                    // Detached before disposal so no handler remains attached to the discarded
                    // list.
                    clb.ItemCheck -= new ItemCheckEventHandler(clb_ItemCheck);
                    clb.Dispose();
                }
            }

            return value;
        }
        /// <summary>
        /// Gets the style of editing dialog. Returns <see cref="UITypeEditorEditStyle.DropDown"/> when there is an instance to edit.
        /// </summary>
		/// <param name="context">Contextual information.</param>
		/// <returns><see cref="UITypeEditorEditStyle.DropDown"/> when there is an instance to edit.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Runs before the clicked item's state changes, with the pending state in e.NewValue.
        /// Checking All unchecks None and checks every other entry, checking None unchecks all
        /// others, and unchecking any other entry unchecks All. The SetItemChecked calls inside
        /// re-enter this handler; in each of these cases the re-entered calls only check ordinary
        /// entries or uncheck entries, which leads to nothing beyond unchecking All.
        /// </summary>
        private void clb_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox clb = (CheckedListBox)sender;
            object currentValue = clb.Items[e.Index];
            // A CompareValues result of 0 is treated as equality between enum members.
            if ( GDrawing.CompareValues(allValue, currentValue, null, true) == 0)
            {
                if (e.NewValue == CheckState.Checked)
                {
                    for (int i = 0; i < clb.Items.Count; i++)
                    {
                        if (GDrawing.CompareValues(clb.Items[i], noneValue, null, true) == 0)
                            clb.SetItemChecked(i, false);
                        else
                            if (GDrawing.CompareValues(clb.Items[i], allValue, null, true) != 0)
                            clb.SetItemChecked(i, true);
                    }
                }
            }
            else
            {
                if (GDrawing.CompareValues(currentValue, noneValue, null, true) == 0)
                {
                    if (e.NewValue == CheckState.Checked)
                    {
                        for (int i = 0; i < clb.Items.Count; i++)
                        {
                            if (GDrawing.CompareValues(clb.Items[i], noneValue, null, true) != 0)
                                clb.SetItemChecked(i, false);
                        }
                    }
                }
                else
                {
                    // Once any single flag is cleared the value can no longer be All, so the All
                    // entry is cleared too.
                    if (e.NewValue == CheckState.Unchecked)
                    {
                        for (int i = 0; i < clb.Items.Count; i++)
                        {
                            if (GDrawing.CompareValues(clb.Items[i], allValue, null, true) == 0)
                                clb.SetItemChecked(i, false);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
