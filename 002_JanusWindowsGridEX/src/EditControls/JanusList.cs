/*
 * A drop-down list editor that pairs its text with a Janusr popup listing GridEXValueListItem
 * entries. Value, SelectedItem and Text are kept in step: setting one updates the others, and
 * every text change runs _SyncWithItems to map the text back to an item. When the collection's
 * ReplaceValues is set, Value holds the item's Value; otherwise it holds the item's Text. When
 * ad() is true and app is set, Value is read from app as a NumericEdit instead. _SetValueNoRecurse
 * loads a value with _Updating raised, so ValueUpdated stays false and the e() notification is
 * skipped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls
{
	internal class JanusList : Janusj
	{
        #region Fields
        private System.ComponentModel.Container components;
        private Janusr editList;
        private GridEXValueListItemCollection _Items;
        private object _Value;
        private bool _ValueUpdated;
        private bool _Updating;
        private GridEXValueListItem _SelectedItem = null;
        private bool _AutoComplete = true;
        #endregion

        #region Constructor and Destructor
        public JanusList()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            
            // The popup list is created once and reused for every drop-down; i() re-applies the
            // same ao() result to it later.
            editList = new Janusr();
            ((ScrollableBase)editList).a(ao());
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Methods

        private void InitializeComponent()
        {
            this.components = new Container();
            BackColor = SystemColors.Control;
        }

        public System.Drawing.Font DropDownFont
        {
            get { return editList.Font; }
            set
            {
                editList.Font = value;
            }
        }
        override protected void a(bool popup)
        {
            base.a(popup);
            // The bounds from u() are converted to screen coordinates before they are handed to
            // the list together with this control. Before showing, the list receives aqv, aj(),
            // the current selection, the fore colour, the window colour from ao() and themed areas
            // chosen by w().
            Rectangle bounds = u();
            bounds.Location = PointToScreen(bounds.Location);
            editList.a(aqv);
            editList.a(aj());
            editList.a(SelectedItem);
            ((Control)editList).ForeColor = ForeColor;
            editList.BackColor = ao().WindowColor;
            editList.d(ag());
            if (w())
                editList.ThemedAreas = ThemedArea.All;
            else
                editList.ThemedAreas = ThemedArea.None;
            editList.a(bounds, (Janus.Windows.GridEX.Janusa)this);
            Cursor = Cursors.Arrow;
            ((Control)editList).Capture = popup;
        }

        protected internal override Control f()
        {
            return editList;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
                a(e.KeyChar);
        }
        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && e.KeyCode == Keys.Delete)
            {
                // Delete clears the value only when y() returns Janusd.c, the same condition that
                // enables type-ahead in a(char).
                if (y() == Janusd.c)
                {
                    Value = null;
                }
            }
        }
        protected override void b(bool popup)
        {
            editList.b(popup);
            // When popup is false, the item the list reports through h() becomes the selection
            // before focus moves to app.
            if (!popup)
            {
                SelectedItem = editList.h();
                if (app != null)
                {
                    a(Text.Length, 0);
                    ((Control)app).Focus();
                }
            }
            Cursor = Cursors.Default;
            base.b(popup);
        }
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (o())
            {
                try
                {
                    // When o() is true, capture is handed back to the list after a release. The
                    // UIPermission assert is inside an empty catch, so if the assert or the
                    // capture throws, capture is left as it was.
                    System.Security.Permissions.UIPermission uiPermission = new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows);
                    uiPermission.Assert();
                    ((Control)editList).Capture = true;
                }
                catch
                {
                }
            }
        }
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (o())
            {
                Point mousePos = Control.MousePosition;
                // Control.MousePosition is in screen coordinates and is checked against the list's
                // Bounds; capture moves to the list once the pointer is over it.
                if (((Control)editList).Bounds.Contains(mousePos.X, mousePos.Y))
                    ((Control)editList).Capture = true;
            }
        }
        internal void _SyncWithItems()
        {
            if (Items != null)
            {
                GridEXValueListItem item;
                // Empty text never matches an item; otherwise the item is looked up through the
                // collection's indexer with the current text.
                if (Text.Length == 0)
                    item = null;
                else
                    item = Items[Text]; // user when typing may writes invalid value

                // With no match, the selection is cleared and Value becomes the raw text. A match
                // that differs from the current item selects it and takes Value according to
                // ReplaceValues. If the same item matches again, nothing changes. Without Items,
                // Value simply mirrors Text.
                if (item == null)
                {
                    _SelectedItem = null;
                    _Value = Text;
                    this.Invalidate();
                }
                else if (item != _SelectedItem)
                {
                    _SelectedItem = item;
                    _Value = Items.ReplaceValues ? item.Value : item.Text;
                    this.Invalidate();
                }
            }
            else
            {
                _Value = Text;
                Invalidate();
            }
            // While _Updating is set (inside _SetValueNoRecurse), the change is not flagged and
            // e() is not raised.
            if (!_Updating)
            {
                _ValueUpdated = true;
                e(EventArgs.Empty);
            }
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            _SyncWithItems();
        }
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // While o() is true, the list sees dialog keys first; if it returns true, the key is
            // consumed.
            if (o())
            {
                if (editList != null)
                    if (editList.a(keyData))
                        return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        public GridEXValueListItemCollection Items
        {
            get { return this._Items; }
            set
            {
                // Replacing the collection clears only the selected item; Value and Text keep
                // their old contents.
                if (value != _Items)
                {
                    _Items = value;
                    _SelectedItem = null;
                    editList.a(value);
                }
            }
        }
        public GridEXValueListItem SelectedItem
        {
            get { return this._SelectedItem; }
            set
            {
                // A non-null item requires Items to be set, because ReplaceValues is read from it.
                // A null item clears the value, the text and the image. Otherwise Value is taken
                // by ReplaceValues, Text from the item's Text, and the item's image is shown when
                // ag() is true. SelectedIndexChanged is raised on every assignment, even for the
                // same item.
                this._SelectedItem = value;
                if (value == null)
                {
                    _Value = null;
                    Text = "";
                    base.a((Image)null);
                }
                else
                {
                    if (Items.ReplaceValues)
                    {
                        _Value = value.Value;
                    }
                    else
                    {
                        _Value = value.Text;
                    }
                    Text = value.Text;

                    if (ag())
                    {
                        base.a(value.a(aj()));
                    }                    
                }
                // Assigned again because setting Text above runs _SyncWithItems, which can replace
                // _SelectedItem; this restores the requested item.
                _SelectedItem = value;
                if (editList != null)
                {
                    this.editList.a(this._SelectedItem);                    
                }
                this.OnSelectedIndexChanged(EventArgs.Empty);
                this.Invalidate();
            }
        }
        public event EventHandler SelectedIndexChanged;
        protected virtual void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, e);
        }
        public bool AutoComplete
        {
            get { return this._AutoComplete; }
            set { this._AutoComplete = value; }
        }
        protected override void b(EventArgs e)
        {
            base.b(e);
            _HandleTextKeyPress();
        }
        private void _HandleTextKeyPress()
        {
            // Autocomplete runs only with Items set, AutoComplete on and non-empty text. An item
            // found by Items.a for the typed prefix is selected, and a() is then given the item's
            // text length and the prefix length.
            if (Items != null && _AutoComplete && Text.Length > 0)
            {
                string prefix = Text;
                GridEXValueListItem item = Items.a(prefix);
                if (item != null)
                {
                    SelectedItem = item;
                    a(item.Text.Length, prefix.Length);
                }                
            }
        }
        protected override void a(char keyChar)
        {    
            // Type-ahead reacts only to letters and digits when y() is Janusd.c. The search passes
            // the current item's index, or -1 when nothing is selected, so repeated keys can move
            // on from the current item.
            if (Items != null && y() == Janusd.c
                && Char.IsLetterOrDigit(keyChar))
            {
                string prefix = keyChar.ToString(Application.CurrentCulture);
                int currentItemIndex = -1;
                if (_SelectedItem != null)
                    currentItemIndex = Items.IndexOf(_SelectedItem);
                GridEXValueListItem item = Items.a(currentItemIndex, prefix);
                if (item != null)
                {
                    SelectedItem=item;
                }
            }
        }
        public object Value
        {
            get
            {
                // When ad() is true and app is set, app's NumericEdit value is returned, with null
                // turned into an empty string.
                if (ad() && app != null)
                {
                    object value = ((NumericEdit)(object)app).Value;
                    if (value == null)
                        return "";
                    else
                        return value;
                }
                else
                    return _Value;
            }
            set
            {
                // The != test compares references, so an equal boxed value in a new instance still
                // runs the update.
                if (value != _Value)
                {
                    _Value = value;
                    if (ad())
                    {
                        // null and DBNull are both shown as empty text; this control's Text is
                        // then copied from app's Text.
                        if (value == DBNull.Value || value == null)
                            value = "";
                        string tString = "";
                        tString = Janus.Windows.GridEX.Internal.Janusu.c(value);
                        ((Control)(NumericEdit)(object)app).Text = tString;
                        Text = ((Control)app).Text;
                    }
                    else
                    {
                        if (_Value == null)
                        {
                            Text = "";
                            SelectedItem = null;
                        }
                        else if (Items != null)
                        {
                            // ReplaceValues items are found by value; otherwise by a string cast,
                            // where a non-string value throws and is caught as no selection. When
                            // nothing matches, SelectedItem = null clears _Value and Text, and
                            // writing Text afterwards runs _SyncWithItems. If the indexer finds no
                            // item for that text, Value ends up as the text.
                            if (Items.ReplaceValues)
                            {
                                SelectedItem = Items[_Value];
                            }
                            else
                            {
                                try
                                {
                                    SelectedItem = Items[(string)value];
                                }
                                catch
                                {
                                    SelectedItem = null;
                                }
                            }
                            if (_SelectedItem == null)
                            {
                                Text = Janus.Windows.GridEX.Internal.Janusu.c(value);
                            }                            
                        }
                        else
                        {
                            Text = Janus.Windows.GridEX.Internal.Janusu.c(value);
                        }
                    }
                    if (!_Updating)
                        _ValueUpdated = true;
                }
            }
        }
        public bool ValueUpdated
        {
            get { return _ValueUpdated; }
            set
            {
                if (value != _ValueUpdated)
                    _ValueUpdated = value;
            }
        }
        internal void _SetValueNoRecurse(Object newValue)
        {
            // _Updating stops _SyncWithItems from flagging the change or calling e() while Text
            // changes below. ValueUpdated is forced to false at the end, so a loaded value never
            // reads as a user edit.
            _Updating = true;
            _Value = newValue;            
            if (Items != null
                && Items.ReplaceValues)
            {
                if (_Value == null)
                    SelectedItem = null;
                else
                    SelectedItem = Items[_Value];
                if (_SelectedItem == null && newValue != null)
                    Text = Janus.Windows.GridEX.Internal.Janusu.c(newValue);
            }
            else if ((object)app
                is NumericEdit)
            {
                ((NumericEdit)(object)app).Value = newValue;
            }
            else
            {
                if (newValue == null)
                {
                    base.b("");
                }
                else
                {
                    base.b(Janus.Windows.GridEX.Internal.Janusu.c(_Value));
                }
            }
            _ValueUpdated = false;
            _Updating = false;
        }
        protected override void i()
        {
            if (editList != null)
                ((ScrollableBase)editList).a(ao());
        }
        public bool HasUnlistedText
        {
            get
            {
                // True only when Items are set, no item is selected and some text is present.
                if (Items != null
                    && _SelectedItem == null
                    && Text.Length > 0)
                    return true;
                return false;
            }
        }
        protected override void a(int value)
        {
            // Forwarded to the list only once it exists.
            if ((object)editList != null)
                editList.w(value);
        }
        #endregion

    }
}
