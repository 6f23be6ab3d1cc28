using System.Runtime.CompilerServices;
namespace Janus.Windows.EditControls
{
	using System;

	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Data;
	using System.ComponentModel;
	using System.ComponentModel.Design;
using Janus.Windows.UI;

	/// <summary>
	///		Combo control for selection of fonts
	/// </summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(UIBarsLicenseProvider))]
	public class UIFontPicker : UIComboBase
	{
		#region Private Members
		private System.ComponentModel.Container components = null;
		private bool fontDisposed = true;
		private Font dropListFont = null;
		private UIComboBoxItemCollection items;
		private bool autoComplete = true;
		private object selectedValue;
		private bool setting = false;
		private bool useFontInFontNames = true;
		private bool highlightTextOnFocus = true;
		private EventHandler selectedValueChanged;
		private bool oldItemRemoved = false;
		private UIComboBoxItem prevItem = null;
		private bool updateTextOnKeyDown = true;		
		private FontFamily[] recentItems = null;
		private int maxRecentItems = 10;
		private FontFamily[] families = null;
		private int separatorID = -1;
		#endregion
		
		#region Constructors and Destructor

		/// <summary>
		/// Default constructor for the class
		/// </summary>
		public UIFontPicker()
		{
			// The license is checked only when created from outside this assembly.
			if (System.Reflection.Assembly.GetCallingAssembly() != GetType().Assembly)
			{
				base.validateLicense();
			}

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Sizes the list items at 12 points before the first load; the property font replaces
			// it each time the list opens.
			dropList.Font = new Font(this.Font.FontFamily, 12, this.Font.Style);
			LoadItems();
		}

		/// <summary>
		/// Cleans up any resources being used by the instance.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if (disposing && this.components != null) 
				this.components.Dispose();
			
			base.Dispose(disposing);
		}

		#endregion
		
		#region InitializeComponent

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		
		#region Properties
		internal UIComboBoxItemCollection UIComboBoxItems
		{
			get
			{
				if (items == null)
				{
					items = new UIComboBoxItemCollection(this);
					this.dropList.SetItems(items);
				}
				return items;
			}
		}

		/// <summary>
		/// Specifies the font used in the DropDownList portion of the control
		/// </summary>
		[
		Description("Represents the Font used by the drop down window"),
		Localizable(true)
		]
		public Font DropListFont
		{
			get
			{
				if (dropListFont == null)
				{
					// Created lazily from the control's current family at a fixed size of 10; a
					// value set through the setter is kept across Font changes.
					dropListFont = new Font(Font.FontFamily , 10);
				}
				return dropListFont;
			}
			set
			{
				dropListFont = value;
				fontDisposed = false;
			}
		}

		/// <summary>
		/// Performs additional actions when font changed
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged (e);
			if (fontDisposed)
			{
				ResetDropListFont();
			}
		}

		/// <summary>
		/// Indicates whether the font used in the dropList should be serialized
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeDropListFont()
		{
			// Only a font assigned through the setter is serialized by the designer.
			return !fontDisposed;
		}

		/// <summary>
		/// Resets the font used in the dropList
		/// </summary>
		public void ResetDropListFont()
		{
			// Clears the current font, whether created by the getter or set; after that
			// fontDisposed is true so later Font changes rebuild the default.
			if (dropListFont != null)
			{
				dropListFont = null;
			}

			fontDisposed = true;
		}

		/// <summary>
		/// Drops the drop list control
		/// </summary>
		/// <param name="setCapture"></param>
		protected internal override void DropListControl(bool setCapture)
		{
			CancelEventArgs cancel = new CancelEventArgs();
			// Handlers of OnDroppingDown can cancel opening the list.
			OnDroppingDown(cancel);
			if (cancel.Cancel)
			{
				return;
			}
			
			base.DropListControl(setCapture);
			if (dropList != null)
			{
				Rectangle lastRectangle = this.ClientRectangle;
				lastRectangle.Location = this.PointToScreen(lastRectangle.Location); ;
                // One pixel shorter so the list's top edge overlaps the control's bottom border.
                lastRectangle.Height -= 1;
				dropList.RightToLeft = this.RightToLeft;
				
				dropList.ImageList = this.ImageList;
				dropList.FlatBorderColor = this.FlatBorderColor;
				dropList.SelectedItemFormatStyle = this.SelectedItemFormatStyle;
				dropList.ItemsFormatStyle = this.ItemsFormatStyle;
				// Highlights the current selection before the list is shown.
				dropList.SelectItem(SelectedItem);
				dropList.ForeColor = this.ForeColor;
				dropList.BackColor = this.ColorTable.WindowColor;
				dropList.ImageListFinal = this.ImageListFinal;
				dropList.MaxDropDownItemsLink = MaxDropDownItems;
				dropList.MaxDropDownWidth = MaxDropDownWidth;
				dropList.Font = this.DropListFont;
				dropList.UseFontInFontNames = UseFontInFontNames;
                if (UseThemes)
                {
                    dropList.UseThemes = true;
                }
                else
                {
                    dropList.UseThemes = false;
                }
				dropList.Display(lastRectangle, this);

				// Para w2k y '98.
				if (!Capture)
					Janus.Windows.UI.RenderingUtils.SetWindowTopMost(dropList, true);
				else
					Janus.Windows.UI.RenderingUtils.SetWindowTopMost(dropList, setCapture);
			}
		}

		/// <summary>
		/// Processes key typed for autocompletion
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (!e.Handled)
			{
				InternalProcessChar(e.KeyChar);
			}
		}

		/// <summary>
		/// Accepts the data
		/// </summary>
		protected internal override void OnDropHide(bool cancel)
		{
			dropList.Cancel = cancel;
			if (!cancel)
			{
				// Set only around this assignment so reselecting the same item still goes through
				// the SelectedItem setter.
				oldItemRemoved = true;
				SelectedItem = dropList.SelectedItem;
				oldItemRemoved = false;
                if (textBox != null && HighlightTextOnFocus)
                {
					this.SetSelection(0, Text.Length);
					Janus.Windows.UI.RenderingUtils.SelectAllText(textBox);
                }
			}
			else
			{
				if (prevItem == null) 
				{
					Text = ("");
					SetImage(null);
				}
				else 
				{
					Text = prevItem.Text;
					SetImage(prevItem.GetImage(ImageList));
				}
			}
			base.OnDropHide(cancel);
		}
		
		/// <summary>
		/// Keeps the DropList on top after a mouse button is released.
		/// </summary>
		/// <param name="me">
		/// Contains information about the mouse event.
		/// </param>
		protected override void OnMouseUp(MouseEventArgs me)
		{
			base.OnMouseUp (me);
			if (DroppedDown)
			{
				try
				{
					// Errors are ignored so a failed z-order change does not break mouse handling.
					Janus.Windows.UI.RenderingUtils.SetWindowTopMost(dropList, true);
				}
				catch 
				{}
			}
		}
		
		/// <summary>
		/// Automatically sets the text value to the selected item
		/// </summary>
		internal bool UpdateTextOnKeyDown
		{
			set
			{
				updateTextOnKeyDown = value;
			}
			get
			{
				return updateTextOnKeyDown;
			}
		}

		/// <summary>
		/// Completes the typed text with the matching item
		/// </summary>
		protected internal override void OnKeyPressed(EventArgs e)
		{
			base.OnKeyPressed (e);
			TrimNotFoundText();
		}

		private void TrimNotFoundText()
		{
			// check autocomplete
			if (UIComboBoxItems.Count > 0 && updateTextOnKeyDown &&
				Text.Length > 0)
			{
				string partialstr = Text;
				UIComboBoxItem item = UIComboBoxItems.Navigate(partialstr);
				if (item != null)
				{
					Text = item.Text;
					// Selects the completed tail so the next keystroke replaces it. Example: typed
					// "Ar", matched "Arial": selection covers characters 2 to 5.
					this.SetSelection(partialstr.Length, item.Text.Length);
					if (DroppedDown)
					{
						dropList.SelectItem(item);
					}
				}
			}
		}

		/// <summary>
		/// Tracks the item matching the current text
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			UIComboBoxItem item;
			if (Text.Length == 0)
			{
				item = null;
			}
			else 
			{
				item = UIComboBoxItems[Text];
			}
			if (item == null)
			{
				// prevItem only follows typed text while the list is closed; while open, the drop
				// list keeps the tracked selection.
				if (!DroppedDown)
					prevItem = null;
				// Para CROSSBREED + W2K + ComboBoxSP1 + EnableTextBox
				this.Invalidate();
			}
			else if (item != prevItem)
			{
				if (!DroppedDown)
					prevItem = item;
				// Para  CROSSBREED + W2K + ComboBoxSP1 + EnableTextBox
				this.Invalidate();
			}
			if (!setting)
			{
				OnChange(EventArgs.Empty);
			}
			base.OnTextChanged (e);
		}

		/// <summary>
		/// Gets or sets the text
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Determines if char is input key for the control
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
				default:
					return base.IsInputKey (keyData);
			}
		}

		/// <summary>
		/// Processes the key down event
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			if (e.Handled || ReadOnly)
			{
				return;
			}
			
			switch (e.KeyData)
			{
				case Keys.Up:
					ItemBack(1);
					e.Handled = true;
					break;
				
				case Keys.Down:
					ItemForward(1);
					e.Handled = true;
					break;
				
				case Keys.Left:
					if (DropDownStyle == EditStyle.DropDownList)
					{
						ItemBack(1);
						e.Handled = true;
					}
					break;
				
				case Keys.Right:
					if (DropDownStyle == EditStyle.DropDownList)
					{
						ItemForward(1);
						e.Handled = true;
					}
					break;
				
				case Keys.PageDown:
					if (this.prevItem == null)
					{
						ItemForward(8);
					}
					else
					{
						ItemForward(7);
					}
					e.Handled = true;
					break;
				
				case Keys.PageUp:
					if (this.prevItem == null)
					{
						ItemBack(8);
					}
					else
					{
						ItemBack(7);
					}
					e.Handled = true;
					break;
				
				case Keys.Home:
				case Keys.End:
					break;

			}
		}

		/// <summary>
		/// Performs special handling of the keys when drop down window is active.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if ( DroppedDown && dropList != null && dropList.DropedProcessDialogKey ( keyData ) )
                return true;

            return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Gets or sets the value of the control
		/// </summary>
		[
		Bindable(true),
		Browsable(false)
		]
		public object SelectedValue
		{
			get 
			{
				return selectedValue;
			}
			set
			{
				// Equal values are ignored so data binding round trips do not raise
				// SelectedValueChanged again.
				if (value != null && value.Equals(selectedValue))
					return ;

				if (value != selectedValue)
				{
					selectedValue = value;
					if (selectedValue == null)
					{
						// Clearing Text fires OnTextChanged, which can reset prevItem when no item
						// matches; prevItem is restored so the SelectedItem setter below still
						// sees a change.
						UIComboBoxItem oldPrevItem = prevItem;
						Text = ("");
						prevItem = oldPrevItem;
						SelectedItem = null;
					}
					else 
					{
						SelectedItem = UIComboBoxItems[selectedValue];
					}
					OnSelectedValueChanged(EventArgs.Empty);
				}
			}
		}
		#endregion
		
		#region Indexer

		/// <summary>
		/// Gets or sets the selected item
		/// </summary>
		internal UIComboBoxItem SelectedItem
		{
			get {return prevItem;}
			set
			{
				// oldItemRemoved forces the setter to run when the drop list returns the item
				// already selected, so closing the list still records the choice as recent.
				if (prevItem != value || oldItemRemoved)
				{
					prevItem = value;
					if (prevItem != null && autoComplete)
					{
						// Must run before GetItemByFamily: AddToRecentItems assigns RecentItems,
						// which reloads all items and replaces the old item objects.
						AddToRecentItems(prevItem.fFamily);
						// Redirects the selection from a recent-block entry to the same family's
						// entry in the full list, so the highlight and SelectedIndex point into
						// the main list.
						UIComboBoxItem bestItem = GetItemByFamily(prevItem.fFamily);
						if (bestItem != null)
							prevItem = bestItem;
					}

					if (prevItem == null)
					{
						Text = ("");
						SelectedValue = null;
						SetImage(null);
					}
					else 
					{
						SelectedValue = prevItem.Value;
						Text = prevItem.Text;
						SetImage(prevItem.GetImage(ImageList));
					}
					
					if (dropList !=null)
					{
						dropList.SelectItem(prevItem);
					}

					Invalidate();
				}
			}
		}
		#endregion
		
		#region Properties
		/// <summary>
		/// Gets or sets whether the whole text is selected after a font is picked from the list
		/// </summary>
		[
		Description("Specifies whether the whole text is selected after a font is picked from the list."),
		DefaultValue(true)
		]
		public bool HighlightTextOnFocus
		{
			get { return highlightTextOnFocus; }
			set { highlightTextOnFocus = value; }
		}

		/// <summary>
		/// Gets or sets whether the font names should be displayed using their corresponding font
		/// </summary>
		[
		Description("Specifying whether the font names are displayed using their corresponding Font."),
		DefaultValue(true),
		Localizable(true)
		]
		public bool UseFontInFontNames
		{
			get
			{
				return useFontInFontNames;
			}
			set
			{
				if (useFontInFontNames != value)
				{
					useFontInFontNames = value;
					this.Invalidate();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the selected index.
		/// </summary>
		[
		Browsable(false),
		DefaultValue(-1)
		]
		public int SelectedIndex
		{
			get
			{
				if (prevItem == null)
				{
					return -1;
				}

				return UIComboBoxItems.IndexOf(prevItem);
			}
			set
			{
				if (SelectedIndex != value)
				{
					// Negative values are not rejected; they find no item, which clears the
					// selection.
					if (value >= UIComboBoxItems.Count)
					{
						// Selects by the item's stored index field, not by position in the
						// collection.
						throw new System.IndexOutOfRangeException("Specified value is grater than the count of the combobox items");
					}

					UIComboBoxItem item = GetItemByIndex(value);
					SelectedItem = item;
				}
			}
		}
		#endregion
		
		#region Events

		/// <summary>
		/// Event fired when the selected item changes
		/// </summary>
		[
		Description("Event fired when the SelectedValue property has changed.")
		]
		public event EventHandler SelectedValueChanged 
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				selectedValueChanged = (EventHandler) Delegate.Combine(selectedValueChanged, value);	
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				selectedValueChanged = (EventHandler) Delegate.Remove(selectedValueChanged, value);
			}
		}

		/// <summary>
		/// Fires the event
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if (selectedValueChanged != null)
				selectedValueChanged(this, e);
		}
		#endregion
		
		#region KeyBoard
		/// <summary>
		/// Internal method for item matching
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		protected override void InternalProcessChar(char keyChar)
		{
			// Single-letter jumps apply only to DropDownList style; editable styles rely on text
			// completion.
			if (Char.IsLetterOrDigit (keyChar) && this.DropDownStyle == EditStyle.DropDownList)
			{
				string s = keyChar.ToString();
				int idx = -1;
				// Searches from the item after the current one, so repeating the same letter
				// cycles through the families starting with it.
				if (prevItem != null)
					idx = UIComboBoxItems.IndexOf(prevItem);

				UIComboBoxItem item = UIComboBoxItems.Navigate(idx, s);
				if (item != null)
				{
					SelectedItem = item;
				}
			}
		}

		private UIComboBoxItem GetItemByFamily(FontFamily family)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			
			// Starts at recentItems.Length, the separator index, so the search lands on the full
			// list rather than the recent block; the separator check keeps the item at the start
			// index from matching.
			int skipping = 0;
			if (recentItems != null && recentItems.Length > 0)
				skipping = recentItems.Length;

			// Uses the field rather than UIComboBoxItems, so items must already be created;
			// LoadItems creates them before calling this.
			for (int i = skipping; i < items.Count; i++)
			{
				UIComboBoxItem item = items[i];
				// Compares family names case-insensitively under the invariant culture, so a
				// family object from another source still finds its entry.
				if (item.IsSeparator == false && 0 == string.Compare(item.fFamily.Name, family.Name, true, ci))
					return item;
			}
			return null;
		}

		/// <summary>
		/// Gets the item given an index
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		private UIComboBoxItem GetItemByIndex(int index)
		{
			foreach (UIComboBoxItem item in UIComboBoxItems)
			{
				if (item.index == index)
				{
					return item;
				}
			}

			return null;
		}
		#endregion

		#region Public Internal methods (accessors)
		internal void InternalSetValue(object val)
		{
			// setting suppresses OnChange from the Text changes below, so a value pushed in by
			// binding is not reported back as a user edit.
			this.setting = true;
			this.selectedValue = val;
			if (selectedValue == null)
			{
				SelectedItem = null;
			}
			else 
			{
				SelectedItem = UIComboBoxItems[selectedValue];
			}
			// A value with no matching item is still shown as its text.
			if (prevItem == null && val != null)
			{
				Text = val.ToString();
			}
			this.setting = false;
		}
		#endregion
		
		#region Handling of AcceptChanges, CancelChanges
		/// <summary>
		/// Performs a acceptchanges operation
		/// </summary>
		[
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		protected internal override void OnAcceptChanges(EventArgs e)
		{
			if (DroppedDown)
			{
				if (dropList != null)
					dropList.Cancel = false;
				else 
					DroppedDown = false;
			}
			else
			{
				if (updateTextOnKeyDown && this.textBox != null)
				{
					// Places the caret at the end of the text before the typed text is checked
					// against the list.
					this.textBox.SelectionStart = Text.Length;
				}
				RefreshText();
			}
		}

		/// <summary>
		/// Performs a cancelchanges operation
		/// </summary>
		protected internal override void OnCancelChanges(EventArgs e)
		{
			if (SelectedValue != null)
			{
				UIComboBoxItem item = UIComboBoxItems[SelectedValue];
				this.SelectedItem = item;
			}
			else 
			{
				this.SelectedItem = null;
			}
		}

		private void RefreshText()
		{
			UIComboBoxItem item;
			if (Text.Length == 0)
			{
				item = null;
			}
			else 
			{
				item = UIComboBoxItems[Text];
			}
			if (item == null)
			{
				// Text not matching any item reverts the display to the item for the last accepted
				// value.
				if (SelectedValue != null)
				{
					UIComboBoxItem oldItem = UIComboBoxItems[SelectedValue];
					this.SelectedItem = oldItem;
				}
				else 
				{
					this.SelectedItem = null;
				}
				return;
			}
			
			SelectedValue = item.Value;
			Invalidate();
		}
		#endregion
		
		#region Internal
		/// <summary>
		/// Indicates if the value of the control has a valid item in the list
		/// </summary>
		[Browsable(false)]
		public bool NotInList
		{
			get
			{
				if (SelectedItem == null)
				{
					return true;
				}

				return false;
			}
		}

		#region ItemForward, ItemBack
		private void ItemForward(int value)
		{
			int index;
			if (DroppedDown && dropList.SelectedItem != null)
			{
				index = UIComboBoxItems.IndexOf(dropList.SelectedItem) + value;
			}
			else 
			{
				index = SelectedIndex + value;
			}

			// If index is where the separator is then we need to move to the next item
			if (index == separatorID)
				index++;
				

			// Wraps to the first item when moving past the end; a PageDown that overshoots also
			// lands on 0, not the last item.
			if (index >= UIComboBoxItems.Count)
			{
				index = 0;
			}

			UIComboBoxItem item = GetItemByIndex(index);
			
			if (item == null)
			{
				Text = "";
				base.SetImage(null);
				if (dropList != null)
					dropList.SelectItem(null);
			}
			else 
			{
				Text = item.Text;
				SetImage(item.GetImage(ImageList));
				if (dropList != null)
					dropList.SelectItem(item);
			}
			try
			{
				// Errors from the accessibility notification are ignored so they cannot break
				// keyboard navigation.
				this.AccessibilityNotifyClients(AccessibleEvents.Focus, 0);
			}
			catch{}
		}

		private void ItemBack(int value)
		{
			int index;
			if (DroppedDown && dropList.SelectedItem != null)
			{
				index = UIComboBoxItems.IndexOf(dropList.SelectedItem) - value;
			}
			else 
			{
				index = SelectedIndex - value;
			}

			// If index is where the separator is then we need to move to the previous item
			if (index == separatorID)
				index--;

			// Wraps to the last item when moving before the start.
			if (index < 0)
			{
				index = UIComboBoxItems.Count-1;
			}

			UIComboBoxItem item = GetItemByIndex(index);
			
			if (item == null)
			{
				Text = "";
				base.SetImage(null);
				if (dropList != null)
					dropList.SelectItem(null);
			}
			else 
			{
				Text = item.Text;
				SetImage(item.GetImage(ImageList));
				if (dropList != null)
					dropList.SelectItem(item);
			}
			try
			{
				this.AccessibilityNotifyClients(AccessibleEvents.Focus, 0);
			}
			catch{}
		}

		#endregion
	
		#region OnDoMouseWheel

		/// <summary>
		/// Handles the mouse wheel to move items
		/// </summary>
		/// <param name="delta"></param>
		protected internal override void OnDoMouseWheel(int delta)
		{
			if (DroppedDown && dropList != null)
			{
				dropList.OnMouseWheel(delta);
				return;
			}
			
			if (!ReadOnly)
			{
				if (delta < 0)
				{
					ItemForward(1);
				}
				else 
				{
					ItemBack(1);
				}
			}
		}
		#endregion
		#endregion

		#region Sorting / Autocomletion
		private void AddToRecentItems(FontFamily family)
		{
			// Builds a new array with family first and the other recent entries after it, dropping
			// any earlier copy of family. Example: recent [A,B,C], pick B, max 10: newCount is 3,
			// result [B,A,C].
			int newCount = RecentItems.Length + 1;

			// Move the selected one to the first place
			foreach (FontFamily curr in RecentItems)
			{
				if (curr != null && curr.Equals(family))
				{
					newCount--;
				}
			}

			// Caps the array at maxRecentItems; the copy loop stops at the same bound, so with 10
			// full entries and a new family the oldest one is dropped.
			if (newCount > maxRecentItems)
				newCount = maxRecentItems;

			if (newCount <= 0)
			{
				RecentItems = new FontFamily[0];
				return;
			}

			FontFamily[] newOne = new FontFamily[newCount];
			newOne.SetValue(family, 0);

			int i = 1;
			for ( int j = 0;j < RecentItems.Length;j++)
			{
				FontFamily curr = (FontFamily) RecentItems.GetValue(j);
				if (curr != null && curr.Equals(family))
				{
					continue;
				}
				
				newOne.SetValue(curr, i);
				i++;
				if (i >= maxRecentItems)
				{
					break;
				}
			}

			// Goes through the property so the list reloads with the new recent block.
			RecentItems = newOne;
		}
		#endregion

		#region RecentItems
		/// <summary>
		/// Gets or sets the recently used font families
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FontFamily[] RecentItems
		{
			get
			{
				if (recentItems == null)
					recentItems = new FontFamily[0];

				return recentItems;
			}
			set
			{
				// Compares references only: assigning a new array with the same contents still
				// reloads.
				if (recentItems != value)
				{
					recentItems = value;
					LoadItems();
				}
			}
		}
		/// <summary>
		/// Gets or sets the maximum number of recent items displayed on top of the list
		/// </summary>
		[
		Localizable(true),
		DefaultValue(10),
		Description("Represents the maximum number of recent items that will be displayed on top of the list.")
		]
		public int MaxRecentItems
		{
			get
			{
				return this.maxRecentItems;
			}
			set
			{
				if (maxRecentItems != value)
				{
					maxRecentItems = value;
					LoadItems();
				}
			}
		}
		#endregion

		#region Public Methods

		#region SetFamilies
		/// <summary>
		/// Sets the families to display on the control
		/// </summary>
		/// <param name="families"></param>
		public void SetFamilies(FontFamily[] families)
		{
			this.families = families;
			// A new family set discards the recent list, since its families may not be in the new
			// set.
			this.recentItems = null;
			LoadItems();
		}
		#endregion
		#endregion

		#region LoadItems

		/// <summary>
		/// (Re)loads the items using the font families
		/// </summary>
		private void LoadItems()
		{
			int lcid = CultureInfo.CurrentCulture.LCID;

			// Clearing and rebuilding means a recent family appears twice, once above the
			// separator and once in the full list.
			UIComboBoxItems.Clear();

			separatorID = -1;

			Image itemImage = Janus.Windows.UI.RenderingUtils.GetResourceImage("FONT_ITEM_IMAGE");
			
			// Recent families go first, followed by one separator item whose index is stored in
			// separatorID so keyboard and wheel navigation can step over it.
			if (RecentItems.Length > 0)
			{
				UIComboBoxItem item;
				foreach(FontFamily m in RecentItems)
				{
					item = new UIComboBoxItem(m, 0);
					item.Image = itemImage;
					item.Text = m.GetName(lcid);
					item.fFamily = m;
					UIComboBoxItems.Add(item);
				}
				item = new UIComboBoxItem(null);
				item.IsSeparator = true;
				UIComboBoxItems.Add(item);
				separatorID = item.index;
			}

			FontFamily[] families = null;
			if (this.families == null)
			{
				// With no families supplied through SetFamilies, every installed family is listed.
				families = FontFamily.Families;
			}
			else 
			{
				families = (FontFamily[]) this.families;
			}

			foreach (FontFamily m in families)
			{
				UIComboBoxItem item = new UIComboBoxItem(m, 0);
				item.Image = itemImage;
				item.Text = m.GetName(lcid);
				item.fFamily = m;
				UIComboBoxItems.Add(item);
			}

			// Only fills an empty selection: a reload triggered by a recent-items change keeps the
			// current pick, while the first load in the constructor selects the family of the
			// control's Font.
			if (prevItem == null)
			{
				// init with the value from "Font" property (incapsulated)
				SelectedItem = GetItemByFamily(base.Font.FontFamily);
			}
		}
		#endregion
	}
}
