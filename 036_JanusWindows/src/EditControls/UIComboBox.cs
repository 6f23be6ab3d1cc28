/*
 * A drop-down selection control that keeps three linked views of the selection in step: the
 * selected item (held in prevSelectedItem), the selected value and the displayed text. Items are
 * either added straight to Items or, once both a DataSource and a BindingContext exist, built from
 * a CurrencyManager. setDataConnection finds that manager, SetDataManager swaps it in,
 * refreshItems builds the items, and ListChanged, ItemChanged and PositionChanged handlers keep
 * them current. Typing, auto-completion, incremental search, keys and the mouse wheel all end by
 * assigning SelectedItem, whose setter updates value, text, image, drop list and manager position.
 * Private flags set around nested property assignments stop re-entrant text handling, text
 * clearing or event raising.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Reflection;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using Janus.Windows.UI;
using Janus.Windows.UI.Design;

namespace Janus.Windows.EditControls
{
	#region ComboBox

	/// <summary>
	/// Represents the UI combo box.
	/// </summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	[DefaultEvent("SelectedIndexChanged")]
	[LookupBindingProperties("DataSource", "DisplayMember", "ValueMember", "SelectedValue")]
	[DefaultBindingPropertyAttribute("SelectedValue")]
	public class UIComboBox : UIComboBase
	{
		private Container components;
		/// <summary>
		/// Shared by all instances: it becomes true once a runtime validation returns a licence,
		/// and from then on CheckLicense returns at once for every later instance in the process.
		/// </summary>
		private static bool panelConRendering = false;
		/// <summary>
		/// Stays null until CheckLicense validates, so instances built from inside this assembly
		/// report no licence info.
		/// </summary>
		private UIBarsLicenseProvider.BarsLicense license = null;
        /// <summary>
        /// The one collection both the control and its drop list work on, since each constructor
        /// hands it to the drop list through SetItems.
        /// </summary>
        private UIComboBoxItemCollection baseItems;
		private bool sorted = false;
		private object dataSource = null;
		// Unbound members are empty, not null (an empty BindingMemberInfo has a null member under Mono).
		private BindingMemberInfo displayInfo = new BindingMemberInfo("");
		private BindingMemberInfo valueInfo = new BindingMemberInfo("");
		private BindingMemberInfo dataMemberInfo = new BindingMemberInfo("");
		private bool bindingContextFound = false;
		/// <summary>
		/// The manager the BindingContext returned for dataSource and DataMember; it is null while
		/// there is no source, no context, or a DBNull source.
		/// </summary>
		private CurrencyManager cachedCurrencyManager = null;
		/// <summary>
		/// The manager whose events are currently subscribed. It changes only inside
		/// SetDataManager, so every subscription is undone on the same object it was made on.
		/// </summary>
		private CurrencyManager _DataManager;
		/// <summary>
		/// The manager's List as captured when the manager was set; onItemChanged compares it with
		/// the manager's current List to tell whether the list object was replaced.
		/// </summary>
		private IList dataManagerList;
		private BindingContext _BindingContext;
		private IList finalBaseItems;

		/// <summary>
		/// Backing store of SelectedItem. SelectedIndex and NotInList derive from it, and several
		/// paths assign it directly to change the selection without the setter's text, value and
		/// event side effects.
		/// </summary>
		private UIComboBoxItem prevSelectedItem = null;
		/// <summary>
		/// The licence check runs only when the constructor is called from another assembly. The
		/// collection is created with this control as owner and given to the drop list before the
		/// text is set.
		/// </summary>
		public UIComboBox()
		{
			// CheckLicense.
			if (Assembly.GetCallingAssembly() != GetType().Assembly)
				CheckLicense();

			this.InitializeComponent();
			this.baseItems = new UIComboBoxItemCollection(this);
			this.UIComboBoxDrop.SetItems(this.baseItems);
			this.Text = "";
		}

		/// <summary>
		/// Reuses a collection supplied by the caller and skips both the licence check and the text
		/// reset.
		/// </summary>
		internal UIComboBox(UIComboBoxItemCollection baseItems)
		{
			this.InitializeComponent();
			this.baseItems = baseItems;
			this.UIComboBoxDrop.SetItems(baseItems);
		}
		/// <summary>
		/// Overrides the Dispose method.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The components and the drop list are disposed only on explicit disposal. The drop
			// list field is then nulled, so code that tests it for null leaves it alone
			// afterwards.
			if (disposing)
			{
				if (components != null)
					components.Dispose();
				if (UIComboBoxDrop != null)
				{
					UIComboBoxDrop.Dispose();
					UIComboBoxDrop = null;
				}
			}
			// Runs on both disposal paths, so the bound currency manager no longer calls back into
			// this control.
			UnRegisterCurrentManagerEvents();
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			components = new Container();
        }
        internal UIBarsLicenseProvider.BarsLicense UILicense
        {
            get
            {
                // Returns null until a licence has been validated.
                return (this.license != null) ? this.license.GetLicenseInfo() : null;
            }
        }
		/// <summary>
		/// At runtime the validation runs under a lock on the LicenseManager type. The current
		/// licence context is swapped for another, locked with the UILicenseProx key, and both the
		/// lock and the saved context are restored in finally even if Validate throws. After the
		/// first successful runtime validation the static flag makes every later call return at
		/// once. Outside runtime, Validate runs in the current context on every call.
		/// </summary>
		internal void CheckLicense()
		{
            if (panelConRendering)
                return;
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				lock (typeof (LicenseManager))
				{
					LicenseContext savedContext = LicenseManager.CurrentContext;
					try
					{
                        LicenseManager.CurrentContext = new JNSDD();
                        LicenseManager.LockContext(UILicenseProx);
                        this.license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof (UIComboBox), this);
						if (this.license != null)
                            panelConRendering = true;
					}
					finally
					{
                        LicenseManager.UnlockContext(UILicenseProx);
						LicenseManager.CurrentContext = savedContext;
					}
				}
			}
			else
				this.license = (UIBarsLicenseProvider.BarsLicense)LicenseManager.Validate(typeof (UIComboBox), this);
		}
		#region ComboBox Control Implementation
        /// <summary>
        /// Event fired when the DatesSource property of the UIComboBox has changed.
        /// </summary>	
        [Description("Event fired when the DatesSource property of the UIComboBox has changed.")]
		public event EventHandler DataSourceChanged
        {
            add
            {
                // Handlers are kept in the control's Events list under the panelsListProx key,
                // which OnDataSourceChanged reads back.
                base.Events.AddHandler(panelsListProx, value);
            }

            remove
            {
                base.Events.RemoveHandler(panelsListProx, value);
            }
        }

        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            EventHandler eventHandler = base.Events[panelsListProx] as EventHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }
        /// <summary>
        /// Represents the items in the control
        /// </summary>
        [Description("Represents the items in the control")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIComboBoxItemCollection Items
		{
			get
			{
                return this.baseItems;
			}
		}

		/// <summary>
		/// Specifies whether the items in the combo box are sorted. 
		/// </summary>
		[DefaultValue(false)]
        [Description("Specifies whether the items in the combo box are sorted. ")]
		public bool Sorted
		{
			get
			{
				return this.sorted;
			}
			set
			{
				// Items are reordered only when the flag actually changes, so setting the same
				// value again does not reorder items added since.
				if (this.sorted != value)
				{
					this.sorted = value;
					if (this.sorted)
                        this.baseItems.Sort();
					else
						// Calls sort based on index
                        this.baseItems.RestoreOrder();
				}
			}
		}
		#endregion

		#region DataBinding Properties
		/// <summary>
		/// The data source for the dropdown list.
		/// </summary>
		[Category("Data")]
		[AttributeProvider(typeof(IListSource))]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[Description("The data source for the dropdown list.")]
		public object DataSource
		{
			get
			{
				return this.dataSource;
			}
			set
			{
                // internalDataBinding is told first whether the source is being cleared. The
                // connection is then forced, so assigning the same source again still rebuilds the
                // items, and the event is raised after the rebuild. Clearing DataMember comes
                // last; with a null source its own setDataConnection call changes nothing unless
                // the member differs.
                base.internalDataBinding(value == null);
                this.setDataConnection(value, this.dataMemberInfo, true);
				this.OnDataSourceChanged(EventArgs.Empty);
				if (value == null)
					this.DataMember = "";
			}
		}

		/// <summary>
		/// Specifies whether a change in the SelectedValue of the control changes the position in the CurrencyManager the control is bound to.
		/// </summary>
		[DefaultValue(false)]
        [Description("Specifies whether a change in the SelectedValue of the control changes the position in the CurrencyManager the control is bound to.")]
		public bool SelectInDataSource
		{
			get
			{
				return this.selectInDataSource;
			}
			set
			{
				if (this.selectInDataSource != value)
					this.selectInDataSource = value;
			}
		}
		public override Cursor Cursor
		{
			get
			{
				// While the list is open the arrow cursor is reported, whatever cursor was
				// configured.
				if (this.DroppedDown)
					return Cursors.Arrow;
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		/// <summary>
		/// Returns true when the bound manager exposes a property, not of an IList type, whose name
		/// matches the member's BindingField under a culture-aware, case-insensitive compare.
		/// IList-typed properties are skipped because they hold child lists rather than fields.
		/// With no manager it returns false.
		/// </summary>
		private bool isSimpleList(BindingMemberInfo bmInfo)
		{
			if (this.cachedCurrencyManager == null)
				return false;
			PropertyDescriptorCollection findPropertyCollection = this.cachedCurrencyManager.GetItemProperties();
			int count = findPropertyCollection.Count;
			bool flag = false;
			for (int i = 0; i < count; i++)
			{
				PropertyDescriptor propertyDescriptor = findPropertyCollection[i];
				if (!typeof(IList).IsAssignableFrom(propertyDescriptor.PropertyType))
				{
					if (string.Compare(propertyDescriptor.Name, bmInfo.BindingField, StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						flag = true;
						break;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Specifies the property of the data source from which to draw the value.
		/// </summary>
		[Category("Data")]
		[Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
		[DefaultValue("")]
		[TypeConverter(typeof(DataSourceFieldsConverter))]
		[Description("Specifies the property of the data source from which to draw the value.")]
		public string ValueMember
		{
			get
			{
				return this.valueInfo.BindingMember;
			}
			set
			{
				// A null member is stored as empty. Outside design mode an empty DataMember is
				// first taken from the member's path, so "Orders.Id" sets DataMember to "Orders".
				if (value == null)
					value = "";
				BindingMemberInfo newInfo = new BindingMemberInfo(value);
                if (!newInfo.Equals(this.valueInfo))
                {
                    if (!base.isDesignMode())
                    {
                        if (this.DataMember.Length == 0)
                            this.DataMember = newInfo.BindingPath;
                        this.valueInfo = newInfo;
                        // The selected item's Value is copied into selectedValue before
                        // refreshItems rebuilds the items, so the rebuild can find the selection
                        // again by value.
                        if (this.prevSelectedItem != null)
                            this.selectedValue = this.prevSelectedItem.Value;
                        this.refreshItems();
                    }
                    else
                    {
                        // In design mode the member is only stored; the items are not rebuilt.
                        this.valueInfo = newInfo;
                    }
                }
			}
		}
		/// <summary>
		/// Specifies the property of the data source whose contents you want to display.
		/// </summary>
		[DefaultValue("")]
        [Category("Data")]
		[Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(DataSourceFieldsConverter))]
		[Description("Specifies the property of the data source whose contents you want to display.")]
		public string DisplayMember
		{
			get
			{
				return this.displayInfo.BindingMember;
			}
			set
			{
				if (value == null)
					value = "";
				BindingMemberInfo newInfo = new BindingMemberInfo(value);
                if (!newInfo.Equals(this.displayInfo))
                {
                    // Follows the same steps as ValueMember, except that no selected value is
                    // saved, because only the shown text depends on this member.
                    if (!base.isDesignMode())
                    {
                        if (this.DataMember.Length == 0)
                            this.DataMember = newInfo.BindingPath;
                        this.displayInfo = newInfo;
                        this.refreshItems();
                    }
                    else
                        this.displayInfo = newInfo;
                }
			}
		}
		/// <summary>
		/// The name of a list in a data source for which the drop down list displays its data.
		/// </summary>
        [Category("Data")]
		[Description("The name of a list in a data source for which the drop down list displays its data.")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[DefaultValue("")]
		public string DataMember
		{
			get
			{
				return this.dataMemberInfo.BindingMember;
			}
			set
			{
                // setDataConnection stores the new member before it looks up a manager, so if the
                // lookup throws, the catch puts the old member back before rethrowing.
                BindingMemberInfo oldInfo = this.dataMemberInfo;
				try
				{
                    // Do not check for simple binding in design mode, thereby
                    // allowing the DataMember property to be set without error.
                    if (base.isDesignMode())
                        this.dataMemberInfo = new BindingMemberInfo(value);

					// In design mode the member has already been stored just above, so this call
					// sees no member change and binds only if the source changed.
					this.setDataConnection(this.dataSource, new BindingMemberInfo(value), false);
				}
				catch (Exception ex)
				{
					this.dataMemberInfo = oldInfo;
					throw (ex);
				}
			}
		}
		#endregion
		#region Data binding
		/// <summary>
		/// The work is skipped when neither source nor member changed, unless force is set.
		/// Disposed is unhooked from the old component source before the swap and hooked on the new
		/// one, so disposing the bound component unbinds the control. A manager is looked up only
		/// after a BindingContext has arrived and for a source that is neither null nor DBNull;
		/// otherwise the null manager empties the items.
		/// </summary>
		private void setDataConnection(object newDataSource, BindingMemberInfo newDataMember, bool force)
		{
            // In design mode internalDataBinding gets the same null-source flag that the
            // DataSource setter passes at runtime.
            if (base.isDesignMode())
                base.internalDataBinding(newDataSource == null);
			bool dataSourceChanged = dataSource != newDataSource;
			bool dataMemberChanged = !(this.dataMemberInfo.Equals(newDataMember));
			if (force || dataSourceChanged || dataMemberChanged)
			{
				// unsubscribe from previous.
				if ( this.dataSource is IComponent)
					((IComponent)(this.dataSource)).Disposed -= new EventHandler(this.dataSourceDisposedHandler);
				
				this.dataSource = newDataSource;
				this.dataMemberInfo = newDataMember;
				if (this.dataSource is IComponent)
					((IComponent)(this.dataSource)).Disposed += new EventHandler(this.dataSourceDisposedHandler);
				
				CurrencyManager newManager = null;

				if (newDataSource != null && this.bindingContextFound && this.BindingContextObject != null && newDataSource != Convert.DBNull)
					newManager = (CurrencyManager) this.BindingContextObject[newDataSource, newDataMember.BindingMember];

				if (this.cachedCurrencyManager != newManager)
					this.cachedCurrencyManager = newManager;
					
				if (dataSourceChanged || dataMemberChanged || force)
					this.SetDataManager(this.cachedCurrencyManager);
			}
		}

		/// <summary>
		/// Decides whether ListChanged is hooked: true only when the manager's list implements
		/// IBindingList and reports change notification. It reads DataManager directly, so callers
		/// first make sure a manager is set.
		/// </summary>
		internal bool SupportsBindingChangedNotification()
		{
			if (this.DataManager.List == null)
				return false;
			if (!typeof(IBindingList).IsAssignableFrom(this.DataManager.List.GetType()))
				return false;
			return ((IBindingList)this.DataManager.List).SupportsChangeNotification;
		}
		/// <summary>
		/// Gets the currency manager the control is bound to.
		/// </summary>
		protected CurrencyManager CurrencyManager
		{
			get
			{
				return this.cachedCurrencyManager;
			}
		}

		internal CurrencyManager DataManager
		{
			get
			{
				return this._DataManager;
			}
		}

		// A combo command's copy on a bar follows the base command's combo: through its data manager when that
		// combo is bound (GetItemsNotifier, null otherwise), whose list the copy is bound to (AttachNotifyTo).
		internal CurrencyManager GetItemsNotifier()
		{
			return this.DataManager;
		}

		internal void AttachNotifyTo(CurrencyManager notifier)
		{
			this.DataSource = notifier.List;
		}

		// The binding manager of the data source, for the designers that list its fields.
		internal BindingManagerBase GetBindingManager()
		{
			return this.DataManager;
		}

		/// <summary>
		/// Nothing happens when the manager is unchanged. UnRegisterCurrentManagerEvents reads the
		/// old _DataManager, so it must run before the assignment. RegisterNewManagerEvents reads
		/// the new one, so it runs after the assignment and after the items have been rebuilt from
		/// the new list.
		/// </summary>
		internal void SetDataManager(CurrencyManager _DataManager)
		{
			if (this._DataManager != _DataManager)
			{
				// Text is cleared only when nothing is selected and the list is closed, so a
				// selection, or text typed into an open list, survives the swap.
				if (this.SelectedItem == null && !this.DroppedDown)
					base.Text = "";

				// first rip off the old binding:
				UnRegisterCurrentManagerEvents();

				this._DataManager = _DataManager;
				if (this._DataManager != null)
				{
                    if (this.baseItems != null)
                        this.baseItems.owner = this;
					this.dataManagerList = this.DataManager.List;
				}
				else
					this.dataManagerList = null;

				// update the list manager here
				refreshItems();

				// finally, wire up the new manager:
				RegisterNewManagerEvents();
			}
		}
		/// <summary>
		/// The items are always cleared first. Unbound, the method stops after dropping a selection
		/// whose value is not contained in the cleared items. The drop assigns prevSelectedItem
		/// directly, so selectedValue and text stay, and only the item and index events are raised.
		/// Bound, one item is built per list row, the list is sorted if needed, and the selection
		/// is restored by value.
		/// </summary>
		internal void refreshItems()
		{
            this.Items.Clear();
			if (this.DataManager == null)
			{
				if (this.SelectedItem != null && !this.Items.Contains(this.SelectedItem.Value))
				{
					this.prevSelectedItem = null;
					this.OnSelectedItemChanged(EventArgs.Empty);
					this.OnSelectedIndexChanged(EventArgs.Empty);
				}
				return;
			}
			try
			{
                this.baseItems.RestoreOrder();
				for (int i = 0; i < DataManager.Count; i++ )
				{
					object obj = this._DataManager.List[i];
					// Uncommitted AddNew rows (DataRowView.IsNew) are skipped, so a row still
					// being edited does not show as an item.
					if (obj is DataRowView)
					{
						DataRowView dataRowView = (DataRowView) obj;
						if (dataRowView.IsNew)
							continue;
					}
					UIComboBoxItem item = new UIComboBoxItem(this.DataManager.List[i]);
                    this.baseItems.internalAdd(item);
				}
				// Sorted list order is different.
				if (this.sorted)
				{
                    this.baseItems.Sort();
				}
                if (this.baseItems.Count > 0)
				{
					// Example: selectedValue 42 matches the second row. With no previous item that
					// row is selected silently, because application is cleared. With a previous
					// item, prevSelectedItem is replaced by the new object for that row, the text
					// is synced, and all three events are raised.
					if (this.SelectedValue != null)
					{
						UIComboBoxItem uiComboBoxItem2 = this.Items[this.selectedValue];

						if (this.prevSelectedItem == null)
						{
							// Only when nothing matches and SelectInDataSource is on is the first
							// item selected with events raised. Every other case goes through the
							// setter with events turned off.
							if (uiComboBoxItem2 == null && this.SelectInDataSource )
								uiComboBoxItem2 = this.baseItems[0];
							else
                                this.application = false;
							this.SelectedItem = uiComboBoxItem2;
                            this.application = true;
						}
						else
						{
							this.prevSelectedItem = uiComboBoxItem2;

							// maintain the current selection unless the new datasource says otherwise.
							if (uiComboBoxItem2 != null)
							{
								if (uiComboBoxItem2.Text != base.Text)
									base.Text = uiComboBoxItem2.Text;
							}
							else
								base.Text = "";
							this.OnSelectedItemChanged(EventArgs.Empty);
							this.OnSelectedIndexChanged(EventArgs.Empty);
							this.OnSelectedValueChanged(EventArgs.Empty);
						}
					}
					else if (this.SelectInDataSource)
					{
						this.SelectedItem = this.baseItems[0];
					}
					else
						base.Text = "";
				}
				// An open list is re-fitted to the client width because the item texts may have
				// changed.
				if (UIComboBoxDrop != null)
				{
					if (UIComboBoxDrop.ListExpanded)
						UIComboBoxDrop.AdjustWidth(this.ClientRectangle.Width);
				}
			}
			catch
			{
				// Any failure during the rebuild unbinds the control. SetDataManager(null) unhooks
				// the manager and re-enters this method on its unbound branch, leaving an emptied
				// control rather than a half-filled one.
				this.SetDataManager(null);
			}
		}

		/// <summary>
		/// ItemChanged can arrive on a non-UI thread. It is then marshalled synchronously with
		/// Invoke, passing the event args in an array, and Sleep(0) yields the thread afterwards.
		/// </summary>
		private void handleItemChanged(object sender, ItemChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
                JNSBT handleItemChangedEventHandler = new JNSBT(this.onItemChanged);
                object[] args = new object[] { e };
				this.Invoke(handleItemChangedEventHandler, args);
				Thread.Sleep(0);
			}
			else
				onItemChanged(e);
		}

		/// <summary>
		/// Pushes the selection into the manager's Position, but only with SelectInDataSource on
		/// and a manager present. A sorted list uses the item's position field and an unsorted one
		/// its Index. With no selection the position becomes 0 if there are rows, else -1. The
		/// PositionChanged this raises comes back through handleCurrentItemChanged, which assigns
		/// the same item and so changes nothing.
		/// </summary>
		private void updateManager()
		{
			if (this.selectInDataSource && this.cachedCurrencyManager != null)
			{
				if (this.SelectedItem != null)
				{
					if (this.sorted)
						this.CurrencyManager.Position = prevSelectedItem.innerListIndex;
					else
						this.CurrencyManager.Position = prevSelectedItem.index;
				}
				else if (this.CurrencyManager.Count > 0)
					this.CurrencyManager.Position = 0;
				else
					this.CurrencyManager.Position = -1;
			}
		}

		/// <summary>
		/// The reverse direction: the manager's new position is mapped to an item, taking Sorted
		/// into account. If no item is found the current selection is left alone.
		/// </summary>
		private void handleCurrentItemChanged(object sender, EventArgs e)
		{
			if (this.selectInDataSource)
			{
				UIComboBoxItem newItem = this.Items.GetItemAtPosition(this.DataManager.Position, this.Sorted);
				
				if (newItem != null)
					this.SelectedItem = newItem;
			}
		}

		/// <summary>
		/// Returns the underlying data object of the given item.
		/// </summary>
		internal object GetItemData(UIComboBoxItem item)
		{
			// The item's position field is used while ApplyingInnerSort is set, otherwise its
			// index field. Null is returned when unbound.
			if (this.DataManager != null)
			{
				if (this.Items.isSorted)
				{
					return DataManager.List[item.innerListIndex];
				}
				else
				{
					return DataManager.List[item.index];
				}
			}
			
			return null;
		}

		/// <summary>
		/// The full rebuild is skipped when the list raises ListChanged and is still the object
		/// captured in SetDataManager, because datamanagerListChanged already applies those changes
		/// one by one. A replaced list, or one without notification, is rebuilt.
		/// </summary>
		private void onItemChanged(ItemChangedEventArgs e)
		{
			if (dataManagerList != null && _DataManager != null && SupportsBindingChangedNotification()
				&& ReferenceEquals(dataManagerList, _DataManager.List))
			{
				return;
			}
			refreshItems();
		}
		private void onListChanged(ListChangedEventArgs e)
		{
			switch(e.ListChangedType)
			{
				// The selected row was edited, so its value is read again and the text refreshed
				// through base.Text, which skips the Text override's item lookup.
				case ListChangedType.ItemChanged:
					if (this.SelectedItem != null)
					{
						this.SelectedValue = this.SelectedItem.Value;
						// Change the text as well since the value changed.
						base.Text = this.SelectedItem.Text;
					}
					break;
				case ListChangedType.ItemAdded:
					this.addListItem(e.NewIndex);
					break;
				case ListChangedType.ItemDeleted:
					if (this.Items.isSorted)
					{
						refreshItems();
						break;
					}
					else
					{
                        // The deleted row's index is its original list index, so the item is found
                        // by its index field rather than by its place in the possibly sorted
                        // collection.
                        UIComboBoxItem item = GetItem(e.NewIndex);
						if (item != null)
						{
                            this.baseItems.internalRemove(item);
							item.DataRow = null;
						}
					}
					break;
				case ListChangedType.ItemMoved:
					// Move old index to new index.
					if (e.OldIndex < 0)
						this.addListItem(e.NewIndex);
                    else
                    {
                        UIComboBoxItem itemToMove = GetItem(e.OldIndex);
                        if (itemToMove != null)
                        {
                            this.Items.ChangeIndex(itemToMove,e.NewIndex);
                        }
                    }
						
					break;
				case ListChangedType.Reset:
					refreshItems();
					break;
				// Other change types, such as property-descriptor changes, leave the items
				// unchanged.
				default:
					break;
			}
		}
		/// <summary>
		/// Uncommitted AddNew rows are left out, as in refreshItems. Otherwise the item is inserted
		/// at the row's list index, so item positions stay lined up with the list.
		/// </summary>
		private void addListItem(int newIndex)
		{
			// need to fall into refreshItems() if we're doing the default sorting
			if (this.Items.isSorted)
			{
				refreshItems();
				return;
			}
			object addingData = this.DataManager.List[newIndex];

			if (addingData is DataRowView)
			{
				DataRowView dataRowView = (DataRowView) addingData;
				if (dataRowView.IsNew)
					return;
			}
			UIComboBoxItem itemToAdd = new UIComboBoxItem(addingData);
            this.Items.internalInsert(newIndex,itemToAdd);
		}
		private void datamanagerListChanged(object sender, ListChangedEventArgs e)
		{
			// Marshalled the same way as handleItemChanged.
			if (this.InvokeRequired)
			{
                JNSBS listChangedHandler = new JNSBS(this.onListChanged);
				object[] args = new object[]  { e };
                this.Invoke(listChangedHandler, args);
				Thread.Sleep(0);
			}
			else
				onListChanged(e);
		}
		/// <summary>
		/// Returns the UIComboBoxItem associated with the given "old" index. This refers to the orignal "sorting" (unsorted)
		/// </summary>
		private UIComboBoxItem GetItem(int oldIndex)
		{
			foreach (UIComboBoxItem item in this.Items)
				if (item.index == oldIndex)
					return item;
			return null;
		}
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// The base runs first so that BindingContext already returns the new context when the
			// rebind reads it.
			base.OnBindingContextChanged(e);
			this.changingBindingContext(this.BindingContext);
		}
		private BindingContext BindingContextObject
		{
			get
			{
				return this._BindingContext;
			}
		}
		/// <summary>
		/// Only a different context is acted on. It marks a context as found, which
		/// setDataConnection requires before looking up a manager, and forces a rebind. This way a
		/// DataSource set before the control had a context gets its manager now.
		/// </summary>
		private void changingBindingContext(BindingContext _BindingContext)
		{
			if (this._BindingContext != _BindingContext)
			{
				this._BindingContext = _BindingContext;
				this.bindingContextFound = true;
				this.setDataConnection(this.DataSource, this.dataMemberInfo, true);
			}
		}
		/// <summary>
		/// Uses the first TypeConverterAttribute on the value's type, inherited ones included. The
		/// converter is created through its public constructor and used with the current culture if
		/// it can produce a string. Any failure along the way, such as a converter type that cannot
		/// be loaded, falls back to ToString. Null gives "".
		/// </summary>
		private string getTypeConvertedValue(object value)
		{
			if (value != null)
			{
				try
				{
					Type objType = value.GetType();
					
					// First, check if the type has a registered type converter.
					TypeConverterAttribute[] attrs = (TypeConverterAttribute[]) objType.GetCustomAttributes(typeof(TypeConverterAttribute), true);
					if (attrs.Length > 0) 
					{
						Type converterType = Type.GetType(((TypeConverterAttribute)attrs[0]).ConverterTypeName);
						TypeConverter converter = (TypeConverter) Activator.CreateInstance(converterType, false);
						
						// If this typeconverter can convert to a string, use it.
						if (converter.CanConvertTo(typeof(string)))
						{
							string result = (string) converter.ConvertTo(null, CultureInfo.CurrentCulture, value, typeof(string));
							return result;
						}

					}
				}
				catch { }
				return value.ToString();
			}
			return "";
		}
		/// <summary>
		/// With DisplayMember set and a manager bound, the property is found by name ignoring case
		/// and read from the row; DBNull or a null result gives "". If no such property exists, the
		/// whole object is converted instead. For example, a DataRowView with DisplayMember "Name"
		/// yields that column's value as a string.
		/// </summary>
		internal string getDisplayValue(object dataValue)
		{
			if (this.DisplayMember != "" && this.DataManager != null)
			{
				PropertyDescriptorCollection props = this.DataManager.GetItemProperties();
				PropertyDescriptor property = props.Find(this.DisplayMember, true);
				if (property != null)
				{
                    object value2 = null;
                    if (dataValue != null)
                    {
                        value2 = property.GetValue(dataValue);
                    }
					if (value2 == DBNull.Value)
						return "";
                    else if (value2 != null)
						return value2.ToString();
                }
                else
                {
                    return this.getTypeConvertedValue(dataValue);
                }
            }
            else if (dataValue != null)
            {
                return this.getTypeConvertedValue(dataValue);
            }

            return "";
        }

		/// <summary>
		/// Like getDisplayValue, but DBNull becomes null, and an unknown ValueMember yields null
		/// instead of falling back to the object. With no ValueMember, or unbound, the row object
		/// itself is the value.
		/// </summary>
		internal object getMemberValue(object dataValue)
		{
			if (this.ValueMember != "" && this.DataManager != null)
			{
				PropertyDescriptorCollection props = this.DataManager.GetItemProperties();
				PropertyDescriptor property = props.Find(this.ValueMember, true);
				if (property != null)
				{
					object value = null;
					if (dataValue != null)
						value = property.GetValue(dataValue);
					if (value == DBNull.Value)
						return null;
					return value;
				}
                else
                    return null;
            }
			else
				return dataValue;
		}

		private void UnRegisterCurrentManagerEvents()
		{
			if (this._DataManager != null)
			{
				// The ListChanged handler is removed from the list RegisterNewManagerEvents recorded,
				// even when the manager's list has been replaced since.
				if (this.finalBaseItems is IBindingList)
					((IBindingList)this.finalBaseItems).ListChanged -= new System.ComponentModel.ListChangedEventHandler(this.datamanagerListChanged);
				this.DataManager.ItemChanged -= new System.Windows.Forms.ItemChangedEventHandler(this.handleItemChanged);
				this.DataManager.PositionChanged -= new EventHandler(this.handleCurrentItemChanged);
			}
		}
		private void RegisterNewManagerEvents()
		{
			if (this._DataManager != null)
			{
				// save off the final list object so that even if we're sorted we still have a reference to what the original might be
				this.finalBaseItems = DataManager.List;
				if (this.SupportsBindingChangedNotification())
					((IBindingList)this.DataManager.List).ListChanged += new System.ComponentModel.ListChangedEventHandler(this.datamanagerListChanged);
				this.DataManager.ItemChanged += new System.Windows.Forms.ItemChangedEventHandler(this.handleItemChanged);
				this.DataManager.PositionChanged += new EventHandler(this.handleCurrentItemChanged);
			}
		}

		/// <summary>
		/// Disposing the bound component forces the control to unbind with an empty member, which
		/// empties the items. DataSourceChanged is not raised on this path.
		/// </summary>
		private void dataSourceDisposedHandler(object sender, EventArgs e)
		{
			this.setDataConnection(null, new BindingMemberInfo(""), true);
		}
		#endregion

        #region SelectedItem/SelectedIndex/SelectedValue

        [
        DefaultValue(null),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public UIComboBoxItem SelectedItem
        {
            get
            {
                return this.prevSelectedItem;
            }
            // Does nothing when the item is unchanged. Clearing empties selectedValue only while
            // eventSelectedItem is true, and the text only while provider is also true; the image
            // is always reset. Selecting copies the value and sets the text with ignoreTextChanged
            // on, so OnTextChanged does not re-match. The image comes from the item's Image, or
            // else from its index and key. Then come the manager position, the drop highlight, the
            // three events when application is true, and a repaint.
            set
            {
                if (this.prevSelectedItem != value)
                {
                    this.prevSelectedItem = value;
                    if (value == null)
                    {
                        if (this.eventSelectedItem)
                        {
                            this.selectedValue = null;
                            if (this.provider)
                                base.Text = "";
                        }
                        base.SetImage(null);
                        base.setImageIndex(-1);
                        base.setImageKey("");
                    }
                    else
                    {
                        this.selectedValue = value.Value;
                        this.ignoreTextChanged = true;
                        base.Text = value.Text;
                        this.ignoreTextChanged = false;
                        if (value.Image != null)
                        {
                            base.SetImage(value.Image);
                        }
                        else
                        {
                            base.SetImage(null);
                            base.setImageIndex(value.ImageIndex);
                            base.setImageKey(value.ImageKey);
                        }
                    }
                    this.updateManager();
                    if (this.UIComboBoxDrop != null)
                        this.UIComboBoxDrop.ApplyDrop(this.prevSelectedItem);
                    if (this.application)
                    {
                        OnSelectedItemChanged(EventArgs.Empty);
                        OnSelectedIndexChanged(EventArgs.Empty);
                        OnSelectedValueChanged(EventArgs.Empty);
                    }

                    this.Invalidate();
                }
            }
        }

		[
		DefaultValue(-1),
		Browsable(false),
		]
		public int SelectedIndex
		{
			// Reports the item's original index field, which for a sorted list is not its place in
			// Items.
			get
			{
				if (this.prevSelectedItem == null)
					return -1;
				return this.prevSelectedItem.index;
			}
			set
			{
                // Values at or above Count throw, negative values clear the selection, and others
                // are looked up by original index. An index no item carries clears the selection
                // too.
                if (this.SelectedIndex != value)
                {
                    if (value >= this.Items.Count)
                    {
                        throw new IndexOutOfRangeException("SelectedIndex value of " + Convert.ToString(value) + " is not valid for this UIComboBox.");
                    }

                    if (value < 0)
                    {
                        this.SelectedItem = null;
                        return;
                    }

                    UIComboBoxItem item = this.GetItem(value);

                    this.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Event fired when the SelectedItem property has changed.
        /// </summary>
        [Description("Event fired when the SelectedItem property has changed.")]
        public event EventHandler SelectedItemChanged;

        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            if (this.SelectedItemChanged != null)
                this.SelectedItemChanged(this, e);
        }

        /// <summary>
        /// Event fired when the SelectedIndex property has changed.
        /// </summary>
        [Description("Event fired when the SelectedIndex property has changed.")]
        public event EventHandler SelectedIndexChanged
        {
            add
            {
                // Stored in the Events list under the m_selectedIndexChanged key, which
                // OnSelectedIndexChanged reads back.
                base.Events.AddHandler(m_selectedIndexChanged, value);
            }

            remove
            {
                base.Events.RemoveHandler(m_selectedIndexChanged, value);
            }
        }
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            EventHandler eventHandler = base.Events[m_selectedIndexChanged] as EventHandler;
            if (eventHandler != null)
            {
                eventHandler(this, e);
            }
        }

        /// <summary>
        /// Event fired when the SelectedValue property has changed.
        /// </summary>
        [Description("Event fired when the SelectedValue property has changed.")]
        public event EventHandler SelectedValueChanged;

        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            if (this.SelectedValueChanged != null)
                this.SelectedValueChanged(this, e);
        }
        #endregion

        #region AutoComplete
        /// <summary>
		/// Specifies whether the control should complete the typed text when there is a partial match in the list.
		/// </summary>
		[DefaultValue(true)]
        [Description("Specifies whether the control should complete the typed text when there is a partial match in the list.")]
		public bool AutoComplete
		{
			get
			{
				return this.autoComplete;
			}
			set
			{
                this.autoComplete = value;
			}
		}


		/// <summary>
		/// Overriden method called when a key has been pressed; completes the typed text.
		/// </summary>
		protected internal override void OnKeyPressed(EventArgs e)
		{
			// Auto-completion runs after the base key handling.
			base.OnKeyPressed(e);
            this.PerformAutoCompl();
		}
		/// <summary>
		/// Needs at least one item, the option on and non-empty text. Example: typed "ca" and an
		/// item "Canada" give the text "Canada" with the selection starting at offset 2, so further
		/// typing replaces the completed tail. The text goes through base.Text, so the Text
		/// override's item lookup and selection change are skipped. An open list highlights and
		/// scrolls to the match; with no match its highlight is cleared.
		/// </summary>
		private void PerformAutoCompl()
		{
			if (this.Items.Count > 0 && this.autoComplete)
			{
                if (this.Text.Length > 0)
				{
					string currText = this.Text;
					UIComboBoxItem itemFound = this.Items.Navigate(currText);
					if (itemFound != null)
					{
						base.Text = itemFound.Text;
                        this.Select(currText.Length, itemFound.Text.Length);
						if (this.DroppedDown)
                        {
                            this.UIComboBoxDrop.ApplyDrop(itemFound);
                            this.UIComboBoxDrop.EnsureChosenVisible();
                        }
                    }
                    else
                    {
                        if (this.DroppedDown)
                            this.UIComboBoxDrop.ApplyDrop(null);
                    }
                }
            }
        }
		#endregion

        #region InternalProcessChar
        /// <summary>
        /// This method is initially defined to support incremental search.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void InternalProcessChar(char keyChar)
        {
            // Only letters and digits, and only in DropDownList edit style, start a search.
            // Navigate receives the current item's place in the collection (-1 with no selection)
            // and the typed character. Any item it returns becomes the selection; no match leaves
            // the selection as it is.
            if (Char.IsLetterOrDigit(keyChar))
            {
                if (this.Style == EditStyle.DropDownList)
                {
                    // Incremental search.
                    string searchKey = keyChar.ToString();
                    int index = -1;
                    if (this.prevSelectedItem != null)
                        index = baseItems.IndexOf(this.prevSelectedItem);

                    UIComboBoxItem item = baseItems.Navigate(index, searchKey);

                    if (item != null)
                    {
                        SelectedItem = item;
                    }
                }
            }
        }
        #endregion

        #region Selected Values

        /// <summary>
        /// Gets or sets the selected value.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Bindable(true)
        ]
        public object SelectedValue
        {
            get
            {
                return this.selectedValue;
            }
            set
            {
                // Only a value that compares different from the current one is acted on.
                if (JNSCB.Compare(value, this.selectedValue, null, true) != 0)
                {
                    this.selectedValue = value;
                    if (this.selectedValue == null)
                    {
                        // The text is cleared through the base while the selected item is saved
                        // and restored around it. If nothing was selected, the value event is
                        // raised here, because assigning null to SelectedItem below would then be
                        // a no-op and raise nothing.
                        UIComboBoxItem savedSelectedItem = this.prevSelectedItem;
                        base.Text = "";
                        this.prevSelectedItem = savedSelectedItem;
                        if (this.SelectedItem == null)
                        {
                            OnSelectedValueChanged(EventArgs.Empty);
                        }
                        this.SelectedItem = null;
                        return;
                    }
                    try
                    {
                        // A found item is selected. With no match and no selection, only the value
                        // event is raised. With no match but an existing selection, the selection
                        // is cleared with eventSelectedItem off, so the new value and text are not
                        // wiped.
                        UIComboBoxItem comboBoxItem3 = this.Items[this.selectedValue];
                        
						if (comboBoxItem3 != null)
                            this.SelectedItem = comboBoxItem3;
                        else if (comboBoxItem3 == this.SelectedItem)
                            this.OnSelectedValueChanged(EventArgs.Empty);
                        else
						{
							this.eventSelectedItem = false;
							this.SelectedItem = null;
							this.eventSelectedItem = true;
						}
                        // An unmatched value is shown as its string; SelectedValue = 99 with no
                        // such item shows "99" and NotInList becomes true. A failed lookup clears
                        // the selection, and with it the value.
                        if (this.selectedValue != null && this.prevSelectedItem == null)
                        {
                            this.ignoreTextChanged = true;
                            base.Text = this.selectedValue.ToString();
                            this.ignoreTextChanged = false;
                        }
                    }
					catch
					{
						this.SelectedItem = null;
					}
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets the Text associated with this control.
        /// </summary>
        [
        Bindable(true),
        Localizable(true),
        DefaultValue("")
        ]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // The base text is set with ignoreTextChanged on, so OnTextChanged does no
                // matching of its own, and the item is then looked up by text.
                if (value != this.Text)
                {
                    this.ignoreTextChanged = true;
                    base.Text = value;
                    this.ignoreTextChanged = false;
                    UIComboBoxItem itemAtText = this.Items[value];
                    if (itemAtText != null)
                    {
						if (itemAtText != this.SelectedItem)
						{
							this.provider = false;
							this.SelectedItem = itemAtText;
							this.provider = true;
						}
                    }
					else
					{
						if (base.Text.Length > 0)
						{
							this.selectedValue = base.Text;
						}
						else
							this.selectedValue = null;
					    OnSelectedValueChanged (EventArgs.Empty);
						this.updateManager();
						if (this.prevSelectedItem != null)
						{
							this.prevSelectedItem = null;
							base.SetImage(null);
							OnSelectedItemChanged(EventArgs.Empty);
							OnSelectedIndexChanged(EventArgs.Empty);
						}
					}
                }
            }
        }

        /// <summary>
        /// Sets the selected value without raising the change notification.
        /// </summary>
        internal void SetValueWithoutChange(object value)
        {
            // ignoreMethod keeps OnTextChanged from raising Change while value, item and text are
            // updated. The SelectedItem setter still raises selection events while application is
            // true. An unmatched value is shown as its string.
            this.ignoreMethod = true;
            this.selectedValue = value;
            if (this.selectedValue == null)
                this.SelectedItem = null;
            else
                this.SelectedItem = this.Items[this.selectedValue];
            if (this.prevSelectedItem == null && value != null)
                base.Text = value.ToString();
            this.ignoreMethod = false;
        }

        [Browsable(false)]
        public bool NotInList
        {
            // True whenever no item is selected, empty text included.
            get
            {
                if (this.prevSelectedItem == null)
                    return true;
                return false;
            }
        }
        
		#region Up/Down
        /// <summary>
        /// Starts from the item highlighted in the open list, otherwise from SelectedIndex, where
        /// -1 with no selection makes a one-step move land on 0. The target is clamped to the last
        /// index; for example, End with 5 items from index 2 gives 7, clamped to 4. Separators are
        /// skipped forward, and running past the end finds no item, which clears the selection.
        /// Accessibility notification failures are ignored.
        /// </summary>
        private void movedIndexDown(int val)
        {
            int newIndex;
            if (this.DroppedDown && this.UIComboBoxDrop.ChosenItem != null)
            {
                newIndex = baseItems.IndexOf(this.UIComboBoxDrop.ChosenItem) + val;
            }
            else
            {
                newIndex = this.SelectedIndex + val;
            }

            if (newIndex >= this.Items.Count)
                newIndex = baseItems.Count - 1;

            UIComboBoxItem indexedItem = GetItem(newIndex);
            while (indexedItem != null && indexedItem.IsSeparator)
            {
                newIndex++;
                indexedItem = GetItem(newIndex);
            }

            this.SelectedItem = indexedItem;

            if (UIComboBoxDrop != null)
                UIComboBoxDrop.ApplyDrop(prevSelectedItem);

            // Notify accessibility clients of the change.
            try
            {
                this.AccessibilityNotifyClients(AccessibleEvents.Focus, 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirrors movedIndexDown: the target is clamped at 0 and separators are skipped backward.
        /// Home passes Count, so it always clamps to index 0.
        /// </summary>
        private void movedIndexUp(int val)
        {
            int newIndex;
            if (this.DroppedDown && this.UIComboBoxDrop.ChosenItem != null)
            {
                newIndex = baseItems.IndexOf(this.UIComboBoxDrop.ChosenItem) - val;
            }
            else
            {
                newIndex = this.SelectedIndex - val;
            }
            if (newIndex < 0)
                newIndex = 0;

            UIComboBoxItem indexedItem = GetItem(newIndex);
            while (indexedItem != null && indexedItem.IsSeparator)
            {
                newIndex--;
                indexedItem = GetItem(newIndex);
            }

            this.SelectedItem = indexedItem;

            if (UIComboBoxDrop != null)
                UIComboBoxDrop.ApplyDrop(prevSelectedItem);

            // Notify accessibility clients of the change.
            try
            {
                this.AccessibilityNotifyClients(AccessibleEvents.Focus, 0);
            }
            catch
            {
            }
        }
		#endregion

		#region Wheel implementation

        /// <summary>
        /// Called to do the mouse wheel.
        /// </summary>
        protected internal override void OnDoMouseWheel(int delta)
        {
            // An open list scrolls. A closed, editable control moves one item: a negative delta
            // moves down, any other delta (zero included) moves up.
            if (this.DroppedDown && this.UIComboBoxDrop != null)
            {
                this.UIComboBoxDrop.ScrollByWheel(delta);
            }
            else
            {
                if (!this.ReadOnly)
                {
                    // Check for end point conditions.
                    if (delta < 0)
                        movedIndexDown(1);
                    else
                        movedIndexUp(1);
                }
            }
		}
		#endregion
		#region Keyboard support
        /// <summary>
        /// Accepts all input keys that need to be processed in the control.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Arrow and page keys are claimed so the form does not use them for focus moves. Left
            // and Right are claimed only in DropDownList combo style.
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Next:
                case Keys.Prior:
                    return true;
                case Keys.Left:
                case Keys.Right:
                    if (this.ComboStyle == ComboStyle.DropDownList)
                        return true;
                    else
                        return base.IsInputKey(keyData);
                default:
                    return base.IsInputKey(keyData);
            }
        }

		/// <summary>
		/// Called when a key is pressed.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Keys already handled, or pressed while read-only, are ignored. Home goes to the
			// first item in DropDownList style or while the list is open; End goes to the last
			// only in DropDownList style. Page keys step 7 from a selection and 8 from none, so
			// from no selection (-1) PageDown lands on index 7, the same as from index 0.
			base.OnKeyDown(e);
			if (e.Handled | this.ReadOnly)
				return;
			switch (e.KeyData)
			{
                case Keys.Home:
					if (this.ComboStyle == ComboStyle.DropDownList || this.DroppedDown)
					{
                        this.movedIndexUp(baseItems.Count);
						e.Handled = true;
					}
					break;
                case Keys.End:
					if (this.ComboStyle == ComboStyle.DropDownList)
					{
                        this.movedIndexDown(baseItems.Count);
						e.Handled = true;
					}
					break;
                case Keys.Up:
					movedIndexUp(1);
					e.Handled = true;
					break;
                case Keys.Down:
					movedIndexDown(1);
					e.Handled = true;
					break;
                case Keys.Left:
                    if (this.Style == EditStyle.DropDownList)
                    {
                        this.movedIndexUp(1);
                        e.Handled = true;
                    }
                    break;
                case Keys.Right:
                    if (this.Style == EditStyle.DropDownList)
                    {
                        movedIndexDown(1);
                        e.Handled = true;
                    }
                    break;
                case Keys.PageUp:
					if (this.prevSelectedItem != null)
						movedIndexUp(7);
					else
						movedIndexUp(8);
					e.Handled = true;
					break;
                case Keys.PageDown:
					if (this.prevSelectedItem != null)
						this.movedIndexDown(7);
					else
						movedIndexDown(8);
					e.Handled = true;
					break;
			}
		}
		#endregion
		#region keyboard interface implementation
		// Handle a few key messages.

		[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// While the list is open it gets the first chance at dialog keys, and a true result
			// marks the key as consumed.
			if ((this.DroppedDown && this.UIComboBoxDrop != null) && this.UIComboBoxDrop.DropedProcessDialogKey(keyData))
				return true;
			return base.ProcessDialogKey(keyData);
		}
        #endregion
        #region Common Control

        /// <summary>
        /// Represents the Drop Down part of the component.
        /// </summary>
        protected internal override void DropListControl(bool setCapture)
		{
            // DroppingDown can cancel the drop before anything happens. The list is placed at the
            // client rectangle in screen coordinates, one pixel shorter, and receives font,
            // direction, images, styles, colours, size limits and the current highlight before it
            // is shown. Mouse capture then moves to the list: with setCapture as given if the
            // control holds capture, otherwise forced on.
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            OnDroppingDown(cancelEventArgs);
            if (cancelEventArgs.Cancel)
                return;
            if (this.UIComboBoxDrop != null)
            {
                System.Drawing.Rectangle rectangle = this.ClientRectangle;
                rectangle.Location = this.PointToScreen(rectangle.Location);
                rectangle.Height -= 1;
                this.UIComboBoxDrop.Font = this.DropListFont;
                this.UIComboBoxDrop.RightToLeft = this.RightToLeft;
                this.UIComboBoxDrop.SetImageList(this.ImageList);
                this.UIComboBoxDrop.FlatBorderColor = this.FlatBorderColor;
                this.UIComboBoxDrop.SetSelectedItemFormatStyle(this.SelectedItemFormatStyle);
                this.UIComboBoxDrop.SetItemsFormatStyle(this.ItemsFormatStyle);
                this.UIComboBoxDrop.ApplyDrop(this.SelectedItem);
                this.UIComboBoxDrop.ForeColor = this.ControlAppearance.WindowTextColor;
                this.UIComboBoxDrop.BackColor = this.ControlAppearance.WindowColor;
                this.UIComboBoxDrop.SetMaxDropDownItems(this.MaxDropDownItems);
                this.UIComboBoxDrop.SetMaxDropDownWidth(this.MaxDropDownWidth);
                // The pop-up list (DropDownList) draws with the format styles above; it has no visual style of its own.
                this.UIComboBoxDrop.UseThemes = this.UseThemes;
                this.UIComboBoxDrop.ShowDrop(rectangle, this);
                base.DropListControl(setCapture);
                if (this.Capture)
                    JNSCB.SetCapture(this.UIComboBoxDrop, setCapture);
                else
                    JNSCB.SetCapture(this.UIComboBoxDrop, true);
            }
            else
                base.DropListControl(setCapture);
        }

        /// <summary>
        /// Called when a character is typed.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Incremental search runs only for keys not already handled and only when editable.
			if (!(e.Handled) && !(this.ReadOnly))
			{
				this.InternalProcessChar(e.KeyChar);
			}
		}
		#endregion

		#region EventHandler Logic
		/// <summary>
		/// Commits typed text when the list is closed. It returns at once when the text's item
		/// carries the current value. The selection is first reset to the item matching
		/// selectedValue, assigned directly.
		/// </summary>
		private void handleUpdate()
		{
			UIComboBoxItem newSelection = this.Items[this.Text];
            if (newSelection != null && newSelection.Value == this.SelectedValue)
                if ((newSelection.Value == null) || newSelection.Value.Equals(this.SelectedValue))
                    return;
            UIComboBoxItem saveItem = null;
            if (this.selectedValue != null)
                saveItem = this.Items[this.SelectedValue];
            this.prevSelectedItem = saveItem;

            // With unmatched text, provider is cleared so that clearing the selection keeps the
            // text. DropDownList style clears the selection; editable styles take the text, or
            // null for "", as the value.
            if (newSelection == null)
            {
                this.provider = false;
                if (this.ComboStyle == ComboStyle.DropDownList)
                {
                    this.SelectedIndex = -1;
                }
                else
                {
                    if (this.Text.Length == 0)
                    {
                        this.SelectedValue = null;
                    }
                    else
                        this.SelectedValue = this.Text;
                }
                this.provider = true;
            }
            else
            {
                // A matched item whose text equals the saved item's text, compared
                // case-insensitively, changes nothing. Otherwise the matched item is selected, or
                // its value is re-applied when it is already the selection.
                if (saveItem != null)
                    if (string.Compare(saveItem.Text, newSelection.Text, true) == 0)
                        return;
                if (newSelection.Value != this.selectedValue)
                {
                    if (newSelection != this.SelectedItem)
                        this.SelectedItem = newSelection;
                    else
                        this.SelectedValue = newSelection.Value;
                    this.Invalidate();
                }
            }
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void OnCancelChanges(EventArgs e)
		{
			// application is off throughout, so restoring the selection raises no change events. A
			// value selects its item again, or nothing if it is not in the list. With no value, a
			// selected item that has a value is cleared together with the text.
			this.application = false;
            if (this.selectedValue != null)
            {
                UIComboBoxItem comboBoxItem = this.Items[selectedValue];
                this.SelectedItem = comboBoxItem;
            }
            else if (this.SelectedItem != null && this.SelectedItem.Value != null)
            {
                this.SelectedItem = null;
                base.Text = "";
            }
            this.application = true;
		}
		#endregion
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void OnAcceptChanges(EventArgs e)
		{
			// While the list is open the change is accepted through the drop list (or the list is
			// just closed), and handleUpdate is skipped. When closed, the typed text is committed
			// through handleUpdate.
			if (this.DroppedDown)
			{
				if (UIComboBoxDrop != null)
					UIComboBoxDrop.AcceptChanges(false);
				else
					DroppedDown = false;
				return;
			}
			handleUpdate();
		}


		protected internal override void OnDropHide(bool cancel)
		{
			// The drop list is told first whether the choice is cancelled. A cancel restores text
			// and image from the still-selected item. An accept attaches the chosen item to Items,
			// makes it the selection (null clears it) and selects all the text when there is an
			// edit box.
			UIComboBoxDrop.AcceptChanges(cancel);
			if (cancel)
			{
				if (this.prevSelectedItem != null)
				{
					base.Text = this.prevSelectedItem.Text;
					if (this.prevSelectedItem.Image != null)
						base.SetImage(this.prevSelectedItem.Image);
					else
					{
						base.setImageIndex(this.prevSelectedItem.ImageIndex);
						base.setImageKey(this.prevSelectedItem.ImageKey);
					}
				}
			}
			else
			{
				if (this.UIComboBoxDrop.ChosenItem != null)
				{
					this.UIComboBoxDrop.ChosenItem.SetItemCollection(this.Items);
				}
				SelectedItem = this.UIComboBoxDrop.ChosenItem;
				if (this.textBox != null)
				{
					this.Select(0, Text.Length);
				}
			}
			base.OnDropHide(cancel);
		}
		
		protected override void OnMouseUp(MouseEventArgs me)
		{
			// Capture is given back to the open list after a mouse release; failures are ignored.
			base.OnMouseUp(me);
			if (this.DroppedDown)
			{
				try
				{
					JNSCB.SetCapture(this.UIComboBoxDrop, true);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Skipped during internal text sets. Text that matches an item becomes the selection, and
		/// unmatched text drops it, both assigned directly, so no selection events or value updates
		/// occur. While the list is open the selection is kept, so a cancel on close can restore
		/// from it. Change is raised unless ignoreMethod is set.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (!ignoreTextChanged)
			{
                UIComboBoxItem itemMatched;
				if (this.Text.Length == 0)
					itemMatched = null;
				else
					itemMatched = this.Items[this.Text];
				if (itemMatched == null)
				{
                    if (!this.DroppedDown)
                        this.prevSelectedItem = null;
                    this.Invalidate();
				}
				else
				{
					if (itemMatched != this.prevSelectedItem)
					{
                        if (!this.DroppedDown)
                            this.prevSelectedItem = itemMatched;
                        this.Invalidate();
					}
				}

                if (!this.ignoreMethod)
                    this.OnChange(EventArgs.Empty);
			}
		}

        #region base code fields
        private bool autoComplete = true;
        /// <summary>
        /// When false, clearing SelectedItem leaves the text as it is.
        /// </summary>
        private bool provider = true;
        /// <summary>
        /// When false, clearing SelectedItem keeps selectedValue and the text.
        /// </summary>
        private bool eventSelectedItem = true;
        private bool selectInDataSource;
        /// <summary>
        /// When false, SelectedItem changes raise no change events.
        /// </summary>
        private bool application = true;
        /// <summary>
        /// Backing value of SelectedValue. It can hold a value with no matching item, such as typed
        /// text or an unmatched assigned value.
        /// </summary>
        private object selectedValue;
        /// <summary>
        /// When true, OnTextChanged does no matching and raises no Change.
        /// </summary>
        private bool ignoreTextChanged;
        /// <summary>
        /// When true, OnTextChanged does not raise Change.
        /// </summary>
        private bool ignoreMethod;
        #endregion
		/// <summary>
		/// Unique static keys: the first serves as the LicenseManager context lock key, the other
		/// two as keys in the Events list.
		/// </summary>
		private static readonly object UILicenseProx = new object();
		private static readonly object m_selectedIndexChanged = new object();
		private static readonly object panelsListProx = new object();
	}
	#endregion
}
