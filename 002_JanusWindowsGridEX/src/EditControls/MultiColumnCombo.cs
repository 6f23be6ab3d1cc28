using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
    /// Represents a Windows combo box control that displays a drop down GridEX control to the user instead of a standard drop down list.
    /// </summary>
	[ToolboxItem(true), DefaultProperty("DataSource"), 
	Designer(typeof(Design.MultiColumnComboDesigner)), LicenseProvider(typeof(GridEXLicenseProvider))]
	public class MultiColumnCombo : ComboBase, IDropListOwner, ISupportInitialize
	{
		private GridEXDropDown dropDownList;
		private bool autoComplete = true;

		/// <summary>
		/// Constructor
		/// </summary>
		public MultiColumnCombo()
		{
			if (System.Reflection.Assembly.GetCallingAssembly() != GetType().Assembly)
			{
				ValidateLicense();
			}     
			Init();
		}
		
		private void Init()
		{
			dropDownList = new GridEXDropDown();
			dropDownList.SelectionChanged += new System.EventHandler(this.OnSelectionChanged);
			
			dropDownList.UpdateStyles(this.ControlStyle, true);

			dropDownList.HScrollTouched +=new EventHandler(OnHScrollTouched);
			dropDownList.dropBase = this;
			dropDownList.Visible = false;
		}

        /// <summary>
        /// OnBindingContextChanged
        /// </summary>
        /// <param name="e"></param>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged (e);
			if (dropDownList != null) dropDownList.BindingContext = this.BindingContext;
		}

		private void OnHScrollTouched(object sender, EventArgs e)
		{
			UpdateText();			
		}

		/// <summary>
        /// Represents the GridEXDropDown object associated to the control.
        /// </summary>
		[Description("Represents the GridEXDropDown object associated to the control."),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			TypeConverter(typeof(ExpandableObjectConverter))]
		public GridEXDropDown DropDownList { get {return dropDownList;} }

		/// <summary>
		/// Occurs All the layout information is stored into a string allowing the developer
		/// to store the layout in the registry, isolated storage, a file, a database.
		/// 
		/// To restore the layout back to a GridEX use this property. Layout of all the columns
		/// and groups is restored.
		/// </summary>
		[Localizable(true),
		Obsolete("'LayoutData' property is obsolete. To preserve GridEX settings use LoadLayoutFile method instead."),
		 Browsable(false), EditorBrowsable(EditorBrowsableState.Never) ,
		 DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string LayoutData
		{
			get
			{
				Janus.Windows.Common.Layouts.PropertyValue tblValue = new Janus.Windows.Common.Layouts.PropertyValue("ColumnLayout", this.DropDownList);
				Janus.Windows.Common.Layouts.JanusLayoutWriter jw = new Janus.Windows.Common.Layouts.JanusLayoutWriter(tblValue, false);
				return jw.ToString();
			}
			set
			{
				if (value != null && value != "") 
				{
					try
					{
						Janus.Windows.Common.Layouts.JanusLayoutReader reader = Janus.Windows.Common.Layouts.JanusLayoutReader.FromString(value );
						Janus.Windows.Common.Layouts.PropertyValue colHeader = reader["ColumnLayout"];
						if (colHeader != null) colHeader.DeserializeObject(this.DropDownList );
					}
					catch
					{
						throw new System.InvalidOperationException("Invalid data format.");
					}
				}
			}
		}

		private bool selectInDataSource = false;

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
		protected internal override void OnDropControl(bool mouseCapture)
		{
			dropDownList.SelectCurrentOnHScroll = selectInDataSource;
			base.OnDropControl(mouseCapture);

			ShowDropDownList(mouseCapture);		
		}

		//Opens the GridEXDropdown portion of the control
		private void ShowDropDownList(bool mouseCapture)
		{
			if(this.dropDownList != null)
			{
				OnDropDown(EventArgs.Empty);
				
				// Calculate the dropdown position
				Rectangle rect = this.ClientRectangle; 
				rect.Location = this.PointToScreen(rect.Location); 
				rect.Height -= 1;
				this.dropDownList.RightToLeft = this.RightToLeft;
				this.dropDownList.SetSelectedValue(this.Value);
				this.dropDownList.UpdateSizes();
				dropDownList.ShowDropDown(rect, this);
				this.Cursor = Cursors.Arrow;
				JNSCK.SetCapture(dropDownList, mouseCapture);
			}
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter (e);
			if (DroppedDown)
				JNSCK.SetCapture(dropDownList, true);
		}

		private void OnSelectionChanged(object sender, System.EventArgs e)
		{
			if (!DroppedDown && SelectInDataSource)
				this.SetTextAndValue(dropDownList.FindItem(), true);
		}
		
        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="cancel">Whether to cancel the event.</param>
		protected override void OnHideDroppedControl(bool cancel)
		{
			HideDropDownList(cancel);
		}

		//Hides the dropdown and updates the text
		private void HideDropDownList(bool cancel)
		{
			dropDownList.Hide(cancel);
			dropDownList.SelectCurrentOnHScroll = SelectInDataSource;

			OnDropDownHide(new ComboDropDownHideEventArgs(!cancel));

			if (!cancel)
			{
				if (EditControl != null)
					JNSCK.SetCapture(EditControl, false);
				SetTextAndValue(dropDownList.FindItem(), true);
				if (EditControl != null)
					((ITextBoxHandler)EditControl).SelectTextAt(this.Text.Length, 0);
			}
			this.Cursor = Cursors.Default;
			base.OnHideDroppedControl (cancel);

			OnCloseUp(EventArgs.Empty);
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnThemedAreasChanged(EventArgs e)
		{
			base.OnThemedAreasChanged (e);
			UpdateThemedAreas();
		}

		void UpdateThemedAreas()
		{
			if (dropDownList != null)
			{
				if (this.ControlThemedAreas == ControlThemedAreas.All)
					dropDownList.ThemedAreas = ThemedArea.All;
				else
				{
					ThemedArea t = ThemedArea.None;
					if (IsThemedArea(ControlThemedAreas.Border))
						t = ThemedArea.ControlBorder;
					if (IsThemedArea(ControlThemedAreas.Button))
						t = t | ThemedArea.EditControls;
					
					dropDownList.ThemedAreas = t;
				}
				dropDownList.VisualStyle = this.VisualStyle;
			}
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="me"></param>
        protected override void OnMouseUp(MouseEventArgs me)
		{
			base.OnMouseUp (me);
			if (DroppedDown)
				JNSCK.SetCapture(dropDownList, true);
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="me"></param>
        protected override void OnMouseMove(MouseEventArgs me)
		{
			base.OnMouseMove (me);
			if (DroppedDown)
			{
				Point p = Control.MousePosition; 
				if (dropDownList.Bounds.Contains(p.X ,p.Y))
					JNSCK.SetCapture(dropDownList, true);
			}
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(System.EventArgs e)
		{
			base.OnTextChanged (e);
			if (EditControl != null && !((ITextBoxHandler)EditControl).OnContextSetText)
			{
				if (dropDownList != null)
				{
					if (!internalTextChange)
					{
						if (this.Text.Length == 0)
						{
							SetTextAndValue(null, true);
							return;
						}
						else
						{
							if (dropDownList.IsItemInList(this.Text))
							{
								SetTextAndValue(dropDownList.FindValue(this.Text),true);
								return;
							}
							else if(this.customValue != null)
							{
								customValue = this.Text;
								this.OnValueChanged(EventArgs.Empty);
								return;
							}
						}
					}
				}
				else
				{
					SetTextAndValue(this.Text, true);
				}
			}
		}

		/// <summary>
		/// Indicates whether to auto complete maintaining case
		/// </summary>
		[DefaultValue(true), Description("Indicates whether the control should auto complete the typed text when there is a partial match in the list.")]
		public bool AutoComplete
		{
			get { return autoComplete; }
			set { autoComplete = value; }
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
		protected internal override void OnKeyPressed()
		{
			base.OnKeyPressed();
			//Performs autocompletion (if enabled) and try to find the item matching the typed text
			OnTextUpdate();
		}

		/// <summary>
		/// This method is internal and should not be used from code.
		/// </summary>
		/// <param name="e">The EventArgs object that contains the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if ((dropDownList != null) &&
				this.ComboStyle == Janus.Windows.GridEX.ComboStyle.DropDownList && 
				!this.ReadOnly &&
				char.IsLetterOrDigit(e.KeyChar))
			{
				string sKey = e.KeyChar.ToString(JNSCK.CultureInfo);
                
				object obj = dropDownList.PerformKeyBasedSearchIncremental(Value, sKey);
				if (obj != null) SetTextAndValue(obj, true);
			}

			//avoid "Ding" windows message that the enter key generates
			if (e.KeyChar == '\r')
				e.Handled = true;
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			UpdateText();
			DroppedDown = false;
		}

		/// <summary>
		/// This method is internal and should not be used from code.
		/// </summary>
        /// <param name="keyData"></param>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Enter && this.ProcessEnter())
				return true;

			if (DroppedDown && (dropDownList != null) && this.DataSource != null)
			{
				if (dropDownList.RouteKeys(keyData))
					return true;
			}

			switch (keyData) 
			{
				case Keys.Up:
					PerformDecrement();
					return true;
				case Keys.Down:
					PerformIncrement();
					return true;
				case Keys.Right:
				case Keys.Left:
					return true;
			}			

			return base.ProcessDialogKey(keyData);
		}

		void PerformDecrement()
		{
			if (DataSource == null || this.ReadOnly)
				return;

			dropDownList.SetSelectedValue(Value);
			dropDownList.MovePrevious();

			try
			{
				SetTextAndValue(dropDownList.FindItem(), true);
				
				if (EditControl != null)
					EditControl.SelectAll();
			}
			catch {}
		}

		void PerformIncrement()
		{
			if (DataSource == null || this.ReadOnly)
				return;

			dropDownList.SetSelectedValue(Value);
			dropDownList.MoveNext();

			try
			{
				SetTextAndValue(dropDownList.FindItem(), true);
			
				if (EditControl != null)
					EditControl.SelectAll();
			}
			catch {}
		}

		private bool internalTextChange = false;
		private void OnTextUpdate()
		{
			if (dropDownList != null)
			{
				if(this.Text.Length > 0)
				{
					if(this.AutoComplete)
					{
						string currentText = this.Text;
						this.dropDownList.SelectionChanged -= new System.EventHandler(this.OnSelectionChanged);
						object obj = this.dropDownList.FindItem(currentText);
						this.dropDownList.SelectionChanged +=new System.EventHandler(this.OnSelectionChanged);
						if (obj != null)
						{
							SetTextAndValue(obj, true);
							((ITextBoxHandler)EditControl).SelectTextAt(this.Text.Length, currentText.Length);
						}
						else
						{							
							customValue = currentText;
                            OnValueChanged(EventArgs.Empty);
						}
					}
					else
					{
						customValue = dropDownList.FindValue(this.Text);
                        OnValueChanged(EventArgs.Empty);
					}
				}
			}
		}
		
		private object customValue;

		/// <summary>
        /// Gets or sets the value of the MultiColumnCombo. 
		/// </summary>
		[Bindable(true)]
		public Object Value
		{
			get
			{
				return customValue;
			}
			set
			{
				SetTextAndValue(value, false);
			}
		}

		private void SetTextAndValue(object value, bool changedByUI)
		{

            if (JNSCK.CompareValues(value, customValue, null, false) != 0)
            {
				customValue = value;
				UpdateText();
				OnValueChanged(EventArgs.Empty);
				if (changedByUI)
					this.Modified = true;
				else
					this.Modified = false;
			}
            else
            {
                customValue = value;
                UpdateText();
            }
		}

		private event System.EventHandler ValueChangedEvent;

		/// <summary>
        /// Event fired when the Value property has changed
		/// </summary>
		[Description("Event fired when the Value property has changed")]
		public event System.EventHandler ValueChanged
		{
			add
			{
				ValueChangedEvent = (EventHandler) Delegate.Combine(ValueChangedEvent, value);
			}
			remove
			{
				ValueChangedEvent = (EventHandler) Delegate.Remove(ValueChangedEvent, value);
			}
		}

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">The EventArgs object that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (ValueChangedEvent != null)
				ValueChangedEvent(this, e);
		}

		private void UpdateText()
		{
			internalTextChange = true;
			try
			{
				if (dropDownList != null && dropDownList.ReplaceValues)
				{
					dropDownList.SelectCurrentOnHScroll = selectInDataSource;
					this.Text = dropDownList.GetItemValue(customValue);
					if (dropDownList.ImageColumn != null)
						Image = dropDownList.GetImage(customValue);
					dropDownList.UpdateSizes();
				}
				else
				{
					if (JNSCK.IsNull(customValue))
						this.Text = "";
					else
						this.Text = JNSCK.ToStringOrEmpty(customValue);
				}
			}
			catch
			{}
			finally
			{
				internalTextChange = false;
			}
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
		private bool ProcessEnter()
		{
			if (DroppedDown)
			{
				if (dropDownList != null)
				{
					dropDownList.Hide(false);
					return true;
				}
                
                DroppedDown = false;
			}
			else if (autoComplete && EditControl != null)
			{
				if (EditControl.SelectionLength > 0 && EditControl.SelectionLength == EditControl.Text.Length)
					EditControl.SelectionStart = this.Text.Length;
				else if (EditControl.SelectionLength > 0)
					EditControl.SelectAll();
			}

			return false;
		}

		/// <summary>
		/// True if the text of the combo is not contained in the list of the combo
		/// </summary>
		[Browsable(false)]
		public bool NotInList { 
			get 
			{
				if ((this.ComboStyle != Janus.Windows.GridEX.ComboStyle.DropDownList) &&
					this.Text.Length > 0 && 
					!dropDownList.IsItemInList(this.Text))
				{
					return true;
				}
				return false;
			}
		}

		void IDropListOwner.OnDropListHide(bool cancel)
		{
			OnHideDroppedControl(cancel);
		}

		void IDropListOwner.OnComputeRows()
		{
			UpdateText();
		}

		void ISupportInitialize.BeginInit()
		{
			((ISupportInitialize)dropDownList).BeginInit();
		}

		void ISupportInitialize.EndInit()
		{
			((ISupportInitialize)dropDownList).EndInit();
		}

		/// <summary>
        /// Gets or sets the name of a list in a data source for which the drop down list displays its data.
		/// </summary>
		[DefaultValue(""), Description("The name of a list in a data source for which the drop down list displays its data."),
        Category("Data"),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design",typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember 
		{
			get { return dropDownList.DataMember; }
			set { dropDownList.DataMember = value; }
		}

		/// <summary>
        /// Gets or sets a value that indicates if a change in the value of the control changes the position in the <see cref="CurrencyManager">currency manager</see> the control is bound to.
		/// </summary>
		[DefaultValue(false), Description("Specifies whether a change in the value of the control changes the position in the CurrencyManager the control is bound to.")]
		public bool SelectInDataSource
		{
			get { return selectInDataSource; }
			set 
			{
				if (selectInDataSource != value)
				{
					selectInDataSource = value;
					dropDownList.SelectCurrentOnHScroll = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the source of information for the control.
		/// </summary>
		[Description("The source of data for the MultiColumnCombo control."), DefaultValue((string) null),
		 RefreshProperties(RefreshProperties.Repaint), Category("Data"),
		 TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public Object DataSource
		{
			get { return this.DropDownList.DataSource; }
			set 
			{
				DropDownList.SetDataBinding(value, this.DataMember);
				UpdateText();
			}
		}

		/// <summary>
        /// Gets or sets the property of the data source whose contents you want to display.
		/// </summary>
		[Description("Specifies the property of the data source whose contents you want to display."), 
		 Editor(typeof(Design.DataSourceFieldsEditor),typeof(System.Drawing.Design.UITypeEditor)),
		 TypeConverter(typeof(Design.DataSourceFieldsConverter)),
		 DefaultValue("")]
		public string DisplayMember
		{
			get { return dropDownList.DisplayMember; }
			set 
			{
				this.DropDownList.DisplayMember = value;
				UpdateText();
			}
		}

        /// <summary>
        /// Sets the data source and the data member of the drop down list.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="dataMember"></param>
        public void SetDataBinding(Object dataSource, string dataMember)
		{
			dropDownList.SetDataBinding(dataSource, dataMember);
			UpdateText();
		}

		/// <summary>
		/// Gets or sets the property of the data source from which to draw the value.
		/// </summary>
		[Editor(typeof(Design.DataSourceFieldsEditor),typeof(System.Drawing.Design.UITypeEditor)),
		 TypeConverter(typeof(Design.DataSourceFieldsConverter)),
		 Description("Specifies the property of the data source from which to draw the value."), 
		 DefaultValue("")]
		public string ValueMember
		{
			get { return dropDownList.ValueMember; }
			set 
			{
				this.DropDownList.ValueMember = value;
				UpdateText();
			}
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnImageListChanged(EventArgs e)
		{
			base.OnImageListChanged (e);
			this.DropDownList.ExternalImageList = this.ImageList;
			UpdateText();
		}

		/// <summary>
		/// This method is internal and should not be used from code.
		/// </summary>
		public override void Refresh()
		{
			dropDownList.Refresh();
			UpdateText();
		}

		private event System.EventHandler DropDownEvent;

        /// <summary>
        /// Event fired when the drop down list is shown
        /// </summary>
        [Description("Event fired when the drop down list is shown")]
		public event System.EventHandler DropDown
		{
			add
			{
				DropDownEvent = (EventHandler) Delegate.Combine(DropDownEvent, value);
			}
			remove
			{
				DropDownEvent = (EventHandler) Delegate.Remove(DropDownEvent, value);
			}
		}

        /// <summary>
        /// Raises the DropDown event.
        /// </summary>
        /// <param name="e">The EventArgs object that contains the event data.</param>
        protected virtual void OnDropDown(EventArgs e)
		{
			if (DropDownEvent != null)
				DropDownEvent(this, e);
		}

		private event System.EventHandler CloseUpEvent;

        /// <summary>
        /// Event fired when the drop down list is closed
        /// </summary>
        [Description("Event fired when the drop down list is closed")]
		public event System.EventHandler CloseUp
		{
			add
			{
				CloseUpEvent = (EventHandler) Delegate.Combine(CloseUpEvent, value);
			}
			remove
			{
				CloseUpEvent = (EventHandler) Delegate.Remove(CloseUpEvent, value);
			}
		}

        /// <summary>
        /// Raises the CloseUp event.
        /// </summary>
        /// <param name="e">The EventArgs object that contains the event data.</param>
        protected virtual void OnCloseUp(EventArgs e)
		{
			if (CloseUpEvent != null)
				CloseUpEvent(this, e);
		}

		private event ComboDropDownHideEventHandler DropDownHideEvent;

        /// <summary>
        /// Event fired when the drop down list is hidden
        /// </summary>
        [Description("Event fired when the drop down list is hidden")]
		public event ComboDropDownHideEventHandler DropDownHide
		{
			add
			{
				DropDownHideEvent = (ComboDropDownHideEventHandler) Delegate.Combine(DropDownHideEvent, value);
			}
			remove
			{
				DropDownHideEvent = (ComboDropDownHideEventHandler) Delegate.Remove(DropDownHideEvent, value);
			}
		}

        /// <summary>
        /// Raises the DropDownHide event.
        /// </summary>
        /// <param name="e">The ComboDropDownHideEventArgs object that contains the event data.</param>
        protected virtual void OnDropDownHide(ComboDropDownHideEventArgs e)
		{
			if (DropDownHideEvent != null)
                DropDownHideEvent(this, e);
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            if (!this.ContainsFocus)
            {
                base.OnLostFocus(e);
                DroppedDown = false;
            }
        }

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
		public GridEXLayout DesignTimeLayout
		{
			get
			{
				if (dropDownList != null)
					return (dropDownList.SaveLayout());

				return null;
			}
			set
			{
				if (dropDownList != null) dropDownList.ApplyLayout(value);
			}
		}
		
		public bool ShouldSerializeDesignTimeLayout()
		{
			return dropDownList != null && dropDownList.ShouldSerializeDesignTimeLayout();
		}

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="msg"></param>
        protected override void WndProc(ref Message msg)
        {
            if (msg.Msg == 0x20a)
            {
                int i = unchecked((int)(long)msg.WParam) >> 16;
                OnMouseWheelEvent(i);
            }
            else
                base.WndProc(ref msg);
        }

        private void OnMouseWheelEvent(int delta)
        {
            Point cur = Cursor.Position;
            cur = this.PointToClient(cur);
            MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, cur.X, cur.Y, delta);
            this.OnMouseWheel(e);
        }

        /// <summary>
        /// This method is internal and should not be used from code.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (DroppedDown)
            {
                if (dropDownList != null)
                {
                    dropDownList.OnMouseWheel(e.Delta);
                }
            }
            else
            {
                if (e.Delta < 0)
                    PerformIncrement();
                else
                    PerformDecrement();
            }
        }

		/// <summary>
		/// Represents the selected item within the combo control.
		/// </summary>
		[Browsable(false)]
		public object SelectedItem
		{
			set
			{
				GridEXRow row = dropDownList.GetRow(value);
				if (row == null) return;
				object dataRow = row.DataRow;

				object itemValue = dropDownList.FindValue(dataRow);

				if (itemValue != null) Value = itemValue;
			}
			get
			{
				return dropDownList.FindItem(customValue);
			}
		}

		/// <summary>
		/// Represents the zero-based index of the currently selected item in a ComboBox.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			set
			{
				GridEXRow row = null;

				if (value >= 0) row = dropDownList.GetRow(value);
				if(row != null)
				{
					object item = row.DataRow;
					object itemValue = dropDownList.FindValue(item);

					if (itemValue != null) Value = itemValue;
				}
				else
					this.Value = null;
			}
			get
			{
				object item = SelectedItem;
				if (item != null)
				{
					GridEXRow row = dropDownList.GetRow(item);
					if (row != null)
						return row.Position;
				}
				return -1;
			}
		}
	}
}
