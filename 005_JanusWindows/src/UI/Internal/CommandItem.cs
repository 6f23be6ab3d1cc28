/*
 * Holds the per-item state that command bars, popup menus and tab strips keep for each thing they
 * draw: text, image and hit rectangles, and flags such as hot, pressed, focused and visible.
 * ControlItem is the shared base. CommandItem adds a UICommand, menu layout rectangles and a
 * lazily built accessible object. TabStripItem adds a tab page and hit testing that can take in a
 * separator next to the tab. ControlItemCollection links each item to itself and to its list
 * position, and repaints an area of its parent control when an item asks. Many one-line members
 * hand out references to the same fields under other names, so callers read and write those fields
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Setting Visible, ForeColorSet or Focused repaints only when the value really changes.
    /// Enabled and all the public fields never repaint, so code that changes them must invalidate
    /// the area itself.
    /// </summary>
    internal class ControlItem
    {
        #region Private members

        /// <summary>
        /// Items start enabled and visible; the other flags start false.
        /// </summary>
        private bool _Enabled = true;
        private bool _Visible = true;
        private UIFormatStyle _FormatStyle = null;
        private bool _ForeColorSet = false;
        private bool _Focused = false;

        #endregion

        #region Constructors

        /// <summary>
        /// No constructor sets Collection or CollectionIndex, so they stay null and -1 until a
        /// ControlItemCollection adds the item.
        /// </summary>
        public ControlItem()
        {
        }
        public ControlItem(string text, System.Windows.Forms.Control parentControl)
        {
            this.ParentControl = parentControl;
            this.Text = text;
        }
        public ControlItem(System.Windows.Forms.Control parentControl)
        {
            this.ParentControl = parentControl;
        }
        public ControlItem(string text)
        {
            this.Text = text;
        }
        /// <summary>
        /// No parent control is set here, so focus and fore-colour changes repaint nothing until
        /// the item joins a collection or gets a ParentControl.
        /// </summary>
        public ControlItem(string text, Rectangle bounds)
        {
            this.Text = text;
            this.Bounds = bounds;
        }

        #endregion

        #region PUBLIC Properties

        /// <summary>
        /// Stores the flag without any repaint.
        /// </summary>
        public bool Enabled
        {
            get { return this._Enabled; }
            set { this._Enabled = value; }
        }
        /// <summary>
        /// The repaint goes only through a collection. An item with no collection just stores the
        /// flag, even if ParentControl is set.
        /// </summary>
        public bool Visible
        {
            get { return this._Visible; }
            set
            {
                // Assigning the value the flag already holds returns early and costs no repaint.
                if (this._Visible != value)
                {
                    this._Visible = value;

                    if (this.Collection != null)
                    {
                        this.Collection.Owner(this.Bounds);
                    }
                }
            }
        }
        public UIFormatStyle FormatStyle
        {
            get { return this._FormatStyle; }
        }
        public bool ForeColorSet
        {
            get { return this._ForeColorSet; }
            set
            {
                if (this._ForeColorSet != value)
                {
                    this._ForeColorSet = value;

                    if (this.Collection != null)
                    {
                        Rectangle bounds = this.Bounds;
                        // The area grows by 2 pixels on every side before it is repainted, so
                        // Bounds (10,10,50,20) becomes (8,8,54,24) and pixels up to two outside
                        // the item are redrawn.
                        bounds.Inflate(2, 2);
                        this.Collection.Owner(bounds);
                    }
                    else if (this.ParentControl != null)
                    {
                        // With no collection, the same enlarged area is invalidated on
                        // ParentControl directly. With neither a collection nor a ParentControl,
                        // nothing is repainted.
                        Rectangle bounds = this.Bounds;
                        bounds.Inflate(2, 2);
                        this.ParentControl.Invalidate(bounds);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike ForeColorSet, this repaints exactly Bounds, with no enlargement. IsKeyboardFocus
        /// on CommandItem goes through this setter.
        /// </summary>
        public bool Focused
        {
            get { return this._Focused; }
            set
            {
                if (this._Focused != value)
                {
                    this._Focused = value;

                    if (this.Collection != null)
                    {
                        this.Collection.Owner(this.Bounds);
                    }
                    else if (this.ParentControl != null)
                    {
                        this.ParentControl.Invalidate(this.Bounds);
                    }
                }
            }
        }

        #endregion

        #region PUBLIC members

        /// <summary>
        /// ControlItemCollection.Add and Insert set this field, and Remove clears it. While it is
        /// non-null, repaint requests go to that collection's parent control instead of
        /// ParentControl.
        /// </summary>
        public Janus.Windows.UI.Internal.ControlItemCollection Collection = null;

        public bool IsClone = false;

        /// <summary>
        /// Zero-based position in Collection, or -1 outside any collection. The collection rewrites
        /// it after inserts and removals so it matches the list position.
        /// </summary>
        public int CollectionIndex = -1;

        public string Text = string.Empty;

        public Image SubImage = null;

        public Rectangle ImageBounds = Rectangle.Empty;

        /// <summary>
        /// Passed straight to Invalidate, so it is in the client coordinates of the control that
        /// gets repainted. TabStripItem also hit-tests against it.
        /// </summary>
        public Rectangle Bounds = Rectangle.Empty;

        // The floating bar's window (FloatingForm) reads its caption and button rectangles under these names.
        internal ref Rectangle azn { get { return ref this.TextBounds; } }
        /// <summary>
        /// Each of these returns a reference to the field itself, so assigning through the alias
        /// writes the field with no change check and no repaint.
        /// </summary>
        internal ref Rectangle boi { get { return ref this.ImageBounds; } }
        internal ref Rectangle boj { get { return ref this.TextBounds; } }
        internal ref string bok { get { return ref this.Text; } }
        internal ref int bog { get { return ref this.CollectionIndex; } }
        // UICommandBar (036) reads and writes the item's text, sub-image, index and collection under these names.
        internal ref string cdk { get { return ref this.Text; } }
        internal ref Image cdh { get { return ref this.SubImage; } }
        internal ref int cdg { get { return ref this.CollectionIndex; } }
        internal ref Janus.Windows.UI.Internal.ControlItemCollection cde { get { return ref this.Collection; } }

        // The command bars and the popup menu read the item's state through these methods: a is Visible,
        // b Enabled, c Hot (the pointer is over it) and d Pressed.
        internal bool a() { return this.Visible; }
        internal bool b() { return this.Enabled; }
        /// <summary>
        /// Goes through the Enabled setter, which also stores the value without repainting.
        /// </summary>
        internal void b(bool value) { this.Enabled = value; }
        internal bool c() { return this.Hot; }
        /// <summary>
        /// c(bool) and d(bool) write the plain Hot and Pressed fields, so nothing is invalidated
        /// and callers repaint the item themselves.
        /// </summary>
        internal void c(bool value) { this.Hot = value; }
        internal bool d() { return this.Pressed; }
        internal void d(bool value) { this.Pressed = value; }
        /// <summary>
        /// A by-reference alias of Pressed; writing it has the same effect as d(bool).
        /// </summary>
        internal ref bool MouseDown { get { return ref this.Pressed; } }

        public Rectangle TextBounds = Rectangle.Empty;

        /// <summary>
        /// Used for repainting only while Collection is null. Once the item is in a collection, the
        /// collection's own parent is used instead.
        /// </summary>
        public System.Windows.Forms.Control ParentControl = null;

        public bool Pressed = false;

        public bool Hot = false;

        /// <summary>
        /// Together with Pressed, this decides CommandItem.HasSelection.
        /// </summary>
        public bool Selected = false;

        #endregion
    }

    internal partial class CommandItem : ControlItem
    {
        #region Private members

        /// <summary>
        /// Holds the enum's zero value until it is set through AccessibleRole or a(role).
        /// </summary>
        private System.Windows.Forms.AccessibleRole _AccessibleRole;
        private System.Windows.Forms.AccessibleObject _AccessibleObject = null;

        #endregion

        #region Constructors

        public CommandItem()
        {
        }
        /// <summary>
        /// Sets no ParentControl, so repaints need a collection to add the item first.
        /// </summary>
        public CommandItem(Janus.Windows.UI.CommandBars.UICommand command, string text)
        {
            this.Text = text;
            this.Command = command;
        }
        public CommandItem(Janus.Windows.UI.CommandBars.UICommand command, string text, System.Windows.Forms.Control parentControl)
            : this(command, text)
        {
            this.ParentControl = parentControl;
        }

        #endregion

        #region PUBLIC Properties

        public bool SubMenuOpen = false;

        /// <summary>
        /// cdm and bon below both return a reference to this same field.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UICommandBar Owner = null;

        private string _Name = string.Empty;

        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }
        private bool _StartGroup = false;

        public bool StartGroup
        {
            get { return this._StartGroup; }
            set { this._StartGroup = value; }
        }

        /// <summary>
        /// May be null; HasIcon then reports no icon unless SubImage is set.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UICommand Command = null;

        // The command bar (036) reads and writes its owning bar under cdm, the popup menu under bon.
        internal ref Janus.Windows.UI.CommandBars.UICommandBar cdm { get { return ref this.Owner; } }
        internal ref Janus.Windows.UI.CommandBars.UICommandBar bon { get { return ref this.Owner; } }
        // The command bar (036) reads the open submenu, the rectangles, the focus and the index under
        // these names, the popup menu the check box under bot.
        internal ref bool e { get { return ref this.SubMenuOpen; } }
        internal ref bool Expanded { get { return ref this.SubMenuOpen; } }
        internal ref Rectangle ImageRectangle { get { return ref this.ImageBounds; } }
        internal ref Rectangle TextRectangle { get { return ref this.TextBounds; } }
        internal ref Rectangle DropDownRectangle { get { return ref this.ArrowBounds; } }
        internal ref Rectangle bot { get { return ref this.CheckBounds; } }
        /// <summary>
        /// Unlike the reference aliases above, this goes through Focused, so a real change repaints
        /// the item.
        /// </summary>
        internal bool IsKeyboardFocus { get { return this.Focused; } set { this.Focused = value; } }
        // The popup menu draws a group's first item with a line along its top, and sets the role it reports.
        internal bool bop { get { return this.StartGroup; } }
        internal void a(System.Windows.Forms.AccessibleRole role) { this.AccessibleRole = role; }
        /// <summary>
        /// A read-only copy of CollectionIndex, so it is -1 when the item is in no collection.
        /// </summary>
        internal int RelativeIndex { get { return this.CollectionIndex; } }

        /// <summary>
        /// The box of the edit part of a combo or text-box command; empty for other commands.
        /// </summary>
        public System.Drawing.Rectangle TextBoxRectangle = Rectangle.Empty;

        /// <summary>
        /// True while the item is selected, that is drawn highlighted.
        /// </summary>
        internal bool HasSelection() { return this.Selected || this.Pressed; }

        // Set while the item is drawn as a row of the customize dialog's command list.
        internal bool InCustomizeList;

        /// <summary>
        /// The shortcut text shown right-aligned in a menu row; empty when the command has none.
        /// </summary>
        public string theShortcut = string.Empty;
        /// <summary>
        /// True for an item that a menu shows from a bar's hidden overflow, laid out above the menu's own.
        /// </summary>
        public bool IsOverflowItem = false;
        /// <summary>
        /// True for an item on a bar whose command's control is placed inside the item.
        /// </summary>
        public bool HostsControl = false;
        /// <summary>
        /// True for an item whose command has subcommands, which the item opens in a popup.
        /// </summary>
        public bool IsParent = false;
        public bool PaintFasterFood = false;

        public System.Drawing.Rectangle ArrowBounds = Rectangle.Empty;

        public bool Checked = false;

        public System.Drawing.Rectangle CheckBounds = Rectangle.Empty;

        /// <summary>
        /// Checks run in order. An item SubImage wins. Then a null Command means no icon, then a
        /// checked command counts as having one even without an Icon, and last the command's own
        /// Icon decides. Example: SubImage null, IsChecked true, Icon null gives true.
        /// </summary>
        public bool HasIcon
        {
            get
            {
                if (this.SubImage != null) return true;
                if (this.Command == null) return false;
                if (this.Command.IsChecked) return true;
                if (this.Command.Icon != null) return true;

                return false;
            }
        }

        public System.Windows.Forms.AccessibleRole AccessibleRole
        {
            get { return this._AccessibleRole; }
            set { this._AccessibleRole = value; }
        }

        public System.Windows.Forms.AccessibleObject AccessibleObject
        {
            get
            {
                if (this._AccessibleObject == null)
                {
                    // The accessible object gets the collection's parent when the item is in a
                    // collection, and otherwise its own ParentControl, which may be null.
                    System.Windows.Forms.Control ctl = null;
                    if (this.Collection != null)
                    {
                        ctl = Collection.ParentControl;
                    }
                    else
                    {
                        ctl = this.ParentControl;
                    }

                    // Built only once. Later changes to Collection or ParentControl do not reach
                    // the cached object.
                    this._AccessibleObject = new Janus.Windows.UI.CommandBars.CommandItemAccessibleObject(this, ctl);
                }
                return this._AccessibleObject;
            }
        }

        #endregion
    }

    /// <summary>
    /// A CollectionBase list of ControlItems that keeps each item's Collection and CollectionIndex
    /// in step with its position. The typed lookups cast every element they touch to CommandItem or
    /// TabStripItem, and throw InvalidCastException when they meet another item type.
    /// </summary>
    internal class ControlItemCollection : System.Collections.CollectionBase
    {
        #region Constructors

        internal ControlItemCollection(System.Windows.Forms.Control parent)
        {
            this.ParentControl = parent;
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Owner dereferences this field without a check, so it must be set before any item asks
        /// for a repaint.
        /// </summary>
        internal System.Windows.Forms.Control ParentControl = null;

        /// <summary>
        /// Invalidates rect on the parent control. Passing true repaints child controls inside that
        /// area as well.
        /// </summary>
        internal void Owner(System.Drawing.Rectangle rect)
        {
            this.ParentControl.Invalidate(rect, true);
            
        }

        #endregion

        #region Public members

        /// <summary>
        /// The index is read before the append, so it equals the new position: with 3 items, the
        /// added one gets 3. Nothing shifts, so no renumbering is needed. An item already in
        /// another collection only has Collection re-pointed and stays listed in the old one.
        /// </summary>
        public void Add(ControlItem value)
        {
            value.Collection = this;
            value.CollectionIndex = base.List.Count;
            base.List.Add(value);
        }

        public void Insert(int index, ControlItem value)
        {
            // An index past the end becomes an append, so index 9 on 4 items becomes 4. A negative
            // index is not clamped, and IList.Insert rejects it.
            if (index > base.List.Count)
            {
                index = base.List.Count;
            }
            value.Collection = this;
            base.List.Insert(index, value);
            // Every item from index on moved one place, so all CollectionIndex values are
            // rewritten from their list positions.
            this.UpdateIndex();
        }

        public int IndexOf(ControlItem value)
        {
            return base.List.IndexOf(value);
        }

        /// <summary>
        /// An item that is not in the list is ignored. The item is detached before removal, and
        /// CollectionBase then calls OnRemoveComplete to renumber the items that moved up.
        /// </summary>
        public void Remove(ControlItem value)
        {
            if (base.List.Contains(value))
            {
                value.Collection = null;
                value.CollectionIndex = -1;
                base.List.Remove(value);
            }
        }

        /// <summary>
        /// CollectionBase calls this after each removal, including RemoveAt. RemoveAt does not
        /// touch the removed item's own Collection and CollectionIndex. Clear does not come here.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            this.UpdateIndex();
        }

        /// <summary>
        /// Sets each item's index to its list position. Inserting X at 1 into [A0,B1,C2] gives A0,
        /// X1, B2, C3.
        /// </summary>
        private void UpdateIndex()
        {
            for(int i = 0 ; i < base.Count ; i++)
            {
                ((ControlItem)base.InnerList[i]).CollectionIndex = i;
            }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Looks up by position, not by stored index, and casts the element to CommandItem.
        /// </summary>
        public CommandItem GetItem(int i)
        {
            return (CommandItem)base.List[i];
        }
        /// <summary>
        /// Linear search that returns the first item whose Command equals cmd, or null. Each
        /// element's Command is dereferenced, and a duplicate command after the first is never
        /// returned.
        /// </summary>
        public CommandItem this[Janus.Windows.UI.CommandBars.UICommand cmd]
        {
            get
            {
                foreach (CommandItem jnsc in base.List)
                {
                    if (jnsc.Command.Equals(cmd))
                    {
                        return jnsc;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// The same linear search over tab items, matched on TabPage, with null when none matches.
        /// </summary>
        public TabStripItem this[Janus.Windows.UI.Tab.UITabPage tabPage]
        {
            get
            {
                foreach (TabStripItem jnsc in base.List)
                {
                    if (jnsc.TabPage.Equals(tabPage))
                    {
                        return jnsc;
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// First looks for an item whose stored CollectionIndex matches, and only then falls back
        /// to the list position. While indices are in step both give the same item. An index out of
        /// range ends in ArgumentOutOfRangeException from List.
        /// </summary>
        public ControlItem this[int CollectionIndex]
        {
            get
            {
                foreach (ControlItem obj in base.List)
                {
                    if (obj.CollectionIndex == CollectionIndex)
                    {
                        return obj;
                    }
                }

                return (ControlItem)base.List[CollectionIndex];
            }
        }

        public bool Contains(ControlItem value)
        {
            return base.List.Contains(value);
        }

        // The command bar (036) reaches the same members under these names.
        internal ControlItem a(int index) { return this[index]; }
        internal void a(ControlItem value) { this.Add(value); }
        internal void b(ControlItem value) { this.Remove(value); }
        internal bool dcp(ControlItem value) { return this.Contains(value); }
        // The popup menu reaches them under these.
        internal bool csi(ControlItem value) { return this.Contains(value); }
        internal CommandItem csj(int index) { return this.GetItem(index); }
        internal CommandItem a(Janus.Windows.UI.CommandBars.UICommand command) { return this[command]; }
        internal CommandItem GetElement(int index) { return this.GetItem(index); }
        internal CommandItem GetElement(Janus.Windows.UI.CommandBars.UICommand command) { return this[command]; }
        internal CommandItem FindByCommand(Janus.Windows.UI.CommandBars.UICommand command) { return this[command]; }
        // The window theme's buttons (ButtonElement) repaint their area and find their control under these names.
        internal void a(System.Drawing.Rectangle rect) { this.Owner(rect); }
        internal System.Windows.Forms.Control cpc { get { return this.ParentControl; } }

        #endregion
    }

    /// <summary>
    /// One tab of a tab strip: its page, alignment, selection and layout flags, plus hit testing
    /// that can count a separator area beside or before the tab.
    /// </summary>
    internal class TabStripItem : ControlItem
    {
        #region Private members

        private Janus.Windows.UI.Tab.UITabPage _TabPage = null;
        private System.Windows.Forms.AccessibleObject _AccessibleObject = null;
        private bool _IsSelected = false;
        /// <summary>
        /// While this is set, IsInBounds uses a separator as large as the tab's thickness with a
        /// diagonal test, instead of a plain 5-pixel strip.
        /// </summary>
        private bool _IsFirst = true;

        #endregion

        #region Constructors

        public TabStripItem()
        {
        }
        public TabStripItem(System.Windows.Forms.Control parentControl)
        {
            this.ParentControl = parentControl;
        }
        public TabStripItem(string text, Janus.Windows.UI.Tab.UITabPage tabPage, Janus.Windows.UI.Tab.TabStripAlignment tabAlignment)
        {
            this.Text = text;
            this.TabPage = tabPage;
            this.TabAlignment = tabAlignment;
        }

        #endregion

        #region PUBLIC properties

        public Janus.Windows.UI.Tab.UITabPage TabPage
        {
            get { return this._TabPage; }
            set { this._TabPage = value; }
        }

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public System.Windows.Forms.AccessibleObject AccessibleObject
        {
            get
            {
                if (this._AccessibleObject == null)
                {
                    this._AccessibleObject = new Janus.Windows.UI.Tab.JNSDC(this);
                }
                return this._AccessibleObject;
            }
        }

        /// <summary>
        /// Without a separator, only Bounds counts. With one, a point hits if it is in the
        /// separator area or in OuterBounds. For horizontal strips the separator runs along the
        /// left of the tab, and for vertical strips along its top. An alignment outside the four
        /// cases leaves OuterBounds empty, so the result is false.
        /// </summary>
        public bool IsInBounds(int x, int y, bool HasSeperator)
        {
            if (HasSeperator == false)
            {
                if (this.Bounds.Contains(x, y)) return true;
            }
            else
            {
                Rectangle OuterBounds = Rectangle.Empty;
                Rectangle Seperator;
                int seperatorHeight = 0;
                switch (this.TabAlignment)
                {
                    case Janus.Windows.UI.Tab.TabStripAlignment.Top:
                    case Janus.Windows.UI.Tab.TabStripAlignment.Bottom:
                        {
                            // The first tab's separator is as wide as the tab is tall; for later
                            // tabs it is 5 pixels.
                            seperatorHeight = this.Bounds.Height;
                            if (this.IsFirst == false)
                            {
                                seperatorHeight = 5;
                            }
                            // Unless ToRightToLeft is set without PressedSeperator, the separator
                            // is carved from the left of Bounds and OuterBounds is the rest.
                            // Example: Bounds (0,0,100,20), first tab, gives separator (0,0,20,20)
                            // and OuterBounds (20,0,80,20).
                            if (this.ToRightToLeft == false || (this.PressedSeperator == true && HasSeperator == true))
                            {
                                Seperator = new Rectangle(
                                        this.Bounds.X, this.Bounds.Y,
                                        seperatorHeight, this.Bounds.Height);

                                OuterBounds = new Rectangle(
                                        this.Bounds.X + seperatorHeight, this.Bounds.Y,
                                        this.Bounds.Width - seperatorHeight, this.Bounds.Height);
                            }
                            else
                            {
                                // In right-to-left layout the separator sits outside Bounds, just
                                // to its left, and the whole of Bounds stays hittable.
                                Seperator = new Rectangle(
                                        this.Bounds.X - seperatorHeight, this.Bounds.Y,
                                        seperatorHeight, this.Bounds.Height);

                                OuterBounds = this.Bounds;
                            }

                            // A later tab's separator is a plain rectangle.
                            if (this.IsFirst == false)
                            {
                                if (Seperator.Contains(x, y)) return true;
                            }
                            else
                            {
                                // For the first tab, only x is checked against the separator's
                                // column, inclusively at both ends. A diagonal then decides.
                                if ((x >= Seperator.Left) && (x <= Seperator.Right))
                                {
                                    if (this.TabAlignment == Janus.Windows.UI.Tab.TabStripAlignment.Top)
                                    {
                                        // Top tabs hit when the distance from the separator's left
                                        // plus the distance from the tab's top reaches the height,
                                        // which is the lower-right triangle. With separator
                                        // (0,0,20,20), point (15,10) gives 25, a hit; point (5,10)
                                        // gives 15, a miss.
                                        if (x -
                                            Seperator.X +
                                            (y - this.Bounds.Y) >= Seperator.Height)
                                        {
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        // Bottom tabs measure from the tab's bottom instead, so
                                        // the upper-right triangle hits. With Bounds (0,0,100,20),
                                        // point (15,10) gives 15+10=25, a hit; point (5,15) gives
                                        // 10, a miss.
                                        if (x -
                                            Seperator.X +
                                            (this.Bounds.Bottom - y) >= this.Bounds.Height)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    case Janus.Windows.UI.Tab.TabStripAlignment.Left:
                    case Janus.Windows.UI.Tab.TabStripAlignment.Right:
                        {
                            // For vertical strips the same rules run on the other axis: the first
                            // tab's separator is as tall as the tab is wide, and 5 pixels
                            // otherwise.
                            seperatorHeight = this.Bounds.Width;
                            if (this.IsFirst == false)
                            {
                                seperatorHeight = 5;
                            }
                            // The separator is taken from the top of Bounds. In right-to-left
                            // layout without PressedSeperator, it lies just above Bounds.
                            if (this.ToRightToLeft == false || (this.PressedSeperator == true && HasSeperator == true))
                            {
                                Seperator = new Rectangle(
                                this.Bounds.X, this.Bounds.Y,
                                this.Bounds.Width, seperatorHeight);

                                OuterBounds = new Rectangle(
                                    this.Bounds.X, this.Bounds.Y + seperatorHeight,
                                    this.Bounds.Width, this.Bounds.Height - seperatorHeight);
                            }
                            else
                            {
                                Seperator = new Rectangle(
                                    this.Bounds.X, this.Bounds.Y - seperatorHeight,
                                    this.Bounds.Width, seperatorHeight);

                                OuterBounds = this.Bounds;
                            }

                            if (this.IsFirst == false)
                            {
                                if (Seperator.Contains(x, y)) return true;
                            }
                            else
                            {
                                if ((y >= Seperator.Top) && (y <= Seperator.Bottom))
                                {
                                    if (this.TabAlignment == Janus.Windows.UI.Tab.TabStripAlignment.Left)
                                    {
                                        // Left tabs hit in the lower-right triangle: the distance
                                        // down from the separator plus the distance from the tab's
                                        // left must reach the width. Example: Bounds (0,0,20,100),
                                        // point (10,15) gives 25, a hit.
                                        if (y -
                                            Seperator.Y +
                                            (x - this.Bounds.X) >= this.Bounds.Width)
                                        {
                                            return true;
                                        }
                                    }
                                    else
                                    {
                                        // Right tabs measure from the tab's right edge, so the
                                        // lower-left triangle of the separator hits.
                                        if (y -
                                            Seperator.Top +
                                            (this.Bounds.Right - x) >= this.Bounds.Width)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
                // Reached when the separator test missed. In right-to-left layout OuterBounds is
                // the whole of Bounds.
                if (OuterBounds.Contains(x, y)) return true;
            }
            return false;
        }

        public bool IsSelected
        {
            get { return this._IsSelected; }
            set { this._IsSelected = value; }
        }
        public bool IsFirst
        {
            get { return this._IsFirst; }
            set { this._IsFirst = value; }
        }

        public bool PageScrollButtonPushed = false;
        /// <summary>
        /// When set, the separator is placed inside Bounds even for right-to-left tabs.
        /// </summary>
        public bool PressedSeperator = false;

        public Janus.Windows.UI.Tab.TabStripAlignment TabAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;

        /// <summary>
        /// When set and PressedSeperator is not, the separator lies outside Bounds, before the tab:
        /// to its left, or above it.
        /// </summary>
        public bool ToRightToLeft = false;

        public int TabPageId = -1;


        #endregion
    }
}
