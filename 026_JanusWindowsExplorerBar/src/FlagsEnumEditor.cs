/*
 * Drop-down editor for ThemedArea and OwnerDrawnArea flags. EditValue records the enum's None and
 * All members, fills a CheckedListBox checked from the current value, shows it, then ORs the
 * checked members into the result. MyItemCheck keeps the boxes consistent during clicks: checking
 * All checks every member but None, checking None clears the rest, and checking any other member
 * clears the first and last entries.
 */
namespace Janus.Windows.ExplorerBar
{
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Resources;
	using System.ComponentModel;

    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FlagsEnumEditor : UITypeEditor 
	{
		private IWindowsFormsEditorService editorService;
		/// <summary>
		/// Set in EditValue before the list is shown, for MyItemCheck to compare clicked items
		/// against.
		/// </summary>
		private object None = null;
		private object All = null;

		public FlagsEnumEditor() {}

		private void FillList(object enumType, CheckedListBox listBox)
		{
			System.Type type = enumType.GetType();

			System.Array arrValues = System.Enum.GetValues(type);
			for (int i = 0 ; i < arrValues.Length ; i++ )
			{
				listBox.Items.Add(arrValues.GetValue(i));
				// A nonzero member is checked when all its bits are set, so a value with bits 1
				// and 2 checks members 1, 2 and 3 but not 4; the zero member is checked only when
				// the value is zero.
				if ((int)arrValues.GetValue(i) != 0)
				{
					if (((int)enumType & (int)arrValues.GetValue(i)) == (int)arrValues.GetValue(i))
						listBox.SetItemChecked(i, true);
				}
				else if ((int)enumType == 0)
					listBox.SetItemChecked(i, true);

			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}
		
		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (editorService != null)
				{
					if (value.GetType() == typeof(ThemedArea))
					{
						None = ThemedArea.None;
						All = ThemedArea.All;
					}
					
					if (value.GetType() == typeof(OwnerDrawnArea))
					{
						None = OwnerDrawnArea.None;
						All = OwnerDrawnArea.All;
					}

					CheckedListBox clbox = new CheckedListBox();
					clbox.CheckOnClick = true;
					clbox.ItemCheck += new ItemCheckEventHandler(this.MyItemCheck);
					FillList(value, clbox);
					// DropDownControl returns once the drop-down closes, so the checked items
					// below are the final choice.
					editorService.DropDownControl(clbox);
					
					if (value.GetType() == typeof(ThemedArea))
					{
						// ORing from None means that checking nothing yields None.
						ThemedArea resultEnum = ThemedArea.None;
						for (int i = 0 ; i < clbox.CheckedItems.Count ; i++)
							resultEnum = resultEnum | (ThemedArea)clbox.CheckedItems[i];
						value = resultEnum;
					}
					
					if (value.GetType() == typeof(OwnerDrawnArea))
					{
						OwnerDrawnArea resultEnum = OwnerDrawnArea.None;
						for (int i = 0 ; i < clbox.CheckedItems.Count ; i++)
							resultEnum = resultEnum | (OwnerDrawnArea)clbox.CheckedItems[i];
						value = resultEnum;
					}
					clbox.Dispose();
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}
	
		/// <summary>
		/// ItemCheck fires before the clicked box changes, so e.NewValue is the state about to be
		/// applied.
		/// </summary>
		private void MyItemCheck(object sender, ItemCheckEventArgs e)
		{
			CheckedListBox clbox = (CheckedListBox)sender;
			object oo = clbox.Items[e.Index];
            if (HelperFunctions.CompareValues(All, oo, (System.Collections.IComparer)null) == 0)
			{
				if (e.NewValue == CheckState.Checked)
				{
					for (int i = 0 ; i < clbox.Items.Count ; i++)
					{
                        if (HelperFunctions.CompareValues(clbox.Items[i], None, (System.Collections.IComparer)null) == 0)
							clbox.SetItemChecked(i, false);
                        else if (HelperFunctions.CompareValues(clbox.Items[i], All, (System.Collections.IComparer)null) != 0)
							clbox.SetItemChecked(i, true);
					}
				}				
			}
            else if (HelperFunctions.CompareValues(oo, None, (System.Collections.IComparer)null) == 0)
			{
				if (e.NewValue == CheckState.Checked)
				{
					for (int i = 0 ; i < clbox.Items.Count ; i++)
					{
                        if (HelperFunctions.CompareValues(clbox.Items[i], None, (System.Collections.IComparer)null) != 0)
							clbox.SetItemChecked(i, false);
					}
				}				
			}
			else
			{
				// Index 0 and the last index are taken as None and All, which holds when
				// Enum.GetValues, sorting by value, lists None first and All last.
				clbox.SetItemChecked(0, false);
				clbox.SetItemChecked(clbox.Items.Count - 1, false);
			}
		}
	}
}
