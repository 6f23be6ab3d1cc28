using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Drop-down editor of a flags enumeration (ThemedArea, GridEXOwnerDrawnArea, ColumnOwnerDrawnMode):
	/// a checked list of the enumeration's members. The member worth 0 ("None") clears the others when it is
	/// checked; a member that holds every other flag ("All") checks them all, and is cleared when one of them is.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class FlagsEnumEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService;
		private long noneValue;
		private bool hasNone;
		private long allValue;
		private bool hasAll;
		private bool updating;

		public FlagsEnumEditor()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context == null || context.Instance == null || provider == null || value == null || !value.GetType().IsEnum)
			{
				return value;
			}
			this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (this.editorService == null)
			{
				return value;
			}
			Type enumType = value.GetType();
			this.FindNoneAndAll(enumType);
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			long current = Convert.ToInt64(value);
			foreach (object member in Enum.GetValues(enumType))
			{
				long flag = Convert.ToInt64(member);
				bool isChecked = flag == 0 ? current == 0 : (current & flag) == flag;
				list.Items.Add(member, isChecked);
			}
			list.ItemCheck += new ItemCheckEventHandler(this.OnItemCheck);
			this.editorService.DropDownControl(list);
			long result = 0;
			foreach (object member in list.CheckedItems)
			{
				result |= Convert.ToInt64(member);
			}
			list.Dispose();
			return Enum.ToObject(enumType, result);
		}

		private void FindNoneAndAll(Type enumType)
		{
			this.hasNone = false;
			this.hasAll = false;
			foreach (object member in Enum.GetValues(enumType))
			{
				long flag = Convert.ToInt64(member);
				if (flag == 0)
				{
					this.hasNone = true;
					this.noneValue = 0;
				}
			}
			foreach (object member in Enum.GetValues(enumType))
			{
				long flag = Convert.ToInt64(member);
				long rest = 0;
				foreach (object other in Enum.GetValues(enumType))
				{
					long otherFlag = Convert.ToInt64(other);
					if (otherFlag != flag)
					{
						rest |= otherFlag;
					}
				}
				if (flag != 0 && rest != 0 && flag == (flag | rest))
				{
					this.hasAll = true;
					this.allValue = flag;
				}
			}
		}

		private void OnItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (this.updating)
			{
				return;
			}
			CheckedListBox list = (CheckedListBox)sender;
			long flag = Convert.ToInt64(list.Items[e.Index]);
			this.updating = true;
			try
			{
				for (int i = 0; i < list.Items.Count; i++)
				{
					if (i == e.Index)
					{
						continue;
					}
					long other = Convert.ToInt64(list.Items[i]);
					if (e.NewValue == CheckState.Checked)
					{
						if (this.hasNone && flag == this.noneValue)
						{
							list.SetItemChecked(i, false);
						}
						else if (this.hasAll && flag == this.allValue)
						{
							list.SetItemChecked(i, !(this.hasNone && other == this.noneValue));
						}
						else if (this.hasNone && other == this.noneValue)
						{
							list.SetItemChecked(i, false);
						}
					}
					else if (this.hasAll && other == this.allValue && flag != this.noneValue)
					{
						list.SetItemChecked(i, false);
					}
				}
			}
			finally
			{
				this.updating = false;
			}
		}
	}
}
