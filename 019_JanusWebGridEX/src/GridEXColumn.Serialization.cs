/*
 * Saves and restores a grid column's layout settings. The writer overload of Serialize records a
 * property under its own name only when it differs from its default value. On the reading side,
 * Deserialize first hands the reader to LoadLayout and then to the reader overload of Serialize,
 * which nulls the three cached style fields and then fills CellStyle, HeaderStyle and ImageStyle
 * from their stored entries. InitializeDataColumnProperties takes the default value, the
 * empty-string handling and the read-only state from a bound DataColumn.
 */
namespace Janus.Web.GridEX
{
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Data;
	using System.Configuration.Assemblies;
	using System.Runtime.Serialization;
	using Janus.Web.GridEX.Design;

	using System.ComponentModel;
	using System.ComponentModel.Design;
	using Janus.Data;
	using Janus.Web.Common;
	using System.ComponentModel.Design.Serialization;
	using Janus.Windows.Common.Layouts;

	public partial class GridEXColumn : JanusFieldBase, IJanusXmlLayoutsSupport, IGridEXColumnDesigner
	{
		#region Serialization

		/// <summary>
		/// LoadLayout runs before the style entries are read, so any style values it sets are
		/// overwritten whenever the layout holds a CellStyle, HeaderStyle or ImageStyle entry.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			LoadLayout(info);
			Serialize(info);
		}

		/// <summary>
		/// Serializes the instance of this column.
		/// </summary>
		private void Serialize(JanusLayoutWriter i)
		{
			// Each test compares the property with its default and writes it only on a difference,
			// so an untouched column adds no entries. For example, AllowDrag is written only when
			// false, and ActAsSelector only when true.
			if (ActAsSelector)
			{
				i.AddValue("ActAsSelector", ActAsSelector);
			}
			if (this.AggregateFunction != AggregateFunction.None)
			{
				i.AddValue("AggregateFunction", this.AggregateFunction);
			}
			if (!AllowDrag)
			{
				i.AddValue("AllowDrag", AllowDrag);
			}
			if (!AllowGroup)
			{
				i.AddValue("AllowGroup", AllowGroup);
			}
			if (!AllowSize)
			{
				i.AddValue("AllowSize", AllowSize);
			}
			if (!AllowSort)
			{
				i.AddValue("AllowSort", AllowSort);
			}
			if (this.BoundMode != ColumnBoundMode.Bound)
			{
				i.AddValue("BoundMode", this.BoundMode);
			}
			if (ButtonText != String.Empty)
			{
				i.AddValue("ButtonText", ButtonText);
			}
			if (Caption != String.Empty)
			{
				i.AddValue("Caption", Caption);
			}
			if (ke != null)
			{
				// A TemplateBuilder's markup text is HTML-encoded before it is stored. Any other
				// case falls back to the string kept in LayoutProperties under
				// LayoutsHelper.CellTemplate.
				if (typeof(TemplateBuilder).IsAssignableFrom(ke.GetType()))
				{
					string value = System.Web.HttpUtility.HtmlEncode(((TemplateBuilder)ke).Text);
					i.AddValue("CellTemplate", value);
				}
				else
				{
					// From the control
					string value = (string)this.LayoutProperties[LayoutsHelper.CellTemplate];
					// A null or zero-length template string is skipped, so no empty CellTemplate
					// entry is written.
					if (value != null && value.Length > 0)
					{
						i.AddValue("CellTemplate", value);
					}
				}
			}
			if (CellToolTip != Janus.Web.GridEX.CellToolTip.Default)
			{
				i.AddValue("CellToolTip", this.CellToolTip);
			}
			if (CellToolTipText != String.Empty)
			{
				i.AddValue("CellToolTipText", CellToolTipText);
			}
			if (CharacterCasing != Janus.Web.GridEX.CharacterCasing.Normal)
			{
				i.AddValue("CharacterCasing", this.CharacterCasing);
			}
			if (ColumnType != Janus.Web.GridEX.ColumnType.Text)
			{
				i.AddValue("ColumnType", this.ColumnType);
			}
			if (!CompareIgnoreCase)
			{
				i.AddValue("CompareIgnoreCase", CompareIgnoreCase);
			}
			if (CompareTarget != ColumnCompareTarget.Value)
			{
				i.AddValue("CompareTarget", this.CompareTarget);
			}
			if (DataMember != String.Empty)
			{
				i.AddValue("DataMember", DataMember);
			}
			if (DataTypeCode != TypeCode.String)
			{
				i.AddValue("DataTypeCode", this.DataTypeCode);
			}
			if (DefaultFilterRowComparison != Janus.Web.GridEX.FilterConditionOperator.Default)
			{
				i.AddValue("DefaultFilterRowComparison", this.DefaultFilterRowComparison);
			}
			if (DefaultGroupFormatMode != FormatMode.UseIFormattable)
			{
				i.AddValue("DefaultGroupFormatMode", DefaultGroupFormatMode);
			}
			if (DefaultGroupFormatString != String.Empty)
			{
				i.AddValue("DefaultGroupFormatString", DefaultGroupFormatString);
			}
			if (DefaultGroupInterval != GroupInterval.Value)
			{
				i.AddValue("DefaultGroupInterval", DefaultGroupInterval);
			}
			if (DefaultGroupPrefix != String.Empty)
			{
				i.AddValue("DefaultGroupPrefix", DefaultGroupPrefix);
			}
			if (DefaultValue != null)
			{
				i.AddValue("DefaultValue", DefaultValue);
			}
			// The drop-down is stored as its position in GridEX.DropDowns rather than as the
			// object. It is written only when both the drop-down and the owning grid are set.
			if (DropDown != null && GridEX != null)
			{
				var dropdownIndex = GridEX.DropDowns.IndexOf(DropDown);
				i.AddValue("DropDown", dropdownIndex);
			}
			// The default false value is the boolean false, so it is written only when it is the
			// boolean true or not a boolean at all. For example, an int 0 is written, but false is
			// not.
			object val = CheckBoxFalseValue;
			if (val is bool)
			{
				if ((bool) val)
				{
					i.AddValue("CheckBoxFalseValue", val);
				}
			} 
			else
			{
				i.AddValue("CheckBoxFalseValue", val);
			}
			val = CheckBoxTrueValue;
			// This mirrors the check above: a boolean true is skipped, while a boolean false or
			// any non-boolean value such as "Y" is written.
			if (val is bool)
			{
				if (!(bool) val)
				{
					i.AddValue("CheckBoxTrueValue", val);
				}
			}
			else
			{
				i.AddValue("CheckBoxTrueValue", val);
			}
			// DBNull.Value counts as the default and writes nothing. The value is always written
			// together with its type name, so the type can be restored on load.
			if (EmptyStringValue != System.DBNull.Value)
			{
				// A null value is written as the literal "(null)" in both entries, which keeps it
				// apart from DBNull. For example, String.Empty is written with the type name
				// "System.String".
				if (EmptyStringValue == null)
				{
					i.AddValue("EmptyStringValue", "(null)");
					i.AddValue("EmptyStringValueTypeName", "(null)");
				}
				else
				{
					i.AddValue("EmptyStringValue", EmptyStringValue);
					i.AddValue("EmptyStringValueTypeName", EmptyStringValue.GetType().FullName);
				}
			}
			if (this.EditTarget != Janus.Web.GridEX.EditTarget.Text)
			{
				i.AddValue("EditTarget", this.EditTarget);
			}
			if (this.EditType != Janus.Web.GridEX.EditType.TextBox)
			{
				i.AddValue("EditType", this.EditType);
			}
			if (this.FilterEditType != Janus.Web.GridEX.FilterEditType.SameAsEditType)
			{
				i.AddValue("FilterEditType", this.FilterEditType);
			}
			if (this.FilterRowButtonStyle != Janus.Web.GridEX.FilterRowButtonStyle.Default)
			{
				i.AddValue("FilterRowButtonStyle", this.FilterRowButtonStyle);
			}
			if (this.LayoutProperties["DefaultFilterRowComparison"] != null)
			{
				i.AddValue("DefaultFilterRowComparison", this.LayoutProperties["DefaultFilterRowComparison"]);
			}
			if (this.FormatMode != Janus.Web.GridEX.FormatMode.UseIFormattable)
			{
				i.AddValue("FormatMode", this.FormatMode);
			}
			if (FormatString != String.Empty)
			{
				i.AddValue("FormatString", FormatString);
			}
			// The comparison ignores case, so "(empty)" or "(EMPTY)" counts as the default and is
			// not written.
			if (String.Compare(GroupEmptyString, "(Empty)", true) != 0)
			{
				i.AddValue("GroupEmptyString", GroupEmptyString);
			}
			if (HasValueList)
			{
				i.AddValue("HasValueList", HasValueList);
			}
			// The alignment is kept as a string and compared with "Near" with case counting, so
			// "near" would be written.
			if (HeaderAlignment != "Near")
			{
				i.AddValue("HeaderAlignment", HeaderAlignment);
			}
			if (HeaderImage != String.Empty)
			{
				i.AddValue("HeaderImage", HeaderImage);
			}
			if (HeaderImageAlignment != "Near")
			{
				i.AddValue("HeaderImageAlignment", HeaderImageAlignment);
			}
			if (HeaderToolTip != String.Empty)
			{
				i.AddValue("HeaderToolTip", HeaderToolTip);
			}
			if (this.Image != String.Empty)
			{
				i.AddValue("Image", this.Image);
			}
			if (this.ImageDataMember != String.Empty)
			{
				i.AddValue("ImageDataMember", this.ImageDataMember);
			}
			if (this.ImageFormatString != String.Empty)
			{
				i.AddValue("ImageFormatString", this.ImageFormatString);
			}
			if (InputMask != String.Empty)
			{
				i.AddValue("InputMask", InputMask);
			}
			if (InvalidValueAction != Janus.Web.GridEX.InvalidValueAction.Default)
			{
				i.AddValue("InvalidValueAction", InvalidValueAction);
			}
			if (InvalidValueMessage != String.Empty)
			{
				i.AddValue("InvalidValueMessage", InvalidValueMessage);
			}
			if (Key != String.Empty)
			{
				i.AddValue("Key", Key);
			}
			if (!LimitToList)
			{
				i.AddValue("LimitToList", LimitToList);
			}
			if (Link != String.Empty)
			{
				i.AddValue("Link", Link);
			}
			if (LinkDataMember != String.Empty)
			{
				i.AddValue("LinkDataMember", LinkDataMember);
			}
			if (LinkFormatString != String.Empty)
			{
				i.AddValue("LinkFormatString", LinkFormatString);
			}
			if (LinkTarget != String.Empty)
			{
				i.AddValue("LinkTarget", LinkTarget);
			}
			// MaxHeight is written unless IsEmpty is true, so an explicit zero height that is not
			// empty is still recorded.
			if (!MaxHeight.IsEmpty)
			{
				i.AddValue("MaxHeight", MaxHeight);
			}
			if (MaxLength != 0)
			{
				i.AddValue("MaxLength", MaxLength);
			}
			if (MultipleValues)
			{
				i.AddValue("MultipleValues", MultipleValues);
			}
			if (MultipleValueDataMember != String.Empty)
			{
				i.AddValue("MultipleValueDataMember", MultipleValueDataMember);
			}
			if (NullText != String.Empty)
			{
				i.AddValue("NullText", NullText);
			}
			// char.MinValue ('\0') means no password character, so that value is not written.
			if (PasswordChar != char.MinValue)
			{
				i.AddValue("PasswordChar", PasswordChar);
			}
			// A position of -1 is treated as unset and is not written. 0 and above are kept.
			if (Position != -1)
			{
				i.AddValue("Position", Position);
			}
			if (this.ScrollBars != Janus.Web.GridEX.ScrollBars.None)
			{
				i.AddValue("ScrollBars", this.ScrollBars);
			}
			if (ShowRowSelector)
			{
				i.AddValue("ShowRowSelector", ShowRowSelector);
			}
			if (SortIndicator != Janus.Web.GridEX.SortIndicator.Automatic)
			{
				i.AddValue("SortIndicator", SortIndicator);
			}
			if (!Selectable)
			{
				i.AddValue("Selectable", Selectable);
			}
			if (TemplateCells != Janus.Web.GridEX.TemplateCells.RowCells)
			{
				i.AddValue("TemplateCells", TemplateCells);
			}
			if (TotalFormatMode != FormatMode.UseIFormattable)
			{
				i.AddValue("TotalFormatMode", TotalFormatMode);
			}
			if (TotalFormatString != String.Empty)
			{
				i.AddValue("TotalFormatString", TotalFormatString);
			}
			if (Trimming != Janus.Web.GridEX.Trimming.Ellipsis)
			{
				i.AddValue("Trimming", this.Trimming);
			}
			// A null ValueList and one with no items are both skipped. The list object itself is
			// passed to the writer.
			if (ValueList != null && ValueList.Count > 0)
			{
				i.AddValue("ValueList", this.ValueList);
			}
			if (!Visible)
			{
				i.AddValue("Visible", Visible);
			}
			if (WordWrap)
			{
				i.AddValue("WordWrap", WordWrap);
			}
		}

		/// <summary>
		/// The base initialization runs first, and these column-derived values are then set on top
		/// of it.
		/// </summary>
		protected override void InitializeDataColumnProperties(DataColumn column)
		{
			base.InitializeDataColumnProperties(column);
			// A null column leaves every property as the base call set it.
			if (column != null)
			{
				// A DBNull default is not copied, so DefaultValue keeps whatever value it already
				// had.
				if (column.DefaultValue != DBNull.Value)
				{
					DefaultValue = column.DefaultValue;
				}

				// The empty-string value is chosen from the column: a nullable column gives
				// DBNull, a non-nullable string column gives String.Empty, and any other
				// non-nullable column gives null. These match the three cases the writer handles
				// for EmptyStringValue.
				if (column.AllowDBNull)
				{
					EmptyStringValue = DBNull.Value;
				}
				else if (column.DataType == typeof(string))
				{
					EmptyStringValue = String.Empty;
				}
				else
				{
					EmptyStringValue = null;
				}
				// A read-only data column turns off editing in two ways: EditType becomes NoEdit
				// and ReadOnly is set. A writable column leaves both as they were.
				if (column.ReadOnly)
				{
					EditType = EditType.NoEdit;
					ReadOnly = true;
				}
			}
		}

		/// <summary>
		/// The three cached style fields are nulled here. Serialize(JanusLayoutReader) calls this
		/// before it reads the stored styles.
		/// </summary>
		private void ClearStyles()
		{
			_cellStyle = null;
			_headerStyle = null;
			_imageStyle = null;
		}

		private void Serialize(JanusLayoutReader i)
		{
			ClearStyles();
			// A missing style entry returns null and is skipped. In that case the style keeps its
			// state from after the clear.
			PropertyValue pv = i["CellStyle"];
			if (pv != null)
			{
				pv.DeserializeObject(CellStyle);
			}
			pv = i["HeaderStyle"];
			if (pv != null)
			{
				pv.DeserializeObject(HeaderStyle);
			}
			pv = i["ImageStyle"];
			if (pv != null)
			{
				pv.DeserializeObject(ImageStyle);
			}
		}

		#endregion
	}
}
