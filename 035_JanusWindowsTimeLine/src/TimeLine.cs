/*
 * Holds the part of the TimeLine control that sets up its members, keeps the first visible date in
 * range, binds it to a data source and saves or restores its layout. InitializeMembers builds the
 * collections, three timescales, the working-hours schema and the predefined format styles that
 * the other members rely on. Binding goes through DataSource, Refetch and SetDataBinding, all of
 * which pass the source and member to the same SetDataConnection overload. ReadLayout and WriteLayout walk the
 * same PersistenceMode flags, and each flag gates one named section of the layout. While a layout
 * is being read, the firstDate-style state is rebuilt section by section and the layoutLoading field stays set
 * until the read completes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Configuration;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
    public partial class TimeLine : Janus.Windows.TimeLine.ScrollableBase, IFormatStyleOwner, IHourRangeContainer, DropDownOwner, System.ComponentModel.ISupportInitialize, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.ITextBoxOwner, Janus.Data.ISupportFilterEditor, System.Configuration.IPersistComponentSettings
    {
        /// <summary>
        /// The first visible date: values outside minDate..maxDate are pulled back into that range, and the
        /// visible span is kept from passing MaxDate.
        /// </summary>
        [
System.ComponentModel.Description("Represents the first visible date in the control"), System.ComponentModel.Category("Dates")]
        public System.DateTime FirstDate
        {
            get
            {
                return firstDate;
            }
            
            set
            {
                // Clamping happens first, so the span check below always works on a value inside
                // minDate..maxDate.
                if (value < minDate)
                    value = minDate;
                if (value > maxDate)
                    value = maxDate;
                // LastDate is read while firstDate still holds the old date, so the span is the one now
                // on screen. For example, with FirstDate Jan 1, LastDate Jan 31 (30 days) and
                // MaxDate Feb 10, a request for Jan 20 would end on Feb 19, so the value becomes
                // Feb 10 minus 30 days, which is Jan 11.
                if (rows != null)
                {
                    DateTime lastD = this.LastDate;
                    if (value.Add(lastD.Subtract(FirstDate)) > this.MaxDate)
                    {
                        DateTime maxD = this.MaxDate;
                        value = maxD.Subtract(this.LastDate.Subtract(FirstDate));
                    }
                }
                
                // Milliseconds are dropped, so two requests that differ only below one second
                // count as the same date.
                if (value.Millisecond != 0)
                {
                    value = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 
                      value.Second);
                }
                
                // The change check compares the value before the time of day is removed below, so
                // the event fires only when this already-trimmed value differs from firstDate.
                if (firstDate != value)
                {
                    // With a Day, Week or Month bottom tier, the first date always starts at
                    // midnight. Other intervals keep the time down to the second.
                    if (this.BottomTier.Interval == TimeLineInterval.Day || this.BottomTier.Interval == TimeLineInterval.Month || 
                      this.BottomTier.Interval == TimeLineInterval.Week)
                        value = value.Date;
                    
                    firstDate = value;
                    // The event is raised after firstDate is updated, so handlers already see the new
                    // FirstDate. RequestLayout() runs after the handlers.
                    this.OnFirstDateChanged(System.EventArgs.Empty);
                    RequestLayout();
                
                }
            }
            
        }
        
        /// <summary>
        /// Creates the components container and gives the control a default size of 200 by 200 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(
              TimeLine));
            this.Size = new System.Drawing.Size(200, 200);
        }
        
        /// <summary>
        /// Returns scaleHeight as it stands. There is no setter, so the value only changes through code
        /// elsewhere in the control.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int IntervalWidth
        {
            get
            {
                return this.scaleHeight;
            }
            
        }
        
        /// <summary>
        /// The order matters: dataManager gets its root table before anything that reads it, and firstDate is
        /// assigned directly here, which skips the clamping and the FirstDateChanged event in the
        /// FirstDate setter.
        /// </summary>
        private void InitializeMembers()
        {
            dataManager = new Janus.Windows.TimeLine.Data.TimeLineDataProvider(this);
            dataManager.RootTable = new Janus.Windows.TimeLine.Data.TimeLineTable(this);
            // This timer's interval is the system double-click time, and its Tick is handled by e.
            this.timer = new System.Windows.Forms.Timer();
            timer.Interval = System.Windows.Forms.SystemInformation.DoubleClickTime;
            timer.Tick += new System.EventHandler(OnTimerTick);
            this.items = new Janus.Windows.TimeLine.TimeLineItemCollection(this);
            this.selectedItems = new Janus.Windows.TimeLine.TimeLineSelectedItemCollection(this);
            this.formatConditions = new Janus.Windows.TimeLine.TimeLineFormatConditionCollection(this);
            this.layouts = new Janus.Windows.TimeLine.TimeLineLayoutCollection(this);
            // Three timescales are built: a 16-point Month scale and 8-point Week and Day scales.
            // Only the Day scale, bottomTier, then gets HasFocus set.
            this.topTier = new Janus.Windows.TimeLine.Timescale(this, new System.Drawing.Font(global::a.apr
              ("ᒽᓊᓑᓘᓖᓊ"), 16F), TimeLineInterval.Month);
            this.middleTier = new Janus.Windows.TimeLine.Timescale(this, new System.Drawing.Font(global::a.apr
              ("ᒽᓊᓑᓘᓖᓊ"), 8F), TimeLineInterval.Week);
            this.bottomTier = new Janus.Windows.TimeLine.Timescale(this, new System.Drawing.Font(global::a.apr
              ("ᒽᓊᓑᓘᓖᓊ"), 8F), TimeLineInterval.Day);
            bottomTier.HasFocus = true;
            this.workingHourSchema = new Janus.Windows.TimeLine.WorkingHoursSchema(this);
            this.showWeekNumbers = false;
            this.weekText = global::a.apr("ᓀᓎᓎᓔ");
            this.InitializeLayoutDefaults();
            // The start date is today at midnight, set through the field rather than the property.
            firstDate = System.DateTime.Today;
            this.SynchHeight();
            SetUnboundMode(true);
            // Each predefined style is created against this control and given its own identifier key. The
            // two styles built with PredefinedStyle.None differ only by that key.
            this.groupRowFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.GroupRow);
            this.groupRowFormatStyle.identifier = global::a.apr("ᒰᓛᓘᓞᓙᒻᓘᓠᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.headerFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.RowHeader);
            this.headerFormatStyle.identifier = global::a.apr("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.itemFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.Item);
            this.itemFormatStyle.identifier = global::a.apr("ᒲᓝᓎᓖᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.itemsBarFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.ItemBar);
            this.itemsBarFormatStyle.identifier = global::a.apr("ᒲᓝᓎᓖᓜᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.itemsEstimatedBarFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.EstimatedItemBar);
            this.itemsEstimatedBarFormatStyle.identifier = global::a.apr("ᒲᓝᓎᓖᓜᒮᓜᓝᓒᓖᓊᓝᓎᓍᒫᓊᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.selectedFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.Selected);
            this.selectedFormatStyle.identifier = global::a.apr("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.inactiveFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.SelectedInactive);
            this.inactiveFormatStyle.identifier = global::a.apr("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.lowerScaleTierFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.LowerScale);
            this.lowerScaleTierFormatStyle.identifier = global::a.apr("ᒵᓘᓠᓎᓛᒼᓌᓊᓕᓎᒽᓒᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.upperScaleTiersFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.UpperScale);
            this.upperScaleTiersFormatStyle.identifier = global::a.apr("ᒾᓙᓙᓎᓛᒼᓌᓊᓕᓎᒽᓒᓎᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.backgroundFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.None);
            this.backgroundFormatStyle.identifier = global::a.apr("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
            this.workingTimeFormatStyle = new Janus.Windows.TimeLine.TimeLineFormatStyle(this, Janus.Windows.TimeLine.PredefinedStyle.None);
            this.workingTimeFormatStyle.identifier = global::a.apr("ᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ");
        }
        
        /// <summary>
        /// Turning editing on or off calls ValidateCellEditing() only when the value actually changes, so setting
        /// the same value twice does nothing extra.
        /// </summary>
        [
System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("Indicates whether edits are allowed"), System.ComponentModel.Category("Behavior")]
        public bool AllowEdit
        {
            get
            {
                return this.allowEdit;
            }
            
            set
            {
                if (allowEdit != value)
                {
                    allowEdit = value;
                    this.ValidateCellEditing();
                }
            }
        }
        
        /// <summary>
        /// Only stores the flag. Nothing is redrawn or recomputed when it changes.
        /// </summary>
        [
System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("Specifyng whether the item is forced to be moved only on intervals while is being dragged."), System.ComponentModel.Category("Behavior")]
        public bool ForceDropOnIntervals
        {
            get
            {
                return this.forceDropOnIntervals;
            }
            
            set
            {
                forceDropOnIntervals = value;
            }
        }
        
        /// <summary>
        /// The value is a flags enum edited through the custom flags converter and editor. The
        /// setter stores it without further checks.
        /// </summary>
        [
System.ComponentModel.DefaultValue(Janus.Windows.TimeLine.AllowItemDrag.All), System.ComponentModel.TypeConverter(typeof(Janus.Windows.TimeLine.Design.FlagsEnumConverter)), System.ComponentModel.Description("Indicates which options the user has when dragging items."), System.ComponentModel.Category("Behavior"), System.ComponentModel.Editor(typeof(Janus.Windows.TimeLine.Design.FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public Janus.Windows.TimeLine.AllowItemDrag AllowItemDrag
        {
            get
            {
                return this.allowItemDrag;
            }
            
            set
            {
                allowItemDrag = value;
            }
        }
        
        /// <summary>
        /// Only stores the flag, which is read elsewhere when the timescale is pressed.
        /// </summary>
        [
System.ComponentModel.DefaultValue(true), System.ComponentModel.Description("Indicates whether the DropDrowCalendar should be displayed when the user press the timescale."), System.ComponentModel.Category("Timescale")]
        public bool DropDownNavigator
        {
            get
            {
                return dropDownNavigator;
            }
            
            set
            {
                dropDownNavigator = value;
            }
        }
        
        /// <summary>
        /// The setter calls SetUnboundMode() first with whether the new source is null, and then moves the
        /// Disposed subscription from the old component to the new one.
        /// </summary>
        [
System.ComponentModel.DefaultValue(null), System.ComponentModel.AttributeProvider(typeof(IListSource)), System.ComponentModel.Description("Represent the data source that the TimeLine is displaying data for"), System.ComponentModel.TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"), System.ComponentModel.Category("Data"), System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            
            set
            {
                this.SetUnboundMode(value == null);
                // The old source is unhooked only when it is a component and is being replaced.
                // Assigning the same object again keeps its single subscription.
                if (this.dataSource is System.ComponentModel.IComponent && dataSource != value)
                    ((System.ComponentModel.IComponent)(this.dataSource)).Disposed -= new EventHandler(Calendar_Disposed);
                // flag is taken before dataSource is overwritten. Without it the later comparison would
                // always see equal values and never subscribe.
                bool flag = dataSource != value;
                // The current binding member dataMember is kept, so changing only the source rebinds it
                // with the same member path.
                this.SetDataConnection(value, dataMember, false);
                dataSource = value;
                if (this.dataSource is System.ComponentModel.IComponent)
                    if (flag)
                        ((System.ComponentModel.IComponent)(this.dataSource)).Disposed += new EventHandler(Calendar_Disposed);
                // Clearing the source also assigns DataMember, so no member path stays behind
                // without a source.
                if (value == null)
                    this.DataMember = global::a.apr("");
            }
        }
        
        /// <summary>
        /// When the bound component is disposed, the source is cleared. Because dataSource is still that
        /// component, the setter also removes this handler.
        /// </summary>
        void  Calendar_Disposed(object sender, System.EventArgs e)
        {
            DataSource = null;
        }
        
        /// <summary>
        /// Forces a full reload by binding to nothing and then rebinding the same source and
        /// member. Both calls pass true, unlike the DataSource setter. Refetch does not call RequestLayout()
        /// afterwards.
        /// </summary>
        public void Refetch()
        {
            object dataSource = this.DataSource;
            System.Windows.Forms.BindingMemberInfo dataMember = this.dataMember;
            this.SetDataConnection(null, new System.Windows.Forms.BindingMemberInfo(), true);
            this.SetDataConnection(dataSource, dataMember, true);
        }
        
        /// <summary>
        /// Binds the source and member in one call and then runs RequestLayout(). Unlike the DataSource setter,
        /// this path does not assign dataSource or subscribe to Disposed.
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            this.SetDataConnection(dataSource, new System.Windows.Forms.BindingMemberInfo(dataMember), true);
            RequestLayout();
        }
        
        /// <summary>
        /// layoutLoading stays true for the whole read. Nothing resets it in a finally block, so an exception
        /// thrown by the reader leaves it set.
        /// </summary>
        internal void ReadLayout(JanusLayoutReader reader, PersistenceMode reqPersistence)
        {
            layoutLoading = true;
            PersistenceMode persistence = reqPersistence;
            
            bool restFields = true, restIl = true, restAppearance = true, restOther = true,
              restStoredFilters = true, restFilterCondition = true, restGroupTotals = true, restFormats = true,
              restDDCalendar = true, restGroups = true, restWorkingHours = true;
            
            // PersistenceMode.None restores every section. Any other value restores only the
            // sections whose flags are set. For example, Fields plus Groups leaves the appearance,
            // filters and image list as they are.
            if (persistence != Janus.Windows.TimeLine.PersistenceMode.None)
            {
                restFields = (persistence & Janus.Windows.TimeLine.PersistenceMode.Fields) != 0;
                restIl = (persistence & Janus.Windows.TimeLine.PersistenceMode.InternalImageList) != 0;
                restAppearance = (persistence & Janus.Windows.TimeLine.PersistenceMode.AppearanceProperties) != 0;
                restOther = (persistence & Janus.Windows.TimeLine.PersistenceMode.OtherProperties) != 0;
                restStoredFilters = (persistence & Janus.Windows.TimeLine.PersistenceMode.StoredFilters) != 0;
                restFilterCondition = (persistence & Janus.Windows.TimeLine.PersistenceMode.FilterCondition) != 0;
                restGroupTotals = (persistence & Janus.Windows.TimeLine.PersistenceMode.GroupHeaderTotals) != 0;
                restFormats = (persistence & Janus.Windows.TimeLine.PersistenceMode.FormatConditions) != 0;
                restDDCalendar = (persistence & Janus.Windows.TimeLine.PersistenceMode.DropDownCalendar) != 0;
                restGroups = (persistence & Janus.Windows.TimeLine.PersistenceMode.Groups) != 0;
                restWorkingHours = (persistence & Janus.Windows.TimeLine.PersistenceMode.WorkingHourSchema) != 0;
            }
            
            // Loading fields first clears the filter condition, groups, totals, stored filters and
            // format conditions, because these refer to fields that may no longer exist.
            if (restFields)
            {
                this.FilterCondition = null;
                
                this.Groups.Clear();
                this.GroupHeaderTotals.Clear();
                this.StoredFilters.Clear();
                this.FormatConditions.Clear();
                
                reader.DeserializeObject(global::a.apr("ᒯᓒᓎᓕᓍᓜ"), this.Fields);
                
            }
            
            if (restGroups)
            {
                reader.DeserializeObject(global::a.apr("ᒰᓛᓘᓞᓙᓜ"), this.Groups);
            }
            
            if (restWorkingHours)
            {
                PropertyValue pv = reader[global::a.apr("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒼᓌᓑᓎᓖᓊ")];
                // The schema is always replaced, so a layout without this section resets the
                // working hours to a new, empty schema.
                this.workingHourSchema = new Janus.Windows.TimeLine.WorkingHoursSchema(this);
                
                if (pv != null)
                    pv.DeserializeObject(this.workingHourSchema);
            }
            
            if (restGroupTotals)
            {
                PropertyValue pv = reader[global::a.apr("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ")];
                this.GroupHeaderTotals.Clear();
                if (pv != null)
                    pv.DeserializeObject(this.GroupHeaderTotals);
            }
            
            // The indexer is used only to see whether the section exists. The data is then read
            // through reader.DeserializeObject using the same key.
            if (restStoredFilters)
            {
                PropertyValue pv = reader[global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ")];
                this.StoredFilters.Clear();
                if (pv != null)
                    reader.DeserializeObject(global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), this.StoredFilters);
            }
            
            // A saved filter condition takes priority. Without one, the first stored filter whose
            // a() returns true becomes the active condition, and the loop stops there.
            if (restFilterCondition)
            {
                PropertyValue pv = reader[global::a.apr("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ")];
                if (pv != null)
                {
                    // The new condition is given the root table as its owner before it is
                    // deserialized, so it can be read against the table's fields.
                    Janus.Windows.TimeLine.TimeLineFilterCondition tfc = new Janus.Windows.TimeLine.TimeLineFilterCondition();
                    tfc.BaseOwner = (Janus.Data.IConditionOwner)(dataManager.RootTable);
                    pv.DeserializeObject(tfc);
                    dataManager.RootTable.FilterCondition = tfc;
                }
                else
                {
                    foreach (Janus.Windows.TimeLine.TimeLineStoredFilter storedFilter in this.StoredFilters)
                    {
                        if (storedFilter.IsCurrent)
                        {
                            dataManager.RootTable.FilterCondition = storedFilter;
                            break;
                        }
                    }
                }
            }
            
            // The image list, appearance and other properties are restored in this order, after
            // the filter sections and before the format conditions.
            if (restIl)
            {
                this.ReadInternalImageList(reader);
            }
            
            if (restAppearance)
            {
                this.LoadAppearanceProperties(reader);
            }
            
            if (restOther)
            {
                this.LoadLayoutProperties(reader);
            }
            
            // The format-condition collection is always replaced with a new one, so a layout
            // without this section leaves none.
            if (restFormats)
            {
                PropertyValue pv = reader[global::a.apr("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ")];
                formatConditions = new Janus.Windows.TimeLine.TimeLineFormatConditionCollection(this);
                if (pv != null)
                    pv.DeserializeObject(formatConditions);
            }
            
            // The drop-down calendar is read into dropDownCalendar only when the layout holds that section.
            // Otherwise it keeps its current settings.
            if (restDDCalendar)
            {
                PropertyValue pv = reader[global::a.apr("ᒭᓛᓘᓙᒭᓘᓠᓗᒬᓊᓕᓎᓗᓍᓊᓛ")];
                if (pv != null)
                    pv.DeserializeObject(this.dropDownCalendar);
            }
            
            // layoutLoading is cleared before RebuildAfterLayoutFields(EventArgs.Empty), so that call runs after the read is
            // complete. It runs only when fields were restored.
            layoutLoading = false;
            
            if (restFields)
                this.RebuildAfterLayoutFields(System.EventArgs.Empty);
        }
        
        /// <summary>
        /// Every writer below skips empty sections, so the reader finds no value for them and
        /// applies its own default for a missing section.
        /// </summary>
        void  WriteGroups(JanusLayoutWriter writer)
        {
            if (this.Groups.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒰᓛᓘᓞᓙᓜ"), this.Groups);
            }
        }
        
        void  WriteWorkingHourSchema(JanusLayoutWriter writer)
        {
            // The schema is written if it has either exceptions or working-hour ranges.
            if (workingHourSchema.Exceptions.Count > 0 || workingHourSchema.WorkingHoursRange.Count > 0)
            {
                writer.AddValue(global::a.apr("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒼᓌᓑᓎᓖᓊ"), workingHourSchema);
            }
        }
        
        void  WriteFields(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.Fields.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒯᓒᓎᓕᓍᓜ"), this.Fields);
            }
        }
        
        void  WriteFormatConditions(JanusLayoutWriter writer)
        {
            if (formatConditions.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ"), formatConditions);
            }
        }
        
        void  WriteItems(JanusLayoutWriter writer)
        {
            // The check counts rows under the NonGroupedRootRow of aj(), but the value written is
            // the items item collection.
            if (this.DataProvider.NonGroupedRootRow.Rows.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒲᓝᓎᓖᓜ"), items);
            }
        }
        
        void  WriteGroupHeaderTotals(JanusLayoutWriter writer)
        {
            if (this.GroupHeaderTotals.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒰᓛᓘᓞᓙᒱᓎᓊᓍᓎᓛᒽᓘᓝᓊᓕᓜ"), this.GroupHeaderTotals);
            }
        }
        
        void  WriteStoredFilters(JanusLayoutWriter writer)
        {
            if (this.StoredFilters.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), this.StoredFilters);
            }
        }
        
        /// <summary>
        /// Only a TimeLineFilterCondition is written. A stored filter used as the active condition
        /// is not saved here, and on reading the first stored filter whose a() returns true is
        /// chosen again.
        /// </summary>
        void  WriteFilterCondition(JanusLayoutWriter writer)
        {
            if (this.FilterCondition != null && this.FilterCondition is Janus.Windows.TimeLine.TimeLineFilterCondition)
            {
                writer.AddValue(global::a.apr("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), this.FilterCondition);
            }
        }
        
        /// <summary>
        /// Each flag gates one section. The reader looks sections up by key, so the writing order
        /// does not have to match the reading order.
        /// </summary>
        internal void WriteLayout(JanusLayoutWriter writer, PersistenceMode persistence)
        {
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.Fields) != 0)
                this.WriteFields(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.Groups) != 0)
                this.WriteGroups(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.WorkingHourSchema) != 0)
                this.WriteWorkingHourSchema(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.GroupHeaderTotals) != 0)
                this.WriteGroupHeaderTotals(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.StoredFilters) != 0)
                this.WriteStoredFilters(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.FilterCondition) != 0)
                this.WriteFilterCondition(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.FormatConditions) != 0)
                this.WriteFormatConditions(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.InternalImageList) != 0)
                this.WriteInternalImageList(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.AppearanceProperties) != 0)
                this.SaveAppearanceProperties(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.OtherProperties) != 0)
                this.SaveLayoutProperties(writer);
            if ((persistence & Janus.Windows.TimeLine.PersistenceMode.DropDownCalendar) != 0)
                this.SaveCalendarLayout(writer);
        }
        
        /// <summary>
        /// A new ImageList always replaces internalImageList. Any key missing from the layout falls back to the
        /// fresh list's own value.
        /// </summary>
        void  ReadInternalImageList(JanusLayoutReader reader)
        {
            this.internalImageList = new System.Windows.Forms.ImageList();
            // ColorDepth and ImageSize are set before ImageStream, because in Windows Forms
            // changing either of them on a list that already holds images clears those images.
            internalImageList.ColorDepth = (System.Windows.Forms.ColorDepth)JanusLayoutReader.GetPropertyValue(reader,
              global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒬᓘᓕᓘᓛᒭᓎᓙᓝᓑ"), typeof(System.Windows.Forms.ColorDepth), internalImageList.ColorDepth);
            internalImageList.ImageSize = (System.Drawing.Size)JanusLayoutReader.GetPropertyValue(reader,
              global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), typeof(System.Drawing.Size), internalImageList.ImageSize);
            internalImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)JanusLayoutReader.GetPropertyValue(reader,
              global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"), typeof(System.Windows.Forms.ImageListStreamer), internalImageList.ImageStream);
            internalImageList.TransparentColor = (System.Drawing.Color)JanusLayoutReader.GetPropertyValue(reader,
              global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒽᓛᓊᓗᓜᓙᓊᓛᓎᓗᓝᒬᓘᓕᓘᓛ"), typeof(System.Drawing.Color), internalImageList.TransparentColor);
        }
        
        /// <summary>
        /// The list is saved only when it exists and holds at least one image. Otherwise reading
        /// falls back to a new, empty list.
        /// </summary>
        void  WriteInternalImageList(JanusLayoutWriter writer)
        {
            if (this.internalImageList != null && this.internalImageList.Images.Count > 0)
            {
                writer.AddValue(global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒬᓘᓕᓘᓛᒭᓎᓙᓝᓑ"), internalImageList.ColorDepth);
                writer.AddValue(global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), internalImageList.ImageSize);
                writer.AddValue(global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"), internalImageList.ImageStream);
                writer.AddValue(global::a.apr("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒽᓛᓊᓗᓜᓙᓊᓛᓎᓗᓝᒬᓘᓕᓘᓛ"), internalImageList.TransparentColor);
            }
        }
    }
}
