/*
 * Holds the state of one command bar and saves and restores that state in a layout, and answers
 * the questions that popup menus and command items ask about it. Serialize writes only values that
 * differ from their defaults. Deserialize reads each entry back with the same default, so an
 * absent entry restores the default value. Deserialize also rebuilds the command collection,
 * attaches the bar to the rebar row it was docked in, and applies the manager's settings. Start-up
 * work waits while either the bar or its manager is initializing. EndInit or
 * SyncSettingsWithManager then completes it. The ICommandContainer members fall back to fixed
 * values when no manager is set.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Security;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Internal;
using CommandItemCollection = Janus.Windows.UI.Internal.ControlItemCollection;

namespace Janus.Windows.UI.CommandBars
{
    [DefaultProperty("CommandBarType")]
    [DefaultEvent("CommandClick")]
    [Designer(typeof(Janus.Windows.UI.Design.CommandBarDesigner))]
    [ToolboxItem(false)]
    public partial class UICommandBar : Control, ICommandOwner, ICommandDropTarget, IFormatStyleOwner, IPopupMenuOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles
    {
        /// <summary>
        /// True only while the body of Deserialize runs; it is cleared before the restored location
        /// and merge row are read.
        /// </summary>
        private bool deserializing;
        private Container components;
        internal CommandItemCollection items;
        internal bool needsLayout;
        internal bool suspendPaint;
        private Timer timer;
        private bool activated;
        private bool initializing;
        internal UICommandManager commandManager;
        private CommandBarType commandBarType;
        private bool closing;
        private InheritableBoolean allowReorder;
        private InheritableBoolean allowDrop;
        private InheritableBoolean allowDrag;
        private InheritableBoolean allowMerge;
        private InheritableBoolean allowClose;
        private UICommand pressedCommand;
        private bool mouseDown;
        private bool floating;
        internal InheritableBoolean allowHide;
        private InheritableBoolean allowFloating;
        private VisualStyle visualStyle;
        private Office2007ColorScheme office2007ColorScheme;
        private Color office2007CustomColor;
        private string caption;
        private TextAlign textAlign;
        private View commandsView;
        private View view;
        private DropDownAnimation animation;
        private UICommand activeCommand;
        internal UIRebar rebar;
        private InheritableBoolean commandsAutoSize;
        private bool serializeVisibleState;
        private UICommandCollection commands;
        private UIStateStyles commandsStateStyles;
        private UIFormatStyle formatStyle;
        private CommandStyle commandStyle;
        private UIPopupSettings popupSettings;
        private PopupMenuControl childMenu;
        private InheritableBoolean allowDelete;
        private bool customizing;
        private CommandItem hotItem;
        private CommandItem pressedItem;
        private ToolTip toolTip;
        private CommandItem focusedItem;
        private CommandItem dropTargetItem;
        private ImageList smallImageList;
        private ImageList largeImageList;
        internal bool isMerged;
        internal bool isMergeSource;
        internal Point restoredFloatingLocation;
        private int lastWidth;
        internal bool resizing;
        private int resizeStart;
        internal int resizeOffset;
        private bool allowVerticalResize;
        private bool allowHorizontalResize;
        private InheritableBoolean allowCustomize;
        private bool allowDragToColumn;
        private int hiddenCount;
        private ArrayList hiddenItems;
        private bool chevronVisible;
        internal InheritableBoolean showChevron;
        private Point dragStart;
        internal CommandItemCollection overflowItems;
        internal bool keyboardActive;
        internal bool showAccelerators;
        internal System.Drawing.Color customBackColor;
        internal CommandItem chevronItem;
        private UICommand lastClickedCommand;
        internal CommandItem mdiButtonsItem;
        internal bool inMenuLoop;
        private Form ownerForm;
        private Form mdiChildForm;
        private bool handlersAttached;
        internal FloatingForm floatingForm;
        private bool mergedState;
        private UICommand mdiCommand;

        /// <summary>
        /// Chains to the main constructor with no manager and an empty key.
        /// </summary>
        public UICommandBar()
            : this(null, "")
        {
        }

        /// <summary>
        /// Chains to the main constructor with no manager, so the bar is not attached to any
        /// manager until CommandManager is assigned.
        /// </summary>
        public UICommandBar(string key)
            : this(null, key)
        {
        }

        internal bool autoSizeEnabled = true;
        internal Point mousePoint = Point.Empty;
        internal int selectedIndex = -1;
        private string key = "";
        private bool visibleInCustomize = true;
        private Point floatingLocation = Point.Empty;
        private Size floatingSize = Size.Empty;
        /// <summary>
        /// Starts true, and Deserialize and SyncSettingsWithManager set it true again, so the bar
        /// is laid out afresh after a restore or a re-sync.
        /// </summary>
        internal bool layoutDirty = true;
        private BarsDockStyle dockStyle = BarsDockStyle.Top;
        /// <summary>
        /// Written to the layout as Reserved4 only when it is not empty and allowDragToColumn is
        /// set. Deserialize reads Reserved4 in every case, with Guid.Empty as the default.
        /// </summary>
        private Guid mergeId = Guid.Empty;
        private string mergeKey = "";
        /// <summary>
        /// Read back from RestoredMergeRowIndex, which Serialize writes from MergeRowOrder; -1
        /// means the entry was absent.
        /// </summary>
        private int restoredMergeRowIndex = -1;
        private Point restoredLocation = Point.Empty;
        /// <summary>
        /// Together with dockedDockStyle and dockedLocation, saved as Reserved1, Reserved0 and
        /// Reserved2. A value of -1 stops Deserialize from attaching the bar to any rebar row.
        /// </summary>
        private int dockedRowIndex = -1;
        private BarsDockStyle dockedDockStyle = BarsDockStyle.Top;
        private Point dockedLocation = Point.Empty;
        private int mergeOrder = -1;
        /// <summary>
        /// Saved as Row whenever it is not -1, but Deserialize reads it back only when
        /// allowDragToColumn is set.
        /// </summary>
        internal int rowIndex = -1;
        internal bool allowAutoSize = true;
        internal int lastRowIndex = -1;
        private Point lastMousePosition = Point.Empty;
        private int imageIndex = -1;

        public UICommandBar(UICommandManager commandManager, string key)
        {
            this.InitializeComponent();
            this.InitializeDefaults();
            // Text starts as a copy of the key; with the parameterless constructor both are the
            // empty string.
            Text = key;
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer together make the control
            // draw itself only in its paint handler, through an off-screen buffer.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // This style must be set before BackColor is assigned, because Windows Forms rejects
            // Color.Transparent on a control that lacks it.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, true);
            BackColor = Color.Transparent;
            TabStop = false;
            CommandManager = commandManager;

            Key = key;
        }

        /// <summary>
        /// A bar is stored as a single object entry, not as a collection, so it needs no collection
        /// element name. Its key serves as its identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return this.key;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Each value below is read with the same default that Serialize leaves out, so a value
            // saved at its default comes back unchanged. ResetLayoutProperties runs before any
            // read.
            this.deserializing = true;
            this.ResetLayoutProperties();
            this.allowDragToColumn = (bool) JanusLayoutReader.GetPropertyValue(reader, "AllowDragToColumn", typeof(bool), false);
            this.visualStyle = (VisualStyle) JanusLayoutReader.GetPropertyValue(reader, "VisualStyle", typeof(VisualStyle), Janus.Windows.UI.VisualStyle.Default);
            this.textAlign = (TextAlign) JanusLayoutReader.GetPropertyValue(reader, "TextAlign", typeof(TextAlign), TextAlign.Default);
            this.allowReorder = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowReorder", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.view = (View) JanusLayoutReader.GetPropertyValue(reader, "View", typeof(View), Janus.Windows.UI.CommandBars.View.Default);
            this.allowDrag = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowDrag", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.allowDrop = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowDrop", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.allowMerge = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowMerge", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.animation = (DropDownAnimation) JanusLayoutReader.GetPropertyValue(reader, "Animation", typeof(DropDownAnimation), DropDownAnimation.Default);
            this.allowHorizontalResize = (bool) JanusLayoutReader.GetPropertyValue(reader, "AllowHorizontalResize", typeof(bool), false);
            this.allowVerticalResize = (bool) JanusLayoutReader.GetPropertyValue(reader, "AllowVerticalResize", typeof(bool), false);
            this.allowCustomize = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowCustomize", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.commandBarType = (CommandBarType) JanusLayoutReader.GetPropertyValue(reader, "CommandBarType", typeof(CommandBarType), Janus.Windows.UI.CommandBars.CommandBarType.ToolBar);
            // The new collection is owned by this bar. It replaces the current one only when the
            // Commands entry is missing or has a nested reader.
            PropertyValue commandsProperty = reader["Commands"];
            UICommandCollection commands = new UICommandCollection((ICommandOwner) this);

            if (commandsProperty != null)
            {
                JanusLayoutReader commandCollectionReader = commandsProperty.GetLayoutReader();
                if (commandCollectionReader != null)
                {
                    // index counts the commands accepted so far and builds the "C" + index name
                    // (the collection's element name) used to test whether another entry exists.
                    // childIndex walks the children by position. For example, with children C0, a
                    // CommandGroup and C1: C0 is accepted (index 1), the group is skipped, C1 is
                    // accepted (index 2), and the loop stops because C2 is not found.
                    int index = 0;
                    int childIndex = 0;
                    PropertyValue childProperty = commandCollectionReader["C" + index];

                    while (childProperty != null)
                    {
                        PropertyValue item = commandCollectionReader[childIndex++];
                        // Entries named CommandGroup or ComboBoxCommand are passed over without
                        // advancing index, so they neither end the loop nor enter the new
                        // collection.
                        if (item.Name != "CommandGroup" && item.Name != "ComboBoxCommand")
                        {
                            JanusLayoutReader commandReader = item.GetLayoutReader();
                            string key = (string) (object) JanusLayoutReader.GetPropertyValue(commandReader, "Key",
                                typeof (string), string.Empty);
                            // The lookup is in the current collection, before it is replaced. A
                            // command with the same key is reused and overwritten with the stored
                            // values; otherwise a new UICommand is created from the entry name.
                            UICommand command = this.commands.GetCommandByKey(key);
                            if (command == null)
                            {
                                command = new UICommand(item.Name);
                            }

                            item.DeserializeObject(command);
                            if (CommandManager != null) {
                                // References are resolved against the manager only when one is
                                // set. Without a manager, the command keeps only what
                                // DeserializeObject wrote.
                                command.Deserialize(childProperty, CommandManager);
                            }
                            index++;
                            childProperty = commandCollectionReader["C" + index];
                            // Each command is added after the next name is looked up, and commands
                            // keep the order in which they appear in the layout.
                            commands.AddInternal(command);
                        }
                    }

                    // The old collection is emptied before it is dropped. References and the
                    // remaining command data are then applied to the new collection from the whole
                    // Commands entry.
                    this.commands.ClearInternal();
                    this.commands = commands;
                    this.commands.LoadAdvancedCommands(commandsProperty);
                    this.commands.LoadInstanceBackup(commandsProperty);
                }
                else 
                    this.commands.LoadInstanceBackup(commandsProperty);
            }
            else
            {
                // With no Commands entry, the bar ends up with an empty collection. Serialize
                // omits that entry only when there are no commands and no deleted-command data.
                this.commands.ClearInternal();
                this.commands = commands;
            }

            // The field is cleared first, so a layout without state styles leaves none. The
            // CommandsStateStyles property then supplies the object to read into, and ownership is
            // set only if the field is filled afterwards.
            this.commandsStateStyles = null;
            PropertyValue stateStylesProperty = reader["Commands.CommandsStateStyles"];
            if (stateStylesProperty != null)
                stateStylesProperty.DeserializeObject(this.CommandsStateStyles);

            if (this.commandsStateStyles != null)
            {
                this.commandsStateStyles._owner = this;
            }

            // The Commands.* entries (CommandStyle, AutoSize and Visible here, View further down)
            // apply to all commands on the bar.
            this.commandStyle = (CommandStyle) JanusLayoutReader.GetPropertyValue(reader, "Commands.CommandStyle", typeof(CommandStyle), CommandStyle.Default);

            this.commandsAutoSize = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "Commands.AutoSize", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.layoutDirty = true;

            // Visible defaults to false when absent, and Serialize writes it only when
            // serializeVisibleState is set. The same value is applied again after the
            // deserializing flag is cleared.
            this.SetVisibleState((bool) JanusLayoutReader.GetPropertyValue(reader, "Commands.Visible", typeof(bool), false));

            this.FloatingLocation = (Point) JanusLayoutReader.GetPropertyValue(reader, "FloatingLocation", typeof(Point), Point.Empty);

            this.FloatingSize = (Size) JanusLayoutReader.GetPropertyValue(reader, "FloatingSize", typeof(Size), Size.Empty);

            // Bounds are cleared before DockStyle and Location are set, so the location is taken
            // only from the layout. When the stored Location is empty it stays at the origin.
            this.Bounds = Rectangle.Empty;

            this.DockStyle = (BarsDockStyle) JanusLayoutReader.GetPropertyValue(reader, "DockStyle", typeof(BarsDockStyle), BarsDockStyle.Top);

            Point location = (Point)JanusLayoutReader.GetPropertyValue(reader, "Location", typeof(Point), Point.Empty);
            if(!location.IsEmpty)
                this.Location = location;

            // A restored format style is handed back to this bar as its owner; when the entry is
            // absent, the field becomes null.
            this.formatStyle = (UIFormatStyle) JanusLayoutReader.GetPropertyValue(reader, "FormatStyle", typeof(UIFormatStyle), null);
            if (this.formatStyle != null)
            {
                this.formatStyle.Owner = this;
            }

            // Commands are refreshed from the manager before docking, and only when a manager is
            // set.
            if (this.CommandManager != null)
            {
                this.UpdateCommandsFromManager();
            }

            // Reserved0, Reserved1 and Reserved2 hold the docked side, row and location written by
            // Serialize.
            this.dockedDockStyle = (BarsDockStyle) JanusLayoutReader.GetPropertyValue(reader, "Reserved0", typeof(BarsDockStyle), BarsDockStyle.Top);
            this.dockedRowIndex = (int) JanusLayoutReader.GetPropertyValue(reader, "Reserved1", typeof(int), -1);
            this.dockedLocation = (Point) JanusLayoutReader.GetPropertyValue(reader, "Reserved2", typeof(Point), Point.Empty);
            // The bar is attached only when a row was saved and a manager exists. Side values
            // other than the four handled here attach it nowhere.
            if (this.dockedRowIndex != -1 && this.CommandManager != null)
            {
                switch (this.dockedDockStyle)
                {
                    case BarsDockStyle.Top:
                        this.CommandManager.TopRebar.AttachCommandBar(this, this.dockedRowIndex);
                        break;
                    case BarsDockStyle.Left:
                        this.CommandManager.LeftRebar.AttachCommandBar(this, this.dockedRowIndex);
                        break;
                    case BarsDockStyle.Right:
                        this.CommandManager.RightRebar.AttachCommandBar(this, this.dockedRowIndex);
                        break;
                    case BarsDockStyle.Bottom:
                        this.CommandManager.BottomRebar.AttachCommandBar(this, this.dockedRowIndex);
                        break;
                }

            }

            // The key is restored after docking; it becomes the empty string when absent.
            this.Key = (string) (object) JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);

            this.allowFloating = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowFloating", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.floating = (bool) JanusLayoutReader.GetPropertyValue(reader, "Floating", typeof(bool), false);
            this.restoredFloatingLocation = (Point) JanusLayoutReader.GetPropertyValue(reader, "RestoredFloatingLocation", typeof(Point), Point.Empty);
            // Popup settings are saved under RestoredPopupSettings, and on restore their owning
            // bar is set back to this one.
            this.popupSettings = (UIPopupSettings) JanusLayoutReader.GetPropertyValue(reader, "RestoredPopupSettings", typeof(UIPopupSettings), null);
            if (this.popupSettings != null)
            {
                this.popupSettings._settings = this;
            }
            this.commandsView = (View) JanusLayoutReader.GetPropertyValue(reader, "Commands.View", typeof(View), Janus.Windows.UI.CommandBars.View.Default);
            this.allowDelete = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "AllowDelete", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.mergeId = (Guid) JanusLayoutReader.GetPropertyValue(reader, "Reserved4", typeof(Guid), Guid.Empty);
            // When dragging to a column is allowed, Location is assigned again, even when it is
            // empty, and the saved row is restored. Otherwise the row keeps its reset value.
            if (this.allowDragToColumn)
            {
                this.Location = (Point) JanusLayoutReader.GetPropertyValue(reader, "Location", typeof(Point), Point.Empty);
                this.rowIndex = (int) JanusLayoutReader.GetPropertyValue(reader, "Row", typeof(int), -1);
            }
            this.deserializing = false;
            this.restoredLocation = (Point) JanusLayoutReader.GetPropertyValue(reader, "RestoredLocation", typeof(Point), Point.Empty);
            this.restoredMergeRowIndex = (int) JanusLayoutReader.GetPropertyValue(reader, "RestoredMergeRowIndex", typeof(int), -1);
            this.SetVisibleState((bool) JanusLayoutReader.GetPropertyValue(reader, "Commands.Visible", typeof(bool), false));

            // Manager settings are applied only when a manager is set and it is not loading a
            // layout.
            if (this.CommandManager != null && !this.CommandManager.LoadingLayout)
            {
                this.ApplyManagerSettings();
            }
        }

        /// <summary>
        /// Every entry is written only when it differs from the default Deserialize uses, so the
        /// two methods must keep the same names and defaults.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.allowDrop != InheritableBoolean.Default)
            {
                info.AddValue("AllowDrop", this.allowDrop);
            }

            if (this.allowDrag != InheritableBoolean.Default)
            {
                info.AddValue("AllowDrag", this.allowDrag);
            }

            if (this.animation != DropDownAnimation.Default)
            {
                info.AddValue("Animation", this.animation);
            }

            if (this.allowHorizontalResize)
            {
                info.AddValue("AllowHorizontalResize", this.allowHorizontalResize);
            }

            if (this.allowCustomize != InheritableBoolean.Default)
            {
                info.AddValue("AllowCustomize", this.allowCustomize);
            }

            if (this.allowVerticalResize)
            {
                info.AddValue("AllowVerticalResize", this.allowVerticalResize);
            }

            if (this.commandBarType != CommandBarType.ToolBar)
            {
                info.AddValue("CommandBarType", this.commandBarType);
            }

            if (this.commands != null)
            {
                // Commands are written when the bar has any commands or holds deleted-command
                // data, so deletions are recorded even when Count is zero.
                if (this.commands.Count > 0 || this.commands.instanceBackup != null)
                {
                    info.AddValue("Commands", this.commands);
                }

            }

            if (this.commandsStateStyles != null && this.commandsStateStyles.ShouldSerialize())
            {
                info.AddValue("Commands.CommandsStateStyles", this.commandsStateStyles);
            }

            if (this.commandStyle != CommandStyle.Default)
            {
                info.AddValue("Commands.CommandStyle", this.commandStyle);
            }

            if (this.dockStyle != BarsDockStyle.Top)
            {
                info.AddValue("DockStyle", this.dockStyle);
            }

            // These Reserved entries are read back by Deserialize as the docked side, row and
            // location.
            if (this.dockedDockStyle != BarsDockStyle.Top)
            {
                info.AddValue("Reserved0", this.dockedDockStyle);
            }

            if (this.dockedRowIndex != -1)
            {
                info.AddValue("Reserved1", this.dockedRowIndex);
            }

            if (!this.dockedLocation.IsEmpty)
            {
                info.AddValue("Reserved2", this.dockedLocation);
            }

            // The live Location is saved, while Deserialize may replace it with Rectangle.Empty's
            // origin when the saved value is absent.
            Point locationValue = this.Location;
            if (!locationValue.IsEmpty)
            {
                info.AddValue("Location", this.Location);
            }

            if (!this.floatingLocation.IsEmpty)
            {
                info.AddValue("FloatingLocation", this.floatingLocation);
            }

            if (!this.floatingSize.IsEmpty)
            {
                info.AddValue("FloatingSize", this.floatingSize);
            }

            if (this.formatStyle != null && !this.formatStyle.IsDefault)
            {
                info.AddValue("FormatStyle", this.formatStyle);
            }

            if (this.allowDragToColumn)
            {
                info.AddValue("AllowDragToColumn", this.allowDragToColumn);
            }

            if (this.key.Length > 0)
            {
                info.AddValue("Key", this.key);
            }

            if (this.commandsAutoSize != InheritableBoolean.Default)
            {
                info.AddValue("Commands.AutoSize", this.commandsAutoSize);
            }

            // mergeId is saved only alongside AllowDragToColumn; when it is missing, Deserialize
            // restores Guid.Empty.
            if (this.allowDragToColumn && this.mergeId != Guid.Empty)
            {
                info.AddValue("Reserved4", this.mergeId);
            }

            if (!this.restoredLocation.IsEmpty)
            {
                info.AddValue("RestoredLocation", this.restoredLocation);
            }

            // Saved from MergeRowOrder and read back into restoredMergeRowIndex.
            if (this.MergeRowOrder != -1)
            {
                info.AddValue("RestoredMergeRowIndex", this.MergeRowOrder);
            }

            if (!this.restoredFloatingLocation.IsEmpty)
            {
                info.AddValue("RestoredFloatingLocation", this.restoredFloatingLocation);
            }

            if (this.popupSettings != null && this.popupSettings.ShouldSerialize())
            {
                info.AddValue("RestoredPopupSettings", this.popupSettings);
            }

            if (this.commandsView != View.Default)
            {
                info.AddValue("Commands.View", this.commandsView);
            }

            if (this.RowIndex != -1)
            {
                info.AddValue("Row", this.RowIndex);
            }

            if (this.allowMerge != InheritableBoolean.Default)
            {
                info.AddValue("AllowMerge", this.allowMerge);
            }

            if (this.allowDelete != InheritableBoolean.Default)
            {
                info.AddValue("AllowDelete", this.allowDelete);
            }

            if (this.visualStyle != VisualStyle.Default)
            {
                info.AddValue("VisualStyle", this.visualStyle);
            }

            if (this.textAlign != TextAlign.Default)
            {
                info.AddValue("TextAlign", this.textAlign);
            }

            if (this.allowReorder != InheritableBoolean.Default)
            {
                info.AddValue("AllowReorder", this.allowReorder);
            }

            if (this.view != View.Default)
            {
                info.AddValue("View", this.view);
            }

            // When serializeVisibleState is false nothing is written, and Deserialize then passes
            // false to SetVisibleState.
            if (this.serializeVisibleState)
            {
                info.AddValue("Commands.Visible", this.GetVisibleState());
            }

            if (this.floating)
            {
                info.AddValue("Floating", this.floating);
            }

            if (this.allowFloating != InheritableBoolean.Default)
            {
                info.AddValue("AllowFloating", this.allowFloating);
            }
        }

        /// <summary>
        /// The bar counts as initializing while its own BeginInit/EndInit bracket is open or while
        /// its manager reports that it is initializing.
        /// </summary>
        internal bool IsInitializing()
        {
            return ((this.commandManager != null && this.commandManager.IsInitializing) ||
                    (this.initializing));
        }

        void ISupportInitialize.BeginInit()
        {
            this.initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            // If the manager is still initializing, the flag stays set and AttachToManager waits.
            // SyncSettingsWithManager clears the flag later. RefreshBar runs in every case, even
            // when BeginInit was never called.
            try
            {
                if (this.initializing)
                {
                    if ((this.commandManager == null) || (!this.commandManager.IsInitializing))
                    {
                        this.initializing = false;
                        if (this.CommandManager != null)
                        {
                            this.AttachToManager();
                        }
                    }
                }
                this.RefreshBar();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void SyncSettingsWithManager()
        {
            // The flag is cleared before ApplyManagerSettings runs. Assigning DockStyle its own
            // value runs the DockStyle setter again with the current side, after layoutDirty has
            // been set.
            this.initializing = false;
            this.ApplyManagerSettings();
            this.layoutDirty = true;
            this.DockStyle = this.dockStyle;
            this.RefreshBar();
        }

        void IFormatStyleOwner.PropertyChange()
        {
            this.RefreshBar();
        }

        Control IFormatStyleOwner.Owner
        {
            get
            {
                return this;
            }
        }

        Form IPopupMenuOwner.FindForm
        {
            get
            {
                return DrawingHelper.FindParentForm(this);
            }
        }

        Point IPopupMenuOwner.MousePoint
        {
            get
            {
                return this.mousePoint;
            }

            set
            {
                this.mousePoint = value;
            }
        }

        UICommand IPopupMenuOwner.SelectedCommand
        {
            // Null when no item is selected.
            get
            {
                if (this.GetSelectedItem() != null)
                {
                    return this.GetSelectedItem().Command;
                }
                return null;
            }

            set
            {
                // The chevron item is checked only when the command is not found among the items.
                // Any other command, or null, clears the selection.
                CommandItem newSelectedItem = this.items.FindByCommand(value);
                if (newSelectedItem != null)
                {
                    this.SetSelectedItem(newSelectedItem);
                }
                else if ((value != null) && (this.chevronItem != null) && (value == this.chevronItem.Command))
                {
                    this.SetSelectedItem(this.chevronItem);
                }
                else
                {
                    this.SetSelectedItem(null);
                }
            }
        }

        bool IPopupMenuOwner.CanUseThemes
        {
            get
            {
                return this.ThemesAvailable();
            }
        }

        UICommandCollection IPopupMenuOwner.Commands
        {
            get
            {
                return this.Commands;
            }
        }

        PopupMenuControl IPopupMenuOwner.ChildMenu
        {
            get
            {
                return this.GetChildMenu();
            }

            set
            {
                this.SetChildMenu(value);
            }
        }

        bool IPopupMenuOwner.ShowToolTips
        {
            get
            {
                // Without a manager, tooltips are never shown on menus.
                return (this.CommandManager != null && this.CommandManager.ShowToolTipOnMenus);
            }
        }

        bool IPopupMenuOwner.ShowInfrequentItems
        {
            get
            {
                return this.GetShowInfrequentItems();
            }

            set
            {
                this.SetShowInfrequentItems(value);
            }
        }

        UICommandManager IPopupMenuOwner.CommandManagerOwner
        {
            get
            {
                return this.CommandManager;
            }
        }

        DropDownAnimation IPopupMenuOwner.RealAnimation
        {
            get
            {
                return this.GetRealAnimation();
            }
        }

        Font IPopupMenuOwner.Font
        {
            get
            {
                return this.Font;
            }
        }

        ImageList IPopupMenuOwner.ImageList(UICommand cmd)
        {
            // In LargeIcons view with no large list for the command, the small list is used. In
            // any other view a null result is returned as is.
            ImageList img = this.GetImageList(this.GetRealView(), cmd);
            if (img == null && this.GetRealView() == View.LargeIcons)
                return this.GetImageList(View.SmallIcons, cmd);
            return img;
        }

        Size IPopupMenuOwner.SmallImageSize
        {
            get
            {
                // Without a manager there is no small image size, and Size.Empty is returned.
                if (this.CommandManager != null)
                {
                    return this.CommandManager.SmallImageSize;
                }
                return Size.Empty;
            }
        }

        Size IPopupMenuOwner.LargeImageSize
        {
            get
            {
                // Falls back to 24×24 when there is no manager or the manager's size is empty.
                if (this.CommandManager != null && !this.CommandManager.LargeImageSize.IsEmpty)
                    return this.CommandManager.LargeImageSize;
                return new Size(24, 24);
           }
        }

        bool IPopupMenuOwner.UseSmallImages
        {
            get
            {
                // Small images are used unless the effective view is LargeIcons and a large image
                // list exists; that list is looked up with a null command.
                return !(this.GetRealView() == View.LargeIcons && this.GetImageList(View.LargeIcons, null) != null);
            }
        }

        VisualStyle IPopupMenuOwner.RealStyle
        {
            get
            {
                return this.GetRealStyle();
            }
        }
    }
}
