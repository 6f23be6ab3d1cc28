/*
 * Implements a drop-down editor backed by a GridEXValueListItemCollection. It keeps three things
 * in step: the selected GridEXValueListItem, the underlying currentValue and the displayed Text.
 * DropListControl fills a JNSAI list (dataList) with the control's appearance and shows it as the
 * popup; when the popup closes without cancel, its selection comes back through SelectedItem.
 * Every text change runs EnsureCheckedItem, which looks the text up in the list and raises
 * OnChange, while SelectedItem and Value work in the other direction and write Text. InternalValue
 * loads a value with checkingValue set, so change notifications are suppressed and HasChanged ends
 * false.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using Janus.Windows.GridEX.Internal;

    internal class JNSAG : JNSV
    {
        /// <summary>
        /// Item matching the current text, or null when the text has no match or no list is set.
        /// </summary>
        private GridEXValueListItem selectedItem = null;
        #region Members

        private Container components;
        /// <summary>
        /// Popup list, created in the constructor, so the members below can use it from the start.
        /// </summary>
        private JNSAI dataList;
        private GridEXValueListItemCollection valueList;
        private EventHandler selectedItemChanged;
        /// <summary>
        /// Value the control reports: a matched item's Value, otherwise the raw text, or whatever
        /// Value or InternalValue last stored.
        /// </summary>
        private object currentValue;

        /// <summary>
        /// Set by changes from typing, selection or Value; cleared by InternalValue or the
        /// HasChanged setter.
        /// </summary>
        private bool hasChanged;
        /// <summary>
        /// True only while InternalValue runs; EnsureCheckedItem and the Value setter check it so
        /// that a programmatic load is not flagged as a change.
        /// </summary>
        private bool checkingValue;

        /// <summary>
        /// When false, CheckMatch does nothing and typing never auto-selects an item.
        /// </summary>
        private bool autoSuggest = true;

        #endregion

        public JNSAG()
        {
            InitializeComponent();

            dataList = new JNSAI();
        }

        protected override void Dispose(bool disposing)
        {
            // Release the components
            if(disposing)
            {
                // Releases the container created in InitializeComponent before the base cleanup
                // runs.
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            BackColor = SystemColors.Control;
        }

        #endregion

        #region Protected

        /// <summary>
        /// Passes through to the popup list's font, which is separate from the editor's own font.
        /// </summary>
        public Font DropDownFont
        {
            get{return dataList.Font;}
            set
            {
                dataList.Font = value;
            }
        }

        protected override void DropListControl(bool setCapture)
        {
            // The base class runs first; the drop rectangle is then converted from client to
            // screen coordinates for the popup's placement.
            base.DropListControl(setCapture);

            Rectangle rect = this.DropDownRectangle;
            rect.Location = PointToScreen(rect.Location);

            // Copies alignment, images, current selection, direction and colours to the list on
            // every drop, so changes made while it is closed show the next time it opens.
            dataList.TextAlignment = TextAlignment;
            dataList.Images = Images;
            dataList.SelectedItem = SelectedItem;
            dataList.RightToLeft = RightToLeft;
            dataList.ForeColor = ForeColor;
            dataList.BackColor = VisualStyleManager.WindowColor;
            dataList.ShowImages = ShouldShowImage();

			// Themes the whole list or none of it, following ShouldThemeControl.
			if(ShouldThemeControl)
				dataList.ThemedAreas = ThemedArea.All;
			else
				dataList.ThemedAreas = ThemedArea.None;

            dataList.DropDown(rect,this);
            Cursor = Cursors.Arrow;
            ControlHelper.ShowDropControl(dataList, setCapture);
        }

        protected internal override Control GetDropControl()
        {
            return dataList;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress (e);

            // Characters the base class did not consume go on to InternalProcessChar for
            // type-to-select.
            if (!e.Handled)
                InternalProcessChar(e.KeyChar);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            if (e.Handled == false)
            {
                if (e.KeyCode == Keys.Delete)
                {
                    // In DropDownList style, Delete clears the selection by assigning a null
                    // Value.
                    if (DropDownStyle == EditStyle.DropDownList)
                    {
                        this.Value = null;
                    }
                }
            }
        }

        protected override void OnDropHide(bool cancel)
        {
            // The list is always closed, but only a close that is not cancelled copies its
            // selection into SelectedItem, then puts the caret after the last character and
            // scrolls the editor to it.
            dataList.CloseDropDown(cancel);
            if (!cancel)
            {
				this.SelectedItem = dataList.SelectedItem;
                if (EditControl != null)
                {
					this.Select(Text.Length,0);
					ControlHelper.AdjustScroll (EditControl);
				}
			}

			Cursor = Cursors.Default;

			base.OnDropHide (cancel);
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            // Force drawing of focus on the dropdown
            if (IsDroppedDown)
            {
                ControlHelper.ShowDropControl(dataList, true);
            }
        }

        protected override void OnMouseMove(MouseEventArgs me)
        {
            base.OnMouseMove(me);
            // Force drawing of focus on the dropdown
            if (IsDroppedDown)
            {
                Point p = Control.MousePosition;
                // Control.MousePosition is in screen coordinates; the list is shown again only
                // while the pointer lies inside its bounds.
                if (dataList.Bounds.Contains(p.X, p.Y))
                {
                    ControlHelper.ShowDropControl(dataList, true);
                }
            }
        }

        internal void EnsureCheckedItem()
        {
            if (valueList != null)
            {
                GridEXValueListItem item;
                // Empty text never matches and clears the selection without a lookup; any other
                // text is used as the key into the collection.
                if(Text.Length == 0)
                    item = null;
                else             
                    item = valueList[Text];

                // With no match, the typed text itself becomes the value.
                if (item == null)
                {
                    this.selectedItem = null;
                    currentValue = Text;
                    Invalidate();
                }
                else if (item != this.selectedItem)
                {
                    this.selectedItem = item;
                    currentValue = item.Value;
                    Invalidate();
                }                
            }
            else
            {
                currentValue = Text;
                 Invalidate();
            }

            // Skipped during InternalValue, so a programmatic load raises no OnChange and
            // HasChanged stays false.
            if (!checkingValue)
            {
                hasChanged = true;
                OnChange(EventArgs.Empty);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

			EnsureCheckedItem();

        }


        /// <summary>
        /// ProcessDialogKey
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // While the popup is open, the list gets the first chance at dialog keys; a key it
            // consumes is not passed to the base class.
            if (IsDroppedDown) 
            {
                if(dataList != null)
                {
                    if (dataList.DropedProcessDialogKey(keyData))
                        return true;
                }
            }
            
            return base.ProcessDialogKey(keyData);
        }

        #endregion
        #region Public

        public GridEXValueListItemCollection ValueList
        {
            get{return valueList;}
            set
            {
                // Assigning the same collection does nothing; a new one clears the selection field
                // directly, without touching Text or raising SelectedItemChanged, and hands the
                // list to the popup.
                if (ValueList != value)
                {
                    valueList = value;
                    selectedItem = null;
                    dataList.ValueList = value;
                }
            }
        }

        public GridEXValueListItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                selectedItem = value;
                
                // Null clears the value, the text and the small image.
                if (value == null)
                {
                    currentValue = null;
					Text = String.Empty;
					SetImageSmall(null);
                }
                else
                {
                    // A non-null item requires valueList to be set. Without ReplaceValues the
                    // editor shows the item's Value as text, and a null Value gives an empty
                    // string; with ReplaceValues it shows the item's display Text. In both cases
                    // currentValue becomes the item's Value.
                    if (!valueList.ReplaceValues)
                    {
                        currentValue = value.Value;                        
                        Text = String.Empty + value.Value;
                    }
                    else
                    {
                        currentValue = value.Value;                        
                        Text = value.Text;
                    }

                    if (ShouldShowImage())
                        SetImageSmall(value.GetImageSmall(Images));
                }

                // Setting Text above can run OnTextChanged and so EnsureCheckedItem, which may
                // change selectedItem; reassigning it here keeps the chosen item.
                selectedItem = value;

                if (dataList != null)
                {
                    dataList.SelectedItem = selectedItem;
                }
                // Any assignment, even of the current item, marks the control as changed and
                // raises SelectedItemChanged.
                hasChanged = true;
                OnSelectedItemChanged(EventArgs.Empty);
                Invalidate();
            }
        }

        public event EventHandler SelectedItemChanged
        {
            add { selectedItemChanged += value; }
            remove { selectedItemChanged -= value; }
        }

        protected virtual void OnSelectedItemChanged(EventArgs e)
        {
            if (selectedItemChanged != null)
                selectedItemChanged(this, e);
        }

        public bool AutoSuggest
        {
            get { return autoSuggest; }
            set { autoSuggest = value; }
        }
		protected override void OnKeyPressed(EventArgs e)
		{
			base.OnKeyPressed (e);
			CheckMatch();
		}

        private void CheckMatch()
        {
            if (valueList != null && autoSuggest)
            {
                // matching
                if (Text.Length > 0)
                {
                    // Keeps the typed text, because assigning SelectedItem replaces Text.
                    string text = Text;
                    GridEXValueListItem item = valueList.FindItem(text);
                    if (item != null)
                    {
                        SelectedItem = item;
                        // Selects from the end of the typed text to the end of the new text, so
                        // further typing overwrites the suggested part; with 2 typed characters
                        // and a 5-character new text this is Select(2, 3).
                        Select(text.Length, Text.Length - text.Length);
                    }
                }
            }
        }

        protected override void InternalProcessChar(char keyChar)
        {
            // Type-to-select applies only in DropDownList style with a list set, and only to
            // letters and digits; the character becomes a string in the application's current
            // culture.
            if (ValueList != null && DropDownStyle == EditStyle.DropDownList)
            {
                if (char.IsLetterOrDigit(keyChar))
                {
                    string value = keyChar.ToString(Application.CurrentCulture);

                    // The search starts from the selected item's index, or -1 when nothing is
                    // selected; with item 3 selected and 'b' pressed, FindItem(3, "b") is called.
                    // A null result leaves the selection alone.
                    int startIndex = -1;
                    if(selectedItem != null){
                    startIndex = ValueList.IndexOf(selectedItem);
                    }

                    GridEXValueListItem item = ValueList.FindItem(startIndex,value);
                    if (item != null)
                    {
                        this.SelectedItem = item;
                    }
                }
            }
        }

        public object Value
        {
            get
            {
                // A numeric editor supplies the value directly, with null returned as
                // String.Empty; otherwise the stored currentValue is returned.
                if (IsNumericEdit && EditControl != null)
                {
                    object objValue = ((NumericEdit)EditControl).Value;
                    if (objValue == null) 
                        return String.Empty;
                    return objValue;
                }
                else 
                    return currentValue;
            }
            set
            {
                // != on object compares references, so an equal value in a different box still
                // counts as a change.
                if(value != currentValue)
                {
                    currentValue = value;

                    if (IsNumericEdit)
                    {
                        // Null and DBNull become an empty string before conversion, and the
                        // numeric editor's resulting text is copied back into Text.
                        if (value == DBNull.Value || value == null) value = String.Empty;
                        string text = String.Empty;

                        text = ControlHelper.ValueToString(value);

                        ((NumericEdit) EditControl).Text = text;
                        Text = EditControl.Text;
                    }
                    else if (currentValue == null)
                    {
                        Text = String.Empty;
                        SelectedItem = null;
                    }
                    else if (valueList != null)
                    {
                        // With ReplaceValues the list is indexed by the value itself; otherwise it
                        // is indexed by the value's string form, and any exception from that
                        // lookup is ignored. When no item matches, Text shows the value's string
                        // form.
                        if(valueList.ReplaceValues)
                            SelectedItem = valueList[currentValue];
                        else
                        {
                            try
                            {
                                SelectedItem = ValueList[ControlHelper.ValueToString(value)];
                            }
                            catch{}

                        }


                        if (SelectedItem == null)
                            Text = ControlHelper.ValueToString(value);
                    }
                    else
                    {
                        Text = ControlHelper.ValueToString(currentValue);
                    }

                    if(!checkingValue)
                    {
                        hasChanged = true;
                    }
                }
            }
        }

        public bool HasChanged
        {
            get
            {
                return hasChanged;
            }
            set
            {
                if(value != hasChanged)
                {
                    hasChanged = value;
                }
            }
        }


        internal void InternalValue(object val)
        {
            // checkingValue stays true until the end, so the Text changes below raise no OnChange;
            // HasChanged is forced false afterwards even though SelectedItem sets it.
            checkingValue = true;
            currentValue = val;
            // Branches in order: a list with ReplaceValues, a NumericEdit editor, no editor, then
            // any other editor; in the list branch an unmatched non-null value is still shown as
            // text.
            if (ValueList != null && ValueList.ReplaceValues) 
            {
                if (currentValue == null) 
                    SelectedItem = null;
                else
                    SelectedItem = ValueList[currentValue];
                
                if (selectedItem == null && val != null)
                    Text = ControlHelper.ValueToString(val);
            }
            else if (EditControl is NumericEdit)
            {
                ((NumericEdit)EditControl).Value = val;
                ((TextBoxBase)((NumericEdit)EditControl)).SelectAll ();
                base.Text = EditControl.Text;
            }
            else if (EditControl == null)
            {
                  if (val == null)
                    base.Text = String.Empty;
                  else
                    base.Text = ControlHelper.ValueToString(currentValue);
            }
            else
            {
                if (val == null)
                    EditControl.Text = String.Empty;
                else
                {
                    // Non-null values go in through ValueToString and are fully selected; null
                    // empties the editor.
                    EditControl.Text = ControlHelper.ValueToString(currentValue);
                    EditControl.SelectAll();
                }

                base.Text = EditControl.Text;
            }

            hasChanged = false;
            checkingValue = false;
        }
		protected override void OnControlStyleChanged()
		{
			// Passes the new visual style to the popup list so that it matches the editor.
			if(dataList != null)
				dataList.LoadStyle (VisualStyleManager);
		}


		/// <summary>
        /// Returns true when a value list is set, no item is selected and the text is not empty.
        /// </summary>
        public bool HasUnmatchedText
        {
            get
            {
                if(ValueList != null && selectedItem == null)
                {
                    if(Text.Length > 0)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        protected override void OnDoMouseWheel(int delta)
        {
            // Wheel input is forwarded to the popup list, and the base implementation is not
            // called.
            if (dataList != null)
	            dataList.DoMouseWheel (delta);
        }
        #endregion
    }
}
