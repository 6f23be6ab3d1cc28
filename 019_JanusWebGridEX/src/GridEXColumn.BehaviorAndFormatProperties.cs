using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Reflection;

using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.EditControls.Design;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Represents a column of a <see cref="GridEXTable"/> in a <see cref="GridEX"/> control.
	/// </summary>
	public partial class GridEXColumn : JanusFieldBase, IJanusXmlLayoutsSupport, IGridEXColumnDesigner
	{

		/// <summary>
		/// Gets or sets a value indicating whether the column can be grouped by the user.
		/// </summary>
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating whether the column can be grouped by the user.")]
		[Category("Groups")]
		public bool AllowGroup
		{
			get
			{
				object value = this.ViewState["AllowGroup"];
				return ((value == null) ? true : (bool)value);
			}
			set
			{
				if (value != AllowGroup)
				{
					if (value)
					{
						this.ViewState["AllowGroup"] = null;
					}
					else
					{
						this.ViewState["AllowGroup"] = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a column should be sorted when the user clicks on its header.
		/// </summary>
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating whether a column should be sorted when the user clicks on its header.")]
		[Category("Behavior")]
		public bool AllowSort
		{
			get
			{
				object value = this.ViewState["AllowSort"];
				return ((value == null) ? true : (bool)value);
			}
			set
			{
				if (value != AllowSort)
				{
					if (value)
					{
						this.ViewState["AllowSort"] = null;
					}
					else
					{
						this.ViewState["AllowSort"] = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the column can be sized by the user.
		/// </summary>
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating whether the column can be sized by the user.")]
		[Category("Behavior")]
		public bool AllowSize
		{
			get
			{
				object value = this.ViewState["AllowSize"];
				return ((value == null) ? true : (bool)value);
			}
			set
			{
				if (value != AllowSize)
				{
					if (value)
					{
						this.ViewState["AllowSize"] = null;
					}
					else
					{
						this.ViewState["AllowSize"] = value;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the caption used  in cell buttons that belong to the column. 
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets the caption used  in cell buttons that belong to the column.")]
		public string ButtonText
		{
			get
			{
				string value = (string)this.ViewState["ButtonText"];
                return (!string.IsNullOrEmpty(value) ? value : string.Empty);
			}
			set
			{
				if (value != ButtonText)
				{
					if (string.IsNullOrEmpty(value))
					{
                        this.ViewState["ButtonText"] = null;

					}
					else
					{
                        this.ViewState["ButtonText"] = value;
					}
				}
			}
		}

        /// <summary>
        /// Format settings used to draw cells that belong to the column.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Appearance")]
        [Description("Format settings used to draw cells that belong to the column.")]
        public GridEXFormatStyle CellStyle
        {
            get
            {
                if (_cellStyle == null)
                {
                    _cellStyle = new GridEXFormatStyle(this);
                    _cellStyle.Cursor = "ClickableCursor";

                    if (this.js)
                    {
                        ((IStateManager)_cellStyle).TrackViewState();
                    }
                }

                return _cellStyle;
            }//get
        }//CellStyle

		/// <summary>
		/// Gets or sets the template associated with the GridEXColumn.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(GridEXCellTemplate))]
		public ITemplate CellTemplate
		{
			get
			{
				return ke;
			}
			set
			{
				if (ke != value && ke != null)
					this.ViewState["CellTemplateViewState"] = null;

				ke = value;

				if (ColumnType == ColumnType.Template
					&& ke != null && this.Table != null)
					this.Table.OnTemplateChanged();
			}
		}

        /// <summary>
        /// Gets or sets a value that indicates which tool tip to use in cells that belong to this column.
        /// </summary>
        [DefaultValue(CellToolTip.Default)]
        [Description("Gets or sets a value that indicates which tool tip to use in cells that belong to this column.")]
        public CellToolTip CellToolTip
        {
            get
            {
                CellToolTip value = (this.ViewState["EnableCellToolTip"] == null) ?
                        CellToolTip.Default : (CellToolTip)this.ViewState["EnableCellToolTip"];

                return value;
            }
            set
            {
                if (!Enum.IsDefined(typeof(CellToolTip), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (value == CellToolTip.Default)
                {
                    this.ViewState["EnableCellToolTip"] = null;
                }
                else
                {
                    this.ViewState["EnableCellToolTip"] = value;
                }
            }
        }


        /// <summary>
        /// Get or sets the text to display in tool tips for cells that belong to the column.
        /// </summary>
        [DefaultValue("")]
        [Description("Get or sets the text to display in tool tips for cells that belong to the column.")]
        public string CellToolTipText
        {
            get
            {
                string value = (string)this.ViewState["CellToolTipText"];
                return (!string.IsNullOrEmpty(value) ? value : string.Empty);
            }
            set
            {
                this.ViewState["CellToolTipText"] = value;
            }
        }


		/// <summary>
		/// Indicates whether the control modifies the case of characters as they are typed.
		/// </summary>
		[DefaultValue(CharacterCasing.Normal)]
		[Category("Edit")]
		[Description("Indicates whether the control modifies the case of characters as they are typed.")]
		public CharacterCasing CharacterCasing
		{
			get
			{
				object value = this.ViewState["CharacterCasing"];
				if (value != null)
				{
					return (CharacterCasing)value;
				}
				return Janus.Web.GridEX.CharacterCasing.Normal;
			}
			set
			{
				if (!Enum.IsDefined(typeof(CharacterCasing), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (value != this.CharacterCasing)
				{
					if (value == CharacterCasing.Normal)
					{
						this.ViewState["CharacterCasing"] = null;
						return;
					}
					this.ViewState["CharacterCasing"] = value;
				}
			}
		}

		/// <summary>
		/// Represents the actual value used when setting the value of the column to true.
		/// </summary>
		[TypeConverter(typeof(ValueConverter))]
		[Category("CheckBox Settings")]
		[DefaultValue(true)]
		[Description("Represents the actual value used when setting the value of the column to true.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object CheckBoxTrueValue
		{
			get
			{
				object value = this.ViewState["CheckBoxTrueValue"];
				if (value != null)
				{
					return value;
				}
				return true;
			}
			set
			{
				if (value == null || ((value is bool) && ((bool)value) == true))
				{
					this.ViewState["CheckBoxTrueValue"] = null;
				}
				else
				{
					this.ViewState["CheckBoxTrueValue"] = value;
				}
			}
		}

		/// <summary>
		/// Represents the actual value used when setting the value of a chek box column to false.
		/// </summary>
		[TypeConverter(typeof(ValueConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Category("CheckBox Settings")]
		[DefaultValue(false)]
		[Description("Represents the actual value used when setting the value of a chek box column to false.")]
		public object CheckBoxFalseValue
		{
			get
			{
				object value = this.ViewState["CheckBoxFalseValue"];
				if (value != null)
				{
					return value;
				}
				return false;
			}
			set
			{
				if (value == null || ((value is bool) && ((bool)value) == false))
				{
					this.ViewState["CheckBoxFalseValue"] = null;
				}
				else
				{
					this.ViewState["CheckBoxFalseValue"] = value;
				}
			}
		}

		/// <summary>
        /// Gets or sets a GridEXFormatStyle object used to draw image cells that belong to the column.
		/// </summary>
        [Category("Appearance")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("Gets or sets a GridEXFormatStyle object used to draw image cells that belong to the column.")]
        public GridEXFormatStyle ImageStyle
        {
            get
            {
                if (_imageStyle == null)
                {
                    _imageStyle = new GridEXFormatStyle(this.GridEX);
                    if (this.js)
                    {
                        ((IStateManager)_imageStyle).TrackViewState();
                    }
                }

                return _imageStyle;
            }
        }

        /// <summary>
        /// Format settings used to draw the header of the column.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Appearance")]
        [NotifyParentProperty(true)]
        [Description("Format settings used to draw the header of the column.")]
        public GridEXFormatStyle HeaderStyle
        {
            get
            {
                if (_headerStyle == null)
                {
                    _headerStyle = new GridEXFormatStyle(this.GridEX);
                    if (this.js)
                    {
                        ((IStateManager)_headerStyle).TrackViewState();
                    }
                }

                return _headerStyle;
            }//get
            set
            {
                this._headerStyle = value;
            }//set
        }//HeaderStyle

		/// <summary>
		/// Gets or sets the text displayed in a tool tip when users moves the mouse pointer over a column header.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets the text displayed in a tool tip when users moves the mouse pointer over a column header.")]
		public string HeaderToolTip
		{
			get
			{
				string value = (string)this.ViewState["HeaderToolTip"];
				return (!string.IsNullOrEmpty(value) ? value : string.Empty);
			}
			set
			{
				if (value != HeaderToolTip)
				{
                    this.ViewState["HeaderToolTip"] = value;
				}
			}
		}

		/// <summary>
		/// Indicates whether the column should be hidden when groupping by it.
		/// </summary>
		[DefaultValue(InheritableBoolean.Default)]
		[Category("Behavior")]
		[Description("Indicates whether the column should be hidden when groupping by it.")]
		public InheritableBoolean HideWhenGrouped
		{
			get
			{
				object value = this.ViewState["HideWhenGrouped"];
				if (value != null)
				{
					return (InheritableBoolean)value;
				}
				return InheritableBoolean.Default;
			}
			set
			{
				if (!Enum.IsDefined(typeof(InheritableBoolean), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (value == InheritableBoolean.Default)
				{
					this.ViewState["HideWhenGrouped"] = null;
					return;
				}
				this.ViewState["HideWhenGrouped"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether sort, find and filter operations sholud be done against the value or the display text of a cell.
		/// </summary>
        [DefaultValue(ColumnCompareTarget.Value)]
		[Description("Gets or sets a value indicating whether sort, find and filter operations sholud be done against the value or the display text of a cell.")]
		public ColumnCompareTarget CompareTarget
		{
			get
			{
				return DataEnumConverter.ConvertOut(BaseCompareTarget);
			}
			set
			{
                BaseCompareTarget = DataEnumConverter.ConvertIn(value);

				if (CompareTarget != ColumnCompareTarget.Value)
				{
					this.ViewState["CompareTarget"] = CompareTarget;
				}
				else
				{
					this.ViewState["CompareTarget"] = null;
				} // if Compare.Value
			}
		}//CompareTarget

        /// <summary>
        /// Determines the way value will be formatted.
        /// </summary>
        [DefaultValue(FormatMode.UseIFormattable)]
        [Category("Display")]
        [Description("Determines how values will be formatted.")]
        public FormatMode FormatMode
        {
            get
            {
                return DataEnumConverter.ConvertOut(BaseFormatMode);
            }
            set
            {
                BaseFormatMode = DataEnumConverter.ConvertIn(value);

                if (this.FormatMode != FormatMode.UseDefault)
                {
                    this.ViewState["CellValueFormatMode"] = this.FormatMode;
                }
                else
                {
                    this.ViewState["CellValueFormatMode"] = null;
                }
            }
        }//FormatMode

		/// <summary>
		/// The format to use when rendering values.
		/// </summary>
        [Category("Display")]
        [DefaultValue("")]
        [Description("The format to use when rendering values.")]
        public string FormatString
        {
            get
            {
                return BaseFormatString;
            }
            set
            {
                BaseFormatString = value;

                if (this.FormatString != String.Empty)
                {
                    this.ViewState["FormatString"] = this.FormatString;
                }
                else
                {
                    this.ViewState["FormatString"] = null;
                }
            }
        }//FormatString

		/// <summary>
		/// Gets or sets a value that indicates whether an ActAsSelector column 
		/// displays a check box in the header to allow the user to check all the rows at once. 
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Gets or sets a value that indicates whether an ActAsSelector column displays a check box in the header to allow the user to check all the rows at once.")]
		public bool UseHeaderSelector
		{
			get
			{
				object value = this.ViewState["UseHeaderSelector"];
				return ((value == null) ? true : (bool)value);
			}
			set
			{
				if (value != UseHeaderSelector)
				{
					if (value)
					{
						this.ViewState["UseHeaderSelector"] = null;
					}
					else
					{
						this.ViewState["UseHeaderSelector"] = value;
					}
				} // if 
			}
		}
		/// <summary>
		/// Represents the input mask used when editing a control.
		/// </summary>
		/// <remarks>
		/// Input masks define the way a value is entered by the user.
		/// </remarks>
		[DefaultValue("")]
		[Category("Edit")]
		[Description("Represents the input mask used when editing a control.")]
		[Editor(typeof(InputMaskEditor), typeof(UITypeEditor))]
		public string InputMask
		{
			get
			{
				string value = (string)this.ViewState["InputMask"];
				return (!string.IsNullOrEmpty(value) ? value : string.Empty);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					this.ViewState["InputMask"] = null;
				else
					this.ViewState["InputMask"] = value;
			}
		}

        internal string getInputMask()
        {
            string result = InputMask;

            if (result.Length == 0)
                return string.Empty;

            result = result.Replace("DecimalSeparatorMask", System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.CurrencyDecimalSeparator);
            result = result.Replace("GroupSeparatorMask", System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.CurrencyGroupSeparator);

            return result;
        }

		/// <summary>
		/// Determines the behavior of the control when an invalid value has been entered by the user in a cell that belongs to the column.
		/// </summary>
		[DefaultValue(InvalidValueAction.Default)]
		[Category("Edit")]
		[Description("Determines the behavior of the control when an invalid value has been entered by the user in a cell that belongs to the column.")]
		public InvalidValueAction InvalidValueAction
		{
			get
			{
				object value = this.ViewState["InvalidValueAction"];
				if (value == null)
				{
					if (this.GridEX == null)
					{
						return InvalidValueAction.Default;
					}
					return this.GridEX.InvalidValueAction;
				}
				return (InvalidValueAction)value;
			}
			set
			{
				if (!Enum.IsDefined(typeof(InvalidValueAction), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (this.InvalidValueAction != value)
				{
					if (value == InvalidValueAction.Default)
					{
						this.ViewState["InvalidValueAction"] = null;
						return;
					}
					this.ViewState["InvalidValueAction"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the message to display when an error in an edit cell operation ocurrs. 
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets the value of the message to display when an error in an edit cell operation ocurrs. ")]
		public string InvalidValueMessage
		{
			get
			{
				string value = (string)this.ViewState["InvalidValueMessage"];
				return (!string.IsNullOrEmpty(value) ? value : string.Empty);
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
                    this.ViewState["InvalidValueMessage"] = null;
					
				}
				else
				{
                    this.ViewState["InvalidValueMessage"] = value;
				}
			}
		}

		/// <summary>
		/// Represents the character used to mask characters of a password in a non WordWrap column.
		/// </summary>
		[DefaultValue('\0')]
		[Category("Display")]
		[Description("Represents the character used to mask characters of a password in a non WordWrap column.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public char PasswordChar
		{
			get
			{
				object value = this.ViewState["PasswordChar"];
				if (value != null)
				{
					return (char)value;
				}
				return '\0';
			}
			set
			{
				if (value == '\0')
				{
					this.ViewState["PasswordChar"] = null;
					return;
				}
				this.ViewState["PasswordChar"] = value;
			}
		}

        [Browsable(false)]
        [DefaultValue("")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string UsePasswordChar
        {
            get
            {
                return this.PasswordChar == '\0' ? string.Empty : new string(this.PasswordChar, 1);
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.PasswordChar = value[0];
                }
                else
                {
                    this.PasswordChar = '\0';
                }
            }
        }//UsePasswordChar

		/// <summary>
		/// Gets or sets the position the column occupies in its parent table.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(-1)]
		[Category("Layout")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Position
		{
			get
			{
                if (this.Table != null && this.Table.CellLayoutMode == CellLayoutMode.UseColumnSets)
                    return kt;

				object value = this.ViewState["ColIndex"];
				if (value != null)
				{
					return (int)value;
				}
				return -1;
			}
			set
			{
				bool recreateSchema = false;
				if (value != Position)
				{
					recreateSchema = true;
				}
				if (this.Table == null)
				{
					if (value < 0)
					{
						throw new IndexOutOfRangeException();
					}
					this.ViewState["ColIndex"] = value;
				}
				else if (this.Table != null)
				{
					if (value < 0 || value >= this.Table.Columns.Count)
					{
						throw new IndexOutOfRangeException();
					}
					int oldColIndex = this.Position;
					if (oldColIndex != -1)
					{
						this.Table.Columns.MoveTo(oldColIndex, value);
					}
					this.ViewState["ColIndex"] = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the value of the field can be updated in the related data source control. 
		/// </summary>
		[Description("Gets or sets a value indicating whether the value of the field can be updated in the related data source control. ")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				object value = this.ViewState["ReadOnly"];
				if (value == null && this.BasePropertyDescriptor != null)
				{
					return this.BasePropertyDescriptor.IsReadOnly;
				}
				return ((value != null) ? (bool)value : false);
			}
			set
			{
				this.ViewState["ReadOnly"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the column is visible or hidden.
		/// </summary>
		[DefaultValue(true)]
		[Category("Layout")]
		[Description("Gets or sets a value indicating whether the column is visible or hidden.")]
		public bool Visible
		{
			get
			{
				object value = this.ViewState["Visible"];
				return ((value == null) ? true : (bool)value);
			}
			set
			{
				if (value != Visible)
				{
					if (value)
					{
						this.ViewState["Visible"] = null;
					}
					else
					{
						this.ViewState["Visible"] = value;
					}
					if (!value && this.Table != null)
					{
						this.Table.GridEX.RaiseColumnVisibleChanged(this);
					}
				} // if
			}
		}

		/// <summary>
		/// Indicates whether a column belongs to the group by box.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsGrouped
		{
			get
			{
				return (Group != null);
			}
		}

		/// <summary>
		/// Indicates whether a column has one or more SortKeys.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSorted
		{
			get
			{
				if (SortKey == null)
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Determines which sort indicator appears in the header of the column.
		/// </summary>
		[DefaultValue(SortIndicator.Automatic)]
		[Description("Determines which sort indicator appears in the header of the column.")]
		public SortIndicator SortIndicator
		{
			get
			{
				object value = this.ViewState["SortIndicator"];
				if (value != null)
				{
					return (SortIndicator)value;
				}
				return Janus.Web.GridEX.SortIndicator.Automatic;
			}
			set
			{
				if (!Enum.IsDefined(typeof(SortIndicator), value))
				{
					throw new System.ComponentModel.InvalidEnumArgumentException();
				}
				if (value == SortIndicator.Automatic)
				{
					this.ViewState["SortIndicator"] = null;
					return;
				}
				this.ViewState["SortIndicator"] = value;
			}
		}

        /// <summary>
        /// Gets or sets a value the defines the scroll bars style for a non WordWrap editbox.
        /// </summary>
        [Description("Gets or sets the ScrollBars style to use when editing in a textbox or textarea.")]
        [DefaultValue(ScrollBars.None)]
        public ScrollBars ScrollBars
        {
            get
            {
                object value = this.ViewState["ScrollBars"];
                if (value != null)
                {
                    return (ScrollBars)value;
                }

                return Janus.Web.GridEX.ScrollBars.None;
            }
            set
            {
                if (!Enum.IsDefined(typeof(ScrollBars), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                if (value == ScrollBars.None)
                {
                    this.ViewState["ScrollBars"] = null;
                }
                else
                {
                    this.ViewState["ScrollBars"] = value;
                }
            }
        }

		/// <summary>
		/// Indcates whether the user can select cells that belong to the column.
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Gets or sets a value indcating whether the user can select cells that belong to the column.")]
		public bool Selectable
		{
			get
			{
				object value = this.ViewState["Selectable"];
				return ((value == null) ? true : (bool)value);
			}
			set
			{
				if (value != Selectable)
				{
					if (value)
					{
						this.ViewState["Selectable"] = null;
					}
					else
					{
						this.ViewState["Selectable"] = value;
					} // if
				}
			}
		}

		/// <summary>
		/// Indicates whether the checkbox selector is shown inside the cells of the column.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether the checkbox selector is shown inside the cells of the column.")]
		public bool ShowRowSelector
		{
			get
			{
				object value = this.ViewState["ShowRowSelector"];
                return (value != null && (bool)value);
			}
			set
			{
				if (value != ShowRowSelector)
				{
					if (value)
					{
						this.ViewState["ShowRowSelector"] = value;
					}
					else
					{
						this.ViewState["ShowRowSelector"] = null;
					} // if
				}
			}
		}

        /// <summary>
        /// Gets the list of values used by combo cells of the column.
        /// </summary>
        [DefaultValue(null)]
        [Category("Combo Settings")]
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEXValueListItemCollection ValueList
        {
            get
            {
                GridEXValueListItemCollection res = (GridEXValueListItemCollection)BaseValueList;

                if (res != null && this.js)
                {
                    bool tracking = ((IStateManager)res).IsTrackingViewState;
                    if (!tracking)
                        ((IStateManager)res).TrackViewState();
                }

                return res;
            }
        }

        internal CellToolTip getCellToolTip()
        {
            return (this.CellToolTip == CellToolTip.Default) ? this.Table.getCellToolTip() : this.CellToolTip;
        }

        internal string getColToolTipText()
        {
            if (this.CellToolTip == CellToolTip.Default)
                return this.Table.getTableToolTipText();
            else if (this.CellToolTip == CellToolTip.UseCellToolTipText)
                return this.CellToolTipText;
            else
                return string.Empty;
        }
	}
}
