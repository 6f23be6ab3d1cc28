/*
 * Connects a data source to the timeline and holds the control's display defaults. Each *Member
 * setter stores a BindingMemberInfo for its role and caches the field part of that member. The
 * Get*MemberField properties return those cached names to callers, or return the fixed column
 * names of the internal "Items" table that CreateDataTable builds when unboundMode is set. Filter, stored
 * filter and field collections are all read through dataManager.RootTable. SynchHeight must run before
 * RecalculateLayout whenever the font, the image list or the duration bar size changes, because
 * row heights feed the layout. MinDate and MaxDate keep minDate no later than maxDate and pass each change
 * on to dropDownCalendar, the layout and SynchRowTop.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Data;
using System.Drawing.Design;
using System.Security.Permissions;

using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Internal;
using System.ComponentModel.Design;

namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Represents a control that displays data which are associated with a date.
    /// </summary>
    public partial class TimeLine : ScrollableBase, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor
    {
        #region Public Properties

        /// <summary>
        /// Rebuilds the unbound item table from scratch: five fixed columns, then one column for
        /// each field mapped as Custom, then a binding reset.
        /// </summary>
        private void CreateDataTable()
        {
            // Any earlier table is disposed first, so itemsTable never keeps an older instance alive
            // after it is replaced.
            if (itemsTable != null)
                ReleaseDataTable();

            // These fixed column names are the ones the Get*MemberField properties return when unboundMode
            // is true, so renaming a column here means renaming it there as well.
            itemsTable = new System.Data.DataTable("Items");
            itemsTable.Columns.Add("StartTime", typeof(DateTime));
            itemsTable.Columns.Add("EndTime", typeof(DateTime));
            itemsTable.Columns.Add("Text", typeof(string));
            itemsTable.Columns.Add("EstimatedStartTime", typeof(DateTime));
            itemsTable.Columns.Add("EstimatedEndTime", typeof(DateTime));

            foreach (TimeLineField field in this.Fields)
            {
                // Only Custom-mapped fields get a column of their own; the start, end and text
                // roles already use the fixed columns.
                if (field.DataMemberMapping == DataMemberMapping.Custom)
                {
                    try
                    {
                        // If creating the column with the field's declared Type throws, the catch
                        // adds the column again typed as object, so the field still has a column
                        // that accepts any value.
                        itemsTable.Columns.Add(new DataColumn(field.DataMember, field.Type));
                    }
                    catch
                    {
                        itemsTable.Columns.Add(new DataColumn(field.DataMember, typeof(object)));
                    }
                }
            }

            // The binding is reset with a null source and an empty member only after the table
            // structure is complete.
            this.SetDataConnection(null, new BindingMemberInfo(""), true);
        }

        [Browsable(false)]
        public TimeLineGroupHeaderTotalCollection GroupHeaderTotals
        {
            get
            {
                // The cast assumes the root table's group totals collection is the
                // TimeLine-specific collection type.
                return (TimeLineGroupHeaderTotalCollection)GetDataTable().RootTable.GroupTotals;
            }
        }

        private void ReleaseDataTable()
        {
            // Does nothing when itemsTable is already null, and nulling it after Dispose stops a later
            // CreateDataTable call from disposing the same table a second time.
            if (itemsTable != null)
            {
                itemsTable.Dispose();
                itemsTable = null;
            }
        }

        ///<summary>
        ///Gets the collection of StoredFilter Objects which may be applied to the control.
        ///</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TimeLineStoredFilterCollection StoredFilters
        {
            get
            {
                return (TimeLineStoredFilterCollection)dataManager.RootTable.StoredFilters;
            }
        }

        /// <summary>
        /// Represents the criteria used to filter the items in the control.  To call the filter editor dialog box at design time, click the ellipsis (…) button next to the (Advanced) node in the Properties window.
        /// </summary>
        [DefaultValue(null), Category("Groups and Filter"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Description("Represents the criteria used to filter the items in the TimeLine."), Editor(typeof(Design.FilterConditionEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(Design.FilterConditionConverter))]
        public IFilterCondition FilterCondition
        {
            get
            {
                return (IFilterCondition)dataManager.RootTable.FilterCondition;
            }
            set
            {
                // This is a reference comparison, because an interface type has no overloaded
                // operator. Assigning the same instance again therefore stores nothing and raises
                // no FilterApplied event.
                if (value != dataManager.RootTable.FilterCondition)
                {
                    dataManager.RootTable.FilterCondition = (Janus.Data.IFilterCondition)value;

                    // FilterApplied is raised after the condition is stored, so handlers see the
                    // new value. It is also raised when the condition is set to null, which is how
                    // RemoveFilter reports the removal.
                    OnFilterApplied(EventArgs.Empty);
                    // The rows the filter hides are laid out again at the next paint.
                    this._RecalculateLayout();
                }
            }
        }

        ///<summary>
        ///Returns the filter being currently applied to the control.  The returned value be null if there is no filter applied.
        ///</summary>
        [Browsable(false)]
        public TimeLineFilterCondition FilterConditionApplied
        {
            get
            {
                // Returns the inner FilterCondition of the current condition, cast to the TimeLine
                // type, or null when no condition is set.
                return FilterCondition != null ? (TimeLineFilterCondition)FilterCondition.FilterCondition : null;
            }
        }

        /// <summary>
        /// Clears the filter through the FilterCondition setter, so FilterApplied is raised only
        /// when a filter was actually set.
        /// </summary>
        public void RemoveFilter()
        {
            FilterCondition = null;
        }

        /// <summary>
        /// Returns the "EstimatedStartTime" column name while unboundMode is true; otherwise returns estimatedStartTimeField,
        /// which the EstimatedStartTimeMember setter fills. The four properties below follow the
        /// same rule for their own roles.
        /// </summary>
        internal string GetStartDateMemberField
        {
            get
            {
                if (unboundMode)
                    return "EstimatedStartTime";

                return estimatedStartTimeField;
            }
        }

        /// <summary>
        /// Falls back to estimatedEndTimeField, which the EstimatedEndTimeMember setter fills.
        /// </summary>
        internal string GetEndDateMemberField
        {
            get
            {
                if (unboundMode)
                    return "EstimatedEndTime";

                return estimatedEndTimeField;
            }
        }

        /// <summary>
        /// Falls back to startTimeField, which the StartTimeMember setter fills.
        /// </summary>
        internal string GetStartTimeMemberField
        {
            get
            {
                if (unboundMode)
                    return "StartTime";

                return startTimeField;
            }
        }

        /// <summary>
        /// Falls back to endTimeField, which the EndTimeMember setter fills.
        /// </summary>
        internal string GetEndTimeMemberField
        {
            get
            {
                if (unboundMode)
                    return "EndTime";

                return endTimeField;
            }
        }

        /// <summary>
        /// Falls back to textField, which the TextMember setter fills.
        /// </summary>
        internal string GetTitleMemberField
        {
            get
            {
                if (unboundMode)
                    return "Text";

                return textField;
            }
        }

        /// <summary>
        /// Gets or sets the field that determines the start time of the items which are not having a proper start date.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Design.DataSourceFieldsEditor), typeof(UITypeEditor)),
        Category("Data"), Description("Specifies the property of the data source to map to the EstimatedStartTime property of the TimeLineItem objects."),
        TypeConverter(typeof(Design.DataSourceFieldsConverter))]
        public string EstimatedStartTimeMember
        {
            get
            {
                return estimatedStartTimeBinding.BindingMember;
            }
            set
            {
                // Null is normalized to an empty string, so neither the getter nor the comparison
                // below ever sees null.
                if (value == null)
                    value = "";

                // BindingMemberInfo splits the member at its last dot. For example,
                // "Orders.ShipDate" gives BindingPath "Orders" and BindingField "ShipDate", and a
                // name with no dot has an empty path.
                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);

                // An unchanged member returns early, so setting the same name again triggers no
                // refresh.
                if (bindingMemberInfo.Equals(estimatedStartTimeBinding))
                    return;

                // Outside a data retrieval, the setter may also fill DataMember and then refreshes
                // the bound items. During a retrieval it only stores the member and its cached
                // field, so no refresh starts while data is being retrieved.
                if (!isBinding)
                {
                    // An empty DataMember is taken from the member's path, so setting
                    // "Orders.ShipDate" first makes DataMember "Orders".
                    if (DataMember == "")
                        DataMember = bindingMemberInfo.BindingPath;

                    estimatedStartTimeBinding = bindingMemberInfo;

                    // estimatedStartTimeField keeps only the field part of the member, which is the name
                    // GetStartDateMemberField hands out.
                    estimatedStartTimeField = estimatedStartTimeBinding.BindingField;

                    RefreshBoundItems();
                }
                else
                {
                    estimatedStartTimeBinding = bindingMemberInfo;

                    estimatedStartTimeField = estimatedStartTimeBinding.BindingField;
                }
            }
        }

        /// <summary>
        /// Gets or sets the field that determines the end time of the items which are not having a proper end date.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Design.DataSourceFieldsEditor), typeof(UITypeEditor)),
        Category("Data"), Description("Specifies the property of the data source to map to the EstimatedEndTime property of the TimeLineItem objects."),
        TypeConverter(typeof(Design.DataSourceFieldsConverter))]
        public string EstimatedEndTimeMember
        {
            get
            {
                return estimatedEndTimeBinding.BindingMember;
            }
            set
            {
                if (value == null)
                    value = "";

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);

                if (bindingMemberInfo.Equals(estimatedEndTimeBinding))
                    return;

                // Follows the same steps as EstimatedStartTimeMember; the cached field goes to estimatedEndTimeField
                // for GetEndDateMemberField.
                if (!isBinding)
                {
                    if (DataMember == "")
                        DataMember = bindingMemberInfo.BindingPath;

                    estimatedEndTimeBinding = bindingMemberInfo;

                    estimatedEndTimeField = estimatedEndTimeBinding.BindingField;

                    RefreshBoundItems();
                }
                else
                {
                    estimatedEndTimeBinding = bindingMemberInfo;

                    estimatedEndTimeField = estimatedEndTimeBinding.BindingField;
                }
            }
        }

        /// <summary>
        /// Gets or sets the start date of the item.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Design.DataSourceFieldsEditor), typeof(UITypeEditor)),
        Category("Data"), Description("Specifies the property of the data source to map to the StartTime property of the TimeLineItem objects."),
        TypeConverter(typeof(Design.DataSourceFieldsConverter))]
        public string StartTimeMember
        {
            get
            {
                return startTimeBinding.BindingMember;
            }
            set
            {
                if (value == null)
                    value = "";

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);

                if (bindingMemberInfo.Equals(startTimeBinding))
                    return;

                if (!isBinding)
                {
                    if (DataMember == "")
                        DataMember = bindingMemberInfo.BindingPath;

                    startTimeBinding = bindingMemberInfo;

                    startTimeField = startTimeBinding.BindingField;

                    // Unlike the estimated members, a start time change also calls
                    // dataManager.Refresh(true) before the bound items are refreshed; this is skipped when
                    // dataManager is null.
                    if (dataManager != null)
                        dataManager.Refresh(true);

                    RefreshBoundItems();
                }
                else
                {
                    startTimeBinding = bindingMemberInfo;

                    startTimeField = startTimeBinding.BindingField;
                }
            }
        }

        /// <summary>
        /// Gets or sets the end date of the item.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Design.DataSourceFieldsEditor), typeof(UITypeEditor)),
        Category("Data"), Description("Specifies the property of the data source to map to the EndTime property of the TimeLineItem objects."),
        TypeConverter(typeof(Design.DataSourceFieldsConverter))]
        public string EndTimeMember
        {
            get
            {
                return endTimeBinding.BindingMember;
            }
            set
            {
                if (value == null)
                    value = "";

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);

                if (bindingMemberInfo.Equals(endTimeBinding))
                    return;

                if (!isBinding)
                {
                    if (DataMember == "")
                        DataMember = bindingMemberInfo.BindingPath;

                    endTimeBinding = bindingMemberInfo;

                    endTimeField = endTimeBinding.BindingField;

                    // As with StartTimeMember, dataManager is refreshed before the bound items whenever dataManager
                    // is not null.
                    if (dataManager != null)
                        dataManager.Refresh(true);

                    RefreshBoundItems();
                }
                else
                {
                    endTimeBinding = bindingMemberInfo;

                    endTimeField = endTimeBinding.BindingField;
                }
            }
        }

        /// <summary>
        /// Gets or sets the caption of the item.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Design.DataSourceFieldsEditor), typeof(UITypeEditor)),
        Category("Data"), Description("Specifies the property of the data source to map to the Text property of the TimeLineItem objects."),
        TypeConverter(typeof(Design.DataSourceFieldsConverter))]
        public string TextMember
        {
            get
            {
                return textBinding.BindingMember;
            }
            set
            {
                if (value == null)
                    value = "";

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);

                if (bindingMemberInfo.Equals(textBinding))
                    return;

                // Follows the same steps as the other members; textField is the name GetTitleMemberField
                // returns.
                if (!isBinding)
                {
                    if (DataMember == "")
                        DataMember = bindingMemberInfo.BindingPath;

                    textBinding = bindingMemberInfo;

                    textField = textBinding.BindingField;

                    RefreshBoundItems();
                }
                else
                {
                    textBinding = bindingMemberInfo;

                    textField = textBinding.BindingField;
                }
            }
        }

        /// <summary>
        /// Gets or sets the database field used as tooltip for the item.
        /// </summary>
        [DefaultValue(""), Editor(typeof(Design.DataSourceFieldsEditor), typeof(UITypeEditor)),
        Category("Data"), Description("Specifies the property of the data source to use as tooltip for the item when the ItemToolTip property is set as UseToolTipMember."),
        TypeConverter(typeof(Design.DataSourceFieldsConverter))]
        public string ToolTipMember
        {
            get
            {
                return toolTipBinding.BindingMember;
            }
            set
            {
                if (value == null)
                    value = "";

                BindingMemberInfo bindingMemberInfo = new BindingMemberInfo(value);

                if (bindingMemberInfo.Equals(toolTipBinding))
                    return;

                // Only the DataMember default is applied here: no field is cached and no refresh
                // runs. GetToolTipMemberValue reads the member each time it is called, so a change
                // shows up on the next tooltip.
                if ((!isBinding) && (DataMember == ""))
                    DataMember = bindingMemberInfo.BindingPath;

                toolTipBinding = bindingMemberInfo;
            }
        }

        [Browsable(false), Description("Represents the collection of the items contained in the TimeLine control")]
        public TimeLineItemCollection Items
        {
            get { return items; }
        }

        [Browsable(false)]
        public TimeLineSelectedItemCollection SelectedItems
        {
            // Returns selectedItems as it is; AddObjectToSelectedCollection creates the collection when selectedItems
            // is null.
            get { return selectedItems; }
        }

        /// <summary>
        /// Gets the style applied to the specified themed area of the control.
        /// </summary>
        /// <param name="themedArea">Themed area of the Control.</param>
        /// <returns>Returns the style applied to the specified themed area.</returns>
        internal VisualStyle GetStyle(ThemedArea themedArea)
        {
            VisualStyle visualStyle = VisualStyle.Default;

            // Themed areas without a case below keep VisualStyle.Default.
            switch (themedArea)
            {
                case ThemedArea.Border:
                    visualStyle = VisualStyleAreas.ControlBorderStyle;
                    break;

                case ThemedArea.GroupRows:
                    visualStyle = VisualStyleAreas.GroupRowsStyle;
                    break;

                case ThemedArea.LowerTierScale:
                    visualStyle = VisualStyleAreas.BottomTierScaleStyle;
                    break;

                case ThemedArea.DropDownCalendar:
                    visualStyle = VisualStyleAreas.DropDownCalendarStyle;
                    break;

                case ThemedArea.UpperTierScale:
                    visualStyle = VisualStyleAreas.UpperTierScaleStyle;
                    break;
            }

            // If the specified visual style is not defined, use the default visual style of the control
            if (visualStyle == VisualStyle.Default)
            {
                // Any area still at Default falls back to the control's own style. For example,
                // GroupRows with GroupRowsStyle left at Default is drawn with VisualStyle.
                visualStyle = this.VisualStyle;
            }

            return visualStyle;
        }

        /// <summary>
        /// Adds a TimeLineObject to the collection of the selected items.
        /// </summary>
        /// <param name="item">The object which is to be added in to the collection.</param>
        internal void AddObjectToSelectedCollection(ITimeLineObject item)
        {
            // The selected collection is created on the first add whenever selectedItems is null.
            if (selectedItems == null)
            {
                selectedItems = new TimeLineSelectedItemCollection(this);
            }

            selectedItems.Add(item);
        }

        /// <summary>
        /// Removes a TimeLineObject object from the collection of selected items.
        /// </summary>
        /// <param name="item">
        ///		The object which is to be removed from the collection.
        ///	</param>
        internal void RemoveObjectFromSelectedCollection(ITimeLineObject item)
        {
            // Objects not in the collection are ignored. When the object wraps an item, that
            // item's selected flag is cleared before the object is removed.
            if (selectedItems != null && selectedItems.Contains(item))
            {
                if (item.Item != null)
                    item.Item.selected = false;

                selectedItems.Remove(item);
            }
        }

        /// <summary>
        /// Retrieves the value which is in the field specified as the tooltip member of the item.
        /// </summary>
        /// <param name="item">The object which is used to get the value of the member specified as tooltip.</param>
        internal string GetToolTipMemberValue(TimeLineItem item)
        {
            // Returns an empty string when no ToolTipMember is set or the item has no Row.
            if (ToolTipMember.Length > 0)
            {
                if (item.dataRow != null)
                    return item.dataRow.GetValue(ToolTipMember) + "";
            }

            return "";
        }

        /// <summary>
        /// Returns a string that indicates the value of the object for a TimeLineField in order to be displayed on the control’s user interface.
        /// </summary>
        /// <param name="aValue">The object whose value is to be displayed.</param>
        /// <param name="field">The field of control used to display the object.</param>
        /// <returns>The System.String which represents the value of the object.</returns>
        internal string GetStringValueForField(object aValue, TimeLineField field)
        {
            // With a value list that replaces values, a matching list item supplies the text.
            // Otherwise the same rules apply as without a list. For example, if the list maps 1 to
            // "Open": 1 gives "Open", 2 gives "2", and DBNull gives GroupEmptyString.
            if (field.ValueList != null && field.ValueList.ReplaceValues)
            {
                TimeLineValueListItem item = field.ValueList[aValue];

                if (item != null)
                {
                    return item.Text;
                }
                else
                {
                    if (aValue == DBNull.Value)
                    {
                        return field.GroupEmptyString;
                    }

                    // aValue is expected to be non-null, with DBNull as the marker for an empty
                    // value; ToString is called on it directly.
                    return aValue.ToString();
                }
            }

            if (aValue == DBNull.Value)
            {
                return field.GroupEmptyString;
            }

            return aValue.ToString();
        }

        /// <summary>
        /// Rebuilds the field structure from the current data source with
        /// dataManager.CreateTableStructure(false), then raises DataSourceRetrieved. Does nothing when there
        /// is no DataSource or while a retrieval is under way.
        /// </summary>
        public void RetrieveFields()
        {
            if (this.DataSource != null && !isBinding)
            {
                dataManager.CreateTableStructure(false);

                RaiseDataSourceRetrieved(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the key of the default image for items that do not have their own image.
        /// </summary>
        [DefaultValue(""), Category("Timeline Items"), Description("The key accessor for the image in the ImageList that will be the default image displayed in the items.."), Editor(typeof(Design.ImageKeyEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(Design.ImageKeyConverter))]
        public string DefaultItemsImageKey
        {
            get { return defaultItemsImageKey; }
            set
            {
                if (value == null)
                    value = "";

                if (defaultItemsImageKey != value)
                {
                    defaultItemsImageKey = value;
                    // The key and the index exclude each other. Setting the key to "Bar" resets
                    // the index to -1, so the key is what picks the image.
                    defaultItemsImageIndex = -1;

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the image index for items when the item does not have its own image. Often, the image index is calculated via the DefaultItemsImageKey property.
        /// </summary>
        [DefaultValue(-1), Category("Timeline Items"), Description("Specifies the default image list index value of the image displayed in the items."), Editor(typeof(Design.ImageIndexEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(Design.ImageIndexConverter))]
        public int DefaultItemsImageIndex
        {
            get
            {
                return defaultItemsImageIndex;
            }
            set
            {
                if (defaultItemsImageIndex != value)
                {
                    defaultItemsImageIndex = value;
                    // Setting the index, for example to 3, clears the key, so the index alone
                    // picks the image.
                    defaultItemsImageKey = "";

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Represents the field on which the values in the TimeLine’s ImageList are drawn in the body area of the control.
        /// </summary>
        internal TimeLineField ItemsImageField
        {
            get { return itemsImageField; }
        }

        /// <summary>
        /// Represents the field on which the values in the TimeLine’s ImageList are drawn in the body area of the control.
        /// </summary>
        internal void SetItemsImageField(TimeLineField value)
        {
            // Only one field can be the items image field. The previous field's ItemsImage flag is
            // cleared here, but the new field's flag is not set here.
            if (itemsImageField != value)
            {
                if (itemsImageField != null)
                    itemsImageField.ItemsImage = false;
                itemsImageField = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets a TimeLineFieldCollection representing the fields of the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public TimeLineFieldCollection Fields
        {
            get { return (TimeLineFieldCollection)dataManager.RootTable.Fields; }
        }

        /// <summary>
        /// Determines the default AlphaMode used in format styles with AlphaMode empty.
        /// </summary>
        [DefaultValue(AlphaMode.Opaque), Category("Appearance"), Description("Determines the default AlphaMode used in format styles with AlphaMode empty.")]
        public AlphaMode DefaultAlphaMode
        {
            get
            {
                return backgroundAlphaMode;
            }
            set
            {
                // Undefined enum values throw InvalidEnumArgumentException. Empty is rejected
                // because DefaultAlphaMode is the value the other two modes fall back to when they
                // are Empty.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (value == AlphaMode.Empty)
                    throw new InvalidOperationException("DefaultAlphaMode = Empty");
                else
                    if (backgroundAlphaMode != value)
                {
                    backgroundAlphaMode = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines the default AlphaMode used in format styles with BackColorAlphaMode empty.
        /// </summary>
        [DefaultValue(AlphaMode.Empty), Category("Appearance"), Description("Represents the default BackColorAlphaMode used in format styles with BackColorAlphaMode empty.")]
        public AlphaMode DefaultBackColorAlphaMode
        {
            get
            {
                return defaultBackColorAlphaMode;
            }
            set
            {
                // Empty is allowed here; in that case EffectiveBackAlphamode uses DefaultAlphaMode
                // instead.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (value != defaultBackColorAlphaMode)
                {
                    defaultBackColorAlphaMode = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines the default AlphaMode used in format styles with ForeColorAlphaMode empty.
        /// </summary>
        [DefaultValue(AlphaMode.Empty), Category("Appearance"), Description("Represents the default ForeColorAlphaMode used in format styles with ForeColorAlphaMode empty.")]
        public AlphaMode DefaultForeColorAlphaMode
        {
            get
            {
                return defaultForeColorAlphaMode;
            }
            set
            {
                // Empty is allowed here; in that case EffectiveForeAlphamode uses DefaultAlphaMode
                // instead.
                if (!Enum.IsDefined(typeof(AlphaMode), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (value != defaultForeColorAlphaMode)
                {
                    defaultForeColorAlphaMode = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines the default alpha level used in format styles with Alpha property empty.
        /// </summary>
        [DefaultValue(255), Category("Appearance"), Description("Determines the default alpha level used in format styles with Alpha property empty.")]
        public int DefaultAlpha
        {
            get
            {
                return alphaLevel;
            }
            set
            {
                // Accepts 0 to 255 inclusive. EffectiveAlpha uses this value only when
                // DefaultAlphaMode is UseAlpha.
                if (value < 0 || value > 255)
                    throw new ArgumentOutOfRangeException();

                if (alphaLevel != value)
                {
                    alphaLevel = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the used BackColorAlphaMode.
        /// </summary>
        internal AlphaMode EffectiveBackAlphamode
        {
            get
            {
                // For example, a back mode of Empty with DefaultAlphaMode Transparent yields
                // Transparent, while a back mode of Opaque yields Opaque whatever the default is.
                if (defaultBackColorAlphaMode == AlphaMode.Empty)
                    return backgroundAlphaMode;

                return defaultBackColorAlphaMode;
            }
        }

        /// <summary>
        /// Gets the used ForeColortAlphaMode.
        /// </summary>
        internal AlphaMode EffectiveForeAlphamode
        {
            get
            {
                if (defaultForeColorAlphaMode == AlphaMode.Empty)
                    return backgroundAlphaMode;

                return defaultForeColorAlphaMode;
            }
        }

        /// <summary>
        /// Gets the used Alpha value of the background color.
        /// </summary>
        internal int EffectiveAlpha
        {
            get
            {
                // Reads only DefaultAlphaMode, not the back or fore modes. UseAlpha with
                // DefaultAlpha 128 gives 128, Transparent gives 0, and every other mode gives 255.
                if (backgroundAlphaMode == AlphaMode.UseAlpha)
                    return alphaLevel;

                if (backgroundAlphaMode == AlphaMode.Transparent)
                    return 0;

                return 255;
            }
        }

        /// <summary>
        /// Determines the default blend percentage used in format styles with Blend empty. Valid values are from 0 to 1.
        /// </summary>
        [DefaultValue(0.0f), Category("Appearance"), Description("The default percentage used in format styles with Blend empty. Valid values are from 0 to 1")]
        public float DefaultBlend
        {
            get
            {
                return defaultBlend;
            }
            set
            {
                if (defaultBlend != value)
                {
                    // The 0 to 1 range is checked only when the value changes. Invalidate(true)
                    // also repaints child controls.
                    if (value < 0.0f || value > 1.0f)
                        throw new ArgumentOutOfRangeException("DefaultBlend", "Valid values are from 0 to 1.0f");

                    defaultBlend = value;
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Represents the color that blends with the BackColor of the format styles with Blend greater than 0.
        /// </summary>
        [Category("Appearance"), Description("The color that blends with the BackColor of format styles with Blend greater than 0")]
        public Color BlendColor
        {
            get
            {
                // An Empty stored color means the getter follows VisualStyleManager's WindowColor
                // when a manager is set, and SystemColors.Window otherwise. The fallback is read
                // on every call, so it tracks changes to those sources.
                if (blendColor.IsEmpty)
                {
                    if (this.VisualStyleManager != null && this.ColorSchemeText != null)
                        return this.ColorSchemeText.WindowColor;
                    return SystemColors.Window;
                }
                return blendColor;
            }
            set
            {
                if (!blendColor.Equals(value))
                {
                    blendColor = value;
                    Invalidate(true);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBlendColor()
        {
            BlendColor = Color.Empty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBlendColor()
        {
            // The color is serialized only when set explicitly; ResetBlendColor returns it to
            // Empty and so to the fallback.
            return !blendColor.IsEmpty;
        }

        /// <summary>
        /// Represents the Font of the tooltip for the items. The default value of this property is the control's Font.
        /// </summary>
        [Description("Represents the font used in the tooltip of the items.")]
        public Font TooltipFont
        {
            get
            {
                // A null stored font means the tooltip follows the control's Font. Setting the
                // property does not invalidate the control.
                return tooltipFont == null ? this.Font : tooltipFont;
            }
            set
            {
                tooltipFont = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTooltipFont()
        {
            // The font is serialized only when one has been assigned.
            return (tooltipFont != null);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            // Row heights are derived from the font height, so they must be recomputed before the
            // layout runs.
            SynchHeight();

            RecalculateLayout();
        }

        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);

            // The new context is stored in bindingContext before Refetch runs.
            bindingContext = BindingContext;

            Refetch();
        }

        [DefaultValue(7), Description("Represents the height of the item's duration bar")]
        public int ItemsDurationBarHeight
        {
            get
            {
                return itemsDurationBarHeight;
            }
            set
            {
                if (itemsDurationBarHeight != value)
                {
                    itemsDurationBarHeight = value;

                    // The bar height adds to rowHeight when showItemsDurationBar or showItemsEstimatedDurationBar is set, so the heights are
                    // recomputed before the layout.
                    SynchHeight();

                    RecalculateLayout();
                }
            }
        }

        /// <summary>
        /// Derives rowHeight and itemTimeLineRowHeight from the font, the image list and the duration bar flags. For
        /// example, a font height of 13.3 gives rowHeight = 13 + 4 = 17 and itemTimeLineRowHeight = 21. A 16 px image
        /// raises rowHeight to 18, and itemTimeLineRowHeight stays 21. With bar height 7 and both flags set, rowHeight becomes 18
        /// + 8 + 8 = 34.
        /// </summary>
        private void SynchHeight()
        {
            rowHeight = ((int)Font.GetHeight()) + 4;
            itemTimeLineRowHeight = rowHeight + 4;

            // An image needs its height plus 2. Each height is only ever raised by this step,
            // never lowered.
            if (ImageList != null)
            {
                int hh = ImageList.ImageSize.Height + 2;
                if (hh > rowHeight)
                    rowHeight = hh;

                if (hh > itemTimeLineRowHeight)
                    itemTimeLineRowHeight = hh;
            }

            // Each flag adds one bar plus a 1 px gap, and only to rowHeight; itemTimeLineRowHeight is left as it is.
            if (showItemsDurationBar)
                rowHeight += this.ItemsDurationBarHeight + 1;
            if (showItemsEstimatedDurationBar)
                rowHeight += this.ItemsDurationBarHeight + 1;
        }

        internal int ItemTimeLineRowHeight
        {
            get
            {
                // An explicit RowHeight (explicitRowHeight > 0) overrides the computed itemTimeLineRowHeight.
                if (explicitRowHeight > 0)
                    return explicitRowHeight;
                else
                    return itemTimeLineRowHeight;
            }
        }

        internal void SetItemTimeLineRowHeight(int value)
        {
            // Writes itemTimeLineRowHeight only. It has no effect while explicitRowHeight > 0, and the next SynchHeight overwrites
            // it.
            if (itemTimeLineRowHeight != value)
            {
                itemTimeLineRowHeight = value;
            }
        }

        [Category("Groups and Filter"), Description("Specifies the height of the rows in the control ")]
        public int RowHeight
        {
            get
            {
                // For example, RowHeight 30 returns 30 whatever the font is, while -1 returns the
                // computed rowHeight.
                if (explicitRowHeight > 0)
                    return explicitRowHeight;
                else
                    return rowHeight;
            }
            set
            {
                if (explicitRowHeight != value)
                {
                    // Any value of 0 or less returns to the computed height. -1 is the value
                    // ResetRowHeight uses and the one ShouldSerializeRowHeight treats as unset.
                    // SynchRowTop runs after the value is stored.
                    explicitRowHeight = value;
                    SynchRowTop();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRowHeight()
        {
            return explicitRowHeight != -1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetRowHeight()
        {
            RowHeight = -1;
        }

        /// <summary>
        /// Walks the group tree depth first and carries the running height total through each call.
        /// Group rows produce entries in layoutEngine; the heights come from AddRow at the leaves.
        /// </summary>
        private int GetRowWithLanesHeights(Graphics graphics, JanusRowCollection rows, LayoutRow entry, int totalRowHeight)
        {
            // A collection with no Group holds data rows. Their heights come from AddRow,
            // using the index of the enclosing entry's group, or 0 when there is none.
            if (rows.Group == null)
            {
                // for data rows with root group
                if (entry.RowType == RowType.Group && entry.GroupIndex >= 0)
                    totalRowHeight = this.AddRow(rows, graphics, entry, entry.GroupIndex, totalRowHeight);
                else
                    totalRowHeight = this.AddRow(rows, graphics, entry, 0, totalRowHeight);

                return totalRowHeight;
            }

            foreach (JanusRow group in rows)
            {
                // A hidden group is skipped together with all its descendants, so it adds neither
                // entries nor height.
                if (group.Visible)
                {
                    LayoutRow currentEntry = new LayoutRow(RowType.Group, group, entry);
                    currentEntry.GroupIndex = rows.Group.Index;
                    // The group's entry is added before its children's entries, so layoutEngine ends up in
                    // depth-first pre-order, with each group followed by its contents.
                    layoutEngine.Add(currentEntry);

                    // The returned total becomes the starting total for the next sibling.
                    totalRowHeight = this.GetRowWithLanesHeights(graphics, group.Rows, currentEntry, totalRowHeight);
                }
            }

            return totalRowHeight;
        }

        #region DateTime Properties

        /// <summary>
        /// Gets or sets the minimum allowable date.
        /// </summary>
        [Category("Dates"), TypeConverter(typeof(Design.DateTimeConverter)),
        Editor(typeof(Design.DateTimeEditor), typeof(UITypeEditor)),
        Description("The minimum allowable date.")]
        public DateTime MinDate
        {
            get
            {
                return minDate;
            }
            set
            {
                if (minDate != value)
                {
                    // The setter keeps minDate no later than maxDate. To move the whole range later, set
                    // MaxDate first; to move it earlier, set MinDate first. Otherwise the setter
                    // throws.
                    if (value > maxDate)
                        throw new ArgumentOutOfRangeException();

                    // The earliest accepted date is 1 February 0001, which is the value
                    // ResetMinDate produces from MinValue.AddMonths(1).
                    if (value.Date < new DateTime(1, 2, 1))
                        throw new ArgumentOutOfRangeException(value.ToShortDateString()
                            + "Gregorian Calendar allows dates dated from: 1/1/9999 12:59:59 PM until 12/31/9998 11:59:59 PM");

                    minDate = value;

                    // FirstDate is pulled forward so it never falls before the new minimum.
                    if (minDate > this.FirstDate) this.FirstDate = minDate;

                    dropDownCalendar.MinDate = value;

                    RecalculateLayout();

                    SynchRowTop();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMinDate()
        {
            DateTime dt = System.DateTime.MinValue;
            // The default minimum is DateTime.MinValue.Date.AddMonths(1), that is 1 February 0001.
            return !(this.minDate.Equals(dt.Date.AddMonths(1)));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMinDate()
        {
            DateTime dt = System.DateTime.MinValue;
            this.MinDate = dt.Date.AddMonths(1);
        }

        /// <summary>
        /// Gets or sets the maximum allowable date.
        /// </summary>
        [Category("Dates"),
        Description("The maximum allowable date")]
        public DateTime MaxDate
        {
            get
            {
                return maxDate;
            }
            set
            {
                if (maxDate != value)
                {
                    // A value earlier than minDate throws, which keeps the range non-empty.
                    if (value < minDate)
                        throw new ArgumentOutOfRangeException();

                    // The latest accepted date is 31 December 9998, which is the value
                    // ResetMaxDate produces from MaxValue.Date.AddYears(-1).
                    if (value.Date > new DateTime(9998, 12, 31))
                        throw new ArgumentOutOfRangeException(value.ToShortDateString()
                            + "Gregorian Calendar allows dates dated from: 1/1/9999 12:59:59 PM until 12/31/9998 11:59:59 PM");

                    maxDate = value;

                    // When maxDate falls before firstDate, FirstDate is set to maxDate.
                    if (maxDate < firstDate) this.FirstDate = maxDate;

                    // A value with a time of day is passed to dropDownCalendar as given. A value at exactly
                    // midnight is passed as the day before: MaxDate 10 March 00:00 sends 9 March,
                    // while 10 March 08:00 sends 10 March 08:00.
                    if (value.Date != value)
                    {
                        dropDownCalendar.MaxDate = value;
                    }
                    else
                    {
                        dropDownCalendar.MaxDate = value.AddDays(-1);
                    }

                    RecalculateLayout();

                    SynchRowTop();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMaxDate()
        {
            DateTime dt = System.DateTime.MaxValue;
            this.MaxDate = dt.Date.AddYears(-1);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaxDate()
        {
            DateTime dt = System.DateTime.MaxValue;
            return !(this.maxDate.Equals(dt.Date.AddYears(-1)));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldFirstSerializeDate()
        {
            // Serialized only when firstDate differs from today's date; ResetFirstDate sets FirstDate
            // back to today.
            return firstDate != DateTime.Today;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFirstDate()
        {
            FirstDate = DateTime.Today;
        }

        #endregion

        /// <summary>
        /// Tests whether the interval from start to end overlaps the range begPos to endPos. With begPos =
        /// 10 and endPos = 20: 5 to 12 overlaps through the second test, and 20 to 25 overlaps through
        /// the first (start equal to endPos). 5 to 10 does not overlap, because end must be greater
        /// than begPos.
        /// </summary>
        private bool IsIncluded(
            double start,
            double end)
        {
            if (start >= begPos && start <= endPos)
                return true;

            if (end > begPos && start < endPos)
                return true;

            return false;
        }

        #endregion
    }
}
