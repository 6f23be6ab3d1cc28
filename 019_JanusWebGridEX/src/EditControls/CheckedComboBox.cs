/*
 * Implements a multi-select drop-down whose checked values are kept in one ordered list of
 * per-value records. Each record holds the value, its display text, its visible row index and
 * whether it was found in the list. Every change funnels through the CheckedValues setter, which
 * rebuilds that list, syncs the inner drop-down's checkboxes, recomputes Text and raises
 * CheckedValuesChanged. State travels three ways: view state across postbacks, a hidden field of
 * client row ids read back in LoadPostData, and an XML fragment for callbacks. When built with a
 * GridEXColumn, the control renders a hidden, absolutely positioned panel of value-list checkboxes
 * for that column instead of the normal combo.
 */
namespace Janus.Web.GridEX.EditControls
{
	#region Using directives

	using System;
	using System.Text;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Collections;
	using System.Collections.Generic;
    using System.Collections.Specialized;
	using Janus.Web.GridEX.EditControls.Design;
	using System.Windows.Forms;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Janus.Web.GridEX.Design;
	using Janus.Web.GridEX.Internal;
	using Janus.Web.GridEX;
    using Janus.Web.GridEX.Data;
    using Janus.Data;
    using System.Xml;
    using Janus.Web.Common;

	#endregion

    /// <summary>
    /// Checked edit control, maintains a list of selected items.
    /// </summary>
    [ToolboxData("<{0}:CheckedComboBox runat=server></{0}:CheckedComboBox>")]
    [ToolboxBitmap(typeof(CheckedComboBox), "ComboBox.bmp")]
    [LicenseProvider(typeof(JNSBR))]
    [Designer(typeof(System.Web.UI.Design.WebControls.DataBoundControlDesigner))]
    public class CheckedComboBox : ComboBase
    {
        #region Fields and Constructor

        /// <summary>
        /// Key into the control's Events list for CheckedValuesChanged; a static object gives one
        /// key per type rather than one per instance.
        /// </summary>
        private static readonly object EventCheckedValuesChanged = new object();
        
        /// <summary>
        /// Set only by the column constructor; non-null switches rendering to the grid-column
        /// editor path in RenderControl, AddAttributesToRender, OnPreRender and RenderButtons.
        /// </summary>
        internal GridEXColumn column;
        /// <summary>
        /// Set when Values is assigned before the drop-down has rows, so that PerformDataBind
        /// applies the values once binding has produced them.
        /// </summary>
        private bool valuesListReady;

        // The checked rows' client ids and values posted before the drop-down had rows (the page binds the
        // combo after the post data is loaded); they are taken once the drop-down is bound.
        private string pendingPostedIds;
        private string pendingPostedValues;
        private bool hasPendingPost;
        /// <summary>
        /// The raw list last assigned to Values; UpdateCheckedRows turns it into checked values.
        /// </summary>
        private IList values;
        /// <summary>
        /// The list behind CheckedValues, CheckedItems, Text, the hidden field and view state. It
        /// is created empty in the constructor, which CheckedItemLoadState relies on because it
        /// only appends.
        /// </summary>
        private List<CheckedItemInfo> checkedItems;
        private CheckedComboBoxClientEvents clientEvents;
        /// <summary>
        /// Makes LoadPostData apply posted values once per request even if the framework calls it
        /// more than once.
        /// </summary>
        private bool isPostBackDataLoaded;
        /// <summary>
        /// Lets RenderControl run OnPreRender itself when it is reached without the page having run
        /// it.
        /// </summary>
        private bool preRenderExecuted;
        #endregion

        #region Constructor
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public CheckedComboBox()
        {
            InitializeControl();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="column"></param>
        internal CheckedComboBox(GridEXColumn column)
            : this()
        {
            this.column = column;
        }

        private void InitializeControl()
        {
            this.checkedItems = new List<CheckedItemInfo>();
        }
        #endregion
       
        #region Properties and Methods

        /// <summary>
        /// Returns true when both lists hold the same values.
        /// </summary>
        private static bool ObjectEquals(object first, object second)
        {
            // Compares two lists by count and membership, ignoring order, so [1,2] equals [2,1].
            // Non-list arguments compare unequal unless both are null. An empty array against null
            // counts as different.
            if (first == null && second == null)
                return true;
            IList firstList = first as IList;
            IList secondList = second as IList;
            if (firstList != null && secondList != null)
            {
                if (firstList.Count != secondList.Count)
                    return false;
                foreach (object item in firstList)
                {
                    if (!secondList.Contains(item))
                        return false;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Validate the license.
        /// </summary>
        /// <remarks>
        /// Do not remove this method.
        /// Don't set the properties of any object inside this method.
        /// </remarks>
        protected override void ValidateLicense()
        {
            base.ValidateLicense(typeof(CheckedComboBox));
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the objects in Values that contains the value of each item.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a string that specifies the property of the objects in the ValuesDataSource that contains the value of each item.")]
        public string ValueItemDataMember
        {
            get
            {
                // Null and empty both read back as an empty string, so callers never see null.
                string currentValue = (string)ViewState[Key.ValueItemDataMember];
                if(!string.IsNullOrEmpty(currentValue))
                    return currentValue;
                else
                    return string.Empty;
            }
            set
            {
                // Null or empty clears the entry so that an unset member costs no view state.
                if(string.IsNullOrEmpty(value))
                {
                    ViewState[Key.ValueItemDataMember] = null;
                    return;
                }
                ViewState[Key.ValueItemDataMember] = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a IList of object that contains the checked values.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList Values
        {
            get { return this.values; }
            set
            {
                // If the drop-down already has its rows, the values are converted to checked
                // values right away. Otherwise the conversion waits for DataBind, because without
                // rows the values could not be matched.
                this.values = value;
                if (this.values != null && values == null)
                {
                    throw new System.ArgumentException(InternalStrings.GetString(InternalStrings.InvalidListMember));
                }

                // If the item collection for the value has been retrieved, the list
                // is not built at a later moment, so must be built now.
                if (this.DropDownList.GridDataBinder.RootRow != null)
                    this.UpdateCheckedRows();
                else
                    // Otherwise force the to build the list in the data-bind moment.
                    this.valuesListReady = true;
            }
        }
        
        private void UpdateCheckedRows()
        {
            // A null Values list clears the checked items directly, without going through the
            // CheckedValues setter, so no change event is raised and Text is left as it was.
            if (this.values == null)
            {
                if(checkedItems != null)
                    checkedItems.Clear();
                return;
            }
            // Each item becomes a checked value in one of two ways. With ValueItemDataMember set,
            // it is read through that named property. With only ValueMember set, the item itself
            // is the value. With neither set, nothing is added and the result is an empty checked
            // set.
            ArrayList valuesList = new ArrayList();
            PropertyDescriptor prop = null;
            IEnumerator e = values.GetEnumerator();
            while (e.MoveNext())
            {
                object item = e.Current;
                if (!string.IsNullOrEmpty(this.ValueItemDataMember))
                {
                    // The property descriptor is looked up on the first item and reused, which
                    // assumes all items share one type. If the property is not found, prop stays
                    // null, that item is skipped and the lookup is tried again on the next item.
                    if (prop == null)
                        prop = TypeDescriptor.GetProperties(item).Find(this.ValueItemDataMember, true);
                    if (prop != null)
                        valuesList.Add(prop.GetValue(item));
                }
                else if (!string.IsNullOrEmpty(ValueMember))
                {
                    valuesList.Add(item);
                }
            }
            // Assigning through CheckedValues, rather than filling checkedItems directly, keeps
            // the grid checkboxes, Text and the change event in step.
            this.CheckedValues = valuesList.ToArray();
        }
        
        /// <summary>
        /// Gets or sets the text to be shown for the Cancel button in the drop down part.
        /// </summary>
        [DefaultValue("Cancel")]
        [Description("Gets or sets the text using in the Cancel button of the dropdown list.")]
        public string ButtonCancelText
        {
            get
            {
                // An empty stored value falls back to the default caption as well as a missing
                // one. So setting "" still shows "Cancel".
                string currentValue = (string)ViewState[Key.ButtonCancelText];
                if(!string.IsNullOrEmpty(currentValue))
                    return currentValue;
                else
                    return "Cancel";
            }
            set
            {
                // Comparison with the default ignores case: setting "cancel" stores null, and the
                // getter then returns "Cancel".
                if(string.Compare(value, "Cancel", true) == 0)
                {
                    ViewState[Key.ButtonCancelText] = null;
                    return;
                }
                ViewState[Key.ButtonCancelText] = value;
            }
        }

        /// <summary>
        /// Gets or sets the text to be shown for the OK button in the drop down part.
        /// </summary>
        [DefaultValue("OK")]
        [Description("Gets or sets the text used in the OK button of the dropdown list.")]
        public string ButtonOKText
        {
            get
            {
                string currentValue = (string)ViewState[Key.ButtonOKText];
                if(!string.IsNullOrEmpty(currentValue))
                    return currentValue;
                else
                    return "OK";                
            }
            set
            {
                // As with the Cancel caption, "ok" in any case is stored as null and reads back as
                // "OK".
                if(string.Compare(value, "OK", true) == 0)
                {
                    ViewState[Key.ButtonOKText] = null;
                    return;
                }
                ViewState[Key.ButtonOKText] = value;
            }
        }

        /// <summary>
        /// Retursn the selected items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] CheckedItems
        {
            get
            {
                // Maps each checked value back to its drop-down item through FindItem, keeping the
                // order of checkedItems; a value with no matching item yields whatever FindItem
                // returns for it.
                object[] newValues = new object[this.checkedItems.Count];
                for (int i = 0; i < this.checkedItems.Count; i++)
                {
                    newValues[i] = DropDownList.FindItem(this.checkedItems[i].Value);
                }
                return newValues;
            }
            set
            {
                if (value != null)
                {
                    // Converts each item to its value with the drop-down's getValue and assigns the result
                    // through CheckedValues, so item and value views always share one list.
                    object[] newValues = new object[value.Length];
                    for (int i = 0; i < value.Length; i++)
                    {
                        object item = value[i];
                        object newItem = DropDownList.getValue(item);
                        newValues[i] = newItem;
                    }
                    this.CheckedValues = newValues;
                }
                else
                    this.CheckedValues = null;
            }
        }

        /// <summary>
        /// Gets or sets the array that contains the checked values.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] CheckedValues
        {
            get
            {
                // Returns a fresh copy in checked order, never null; an empty selection gives a
                // zero-length array.
                object[] newValues = new object[this.checkedItems.Count];
                for (int i = 0; i < this.checkedItems.Count; i++)
                {
                    newValues[i] = this.checkedItems[i].Value;
                }
                return newValues;
            }
            set
            {
                // Nothing happens, not even the event, when the new set has the same values in any
                // order. Setting null while nothing is checked still passes this test, because an
                // empty array and null compare unequal.
                if (!ObjectEquals(this.CheckedValues, value))
                {
                    // Inner items are retrieved first, for a top-level list only, so that FindRow
                    // in CreateCheckedItemInfo can locate rows for the new values.
                    if (DropDownList.GridDataBinder.RootRow != null
                        && DropDownList.ParentRow == null)
                        DropDownList.RetrieveInnerItems();
                    // The list is rebuilt from scratch in the given order. For example, [3,1]
                    // yields two records, 3 then 1, each with its own text and row index.
                    this.checkedItems.Clear();
                    if (value != null)
                    {
                        foreach (object val in value)
                            this.checkedItems.Add(this.CreateCheckedItemInfo(val));
                        // Keeps the drop-down's checkbox state matching the new values; a null set
                        // unchecks every record instead.
                        DropDownList.CheckItems(value);
                    }
                    else
                        DropDownList.UnCheckAllRecords();
                    // Text is recomputed after the records exist, since it is built from their
                    // Text fields.
                    this.RefreshText(false);
                    // Raised on every real change, whether it comes from code, from data binding
                    // or from posted data.
                    OnCheckedValuesChanged(new EventArgs());
                }
            }
        }

        private void ExtractValues(string txt, string value)
        {
            // Turns posted client row ids back into values. txt is a comma list of row ids, and
            // value is a parallel comma list of raw values, used where the client sent "undefined"
            // instead of an id.
            object[] newValues;
            if (txt == null)
            {
                // A null txt means nothing is checked, and it becomes an empty array rather than
                // null, so CheckedValues still records an empty selection.
                newValues = new object[0];
            }
            else
            {
                // The two lists are matched by position. For example, txt "x_0,undefined" with
                // value "a,b" gives the value of row x_0 in the ValueMember column, then "b". A page
                // without the client script posts no raw-value list (and no "undefined" entries).
                string[] values = value == null ? new string[0] : value.Split(',');
                GridEXColumn col = DropDownList.Columns[ValueMember];
                string[] arr = txt.Split(',');
                newValues = new object[arr.Length];

                for (int i = 0; i < arr.Length; i++)
                {
                    string val = arr[i];
                    // An "undefined" entry takes the raw value at the same index. If that index is
                    // missing, the exception is swallowed and the slot stays null.
                    if (val == "undefined")
                    {
                        try
                        {
                            newValues[i] = values[i];
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // Looks the row up by its client id and reads the ValueMember column (the
                        // data row's ValueMember field when the list has no such column); if no row
                        // matches, the slot stays null.
                        JanusRow row = DropDownList.FindItemByClientID(arr[i]);
                        if (row != null)
                            newValues[i] = col != null ? row.GetValue(col) : DropDownList.getValue(row.DataRow);
                    }
                }
            }
            CheckedValues = newValues;
        }

        /// <summary>
        /// Returns the checked values of the inner grid item.
        /// </summary>
        /// <returns></returns>
        private object[] GetCheckedValues()
        {
            // Reads the values of the rows the inner grid currently shows as checked. A null
            // result from the grid becomes an empty array.
            GridEXRow[] rows = this.DropDownList.GetCheckedRows();
            if (rows != null)
            {
                object[] checkedValues = new object[rows.Length];
                for (int i = 0; i < rows.Length; i++)
                {
                    GridEXRow row = rows[i];
                    checkedValues[i] = DropDownList.getValue(row);
                }
                return checkedValues;
            }
            else
                return new object[0];
        }
        /// <summary>
        /// Checks all records.
        /// </summary>
        public void CheckAll()
        {
            // Checks every record in the grid first, then reads the values back, so the checked
            // set comes from the grid's rows rather than from any data list.
            this.DropDownList.CheckAllRecords();
            this.CheckedValues = this.GetCheckedValues();
        }

        /// <summary>
        /// Uncheckall all records.
        /// </summary>
        public void UncheckAll()
        {
            // Setting null unchecks every grid record and clears Text, and raises the event if
            // anything was checked.
            this.CheckedValues = null;
        }

        /// <summary>
        /// Occurs when the CheckedValues property changes.
        /// </summary>
        [Description("Occurs when the CheckedValues property changes.")]
        public event EventHandler CheckedValuesChanged
        {
            add { Events.AddHandler(EventCheckedValuesChanged, value); }
            remove { Events.RemoveHandler(EventCheckedValuesChanged, value); }
        }
        /// <summary>
        /// Raises the CheckedValuesChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCheckedValuesChanged(EventArgs e)
        {
            // Handlers live in the control's shared Events list under the static key, so the event
            // costs nothing when nobody subscribes.
            EventHandler eh = (EventHandler)Events[EventCheckedValuesChanged];
            if (eh != null)
                eh(this, e);
        }
        
        private CheckedItemInfo CreateCheckedItemInfo(object value)
        {
            // The record is built by finding the value's row. A bound row gives its visible index,
            // and its display text when ReplaceValues is on. A row without a DataRow, as with
            // value lists, gives its index but is still marked not in list. With no row at all,
            // the index stays 0 and the text is the value's string form, where null becomes "".
            CheckedItemInfo info = new CheckedItemInfo();
            info.Value = value;
            JanusRow row = this.DropDownList.FindItemInternal(value);
            if (row == null || row.DataRow == null)
            {
                // For Value Lists.
                if (row != null && row.DataRow == null)
                    info.RowIndex = Data.RowPositionTag.GetRowPosition(row);

                info.Text = string.Empty + value;
                info.NotInList = true;
            }
            else
            {
                info.RowIndex = Data.RowPositionTag.GetRowPosition(row);                
                info.NotInList = false;
                if (this.DropDownList.ReplaceValues)
                    info.Text = this.DropDownList.getDisplayText(value);
                else
                    info.Text = string.Empty + value;
            }
            return info;
        }

        /// <summary>
        /// Gets a CheckedComboBoxClientEvents object to set up client events.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty), 
        NotifyParentProperty(true)]
        [Description("Gets a CheckedComboBoxClientEvents object to set up client events.")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CheckedComboBoxClientEvents ClientEvents
        {
            get
            {
                // Created lazily so that unused client events cost nothing. Tracking starts at
                // once if the control is already tracking view state, so later changes are saved.
                if (this.clientEvents == null)
                {
                    this.clientEvents = new CheckedComboBoxClientEvents();
                    if (this.IsTrackingViewState)
                        ((IStateManager)this.clientEvents).TrackViewState();
                }
                return this.clientEvents;
            }
        }

        #endregion

        #region Things redefined for the CheckedComboBox

        /// <summary>
        /// Gets or sets the name of a list in a data source for which the drop down list displays its data.
        /// </summary>
        /// <value></value>
        public string DataMember
        {
            get
            {
                // DataMember, DataSource and DataSourceID all pass straight through to the inner
                // drop-down, as their DropDown-prefixed counterparts do.
                return DropDownList.DataMember;
            }
            set
            {
                DropDownList.DataMember = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the control from which the data-bound control retrieves its list of data items.
        /// </summary>
        /// <value></value>
        public string DataSourceID
        {
            get
            {
                return this.DropDownDataSourceID;
            }
            set
            {
                this.DropDownDataSourceID = value;
            }
        }

        /// <summary>
        /// Gets or sets the data source that provides data for populating the drop down list.
        /// </summary>
        /// <value></value>
        [DefaultValue(null)]
        public object DataSource
        {
            get
            {
                return DropDownList.DataSource;
            }
            set
            {
                DropDownList.DataSource = value;
            }
        }


        /// <summary>
        /// Do not use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new string DisplayMember
        {
            get
            {
                // Hidden from designers and IntelliSense; values still reach the base member
                // unchanged.
                return base.DisplayMember;
            }
            set
            {
                base.DisplayMember = value;
            }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether the OK and Cancel buttons in the DropDownList are shown.
        /// </summary>
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating whether the OK and Cancel buttons in the DropDownList are shown.")]
        public bool DropDownButtonsVisible
        {
            get
            {
                // A missing entry means true, so only the non-default false is ever stored.
                object visible = this.ViewState[Key.DropDownButtonsVisible];
                return visible == null || (bool)visible;
            }
            set
            {
                // True is stored as null, which keeps the entry out of view state in the default
                // case.
                if(value)
                    this.ViewState[Key.DropDownButtonsVisible] = null;
                else
                    this.ViewState[Key.DropDownButtonsVisible] = value;
            }
        }

        /// <summary>
        /// Gets or sets a string that specifies the property of the data source whose contents you want to display.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a string that specifies the property of the data source whose contents you want to display.")]
        public string DropDownDisplayMember
        {
            get
            {
                return this.DropDownList.DisplayMember;
            }
            set
            {
                this.DropDownList.DisplayMember = value;
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new string ValueMember
        {
            get
            {
                return base.ValueMember;
            }
            set
            {
                base.ValueMember = value;
            }
        }
        /// <summary>
        /// Gets or sets a string that specifies the property of the data source from which to draw the value.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets a string that specifies the property of the data source from which to draw the value.")]
        public string DropDownValueMember
        {
            get
            {
                return this.DropDownList.ValueMember;
            }
            set
            {
                this.DropDownList.ValueMember = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of a list in a data source for which the drop down list displays its data.
        /// </summary>
        [DefaultValue("")]
        [Description("Gets or sets the name of a list in a data source for which the drop down list displays its data.")]
        public string DropDownDataMember
        {
            get
            {
                return this.DropDownList.DataMember;
            }
            set
            {
                this.DropDownList.DataMember = value;
            }
        }

        /// <summary>
        /// Gets or sets the data source that provides data for populating the drop down list.
        /// </summary>
        [Description("Gets or sets the data source for the dropdown list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public object DropDownDataSource
        {
            get
            {
                return this.DropDownList.DataSource;
            }
            set
            {
                this.DropDownList.DataSource = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the control from which the data-bound control retrieves its list of data items.
        /// </summary>
        [Description("Gets or sets the ID of the control from which the data-bound control retrieves its list of data items.")]
        public string DropDownDataSourceID
        {
            get
            {
                return this.DropDownList.DataSourceID;
            }
            set
            {
                this.DropDownList.DataSourceID = value;
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        public override void DataBind()
        {
            this.PerformDataBind();
        }

        private void PerformDataBind()
        {
            // The base binding runs first so the drop-down has rows before a deferred Values list
            // is matched against them.
            base.DataBind();
            // Applies Values assigned before rows existed, then clears the flag so later binds do
            // not reapply it.
            if (this.valuesListReady)
            {
                this.UpdateCheckedRows();
                this.valuesListReady = false;
            }
            if (this.hasPendingPost && this.DropDownList.GridDataBinder.RootRow != null)
            {
                this.hasPendingPost = false;
                this.ExtractValues(this.pendingPostedIds, this.pendingPostedValues);
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable data)
        {
            // The control binds nothing itself; binding its children lets the inner drop-down fill
            // from its own data source.
            this.DataBindChildren();
        }

        /// <summary>
        /// Gets or sets a value to use as a fixed height for the dropdown.
        /// </summary>
        /// <value></value>
        [DefaultValue(typeof(Unit), "")]
        [Description("Gets or sets a value to use as a fixed height for the dropdown.")]
        public Unit DropDownHeight
        {
            get
            {
                return this.DropDownList.Height;
            }
            set
            {
                this.DropDownList.Height = value;
            }
        }

        /// <summary>
        /// Gets or sets a value to use as fixed width for the dropdown
        /// </summary>
        /// <value></value>
        [Description("Gets or sets a value to use as fixed width for the dropdown")]
        [DefaultValue(typeof(Unit), "")]
        public Unit DropDownWidth
        {
            get
            {
                return this.DropDownList.Width;
            }
            set
            {
                this.DropDownList.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the layout data of the control, keeping the data source ID.
        /// </summary>
        public override string LayoutData
        {
            get
            {
                return base.LayoutData;
            }
            set
            {
                // Applying layout data can replace the data source ID, so it is saved first and
                // restored afterwards.
                string dSource = this.DataSourceID;
                base.LayoutData = value;
                DataSourceID = dSource;
            }
        }

        #endregion

        /// <summary>
        /// Gets an array that contains the values that does not belong to the dropdown items.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] NotInListItems
        {
            get
            {
                // Collects the values whose records were marked not in list when they were
                // checked.
                ArrayList items = new ArrayList();
                for (int i=0;i<this.checkedItems.Count;i++)
                    if(this.checkedItems[i].NotInList)
                        items.Add(this.checkedItems[i].Value);

                // Returns null rather than an empty array when every checked value was found in
                // the list.
                if(items.Count==0)
                    return null;
                object[] result = new object[items.Count];
                items.CopyTo(result);
                return result;
            }
        }

        /// <summary>
        /// Restores the original drop down design.
        /// </summary>
        /// <remarks>Use this method to debug and/or to restore from accidental modifications.</remarks>
        public void RetrieveStructure()
        {
            // Rebuilds the drop-down columns from its data, then inserts the 24-pixel checkbox
            // selector column at position 0, the same column OnPreRender adds when it is missing.
            this.DropDownList.RetrieveStructure();
            GridEXColumn col = new GridEXColumn();
            col.Width = Unit.Pixel(24);
            col.ActAsSelector = true;
            col.UseHeaderSelector = false;
            DropDownList.Columns.Insert(0, col);
        }

        private string GetViewStateInfo()
        {
            // Builds a JavaScript array literal of the checked values, each escaped by
            // GetJavaScriptString and single-quoted. For example, values 1 and 2 give new
            // Array('1','2'), and no values give new Array().
            StringBuilder builder = new StringBuilder();
            object[] chekedValues = CheckedValues;
            foreach (object val in chekedValues)
            {
                if (builder.Length > 0)
                    builder.Append(",");
                builder.AppendFormat("'{0}'", System.Web.HttpUtility.JavaScriptStringEncode(Janus.Web.GridEX.Internal.JNSBQ.ConvertToString(val)));
            }
            return string.Format("new Array({0})", builder.ToString());
        }
 
        private string GetClientSearchItemsArray()
        {
            // The display texts of the checked records, in checked order, as a JavaScript array
            // literal: in CallBack mode the list's rows are not on the client, so it searches these.
            StringBuilder builder = new StringBuilder();
            foreach (CheckedItemInfo info in this.checkedItems)
            {
                if (builder.Length > 0)
                    builder.Append(",");
                builder.AppendFormat("'{0}'", System.Web.HttpUtility.JavaScriptStringEncode(info.Text));
            }
            return string.Format("new Array({0})", builder.ToString());
        }

        private string GetHiddenFieldValue()
        {
            StringBuilder builder = new StringBuilder();
            // Joins one client row id per checked record, in checked order. The id is the
            // drop-down client id, an underscore and the visible row index, so a drop-down with
            // client id cc_DropDownList and rows 0 and 3 gives
            // "cc_DropDownList_0,cc_DropDownList_3". LoadPostData reads this list back through
            // ExtractValues.
            for (int i = 0; i < this.checkedItems.Count; i++)
            {
                CheckedItemInfo info = this.checkedItems[i];
                if (i > 0)
                    builder.Append(",");
                builder.Append(string.Format("{0}_{1}", this.DropDownList.ClientID, info.RowIndex)); 
            }
            return  builder.ToString();
        }

        private string GetClientDefinition()
        {
            StringBuilder builder = new StringBuilder();
            // The script adds this instance to the client CheckedComboBoxes map under ClientID.
            // The disabled flag is 1 when read-only or disabled. The loading text and search items
            // are passed only in CallBack mode, and are empty otherwise.
            if (this.ComboStyle == Janus.Web.GridEX.ComboStyle.Combo)
            {
                builder.AppendFormat("CheckedComboBoxes['{0}']=new CheckedComboBox('{0}','{1}','{8}',{2},{3},{4},{5},{6},{7},{9});", this.ClientID, this.UniqueID, this.DropDownList.ClientID, (!this.ReadOnly && this.Enabled) ? 0 : 1, this.AutoPostBack ? 1 : 0, ((Janus.Web.Common.IJanusClient)ClientEvents).ClientDefinition, this.GetViewStateInfo(), this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack ? 1 : 0, this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack ? this.CallBackLoadingText : string.Empty, this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack ? this.GetClientSearchItemsArray(): string.Empty);    
            }
            else
            {
                builder.AppendFormat("CheckedComboBoxes['{0}']=new CheckedComboBox('{0}','{1}','{8}',{2},{3},{4},{5},{6},{7},{9});", this.ClientID, this.UniqueID, this.DropDownList.ClientID, (!this.ReadOnly && this.Enabled) ? 0 : 1, this.AutoPostBack ? 1 : 0, ((Janus.Web.Common.IJanusClient)ClientEvents).ClientDefinition, this.GetViewStateInfo(), this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack ? 1 : 0, this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack ? this.CallBackLoadingText : string.Empty, this.OperationMode == Janus.Web.GridEX.OperationMode.CallBack ? this.GetClientSearchItemsArray(): string.Empty);
            }
            return builder.ToString();
        }

        #region POST Back received data
        /// <summary>
        /// Do not use.
        /// </summary>
        protected override bool LoadPostData(string postDataKey,
                                   System.Collections.Specialized.NameValueCollection collection)
        {
            // Binding must happen before the posted ids are resolved, since ExtractValues finds
            // rows in the drop-down's item collection.
            this.EnsureDataBound();
            if (!this.isPostBackDataLoaded)
            {
                // Holds the raw-value list used for entries the client posted as "undefined".
                string currentValues = collection[this.DropDownList.ClientID + ComboBaseValueFieldSuffix];
                string txt = collection[this.ClientID + this.ComboValueFieldSuffix];
                // A missing field leaves the checked set untouched. An empty or "undefined" field
                // clears it, since ExtractValues turns null into an empty array.
                if (txt != null)
                {
                    string ids = txt == string.Empty || txt == "undefined" ? null : txt;
                    if (ids != null && this.DropDownList.GridDataBinder.RootRow == null)
                    {
                        // No rows to find the ids in yet: they are taken when the combo is bound.
                        this.pendingPostedIds = ids;
                        this.pendingPostedValues = currentValues;
                        this.hasPendingPost = true;
                    }
                    else
                        ExtractValues(ids, currentValues);
                }
                // The edit action field is stored on every load, whether or not the values field
                // was posted.
                this.edata = collection[this.ClientID + ComboBaseEditActionFieldSuffix];
              
                this.isPostBackDataLoaded = true;
            }
            // Returning false means the framework does not call RaisePostDataChangedEvent; changes
            // are reported through CheckedValuesChanged when CheckedValues is set.
            return false;
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void RegisterComboBaseValue()
        {
            // Writes the row-id list under the same name that LoadPostData reads on the next
            // postback.
            this.Page.ClientScript.RegisterHiddenField(this.ClientID + this.ComboValueFieldSuffix, this.GetHiddenFieldValue());
        }
        #endregion

        #region View State Maintenance

        private object GetCheckedItemSavedState()
        {
            // Null when nothing is checked, so that SaveViewState can skip state entirely.
            if (this.checkedItems.Count == 0)
                return null;
            
            // Each record becomes a four-slot array in a fixed order (row index, not-in-list flag,
            // text, value), which CheckedItemLoadState reads by the same positions. The value is
            // stored in view state, so it must be a type the page's view state formatter can
            // persist.
            object[] items = new object[this.checkedItems.Count];
            for (int i = 0; i < this.checkedItems.Count; i++)
            {
                CheckedItemInfo info = checkedItems[i];
                object[] array = new object[4];
                array[0] = info.RowIndex;
                array[1] = info.NotInList;
                array[2] = info.Text;
                array[3] = info.Value;
                items[i] = array;
            }
            return items;
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override object SaveViewState()
        {
            // The base state and the checked records travel together in a Pair; LoadViewState
            // unpacks the same two halves.
            Pair state = new Pair();
            state.First = base.SaveViewState();
            state.Second = GetCheckedItemSavedState();
            // Returning null when both halves are empty lets the page omit this control's view
            // state.
            if (state.First == null && state.Second == null)
                return null;
            return state;
        }

        private void CheckedItemLoadState(object savedState)
        {
            // Records are appended without clearing the list, so this relies on checkedItems being
            // empty at load time. No change event is raised while restoring.
            if (savedState == null)
                return;
            object[] items = (object[])savedState;
            foreach (object[] array in items)
            {
                CheckedItemInfo info = new CheckedItemInfo();
                info.RowIndex = (int)array[0];
                info.NotInList = (bool)array[1];
                info.Text = (string)array[2];
                info.Value = array[3];
                this.checkedItems.Add(info);
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            // Base state is restored before the records, so that properties such as
            // ValueItemDataMember are back in place first.
            if (savedState == null)
                return;
            Pair state = (Pair)savedState;
            base.LoadViewState(state.First);
            CheckedItemLoadState(state.Second);
        }

        #endregion
        

        /// <summary>
        /// Do not use.
        /// </summary>
        protected internal override string AJAXScriptID
        {
            get
            {
                return string.Format("AJAXScript_Client_CheckedCombo_{0}", this.ClientID);
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void RegisterEditControlDefinition()
        {
            // In a normal request, the definition is registered as a page startup script of its
            // own, which then sets a page-wide loaded flag. During an AJAX callback, it
            // goes to the AJAX script manager instead, with line breaks removed, under a key
            // unique to this control.
            StringBuilder builder = new StringBuilder();
            builder.AppendFormat("<script language='javascript'>{0}__janus_CheckedComboBox_Loaded=true;</script>", this.GetClientDefinition());
            if (IsAJAXCallback)
                JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(CheckedComboBox), string.Format("CheckedComboBox_{0}", this.ClientID), AJAXScriptID, this.StripNewLineCharacters(GetClientDefinition(), string.Empty));
            else
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), string.Format("CheckedComboBox_{0}", this.ClientID), builder.ToString());

        }

        /// <summary>
        /// Updates the displayed text.
        /// </summary>
        /// <param name="recreateChecked"></param>
        private void RefreshText(bool recreateChecked)
        {
            StringBuilder newText = new StringBuilder();
            // Text is the checked records' texts joined by commas in checked order; for example,
            // "Red" and "Blue" give "Red,Blue", and no records give "".
            for (int i=0;i<this.checkedItems.Count;i++)
            {
                // With recreateChecked, each record is rebuilt from its value first, so text and
                // row index follow the current drop-down rows.
                if (recreateChecked)
                    this.checkedItems[i] = this.CreateCheckedItemInfo(this.checkedItems[i].Value);
                string txt=string.Empty;
                txt = this.checkedItems[i].Text;
                newText.Append(txt);

                if (i < this.checkedItems.Count - 1)
                    newText.Append(",");                
            }
            this.Text = newText.ToString();
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Rebuilds the single child, a checkbox-enabled drop-down. Its ID is this control's ID
            // plus "_DropDownList", the suffix that the client handler strings in RenderButtons
            // rely on.
            this.Controls.Clear();
            this.dropDown = new GridEXDropDown();
            // Appearance is applied only in Combo style; operation mode and visual style are
            // copied from this control.
            this.dropDown.AllowTyping = this.ComboStyle == Janus.Web.GridEX.ComboStyle.Combo;
            this.dropDown.IsMDropDownCombo = true;
            this.dropDown.ID = string.Format("{0}_DropDownList", this.ID);
            this.dropDown.Combo = this;
            this.dropDown.OperationMode = this.OperationMode;
            this.dropDown.Visible = true;
            this.dropDown.VisualStyle = this.VisualStyle; 
            this.Controls.Add(this.dropDown);
                       
            // Binds straight away so that rows exist before post data or Values are applied.
            this.EnsureDataBound();
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void OnPreRender(EventArgs args)
        {
            // The selector column is inserted only when column 0 is not already one, so repeated
            // pre-render passes do not stack extra columns.
            bool useSelector = true;
            if (this.DropDownList.Columns.Count > 0
                 && this.DropDownList.Columns[0].ActAsSelector)
                useSelector = false;
            if (useSelector)
            {
                GridEXColumn col = new GridEXColumn();
                col.ActAsSelector = true;
                col.UseHeaderSelector = false;
                col.Width = Unit.Pixel(24);
                DropDownList.Columns.Insert(0, col);
            }            

            // With no fixed width, the drop-down is sized to the sum of its visible pixel-width
            // columns plus 6. For example, the 24-pixel selector plus a 150-pixel column gives 180
            // pixels. Columns sized in other units add nothing, and if none are in pixels the
            // width is 0.
            Unit width = DropDownWidth;
            if (width.IsEmpty)
            {
                int currentWidth = 0;
                foreach (GridEXColumn col in DropDownList.Columns)
                {
                    if (col.Visible)
                        currentWidth += col.Width.Type == UnitType.Pixel ? (int)col.Width.Value : 0;
                }
                if (currentWidth > 0)
                    currentWidth += 6;

                DropDownList.Width = Unit.Pixel(currentWidth);
            }

            // The base pre-render, with its script and hidden-field registration, runs only for a
            // standalone control; the grid-column editor skips it.
            if (this.column == null)
                base.OnPreRender(args);

            // Set so that RenderControl does not repeat pre-render for this request.
            this.preRenderExecuted = true;
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter output)
        {
            // As a grid-column editor, the element starts hidden, taken out of flow and stacked at
            // z-index 200 above the grid.
            if (this.column != null)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "200");
            }
            base.AddAttributesToRender(output);
        }

        internal GridEX GridEX
        {
            get
            {
                // Only meaningful for the grid-column editor; it reads through column, which is
                // null for a standalone control.
                return column.GridEX;
            }
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // Pre-render adds the selector column and sets the width; running it here covers
            // rendering that happens without the page's pre-render pass.
            if (!this.preRenderExecuted)
                OnPreRender(EventArgs.Empty);
            base.RenderControl(writer);
        }

        internal void RenderButtons(HtmlTextWriter writer)
        {
            // Renders nothing at all when the buttons are hidden.
            if (!DropDownButtonsVisible)
                return;
            // With a color scheme, the bar takes a CSS class, from the custom scheme items or from
            // the owner grid. Without one, it gets inline system window colors and a one-pixel
            // frame border.
            if (this.UsesColorScheme || this.UsesDesignColorScheme)
            {
                if (this.UsesCustomScheme)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxButtons]);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxButtons));
            }
            else
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
                writer.AddStyleAttribute("border", string.Format("1px solid {0}", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.WindowFrame)));
            }
            // Fixed 30-pixel bar spanning the full width, containing a one-row, one-cell table
            // that centres the two buttons.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(30).ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingTop, Unit.Pixel(2).ToString());
            writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingBottom, Unit.Pixel(1).ToString());
            
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (!this.UsesColorScheme)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            if (this.UsesColorScheme)
            {
                if (this.UsesCustomScheme)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxCell]);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxCell));
            }
            else
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // The OK button's caption comes from ButtonOKText. Under a scheme, hover handlers swap
            // between the normal and hot button classes.
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "BUTTON");
            if (this.UsesColorScheme)
            {
                if (this.UsesCustomScheme)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxButton]);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxButton));
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Value, this.ButtonOKText);            
            this.ControlStyle.AddAttributesToRender(writer);
            if (this.UsesColorScheme)
            {
                string classButton, classButtonHot;
                if (this.UsesCustomScheme)
                {
                    classButton = this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxButton];
                    classButtonHot = this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxHotButton];
                }
                else
                {
                    classButton = base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxButton);
                    classButtonHot = base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxHotButton);
                }
                writer.AddAttribute("onmouseover", String.Format("JCheckedCombo_OnMouseDown('{0}_DropDownList', this,\"{1}\");", this.ClientID, classButton));
                writer.AddAttribute("onmouseout", String.Format("JCheckedCombo_OnBlur('{0}_DropDownList', this,\"{1}\");", this.ClientID, classButtonHot));
            }
            // The click handler name is built from the column index for a grid editor, and from
            // ClientID for a standalone control.
            string buttonName = string.Empty;
            if (this.column != null)
                buttonName = string.Format("GridEX_Column_{0}_OKButton", this.column.Index);
            else
                buttonName = string.Format("GridEX_Column_{0}_OKButton", this.ClientID);
            writer.AddAttribute("onClick", buttonName);

            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
 
            // Two non-breaking spaces separate the OK and Cancel buttons.
            writer.Write("&#160;");
            writer.Write("&#160;");
 
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "BUTTON");
            if (this.UsesColorScheme)
            {
                if (this.UsesCustomScheme)
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxButton]);
                else
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxButton));
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Value, this.ButtonCancelText);
            this.ControlStyle.AddAttributesToRender(writer);
            if (this.UsesColorScheme)
            {
                string classButton, classButtonHot;
                if (this.UsesCustomScheme)
                {
                    classButton = this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxButton];
                    classButtonHot = this.DropDownList.SchemeItems[GridEXSchemeItem.CheckedComboBoxHotButton];
                }
                else
                {
                    classButton = base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxButton);
                    classButtonHot = base.Appearance.GetSchemeElement((int)Internal.ComboBaseSchemeElement.CheckedComboBoxHotButton);
                }
                writer.AddAttribute("onmouseover", String.Format("JCheckedCombo_OnMouseDown('{0}_DropDownList', this,\"{1}\");", this.ClientID, classButton));
                writer.AddAttribute("onmouseout", String.Format("JCheckedCombo_OnBlur('{0}_DropDownList', this,\"{1}\");", this.ClientID, classButtonHot));
            }
            if (this.column != null)
                buttonName = string.Format("GridEX_Column_{0}_CancelButton", this.column.Index);
            else
                buttonName = string.Format("GridEX_Column_{0}_CancelButton", this.ClientID);
            writer.AddAttribute("onClick", buttonName);

            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
           
            // These four end tags close the cell, row, table and bar div opened above, in that
            // order.
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();            
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void RegisterEditControlHiddenFields()
        {
            // The edit action field starts empty. LoadPostData reads it back into edata under the
            // suffix-based name.
            if (IsAJAXCallback)
                JanusCommon.RegisterAJAXHiddenField(AjaxScriptManager, this, string.Format("{0}_EditActionField", this.ClientID), string.Empty);
            else
                this.Page.ClientScript.RegisterHiddenField(this.ClientID + ComboBaseEditActionFieldSuffix, string.Empty);
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override void RaisePostBackEvent(string eventArgument)
        {
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected override string RaiseCallbackEvent(string eventArgument)
        {
            string[] args = new string[0];
            // The retrieve-data argument, matched ignoring case, skips custom handling. Any other
            // argument containing the callback-parameter marker goes to OnCustomCallBack, and the
            // rest get an empty argument list.
            if (string.Compare(eventArgument, "JanusGrid$RetrieveData", true) != 0)
            {
                if (eventArgument.IndexOf("[__CALLBACKPARAM]") >= 0)
                    args = this.OnCustomCallBack(eventArgument);
            }
            return this.CallBackResult(eventArgument, args);
        }

        /// <summary>
        /// Do not use.
        /// </summary>
        protected internal override void CallBackCoreInfo(XmlDocument doc)
        {
            // Adds an edit_callback element with three children: the current Text, the checked
            // values as a JavaScript array literal, and the row-id list used for the hidden field.
            // The client can refresh all three after a callback. The document must already have a
            // root element to append to.
            XmlNode parent = doc.CreateNode(XmlNodeType.Element, "edit_callback", string.Empty);
            XmlNode newNode = doc.CreateNode(XmlNodeType.Element, "Text", string.Empty);
            XmlNode textNodeCallback = doc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
            textNodeCallback.Value = this.Text;
            newNode.AppendChild(textNodeCallback);
            parent.AppendChild(newNode);
            
            XmlNode textNode2 = doc.CreateNode(XmlNodeType.Element, "CheckedItems", string.Empty);
            XmlNode textNodeCallback2 = doc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
            textNodeCallback2.Value = GetViewStateInfo();
            textNode2.AppendChild(textNodeCallback2);
            parent.AppendChild(textNode2);

            XmlNode textNode3 = doc.CreateNode(XmlNodeType.Element, "CheckedItems_FieldValue", string.Empty);
            XmlNode textNodeCallback3 = doc.CreateNode(XmlNodeType.Text, string.Empty, string.Empty);
            textNodeCallback3.Value = this.GetHiddenFieldValue();            
            textNode3.AppendChild(textNodeCallback3);
            parent.AppendChild(textNode3);
            doc.DocumentElement.AppendChild(parent);           
        }

        /// <summary>
        /// Information kept for each checked value.
        /// </summary>
        private class CheckedItemInfo
        {
            /// <summary>
            /// The checked value itself, as given to CheckedValues.
            /// </summary>
            internal object Value;
            /// <summary>
            /// Display text: the drop-down display value when ReplaceValues is on and the row is
            /// bound, otherwise the value's string form.
            /// </summary>
            internal string Text;
            /// <summary>
            /// True when no bound data row matched the value; NotInListItems reports these.
            /// </summary>
            internal bool NotInList;
            /// <summary>
            /// Visible row index of the matching row, used to build the client row ids in the
            /// hidden field. It stays 0 when no row matched.
            /// </summary>
            internal int RowIndex;

            internal CheckedItemInfo()
            {
            }
        }
    }
}
