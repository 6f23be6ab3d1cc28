/*
 * Implements a combo box whose items come either from its own item collection or from a bound data
 * source reached through a CurrencyManager. Setting DataSource or DataMember resolves a
 * CurrencyManager from the BindingContext. BoundList then rewires the list events, and RefreshList
 * rebuilds Items from the list rows; after that, ListChanged, ItemChanged and PositionChanged
 * handlers keep the items and the selection in step. The selection lives in three linked pieces of
 * state: the selectedItem field, the value field and the edit text. SelectedItem, SelectedValue,
 * Text and SetValue update them together, while guard flags block re-entrant text handling and
 * unwanted events. The keyboard, the mouse wheel and the popup list move the selection, and
 * autocomplete fills in typed text from matching items.
 */
namespace Janus.Windows.EditControls
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Data;
	using System.Reflection;
	using System.Windows.Forms;
	using Janus.Windows.UI.Design;

	/// <summary>
	/// Editable combo box.
	/// </summary>
    [DefaultEvent("SelectedIndexChanged")]
    [LicenseProvider(typeof(Janus.Windows.UI.UIBarsLicenseProvider))]
    [ToolboxItem(true)]
	public class UIComboBox : Janus.Windows.EditControls.UIComboBase
	{
		/// <summary>
		/// Container created by InitializeComponent and disposed only when Dispose runs with
		/// disposing true.
		/// </summary>
		private System.ComponentModel.Container components;
        /// <summary>
        /// Key object for the DataSourceChanged handlers kept in the inherited Events list; being
        /// static, every instance shares the same key.
        /// </summary>
        private static readonly object DataSourceChangedEvent = new object();

        /// <summary>
        /// Event fired when the DatesSource property of the <b>UIComboBox</b> has changed.
        /// </summary>
        [Description("Event fired when the DatesSource property of the UIComboBox has changed.")]
		public event EventHandler DataSourceChanged
		{
			add { Events.AddHandler(DataSourceChangedEvent, value); }
			remove { Events.RemoveHandler(DataSourceChangedEvent, value); }
		}
		
        /// <summary>
        /// Item collection shown in the list; it is either filled by hand or rebuilt from the bound
        /// list rows by RefreshList.
        /// </summary>
        private UIComboBoxItemCollection itemsArray ;
        /// <summary>
        /// When true, Items is re-sorted on every RefreshList as well as when the property is
        /// switched on.
        /// </summary>
        private bool sorted = false;

        /// <summary>
        /// Raw data source as assigned; the CurrencyManager in cm is derived from it together with
        /// dataSourceMemberBinding.
        /// </summary>
        private object dataSource = null;
        /// <summary>
        /// When true, UpdateSelected and PositionChangedHandler keep the selected item and the
        /// CurrencyManager position in step in both directions.
        /// </summary>
        private bool selectInDataSource = false;
        /// <summary>
        /// Parsed ValueMember and DisplayMember paths; the getters return their BindingMember
        /// strings.
        /// </summary>
        private BindingMemberInfo valueMemberBinding;
        private BindingMemberInfo displayMemberBinding;
        private BindingMemberInfo dataSourceMemberBinding ;

        /// <summary>
        /// Manager resolved in SetDataSource, exposed as CurrencyManager and used to move the data
        /// source position.
        /// </summary>
        private System.Windows.Forms.CurrencyManager cm;
        private IList displayedList;
        /// <summary>
        /// Manager whose List supplies the rows for Items; BoundList sets it, and SetDataSource
        /// passes it the same object as cm.
        /// </summary>
        private System.Windows.Forms.CurrencyManager listCm;
        /// <summary>
        /// List instance that WireEvents subscribed to, kept so UnwireEvents detaches from that
        /// list even after the manager's List has changed.
        /// </summary>
        private IList currentList;

        /// <summary>
        /// Key for SelectedIndexChanged handlers in the Events list, unlike SelectedItemChanged and
        /// SelectedValueChanged, which use plain delegate fields.
        /// </summary>
        private static readonly object SelectedIndexChangedEvent = new object();

        private EventHandler SelectedItemChangedEvent;
        private EventHandler SelectedValueChangedEvent_UI;

        /// <summary>
        /// Current selected value. It can hold a value with no matching item, such as free text
        /// typed in Combo style.
        /// </summary>
        private object value = null;
        /// <summary>
        /// True while the code itself writes the text, so OnTextChanged does not try to resolve the
        /// text into an item again.
        /// </summary>
        private bool _settingText;
        /// <summary>
        /// Cleared by OnCancelChanges so that restoring the selection does not raise the three
        /// selection events.
        /// </summary>
        private bool _fireSelectionChanged = true;
        /// <summary>
        /// When false, clearing SelectedItem keeps the current text instead of emptying it.
        /// </summary>
        private bool _resetText = true;
        /// <summary>
        /// True during SetValue, which stops OnTextChanged from calling OnChange for text that
        /// SetValue writes.
        /// </summary>
        private bool _fireTextChanged = false;
        /// <summary>
        /// When false, clearing SelectedItem keeps value and text; SelectedValue lowers it while it
        /// clears the item for a value that has no match.
        /// </summary>
        private bool fireSelectedIndexChanged = true;
        /// <summary>
        /// Backing field of SelectedItem. Several paths write it directly to change the selection
        /// without raising events.
        /// </summary>
        private UIComboBoxItem selectedItem = null;
        private bool autoComplete = true;

		/// <summary>
		/// Initializes a new instance of the <b>UIComboBox</b> control.
		/// </summary>
        public UIComboBox()
		{
            // The license check only runs when the constructor is called from outside this
            // assembly; internal construction skips it.
            if (Assembly.GetCallingAssembly() != this.GetType().Assembly)
            {
                base.ValidateLicense();
            }
			InitializeComponent();
			itemsArray = new UIComboBoxItemCollection(this);
            ItemCollectionHelper.Initialize(itemsArray);
		}

        /// <summary>
        /// Builds a combo around an existing item collection with no license check, so the caller
        /// supplies the items that the control will share.
        /// </summary>
        internal UIComboBox(UIComboBoxItemCollection baseItems)
        {
            InitializeComponent();
            this.itemsArray = baseItems;
            ItemCollectionHelper.Initialize(baseItems);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			// UnwireEvents runs whether or not disposing is true, so the list event handlers are
			// detached from the bound manager in both cases.
			if (disposing) if (components != null) components.Dispose();
            this.UnwireEvents();
            base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for designer support.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		#endregion

        #region Base Overrides

        /// <summary>
        /// Shows the popup list. Subscribers to OnDroppingDown can cancel it; otherwise the base
        /// creates the list, this control copies its appearance and selection onto it, and it is
        /// positioned under the control.
        /// </summary>
        protected internal override void DropListControl(bool setCapture)
        {
            CancelEventArgs e = new CancelEventArgs();

            // A handler that sets Cancel stops the drop before the base opens anything.
            this.OnDroppingDown(e);

            if (e.Cancel)
                return;

            base.DropListControl(setCapture);

            if (this._dropList != null)
            {
                // The control's client area in screen coordinates, one pixel shorter, is the
                // anchor rectangle that ShowControl receives.
                Rectangle r = this.ClientRectangle;
                r.Location = this.PointToScreen(r.Location);
                r.Height -= 1;

                this._dropList.Font = this.DropListFont;
                this._dropList.RightToLeft = this.RightToLeft;
                this._dropList.SmallImageList = this.ImageList;
                this._dropList.FlatBorderColor = this.FlatBorderColor;
                this._dropList.UpdateSelectedItemFormatStyle(this.SelectedItemFormatStyle);
                this._dropList.UpdateItemFormatStyle(this.ItemsFormatStyle);
                this._dropList.PopupSelectedItem = this.SelectedItem;
                this._dropList.ForeColor = this.ForeColor;
                this._dropList.SetBackgroundColor(this.ColorScheme().WindowColor);
                this._dropList.MaxDropDownItems = this.MaxDropDownItems;
                this._dropList.MaxDropDownWidth = this.MaxDropDownWidth;
                if (this.UseThemes)
                {
                    this._dropList.EnableThemes = true;
                }
                else
                {
                    this._dropList.EnableThemes = false;
                }
                // The popup must be positioned before it is shown.
                this._dropList.ShowControl(r, this);
                // When the control does not hold the mouse capture the popup is always shown with
                // capture; otherwise the caller's setCapture flag decides.
                if (!this.Capture)
                {
                    Janus.Windows.UI.ControlHelper.ShowPopup((Control) this._dropList, true);
                }
                else
                {
                    Janus.Windows.UI.ControlHelper.ShowPopup((Control) this._dropList, setCapture);
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.KeyPress"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyPressEventArgs"/> that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Typed characters reach InternalProcessChar only when no handler consumed them and
            // the control is editable.
            base.OnKeyPress(e);
            if (!e.Handled && !this.ReadOnly)
                this.InternalProcessChar(e.KeyChar);
        }

        #endregion

        /// <summary>
        /// Resolves the committed edit text into a selection. Text matching an item selects that
        /// item. In Combo style, text with no match becomes the SelectedValue itself, or null when
        /// empty. In other styles it clears the selection.
        /// </summary>
        private void ProcessText()
        {
            // Looks the item up by its text through the collection's string indexer.
            UIComboBoxItem item = this.Items[this.Text];
            if (item != null && item.Value == this.SelectedValue) return;

            // The item that the current value maps to is found first and stored in selectedItem,
            // without events, so the comparisons below work from the value and not from earlier
            // typing.
            UIComboBoxItem itemSelectedValueExists = null;
            if (this.value != null)
                itemSelectedValueExists = this.Items[this.SelectedValue];

            this.selectedItem = itemSelectedValueExists;

            // For text with no match, _resetText is lowered so that clearing the selection does
            // not wipe the text the user just typed.
            if (item == null)
            {
                this._resetText = false;
                // Example in Combo style: typing "Green" when the items are "Red" and "Blue" sets
                // SelectedValue to "Green", while an empty box sets it to null.
                if (this.ComboStyle == ComboStyle.Combo)
                {
                    if (this.Text.Length == 0)
                        this.SelectedValue = null;
                    else
                        this.SelectedValue = this.Text;
                }
                else
                {
                    this.SelectedIndex = -1;
                }
                this._resetText = true;
                return;
            }

            // When the text names the item that is already selected by value, ignoring case, the
            // selection is kept as it is.
            if (itemSelectedValueExists != null)
            {
                if (string.Compare(itemSelectedValueExists.Text, item.Text, true) == 0)
                    return;
            }

            // The SelectedItem setter does nothing when given the item already selected, so in
            // that case the value is pushed through SelectedValue instead.
            if (item.Value != this.value)
            {
                if (item != this.SelectedItem)
                    this.SelectedItem = item;
                else
                    this.SelectedValue = item.Value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Reverts the selection to the item for the current SelectedValue, or clears a selection
        /// that carries a value. _fireSelectionChanged is lowered throughout so the revert raises
        /// no selection events.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void OnCancelChanges(EventArgs e)
        {
            this._fireSelectionChanged = false;
            if (this.SelectedValue != null)
            {
                UIComboBoxItem item = this.Items[this.SelectedValue];
                this.SelectedItem = item;
            }
            else if (this.SelectedItem != null && this.SelectedItem.Value!=null)
            {
                this.SelectedItem = null;
                base.Text = "";
            }
            this._fireSelectionChanged = true;
        }

        /// <summary>
        /// Commits the edit. An open popup is closed as accepted, and otherwise the typed text is
        /// resolved through ProcessText.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void OnAcceptChanges(EventArgs e)
        {
            // Closing through the drop list passes false, meaning not cancelled, so OnDropHide
            // applies the popup's selected item.
            if (this.DroppedDown)
            {
                if (this._dropList != null)
                    this._dropList.CloseUp(false);
                else
                    this.DroppedDown = false;
            }
            else
            {
                // With autocomplete on, the edit-mode selection is reset with (0, 0) before the
                // text is resolved.
                if (this.AutoComplete && this._editControl != null)
                    base.MakeEditModeSelection(0, 0);
                this.ProcessText();
            }
        }

        /// <summary>
        /// Closes the popup. On accept the popup's selected item becomes SelectedItem and its text
        /// is selected in the editor. On cancel the text and image of the previous selection are
        /// put back.
        /// </summary>
        protected internal override void OnDropHide(bool cancel)
        {
            this._dropList.CloseUp(cancel);
            if (!cancel)
            {
                // Focus goes back to the editor only when an edit control exists and
                // _updateComboState is set.
                if (this._editControl != null && this._updateComboState)
                {
                    base.MakeEditModeSelection(0, this.Text.Length);
                    Janus.Windows.UI.ControlHelper.SetFocus((Control)this._editControl);
                }
                // The popup's item is refreshed against Items before being assigned, since the
                // assignment goes through the SelectedItem setter and its events.
                if (this._dropList.PopupSelectedItem != null)
                {
                    this._dropList.PopupSelectedItem.UpdateList(this.Items);
                }
                // A null PopupSelectedItem clears the selection here.
                this.SelectedItem = this._dropList.PopupSelectedItem;
                // Make sure the selected text is selected in edit mode.
                if (this._editControl != null)
                    base.MakeEditModeSelection(0, this.Text.Length);
            }
            else
            {
                // The cancel path restores only the display and raises no events, because
                // selectedItem itself is left as it was.
                if (this.selectedItem != null)
                {
                    base.Text = this.selectedItem.Text;
                    if (this.selectedItem.Image != null)
                        this.UpdateComboImage(this.selectedItem.Image);
                    else
                        this.UpdateComboImage(this.selectedItem.ImageIndex);
                }
            }
            base.OnDropHide(cancel);
        }

        /// <summary>
        /// While the list is open, releasing the mouse shows the popup with capture again; any
        /// exception from that call is swallowed.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            if (this.DroppedDown)
            {
                try
                {
                    Janus.Windows.UI.ControlHelper.ShowPopup((Control)this._dropList, true);
                }
                catch { }
            }
        }

        /// <summary>
        /// Raises the <see cref="Control.TextChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        protected override void OnTextChanged(EventArgs e)
        {
            // Typing only tracks the matching item in the selectedItem field and raises no
            // selection events; ProcessText or OnDropHide commits the selection later.
            base.OnTextChanged(e);
            if (!this._settingText)
            {
                UIComboBoxItem item;
                // Empty text never matches, so it clears the tracked item just as unknown text
                // does.
                if (this.Text.Length == 0)
                    item = null;
                else
                    item = this.Items[this.Text];
                if (item == null)
                {
                    if (!this.DroppedDown)
                        this.selectedItem = null;
                    this.Invalidate();
                }
                else
                {
                    // While the popup is open the field is left alone, so the popup's own
                    // selection is not disturbed by typing.
                    if (item != this.selectedItem)
                    {
                        if (!this.DroppedDown)
                            this.selectedItem = item;
                        this.Invalidate();
                    }
                }
                // OnChange is raised for every text change that does not come from SetValue.
                if (!this._fireTextChanged)
                    this.OnChange(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
        /// </summary>
        /// <param name="keyData">One of the <see cref="Keys"/> values.</param>
        /// <returns>
        /// true if the specified key is a regular input key; otherwise, false.
        /// </returns>
		protected override bool IsInputKey(Keys keyData)
		{
            // Declaring the paging and vertical arrow keys as input keys sends them to OnKeyDown
            // instead of letting the form use them for navigation.
            switch (keyData)
            {
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Down:
                case Keys.Up: return true;
            }

			return base.IsInputKey(keyData);
		}

        /// <summary>
        /// Raises the <see cref="Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || this.ReadOnly) return;
            // Moves are made through NextItem and PreviousItem, which clamp to the ends of the
            // list; a key handled here returns at once with Handled set.
            switch (e.KeyData)
            {
                // Passing Count as the step always clamps to position 0, so Home selects the first
                // item; it acts in DropDownList style or while dropped down.
                case Keys.Home :
                    {
                        if ((this.ComboStyle == ComboStyle.DropDownList) || this.DroppedDown)
                        {
                            this.PreviousItem(this.Items.Count);
                            e.Handled = true;
                            return;
                        }
                    } break;
                // End steps by Count and clamps to the last position, but only in DropDownList
                // style.
                case Keys.End :
                    {
                        if (this.ComboStyle == ComboStyle.DropDownList)
                        {
                            this.NextItem(this.Items.Count);
                            e.Handled = true;
                            return;
                        }
                    } break;
                // Up and Down always move by one, whatever the style.
                case Keys.Up :
                    {
                        this.PreviousItem(1);
                        e.Handled = true;
                        return;
                    }
                case Keys.Down :
                    {
                        this.NextItem(1);
                        e.Handled = true;
                        return;
                    }
                case Keys.Left :
                    {
                        if (this.EffectiveComboStyle == EditStyle.DropDownList)
                        {
                            this.PreviousItem(1);
                            e.Handled = true;
                            return;
                        }
                    } break;
                case Keys.Right :
                    {
                        if (this.EffectiveComboStyle == EditStyle.DropDownList)
                        {
                            this.NextItem(1);
                            e.Handled = true;
                            return;
                        }
                    } break;
                // Paging moves 7 from a selection; with none, SelectedIndex is -1 and the step of
                // 8 lands on position 7, the eighth item, so both cases show a similar page.
                case Keys.PageDown :
                    {
                        if (this.selectedItem != null)
                            this.NextItem(7);
                        else
                            this.NextItem(8);
                        e.Handled = true;
                        return;
                    }
                case Keys.PageUp :
                    {
                        if (this.selectedItem != null)
                            this.PreviousItem(7);
                        else
                            this.PreviousItem(8);
                        e.Handled = true;
                        return;
                    }
            }
        }

        /// <summary>
        /// Processes a dialog key.
        /// </summary>
        /// <param name="keyData">One of the <see cref="Keys"/> values that represents the key to process.</param>
        /// <returns>
        /// true if the key was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // An open popup gets the first chance at dialog keys; only keys it rejects reach the
            // base handling.
            if (this.DroppedDown && this._dropList != null)
                if (this._dropList.DropedProcessDialogKey(keyData))
                    return true;
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Raises the DataSourceChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
            // Handlers are read from the Events list with the static key; a null entry means
            // nobody subscribed.
            EventHandler eh = (EventHandler) Events[DataSourceChangedEvent];
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Represents the items in the control
        /// </summary>
        [Description("Represents the items in the control")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIComboBoxItemCollection Items
		{
            get { return itemsArray; }
		}

        [DefaultValue(false)]
        public bool Sorted
        {
            // Switching Sorted on sorts Items at once; switching it off only raises the
            // list-changed notification, so the items keep their current order until a rebuild.
            get
            {
                return this.sorted;
            }
            set
            {
                if (this.sorted != value)
                {
                    this.sorted = value;
                    if (this.sorted)
                        this.itemsArray.Sort();
                    else
                        this.itemsArray.FireOnListChanged();
                }
            }
        }

        /// <summary>
        /// The data source for the dropdown list.
        /// </summary>
        [DefaultValue(null), Description("The data source for the dropdown list."), TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"), Category("Data")]
        public object DataSource
        {
            get { return this.dataSource; }
            set
            {
                // IgnoreTextChanged is set on the base while no source is bound, and cleared when
                // one is assigned.
                base.IgnoreTextChanged = (value == null);
                this.SetDataSource(value, this.dataSourceMemberBinding, true);
                this.OnDataSourceChanged(EventArgs.Empty);
                // Clearing the source also clears DataMember, which runs SetDataSource again with
                // a null source and an empty member.
                if (value == null)
                    this.DataMember = "";
            }
        }

        /// <summary>
        /// Specifies whether a change in the <see cref="SelectedValue"/> of the control changes the position in the <see cref="CurrencyManager"/> the control is bound to.
        /// </summary>
        [DefaultValue(false), Description("Specifies whether a change in the SelectedValue of the control changes the position in the CurrencyManager the control is bound to.")]
        public bool SelectInDataSource
        {
            get { return this.selectInDataSource; }
            set
            {
                if (this.selectInDataSource != value)
                    this.selectInDataSource = value;
            }
        }

        #region Overrides
        public override Cursor Cursor
        {
            get
            {
                if (this.DroppedDown)
                    return Cursors.Arrow;
                else
                    return base.Cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the bound manager exposes a property that is not a list and whose name
        /// equals the member's BindingField, ignoring case; with no manager it returns false.
        /// </summary>
        bool SupportsBoundValueMember(BindingMemberInfo bindingMemberInfo)
        {
            if (this.cm == null)
                return false;

            PropertyDescriptorCollection props = ((CurrencyManager) this.cm).GetItemProperties();
            int recordPropertyCount = props.Count;
            bool support = false;
            for (int i = 0; i < recordPropertyCount; i++)
            {
                // Properties whose type is an IList are child lists, not fields, so they are
                // skipped.
                if (!typeof(IList).IsAssignableFrom(props[i].PropertyType))
                {
                    if (string.Compare(props[i].Name, bindingMemberInfo.BindingField, true) == 0)
                    {
                        support = true;
                        break;
                    }
                }
            }
            return support;
        }

        /// <summary>
        /// The property of the data source from which to draw the value.
        /// </summary>
        [DefaultValue(""), Description("Specifies the property of the data source from which to draw the value."), Category("Data"), Editor(typeof(DataSourceFieldsEditor), typeof(UITypeEditor)), TypeConverter(typeof(DataSourceFieldsConverter))]
        public string ValueMember
        {
            get { return this.valueMemberBinding.BindingMember; }
            set
            {
                // A null member is treated as an empty string, so the getter never returns null
                // for it.
                if (value == null) value = "";
                BindingMemberInfo newValueBindingMember = new BindingMemberInfo(value);
                if (!newValueBindingMember.Equals(this.valueMemberBinding))
                {
                    // While a data source is being set, only the binding is stored, with no
                    // refresh.
                    if (this.SettingDataSource)
                        this.valueMemberBinding = newValueBindingMember;
                    else
                    {
                        // The first member set fills in an empty DataMember from its path; for
                        // example "Orders.CustomerID" sets DataMember to "Orders".
                        if (this.DataMember.Length == 0)
                            this.DataMember = newValueBindingMember.BindingPath;
                        this.valueMemberBinding = newValueBindingMember;
                        // Update current value.
                        if (this.selectedItem != null)
                            this.value = this.selectedItem.Value;
                        this.RefreshList();
                    }
                }
            }
        }

        /// <summary>
        /// The property of the data source whose contents you want to display.
        /// </summary>
        [EditorAttribute(typeof(DataSourceFieldsEditor), typeof(UITypeEditor)), TypeConverter(typeof(DataSourceFieldsConverter)), DefaultValue(""), Category("Data"), Description("Specifies the property of the data source whose contents you want to display.")]
        public string DisplayMember
        {
            get { return this.displayMemberBinding.BindingMember; }
            set
            {
                if (value == null) value = "";
                BindingMemberInfo newDisplayBindingMember = new BindingMemberInfo(value);
                // Same rules as ValueMember: only a real change acts, an empty DataMember is
                // filled from the path, and RefreshList rebuilds the texts.
                if (!newDisplayBindingMember.Equals(this.displayMemberBinding))
                {
                    if (!this.SettingDataSource)
                    {
                        if (this.DataMember.Length == 0)
                            this.DataMember = newDisplayBindingMember.BindingPath;
                        this.displayMemberBinding = newDisplayBindingMember;
                        this.RefreshList();
                    }
                    else
                        this.displayMemberBinding = newDisplayBindingMember;
                }
            }
        }
        /// <summary>
        /// Selects the list within DataSource. Setting it keeps the same source and calls
        /// SetDataSource unforced, so an unchanged member does nothing.
        /// </summary>
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)), Category("Data"), DefaultValue(""), Description("The name of a list in a data source for which the drop down list displays its data.")]
        public string DataMember
        {
            get { return this.dataSourceMemberBinding.BindingMember; }
            set { this.SetDataSource(this.dataSource, new BindingMemberInfo(value), false); }
        }

        /// <summary>
        /// Binds to a source and member. It moves the Disposed subscription from the old component
        /// to the new one, resolves a CurrencyManager from the BindingContext, and hands it to
        /// BoundList. With force false and nothing changed it does nothing.
        /// </summary>
        private void SetDataSource(object value, BindingMemberInfo dataSourceMember, bool force)
        {
            // While a data source is being set, the base ignores text changes whenever there is no
            // source.
            if (this.SettingDataSource)
            {
                this.IgnoreTextChanged = (value == null);
            }
            bool dataSourceChanged = (this.dataSource != value);
            bool dataSourceMemberChanged = !this.dataSourceMemberBinding.Equals(dataSourceMember);
            if (force || dataSourceChanged || dataSourceMemberChanged)
            {
                // Disposed is unsubscribed from the previous component before the field is
                // replaced, so a disposed old source cannot clear the new binding.
                if (this.dataSource is IComponent)
                    ((IComponent) this.dataSource).Disposed -= new EventHandler(ComponentDisposed);
                this.dataSource = value;
                this.dataSourceMemberBinding = dataSourceMember;
                if (this.dataSource is IComponent)
                    ((IComponent) this.dataSource).Disposed += new EventHandler(ComponentDisposed);

                CurrencyManager cm = null;
                
                // No manager is resolved for a null or DBNull source, or before the control has a
                // BindingContext; BoundList then gets null and the items are cleared.
                if (value != null && this.BindingContext != null && value != System.Convert.DBNull)
                    cm = (CurrencyManager) this.BindingContext[value, dataSourceMember.BindingMember];

                if (!ReferenceEquals(this.cm, cm))
                    this.cm = cm;
                
                // BoundList ignores the same manager, so a forced call with no real change does
                // not rebuild the items.
                if (dataSourceChanged || dataSourceMemberChanged || force)
                    this.BoundList = this.cm;
            }
        }

        /// <summary>
        /// True only for an IBindingList that raises change notifications. Wire tests this, and
        /// Unwire removes the ListChanged handler from the list that Wire recorded.
        /// </summary>
        internal bool IsSimpleBinding
        {
            get
            {
                // A list that is not an IBindingList, or that raises no change notification, is
                // handled only through the manager's ItemChanged event.
                if (this.ListCurrencyManager.List == null)
                    return false;

                if (!typeof(IBindingList).IsAssignableFrom(this.ListCurrencyManager.List.GetType()))
                    return false;

                return ((IBindingList) this.ListCurrencyManager.List).SupportsChangeNotification;
            }
        }

        /// <summary>
        /// Gets the <see cref="CurrencyManager"/> specified as the data source for the drop down list.
        /// </summary>
        protected CurrencyManager CurrencyManager
        {
            get { return this.cm; }
        }

        /// <summary>
        /// Gets the CurrencyManager of the list displayed in the drop down list.
        /// </summary>
        internal System.Windows.Forms.CurrencyManager ListCurrencyManager
        {
            get 
            {
                return this.listCm;
            }
        }

        internal CurrencyManager BoundList
        {
            set
            {
                if (!ReferenceEquals(this.listCm, value))
                {
                    // Text equal to the control's Name is cleared when nothing is selected, before
                    // the items are rebuilt.
                    if (this.SelectedItem == null && this.Text == base.Name)
                        this.Text = "";
                    // Unwire runs before listCm is replaced, because it reads the old manager to
                    // detach its handlers.
                    UnwireEvents();
                    this.listCm = value;
                    if (this.listCm != null)
                    {
                        // The item collection's owner is pointed back at this control so that
                        // items built from rows belong to it.
                        if (this.itemsArray != null)
                            this.itemsArray.owner = this;
                        this.displayedList = ListCurrencyManager.List;
                    }
                    else
                    {
                        this.displayedList = null;
                    }
                    RefreshList();
                    WireEvents();
                }
            }
        }

        internal void RefreshList()
        {
            // Every rebuild starts from an empty collection; the previous selection survives only
            // through the value field.
            Items.ClearInternal();
            if (ListCurrencyManager == null)
            {
                // With no manager, a selection whose value is no longer in Items is dropped
                // through the setter, which raises the change events.
                if (this.SelectedItem != null && !this.Items.Contains(this.SelectedItem.Value))
                    this.SelectedItem = null;
                return;
            }
            try
            {
                // One item is built per row in manager order, then sorted when Sorted is true.
                this.itemsArray.FireOnListChanged();
                for (int i = 0; i < ((BindingManagerBase) this.ListCurrencyManager).Count; i++)
                {
                    UIComboBoxItem item = new UIComboBoxItem(this.ListCurrencyManager.List[i]);
                    this.itemsArray.AddItem(item);

                }
                if (this.sorted)
                    this.itemsArray.Sort();

                // Selection is restored by value. With no value and SelectInDataSource on, the
                // first item is selected; otherwise the text is emptied.
                if (this.itemsArray.Count > 0)
                {
                    if (this.SelectedValue != null)
                    {
                        UIComboBoxItem item = this.Items[this.value];
                        // When nothing was selected, the setter is used so that the events fire.
                        // When an item was selected, the new instance is stored directly with its
                        // text and no events, since only the item objects were rebuilt.
                        if (this.selectedItem == null)
                            this.SelectedItem = item;
                        else
                        {
                            this.selectedItem = item;
                            if (item != null)
                                base.Text = item.Text;
                            else
                                base.Text = ""; 
                        }
                    }
                    else if (this.SelectInDataSource)
                        this.SelectedItem = this.itemsArray[0];
                    else
                        base.Text = "";
                }
                // An open popup is resized to the rebuilt list.
                if (this._dropList != null && this._dropList.Opened)
                    this._dropList.DropDownWidth = this._dropList.GetListSize().Width;
            }
            catch
            {
                // A failed rebuild detaches the binding; BoundList then runs RefreshList again
                // with no manager and leaves Items empty.
                this.BoundList = null;
            }
        }

        /// <summary>
        /// Handles the manager's ItemChanged. An index of -1 means the whole list changed; it
        /// triggers a rebuild when the list sends no ListChanged of its own or when the manager now
        /// holds a different list instance than the one wired.
        /// </summary>
        private void ListChangedHandler(object sender, ItemChangedEventArgs e)
        {
            if (e.Index != -1)
            {
                if (!this.IsSimpleBinding)
                    return;
            }
            else if (!this.IsSimpleBinding || !ReferenceEquals(this.currentList, this.ListCurrencyManager.List))
                RefreshList();
        }

        private void UpdateSelected()
        {
            // Pushes the selection into the data source. With no selection the position goes to 0
            // when rows exist, and to -1 for an empty source.
            if (this.selectInDataSource && this.cm != null)
            {
                if (this.selectedItem != null)
                    this.CurrencyManager.Position = this.selectedItem.position;
                else if (this.CurrencyManager.Count > 0)
                    this.CurrencyManager.Position = 0;
                else
                    this.CurrencyManager.Position = -1;
            }
        }

        private void PositionChangedHandler(object sender, EventArgs e)
        {
            if (this.selectInDataSource)
            {
                // Runs when the data source position moves; the item that Items.GetItem returns
                // for that position is selected. If it is the item already selected, the setter's
                // equality check stops the round trip with UpdateSelected.
                UIComboBoxItem item = this.Items.GetItem(((BindingManagerBase) this.ListCurrencyManager).Position);
                if (item != null)
                    this.SelectedItem = item;
            }
        }

        internal object GetValueFromItem(UIComboBoxItem item)
        {
            if (this.ListCurrencyManager != null)
            {
				// When Items.modifiedArray is set the row is fetched by item.index, and otherwise
				// by item.position.
				if (Items.modifiedArray)
					return this.ListCurrencyManager.List[item.index];
				else
					return this.ListCurrencyManager.List[item.position];
            }
            else
                return null;
        }

        private void ListChangedHandler(object sender, ListChangedEventArgs e)
        {
			// Keeps Items in step with single row edits from an IBindingList. It rebuilds
			// everything only on Reset, or when Items.modifiedArray is set for deletes and adds;
			// other change types are ignored.
			switch (e.ListChangedType) {
                case ListChangedType.ItemChanged:
                    // A changed row may alter the selected value or text, so both are pushed again
                    // from the selected item.
                    if (this.SelectedItem != null)
                    {
                        this.SelectedValue = this.SelectedItem.Value;
                        base.Text = this.SelectedItem.Text;
                    }
		            break;
                case ListChangedType.ItemDeleted:
                    // The item is located by its position, removed, and detached from its row.
                    if (this.Items.modifiedArray)
                        this.RefreshList();
                    else
                    {
                        UIComboBoxItem deleteItem = this.GetItemFromPosition(e.NewIndex);
                        if (deleteItem != null)
                        {
                            this.Items.DeleteItem(deleteItem);
                            deleteItem.DataRow = null;
                        }
                    }
                    break;
                case ListChangedType.ItemMoved:
                case ListChangedType.ItemAdded:
                    // A move with a valid old index relocates the existing item; a move with a
                    // negative old index falls through and is handled like an add.
                    if (e.ListChangedType == ListChangedType.ItemMoved && e.OldIndex >= 0)
                    {
                        UIComboBoxItem oldItem = this.GetItemFromPosition(e.OldIndex);
                        if (oldItem != null)
                            this.Items.MoveItem(oldItem, e.NewIndex);
                        break;
                    }

                    if (this.Items.modifiedArray)
                    {
                        this.RefreshList();
                        break;
                    }

                    // The row at NewIndex is read from the manager's list, which already contains
                    // it.
                    object valueItem = this.ListCurrencyManager.List[e.NewIndex];
                    // A DataRowView still in edit as a new row is skipped until its values are
                    // committed.
                    if (valueItem is DataRowView)
                    {
                        DataRowView drv = (DataRowView) valueItem;
                        if (drv.IsNew)
                            // wait for value to be updated, ignore new items.
                            break;
                    }
                    UIComboBoxItem item = new UIComboBoxItem(valueItem);
                    this.Items.AddItem(e.NewIndex, item);
                    break;
                // Reset means the whole list may differ, so Items is rebuilt from scratch.
                case ListChangedType.Reset:
                    this.RefreshList();
                    break;
	           }
        }

        /// <summary>
        /// Linear search for the first item whose data-source position equals the argument; it
        /// returns null when none matches, for example for -1.
        /// </summary>
        private UIComboBoxItem GetItemFromPosition(int position)
        {
            foreach (UIComboBoxItem item in this.Items)
            {
                if (item.position == position)
                    return item;
            }
            return null;
        }

        #region Binding
        protected override void OnBindingContextChanged(EventArgs e)
        {
            // Managers belong to a BindingContext, so a new context forces the CurrencyManager to
            // be resolved again.
            this.SetDataSource(DataSource, this.dataSourceMemberBinding, true);
            base.OnBindingContextChanged(e);
        }

        internal string GetDisplayTextOfItem(object listUIComboBoxItem)
        {
            // Gets an item's display text. When DisplayMember names a property of the rows, found
            // ignoring case, that property's value is used, with null or DBNull giving "".
            // Otherwise the row's ToString is used, and "" for a null row.
            if (this.DisplayMember != "" && this.ListCurrencyManager != null)
            {
            
                    PropertyDescriptorCollection props = (((BindingManagerBase) this.ListCurrencyManager).GetItemProperties());

                    PropertyDescriptor foundProp = props.Find(this.DisplayMember, true);

                    // A DisplayMember that matches no property falls back to the row's own
                    // ToString.
                    if (foundProp != null)
                    {
                        object v = null;
                        if (listUIComboBoxItem != null)
                            v = foundProp.GetValue(listUIComboBoxItem);
                        if (v == DBNull.Value)
                            return "";
                        if (v != null)
                            return v.ToString();
                    }
                    else
                        return listUIComboBoxItem.ToString();
            }
            else if (listUIComboBoxItem != null)
                return listUIComboBoxItem.ToString();
            return "";
        }

        internal object GetValueMemberValueFromItemValue(object listUIComboBoxItem)
        {
            // Gets an item's value. When ValueMember names a property of the rows, found ignoring
            // case, that property is read and DBNull becomes null. A name with no match gives
            // null, and with no ValueMember or no manager the row object itself is the value.
            if (this.ValueMember != "" && this.ListCurrencyManager != null)
            {
                PropertyDescriptorCollection props = (((BindingManagerBase) this.ListCurrencyManager).GetItemProperties());
                PropertyDescriptor foundProp = props.Find(this.ValueMember, true);
                if (foundProp != null)
                {
                    object v = null;
                    if (listUIComboBoxItem != null)
                        v = foundProp.GetValue(listUIComboBoxItem);
                    if (v == DBNull.Value)
                        return null;
                    return v;
                }
                return null;
            }
            return listUIComboBoxItem;
        }

        private void UnwireEvents()
        {
            if (this.listCm != null)
            {
                // Detaches from currentList, the list recorded by WireEvents, rather than the
                // manager's current List, which may be a different instance by now.
                IBindingList recordedList = this.currentList as IBindingList;
                if (recordedList != null)
                    recordedList.ListChanged -= new ListChangedEventHandler(this.ListChangedHandler);
                // Removing new delegates works because delegates with the same target and method
                // compare equal.
                this.ListCurrencyManager.ItemChanged -= new ItemChangedEventHandler(this.ListChangedHandler);
                ((BindingManagerBase) this.ListCurrencyManager).PositionChanged -= new EventHandler(this.PositionChangedHandler);
            }
        }

        private void WireEvents()
        {
            if (this.listCm != null)
            {
                this.currentList = this.ListCurrencyManager.List;

                // Only a list that raises change notifications gets the ListChanged handler; every
                // list still gets ItemChanged and PositionChanged.
                if (this.IsSimpleBinding)
                    ((IBindingList) this.ListCurrencyManager.List).ListChanged += new ListChangedEventHandler(this.ListChangedHandler);

                this.ListCurrencyManager.ItemChanged += new ItemChangedEventHandler(this.ListChangedHandler);
                ((BindingManagerBase) this.ListCurrencyManager).PositionChanged += new EventHandler(PositionChangedHandler);
            }
        }

        private void ComponentDisposed(object sender, EventArgs e)
        {
            // When the source component is disposed the binding is forced to null, which clears
            // the manager and the items.
            this.SetDataSource(null, new BindingMemberInfo(""), true);
        }

        #endregion

        #region UI Events and Properties

        /// <summary>
        /// Selected item.
        /// </summary>
        [DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIComboBoxItem SelectedItem
		{
            get { return this.selectedItem; }
			set
			{
                // Assigning the item already selected does nothing, with no events, which breaks
                // update loops through UpdateSelected and the position handler.
                if (this.selectedItem != value)
                {
                    this.selectedItem = value;
                    // Clearing the item resets value and text only while fireSelectedIndexChanged
                    // is true, and the text only while _resetText is also true; the image is
                    // cleared in every case.
                    if (value == null)
                    {
                        if (this.fireSelectedIndexChanged)
                        {
                            this.value = null;
                            if (this._resetText)
                                base.Text = "";
                        }
                        this.UpdateComboImage(null);
                        this.UpdateComboImage(-1);
                    }
                    else
                    {
                        // The text is written with _settingText raised so that OnTextChanged does
                        // not resolve it back into an item.
                        this.value = value.Value;
                        this._settingText = true;
                        base.Text = value.Text;
                        this._settingText = false;
                        if (value.Image != null)
                            this.UpdateComboImage(value.Image);
                        else
                        {
                            this.UpdateComboImage(null);
                            this.UpdateComboImage(value.ImageIndex);
                        }
                    }

                    // After the state is set, the data source position and the popup are synced
                    // before any handler runs, so handlers see consistent state.
                    this.UpdateSelected();
                    if (this._dropList != null)
                        this._dropList.PopupSelectedItem = this.selectedItem;

                    // Events fire in a fixed order: SelectedItemChanged, then
                    // SelectedIndexChanged, then SelectedValueChanged.
                    if (this._fireSelectionChanged)
                    {
                        this.OnSelectedItemChanged(EventArgs.Empty);
                        this.OnSelectedIndexChanged(EventArgs.Empty);
                        this.OnSelectedValueChanged(EventArgs.Empty);
                    }
                    this.Invalidate();
				}
			}
		}

        /// <summary>
        /// Returns the selected item's data-source position, or -1. Setting it to at least
        /// Items.Count throws, a negative value clears the selection, and any other value selects
        /// the item at that position.
        /// </summary>
        [Browsable(false), DefaultValue(-1)]
        public int SelectedIndex
        {
            get
            {
                if (this.selectedItem == null)
                    return -1;
                else
                    return this.selectedItem.position;
            }
            set
            {
                // Setting the current index does nothing, so no events fire.
                if (SelectedIndex != value)
                {
                    if (value >= this.Items.Count)
                        throw new IndexOutOfRangeException("Index is out of bounds of the Items array.");
                    else if (value < 0)
                    {
                        this.SelectedItem = null;
                        return;
                    }
                    // When no item has that position, the result is null and the selection is
                    // cleared.
                    UIComboBoxItem item = this.GetItemFromPosition(value);
                    this.SelectedItem = item;
                }
            }
        }

        /// <summary>
        /// Event fired when the SelectedItem property has changed.
        /// </summary>
        [Description("Event fired when the SelectedItem property has changed.")]
		public event EventHandler SelectedItemChanged
		{
			add { SelectedItemChangedEvent += value; }
			remove { SelectedItemChangedEvent -= value; }
		}

        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            // don't inline SelectedItemChanged.Invoke to avoid a race-condition
            // with someone removing the last item from the invocation list
            EventHandler eh = SelectedItemChangedEvent;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Event fired when the SelectedIndex property has changed.
        /// </summary>
        [Description("Event fired when the SelectedIndex property has changed.")]
        public event EventHandler SelectedIndexChanged
		{
            // Handlers are stored in the Events list under the static key, unlike the delegate
            // fields behind SelectedItemChanged and SelectedValueChanged.
            add { Events.AddHandler(SelectedIndexChangedEvent, value); }
            remove { Events.RemoveHandler(SelectedIndexChangedEvent, value); }
		}

        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            EventHandler eh = (EventHandler) Events[SelectedIndexChangedEvent];
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Event fired when the SelectedValue property has changed.
        /// </summary>
        [Description("Event fired when the SelectedValue property has changed.")]
		public event EventHandler SelectedValueChanged
		{
			add { SelectedValueChangedEvent_UI += value; }
			remove { SelectedValueChangedEvent_UI -= value; }
		}

        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            // don't inline SelectedValueChanged.Invoke to avoid a race-condition
            // with someone removing the last item from the invocation list
            EventHandler eh = SelectedValueChangedEvent_UI;
            if (eh != null)
                eh(this, e);
        }

        [DefaultValue(true)]
        public bool AutoComplete
        {
            get { return this.autoComplete; }
            set { this.autoComplete = value; }
        }

        /// <summary>
        /// After each key press handled by the base, autocomplete may extend the typed text.
        /// </summary>
        protected internal override void OnKeyPressed(EventArgs e)
        {
            base.OnKeyPressed(e);
            this.UpdateAutoComplete();
        }

        private void UpdateAutoComplete()
        {
            // Extends the typed text to a matching item's text and selects the added part; for
            // example, typing "Ca" with an item "California" shows "California", with the
            // selection starting after the 2 typed characters.
            if (this.Items.Count > 0 && this.autoComplete && this.Text.Length > 0)
            {
                string originalText = this.Text;
                UIComboBoxItem autoCompleteItem = this.Items.GetItemFromString(originalText);
                if (autoCompleteItem != null)
                {
                    // The text is written without _settingText, so OnTextChanged tracks the
                    // completed item in selectedItem.
                    base.Text = autoCompleteItem.Text;
                    base.MakeEditModeSelection(originalText.Length, autoCompleteItem.Text.Length);
                    if (this.DroppedDown)
                    {
                        this._dropList.PopupSelectedItem = autoCompleteItem;
                        this._dropList.RefreshList();
                    }
                }

            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void InternalProcessChar(char keyChar)
        {
            // In DropDownList style a letter or digit jumps to an item; the search starts from the
            // index of the current selection, or -1 when there is none.
            if (Char.IsLetterOrDigit(keyChar) && this.EffectiveComboStyle == EditStyle.DropDownList)
            {
                string strToSearch = keyChar.ToString();
                int iPos = -1;
                if (this.SelectedItem != null)
                    iPos = this.Items.IndexOf(this.SelectedItem);

                UIComboBoxItem item = this.Items.GetItem(iPos, strToSearch);

                if (item != null)
                    this.SelectedItem = item;
            }
        }

        /// <summary>
        /// The current selected value.
        /// </summary>
        [DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Bindable(true)]
        public object SelectedValue
        {
            get { return this.value; }
            set
            {
                // Only a value that ControlHelper.CompareValues reports as different is applied,
                // so setting the same value raises nothing.
                if (Janus.Windows.UI.ControlHelper.CompareValues(value, this.value, null, true) != 0)
                {
                    this.value = value;

                    if (this.value == null)
                    {
                        // If the Item was selected via mouse down (we are in drop down mode) and we release the mouse button
                        // make sure the Item state is not modified.
                        UIComboBoxItem savedSelectedItem = this.selectedItem;
                        // The saved item is put back after the text is emptied, so the
                        // SelectedItem = null below still sees a change and raises its events.
                        base.Text = "";
                        this.selectedItem = savedSelectedItem;

                        // When nothing is selected, that setter call does nothing, so
                        // SelectedValueChanged is raised here directly.
                        if (this.SelectedItem == null)
                            this.OnSelectedValueChanged(EventArgs.Empty);
                        this.SelectedItem = null;
                    }
                    else
                    {
                        try
                        {
                            // A value matching an item selects it. A value with no match while
                            // nothing is selected raises only SelectedValueChanged; otherwise the
                            // old item is cleared.
                            UIComboBoxItem item = this.Items[this.value];
                            if (item != null)
                                this.SelectedItem = item;
                            else if (item == this.SelectedItem)
                                this.OnSelectedValueChanged(EventArgs.Empty);
                            else
                            {
                                // Lowering fireSelectedIndexChanged makes the setter keep the new
                                // value and the text while it drops the old item.
                                this.fireSelectedIndexChanged = false;
                                this.SelectedItem = null;
                                this.fireSelectedIndexChanged = true;
                            }
                            // An unmatched value is shown as its ToString text, written with
                            // _settingText so that it is not re-resolved into an item.
                            if (this.value != null && this.selectedItem == null)
                            {
                                this._settingText = true;
                                base.Text = this.value.ToString();
                                this._settingText = false;
                            }
                        }
                        catch
                        {
                            this.SelectedItem = null;
                        }
                    }
                }   
            }
        }

        [DefaultValue(""), Localizable(true), Bindable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Writing identical text does nothing. Otherwise the text is stored first and then
                // resolved: a matching item is selected, and any other text becomes the value
                // itself.
                if (value != this.Text)
                {
                    this._settingText = true;
                    base.Text = value;
                    this._settingText = false;
                    // For example, with items "Red" and "Blue", setting "Blue" selects that item,
                    // while "Green" makes SelectedValue "Green", SelectedIndex -1 and NotInList
                    // true.
                    UIComboBoxItem item = this.Items[value];
                    if (item != null)
                    {
                        if (item != this.SelectedItem)
                        {
                            // _resetText is lowered while the item is assigned, so the selection
                            // change cannot empty the text just written.
                            this._resetText = false;
                            this.SelectedItem = item;
                            this._resetText = true;
                        }
                    }
                    else
                    {
                        // Empty text turns into a null value, not an empty string.
                        if (base.Text.Length > 0)
                            this.value = base.Text;
                        else
                            this.value = null;
                        this.OnSelectedValueChanged(EventArgs.Empty);
                        this.UpdateSelected();
                        // The old item is dropped through the field, not the setter, so the new
                        // text stays; the item and index events are raised by hand, and the value
                        // event has already fired above.
                        if (this.selectedItem != null)
                        {
                            this.selectedItem = null;
                            this.UpdateComboImage(null);
                            this.OnSelectedItemChanged(EventArgs.Empty);
                            this.OnSelectedIndexChanged(EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value and the matching selection while _fireTextChanged is raised, so the text
        /// writes it causes do not raise OnChange; a value with no matching item is shown as its
        /// ToString text.
        /// </summary>
        internal void SetValue(object value)
        {
            this._fireTextChanged = true;
            this.value = value;
            if (this.value == null)
            {
                this.SelectedItem = null;
            }
            else
            {
                this.SelectedItem = this.Items[this.value];
            }
            // Unmatched non-null values are displayed as text, while a null value leaves the empty
            // text written by the SelectedItem setter.
            if (this.selectedItem == null && value != null)
                base.Text = value.ToString();
            this._fireTextChanged = false;
        }

        #endregion

        /// <summary>
        /// True whenever no item is selected, including when SelectedValue holds free text or a
        /// value with no match.
        /// </summary>
        [Browsable(false)]
        public bool NotInList
        {
            get
            {
                if (this.selectedItem == null)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Moves forward from the popup's highlighted item while dropped down, otherwise from
        /// SelectedIndex, which is -1 when nothing is selected. The target is clamped to Count - 1
        /// and the item with that position is selected.
        /// </summary>
        private void NextItem(int positions)
        {
            int index;
            if (this.DroppedDown && this._dropList.PopupSelectedItem != null)
                index = this.Items.IndexOf(this._dropList.PopupSelectedItem) + positions;
            else
                index = this.SelectedIndex + positions;
            // Example: with 5 items and position 3 selected, NextItem(7) gives 10, which is
            // clamped to 4, the last item.
            if (index >= this.Items.Count)
                index = this.itemsArray.Count - 1;
            UIComboBoxItem item = this.GetItemFromPosition(index);
            this.SelectedItem = item;
            try
            {
                base.AccessibilityNotifyClients(AccessibleEvents.Focus, 0);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Mirror of NextItem: it moves back by the given number of positions and clamps at 0, so
        /// any overshoot selects the first item.
        /// </summary>
        private void PreviousItem(int positions)
        {
		    int newIndex = this.SelectedIndex - positions;
			if (this.DroppedDown && this._dropList.PopupSelectedItem != null)
				newIndex = Items.IndexOf(this._dropList.PopupSelectedItem) - positions;


            // Example: with nothing selected, PreviousItem(8) computes -1 - 8 = -9, which is
            // clamped to 0.
            if (newIndex < 0) 
                newIndex = 0;
            UIComboBoxItem item = this.GetItemFromPosition(newIndex);
            this.SelectedItem = item;
            try
            {
                base.AccessibilityNotifyClients(AccessibleEvents.Focus, 0); 
            }
            catch
            {
            }
        }

        /// <summary>
        /// While dropped down, the wheel scrolls the popup. Otherwise, for an editable control, a
        /// negative delta selects the next item and a positive one the previous item.
        /// </summary>
        protected internal override void OnDoMouseWheel(int delta)
        {
            if (DroppedDown && this._dropList != null)
            {
                this._dropList.OnMouseWheel(delta);
            }
            else
            {
                if (!this.ReadOnly)
                {
                    if (delta < 0)
                        this.NextItem(1);
                    else
                        this.PreviousItem(1);
                }
            }
        }
    }
}
