namespace Janus.Windows.GridEX.EditControls
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Threading;
	using System.Windows.Forms;

	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.Internal;
	using Janus.Data;
	using FilterEditType = Janus.Windows.GridEX.FilterEditType;

	[ToolboxItem(false)]
	internal partial class CellEditorContainer : ContainerControl, IJanusContainer
	{
		private GridEXColumn column;
		private CellEditor editControl;
		private ControlStyle style;
		private object value;
		private bool _filterMode;
		private bool isFilterCell;
		private EventHandler noFocusChange;
		private EventHandler noValueChanged;
		private EditControlTextChangedEventHandler noTextChanged;
		private Rectangle controlBounds = Rectangle.Empty;
		private Rectangle oldBounds = Rectangle.Empty;
		private ContainerControlAccessibleObject containerControlAccessibleObject;

		public CellEditorContainer()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			CausesValidation = false;
			this.Visible = false;
		}

		internal bool FilterMode
		{
			get
			{
				return _filterMode;
			}

			set
			{
				if (_filterMode != value)
				{
					_filterMode = value;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ActiveControl = null;
			}

			base.Dispose(disposing);
		}

		internal void OnDropDownMouseDown()
		{
			if (editControl != null)
			{
				editControl.OnDropDownButtonMouseDown();
			}
		}

		internal void OnUpDownClick(int button)
		{
			if (editControl != null)
			{
				editControl.OnUpDownButtonClick(button);
			}
		}

		internal GridEXColumn Column
		{
			get
			{
				if (editControl != null)
				{
					return editControl.Column;
				}

				return null;
			}
		}

		internal void OnUpDownMouseUp()
		{
			if (editControl != null)
			{
				editControl.OnButtonMouseUp();
			}
		}

		internal Control DropControl
		{
			get
			{
				if (editControl != null)
				{
					return editControl.DropControl;
				}

				return null;
			}
		}

		internal void SuspendUpDownRepeater()
		{
			if (editControl != null)
			{
				editControl.SuspendUpDownRepeater();
			}
		}

		internal void ResumeUpDownRepeater()
		{
			if (editControl != null)
			{
				editControl.ResumeUpDownRepeater();
			}
		}

		internal void DropList()
		{
			if (editControl != null)
			{
				editControl.DropList();
			}
		}

		internal void InitEdit(char editChar)
		{
			if (editControl != null)
			{
				editControl.InitEdit(editChar);
			}
		}

		internal ControlStyle ControlStyle
		{
			get
			{
				return this.style;
			}

			set
			{
				if (this.style != value)
				{
					style = value;
					if (editControl != null)
					{
						editControl.ControlStyle = style;
					}
				}
			}
		}

		internal void StartEdit(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, Image image, bool capture, Control ownerControl)
		{
			isFilterCell = false;
			switch (column.EditType)
			{
				case EditType.TextBox:
					this.editControl = new TextCellEditor(this);
					break;

				case EditType.Combo:
				case EditType.DropDownList:
					if (column.MultipleValues)
					{
						this.editControl = new MultipleValuesCellEditor(this);
					}
					else
					{
						this.editControl = new TextCellEditor(this);
					}
					break;
				case EditType.CheckBox:
					this.editControl = new CheckBoxCellEditor(this);
					break;
				case EditType.CalendarDropDown:
				case EditType.CalendarCombo:
					this.editControl = new CalendarCellEditor(this);
					break;
				case EditType.IntegerUpDown:
				case EditType.IntegerUpDownCombo:
					this.editControl = new IntegerUpDownEditControl(this);
					break;
				case EditType.ValueListUpDown:
				case EditType.ValueListUpDownCombo:
					this.editControl = new ValueListUpDownCellEditor(this);
					break;
				case EditType.MultiColumnCombo:
				case EditType.MultiColumnDropDown:
					if (column.MultipleValues)
					{
						this.editControl = new MultipleValuesCellEditor(this);
					}
					else
					{
						this.editControl = new DropDownCellEditor(this);
					}

					break;
				case EditType.Custom:
					this.editControl = new CustomCellEditor(this, ownerControl);
					break;
			}

			if (this.editControl != null)
			{
				this.UseThemes = (grid.ThemedAreas & ThemedArea.EditControls) != 0;
				this.SelectionStart = value;
				this.column = column;
				editControl.EditType = column.EditType;
				editControl.ControlStyle = ControlStyle;
				editControl.StartEdit(grid, column, style, value, image, capture, ownerControl, false);
				if (EditControl != null)
				{
					EditControl.Parent = this;
				}

				RegisterEditControl();
				this.HighlightText = false;
				this.RefreshBorderStyle();
			}

			if (EditControl != null && this.ContainsFocus)
			{
				this.EditControl.Focus();
			}
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}

		internal void SetComboVirtualWidth(int newWidth)
		{
			if (editControl != null)
			{
				editControl.SetComboVirtualWidth(newWidth);
			}
		}

		internal void ToggleCheckBoxValue()
		{
			if (editControl != null)
			{
				editControl.ToggleCheckBoxValue();
			}
		}

		internal object Value
		{
			get
			{
				if (editControl != null)
				{
					return this.editControl.Value;
				}

				return null;
			}

			set
			{
				if (editControl != null)
				{
					this.editControl.Value = value;
				}
			}
		}

		internal static EditType GetFilterEditType(GridEXColumn column)
		{
			EditType newEditType;
			switch (column.FilterEditType)
			{
				case FilterEditType.CalendarCombo:
					newEditType = EditType.CalendarCombo;
					break;
				case FilterEditType.CalendarDropDown:
					newEditType = EditType.CalendarDropDown;
					break;
				case FilterEditType.CheckBox:
					newEditType = EditType.CheckBox;
					break;
				case FilterEditType.Combo:
					newEditType = EditType.Combo;
					break;
				case FilterEditType.DropDownList:
					newEditType = EditType.DropDownList;
					break;
				case FilterEditType.TextBox:
					newEditType = EditType.TextBox;
					break;
				case FilterEditType.NoEdit:
					newEditType = EditType.NoEdit;
					break;
				case FilterEditType.Custom:
					newEditType = EditType.Custom;
					break;
				default:
					if (column.EditType == EditType.NoEdit)
					{
						return EditType.NoEdit;
					}
					newEditType = column.EditType;
					break;
			}

			return newEditType;
		}

		// The text a filter cell's text editor starts with for a value of a column that is not text: the value in
		// the column's format string (the current culture's format without one).
		internal static object FormatFilterValue(GridEXColumn column, object value)
		{
			if (value == null || value == DBNull.Value || value is string)
			{
				return value;
			}
			IFormattable formattable = value as IFormattable;
			if (formattable != null && !string.IsNullOrEmpty(column.FormatString))
			{
				return formattable.ToString(column.FormatString, System.Globalization.CultureInfo.CurrentCulture);
			}
			return Convert.ToString(value, System.Globalization.CultureInfo.CurrentCulture);
		}

		internal void StartEditFilterBar(GridEX grid, GridEXColumn column, GridEXFormatStyle style, object value, FilterMode filterMode, bool capture, Control ownerControl)
		{
			this.isFilterCell = true;
			EditType filterEditType = GetFilterEditType(column);
			GridEXValueListItem valueListItem;
			switch (filterEditType)
			{
				case EditType.NoEdit:
					return;
				case EditType.TextBox:
					this.editControl = new TextCellEditor(this);
					break;
				case EditType.Combo:
				case EditType.DropDownList:
					if (column.MultipleValues)
					{
						this.editControl = new MultipleValuesCellEditor(this);
					}
					else
					{
						this.editControl = new TextCellEditor(this);
						if (column.CompareTarget == ColumnCompareTarget.Value &&
							column.DataTypeCode != TypeCode.String)
						{
							if (!column.HasValueList && column.DropDown == null)
							{
								value = FormatFilterValue(column, value);
							}
						}
						else
						{
							if (column.CompareTarget == ColumnCompareTarget.Text &&
								filterEditType == EditType.DropDownList &&
								column.HasValueList &&
								value is string)
							{
								try
								{
									valueListItem = column.ValueList[(string)value];
									if (valueListItem != null)
									{
										value = valueListItem.Value;
									}
								}
								catch
								{
								}
							}
						}
					}
					break;
				case EditType.CheckBox:
					this.editControl = new CheckBoxCellEditor(this);
					break;
				case EditType.CalendarDropDown:
				case EditType.CalendarCombo:
					this.editControl = new CalendarCellEditor(this);
					break;
				case EditType.IntegerUpDown:
				case EditType.IntegerUpDownCombo:
					this.editControl = new IntegerUpDownEditControl(this);
					break;
				case EditType.ValueListUpDown:
				case EditType.ValueListUpDownCombo:
					this.editControl = new ValueListUpDownCellEditor(this);
					break;
				case EditType.MultiColumnCombo:
				case EditType.MultiColumnDropDown:
					if (column.MultipleValues)
					{
						this.editControl = new MultipleValuesCellEditor(this);
					}
					else
					{
						this.editControl = new DropDownCellEditor(this);
					}

					break;
				case EditType.Custom:
					this.editControl = new CustomCellEditor(this, ownerControl);
					break;
			}

			if (this.editControl != null)
			{
				this.UseThemes = (grid.ThemedAreas & ThemedArea.EditControls) != 0;
				this.SelectionStart = value;

				this.column = column;

				editControl.EditType = filterEditType;

				editControl.ControlStyle = ControlStyle;

				editControl.StartEdit(grid, column, style, value, null, capture, ownerControl, true);
				if (EditControl != null)
				{
					EditControl.Parent = this;
				}

				RegisterEditControl();
				this.HighlightText = false;
				this.RefreshBorderStyle();
			}

			if (EditControl != null)
			{
				EditControl.Select();
			}
		}

		internal bool HighlightText
		{
			get
			{
				return editControl != null && editControl.HighlightText;
			}

			set
			{
				if (editControl != null)
				{
					editControl.HighlightText = value;
				}
			}
		}

		internal EditType EditType
		{
			get
			{
				if (editControl != null)
				{
					return editControl.EditType;
				}

				return EditType.NoEdit;
			}
		}

		internal object SelectionStart
		{
			get
			{
				return this.value;
			}

			set
			{
				this.value = value;
			}
		}

		internal MaskEdit GetMaskEdit()
		{
			if (editControl != null)
			{
				return editControl.GetMaskEdit();
			}

			return null;
		}

		internal Control EditControl
		{
			get
			{
				if (editControl != null)
				{
					return editControl.EditControl;
				}

				return null;
			}
		}

		internal bool NotInList
		{
			get
			{
				return editControl != null && editControl.NotInList;
			}
		}

		internal bool IsValid
		{
			get
			{
				return editControl == null || editControl.IsValid;
			}
		}

		public void AddFocusChangeHandler(EventHandler handler)
		{
			EventHandler handler1 = noFocusChange;
			EventHandler handler2;
			do
			{
				handler2 = handler1;
				EventHandler value = (EventHandler)System.Delegate.Combine(handler2, handler);
				handler1 = Interlocked.CompareExchange(ref noFocusChange, value, handler2);
			} while (handler1 != handler2);
		}

		public void RemoveFocusChangeHandler(EventHandler handler)
		{
			EventHandler handler1 = noFocusChange;
			EventHandler handler2;
			do
			{
				handler2 = handler1;
				EventHandler value = (EventHandler)System.Delegate.Remove(handler2, handler);
				handler1 = Interlocked.CompareExchange(ref noFocusChange, value, handler2);
			} while (handler1 != handler2);
		}

		public void AddValueChangedHandler(EventHandler handler)
		{
			EventHandler handler1 = noValueChanged;
			EventHandler handler2;
			do
			{
				handler2 = handler1;
				EventHandler value = (EventHandler)System.Delegate.Combine(handler2, handler);
				handler1 = Interlocked.CompareExchange(ref noValueChanged, value, handler2);
			} while (handler1 != handler2);
		}

		public void RemoveValueChangedHandler(EventHandler handler)
		{
			EventHandler handler1 = noValueChanged;
			EventHandler handler2;
			do
			{
				handler2 = handler1;
				EventHandler value = (EventHandler)System.Delegate.Remove(handler2, handler);
				handler1 = Interlocked.CompareExchange(ref noValueChanged, value, handler2);
			} while (handler1 != handler2);
		}

		public void AddTextChangedHandler(EditControlTextChangedEventHandler handler)
		{
			EditControlTextChangedEventHandler handler1 = noTextChanged;
			EditControlTextChangedEventHandler handler2;
			do
			{
				handler2 = handler1;
				EditControlTextChangedEventHandler value = (EditControlTextChangedEventHandler)System.Delegate.Combine(handler2, handler);
				handler1 = Interlocked.CompareExchange(ref noTextChanged, value, handler2);
			} while (handler1 != handler2);
		}

		public void RemoveTextChangedHandler(EditControlTextChangedEventHandler handler)
		{
			EditControlTextChangedEventHandler handler1 = noTextChanged;
			EditControlTextChangedEventHandler handler2;
			do
			{
				handler2 = handler1;
				EditControlTextChangedEventHandler value = (EditControlTextChangedEventHandler)System.Delegate.Remove(handler2, handler);
				handler1 = Interlocked.CompareExchange(ref noTextChanged, value, handler2);
			} while (handler1 != handler2);
		}

		private void RefreshBorderStyle()
		{
			this.oldBounds = this.controlBounds;
			if (EditControl != null)
			{
				if (this.oldBounds.Width > 0)
				{
					EditControl.Visible = true;
					EditControl.Bounds = this.oldBounds;
				}
				else
				{
					EditControl.Visible = false;
				}
			}

			this.Invalidate();
		}

		internal void SetBounds(Rectangle newBounds, Rectangle containerBounds)
		{
			if (containerBounds.Left > newBounds.Left || containerBounds.Right < newBounds.Right || containerBounds.Bottom < newBounds.Bottom || containerBounds.Top > newBounds.Top)
			{
				this.controlBounds = newBounds;
				if (containerBounds.Left > newBounds.Left)
				{
					this.controlBounds.X -= containerBounds.Left;
				}
				else
				{
					this.controlBounds.X = 0;
				}

				if (containerBounds.Top > newBounds.Top)
				{
					this.controlBounds.Y -= containerBounds.Top;
				}
				else
				{
					this.controlBounds.Y = 0;
				}

				newBounds = Rectangle.Intersect(containerBounds, newBounds);
				this.Bounds = newBounds;
				this.RefreshBorderStyle();
			}
			else
			{
				this.controlBounds = newBounds;
				this.controlBounds.Location = new Point(0, 0);
				this.Bounds = newBounds;
				this.RefreshBorderStyle();
			}
		}

		internal bool UseThemes
		{
			set
			{
				if (editControl != null)
				{
					editControl.UseThemes = value;
				}
			}
		}

		internal TextBox EditTextBox
		{
			get
			{
				if (editControl != null)
				{
					return editControl.EditTextBox;
				}

				return null;
			}
		}

		internal bool DroppedDown
		{
			get
			{
				return editControl != null && editControl.DroppedDown;
			}

			set
			{
				if (editControl != null)
				{
					editControl.DroppedDown = value;
				}
			}
		}

		internal void ReevaluateValue()
		{
			if (editControl != null)
			{
				editControl.ReevaluateValue();
			}
		}

		internal bool HandlesMouseWheel
		{
			get
			{
				return editControl != null && editControl.HandlesMouseWheel;
			}
		}

		internal bool OnMouseWheel(int delta)
		{
			return editControl != null && editControl.DoMouseWheel(delta);
		}

		internal void EndCustomEdit()
		{
			if (editControl != null)
			{
				editControl.EndCustomEdit();
			}
		}

		private void RegisterEditControl()
		{
			Control control = EditControl;
			if (control != null)
			{
				control.CausesValidation = false;
				control.GotFocus += new EventHandler(EditControl_GotFocus);
				control.LostFocus += new EventHandler(EditControl_LostFocus);
				control.MouseWheel += new MouseEventHandler(EditControl_MouseWheel);

				control.KeyPress += new KeyPressEventHandler(EditControl_KeyPress);
				control.KeyDown += new KeyEventHandler(EditControl_KeyDown);
				control.KeyUp += new KeyEventHandler(EditControl_KeyUp);

				control.MouseClick += new MouseEventHandler(EditControl_MouseClick);
				control.MouseDoubleClick += new MouseEventHandler(EditControl_MouseDoubleClick);
				control.MouseDown += new MouseEventHandler(EditControl_MouseDown);
				control.MouseMove += new MouseEventHandler(EditControl_MouseMove);
				control.MouseUp += new MouseEventHandler(EditControl_MouseUp);

				control.Click += new EventHandler(EditControl_Click);
				control.DoubleClick += new EventHandler(EditControl_DoubleClick);

				this.editControl.AddTextChangedHandler(new EditControlTextChangedEventHandler(this.OnTextChanged));
				this.editControl.AddValueChangedHandler(new EventHandler(OnValueChanged));
				this.editControl.AddFocusChangeHandler(new EventHandler(this.OnFocusChange));
				this.editControl.DropDownHide += new EditorDropDownHideEventHandler(this.OnEditorDropDownHide);
			}
		}

		private void UnregisterEditControl()
		{
			Control control = EditControl;
			if (control != null)
			{
				control.GotFocus -= new EventHandler(EditControl_GotFocus);
				control.LostFocus -= new EventHandler(EditControl_LostFocus);
				control.MouseWheel -= new MouseEventHandler(EditControl_MouseWheel);

				control.KeyPress -= new KeyPressEventHandler(EditControl_KeyPress);
				control.KeyDown -= new KeyEventHandler(EditControl_KeyDown);
				control.KeyUp -= new KeyEventHandler(EditControl_KeyUp);

				control.MouseClick -= new MouseEventHandler(EditControl_MouseClick);
				control.MouseDoubleClick -= new MouseEventHandler(EditControl_MouseDoubleClick);
				control.MouseDown -= new MouseEventHandler(EditControl_MouseDown);
				control.MouseMove -= new MouseEventHandler(EditControl_MouseMove);
				control.MouseUp -= new MouseEventHandler(EditControl_MouseUp);

				control.Click -= new EventHandler(EditControl_Click);
				control.DoubleClick -= new EventHandler(EditControl_DoubleClick);

				this.editControl.RemoveTextChangedHandler(new EditControlTextChangedEventHandler(this.OnTextChanged));
				this.editControl.RemoveValueChangedHandler(new EventHandler(OnValueChanged));
				this.editControl.RemoveFocusChangeHandler(new EventHandler(this.OnFocusChange));
				this.editControl.DropDownHide -= new EditorDropDownHideEventHandler(this.OnEditorDropDownHide);
			}
		}

		private void OnFocusChange(object sender, System.EventArgs e)
		{
			if (noFocusChange != null)
			{
				noFocusChange(this, e);
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			if (EditControl == null)
			{
				base.OnLostFocus(e);
			}

			base.OnLeave(e);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			IJanusContainer ctl = JNSCK.FindJanusContainer(this);
			if (ctl != null && ctl.PreProcessDialogKey(keyData))
			{
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		private void EditControl_KeyDown(object sender, KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		private void EditControl_KeyUp(object sender, KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private void EditControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
		}

		private void EditControl_MouseDown(object sender, MouseEventArgs e)
		{
			base.OnMouseDown(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void EditControl_MouseClick(object sender, MouseEventArgs e)
		{
			base.OnMouseClick(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void EditControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			base.OnMouseDoubleClick(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void EditControl_MouseUp(object sender, MouseEventArgs e)
		{
			base.OnMouseUp(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void EditControl_MouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void EditControl_Click(object sender, EventArgs e)
		{
			base.OnClick(e);
		}

		private void EditControl_DoubleClick(object sender, EventArgs e)
		{
			base.OnDoubleClick(e);
		}

		private void EditControl_MouseWheel(object sender, MouseEventArgs e)
		{
			base.OnMouseWheel(e);
		}

		private void EditControl_GotFocus(object sender, EventArgs e)
		{
			base.OnGotFocus(e);
		}

		private void EditControl_LostFocus(object sender, EventArgs e)
		{
			base.OnLostFocus(e);
		}

		private void OnTextChanged(object sender, EditorDropDownHideEventArgs e)
		{
			if (noTextChanged != null)
			{
				noTextChanged(this, e);
			}
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			if (noValueChanged != null)
			{
				noValueChanged(this, e);
			}

			if (isFilterCell)
			{
				if (column.FilterEditType == FilterEditType.Combo ||
					column.FilterEditType == FilterEditType.DropDownList)
				{
					if (column.ValueList != null)
					{
						this.editControl.EditValueList = column.ValueList;
					}
					else
					{
						this.editControl.EditValueList = column.ValueList;
					}
				}
			}
			else
			{
				TextCellEditor codeBox = this.editControl as TextCellEditor;
				if (codeBox != null)
				{
					if (column.ValueList != null)
					{
						codeBox.EditValueList = column.ValueList;
					}
					else
					{
						codeBox.EditValueList = column.ValueList;
					}
				}
				else
				{
					DropDownCellEditor multiComboBox = this.editControl as DropDownCellEditor;
					if (multiComboBox != null)
					{
						multiComboBox.EditDropDown = column.DropDown;
					}
				}
			}
		}

		internal static Color GetBackColor(GridEX grid, GridEXFormatStyle style)
		{
			if (style.BackColor == Color.Empty)
			{
				return grid.BackColor;
			}

			return style.BackColor;
		}

		internal static Color GetForeColor(GridEX grid, GridEXFormatStyle style)
		{
			if (style.ForeColor == Color.Empty)
			{
				return grid.ForeColor;
			}

			return style.ForeColor;
		}

		internal static Font GetFont(GridEX grid, GridEXFormatStyle style)
		{
			return (Font)style.GetFont(grid.Font).Clone();
		}

		internal void Destroy()
		{
			if (editControl != null)
			{
				UnregisterEditControl();
				editControl.Destroy();
				editControl = null;
			}
		}

		private bool PreProcessDialogKey(Keys keyData)
		{
			IJanusContainer ctl = JNSCK.FindJanusContainer(this);
			return ctl != null && ctl.PreProcessDialogKey(keyData);
		}

		bool IJanusContainer.PreProcessDialogKey(Keys keyData)
		{
			return this.PreProcessDialogKey(keyData);
		}

		internal void NotifyParentItemChanged()
		{
			if (this.containerControlAccessibleObject != null)
			{
				this.containerControlAccessibleObject.NotifyClients(AccessibleEvents.ParentChange);
			}
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
			if (this.containerControlAccessibleObject == null)
			{
				this.containerControlAccessibleObject = new ContainerControlAccessibleObject(this);
			}

			return this.containerControlAccessibleObject;
		}

		internal class ContainerControlAccessibleObject : Control.ControlAccessibleObject
		{
			internal ContainerControlAccessibleObject(CellEditorContainer owner) : base(owner)
			{
			}

			public override AccessibleObject Parent
			{
				get
				{
					CellEditorContainer myOwner = (CellEditorContainer)this.Owner;
					GridEX grid = myOwner.Parent as GridEX;
					if (grid != null)
					{
						return grid.AccessibilityObject;
					}

					return null;
				}
			}

			public override AccessibleRole Role
			{
				get
				{
					CellEditorContainer owner = (CellEditorContainer)this.Owner;

					switch (owner.EditType)
					{
						case EditType.NoEdit:
							return AccessibleRole.StaticText;

						case EditType.CheckBox:
							return AccessibleRole.CheckButton;

						default:
							return AccessibleRole.Text;
					}
				}
			}

			public override string Value
			{
				get
				{
					CellEditorContainer owner = (CellEditorContainer)this.Owner;

					return "" + owner.Value;
				}
			}

			public override int GetChildCount()
			{
				return 0;
			}

			public override string Name
			{
				get
				{
					return "Janus GridEX in-place editing control";
				}
			}
		}
	}
}
