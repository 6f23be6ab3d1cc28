/*
 * Hosts a design-time collection editor page: a toolbar, a list of the collection's items and a
 * property grid for the selected item. A ribbon or status bar collection is assigned through
 * ICommandEditorPage.SelectedObject, and its items are copied into a private working list. Adding,
 * moving and property edits change only that list and the grid until CommitChanges writes it back.
 * Remove and Clear commit at once. Commit replaces the live collection's contents, disposes items
 * that were dropped, relays layout to the owning ribbon or status bar, and raises RefreshTree so
 * the host can rebuild its tree view.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;

namespace Janus.Windows.Ribbon.Design
{
    /// <summary>
    /// Hidden from the toolbox; the page is created only by the collection editor hosts through the
    /// internal constructors.
    /// </summary>
    [ToolboxItem(false)]
    internal class EditCollectionDialog : UserControl, ICommandEditorPage
    {
        #region private data
        private IContainer components;
        /// <summary>
        /// The live collection being edited, as passed to SelectedObject. It is only rewritten by
        /// the Commit methods.
        /// </summary>
        private ICollection objCollection;
        /// <summary>
        /// Set by InitList from the runtime type of objCollection, and used by Commit and
        /// AddNewItem to choose the typed code path.
        /// </summary>
        private CollectionType _collType;
        /// <summary>
        /// Bit mask tested by Support; with All, every option passes the mask check and only the
        /// state checks decide.
        /// </summary>
        private ToolbarOptions _options = ToolbarOptions.All;
        private ToolStrip Editor;
        private ToolStripButton ClearButton;
        private ToolStripButton RemoveButton;
        private ToolStripSeparator CmdSep;
        private ToolStripButton MoveDownButton;
        private ToolStripButton MoveUpButton;
        private ImageList myImgList;
        private ListBox lstItems;
        private Splitter splitter1;
        private PropertyGrid prop;
        /// <summary>
        /// Working copy of objCollection's items in display order. The list box rows are rebuilt
        /// from it, so its indexes match lstItems indexes.
        /// </summary>
        private ArrayList internalCollection;

        /// <summary>
        /// Fallback row icon, also used to size list rows; when null, DrawItem draws no image at
        /// all.
        /// </summary>
        private Image _icon;

        /// <summary>
        /// Static keys into the inherited Events list. They only identify the handler slots, so one
        /// shared instance per key is enough.
        /// </summary>
        private static object SelectedObjectChangedEvent = new object();
        private static object RefreshTreeEvent = new object();

        /// <summary>
        /// Which typed collection is loaded; None makes Commit a no-op that returns true.
        /// </summary>
        private enum CollectionType
        {
            None,
            Commands,
            Groups,
            Tabs,
            ContextualTabs,
            GalleryItems
        }
        #endregion

        #region construction
        /// <summary>
        /// Exactly one of ribbon or ribbonStatusBar is set by the internal constructors; it decides
        /// AddNewItem's default command and how AddStatusBarPanels relays layout.
        /// </summary>
        private Ribbon ribbon;
        private RibbonStatusBar ribbonStatusBar; 
        private ToolStripDropDownButton dropDownButton1;

        /// <summary>
        /// Editor for a status bar's collection; ribbon stays null, so new commands get a null
        /// ParentRibbon.
        /// </summary>
        internal EditCollectionDialog(RibbonStatusBar statusBar)
        {
            InitializeComponent();
            // Hides the property grid's command verbs pane for every constructor.
            prop.CommandsVisibleIfAvailable = false;
            ribbonStatusBar = statusBar;
        }

        /// <summary>
        /// Editor for a ribbon's collections; ribbonStatusBar stays null, so the status bar panel
        /// entry never appears in the New menu.
        /// </summary>
        internal EditCollectionDialog(Ribbon ribbon)
        {
            InitializeComponent();
            prop.CommandsVisibleIfAvailable = false;
            this.ribbon = ribbon;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Constructor
        /// </summary>
        public EditCollectionDialog()
            : base()
        {
            InitializeComponent();
            prop.CommandsVisibleIfAvailable = false;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Dispose resources for this class.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal are the designer components released, which includes the
            // image list.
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

        #region private methods
        /// <summary>
        /// Called after every commit so the owner lays out again with the new items: the ribbon
        /// when this page was built for a ribbon, otherwise the status bar.
        /// </summary>
        internal void AddStatusBarPanels()
        {
            if (ribbon != null)
                ribbon.InvalidateRibbonLayout();
            else
                ribbonStatusBar.UpdateLayout();
        }

        /// <summary>
        /// Assigning a collection resets the whole page through InitList, unless it is the same
        /// reference already shown.
        /// </summary>
        object ICommandEditorPage.SelectedObject
        {
            get { return objCollection; }
            set
            {
                // Null is not an ICollection either, so null also throws ArgumentException here.
                if (!(value is ICollection))
                    throw new ArgumentException();
                if (objCollection != value)
                {
                    objCollection = (ICollection)value;
                    InitList();
                }
            }
        }

        /// <summary>
        /// Rebuilds the New button's drop-down from what the collection's parent accepts. Each
        /// CanBeParentTo check that passes adds one menu entry wired to a matching Add handler;
        /// ContainerControl adds four entries (combo box, check box, text box and control box).
        /// Image indexes refer to the keys named in InitializeComponent. For collections other than
        /// CommandCollection the menu is emptied, so ToolsClicked's "newitem" case adds through
        /// AddNewItem instead.
        /// </summary>
        private void InitTypeList()
        {
            CommandCollection col = objCollection as CommandCollection;
            if (col != null)
            {
                dropDownButton1.DropDownItems.Clear();
                // The status bar panel entry also needs a status bar owner, so ribbon editors
                // never offer it.
                if (col.parent.CanBeParentTo(CommandType.StatusBarPanel) && ribbonStatusBar != null)
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewStatusBarPanelCommand");
                    AddCommand.Image = myImgList.Images[13];

                    AddCommand.Name = ("statusBarPanelToolStripMenuItem1");
                    AddCommand.Click += AddCommandStatusBarPanel;

                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.SmallButton))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewSmallButtonCommand");
                    AddCommand.Image = myImgList.Images[13];

                    AddCommand.Name = ("smallButtonToolStripMenuItem");
                    AddCommand.Click += AddCommandSmallButton;

                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.DropDownButton))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewDropDownButtonCommand");
                    AddCommand.Image = myImgList.Images[15];

                    AddCommand.Name = ("dropDownButtonToolStripMenuItem");
                    AddCommand.Click += AddCommandDropDownButton;

                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.ButtonGroup))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewButtonGroupCommand");
                    AddCommand.Image = myImgList.Images[10];

                    AddCommand.Name = ("buttonGroupToolStripMenuItem");
                    AddCommand.Click += AddCommandButtonGroup;

                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.Box))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewCommandBoxCommand");
                    AddCommand.Image = myImgList.Images[14];

                    AddCommand.Name = ("commandBoxToolStripMenuItem");
                    AddCommand.Click += AddCommandBox;

                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.Separator))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewSeparatorCommand");
                    AddCommand.Image = myImgList.Images[20];
                    AddCommand.Click += AddSeparator;

                    AddCommand.Name = ("separatorToolStripMenuItem");
                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.Label))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewLabelCommand");
                    AddCommand.Image = myImgList.Images[19];
                    AddCommand.Click += AddLabel;
                    AddCommand.Name = ("labelToolStripMenuItem");
                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.ContainerControl))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewComboBoxCommand");
                    AddCommand.Image = myImgList.Images[12];
                    AddCommand.Click += AddCommandComboBox;
                    AddCommand.Name = ("comboBoxToolStripMenuItem");
                    dropDownButton1.DropDownItems.Add(AddCommand);

                    AddCommand = new ToolStripMenuItem("NewCheckBoxCommand");
                    AddCommand.Image = myImgList.Images[11];
                    AddCommand.Click += AddCommandCheckBox;
                    AddCommand.Name = ("checkBoxToolStripMenuItem");
                    dropDownButton1.DropDownItems.Add(AddCommand);

                    AddCommand = new ToolStripMenuItem("NewTextBoxCommand");
                    AddCommand.Image = myImgList.Images[17];
                    AddCommand.Click += AddCommandTextBox;
                    AddCommand.Name = ("textBoxToolStripMenuItem");
                    dropDownButton1.DropDownItems.Add(AddCommand);

                    AddCommand = new ToolStripMenuItem("NewControlBoxCommand");
                    AddCommand.Image = myImgList.Images[16];
                    AddCommand.Name = ("controlBoxToolStripMenuItem");
                    AddCommand.Click += AddCommandControlBox;
                    dropDownButton1.DropDownItems.Add(AddCommand);
                }

                if (col.parent.CanBeParentTo(CommandType.Gallery))
                {
                    ToolStripMenuItem AddCommand = new ToolStripMenuItem("NewGalleryCommand");
                    AddCommand.Image = myImgList.Images[18];
                    AddCommand.Click += AddGallery;
                    AddCommand.Name = ("galleryToolStripMenuItem");
                    dropDownButton1.DropDownItems.Add(AddCommand);
                }
                // Only command collections show the arrow, which signals that New opens a menu
                // rather than adding directly.
                dropDownButton1.ShowDropDownArrow = true;
            }
            else
            {
                // Mono's drop-down button takes no null drop-down: its entries are cleared instead.
                dropDownButton1.DropDownItems.Clear();
                dropDownButton1.ShowDropDownArrow = false;
            }
        }

        /// <summary>
        /// Resets the page for a newly assigned collection: classify it, rebuild the New menu, copy
        /// its items into internalCollection, fill the list, select the first row and update the
        /// toolbar. The order matters because UpdateListBox reads internalCollection, and selecting
        /// row 0 fires lstCommands_Selected, which needs the list already filled.
        /// </summary>
        private void InitList()
        {
            if (objCollection == null)
            {
                _collType = CollectionType.None;
            }
            else if (objCollection is CommandCollection)
            {
                _collType = CollectionType.Commands;
            }
            else if (objCollection is RibbonGroupCollection)
            {
                _collType = CollectionType.Groups;
            }
            else if (objCollection is RibbonTabCollection)
            {
                _collType = CollectionType.Tabs;
            }
            else if (objCollection is RibbonContextualTabCollection)
            {
                _collType = CollectionType.ContextualTabs;
            }
            else if (objCollection is GalleryItemCollection)
            {
                _collType = CollectionType.GalleryItems;
            }
            // InitTypeList must run after _collType is not needed but before any selection, since
            // it only reads objCollection.
            InitTypeList();
            //Init internal collection
            internalCollection = new ArrayList(objCollection.Count);
            foreach (object o in objCollection)
                internalCollection.Add(o);
            //Init ListBox
            UpdateListBox();
            // An empty collection leaves nothing selected, so RefreshToolbar sees an empty grid
            // and disables all edit buttons.
            if (lstItems.Items.Count > 0)
                lstItems.SelectedIndex = 0;

            RefreshToolbar();
        }

        /// <summary>
        /// Rebuilds every row from internalCollection as a DictionaryEntry whose Key is the display
        /// text and whose Value is the item. DrawItem, selection, removal and the Can* checks all
        /// unpack this pair. Owner drawing is turned off while the rows are refilled and restored
        /// afterwards, then the list is invalidated so each row repaints through
        /// lstCommands_DrawItem. The caller must restore the selection, since Clear drops it.
        /// </summary>
        private void UpdateListBox()
        {
            lstItems.DrawMode = DrawMode.Normal;
            lstItems.Items.Clear();
            for (int i = 0; i < internalCollection.Count; i++)
            {
                lstItems.Items.Add(
                    new DictionaryEntry(
                    FormatDisplayValue(i, internalCollection[i]),
                    internalCollection[i]
                    )
                );
            }
            lstItems.DrawMode = DrawMode.OwnerDrawFixed;
            lstItems.Invalidate();
        }

        /// <summary>
        /// Builds the row text from the first of the Key, Name and DisplayText properties the item
        /// exposes, matched case-insensitively. For example, index 2 with Key "Bold" gives "2 :
        /// Bold"; with an empty Key it falls back to the type name, as "2 : ButtonCommand".
        /// </summary>
        private string FormatDisplayValue(int index, object obj)
        {
            PropertyDescriptor p = TypeDescriptor.GetProperties(obj).Find("Key", true);
            string ret = "";
            if (p == null)
                p = TypeDescriptor.GetProperties(obj).Find("Name", true);
            if (p == null)
                p = TypeDescriptor.GetProperties(obj).Find("DisplayText", true);
            if (p != null)
                ret = (string)p.GetValue(obj);
            if (ret.Length > 0)
                return String.Format("{0} : {1}", index, ret);
            return
                String.Format("{0} : {1}", index, obj.GetType().Name);
        }

        /// <summary>
        /// Data Changed Event
        /// </summary>
        public event EventHandler DataChanged;

        /// <summary>
        /// On Data Changed
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDataChanged(EventArgs e)
        {
            // Raised after every toolbar click and every property grid edit, so a host can know
            // the page holds changes.
            if (DataChanged != null)
            {
                DataChanged(this, e);
            }
        }

        /// <summary>
        /// Disable Cancel Event
        /// </summary>
        public event EventHandler DisableCancel;

        /// <summary>
        /// On Disable Cancel
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDisableCancel(EventArgs e)
        {
            if (DisableCancel != null)
            {
                DisableCancel(this, e);
            }
        }

        /// <summary>
        /// The host's commit entry point; it writes internalCollection back through the typed
        /// Commit method.
        /// </summary>
        bool ICommandEditorPage.CommitChanges()
        {
            return Commit();
        }

        Image ICommandEditorPage.ItemImage
        {
            get { return _icon; }
            // Row height is the font height plus 2, raised to the icon height plus 2 when that is
            // larger. For a 13.4 pixel font and a 16 pixel icon: 13 + 2 = 15, then 16 + 2 = 18, so
            // rows are 18 pixels.
            set
            {
                _icon = value;
                int height = (int)lstItems.Font.GetHeight() + 2;
                if (_icon != null && _icon.Height + 2 > height)
                    height = _icon.Height + 2;
                lstItems.ItemHeight = height;
                lstItems.Refresh();                
            }
        }

        /// <summary>
        /// Intentionally empty: the page takes no designer site.
        /// </summary>
        void ICommandEditorPage.SetSite(ISite site)
        {
        }

        /// <summary>
        /// Dispatches on _collType. Each typed method returns true, as does the None case, so this
        /// result is always true.
        /// </summary>
        private bool Commit()
        {
            switch (_collType)
            {
                case CollectionType.Commands:
                    return CommitCommandCollectionEdits();
                case CollectionType.Groups:
                    return CommitGroupCollectionEdits();
                case CollectionType.ContextualTabs:
                    return CommitContextualTabCollectionEdits();
                case CollectionType.GalleryItems:
                    return CommitGalleryItemCollectionEdits();
                case CollectionType.Tabs:
                    return CommitTabCollectionEdits();
                default:
                    return true;
            }
        }

        /// <summary>
        /// Writes the working list back: remember the current items, clear the collection, add the
        /// working items in their new order, then dispose each old item the collection no longer
        /// contains. Disposal must come after AddRange, or kept items would be disposed too. The
        /// other four Commit methods follow the same steps for their item types.
        /// </summary>
        private bool CommitCommandCollectionEdits()
        {
            CommandCollection col = (CommandCollection)objCollection;
            ArrayList toCheck = new ArrayList();
            foreach (CommandBase item in col)
                toCheck.Add(item);
            // The collection is cleared before AddRange so the new order replaces the old one
            // instead of appending duplicates.
            col.Clear();
            CommandBase[] ar = new CommandBase[internalCollection.Count];
            internalCollection.CopyTo(ar);
            col.AddRange(ar);
            // Contains is checked against the refilled collection, so an item moved to another
            // position survives while one that was removed from the working list is disposed.
            foreach (CommandBase item in toCheck)
            {
                if (!col.Contains(item))
                    item.Dispose();
            }
            AddStatusBarPanels();
            OnRefreshTree(EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Same snapshot, clear, refill and dispose sequence as CommitCommandCollectionEdits, for
        /// ribbon groups.
        /// </summary>
        private bool CommitGroupCollectionEdits()
        {
            RibbonGroupCollection groups = (RibbonGroupCollection)objCollection;
            ArrayList toCheck = new ArrayList();            
            foreach (RibbonGroup item in groups)
                toCheck.Add(item);
            groups.Clear();
            RibbonGroup[] ar = new RibbonGroup[internalCollection.Count];
            internalCollection.CopyTo(ar);
            groups.AddRange(ar);
            foreach (RibbonGroup item in toCheck)
            {
                if (!groups.Contains(item))
                    item.Dispose();
            }
            AddStatusBarPanels();
            OnRefreshTree(EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Same snapshot, clear, refill and dispose sequence, for contextual tabs.
        /// </summary>
        private bool CommitContextualTabCollectionEdits()
        {
            RibbonContextualTabCollection tabColl = (RibbonContextualTabCollection)objCollection;
            ArrayList toCheck = new ArrayList();
            foreach (RibbonContextualTab item in tabColl)
                toCheck.Add(item);
            tabColl.Clear();
            RibbonContextualTab[] ar = new RibbonContextualTab[internalCollection.Count];
            internalCollection.CopyTo(ar);
            tabColl.AddRange(ar);
            foreach (RibbonContextualTab item in toCheck)
            {
                if (!tabColl.Contains(item))
                    item.Dispose();
            }
            AddStatusBarPanels();
            OnRefreshTree(EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Same snapshot, clear, refill and dispose sequence, for gallery items.
        /// </summary>
        private bool CommitGalleryItemCollectionEdits()
        {
            GalleryItemCollection col = (GalleryItemCollection)objCollection;
            ArrayList toCheck = new ArrayList();
            foreach (GalleryItem item in col)
                toCheck.Add(item);
            col.Clear();
            GalleryItem[] ar = new GalleryItem[internalCollection.Count];
            internalCollection.CopyTo(ar);
            col.AddRange(ar);
            foreach (GalleryItem item in toCheck)
            {
                if (!col.Contains(item))
                    item.Dispose();
            }
            AddStatusBarPanels();
            OnRefreshTree(EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Same snapshot, clear, refill and dispose sequence, for ribbon tabs.
        /// </summary>
        private bool CommitTabCollectionEdits()
        {
            RibbonTabCollection tabCol = (RibbonTabCollection)objCollection;
            ArrayList toCheck = new ArrayList();
            foreach (RibbonTab item in tabCol)
                toCheck.Add(item);
            tabCol.Clear();
            RibbonTab[] ar = new RibbonTab[internalCollection.Count];
            internalCollection.CopyTo(ar);
            tabCol.AddRange(ar);
            foreach (RibbonTab item in toCheck)
            {
                if (!tabCol.Contains(item))
                    item.Dispose();
            }
            AddStatusBarPanels();
            OnRefreshTree(EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// An option first has to be in the _options mask. Some options then also depend on state:
        /// Clear needs at least one working item, MoveUp needs a selection below the first row,
        /// MoveDown needs a selection that is not the last row, and Remove needs any selection.
        /// Other options pass on the mask alone.
        /// </summary>
        bool ICommandEditorPage.Support(ToolbarOptions option)
        {
            bool ret = (option & _options) != 0;
            
            if (ret)
                switch (option)
                {
                    case ToolbarOptions.Clear:
                        ret = internalCollection.Count > 0;
                        break;

                    case ToolbarOptions.MoveDown:
                        ret = lstItems.SelectedIndex != lstItems.Items.Count - 1;
                        break;

                    case ToolbarOptions.MoveUp:
                        ret = lstItems.SelectedIndex >= 1;
                        break;

                    case ToolbarOptions.Remove:
                        ret = lstItems.SelectedIndex != -1;
                        break;

                }
            return ret;
        }

        /// <summary>
        /// Sets each toolbar button from the current state. With nothing in the property grid,
        /// every edit button is disabled. Otherwise Remove needs a removable selected item, Clear
        /// needs CanRemove, and the move buttons depend on the selected position. Called after
        /// every selection change through UpdatePropertyGrid and once from InitList.
        /// </summary>
        private void RefreshToolbar()
        {
            if (prop.SelectedObject == null)
            {
                ClearButton.Enabled = false;
                MoveDownButton.Enabled = false;
                MoveUpButton.Enabled = false;
                RemoveButton.Enabled = false;
                return;
            }
            else
                RemoveButton.Enabled = lstItems.SelectedIndex != -1;

            // CanRemoveSelected reads lstItems.SelectedItem, so it is only consulted once a
            // selection is known to exist.
            if (RemoveButton.Enabled)
                RemoveButton.Enabled = CanRemoveSelected;

            ClearButton.Enabled = CanRemove;
            MoveDownButton.Enabled = lstItems.SelectedIndex < lstItems.Items.Count - 1;
            MoveUpButton.Enabled = lstItems.SelectedIndex > 0;
        }


        /// <summary>
        /// Clear is allowed only when the working list is not empty and every item in the committed
        /// collection reports IsRemovable. Gallery item collections skip the per-item check and
        /// return true.
        /// </summary>
        private bool CanRemove
        {
            get
            {
                if (internalCollection.Count == 0)
                {
                    return false;
                }

                if (objCollection is CommandCollection)
                {
                    CommandCollection col = (CommandCollection)objCollection;
                    foreach (CommandBase comm in col)
                    {
                        if (!comm.IsRemovable)
                            return false;
                    }
                }
                else if (objCollection is RibbonGroupCollection)
                {
                    RibbonGroupCollection groups = (RibbonGroupCollection)objCollection;
                    foreach (RibbonGroup comm in groups)
                    {
                        if (!comm.IsRemovable)
                            return false;
                    }
                }
                else if (objCollection is RibbonTabCollection)
                {
                    RibbonTabCollection groups = (RibbonTabCollection)objCollection;
                    foreach (RibbonTab comm in groups)
                    {
                        if (!comm.IsRemovable)
                            return false;
                    }
                }
                else if (objCollection is RibbonContextualTabCollection)
                {
                    RibbonContextualTabCollection groups = (RibbonContextualTabCollection)objCollection;
                    foreach (RibbonContextualTab comm in groups)
                    {
                        if (!comm.IsRemovable)
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Checks IsRemovable on the selected row's item for the four collection types that expose
        /// it; any other type returns true. The caller must ensure a row is selected.
        /// </summary>
        private bool CanRemoveSelected
        {
            get
            {
                if (objCollection is CommandCollection)
                {
                    DictionaryEntry ents = ((DictionaryEntry)lstItems.SelectedItem);
                    CommandBase comm = (CommandBase)ents.Value;
                    return comm.IsRemovable;
                }
                if (objCollection is RibbonGroupCollection)
                {
                    DictionaryEntry ents = ((DictionaryEntry)lstItems.SelectedItem);
                    RibbonGroup comm = (RibbonGroup)ents.Value;
                    return comm.IsRemovable;
                }
                if (objCollection is RibbonTabCollection)
                {
                    DictionaryEntry ents = ((DictionaryEntry)lstItems.SelectedItem);
                    RibbonTab comm = (RibbonTab)ents.Value;
                    return comm.IsRemovable;
                }
                if (objCollection is RibbonContextualTabCollection)
                {
                    RibbonContextualTab comm = (RibbonContextualTab)((DictionaryEntry)lstItems.SelectedItem).Value;
                    return comm.IsRemovable;
                }
                return true;
            }
        }

        /// <summary>
        /// Decides whether the property grid is enabled for the selected item: IsMovable for
        /// commands and groups, IsShortcutMovable for tabs and contextual tabs, and true for other
        /// types. Needs a selected row.
        /// </summary>
        private bool CanMove
        {
            get
            {
                if (objCollection is CommandCollection)
                {
                    DictionaryEntry ents = ((DictionaryEntry)lstItems.SelectedItem);
                    CommandBase comm = (CommandBase)ents.Value;
                    return comm.IsMovable;
                }
                if (objCollection is RibbonGroupCollection)
                {
                    DictionaryEntry ents = ((DictionaryEntry)lstItems.SelectedItem);
                    RibbonGroup comm = (RibbonGroup)ents.Value;
                    return comm.IsMovable;
                }
                if (objCollection is RibbonTabCollection)
                {
                    DictionaryEntry ents = ((DictionaryEntry)lstItems.SelectedItem);
                    RibbonTab comm = (RibbonTab)ents.Value;
                    return comm.IsShortcutMovable;
                }
                if (objCollection is RibbonContextualTabCollection)
                {
                    RibbonContextualTab comm = (RibbonContextualTab)((DictionaryEntry)lstItems.SelectedItem).Value;
                    return comm.IsShortcutMovable;
                }
                return true;
            }
        }

        /// <summary>
        /// Used when New is clicked without a drop-down menu. For a command collection the default
        /// item is a small button in a ribbon editor and a status bar panel otherwise.
        /// </summary>
        private void AddNewItem()
        {
            switch (_collType)
            {
                case CollectionType.Tabs:
                    AddRibbonTab();
                    break;
                case CollectionType.GalleryItems:
                    AddGalleryItem();
                    break;
                case CollectionType.ContextualTabs:
                    AddContextualTab();
                    break;
                case CollectionType.Commands:
                    if (ribbon != null)
                        AddCommand(new ButtonCommand(), "NewSmallButtonCommand");
                    else
                        AddCommand(new StatusBarPanel(), "NewStatusBarPanelCommand");
                    break;
                case CollectionType.Groups:
                    AddRibbonGroup();
                    break;
            }
        }

        /// <summary>
        /// Removes the selected item from the working list, then keeps the selection at the same
        /// row index when it still exists, otherwise at the new last row. For example, removing row
        /// 2 of 3 selects row 1. Removing the only item leaves index -1, so the grid is cleared
        /// explicitly. The removal is committed at once, which disposes the removed item.
        /// </summary>
        private void RemoveSelectedItem()
        {
            if (lstItems.SelectedItem != null)
            {
                int idx = lstItems.SelectedIndex;
                object selected = ((DictionaryEntry)lstItems.SelectedItem).Value;
                internalCollection.Remove(selected);
                UpdateListBox();
                if (idx < lstItems.Items.Count)
                {
                    lstItems.SelectedIndex = idx;
                }
                else
                {
                    lstItems.SelectedIndex = lstItems.Items.Count - 1;
                    if (lstItems.SelectedIndex == -1)
                    {
                        // Clearing the grid and calling UpdatePropertyGrid disables the edit
                        // buttons, because no SelectedIndexChanged handler updates them in this
                        // case.
                        prop.SelectedObject = null;
                        UpdatePropertyGrid(EventArgs.Empty);
                    }
                }
                Commit();
                OnRefreshTree(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Empties the working list and commits at once, so every previous item is disposed; the
        /// grid is cleared because no row remains to select.
        /// </summary>
        private void ClearAllItems()
        {
            internalCollection.Clear();
            UpdateListBox();
            prop.SelectedObject = null;
            UpdatePropertyGrid(EventArgs.Empty);
            Commit();
            OnRefreshTree(EventArgs.Empty);
        }

        private void MoveUpCommand()
        {
            MoveUp(lstItems.SelectedIndex);
        }

        private void MoveDownCommand()
        {
            MoveDown(lstItems.SelectedIndex);
        }
        #endregion

        #region ICommandEditorPage Members

        /// <summary>
        /// SelectedObjectChanged and RefreshTree are stored in the Component Events list under the
        /// static keys, not as field-backed events.
        /// </summary>
        event EventHandler ICommandEditorPage.SelectedObjectChanged
        {
            add
            {
                Events.AddHandler(SelectedObjectChangedEvent, value);
            }
            remove
            {
                Events.RemoveHandler(SelectedObjectChangedEvent, value);
            }
        }

        /// <summary>
        /// Occurs when refresh treeview
        /// </summary>
        event EventHandler ICommandEditorPage.RefreshTree
        {
            add
            {
                Events.AddHandler(RefreshTreeEvent, value);
            }
            remove
            {
                Events.RemoveHandler(RefreshTreeEvent, value);
            }
        }
        /// <summary>
        /// Tells the host to rebuild its tree after commits and moves. Remove and Clear raise it
        /// twice, once inside the Commit method and once here.
        /// </summary>
        private void OnRefreshTree(EventArgs e)
        {
            EventHandler fn = Events[RefreshTreeEvent] as EventHandler;
            if (fn != null)
                fn(this, e);
        }
        /// <summary>
        /// Refreshes the toolbar first, then notifies SelectedObjectChanged handlers that the
        /// grid's object changed.
        /// </summary>
        private void UpdatePropertyGrid(EventArgs e)
        {
            RefreshToolbar();

            EventHandler fn = Events[SelectedObjectChangedEvent] as EventHandler;
            if (fn != null)
                fn(this, e);
        }
        /// <summary>
        /// Swaps the item at idx with the one above it and moves the selection along. For example,
        /// idx 2 swaps rows 2 and 1 and selects row 1. Row 0 is left alone. The change stays in the
        /// working list until a commit.
        /// </summary>
        private void MoveUp(int idx)
        {
            if (idx > 0)
            {
                object obj = internalCollection[idx];
                int up = idx - 1;
                internalCollection[idx] = internalCollection[up];
                internalCollection[up] = obj;
                UpdateListBox();
                lstItems.SelectedIndex = up;
                lstItems.Refresh();
            }
        }
        /// <summary>
        /// Swaps the item at idx with the one below it and selects the new position. The last row
        /// is left alone.
        /// </summary>
        private void MoveDown(int idx)
        {
            if (idx < internalCollection.Count - 1)
            {
                object obj = internalCollection[idx];
                int down = idx + 1;
                internalCollection[idx] = internalCollection[down];
                internalCollection[down] = obj;
                UpdateListBox();
                lstItems.SelectedIndex = down;
                lstItems.Refresh();
            }
        }

        /// <summary>
        /// Finds the item by reference, not by Equals, and selects its row; an item that is absent
        /// leaves the selection unchanged.
        /// </summary>
        private void SetSelectedItem(object item)
        {
            for (int i = 0; i < internalCollection.Count; i++)
            {
                if (internalCollection[i] == item)
                {
                    lstItems.SelectedIndex = i;
                    return;
                }
            }
        }

        /// <summary>
        /// Appends to the working list only; the new item reaches the live collection at the next
        /// commit.
        /// </summary>
        private void AddItem(object item)
        {
            internalCollection.Add(item);
            UpdateListBox();
            SetSelectedItem(item);

        }

        /// <summary>
        /// Gives a new command a Key that is unique within the working list, such as
        /// NewLabelCommand1, then NewLabelCommand2 if the first is taken, and links it to the
        /// ribbon, which is null in a status bar editor.
        /// </summary>
        private void AddCommand(CommandBase comm, string txt)
        {
            comm.Key = SetProperty(typeof(CommandBase), txt, 1, "Key");
            comm.ParentRibbon = (ribbon);
            AddItem(comm);
        }

        private void AddRibbonTab()
        {
            RibbonTab tab = new RibbonTab();
            tab.Key = SetProperty(typeof(RibbonTab), "NewTab", 1, "Key");
            // Key and Text get separate unique values, looked up through the Key and Name
            // properties respectively.
            tab.Text = SetProperty(typeof(RibbonTab), "NewTab", 1, "Name");
            AddItem(tab);
        }

        private void AddRibbonGroup()
        {
            RibbonGroup group = new RibbonGroup();
            group.ParentRibbon = (ribbon);
            group.Key = SetProperty(typeof(RibbonGroup), "NewButtonGroupCommand", 1, "Key");
            // The Text counter starts at 0, so the first candidate ends in 0 instead of 1.
            group.Text = SetProperty(typeof(RibbonGroup), "NewButtonGroupCommand", 0, "Name");
            AddItem(group);
        }

        private void AddContextualTab()
        {
            RibbonContextualTab cxtTab = new RibbonContextualTab();
            cxtTab.Key = SetProperty(typeof(RibbonContextualTab), "NewContextualTab", 1, "Key");
            // The text copies the unique key, for example NewContextualTab1.
            cxtTab.Text = cxtTab.Key;
            AddItem(cxtTab);
        }

        private void AddGalleryItem()
        {
            GalleryItem g = new GalleryItem();
            g.Key = SetProperty(typeof(GalleryItem), "NewGalleryItem", 1, "Key");
            AddItem(g);
        }

        //returns a value for the property that no item in the list already uses
        private string SetProperty(Type type, string objByDefault, int count, string property)
        {
            string ret = "";
            PropertyDescriptor p = TypeDescriptor.GetProperties(type).Find(property, true);
            if (p != null)
            {
                ret = objByDefault + count;
                foreach (object o in internalCollection)
                {
                    if (String.Compare((string)p.GetValue(o), ret, true) == 0)
                        return SetProperty(type, objByDefault, (count + 1), property);
                }
            }
            return ret;
        }
        #endregion

        #region windows form designer stuff

        /// <summary>
        /// Builds the toolbar, image list, list box, splitter and property grid. Every toolbar
        /// click is routed to ToolsClicked by the item's Tag string. The list is owner-drawn
        /// through lstCommands_DrawItem, and grid edits reach prop_CommandSelected. The fill-docked
        /// grid is added before the left-docked list and the toolbar, so it takes the space they
        /// leave.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditCollectionDialog));
            this.Editor = new System.Windows.Forms.ToolStrip();
            this.myImgList = new System.Windows.Forms.ImageList( this.components);
            this.dropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.RemoveButton = new System.Windows.Forms.ToolStripButton();
            this.ClearButton = new System.Windows.Forms.ToolStripButton();
            this.CmdSep = new System.Windows.Forms.ToolStripSeparator();
            this.MoveUpButton = new System.Windows.Forms.ToolStripButton();
            this.MoveDownButton = new System.Windows.Forms.ToolStripButton();
            this.lstItems = new System.Windows.Forms.ListBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.prop = new System.Windows.Forms.PropertyGrid();
            this.Editor.SuspendLayout();
            this.SuspendLayout();
            // 
            // Editor
            // 
            this.Editor.GripStyle = ToolStripGripStyle.Hidden;
            this.Editor.ImageList = this.myImgList;
            this.Editor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dropDownButton1,
            this.RemoveButton,
            this.ClearButton,
            this.CmdSep,
            this.MoveUpButton,
            this.MoveDownButton});
            this.Editor.Location = new System.Drawing.Point(0, 0);
            this.Editor.Name = "toolBar1";
            this.Editor.RenderMode= ToolStripRenderMode.System;
            this.Editor.Size = new System.Drawing.Size(496, 25);
            this.Editor.TabIndex = 3;
            this.Editor.ItemClicked += new ToolStripItemClickedEventHandler(ToolsClicked);
            // 
            // myImgList
            // 
            this.myImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("myImgList.ImageStream")));
            this.myImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.myImgList.Images.SetKeyName(0, "");
            this.myImgList.Images.SetKeyName(1, "");
            this.myImgList.Images.SetKeyName(2, "");
            this.myImgList.Images.SetKeyName(3, "");
            this.myImgList.Images.SetKeyName(4, "");
            this.myImgList.Images.SetKeyName(5, "");
            this.myImgList.Images.SetKeyName(6, "");
            this.myImgList.Images.SetKeyName(7, "");
            this.myImgList.Images.SetKeyName(8, "");
            this.myImgList.Images.SetKeyName(9, "");
            this.myImgList.Images.SetKeyName(10, "ButtonGroup.png");
            this.myImgList.Images.SetKeyName(11, "CheckBoxCommand.png");
            this.myImgList.Images.SetKeyName(12, "ComboBoxCommand.png");
            this.myImgList.Images.SetKeyName(13, "CommandBase.png");
            this.myImgList.Images.SetKeyName(14, "CommandBox.png");
            this.myImgList.Images.SetKeyName(15, "DropDownCommand.png");
            this.myImgList.Images.SetKeyName(16, "GalleryCommand.png");
            this.myImgList.Images.SetKeyName(17, "TextBoxCommand.png");
            this.myImgList.Images.SetKeyName(18, "Gallery.png");
            this.myImgList.Images.SetKeyName(19, "LabelCommand.png");
            this.myImgList.Images.SetKeyName(20, "SeparatorCommand.png");
            // 
            // dropDownButton1
            // 
            this.dropDownButton1.ImageIndex = 0;
            this.dropDownButton1.Name = "dropDownButton1";
            this.dropDownButton1.Size = new System.Drawing.Size(55, 22);
            this.dropDownButton1.Tag = "newitem";
            this.dropDownButton1.Text = "New";
            // 
            // RemoveButton
            // 
            this.RemoveButton.ImageIndex = 1;
            this.RemoveButton.Name = "RemoveButton";
            this.RemoveButton.Size = new System.Drawing.Size(66, 22);
            this.RemoveButton.Tag = "report";
            this.RemoveButton.Text = "Add Item";
            // 
            // ClearButton
            // 
            this.ClearButton.ImageIndex = 2;
            this.ClearButton.Name = "ClearButton";
            this.ClearButton.Size = new System.Drawing.Size(52, 22);
            this.ClearButton.Tag = "clear";
            this.ClearButton.Text = "Remove";
            // 
            // CmdSep
            // 
            this.CmdSep.Name = "CmdSep";
            this.CmdSep.Size = new System.Drawing.Size(6, 25);
            // 
            // MoveUpButton
            // 
            this.MoveUpButton.ImageIndex = 3;
            this.MoveUpButton.Name = "MoveUpButton";
            this.MoveUpButton.Size = new System.Drawing.Size(23, 22);
            this.MoveUpButton.Tag = "up";
            // 
            // MoveDownButton
            // 
            this.MoveDownButton.ImageIndex = 4;
            this.MoveDownButton.Name = "MoveDownButton";
            this.MoveDownButton.Size = new System.Drawing.Size(23, 22);
            this.MoveDownButton.Tag = "down";
            // 
            // lstItems
            // 
            this.lstItems.Dock = System.Windows.Forms.DockStyle.Left;
            this.lstItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstItems.IntegralHeight = false;
            this.lstItems.Location = new System.Drawing.Point(0, 25);
            this.lstItems.Name = "lstItems";
            this.lstItems.Size = new System.Drawing.Size(168, 383);
            this.lstItems.TabIndex = 4;
            this.lstItems.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstCommands_DrawItem);
            this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstCommands_Selected);
            this.lstItems.Resize += new EventHandler(this.lstCommands_Resize);
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(168, 25);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(8, 383);
            this.splitter1.TabIndex = 6;
            this.splitter1.TabStop = false;
            // 
            // prop
            // 
            this.prop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prop.LineColor = System.Drawing.SystemColors.Control;
            this.prop.Location = new System.Drawing.Point(176, 25);
            this.prop.Name = "prop";
            this.prop.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.prop.Size = new System.Drawing.Size(320, 383);
            this.prop.TabIndex = 7;
            this.prop.ToolbarVisible = false;
            this.prop.PropertyValueChanged += new PropertyValueChangedEventHandler(this.prop_CommandSelected);
            // 
            // EditCollectionDialog
            // 
            this.Controls.Add(this.prop);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.lstItems);
            this.Controls.Add(this.Editor);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "EditCollectionDialog";
            this.Size = new System.Drawing.Size(496, 408);
            this.Editor.ResumeLayout(false);
            this.Editor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Shows the selected row's item in the grid and enables editing only when CanMove allows
        /// it. It then refreshes the toolbar and raises SelectedObjectChanged through
        /// UpdatePropertyGrid. Deselection clears the grid.
        /// </summary>
        private void lstCommands_Selected(object sender, EventArgs e)
        {
            if (lstItems.SelectedIndex == -1)
            {
                prop.SelectedObject = null;
            }
            else
            {
                prop.SelectedObject = ((DictionaryEntry)lstItems.SelectedItem).Value;
                prop.Enabled = CanMove;
                prop.Invalidate();
                prop.Refresh();
            }
            UpdatePropertyGrid(EventArgs.Empty);
        }

        private void prop_CommandSelected(object sender, PropertyValueChangedEventArgs e)
        {
            // Only Key and DisplayText edits rebuild the rows, since the row text is derived from
            // them. The rebuild drops the selection, so it is restored by index.
            if( e.ChangedItem.Label == "Key" || e.ChangedItem.Label == "DisplayText")
            {
                int idx = lstItems.SelectedIndex;
                UpdateListBox();
                lstItems.SelectedIndex = idx;
            }
            OnDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Handles the Toolbar Button clicks
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolsClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Dispatches on Tag strings set in InitializeComponent; "report" is the tag of
            // RemoveButton.
            if (e.ClickedItem.Tag != null)
            {
                switch ((string)e.ClickedItem.Tag)
                {
                    case "newitem":
                        // When the New button has menu entries, a click only opens the menu and
                        // the entry's own Click handler adds the item.
                        if(dropDownButton1.DropDown == null || !dropDownButton1.HasDropDownItems )
                            AddNewItem();
                        break;

                    case "report":
                        RemoveSelectedItem();
                        break;

                    case "clear":
                        ClearAllItems();
                        break;

                    case "down":
                        MoveDownCommand();
                        OnRefreshTree(EventArgs.Empty);
                        break;

                    case "up":
                        MoveUpCommand();
                        OnRefreshTree(EventArgs.Empty);
                        break;
                }
            }
            // Raised for every toolbar click, including clicks on items without a Tag.
            OnDataChanged(EventArgs.Empty);
        }

        private void AddSeparator(object sender, EventArgs e)
        {
            AddCommand(new SeparatorCommand(), "NewSeparatorCommand");
        }
        private void AddLabel(object sender, EventArgs e)
        {
            AddCommand(new LabelCommand(), "NewLabelCommand");

        }
        private void AddGallery(object sender, EventArgs e)
        {
            AddCommand(new Gallery(), "NewGalleryCommand");
        }

        private void AddCommandDropDownButton(object sender, EventArgs e)
        {
            AddCommand(new DropDownCommand(), "NewDropDownButtonCommand");
        }

        private void AddCommandCheckBox(object sender, EventArgs e)
        {
            AddCommand(new CheckBoxCommand(), "NewCheckBoxCommand");
        }

        private void AddCommandComboBox(object sender, EventArgs e)
        {
            AddCommand(new ComboBoxCommand(), "NewComboBoxCommand");
        }

        private void AddCommandTextBox(object sender, EventArgs e)
        {
            AddCommand(new TextBoxCommand(), "NewTextBoxCommand");
        }

        private void AddCommandControlBox(object sender, EventArgs e)
        {
            AddCommand(new ContainerControlCommand(), "NewControlBoxCommand");
        }

        private void AddCommandButtonGroup(object sender, EventArgs e)
        {
            AddCommand(new ButtonGroup(), "NewButtonGroupCommand");
        }

        private void AddCommandBox(object sender, EventArgs e)
        {
            AddCommand(new CommandBox(), "NewCommandBoxCommand");
        }

        /// <summary>
        /// Its menu entry exists only in status bar editors, and the null check keeps the panel
        /// from being added otherwise.
        /// </summary>
        private void AddCommandStatusBarPanel(object sender, EventArgs e)
        {
            if (ribbonStatusBar != null)
            {
                AddCommand(new StatusBarPanel(),
                    "NewStatusBarPanelCommand");
            }
        }

        private void AddCommandSmallButton(object sender, EventArgs e)
        {
            AddCommand(new ButtonCommand(),
                "NewSmallButtonCommand");
        }

        /// <summary>
        /// Gets the image to use in the list item
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private Image GetImage(CommandBase obj)
        {
            if (obj != null)
            {
                switch (obj.CommandType)
                {
                    case CommandType.ButtonGroup:
                        return myImgList.Images[10];
                    case CommandType.ContainerControl:
                        if (obj is ComboBoxCommand)
                            return myImgList.Images[12];
                        else if (obj is TextBoxCommand)
                            return myImgList.Images[17];
                        else if (obj is CheckBoxCommand)
                            return myImgList.Images[11];
                        return myImgList.Images[16];
                    case CommandType.Box:
                        return myImgList.Images[14];
                    case CommandType.DropDownButton:
                        return myImgList.Images[15];
                    case CommandType.Gallery:
                        return myImgList.Images[18];
                    case CommandType.Label:
                        return myImgList.Images[19];
                    case CommandType.Separator:
                        return myImgList.Images[20];

                    default:
                        return myImgList.Images[13];
                }
            }
            return null;
        }

        /// <summary>
        /// Handles the Draw item 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstCommands_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The background is drawn for every call, including index -1, which happens with an
            // empty list.
            e.DrawBackground();

            if (e.Index > -1)
            {
                int x = e.Bounds.X + 2;
                // Icons are drawn only when ItemImage has been set, so a page without an icon
                // shows text alone.
                if (_icon != null)
                {
                    Image img = this.GetImage(((DictionaryEntry)lstItems.Items[e.Index]).Value as CommandBase);
                    if (img == null)
                        img = _icon;
                    // Centers the image vertically. For example, with a row top of 36, a row
                    // height of 18 and an image height of 16, it is drawn at y = 36 + (18 - 16) /
                    // 2 = 37.
                    e.Graphics.DrawImageUnscaled(img, x, e.Bounds.Top + (e.Bounds.Height - img.Height) / 2);
                    x += img.Width + 2;
                }
                StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.LineAlignment = StringAlignment.Center;
                // The text fills the rest of the row from just after the icon, on one line and
                // vertically centered, using the DictionaryEntry Key built by FormatDisplayValue.
                Rectangle rect = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
                Brush brush = new SolidBrush(e.ForeColor);
                e.Graphics.DrawString((string)((DictionaryEntry)lstItems.Items[e.Index]).Key, lstItems.Font, brush, rect, stringFormat);
                brush.Dispose();
                brush = null;
                stringFormat.Dispose();
                stringFormat = null;
            }
            if ((e.State & DrawItemState.Focus) != 0)
            {
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// Repaints the whole list after a resize, so that owner-drawn rows whose width changed are
        /// drawn again.
        /// </summary>
        private void lstCommands_Resize(object sender, EventArgs e)
        {
            lstItems.Invalidate();
            lstItems.Refresh();
        }
        #endregion

        
    }
}
