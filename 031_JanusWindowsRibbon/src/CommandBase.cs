/*
 * Defines the base component for ribbon commands. It holds the state every command shares: key,
 * name, visibility, enabled flag, merge settings, tag and accessibility data. It finds the ribbon,
 * status bar or context menu that shows the command by walking up its parent containers, and it
 * raises Click, EnabledChanged and VisibleChanged through the component's event list. Setters that
 * change what is drawn call RefreshParent or UpdateParent, which notify the command's own ribbon,
 * the ribbons above it along the fakeParentRibbon chain, and the status bar. Serialize and
 * Deserialize write only values that differ from their defaults and read missing values back as
 * those defaults. Until SetParentCommand attaches a container, Ribbon, IsEnabled, Bounds and the
 * image list can only use a ribbon assigned through ParentRibbon.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a base class for every command that can be handled by a <see cref="Ribbon"/>.
    /// </summary>
    [DesignTimeVisible(false)]
    [Designer("Janus.Windows.Ribbon.Design.CommandDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    [DefaultEvent("Click")]
    [ToolboxItem(false)]
    public class CommandBase : Component, IJanusXmlLayoutsSupport, IImageListProvider
    {
        #region Static

        /// <summary>
        /// Keys for the Click, EnabledChanged and VisibleChanged handlers in the component's Events
        /// list; each is a separate object, so the three events never share a slot.
        /// </summary>
        static readonly object EVENT_CLICK = new object();
        static readonly object EVENT_ENABLEDCHANGED = new object();
        static readonly object EVENT_VISIBLECHANGED = new object();

        #endregion
        #region Fields

        bool visible = true;
        string key;
        bool enabled = true;
        /// <summary>
        /// Designer coordinates, read through DesignerX and DesignerY and written by SetX and SetY;
        /// both start at -1.
        /// </summary>
        int x = -1;
        int y = -1;
        string accessibleName;
        string accessibleDescription;
        AccessibleRole accessibleRole = AccessibleRole.Default;
        object tag;
        private ICommandContainer parentCommand;
        CommandMergeType mergeType = CommandMergeType.Replace;
        /// <summary>
        /// Relative merge position. The default of -1 is left out by Serialize and restored by
        /// Deserialize when the layout has no value.
        /// </summary>
        int mergeOrder = -1;
        /// <summary>
        /// Written by SetHasPlacedInQuickAccess; while it is true the Visible getter reports false,
        /// whatever the visible field holds.
        /// </summary>
        private bool visibleOnRibbon;
        /// <summary>
        /// Explicit answer for GetIsRibbonOperation; null means the answer comes from the parent
        /// command chain instead.
        /// </summary>
        private Nullable<bool> visibleOnRibbonStatusStrip;
        internal CommandBase disabledCommand;
        /// <summary>
        /// Baselines used by ShouldSerializeMergeType, ShouldSerializeVisible, ResetMergeType,
        /// ResetVisible and Serialize; a value equal to its baseline is not persisted.
        /// </summary>
        internal CommandMergeType defaultMergeType = CommandMergeType.Replace;
        internal bool defaultVisible = true;
        private string name = "";
        /// <summary>
        /// Filled by Deserialize; UniqueName falls back to the runtime type's full name while this
        /// is null or empty.
        /// </summary>
        private string uniqueName;
        private bool showMnemonic;
        private QuickAccessVisibility quickAccessVisibility;
        internal CommandCollection commandsOwner;
        private AccessibleObject accessibilityObject;
        /// <summary>
        /// First ribbon tried by OuterRibbon; Dispose clears it.
        /// </summary>
        internal Ribbon ribbon;
        private bool allowAddToQuickAccessBar;
        /// <summary>
        /// Ribbon returned by the Ribbon property when the command has no parent container; written
        /// through ParentRibbon and cleared in Dispose.
        /// </summary>
        internal Ribbon disableLayoutFromRibbon;
        /// <summary>
        /// Ribbon that last turned the status-strip flag on in SetIsRibbonOperation(Ribbon, bool);
        /// only that ribbon may turn it off again.
        /// </summary>
        private Ribbon disableLayoutFromRibbonStatusStrip;
        private IContainer components;

        #endregion

        #region Design

        /// <summary>
        /// Gets or sets the command owner of this command.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public CommandCollection CommandsOwner
        {
            get { return commandsOwner; }
            set { if (commandsOwner != value) commandsOwner = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new instance of the <see cref="CommandBase"/> object.
        /// </summary>
        internal CommandBase()
        {
            // The components container is created before InitializeFields runs. The key
            // constructor stores its key only after both calls, so the empty key InitializeFields
            // sets is replaced.
            InitializeComponent();
            this.InitializeFields();
        }

        internal CommandBase(string key)
            : this()
        {
            // Stored directly, so the Key setter's empty-string check is not applied here.
            this.key = key;
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Resets state fields to their defaults. It is called from the base constructor, so an
        /// override runs before the derived constructor body. The key becomes an empty string here
        /// even though the Key setter would refuse one.
        /// </summary>
        internal virtual void InitializeFields()
        {
            this.visible = true;
            this.enabled = true;
            this.mergeOrder = -1;
            this.mergeType = CommandMergeType.Replace;
            this.defaultMergeType = CommandMergeType.Replace;
            this.quickAccessVisibility = QuickAccessVisibility.Visible;
            this.x = -1;
            this.y = -1;
            this.key = "";
            this.allowAddToQuickAccessBar = true;
            this.accessibleRole = AccessibleRole.Default;
        }

        #endregion
        #region Layout Support

        /// <summary>
        /// The layout system identifies a command by its key; a null key gives a null identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return key; }
        }

        /// <summary>
        /// A command is written as a single element, not as a collection, so no collection element
        /// name is supplied.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Both interface members forward to the virtual Serialize and Deserialize, so overrides in
        /// derived commands take part in layout saving and loading.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this.Deserialize(reader);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            this.Serialize(writer);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Gets a value that indicates whether the control is created in memory or created from an ancestor.
        /// </summary>
        internal bool IsInheritedComponent
        {
            get
            {
                // A command outside any container counts as true. Inside one, the result is true
                // only when the inheritance service reports NotInherited, and false when no such
                // service is available.
                if (this.Container == null)
                    return true;

                IInheritanceService service =
                  (IInheritanceService)this.GetService(typeof(IInheritanceService));

                if (service != null)
                {
                    if (InheritanceAttribute.NotInherited == service.GetInheritanceAttribute(this))
                    {
                        return true;
                    }
                    else return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the control is a individual instance or inherited but can be modified.
        /// </summary>
        internal bool IsInheritedComponentModificable
        {
            get
            {
                // A command outside any container counts as true. With the inheritance service
                // present, the result is false only for InheritedReadOnly; without the service it
                // is false.
                if (this.Container == null)
                    return true;

                IInheritanceService service =
                  (IInheritanceService)this.GetService(typeof(IInheritanceService));

                if (service != null)
                {
                    if (InheritanceAttribute.InheritedReadOnly== service.GetInheritanceAttribute(this))
                    {
                        return false;
                    }
                    else return true;
                }
                else
                {
                    return false;
                }
            }
        }

        // A designer removes only the components of the form it edits, not inherited ones.
        internal bool IsRemovable
        {
            get { return IsInheritedComponent; }
        }

        // A designer moves the components an inherited form lets it change.
        internal bool IsMovable
        {
            get { return IsInheritedComponentModificable; }
        }

        // The ribbon a command created by a designer belongs to before it joins a collection.
        internal Ribbon ParentRibbon
        {
            // The setter writes disableLayoutFromRibbon while the getter goes through Ribbon. A
            // value set here therefore reads back only while the command has no parent container.
            get { return this.Ribbon; }
            set { this.disableLayoutFromRibbon = value; }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the <see cref="Ribbon"/> that owns this command.
        /// </summary>
        [Browsable(false)]
        public Ribbon Ribbon
        {
            get
            {
                // A parent container's ribbon takes priority. The directly assigned ribbon is the
                // fallback, then null.
                if (this.ParentCommand != null)
                    return this.ParentCommand.Ribbon;
                else
                    if (this.disableLayoutFromRibbon != null)
                        return this.disableLayoutFromRibbon;
                return null;
            }
        }

        /// <summary>
        /// Gets the outermost ribbon strip in which this command is shown.
        /// </summary>
        internal Ribbon OuterRibbon
        {
            get
            {
                Ribbon result = this.ribbon;
                // With no ribbon field set, a command flagged as a ribbon operation starts from
                // its ribbon's fake parent; in every other case the result stays null.
                if (result == null && this.GetIsRibbonOperation() && this.Ribbon != null)
                    result = this.Ribbon.fakeParentRibbon;

                if (result != null)
                {
                    // Climbs to the top of the chain. Example: if A has fakeParentRibbon B and B
                    // has C, the loop goes A, B, C and returns C, because C has no fake parent.
                    while (result.fakeParentRibbon != null)
                        result = result.fakeParentRibbon;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets the <see cref="RibbonContextMenu"/> that owns this command.
        /// </summary>
        [Browsable(false)]
        internal RibbonContextMenu RibbonContextMenu
        {
            get
            {
                // Delegates to the parent container; a command with no parent has no context menu.
                if (this.ParentCommand != null)
                    return this.ParentCommand.RibbonContextMenu;
                return null;
            }
        }

        /// <summary>
        /// Gets the <see cref="RibbonStatusBar"/> that owns this command
        /// </summary>
        [Browsable(false)]
        internal RibbonStatusBar RibbonStatusStrip
        {
            get
            {
                if (this.ParentCommand != null)
                {
                    // Walks up through parent commands until a RibbonStatusBar is reached. A
                    // parent of any other container type, or no parent at all, ends the walk with
                    // null.
                    if (this.ParentCommand is RibbonStatusBar)
                        return this.ParentCommand as RibbonStatusBar;

                    else if (this.ParentCommand is CommandBase)
                        return (this.ParentCommand as CommandBase).RibbonStatusStrip;
                }
                return null;
            }
        }
      
        /// <summary>
        /// Gets the <see cref="RibbonContextMenu"/> that owns this command.
        /// </summary>
        [Browsable(false)]
        internal RibbonContextMenu RibbonContextMenuStatusStrip
        {
            get
            {
                if (this.ParentCommand != null)
                {

                    // Same upward walk as RibbonStatusStrip, but it stops at a RibbonContextMenu
                    // parent.
                    if (this.ParentCommand is RibbonContextMenu)
                        return this.ParentCommand as RibbonContextMenu;

                    else if (this.ParentCommand is CommandBase)
                        return (this.ParentCommand as CommandBase).RibbonContextMenuStatusStrip;
                }
                return null;
            }
        }
        /// <summary>
        /// Gets or sets a value the determines whether the control is visible or not.
        /// </summary>
        [Description("Indicates whether the command is visible or hidded.")]
        public bool Visible
        {
            get
            {
                // A command placed on the quick-access bar reads as hidden here while the visible
                // field keeps its own value. ShouldSerializeVisible and Serialize look at the
                // field.
                if (this.visibleOnRibbon)
                    return false;
                return visible;
            }
            
            set
            {
                // Only a real change relays out the parents, with a decoded property name, and
                // raises VisibleChanged; assigning the current value does nothing.
                if (this.visible != value)
                {
                    visible = value;
                    this.RefreshParent(StringDecoder.Decode("ᒿᓒᓜᓒᓋᓕᓎ"));
                    this.OnVisibleChanged(new CommandEventArgs(this));
                }
            }
        }
        /// <summary>
        /// Returns whether the <see  cref="Visible"/> property should be persisted.
        /// </summary>
        /// <returns>true if the value should be persisted; otherwise, false.</returns>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisible()
        {
            // Compares the field, not the property, so a command hidden only by its quick-access
            // placement is not persisted as hidden.
            return this.visible != defaultVisible;
        }
        /// <summary>
        /// Resets the visible to the default value.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisible()
        {
            // Goes through the setter, so a reset that changes the value also refreshes the
            // parents and raises VisibleChanged.
            this.Visible = defaultVisible;
        }

        [DefaultValue(true), Description("Indicates whether the command can be added to the QuickAccess bar.")]
        public bool AllowAddToQuickAccessBar
        {
            get
            {
                return this.allowAddToQuickAccessBar;
            }
            set
            {
                if (this.allowAddToQuickAccessBar != value)
                    this.allowAddToQuickAccessBar = value;
            }
        }

        [Description("Specifies whether the command will be visible when it is added to the QuickAccessCommands collection of the Ribbon.")]
        [DefaultValue(QuickAccessVisibility.Visible)]
        [Obsolete("This property is obsolete, use the QuickAccessCustomizeList collection of the Ribbon to add the command to the customize menu.")]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public QuickAccessVisibility QuickAccessVisibility
        {
            get
            {
                return quickAccessVisibility;
            }
            set
            {
                if (quickAccessVisibility != value)
                {
                    quickAccessVisibility = value;
                    // The same change-only refresh as Visible, with its own decoded property name;
                    // no event is raised.
                    this.RefreshParent(StringDecoder.Decode("ᒺᓞᓒᓌᓔᒪᓌᓌᓎᓜᓜᒿᓒᓜᓒᓋᓒᓕᓒᓝᓢ"));
                }
            }
        }

        // While the command is merged into another ribbon (MDI merging), loadLayoutTo is that
        // ribbon and holderCommand the command of the same key it hides or replaces there.
        internal Ribbon loadLayoutTo;
        internal CommandBase holderCommand;

        // The place the command had before an MDI merge, which the unmerge's sort (CommandPositionComparer) restores;
        // -1 while none is recorded.
        private int mergedIndex = -1;

        /// <summary>
        /// Only records the index. Nothing moves here, and the value stays until the next call.
        /// </summary>
        internal void MoveTo(int index)
        {
            this.mergedIndex = index;
        }

        /// <summary>
        /// Returns the index recorded by MoveTo, or -1 if none has been recorded.
        /// </summary>
        internal int k()
        {
            return this.mergedIndex;
        }

        // The command came into the collection from a merged ribbon (the merge's sort, CommandMergeOrderComparer, puts
        // it after the own commands of the same merge order).
        internal bool IsFromMergedRibbon()
        {
            return this.Migrated;
        }

        internal bool Migrated
        {
            // The only test is whether a merge target ribbon is set.
            get { return this.loadLayoutTo != null; }
        }

        internal bool HasPlacedInQuickAccess
        {
            get { return this.visibleOnRibbon; }
        }

        internal void SetHasPlacedInQuickAccess(bool value)
        {
            this.visibleOnRibbon = value;
        }

        /// <summary>
        /// Gets or sets a value the determines whether the control is visible or not.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the Command is enabled.")]
        public virtual bool Enabled
            {
            get
                {
                return enabled;
                }
            
            set
                {
                // On a real change, UpdateParent refreshes the command in every ribbon and status
                // bar that shows it before EnabledChanged is raised.
                if (this.enabled != value)
                        {
                        enabled = value;
                    this.UpdateParent();
                    this.OnEnabledChanged(new CommandEventArgs(this));
                        }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Key"/> associated with this object.
        /// </summary>
        /// <remarks>
        /// Item with a <b>null</b> or <b>empty</b> <see cref="Key"/> are considered ANONYMOUS items 
        /// and are set to their default value when reloading a layout if not found.
        /// </remarks>
        /// <value>The <see cref="Key"/> associated with this object.</value>
        [Description("Represents the key used to identify an object in a collection")]
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                if (this.key != value)
                {
                    // A null key is accepted, but an empty string throws ArgumentException. For
                    // example, Key = "" throws, while Key = null clears the key.
                    if (value != null && value.Length <= 0)
                        throw new ArgumentException(StringDecoder.Decode("ᒽᓑᓎᒉᒴᓎᓢᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓋᓕᓊᓗᓔᒗ"));

                    this.key = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name associated with this object.
        /// </summary>
        [DefaultValue("")]
        [Browsable(false)]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                }
            }
        }
        #endregion

        #region Accessibility

        internal virtual AccessibleObject AccessibilityObject
        {
            get
            {
                // Created on the first request and reused after that.
                if (accessibilityObject == null)
                    accessibilityObject = new CommandAccessibleObject(this);
                return accessibilityObject;
            }
        }

        [Description("The role that will be reported to accessibility clients.")]
        [DefaultValue(AccessibleRole.Default)]
        public AccessibleRole AccessibleRole
        {
            get { return this.accessibleRole; }
            set { if (this.accessibleRole != value) this.accessibleRole = value;}
        }

        [Description("The name that will be reported to accessibility clients.")]
        [DefaultValue(null)]
        public string AccessibleName
        {
            get { return this.accessibleName; }
            set { if (this.accessibleName != value) this.accessibleName = value;}
        }

        [DefaultValue(null)]
        [Description("The description that will be reported to accessibility clients.")]
        public string AccessibleDescription
        {
            get { return this.accessibleDescription; }
            set { if (this.accessibleDescription != value) this.accessibleDescription = value;}
        }

        internal virtual AccessibleRole Role
        {
            get
            {
                // An explicit AccessibleRole wins. Otherwise the role follows CommandType: for
                // example, a Gallery reports List and a GalleryItem reports ListItem.
                if (this.AccessibleRole != AccessibleRole.Default)
                {
                    return AccessibleRole;
                }
                switch (this.CommandType)
                {
                    case CommandType.Separator:
                        return AccessibleRole.Separator;

                    case CommandType.ButtonGroup:
                    case CommandType.Box:
                    case CommandType.RibbonGroup:
                         return AccessibleRole.Grouping;

                    case CommandType.Gallery:
                        return AccessibleRole.List;

                    case CommandType.GalleryItem:
                        return AccessibleRole.ListItem;

                    case CommandType.Label:
                        return AccessibleRole.StaticText;

                    case CommandType.DropDownButton:
                        // A drop-down button inside a DropDownCommand reports MenuItem; anywhere
                        // else it reports ButtonDropDown.
                        if (this.ParentCommand is DropDownCommand)
                            return AccessibleRole.MenuItem;
                        return AccessibleRole.ButtonDropDown;

                    case CommandType.ContainerControl:
                        return AccessibleRole.Client;
                    
                    default:
                        // All other types, CommandBase included, follow the same rule: MenuItem
                        // inside a DropDownCommand, PushButton elsewhere.
                        if (this.ParentCommand is DropDownCommand)
                            return AccessibleRole.MenuItem;
                        return AccessibleRole.PushButton;
                }
            }
        }

        internal void AddSiteName()
        {
            // Copies the designer site's name into Name; nothing happens without a site or without
            // a site name.
            if (this.Site != null && this.Site.Name != null)
                this.Name = this.Site.Name;
        }

        #endregion

        #region Merge

        /// <summary>
        /// Gets or sets a value the determines the relative order when the command is merged with another 
        /// <see cref="Ribbon" />.
        /// </summary>
        [Localizable(true)]
        [Description("Determines the relative position of the Command when the Ribbon is merged.")]
        [DefaultValue(-1)]
        public int MergeOrder
        {
          get { return this.mergeOrder; }
          // No range check: any int is stored, and -1 is the default.
          set { this.mergeOrder = value; }
        }

        /// <summary>
        /// Gets or sets a value the determines how the command is merged with 
        /// another <see cref="Ribbon"/>.
        /// </summary>
        [Description("Determines how the command is handled when merging the Ribbon control")]
        public CommandMergeType MergeType
        {
            get
            {
                return this.mergeType;
            }
            set
            {
                // Rejects values outside the enum before anything is stored. For example,
                // (CommandMergeType)99 throws InvalidEnumArgumentException.
                if (!Enum.IsDefined(typeof(CommandMergeType), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (this.mergeType != value)
                {
                    this.mergeType = value;
                }
            }
        }

        #endregion

        #region Other properties

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                base.Site = value;

                // Once sited, a command with a null or empty key takes the site name as its key; a
                // key already set is kept. Name follows the site name whenever the site has one.
                if (this.Site != null)
                {
                    if (string.IsNullOrEmpty(this.key))
                        this.key = this.Site.Name;
                    if (base.Site.Name != null)
                        this.Name = base.Site.Name;
                }
            }
        }

        /// <summary>
        /// <see cref="Tag"/>. Gets or sets a object that may be used by the programmer.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public object Tag
        {
            get { return this.tag; }
            set
            {
                this.tag = value;
            }
        }

        /// <summary>
        /// Returns the Bounds of a command
        /// </summary>
        [Browsable(false)]
        public Rectangle Bounds
        {
            get
            {
                // The ribbon is asked first, then the status bar; with neither, the result is
                // Rectangle.Empty.
                if (this.Ribbon != null)
                {
                    return this.Ribbon.GetCommandBounds(this);
                }
                else if (this.RibbonStatusStrip != null)
                {
                    return this.RibbonStatusStrip.GetCommandBounds(this);
                }

                return System.Drawing.Rectangle.Empty;
            }
        }

        internal void SetIsRibbonOperation(bool value)
        {
            // Sets the explicit flag unconditionally. This also gives the guarded overload below a
            // value to compare against.
            this.visibleOnRibbonStatusStrip = value;
        }

        internal void SetIsRibbonOperation(Ribbon rb, bool isRibbonStrip)
        {
            // Acts only once a value has been set and only when the value would change. Turning
            // the flag on records rb; turning it off is ignored unless rb is the ribbon that
            // turned it on. Example: ribbon A sets true; ribbon B asks for false and is ignored;
            // then A asks for false and the flag becomes false.
            if (this.visibleOnRibbonStatusStrip != isRibbonStrip && this.visibleOnRibbonStatusStrip.HasValue)
            {
                if (isRibbonStrip == false)
                {
                    // Prevent from non ribbon status strip
                    if (disableLayoutFromRibbonStatusStrip != rb)
                        return;
                }
                else disableLayoutFromRibbonStatusStrip = rb;

                this.visibleOnRibbonStatusStrip = isRibbonStrip;
            }
        }

        /// <summary>
        /// Gets the value of the command to get the layout from the Ribbon or RibbonStatusStrip
        /// </summary>
        internal bool GetIsRibbonOperation()
        {
            // An explicit flag wins. Otherwise a CommandBase parent is asked recursively, or a
            // RibbonTab parent's IsRibbon is used; any other case yields false.
            if (this.visibleOnRibbonStatusStrip.HasValue)
            {
                return this.visibleOnRibbonStatusStrip.Value;
            }
            else if (this.ParentCommand != null)
            {
                if (this.ParentCommand is CommandBase)
                    return (this.ParentCommand as CommandBase).GetIsRibbonOperation();
                else if (this.ParentCommand is RibbonTab)
                    return (this.ParentCommand as RibbonTab).IsRibbon;
            }
            return false;
        }

        internal int DesignerX
        {
            get { return x; }
        }
  
        // The command's position in the collection that holds it, kept by the collection as
        // commands are read, inserted, sorted or swapped.
        internal int Index { get; set; }

        internal void SetX(int value)
        {
            x = value;
        }

        internal int DesignerY
        {
            get { return y; }
        }

        internal void SetY(int value)
        {
            y = value;
        }

        internal ICommandContainer ParentCommand
        {
            get { return this.parentCommand; }
        }

        internal void SetParentCommand(ICommandContainer parentCommand)
        {
            // Only stores the reference; the container itself is not told. From then on, Ribbon,
            // IsEnabled and the other lookups follow it.
            this.parentCommand = parentCommand;
        }

        internal virtual bool IsEnabled
        {
            get
            {
                // The command is enabled only if its own flag and every container above it are.
                // When the parent is a Ribbon whose fake parent ribbon is disabled, the result is
                // false regardless of the parent's own state.
                if (!Enabled)
                    return false;

                if (ParentCommand != null)
                {
                    if (ParentCommand is Ribbon && Ribbon != null && Ribbon.fakeParentRibbon != null && !Ribbon.fakeParentRibbon.Enabled)
                        return Ribbon.fakeParentRibbon.Enabled;
                    return ParentCommand.IsEnabled;
                }
                return true;
            }
        }

        internal virtual bool HasMnemonic
        {
            get { return this.showMnemonic; }
            set { this.showMnemonic = value; }
        }

        internal string UniqueName
        {
            // Falls back to the runtime type's full name, so a command never read from a layout
            // still has a name.
            get { return !String.IsNullOrEmpty(this.uniqueName) ? this.uniqueName : this.GetType().FullName; }
        }

        internal virtual CommandType CommandType
        {
            get
            {
                // The base command reports CommandBase, which Role maps to PushButton, or to
                // MenuItem inside a DropDownCommand.
                return CommandType.CommandBase;
            }
        }
        internal virtual bool CanBeClicked
        {
            get
            {
                return true;
            }
        }

        #endregion

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMergeType()
        {
            // The designer persists MergeType only when it differs from defaultMergeType rather
            // than from a fixed value.
            return this.mergeType != this.defaultMergeType;
        }
        /// <summary>
        /// Resets the merge type to the default value.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetMergeType()
        {
            // Goes through the setter, so the enum check applies.
            this.MergeType = this.defaultMergeType;
        }

        public virtual object Clone()
        {
            // Builds a plain CommandBase, even when called on a derived command that does not
            // override this, and copies the enabled flag, key, tag, visibility and quick-access
            // permission. The tag reference is shared between both commands.
            CommandBase command = new CommandBase();
            command.enabled = this.enabled;
            command.key = this.key;
            command.tag = this.tag;
            command.visible = this.visible;
            command.allowAddToQuickAccessBar = this.allowAddToQuickAccessBar;
            return command;
        }

        /// <summary>
        /// Searches for a shortcut.
        /// </summary>
        /// <param name="shortcut">Shortcut to search for.</param>
        /// <param name="inputControl">The control that receives the search request.</param>
        /// <param name="msg">The message being processed.</param>
        /// <returns>Returns <b>true</b> if the shortcut was found otherwise return <b>false</b>.</returns>
        internal virtual bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
        {
            // A base command has no shortcut, so it never reports a match.
            return false;
        }


        #region Layout related

        internal virtual void Serialize(JanusLayoutWriter writer)
        {
            // The type name is always written first; Deserialize reads it back into uniqueName.
            writer.AddValue(StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒽᓢᓙᓎ"), this.GetType().FullName);
            // Every other value is written only when it differs from its default. A command with
            // default settings therefore writes little beyond its type name and key.
            if (this.allowAddToQuickAccessBar != true)
            {
                writer.AddValue(StringDecoder.Decode("ᒪᓕᓕᓘᓠᒪᓍᓍᒽᓘᒺᓞᓒᓌᓔᒪᓌᓌᓎᓜᓜᒫᓊᓛ"), allowAddToQuickAccessBar);
            }
            if (enabled != true)
            {
                writer.AddValue(StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᓍ"), enabled);
            }
            // A null key is left out, and Deserialize reads a missing key back as null.
            if (this.key != null)
            {
                writer.AddValue(StringDecoder.Decode("ᒴᓎᓢ"), this.key);
            }
            if (this.mergeOrder != -1)
            {
                writer.AddValue(StringDecoder.Decode("ᒶᓎᓛᓐᓎᒸᓛᓍᓎᓛ"), this.mergeOrder);
            }
            if (this.mergeType != this.defaultMergeType)
            {
                writer.AddValue(StringDecoder.Decode("ᒶᓎᓛᓐᓎᒽᓢᓙᓎ"), this.mergeType);
            }
            if (this.Name != null && this.Name.Length > 0)
            {
                writer.AddValue(StringDecoder.Decode("ᒷᓊᓖᓎ"), this.name);
            }
            if (this.quickAccessVisibility != QuickAccessVisibility.Visible)
            {
                writer.AddValue(StringDecoder.Decode("ᒺᓞᓒᓌᓔᒪᓌᓌᓎᓜᓜᒿᓒᓜᓒᓋᓒᓕᓒᓝᓢ"), this.quickAccessVisibility);
            }
            if (this.tag != null)
            {
                // A tag that is not a string also records its type's full name, which Deserialize
                // uses to convert the written value back.
                if (this.tag.GetType() != typeof(string))
                {
                    writer.AddValue(StringDecoder.Decode("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), this.tag.GetType().FullName);
                }
                writer.AddValue(StringDecoder.Decode("ᒽᓊᓐ"), this.tag);
            }
            // Only a hidden command writes this value; a missing value reads back as visible.
            if (!this.visible)
            {
                writer.AddValue(StringDecoder.Decode("ᒿᓒᓜᓒᓋᓕᓎ"), this.visible);
            }
        }

        internal virtual void Deserialize(JanusLayoutReader reader)
        {
            // Every value missing from the layout gets a default: the type name for uniqueName, an
            // empty name, enabled, visible, allowed on the quick-access bar, a null key, merge
            // order -1, and defaultMergeType.
            this.uniqueName = (String)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒬᓘᓖᓖᓊᓗᓍᒽᓢᓙᓎ"), typeof(String), this.GetType().FullName);
            this.name = (String)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒷᓊᓖᓎ"), typeof(String), "");
            this.enabled = (bool)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒮᓗᓊᓋᓕᓎᓍ"), typeof(bool), true);
            this.allowAddToQuickAccessBar = (bool)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒪᓕᓕᓘᓠᒪᓍᓍᒽᓘᒺᓞᓒᓌᓔᒪᓌᓌᓎᓜᓜᒫᓊᓛ"), typeof(bool), true);
            this.key = (String)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒴᓎᓢ"), typeof(String), null);
            this.mergeOrder = (int)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒶᓎᓛᓐᓎᒸᓛᓍᓎᓛ"), typeof(int), -1);
            this.mergeType = (CommandMergeType)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒶᓎᓛᓐᓎᒽᓢᓙᓎ"), typeof(CommandMergeType), this.defaultMergeType);
            this.visible = (bool)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒿᓒᓜᓒᓋᓕᓎ"), typeof(bool), true);
            this.quickAccessVisibility = (QuickAccessVisibility)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒺᓞᓒᓌᓔᒪᓌᓌᓎᓜᓜᒿᓒᓜᓒᓋᓒᓕᓒᓝᓢ"), typeof(QuickAccessVisibility), QuickAccessVisibility.Visible);
            // The tag is read as a string; with no stored type name it stays a string.
            String tagstr = (String)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒽᓊᓐ"), typeof(String), null);
            if (tagstr != null)
            {
                String tagtype = (String)JanusLayoutReader.GetPropertyValue(reader, StringDecoder.Decode("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), typeof(String), null);
                if (tagtype != null)
                {
                    try
                    {
                        // A type name that resolves converts the string through
                        // PropertyValue.ConvertValue. When Type.GetType cannot find the type, one
                        // particular decoded type name is parsed with ColorConverter into a Color.
                        // Any other name, or any conversion that throws, keeps the raw string.
                        Type ttype = Type.GetType(tagtype);
                        if (ttype != null)
                            this.tag = PropertyValue.ConvertValue(tagstr, ttype);
                        else
                        {
                            if (tagtype == StringDecoder.Decode("ᒼᓢᓜᓝᓎᓖᒗᒭᓛᓊᓠᓒᓗᓐᒗᒬᓘᓕᓘᓛ"))
                            {
                                ColorConverter colorc = new ColorConverter();
                                try
                                {
                                    Color col = (Color)colorc.ConvertFromString(tagstr);
                                    this.tag = col;
                                }
                                catch
                                {
                                    this.tag = tagstr;
                                }
                            }
                            else
                                this.tag = tagstr;
                        }
                    }
                    catch
                    {
                        this.tag = tagstr;
                    }
                }
                else
                    this.tag = tagstr;
            }
            else
                this.tag = null;
        }
        #endregion

        // The command is measured and placed again by the ribbons and the status bar that show
        // it (no single property changed).
        internal void InvalidateLayout()
        {
            this.RefreshParent(null);
        }

        internal void RefreshParent(string propertyChanged)
        {
            // Notifies, in order: the command's own ribbon; each ribbon up the fakeParentRibbon
            // chain when the command is a ribbon operation; the outer ribbon; and the status bar.
            // Each target is looked up again at its step, and any that is null is skipped.
            if (this.Ribbon != null)
                this.Ribbon.Command_PropertyChanged(this, propertyChanged);

            if (this.GetIsRibbonOperation() && this.Ribbon != null && this.Ribbon.fakeParentRibbon!=null)
            {
                this.RefreshParent(this.Ribbon, propertyChanged);
            }

            if (this.OuterRibbon != null)
                this.OuterRibbon.Command_PropertyChanged(this, propertyChanged);

            if (this.RibbonStatusStrip != null)
                this.RibbonStatusStrip.UpdateLayout(this, propertyChanged);

        }

        // Creo este metodo para que realize la busqueda del ribbon externo.
        internal void RefreshParent(Ribbon rb, string propertyChanged)
        {
            // Moves one ribbon up per call and stops at the first ribbon without a
            // fakeParentRibbon. Example: starting from A, whose parents are B and then C, it
            // notifies B and C.
            if (rb != null && rb.fakeParentRibbon != null)
            {
                rb.fakeParentRibbon.Command_PropertyChanged(this, propertyChanged);

                RefreshParent(rb.fakeParentRibbon,  propertyChanged);
            }
        }

        internal void UpdateRibbonLayout(Ribbon ribbon)
        {
            // Invalidates the layout of every ribbon above the given one, climbing
            // fakeParentRibbon the same way as RefreshParent.
            if (ribbon != null && ribbon.fakeParentRibbon != null)
            {
                ribbon.fakeParentRibbon.InvalidateRibbonLayout();
                this.UpdateRibbonLayout(ribbon.fakeParentRibbon);
            }
        }
        
        internal void UpdateParent()
        {
            // The own ribbon always updates the command. Then exactly one of these happens: the
            // outer ribbon updates it, or the fake-parent chain is invalidated, or the update
            // moves up to the parent command that owns this command's collection. The status bar,
            // if any, is repainted last.
            if (this.Ribbon != null)
                this.Ribbon.UpdateCommand(this);

            if (this.OuterRibbon != null)
                this.OuterRibbon.UpdateCommand(this);
            
            else if (this.Ribbon != null && this.Ribbon.fakeParentRibbon != null)
                this.UpdateRibbonLayout(this.Ribbon);

            else if(this.CommandsOwner != null && this.CommandsOwner.parent is CommandBase)
                (this.CommandsOwner.parent as CommandBase).UpdateParent();

            if (this.RibbonStatusStrip != null)
                this.RibbonStatusStrip.Invalidate();
        }

        #region Events

        /// <summary>
        /// Occurs when the button is clicked.
        /// </summary>
        [Description("Occurs when the Command is clicked.")]
        public event CommandEventHandler Click
        {
            add { Events.AddHandler(EVENT_CLICK, value); }
            remove { Events.RemoveHandler(EVENT_CLICK, value); }
        }

        /// <summary>
        /// Raises the <see cref="Click"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnClick(CommandEventArgs e)
        {
            // Handlers are skipped in design mode, so clicking a command on the design surface
            // runs no handler code.
            CommandEventHandler handler = (CommandEventHandler)Events[EVENT_CLICK];
            if (handler != null && !DesignMode) handler(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="Enabled" /> property value has changed.
        /// </summary>
        [Description("Occurs when the Enabled property is changed.")]
        public event CommandEventHandler EnabledChanged
        {
            add { Events.AddHandler(EVENT_ENABLEDCHANGED, value); }
            remove { Events.RemoveHandler(EVENT_ENABLEDCHANGED, value); }
        }

        /// <summary>
        /// Raises the <see cref="EnabledChanged" /> event.
        /// </summary>
        /// <param name="e"><see cref="CommandEventArgs"/> that contains the event data.</param>
        protected virtual void OnEnabledChanged(CommandEventArgs e)
        {
            // Unlike Click, this event and VisibleChanged are raised in design mode as well.
            CommandEventHandler handler = (CommandEventHandler)Events[EVENT_ENABLEDCHANGED];
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Occurs when the <see cref="Visible" /> property value has changed.
        /// </summary>
        [Description("Occurs when the Visible property is changed.")]
        public event CommandEventHandler VisibleChanged
        {
            add { Events.AddHandler(EVENT_VISIBLECHANGED, value); }
            remove { Events.RemoveHandler(EVENT_VISIBLECHANGED, value); }
        }

        /// <summary>
        /// Raises the <see cref="VisibleChanged" /> event.
        /// </summary>
        /// <param name="e"><see cref="CommandEventArgs"/> that contains the event data.</param>
        protected virtual void OnVisibleChanged(CommandEventArgs e)
        {
            CommandEventHandler handler = (CommandEventHandler)Events[EVENT_VISIBLECHANGED];
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Invokes the <see cref="Click"/> event.
        /// </summary>
        public virtual void InvokeOnClick()
        {
            // A command disabled by its own flag or by any container above it does nothing: no
            // parent notice and no Click.
            if (!this.IsEnabled)
                return;

            if (this.Ribbon != null)
            {
                // A click ends keyboard selection: the ribbon leaves key tip mode and clears its
                // focused item (Ribbon.SetKeyTipMode(false)).
                if (this.Ribbon.fakeParentRibbon != null)
                    this.Ribbon.fakeParentRibbon.SetKeyTipMode(false);

                this.Ribbon.SetKeyTipMode(false);
            }

            // The same event arguments go to the parent container first and then to the command's
            // own Click handlers.
            var eventArgs = new CommandEventArgs(this);
            if (this.ParentCommand != null)
                this.ParentCommand.CommandClicked(eventArgs);
            this.OnClick(eventArgs);
        }
        #endregion

        #region IImageLIstProvider Members

        ImageList IImageListProvider.ImageList
        {
            get
            {
                // Sources are tried in order: the ribbon's super tip image list, the ribbon's own
                // list, the status bar's super tip list, the status bar's list, and the context
                // menu's list. The result is null when the command belongs to none of these.
                if (this.Ribbon != null)
                {
                    if (this.Ribbon.SuperTipComponent != null && this.Ribbon.SuperTipComponent.ImageList != null)
                        return this.Ribbon.SuperTipComponent.ImageList;

                    return this.Ribbon.ImageList;
                }
                else if (this.RibbonStatusStrip != null)
                {
                    if (this.RibbonStatusStrip.SuperTipComponent != null && this.RibbonStatusStrip.SuperTipComponent.ImageList != null)
                        return this.RibbonStatusStrip.SuperTipComponent.ImageList;

                    return this.RibbonStatusStrip.ImageList;
                }
                else if (this.RibbonContextMenu != null)
                    return this.RibbonContextMenu.ImageList;

                return null;
            }
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // The flag is set before the parent is told, so code reached from CommandDisposed sees
            // IsDisposing as true.
            this.isDisposing = true;
            // Clean up any resources being used.
            if( disposing && this.components != null ) this.components.Dispose();

            if (disposing)
            {
                if (this.ParentCommand != null)
                {
                    // The parent is told only on an explicit Dispose, not on the finalizer path.
                    this.ParentCommand.CommandDisposed(new CommandEventArgs(this));
                }
            }

            // Ribbon references are cleared on both the explicit and the finalizer path.
            disableLayoutFromRibbon = null;
            ribbon=null;

            base.Dispose( disposing );

            // The event list is disposed after the base class, and only on the explicit path.
            if (disposing)
                Events.Dispose();
        }

        /// <summary>
        /// Use to determine if this command is disposing
        /// </summary>
        internal bool IsDisposing
        {
            get { return this.isDisposing; }
        }
        // Used to determine if this instance is disposing
        private bool isDisposing;

        /// <summary>
        /// Sets or clears the disposing flag directly, independent of Dispose.
        /// </summary>
        internal void SetIsDisponsingValue(bool value)
        {
            this.isDisposing = value;
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Creates the container whose contents Dispose disposes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        
        #endregion


    }
}
