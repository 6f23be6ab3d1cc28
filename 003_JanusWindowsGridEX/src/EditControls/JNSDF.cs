/*
 * Hidden, double-buffered container that hosts the editor for one grid cell or one filter-bar
 * cell. Each StartEdit overload picks an editor container from the edit type and the column's
 * MultipleValues flag. It then hands that container the themes, value, column, edit type and
 * style, and starts it. Next it makes the container's edit control a child, wires the control's
 * events, and sizes it from the rectangles kept by SetEditBounds. Most other members forward to
 * the current container and return a neutral default when there is none. DetachEditContainer
 * unhooks the events and destroys the container, so every forwarder becomes a no-op until the next
 * StartEdit.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;
using Janus.Windows.GridEX.EditControls.Calendar;
using Janus.Windows.GridEX.Internal;
using Janus.Data;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// ToolboxItem(false) keeps this class out of the designer toolbox. IJanusContainer lets dialog
	/// keys be passed up through the chain of Janus containers.
	/// </summary>
	[ToolboxItem(false)]
	internal class JNSDF : ContainerControl, IJanusContainer
	{
		/// <summary>
		/// Column from the last StartEdit. OnCalendarCurrentDateChanged reads it to refresh the
		/// editor's value list or drop-down.
		/// </summary>
		private GridEXColumn editColumn = null;
		/// <summary>
		/// Editor chosen by StartEdit. It is null before the first edit and after
		/// DetachEditContainer, which is why nearly every member tests it first.
		/// </summary>
		private JNSD editControlContainer = null;
		/// <summary>
		/// Kept here so it can be pushed to each new container in StartEdit, not only when the
		/// property changes.
		/// </summary>
		private ControlStyle controlStyle;
		private object initialEditValue;
		private bool autoHide = false;
		/// <summary>
		/// True after the filter-row overload of StartEdit and false after the cell overload. It
		/// selects the branch taken in OnCalendarCurrentDateChanged.
		/// </summary>
		private bool isFilterBarEditing = false;
		/// <summary>
		/// Backing delegates for the LostFocus, ValueChanged and KeyDown events declared below.
		/// Each is raised with this control as sender.
		/// </summary>
		private event EventHandler edit_LostFocus = null;
	    private event EventHandler CalendarCurrentDateChanged = null;
	    private event JNSEL keyDown = null;
		/// <summary>
		/// Copy of clippingRect as last applied to the edit control.
		/// </summary>
		private Rectangle editBounds;
		/// <summary>
		/// Rectangle for the edit control in this control's own coordinates. SetEditBounds computes
		/// it and may give it a negative origin when the cell is partly scrolled out of view.
		/// </summary>
		private Rectangle clippingRect;
		private JNSDF.EditorAccessibleObject accessibilityObject;
		/// <summary>
		/// Paints itself with double buffering and starts hidden. CausesValidation is false, so
		/// moving focus into this control does not raise Validating on the control losing focus.
		/// </summary>
		public JNSDF()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);			
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			this.CausesValidation = false;
			this.Visible = false;
		}

        /// <summary>
        /// Plain stored flag. Setting it has no other effect.
        /// </summary>
        internal bool AutoHide
		{
			get { return this.autoHide; }
			set
			{
				if (this.autoHide != value)
					this.autoHide = value;
			}
		}

		/// <summary>
		/// Clears ActiveControl before base disposal so the container no longer refers to a child
		/// that is being disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ActiveControl = null;
			}
			base.Dispose(disposing);	
		}

		/// <summary>
		/// Like the forwarders below, this does nothing while no editor container exists.
		/// </summary>
		internal void TryDropList()
		{
			if (this.editControlContainer != null)
				this.editControlContainer.OnDropDownButtonMouseDown();
		}

		/// <summary>
		/// The direction is passed through unchanged. Its meaning is set by the container.
		/// </summary>
		internal void UpDownButtonClick(int direction)
		{
			if (this.editControlContainer != null)
				this.editControlContainer.OnUpDownButtonClick(direction);
		}

		/// <summary>
		/// Reads the container's own EditColumn rather than the editColumn field, and returns null
		/// when no edit is active.
		/// </summary>
		internal GridEXColumn EditColumn
		{
			get
			{
				if (this.editControlContainer != null)
					return this.editControlContainer.EditColumn;
				return null;
			}
		}

		internal void TryMouseUp()
		{
			if (this.editControlContainer != null)
				this.editControlContainer.OnButtonMouseUp();
		}

		internal Control DropControl
		{
			get
			{
				if (this.editControlContainer != null)
					return this.editControlContainer.DropControl;
				return null;
			}
		}

        /// <summary>
        /// Suspend and resume are meant as a pair around work that must not be interrupted by the
        /// up-down repeat.
        /// </summary>
        internal void SuspendUpDownRepeater()
        {
            if (this.editControlContainer != null)
                this.editControlContainer.SuspendUpDownRepeater();
        }

        internal void ResumeUpDownRepeater()
        {
            if (this.editControlContainer != null)
                this.editControlContainer.ResumeUpDownRepeater();
        }

        internal void DropList()
        {
            if (this.editControlContainer != null)
                this.editControlContainer.DropList();
        }

        /// <summary>
        /// Hands the character that started the edit to the current container.
        /// </summary>
        internal void InitEdit(char startKey)
        {
            if (this.editControlContainer != null)
                this.editControlContainer.InitEdit(startKey);
        }

        /// <summary>
        /// The setter forwards to the container only when the value actually changes. StartEdit
        /// pushes the stored value to each new container anyway.
        /// </summary>
        internal ControlStyle ControlStyle
		{
			get { return this.controlStyle; }
			set
			{
				if (this.controlStyle != value)
				{
					this.controlStyle = value;

					if (this.editControlContainer != null)
						this.editControlContainer.SetControlStyle(this.controlStyle);
				}
			}
		}

		/// <summary>
		/// Starts editing a data cell. The editor is chosen by cell.EditType, not the column's
		/// EditType. An edit type with no case here, such as NoEdit, creates nothing and leaves
		/// editControlContainer as it was.
		/// </summary>
		internal void StartEdit(GridEX gridEX, GridEXColumn column, GridEXCell cell, GridEXFormatStyle style, object value, Image rowSelector, bool isSelectedRow, Control editControl)
		{
			this.isFilterBarEditing = false;

            switch (cell.EditType)
			{
				case EditType.TextBox:
                    this.editControlContainer = new JNSEX(this);
					break;

				// A single-value Combo or DropDownList uses the text-box editor. A column with
				// MultipleValues uses the multi-value editor instead, and so do the multi-column
				// types.
				case EditType.Combo:
				case EditType.DropDownList:
					if (column.MultipleValues)
						this.editControlContainer = new JNSBZ(this);
					else
						this.editControlContainer = new JNSEX(this);
					break;

				case EditType.CheckBox:
                    this.editControlContainer = new JNSBI(this);
					break;

				case EditType.CalendarCombo:
				case EditType.CalendarDropDown:
                    this.editControlContainer = new JNSFD(this);
					break;

				case EditType.IntegerUpDown:
				case EditType.IntegerUpDownCombo:
                    this.editControlContainer = new JNSDS(this);
					break;

				case EditType.ValueListUpDown:
				case EditType.ValueListUpDownCombo:
                    this.editControlContainer = new JNSEM(this);
					break;

				case EditType.MultiColumnCombo:
				case EditType.MultiColumnDropDown:
					if (column.MultipleValues)
                        this.editControlContainer = new JNSBZ(this);
					else
                        this.editControlContainer = new JNSCH(this);
					break;

				// The custom editor wraps the control supplied by the caller.
				case EditType.Custom:
                    this.editControlContainer = new JNSE(this, editControl);
					break;
			}

			// Themes, initial value, column, edit type and style are all given to the container
			// before its StartEdit runs.
			if (this.editControlContainer != null)
			{
                // Themes are on only when ThemedAreas includes the EditControls flag. For example,
                // ThemedArea.None gives false.
                this.EnableThemes(!((gridEX.ThemedAreas & ThemedArea.EditControls) == ThemedArea.None));
				this.InitialEditValue = value;
                this.editColumn = column;
                this.editControlContainer.EditType = cell.EditType;
                this.editControlContainer.SetControlStyle(this.ControlStyle);
                this.editControlContainer.StartEdit(gridEX, column, cell, style, value, rowSelector, isSelectedRow, editControl);
				// Parenting the edit control here makes its bounds relative to this control, which
				// is what UpdateEditBounds assumes.
				if (this.EditControl != null)
					this.EditControl.Parent = this;
				AttachEditControlEvents();
				// Each new edit begins with mouse-up handling after edit turned off.
				this.HandleMouseUpAfterEdit = false;
                // Applies the clippingRect from the most recent SetEditBounds. If none has been
                // set, its width is 0 and the edit control is hidden.
                UpdateEditBounds();
            }
        }

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged (e);
		}

		/// <summary>
		/// Internal overload taking a raw delta. It is separate from
		/// Control.OnMouseWheel(MouseEventArgs), which SubEdit_MouseWheel calls, and it passes the
		/// delta to SetComboVirtualWidth.
		/// </summary>
		internal void OnMouseWheel(int delta)
		{
			if (this.editControlContainer != null)
				this.editControlContainer.SetComboVirtualWidth(delta);
		}

		internal void ToggleCheckBoxValue()
		{
			if (this.editControlContainer != null)
				this.editControlContainer.ToggleCheckBoxValue();
		}

		internal void SetTextValue(string text)
		{
			if (this.editControlContainer != null)
				this.editControlContainer.SetTextValue(text);
		}

		/// <summary>
		/// Reads null and ignores writes when no editor exists.
		/// </summary>
		internal object EditControlValue
		{
			get
			{
				if (this.editControlContainer != null)
					return this.editControlContainer.Value;
				else
					return null;
			}
			set
			{
				if (this.editControlContainer != null)
					this.editControlContainer.Value = value;
			}
		}

		/// <summary>
		/// Maps each of the eight listed FilterEditType values to the EditType of the same name.
		/// Any other value falls back to column.EditType, or to NoEdit when that is the enum
		/// default. For example, FilterEditType.Combo gives EditType.Combo, and an unlisted filter
		/// type on an IntegerUpDown column gives IntegerUpDown.
		/// </summary>
		internal static EditType GetFilterEditType(GridEXColumn column)
		{
			switch (column.FilterEditType)
			{
				case FilterEditType.CalendarCombo: return EditType.CalendarCombo;
				case FilterEditType.CalendarDropDown: return EditType.CalendarDropDown;
                case FilterEditType.CheckBox: return EditType.CheckBox;
				case FilterEditType.Combo: return EditType.Combo;
				case FilterEditType.DropDownList: return EditType.DropDownList;
				case FilterEditType.TextBox: return EditType.TextBox;
                case FilterEditType.NoEdit: return EditType.NoEdit;
                case FilterEditType.Custom: return EditType.Custom;
			}
			if (column.EditType == default(EditType))
				return EditType.NoEdit;
			return column.EditType;
		}

		/// <summary>
		/// Starts editing the filter-row cell of a column. The edit type comes from
		/// GetFilterEditType, the cell passed on is gridEX.FilterRow.Cells[column], and there is no
		/// row-selector image. Unlike the cell overload, it ends by selecting the edit control.
		/// </summary>
		internal void StartEdit(GridEX gridEX, GridEXColumn column, GridEXFormatStyle style, object initializingControlValue, FilterMode filterMode, bool isSelectedColumn, Control editControl)
		{
			this.isFilterBarEditing = true;
			EditType filterEditType = GetFilterEditType(column);
            switch (filterEditType)
			{
                // NoEdit returns before any container is created. By then only isFilterBarEditing
                // has changed.
                case EditType.NoEdit:
                    return;
				case EditType.TextBox:
                    this.editControlContainer = new JNSEX(this);
					break;

				case EditType.Combo:
				case EditType.DropDownList:
					if (column.MultipleValues)
						this.editControlContainer = new JNSBZ(this);
					else
					{
                        this.editControlContainer = new JNSEX(this);

                        // For a single-value list filter, the initial value may be rewritten
                        // before editing. A non-string column compared with the default target,
                        // and with no value list or drop-down, gets the value as formatted text. A
                        // DropDownList that compares by Text with a value list turns a string
                        // caption into the matching item's Value.
                        if (column.CompareTarget == default(ColumnCompareTarget) && column.DataTypeCode != TypeCode.String)
                        {
                            if (!column.HasValueList && column.DropDown == null)
                                initializingControlValue = column.FormatValue(initializingControlValue, true);
                        }
                        else if (column.CompareTarget == ColumnCompareTarget.Text && filterEditType == EditType.DropDownList && column.HasValueList && initializingControlValue is string)
                        {
                            // If the lookup throws, the exception is swallowed and the original
                            // string stays as the initial value.
                            try
                            {
                                GridEXValueListItem valueListItem = column.ValueList[(string)initializingControlValue];
                                if (valueListItem != null)
                                    initializingControlValue = valueListItem.Value;
                            }
                            catch
                            {
                            }
                        }

                    }
					break;

				case EditType.CheckBox:
                    this.editControlContainer = new JNSBI(this);
					break;

                case EditType.CalendarCombo:
				case EditType.CalendarDropDown:
                    this.editControlContainer = new JNSFD(this);
					break;

				case EditType.IntegerUpDown:
				case EditType.IntegerUpDownCombo:
                    this.editControlContainer = new JNSDS(this);
					break;

				case EditType.ValueListUpDown:
				case EditType.ValueListUpDownCombo:
                    this.editControlContainer = new JNSEM(this);
					break;

				case EditType.MultiColumnCombo:
				case EditType.MultiColumnDropDown:
					if (column.MultipleValues)
                        this.editControlContainer = new JNSBZ(this);
					else
                        this.editControlContainer = new JNSCH(this);
					break;

				case EditType.Custom:
                    this.editControlContainer = new JNSE(this, editControl);
					break;
			}

			if (this.editControlContainer != null)
			{
                this.EnableThemes(!((gridEX.ThemedAreas & ThemedArea.EditControls) == ThemedArea.None));
                this.InitialEditValue = initializingControlValue;
                this.editColumn = column;
                // Gives the same result as filterEditType above.
                this.editControlContainer.EditType = GetFilterEditType(column);
                this.editControlContainer.SetControlStyle(this.ControlStyle);
                this.editControlContainer.StartEdit(gridEX, column, gridEX.FilterRow.Cells[column], style, initializingControlValue, null, isSelectedColumn, editControl);
				if (this.EditControl != null)
					this.EditControl.Parent = this;
				AttachEditControlEvents();
				this.HandleMouseUpAfterEdit = false;
                UpdateEditBounds();
			}

			// Runs only when an edit was set up, because the NoEdit case returned earlier.
			if (this.EditControl != null)
				this.EditControl.Select();
		}

		/// <summary>
		/// False when no editor exists.
		/// </summary>
		internal bool HandleKeyDownAfterEdit
		{
			get
			{
                return (this.editControlContainer != null && this.editControlContainer.HandleEditKeyDownAfterEdit);
			}
		}

		/// <summary>
		/// Write-only. It forwards to the container and does nothing without one.
		/// </summary>
		internal bool HandleMouseUpAfterEdit
		{
			set
			{
                if (this.editControlContainer != null)
                    this.editControlContainer.SetHandleMouseUpAfterEdit(value);
			}
		}

		/// <summary>
		/// NoEdit when no editor exists. The accessible Role below relies on this.
		/// </summary>
		internal EditType CurrentEditType
		{
			get
			{
                if (this.editControlContainer != null)
                    return this.editControlContainer.EditType;
				return EditType.NoEdit;
			}
		}

		/// <summary>
		/// For the filter bar this holds the value after the conversions in StartEdit, not
		/// necessarily the value the caller passed.
		/// </summary>
		internal object InitialEditValue
		{
			get { return this.initialEditValue; }
			set { this.initialEditValue = value; }
		}

        internal MaskEdit CurrentMaskEdit
        {
            get
            {
                if (this.editControlContainer != null)
                    return this.editControlContainer.GetMaskEdit();
                return null;
            }
        }

		internal Control EditControl
		{
			get
			{
                if (this.editControlContainer != null)
                    return this.editControlContainer.EditControl;
                return null;
			}
		}

		/// <summary>
		/// With no editor, NotInList is false and IsValid is true, so having no active edit never
		/// counts as invalid.
		/// </summary>
		internal bool NotInList
		{
			get
			{
                return this.editControlContainer != null && this.editControlContainer.NotInList;
			}
		}

		internal bool IsValid
		{
			get
			{
                return (this.editControlContainer != null ? this.editControlContainer.IsValid : true);
			}
		}

		/// <summary>
		/// Separate from Control.LostFocus. Handlers added here run only when the container reports
		/// focus loss through OnEditControlLostFocus. The add and remove loops combine the delegate
		/// and install it with CompareExchange, retrying if another thread changed the field in
		/// between.
		/// </summary>
		public event EventHandler LostFocus
		{
			add
			{
                EventHandler clicked1 = this.edit_LostFocus;
				EventHandler clicked2;
				do
				{
					clicked2 = clicked1;
					EventHandler clickedSum = (EventHandler)Delegate.Combine(clicked2, value);
                    // CompareExchange returns the value it found. When that equals clicked2, the
                    // swap succeeded and the loop ends.
                    clicked1 = System.Threading.Interlocked.CompareExchange(ref this.edit_LostFocus, clickedSum, clicked2);
				}
				while (clicked1 != clicked2);
			}
			remove
			{
                EventHandler clicked1 = this.edit_LostFocus;
				EventHandler clicked2;
				do
				{
					clicked2 = clicked1;
					EventHandler clickedSum = (EventHandler)Delegate.Remove(clicked2, value);
                    clicked1 = System.Threading.Interlocked.CompareExchange(ref this.edit_LostFocus, clickedSum, clicked2);
				}
				while (clicked1 != clicked2);
			}
		}

        /// <summary>
        /// Raised from OnCalendarCurrentDateChanged, which the container calls through the callback
        /// registered by SetOnValueChanged.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add
            {
                EventHandler clicked1 = this.CalendarCurrentDateChanged;
                EventHandler clicked2;
                do
                {
                    clicked2 = clicked1;
                    EventHandler clickedSum = (EventHandler)Delegate.Combine(clicked2, value);
                    clicked1 = System.Threading.Interlocked.CompareExchange(ref this.CalendarCurrentDateChanged, clickedSum, clicked2);
                }
                while (clicked1 != clicked2);
            }
            remove
            {
                EventHandler clicked1 = this.CalendarCurrentDateChanged;
                EventHandler clicked2;
                do
                {
                    clicked2 = clicked1;
                    EventHandler clickedSum = (EventHandler)Delegate.Remove(clicked2, value);
                    clicked1 = System.Threading.Interlocked.CompareExchange(ref this.CalendarCurrentDateChanged, clickedSum, clicked2);
                }
                while (clicked1 != clicked2);
            }
        }

		/// <summary>
		/// Separate from Control.KeyDown and uses the JNSEL delegate type. SubEdit_KeyDown raises
		/// the inherited KeyDown, while this one fires only from OnEditControlKeyDown.
		/// </summary>
		public event JNSEL KeyDown
		{
			add
			{
                JNSEL clicked1 = this.keyDown;
				JNSEL clicked2;
				do
				{
					clicked2 = clicked1;
					JNSEL clickedSum = (JNSEL)Delegate.Combine(clicked2, value);
                    clicked1 = System.Threading.Interlocked.CompareExchange(ref this.keyDown, clickedSum, clicked2);
				}
				while (clicked1 != clicked2);
			}
			remove
			{
                JNSEL clicked1 = this.keyDown;
				JNSEL clicked2;
				do
				{
					clicked2 = clicked1;
					JNSEL clickedSum = (JNSEL)Delegate.Remove(clicked2, value);
                    clicked1 = System.Threading.Interlocked.CompareExchange(ref this.keyDown, clickedSum, clicked2);
				}
				while (clicked1 != clicked2);
			}
		}

		/// <summary>
		/// The edit control is shown and sized only when the rectangle has positive width, and
		/// hidden otherwise. Either way this control is invalidated. For example, clippingRect
		/// (-20, 0, 100, 20) shows the control with its left 20 pixels outside this control's
		/// client area.
		/// </summary>
		private void UpdateEditBounds()
		{
			editBounds = clippingRect;
			if (EditControl != null)
			{
				if (editBounds.Width > 0)
				{
					EditControl.Visible = true;
					EditControl.Bounds = editBounds;
				}
				else
					EditControl.Visible = false;
			}
			Invalidate();
		}

		/// <summary>
		/// bounds is the cell rectangle and parentClipRectangle the visible area, both in the
		/// parent's coordinates. If the cell sticks out on any side, this control shrinks to the
		/// intersection while the edit control keeps full size and is shifted back. For example,
		/// bounds X = 10, width 100, and clip Left = 30 give clippingRect.X = -20 and this control
		/// at X = 30. The edit control then still starts at parent X 10.
		/// </summary>
		internal void SetEditBounds(Rectangle bounds, Rectangle parentClipRectangle)
		{
			if (parentClipRectangle.Left > bounds.Left || parentClipRectangle.Right < bounds.Right || parentClipRectangle.Bottom < bounds.Bottom || parentClipRectangle.Top > bounds.Top)
			{
				clippingRect = bounds;

				// Starts from bounds.Left and subtracts the clip's left edge, giving the negative
				// offset from the intersection's left edge. A side that is not clipped gets offset
				// 0.
				if (parentClipRectangle.Left > bounds.Left)
					clippingRect.X -= parentClipRectangle.Left;
				else
					clippingRect.X = 0;

				// Same rule vertically. Width and Height keep the full cell size.
				if (parentClipRectangle.Top > bounds.Top)
					clippingRect.Y -= parentClipRectangle.Top;
				else
					clippingRect.Y = 0;
				
				bounds = Rectangle.Intersect(parentClipRectangle, bounds);
				this.Bounds = bounds;
				UpdateEditBounds();
			}
			else
			{
				// Fully visible: this control takes the cell rectangle and the edit control fills
				// it from the origin.
				clippingRect = bounds;
				clippingRect.Location = new Point(0, 0);
				this.Bounds = bounds;
				UpdateEditBounds();
			}
		}

        internal void EnableThemes(bool value)
        {
            if (this.editControlContainer != null)
                this.editControlContainer.EnableThemes(value);
        }


        internal TextBox EditTextBox
        {
            get
            {
                if (this.editControlContainer != null)
                    return this.editControlContainer.EditTextBox;
                return null;
            }
        }

        /// <summary>
        /// False without an editor, and setting it then does nothing.
        /// </summary>
        internal bool DroppedDown
        {
            get
            {
                return (this.editControlContainer != null ? this.editControlContainer.DroppedDown : false);
            }
            set
            {
                if (this.editControlContainer != null)
                    this.editControlContainer.DroppedDown = value;
            }
        }

		internal void ReEvaluateEditValue()
		{
			if (this.editControlContainer != null)
				this.editControlContainer.ReevaluateValue();
		}

        internal bool HandlesMouseWheel
        {
            get { return this.editControlContainer != null && this.editControlContainer.HandlesMouseWheel; }
        }

        /// <summary>
        /// Returns false when no editor exists, which reports the wheel as not handled.
        /// </summary>
        internal bool DoMouseWheel(int delta)
        {
            return this.editControlContainer != null && this.editControlContainer.DoMouseWheel(delta);
        }

        internal void PerformCustomEditEnd()
        {
            if (this.editControlContainer != null)
                this.editControlContainer.EndCustomEdit();
        }

        /// <summary>
        /// Does nothing when the container has no edit control. In that case the container's
        /// key-down, lost-focus and value-changed callbacks are not registered either. The edit
        /// control's own CausesValidation is turned off so focus moving into it does not validate.
        /// </summary>
        private void AttachEditControlEvents()
        {
            Control editControl = EditControl;
            if (editControl != null)
            {
                editControl.CausesValidation = false;
                editControl.GotFocus += new EventHandler(SubEdit_GotFocus);
                editControl.LostFocus += new EventHandler(SubEdit_LostFocus);
                editControl.MouseWheel += new MouseEventHandler(SubEdit_MouseWheel);
                editControl.KeyPress += new KeyPressEventHandler(SubEdit_KeyPress);
                editControl.KeyDown += new KeyEventHandler(SubEdit_KeyDown);
                editControl.KeyUp += new KeyEventHandler(SubEdit_KeyUp);
                editControl.MouseClick += new MouseEventHandler(SubEdit_MouseClick);
                editControl.MouseDoubleClick += new MouseEventHandler(SubEdit_MouseDoubleClick);
                editControl.MouseDown += new MouseEventHandler(SubEdit_MouseDown);
                editControl.MouseMove += new MouseEventHandler(SubEdit_MouseMove);
                editControl.MouseUp += new MouseEventHandler(SubEdit_MouseUp);
                editControl.Click += new EventHandler(SubEdit_Click);
                editControl.DoubleClick += new EventHandler(SubEdit_DoubleClick);

                // Container-level callbacks, as distinct from the plain control events subscribed
                // above.
                this.editControlContainer.SetOnKeyDown(new JNSEL(OnEditControlKeyDown));
                this.editControlContainer.SetOnLostFocus(new EventHandler(OnEditControlLostFocus));
                this.editControlContainer.SetOnValueChanged(new EventHandler(OnCalendarCurrentDateChanged));
            }
        }

        /// <summary>
        /// Paired with OnHandleDestroyed, which makes its own JNSCV call before
        /// base.OnHandleDestroyed while the handle is still valid.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            JNSCV.SendMessage(Handle, "#32774", new System.IntPtr(1));
        }
        
        protected override void OnHandleDestroyed(EventArgs e)
        {
            JNSCV.PostMessage(Handle, "#32774");
            base.OnHandleDestroyed(e);
        }

		/// <summary>
		/// Removing with new delegate instances works because delegate equality compares target and
		/// method. This must run while the container still exists, since EditControl is reached
		/// through it.
		/// </summary>
		private void DetachEditControlEvents()
		{
			Control editControl = EditControl;
			if (editControl != null)
			{
				editControl.GotFocus -= new EventHandler(SubEdit_GotFocus);
				editControl.LostFocus -= new EventHandler(SubEdit_LostFocus);
				editControl.MouseWheel -= new MouseEventHandler(SubEdit_MouseWheel);
				editControl.KeyPress -= new KeyPressEventHandler(SubEdit_KeyPress);
				editControl.KeyDown -= new KeyEventHandler(SubEdit_KeyDown);
				editControl.KeyUp -= new KeyEventHandler(SubEdit_KeyUp);
				editControl.MouseClick -= new MouseEventHandler(SubEdit_MouseClick);
				editControl.MouseDoubleClick -= new MouseEventHandler(SubEdit_MouseDoubleClick);
				editControl.MouseDown -= new MouseEventHandler(SubEdit_MouseDown);
				editControl.MouseMove -= new MouseEventHandler(SubEdit_MouseMove);
				editControl.MouseUp -= new MouseEventHandler(SubEdit_MouseUp);
				editControl.Click -= new EventHandler(SubEdit_Click);
				editControl.DoubleClick -= new EventHandler(SubEdit_DoubleClick);

                this.editControlContainer.RemoveOnKeyDown(new JNSEL(OnEditControlKeyDown));
                this.editControlContainer.RemoveOnLostFocus(new EventHandler(OnEditControlLostFocus));
                this.editControlContainer.RemoveOnValueChanged(new EventHandler(OnCalendarCurrentDateChanged));
			}
		}

		private void OnEditControlLostFocus(object sender, EventArgs e)
		{
			if (this.edit_LostFocus != null)
				this.edit_LostFocus(this, e);
		}

		/// <summary>
		/// With no edit control, nothing forwards focus loss, so base.OnLostFocus is raised here
		/// when focus leaves. With one, SubEdit_LostFocus does it instead.
		/// </summary>
		protected override void OnLeave(EventArgs e)
		{
			if (EditControl == null)
			{
				base.OnLostFocus(e);
			}
			base.OnLeave (e);
		}

		/// <summary>
		/// The parent Janus container gets the key first. Returning true stops the normal
		/// dialog-key handling.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			IJanusContainer container = JNSCK.GetParentJanusContainer(this);
			if (container != null && container.PreProcessDialogKey(keyData))
				return true;
			return base.ProcessDialogKey(keyData);
		}

        /// <summary>
        /// Key, click and wheel arguments are passed on unchanged. The mouse handlers first pass
        /// the arguments through JNSCK.ChangeEventArgs with the sender and this control, and all of
        /// these re-raise the events as this control's own.
        /// </summary>
        private void SubEdit_KeyDown(object sender, KeyEventArgs e)
		{
            this.OnKeyDown(e);
		}

		private void SubEdit_KeyUp(object sender, KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private void SubEdit_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}

		private void SubEdit_MouseDown(object sender, MouseEventArgs e)
		{
			this.OnMouseDown(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void SubEdit_MouseClick(object sender, MouseEventArgs e)
		{
			this.OnMouseClick(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void SubEdit_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			this.OnMouseDoubleClick(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void SubEdit_MouseUp(object sender, MouseEventArgs e)
		{
			OnMouseUp(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void SubEdit_MouseMove(object sender, MouseEventArgs e)
		{
			OnMouseMove(JNSCK.ChangeEventArgs((Control)sender, this, e));
		}

		private void SubEdit_Click(object sender, EventArgs e)
		{
			OnClick(e);
		}

		private void SubEdit_DoubleClick(object sender, EventArgs e)
		{
			OnDoubleClick(e);
		}

		/// <summary>
		/// Calls the inherited OnMouseWheel(MouseEventArgs), not the internal int overload above.
		/// </summary>
		private void SubEdit_MouseWheel(object sender, MouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		private void SubEdit_GotFocus(object sender, EventArgs e)
		{
		    OnGotFocus(e);
		}
		/// <summary>
		/// Raises the inherited LostFocus, not the LostFocus event declared in this class.
		/// </summary>
		private void SubEdit_LostFocus(object sender, EventArgs e)
		{
		    base.OnLostFocus(e);
		}

        private void OnEditControlKeyDown(object sender, JNSEK e)
        {
            if (this.keyDown != null)
                this.keyDown(this, e);
        }

        /// <summary>
        /// Raises ValueChanged first, then reloads the editor's list source, so changes handlers
        /// made to the column reach the editor. In the filter bar, only Combo and DropDownList
        /// filters are refreshed, from ValueList or from cni() when it is null. For a cell, the
        /// text editor gets a value list and the multi-column editor gets the column's DropDown.
        /// Other editors are left alone.
        /// </summary>
        private void OnCalendarCurrentDateChanged(object sender, EventArgs e)
        {
            if (this.CalendarCurrentDateChanged != null)
                this.CalendarCurrentDateChanged(this, e);

            if (this.isFilterBarEditing)
            {
                if (this.editColumn.FilterEditType == FilterEditType.Combo ||
                    this.editColumn.FilterEditType == FilterEditType.DropDownList)
                {
                    if (this.editColumn.ValueList != null)
                        this.editControlContainer.EditValueList = this.editColumn.ValueList;
                    else
                        this.editControlContainer.EditValueList = this.editColumn.cni();
                }
            }
            else
            {
                if (this.editControlContainer is JNSEX)
                {
                    if (this.editColumn.ValueList != null)
                        this.editControlContainer.EditValueList = this.editColumn.ValueList;
                    else
                        this.editControlContainer.EditValueList = this.editControlContainer.EditColumn.ValueList;
                }
                else if (this.editControlContainer is JNSCH)
                {
                    this.editControlContainer.EditDropDown = this.editColumn.DropDown;
                }
            }
        }

		/// <summary>
		/// Color.Empty means the style sets no color, so the grid's color is used.
		/// </summary>
		internal static Color AppearanceToColor(GridEX gridEX, GridEXFormatStyle style)
		{
			if (style.BackColor == Color.Empty)
				return gridEX.BackColor;
			else
				return style.BackColor;
		}

		internal static Color AppearanceToForeColor(GridEX gridEX, GridEXFormatStyle style)
		{
			if (style.ForeColor == Color.Empty)
				return gridEX.ForeColor;
			else
				return style.ForeColor;
		}

		/// <summary>
		/// Returns a clone, so the caller gets a Font object of its own.
		/// </summary>
		internal static Font AppearanceToFont(GridEX gridEX, GridEXFormatStyle style)
		{
			return (Font)style.MergeFont(gridEX.Font).Clone();
		}

        /// <summary>
        /// Events are detached before Destroy because DetachEditControlEvents reaches the edit
        /// control through the container. Nulling the field afterwards turns the forwarders into
        /// no-ops and makes a second call harmless.
        /// </summary>
        internal void DetachEditContainer()
        {
            if (this.editControlContainer != null)
            {
                DetachEditControlEvents();
                this.editControlContainer.Destroy();
                this.editControlContainer = null;
            }
        }

	    bool IJanusContainer.PreProcessDialogKey(Keys keyData)
	    {
	        return PreProcessDialogKey(keyData);
	    }

	    /// <summary>
	    /// Never handles a key itself. It only passes the key up to its parent Janus container, and
	    /// returns false when there is none.
	    /// </summary>
	    private bool PreProcessDialogKey(Keys keyData)
	    {
	        IJanusContainer container = JNSCK.GetParentJanusContainer(this);
	        return (container != null && container.PreProcessDialogKey(keyData));
	    }

        /// <summary>
        /// Created on first request and reused afterwards.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            if (accessibilityObject == null)
            {
                accessibilityObject = new JNSDF.EditorAccessibleObject((JNSDF)this);
            }
            return accessibilityObject;
        }

        internal class EditorAccessibleObject : Control.ControlAccessibleObject
        {
            internal EditorAccessibleObject(JNSDF owner)
                : base((Control)owner)
            {
            }
            /// <summary>
            /// When hosted directly in a GridEX, returns the result of that grid's bW call,
            /// otherwise null.
            /// </summary>
            public override System.Windows.Forms.AccessibleObject Parent
            {
                get
                {
                    JNSDF cellEditor = (JNSDF)this.Owner;
                    GridEX grid = cellEditor.Parent as GridEX;
                    if (grid != null)
                        return grid.bW();
                    return null;
                }
            }
            /// <summary>
            /// NoEdit, which also means no editor, maps to StaticText, CheckBox maps to
            /// CheckButton, and every other type maps to Text.
            /// </summary>
            public override System.Windows.Forms.AccessibleRole Role
            {
                get
                {
                    JNSDF cellEditor = (JNSDF)this.Owner;
                    EditType editType = cellEditor.CurrentEditType;
                    switch (editType)
                    {
                        case EditType.NoEdit:
                            return System.Windows.Forms.AccessibleRole.StaticText;
                        case EditType.CheckBox:
                            return System.Windows.Forms.AccessibleRole.CheckButton;
                        default:
                            return System.Windows.Forms.AccessibleRole.Text;
                    }
                }
            }
            /// <summary>
            /// Appending string.Empty turns a null value into an empty string and anything else
            /// into its ToString text. Setting goes through SetTextValue.
            /// </summary>
            public override string Value
            {
                get
                {
                    JNSDF cellEditor = (JNSDF)this.Owner;
                    return cellEditor.EditControlValue + string.Empty;
                }
                set
                {
                    JNSDF cellEditor = (JNSDF)Owner;
                    cellEditor.SetTextValue(value);
                }
            }
            /// <summary>
            /// Exposes the edit control as the only child, or no children when no edit is active.
            /// GetChild accepts only index 0 and throws ArgumentOutOfRangeException otherwise.
            /// </summary>
            public override int GetChildCount()
            {
                JNSDF cellEditor = (JNSDF)this.Owner;
                if (cellEditor != null && cellEditor.editControlContainer != null && cellEditor.editControlContainer.EditControl != null)
                    return 1;
                else
                    return 0;
            }
            public override System.Windows.Forms.AccessibleObject GetChild(int index)
            {
                if (index == 0)
                {
                    JNSDF cellEditor = (JNSDF)this.Owner;
                    if (cellEditor != null && cellEditor.editControlContainer != null && cellEditor.editControlContainer.EditControl != null)
                        return cellEditor.editControlContainer.EditControl.AccessibilityObject;
                }

                throw new System.ArgumentOutOfRangeException();
            }
            /// <summary>
            /// Prefixes the grid's Name with no separator. For example, grid "gridEX1" and base
            /// name "City" give "gridEX1City".
            /// </summary>
            public override string Name
            {
                get
                {
                    GridEX grid = this.Owner.Parent as GridEX;
                    if (grid != null && !string.IsNullOrEmpty(grid.Name))
                        return grid.Name + base.Name;
                    return base.Name;
                }
            }
        }
    }
}
