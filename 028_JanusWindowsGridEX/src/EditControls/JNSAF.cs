/*
 * Combines an editable text field with a drop-down list of value-list items, and keeps three
 * pieces of state in step: the displayed Text, selectedItem, and convertedValue, which
 * SelectedValue returns. Text edits flow through SynchronizeFromText, and a pick from the list
 * flows back through OnDropHide into SelectedItem. Typed keys either autocomplete by prefix or, in
 * drop-down-list style, jump to an item starting with the typed character. InternalSetValue loads
 * a value with the initializing flag raised so the load is not reported as a change, and
 * ValueChanged reports later edits.
 */
using System;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JNSAF : JNSS
	{
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Items offered in the drop-down; while null, convertedValue simply follows Text.
        /// </summary>
        private GridEXValueListItemCollection listItems;
        /// <summary>
        /// Created once in the constructor and reused for every drop, so settings that must be
        /// current are copied onto it in DropListControl.
        /// </summary>
        private JNSAG listControl = null;
        private EventHandler selectedItemChanged;
        private bool autoComplete = true;
        /// <summary>
        /// Value reported by SelectedValue: the item's Value when the list replaces values,
        /// otherwise the displayed text.
        /// </summary>
        private object convertedValue;
        private bool valueChanged;		
        /// <summary>
        /// True only inside InternalSetValue, so a programmatic load neither marks valueChanged nor
        /// raises OnChange from SynchronizeFromText.
        /// </summary>
        private bool initializing;
        private GridEXValueListItem selectedItem = null;

		public JNSAF()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			listControl = CreateDropDown();
		}

		private JNSAG CreateDropDown()
		{
            // Demanding unmanaged-code permission decides the list type: if granted, the JNSAU
            // subclass is used, and if a SecurityException is thrown, the base JNSAG list is used.
            SecurityPermission permission = new SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
            try
            {
                permission.Demand();
                return CreateFullTrustEditControl();
            }
            catch (SecurityException)
            {
                return new JNSAG();
            }
		}

        private JNSAG CreateFullTrustEditControl()
        {
            return new JNSAU();
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();
			base.Dispose( disposing );
		}
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.BackColor = SystemColors.Control;
		}
		#endregion

        /// <summary>
        /// Reads and writes the drop-down list's font rather than this control's own font.
        /// </summary>
        public Font Font
        {
            get { return this.listControl.Font; }
            set { this.listControl.Font = value; }
        }

		protected override void DropListControl(bool setCapture)
		{
			base.DropListControl(setCapture);

			// The list is anchored to the control's client area grown by one pixel on each side,
			// converted to screen coordinates because the list is hosted in its own form;
			// AdjustSize uses this width as the minimum list width.
			Rectangle rect = ClientRectangle;
			rect.Inflate(1, 1);
			rect.Location = PointToScreen(rect.Location);

            // Display settings and the current selection are copied on every drop, so the list
            // reflects changes made while it was closed.
            this.listControl.ShowImages = this.showImages;
            this.listControl.ImageList = ImageList;
            this.listControl.SelectedItem = SelectedItem;
            this.listControl.ForeColor = this.listControl.ForeColor;
            this.listControl.BackColor = Style.WindowColor;
            this.listControl.SelectedStyle = SelectedFormatStyle;
            
            // ActiveDropControlStatus sets initDropSubscribed from the same unmanaged-code check;
            // when that check fails, OnManagedDrop is raised here before the list is shown.
            this.listControl.ActiveDropControlStatus();
            
            if (IsOffice2003)
                this.listControl.ThemedAreas = ThemedArea.All;
            else
                this.listControl.ThemedAreas = ThemedArea.None;
			if (!this.listControl.initDropSubscribed)
				this.OnManagedDrop(System.EventArgs.Empty);
			this.listControl.Drop(rect, this);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;

			this.listControl.Capture = setCapture;
		}

		protected internal override Control GetDropControl()
		{
			return listControl;
		}

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			// Characters not consumed by base handlers go to InternalProcessChar for
			// first-character jumping.
			if (!e.Handled)
				this.InternalProcessChar(e.KeyChar);
		}

		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// In drop-down-list style the text cannot be typed over, so Delete clears the value; a
			// null SelectedValue empties Text and SelectedItem.
			if (!e.Handled && e.KeyCode == Keys.Delete && this.DropDownStyle == EditStyle.DropDownList)
				this.SelectedValue = null;
		}

		protected override void OnDropHide(bool cancel)
		{
			// On cancel the list's highlighted row is discarded; otherwise it becomes this
			// control's SelectedItem and the caret is placed after the last character of the text.
			this.listControl.UnDrop(cancel);
			if (!cancel)
			{
				SelectedItem = this.listControl.SelectedItem;
				if (this.textBox != null)
				{
					this.Select(this.Text.Length, 0);
					this.textBox.Focus();
				}
			}

			this.Cursor = System.Windows.Forms.Cursors.Default;
			base.OnDropHide(cancel);
		}

		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs me)
		{
			base.OnMouseUp(me);
			// While the list is open, capture is handed back to it after this control processes a
			// button release; an all-windows UI permission is asserted first, and any exception is
			// swallowed so the release handling still completes.
			if (this.DropDown)
			{
				try
				{
					UIPermission secPerm = new UIPermission(UIPermissionWindow.AllWindows);
					secPerm.Assert();
					this.listControl.Capture = true;
				}
				catch {}
			}
		}

		protected override void OnMouseMove(MouseEventArgs me)
		{
			base.OnMouseMove (me);
			// Capture moves to the list only when the cursor position falls inside the list's
			// Bounds.
			if (this.DropDown)
			{
				Point p = Control.MousePosition;
				if (this.listControl.Bounds.Contains(p.X, p.Y))
					this.listControl.Capture = true;
			}
		}

        /// <summary>
        /// Maps the current Text back to a list item. Empty text, or text with no item, clears
        /// selectedItem and makes the text itself the value. A different matching item is selected
        /// and supplies its Value. Example: if the collection returns an item with Value 1 for
        /// "Red", typing "Red" sets convertedValue to 1, while "Re" with no match sets it to "Re".
        /// Outside InternalSetValue every call marks valueChanged and raises OnChange, even when
        /// the match is unchanged.
        /// </summary>
        internal void SynchronizeFromText()
		{
			if (this.listItems != null)
			{
				GridEXValueListItem item;
				if(Text.Length == 0)
					item = null;
				else
					item = listItems[Text];
				if (item == null)
				{
					this.selectedItem = null;
					this.convertedValue = this.Text;
					Invalidate();
				}
				else if (item != this.selectedItem)
				{
					this.selectedItem = item;
					this.convertedValue = item.Value;
					Invalidate();
				}
			}
			else
			{
				this.convertedValue = this.Text;
				Invalidate();
			}
			if (!this.initializing)
			{
				this.valueChanged = true;
				OnChange(EventArgs.Empty);
			}			
		}

		protected override void OnTextChanged(EventArgs e)
		{
            base.OnTextChanged(e);
			this.SynchronizeFromText();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// While the list is open it gets the first chance at dialog keys; a true result stops
			// base processing.
			if (this.DropDown && this.listControl != null)
			{
				if (this.listControl.DropedProcessDialogKey(keyData))
					return true;
			}
			return base.ProcessDialogKey (keyData);
		}

        /// <summary>
        /// Replacing the list drops the current selection both here and in the list control, which
        /// resets its own selection as well.
        /// </summary>
        public GridEXValueListItemCollection ValueList
		{
			get { return this.listItems;}
			set
			{
				if (value != this.listItems)
				{
					this.listItems = value;
					this.selectedItem = null;
					listControl.ListItems = value;
				}
			}
		}

        public GridEXValueListItem SelectedItem
		{
			get { return this.selectedItem; }
			// Null clears the value, the text and the image. A non-null item requires ValueList to
			// be set, because ReplaceValues is read from it; the value becomes the item's Value or
			// its Text accordingly.
			set
			{
				this.selectedItem = value;
				if (value == null)
				{
					this.convertedValue = null;
					this.Text = "";
					base.Image = null;
                }
                else
                {
                    if (this.listItems.ReplaceValues)
                    {
                        this.convertedValue = value.Value;
                    }
					else
						this.convertedValue = value.Text;
					this.Text = value.Text;
                    base.Image = value.GetImage(ImageList);                    
				}
                this.selectedItem = value;
				if (listControl != null)
					listControl.SelectedItem = this.selectedItem;
                // SelectedItemChanged fires on every assignment, including when the same item is
                // assigned again.
                OnSelectedItemChanged(EventArgs.Empty);
                Invalidate();
			}
		}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
		public event EventHandler SelectedItemChanged
		{
			add
			{
				this.selectedItemChanged += value;
			}
			remove
			{
				this.selectedItemChanged -= value;
			}
		}

		protected virtual void OnSelectedItemChanged(EventArgs e)
		{
			if (selectedItemChanged != null)
				selectedItemChanged(this, e);
		}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
		public bool EnabledKeyTracking
		{
			get{return this.autoComplete;}
			set
			{
				this.autoComplete = value;
			}
		}

        protected override void OnKeyPressed(EventArgs e)
        {
            base.OnKeyPressed(e);
            Synchronise();
        }

		private void Synchronise()
		{
			// Autocompletion runs after each key press only when a list exists, EnabledKeyTracking
			// is on and the text is not empty; a prefix match selects that item, which replaces
			// Text with the item's full text.
			if (this.listItems != null && autoComplete && Text.Length > 0)
			{
				string s = this.Text;

				GridEXValueListItem item = this.listItems.FindByPrefix(s);

				if (item != null)
				{
					this.SelectedItem = item;
					this.Select(item.Text.Length, s.Length);
				}
			}
		}

		/// <summary>
		/// In drop-down-list style a letter or digit selects an item whose text begins with that
		/// character. The current item's index, or -1 when nothing is selected, is passed to
		/// FindByPrefix as the starting position.
		/// </summary>
		protected override void InternalProcessChar(char keyChar)
		{
			if (this.listItems != null && this.DropDownStyle == EditStyle.DropDownList && char.IsLetterOrDigit(keyChar))
			{
				string s = keyChar.ToString(System.Windows.Forms.Application.CurrentCulture);
				int start = -1;
				if (this.selectedItem != null)
					start = this.listItems.IndexOf(this.selectedItem);
				GridEXValueListItem item = this.listItems.FindByPrefix(start, s);
				if (item != null)
				{
					this.SelectedItem = item;
				}
			}
		}


		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SelectedValue
		{
			// With numeric editing, the value is read from the NumericEdit box, and a null there
			// is returned as an empty string rather than null.
			get
			{
				if (this.EnabledNumericEdit && this.textBox != null)
				{
					object val = ((NumericEdit)this.textBox).Value;
                    if (val == null)
                        return "";
                    return val;
				}
				return convertedValue;
			}
			set
			{
				// Object operands compare by reference, so a newly boxed number equal to the
				// current one still runs the update.
				if (value != this.convertedValue)
				{
					this.convertedValue = value;
					if (EnabledNumericEdit)
					{
                        // DBNull and null both display as an empty numeric text.
                        if (value == System.DBNull.Value || value == null)
                            value = "";
						string svalue = "";
						svalue = JNSBB.FormatValue(value);
						((NumericEdit) this.textBox).Text = svalue;
						this.Text = this.textBox.Text;
					}
					else if (convertedValue == null)
					{
						this.Text = "";
						this.SelectedItem = null;
					}
                    else if (this.listItems != null)
                    {
                        // With value replacement the item is looked up by value; otherwise by
                        // text, and the catch absorbs a value that is not a string, leaving
                        // SelectedItem as it was.
                        if (listItems.ReplaceValues) 
                        {
                            this.SelectedItem = this.listItems[this.convertedValue];
                        }
                        else
                        {
                            try
                            {
                                this.SelectedItem = this.listItems[(string)value];
                            }
                            catch
                            {}
                        }
                        // A value with no matching item is still shown, as formatted text.
                        if (SelectedItem == null)
                            this.Text = JNSBB.FormatValue(value);
					}
					else
						this.Text = JNSBB.FormatValue(value);

					if (!this.initializing)
						this.valueChanged = true;
				}
			}
		}

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public bool ValueChanged
        {
            get { return this.valueChanged; }
            set
            {
                if (value != this.valueChanged)
                {
                    this.valueChanged = value;
                }
            }
        }

		/// <summary>
		/// Loads a value without counting it as an edit: initializing suppresses
		/// SynchronizeFromText's change notification, and valueChanged is cleared at the end
		/// whichever branch ran. A NumericEdit box takes the raw value directly.
		/// </summary>
		internal void InternalSetValue(object value)
		{
			this.initializing = true;
			this.convertedValue = value;
			if (this.ValueList != null && this.ValueList.ReplaceValues)
			{
				if (this.convertedValue == null)
					this.SelectedItem = null;
				else
					this.SelectedItem = this.ValueList[this.convertedValue];

				if (this.selectedItem == null && value != null)
					this.Text = JNSBB.FormatValue(value);
			}
			else if (this.textBox is NumericEdit)
				((NumericEdit)this.textBox).Value = value;
			else
			{
				if (value == null)
					this.Text = "";
				else
					this.Text = JNSBB.FormatValue(this.convertedValue);
			}
			this.valueChanged = false;
			this.initializing = false;
		}

		protected override void OnReturnKey(EventArgs e)
		{
			// Return while the list is open closes it and keeps the highlighted row; otherwise an
			// autocompleted tail selection is collapsed by moving the caret to the end before
			// normal Return handling.
			if (this.DropDown)
			{
				if (this.listControl != null)
					listControl.UnDrop(false);
				else
					this.Drop(false);
			}
			else
			{
				if (this.autoComplete && this.textBox != null && (this.textBox.SelectionLength > 0))
					this.textBox.SelectionStart = this.Text.Length;
				base.OnReturnKey(e);
			}
		}

        protected override void OnControlStyleChanged()
        {
            if (this.listControl != null)
                this.listControl.Style = this.Style;
        }

		/// <summary>
		/// True for free text: a list exists, nothing in it is selected, and the text is not empty.
		/// </summary>
		public bool TextIsNotListItems
		{
			get
			{
				if (this.listItems != null && this.selectedItem == null && this.Text.Length > 0)
					return true;
				return false;
			}
		}

		protected override void OnDoMouseWheel(int delta)
		{
			// Wheel scrolling is forwarded to the list control, which scrolls even while this
			// control has the focus.
			if (this.listControl != null)
				this.listControl.OnDoMouseWheel(delta);
		}
	}
}
