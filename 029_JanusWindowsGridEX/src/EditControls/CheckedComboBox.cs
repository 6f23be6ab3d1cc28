using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// A combo whose drop-down grid has a check box in each row: the checked rows' values are the control's
	/// values, shown as their texts separated by commas. The values can be bound to a list of their own
	/// (ValuesDataSource and ValuesDataMember), whose ValueItemDataMember field holds each value.
	/// </summary>
	[ToolboxItem(true), DefaultProperty("DropDownDataSource"), DefaultEvent("ValueChanged")]
	[Designer(typeof(Janus.Windows.GridEX.Design.CheckedComboBoxDesigner))]
	[LicenseProvider(typeof(GridEXLicenseProvider))]
	public class CheckedComboBox : ComboBase, IDropListOwner
	{
		private const string Separator = ", ";

		private GridEXDropDown dropDownList;
		private object[] checkedValues = new object[0];
		private object valuesDataSource;
		private string valuesDataMember = "";
		private string valueItemDataMember = "";

		public CheckedComboBox()
		{
			if (System.Reflection.Assembly.GetCallingAssembly() != this.GetType().Assembly)
			{
				this.ValidateLicense();
			}
			this.ComboStyle = ComboStyle.DropDownList;
			this.dropDownList = new GridEXDropDown();
			this.dropDownList.dropBase = this;
			this.dropDownList.Visible = false;
		}

		#region Drop-down data

		/// <summary>
		/// Gets the grid of the drop-down list.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public GridEXDropDown DropDownList
		{
			get { return this.dropDownList; }
		}

		/// <summary>
		/// Gets or sets the source of the rows the list offers.
		/// </summary>
		[DefaultValue(null), Category("Data"), AttributeProvider(typeof(IListSource))]
		public object DropDownDataSource
		{
			get { return this.dropDownList.DataSource; }
			set
			{
				this.dropDownList.DataSource = value;
				this.UpdateText();
			}
		}

		/// <summary>
		/// Gets or sets the list of DropDownDataSource whose rows the list offers.
		/// </summary>
		[DefaultValue(""), Category("Data")]
		[Editor(typeof(Janus.Windows.GridEX.Design.DataMemberUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DropDownDataMember
		{
			get { return this.dropDownList.DataMember; }
			set
			{
				this.dropDownList.DataMember = value;
				this.UpdateText();
			}
		}

		/// <summary>
		/// Gets or sets the field of the list's rows that holds their values.
		/// </summary>
		[DefaultValue(""), Category("Data")]
		public string DropDownValueMember
		{
			get { return this.dropDownList.ValueMember; }
			set { this.dropDownList.ValueMember = value; }
		}

		/// <summary>
		/// Gets or sets the field of the list's rows shown for their values.
		/// </summary>
		[DefaultValue(""), Category("Data")]
		public string DropDownDisplayMember
		{
			get { return this.dropDownList.DisplayMember; }
			set { this.dropDownList.DisplayMember = value; }
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public GridEXLayout DesignTimeLayout
		{
			get { return this.dropDownList.SaveLayout(); }
			set { this.dropDownList.ApplyLayout(value); }
		}

		public bool ShouldSerializeDesignTimeLayout()
		{
			return this.dropDownList.ShouldSerializeDesignTimeLayout();
		}

		#endregion

		#region Values

		/// <summary>
		/// Gets or sets the source of the list that holds the checked values.
		/// </summary>
		[DefaultValue(null), Category("Data"), AttributeProvider(typeof(IListSource))]
		public object ValuesDataSource
		{
			get { return this.valuesDataSource; }
			set
			{
				this.valuesDataSource = value;
				this.ReadBoundValues();
			}
		}

		/// <summary>
		/// Gets or sets the list of ValuesDataSource that holds the checked values.
		/// </summary>
		[DefaultValue(""), Category("Data")]
		[Editor(typeof(Janus.Windows.GridEX.Design.DataMemberUIEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ValuesDataMember
		{
			get { return this.valuesDataMember; }
			set
			{
				this.valuesDataMember = value ?? "";
				this.ReadBoundValues();
			}
		}

		/// <summary>
		/// Gets or sets the field of the values list that holds a checked value.
		/// </summary>
		[DefaultValue(""), Category("Data")]
		public string ValueItemDataMember
		{
			get { return this.valueItemDataMember; }
			set
			{
				this.valueItemDataMember = value ?? "";
				this.ReadBoundValues();
			}
		}

		/// <summary>
		/// Gets or sets the checked values.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] CheckedValues
		{
			get { return (object[])this.checkedValues.Clone(); }
			set { this.SetCheckedValues(value, true); }
		}

		private void SetCheckedValues(object[] values, bool writeBound)
		{
			object[] newValues = values == null ? new object[0] : (object[])values.Clone();
			bool changed = newValues.Length != this.checkedValues.Length;
			for (int i = 0; !changed && i < newValues.Length; i++)
			{
				changed = JNSCK.CompareValues(newValues[i], this.checkedValues[i], null, false) != 0;
			}
			this.checkedValues = newValues;
			this.UpdateText();
			if (changed)
			{
				if (writeBound)
					this.WriteBoundValues();
				this.OnValueChanged(EventArgs.Empty);
			}
		}

		private IList GetValuesList(out PropertyDescriptor valueField)
		{
			valueField = null;
			if (this.valuesDataSource == null)
				return null;
			IList list = ListBindingHelper.GetList(this.valuesDataSource, this.valuesDataMember) as IList;
			if (list == null)
				return null;
			if (this.valueItemDataMember.Length > 0)
				valueField = ListBindingHelper.GetListItemProperties(list).Find(this.valueItemDataMember, true);
			return list;
		}

		private object GetItemValue(object item, PropertyDescriptor valueField)
		{
			return valueField == null ? item : valueField.GetValue(item);
		}

		/// <summary>
		/// Reads the checked values from the values list.
		/// </summary>
		private void ReadBoundValues()
		{
			PropertyDescriptor valueField;
			IList list = this.GetValuesList(out valueField);
			if (list == null)
				return;
			List<object> values = new List<object>();
			foreach (object item in list)
			{
				values.Add(this.GetItemValue(item, valueField));
			}
			this.SetCheckedValues(values.ToArray(), false);
		}

		/// <summary>
		/// Makes the values list hold the checked values: removes the items of unchecked values and adds one
		/// for each newly checked value.
		/// </summary>
		private void WriteBoundValues()
		{
			PropertyDescriptor valueField;
			IList list = this.GetValuesList(out valueField);
			if (list == null || list.IsReadOnly)
				return;
			List<object> remaining = new List<object>(this.checkedValues);
			for (int i = list.Count - 1; i >= 0; i--)
			{
				object value = this.GetItemValue(list[i], valueField);
				int index = remaining.FindIndex(delegate(object v) { return JNSCK.CompareValues(v, value, null, false) == 0; });
				if (index >= 0)
					remaining.RemoveAt(index);
				else if (!list.IsFixedSize)
					list.RemoveAt(i);
			}
			IBindingList bindingList = list as IBindingList;
			foreach (object value in remaining)
			{
				if (valueField != null && bindingList != null && bindingList.AllowNew)
				{
					object item = bindingList.AddNew();
					valueField.SetValue(item, value);
					ICancelAddNew cancelAddNew = list as ICancelAddNew;
					if (cancelAddNew != null)
						cancelAddNew.EndNew(list.IndexOf(item));
				}
				else if (valueField == null && !list.IsFixedSize)
				{
					list.Add(value);
				}
			}
		}

		private void UpdateText()
		{
			StringBuilder text = new StringBuilder();
			foreach (object value in this.checkedValues)
			{
				if (text.Length > 0)
					text.Append(Separator);
				text.Append(this.dropDownList.GetMemberText(value, "", false));
			}
			this.Text = text.ToString();
		}

		#endregion

		#region Drop-down

		protected internal override void OnDropControl(bool mouseCapture)
		{
			base.OnDropControl(mouseCapture);
			foreach (GridEXRow row in this.dropDownList.GetRows())
			{
				if (row == null || row.RowType != RowType.Record)
					continue;
				object value = this.dropDownList.FindValue(row.DataRow);
				bool isChecked = false;
				foreach (object checkedValue in this.checkedValues)
				{
					if (JNSCK.CompareValues(checkedValue, value, null, false) == 0)
					{
						isChecked = true;
						break;
					}
				}
				row.IsChecked = isChecked;
			}
			Rectangle bounds = this.ClientRectangle;
			bounds.Location = this.PointToScreen(bounds.Location);
			this.dropDownList.RightToLeft = this.RightToLeft;
			this.dropDownList.UpdateSizes();
			this.dropDownList.ShowDropDown(bounds, this);
			JNSCK.SetCapture(this.dropDownList, mouseCapture);
		}

		protected override void OnHideDroppedControl(bool cancel)
		{
			this.dropDownList.EditorHide();
			if (!cancel)
			{
				List<object> values = new List<object>();
				foreach (GridEXRow row in this.dropDownList.GetCheckedRows())
				{
					if (row != null && row.RowType == RowType.Record)
						values.Add(this.dropDownList.FindValue(row.DataRow));
				}
				this.SetCheckedValues(values.ToArray(), true);
			}
			base.OnHideDroppedControl(cancel);
		}

		void IDropListOwner.OnDropListHide(bool cancel)
		{
			this.OnHideDroppedControl(cancel);
		}

		void IDropListOwner.OnComputeRows()
		{
			this.UpdateText();
		}

		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			this.dropDownList.BindingContext = this.BindingContext;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.dropDownList != null)
			{
				this.dropDownList.EditorHide();
				this.dropDownList.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
