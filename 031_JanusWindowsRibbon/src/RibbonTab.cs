/*
 * Models one tab of a ribbon control. It holds the tab's display and merge settings and owns a
 * collection of groups. As an ICommandContainer it sits between those groups and the owning
 * Ribbon, passing command events upward whenever a Ribbon is reachable. The owning ribbon comes
 * from the parent container, or from realParent when there is none. The ribbon this tab is merged
 * into comes from tempParent or a contextual-tab parent, and GetRibbonParent resolves it.
 * Appearance setters ask both ribbons to lay out or repaint again. Layout serialization writes
 * only non-default values, and Deserialize gives omitted entries their defaults again, so the
 * fields must first be set up by InitializeFields through the constructor.
 */
namespace Janus.Windows.Ribbon
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using Janus.Windows.Common.Layouts;
  using Janus.Windows.Ribbon.Design;

  /// <summary>
  /// The tab is neither offered in the toolbox nor shown in the designer's component tray; its
  /// design-time behaviour comes from the designer type named in this string.
  /// </summary>
  [Designer("Janus.Windows.Ribbon.Design.RibbonTabDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
  [ToolboxItem(false)]
  [DesignTimeVisible(false)]
  public class RibbonTab : Component, ICommandContainer, IInvalidatable, IJanusXmlLayoutsSupport
  {
    #region Private Members

    /// <summary>
    /// Created by InitializeComponent and disposed together with the tab.
    /// </summary>
    private IContainer components;
    /// <summary>
    /// Set at the very start of Dispose, before any parent is told, and also writable through the
    /// Disposed property.
    /// </summary>
    private bool disposed;
    private string accessibleName;
    private string accessibleDescription;
    private AccessibleRole accessibleRole;
    private string text;
    private string key;
    private string keyTip;
    private Icon icon;
    private Image image;
    private int imageIndex;
    private RibbonGroupCollection groupCollection;
    private bool visible;
    private bool enabled;
    private object tag;
    /// <summary>
    /// The container that holds the tab. When it is a RibbonContextualTab, GetRibbonParent and
    /// ParentSelected consult it; in every case the Ribbon property asks it for its ribbon first.
    /// </summary>
    private ICommandContainer parent;
    private int index;
    private int mergedIndex;
    private bool allowMerge;
    /// <summary>
    /// -1 is the default; Serialize writes the value only when it differs from -1.
    /// </summary>
    private int mergeOrder = -1;
    private CommandMergeType mergeType;
    private bool parentSelected;
    private bool activated;
    /// <summary>
    /// Overrides visible in the Visible getter without changing the stored flag, so Serialize still
    /// writes the stored visibility.
    /// </summary>
    private bool hidden;
    internal RibbonTab mergedTab;
    private string imageKey;
    private RibbonForegroundStyle ribbonForegroundStyle;
    private string uniqueName;
    internal int uniqueNameAttempts;
    /// <summary>
    /// Starting point of the fakeParentRibbon walk in GetRibbonParent; set through SetRibbonParent
    /// and cleared on Dispose.
    /// </summary>
    internal Ribbon tempParent;
    /// <summary>
    /// Used by the Ribbon property only when the tab has no parent container.
    /// </summary>
    internal Ribbon realParent;
    /// <summary>
    /// The ribbon that last set parentSelected to true; SetParentSelected lets only this ribbon
    /// clear it again.
    /// </summary>
    internal Ribbon mergedRibbon;

    #endregion

    /// <summary>
    /// InitializeFields must run here, because Serialize reads keyTip.Length and text.Length and
    /// many members use groupCollection, all of which are null until it runs.
    /// </summary>
    public RibbonTab()
    {
      this.InitializeComponent();
      this.InitializeFields();
    }

    public RibbonTab(string text)
      : this()
    {
      // Writes the field directly, bypassing the Text setter, so no null check runs and no layout
      // pass is requested.
      this.text = text;
    }

    /// <summary>
    /// Marks the tab disposed and tells a ParentCommandContainer through TabDisposed. It then
    /// detaches and disposes every group and finally clears tempParent, so GetRibbonParent can only
    /// fall back to a contextual-tab parent afterwards.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      this.disposed = true;
      if (disposing && components != null) components.Dispose();

      if (disposing)
      {
        realParent = null;
        // The cast requires the parent container to implement ITabContainer; any other parent type
        // throws InvalidCastException here.
        if (this.ParentCommandContainer != null) ((ITabContainer)this.ParentCommandContainer).TabDisposed(this);
        // Dispose groups.
        foreach (RibbonGroup item in this.Groups)
        {
          ((CommandBase)item).SetParentCommand(null);
          item.Dispose();
        }
        SetRibbonParent(null);
      }
      base.Dispose(disposing);
    }

    internal bool Disposed
    {
      get { return this.disposed; }
      set { this.disposed = value; }
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #region ICommandContainer Members

    /// <summary>
    /// The layout file identifies the tab by its Key.
    /// </summary>
    string IJanusXmlLayoutsSupport.Identifier
    {
      get { return this.key; }
    }

    bool IJanusXmlLayoutsSupport.IsCollection
    {
      get { return false; }
    }

    string IJanusXmlLayoutsSupport.CollectionElementName
    {
      get { return null; }
    }

    void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
    {

      this.Deserialize(reader);
    }

    void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
    {
      this.Serialize(writer);
    }

    void ICommandContainer.InsertCommand(int index, CommandBase command)
    {
      // Commands that are not RibbonGroup instances are ignored without error, since a tab can
      // hold only groups.
      if (command is RibbonGroup)
      {
        // Insert the group in the collection.
        this.Groups.Insert(index, command as RibbonGroup);
      }
    }

    void ICommandContainer.RemoveCore(CommandBase command)
    {
      // Removal is delegated to the group collection's own RemoveGroup.
      this.groupCollection.RemoveGroup(command);
    }

    void ICommandContainer.CommandAdded(CommandBase command)
    {
      // These handlers forward to the owning Ribbon; with no Ribbon the event is dropped.
      if (this.Ribbon != null) ((ICommandContainer)this.Ribbon).CommandAdded(command);
    }

    void ICommandContainer.CommandRemoved(CommandBase command)
    {
      if (this.Ribbon != null) ((ICommandContainer)this.Ribbon).CommandRemoved(command);
    }

    void ICommandContainer.CommandClicked(CommandEventArgs e)
    {
      if (this.Ribbon != null) ((ICommandContainer)this.Ribbon).CommandClicked(e);
    }

    bool ICommandContainer.CommandDropDownClosing(DropDownClosingEventArgs e)
    {
      // With no Ribbon the answer is false, so the closing is not cancelled.
      if (this.Ribbon != null) return ((ICommandContainer)this.Ribbon).CommandDropDownClosing(e);
      return false;
    }

    void ICommandContainer.CommandDropDownClosed(CommandEventArgs e)
    {
      if (this.Ribbon != null) ((ICommandContainer)this.Ribbon).CommandDropDownClosed(e);
    }

    void ICommandContainer.CommandDropDownOpened(CommandEventArgs e)
    {
      if (this.Ribbon != null) ((ICommandContainer)this.Ribbon).CommandDropDownOpened(e);
    }

    bool ICommandContainer.CommandDropDownOpening(CommandCancelEventArgs e)
    {
      // Same rule as for closing: no Ribbon gives false.
      if (this.Ribbon != null) return ((ICommandContainer)this.Ribbon).CommandDropDownOpening(e);
      return false;
    }

    Ribbon ICommandContainer.Ribbon
    {
      get { return this.Ribbon; }
    }

    RibbonContextMenu ICommandContainer.RibbonContextMenu
    {
      // A tab supplies no context menu, command collection or accessibility object; its children
      // are reached through Groups.
      get { return null; }
    }

    CommandType ICommandContainer.CommandType
    {
      get { return CommandType.RibbonTab; }
    }

    CommandSizeStyle ICommandContainer.DefaultSizeStyle
    {
      // Groups on a tab default to small commands and are laid out horizontally.
      get { return CommandSizeStyle.Small; }
    }

    bool ICommandContainer.IsEnabled
    {
      // Folds in the parent's enabled state through CommandEnabled, not just this tab's own flag.
      get { return this.CommandEnabled; }
    }

    BoxStyle ICommandContainer.LayoutDirection
    {
      get { return BoxStyle.Horizontal; }
    }

    void ICommandContainer.CommandDisposed(CommandEventArgs e)
    {
      // A command that is not a group becomes null under the as-cast, and Contains then decides
      // whether anything is removed.
      if (this.Groups.Contains(e.Command as RibbonGroup))
        this.Groups.Remove(e.Command as RibbonGroup);
    }

    bool ICommandContainer.CanBeParentTo(CommandType commandType)
    {
      // RibbonGroup is the one command type a tab accepts as a child.
      if (commandType == CommandType.RibbonGroup)
        return true;
      return false;
    }

    CommandCollection ICommandContainer.Commands
    {
      get { return null;  }
    }

    void ICommandContainer.CommandCheckedChanged(CommandEventArgs e)
    {
    }

    AccessibleObject ICommandContainer.AccessibilityObject
    {
      get { return null; }
    }

    #endregion

    #region Parent and ParentRibbon Management

    /// <summary>
    /// Prefers tempParent and follows fakeParentRibbon links to the last ribbon in the chain. For
    /// example, tempParent R1 whose fakeParentRibbon is R2, whose own link is null, gives R2.
    /// Without tempParent, a contextual-tab parent supplies its top-most ribbon; otherwise the
    /// result is null.
    /// </summary>
    internal Ribbon GetRibbonParent()
    {

      if (tempParent != null)
      {
        Ribbon parent = tempParent;
        while (parent != null)
        {
          if (parent.fakeParentRibbon == null) break;
          parent = parent.fakeParentRibbon;
        }
        return parent;
      }
      if (this.parent is RibbonContextualTab)
      {
        return (this.parent as RibbonContextualTab).GetTopMostParentRibbon();
      }
      else
      {
        return null;
      }

    }

    /// <summary>
    /// Passing null clears the link, as Dispose does.
    /// </summary>
    internal void SetRibbonParent(Ribbon value)
    {
      tempParent = value;
    }

    #endregion
    #region Design Experience

    /// <summary>
    /// Specifies the rectangle bounds of the RibbonTab object within the Ribbon container.
    /// </summary>
    [Browsable(false)]
    public Rectangle Bounds
    {
      // The owning ribbon computes the rectangle; a tab with no ribbon reports Rectangle.Empty.
      get
      {
        if (this.Ribbon != null)
          return this.Ribbon.GetTabBounds(this);
        return Rectangle.Empty;
      }
    }

    [Localizable(true)]
    [Description("Represents the letter to press after the Alt key to activate the command.")]
    [DefaultValue("")]
    public string KeyTip
    {
      get { return this.keyTip; }
      set
      {
        // Null is rejected, but an empty string is allowed and is then left out by Serialize.
        if (value == null) throw new ArgumentNullException("value");
        this.keyTip = value;
      }
    }

    [DefaultValue("")]
    [Description("Represents the text displayed on the tab.")]
    [Localizable(true)]
    public string Text
    {
      get
      {
        return this.text;
      }
      set
      {
        // Null is rejected; an unchanged value requests no relayout.
        if (value == null) throw new ArgumentNullException("value");

        if (this.text != value)
        {
          this.text = value;
          OnChanged(false);
        }
      }
    }
    [Editor(typeof(Janus.Windows.Ribbon.Design.ImageEditor), typeof(UITypeEditor))]
    [DefaultValue(null)]
    [Description("Reppresents the image displayed on the tab.")]
    [Localizable(true)]
    public Image Image
    {
      get { return this.image; }
      set
      {
        // The comparison is by reference, so assigning the same Image object does nothing.
        if (this.image != value)
        {
          this.image = value;
          OnChanged(false);
        }
      }
    }
    [DefaultValue(null)]
    [Localizable(true)]
    [Description("Reppresents the icon displayed on the tab.")]
    public Icon Icon
    {
      get { return this.icon; }
      set
      {
        if (this.icon != value)
        {
          this.icon = value;
          OnChanged(false);
        }
      }
    }
    [TypeConverter(typeof(Janus.Windows.Ribbon.Design.ImageIndexConverter))]
    [Description("Represents the image list index value of the image displayed on the tab.")]
    [DefaultValue(-1)]
    [Editor(typeof(Janus.Windows.Ribbon.Design.ImageIndexEditor), typeof(UITypeEditor))]
    [Localizable(true)]
    public int ImageIndex
    {
      get { return this.imageIndex; }
      set
      {
        // -1 is the initial value and the one Serialize skips.
        if (this.imageIndex != value)
        {
          this.imageIndex = value;
          OnChanged(false);
        }
      }
    }
    [TypeConverter(typeof(Janus.Windows.Ribbon.Design.ImageKeyConverter))]
    [DefaultValue("")]
    [Description("Represents the key accessor for the image in the ImageList displayed on the tab.")]
    [Editor(typeof(Janus.Windows.Ribbon.Design.ImageKeyEditor), typeof(UITypeEditor))]
    [Localizable(true)]
    public string ImageKey
    {
      get { return this.imageKey; }
      set
      {
        // InitializeFields starts this at an empty string; Serialize writes any non-null value,
        // including the empty one.
        if (this.imageKey != value)
        {
          this.imageKey = value;
          OnChanged(false);
        }
      }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [Browsable(false)]
    public RibbonGroupCollection Groups
    {
      // Created in InitializeFields with this tab as owner; only Clone replaces it, on the new
      // tab. The designer serializes its contents rather than the reference.
      get { return this.groupCollection; }
    }

    [Description("Represents the object that holds the the color and FontStyle used to draw the tab´s text.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public RibbonForegroundStyle ForegroundStyle
    {
      // Owned by the tab from InitializeFields and written to a layout only when IsSet reports a
      // change.
      get { return this.ribbonForegroundStyle; }
    }
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Selected
    {
      get
      {
        // True when the tab is activated. Otherwise it is true only when the tab is
        // parent-selected and is the SelectedTab of its ribbon's fakeParentRibbon. For example,
        // with activated false, ParentSelected true and fakeParentRibbon.SelectedTab equal to this
        // tab, the result is true.
        return (!this.activated && this.ParentSelected
          && (this.Ribbon != null && this.Ribbon.fakeParentRibbon != null && this.Equals(this.Ribbon.fakeParentRibbon.SelectedTab)))
          || this.activated;
      }
      // The assigned value is not read: any assignment makes this tab the selected tab of its own
      // ribbon and of the ribbon it is merged into.
      set
      {
        if (this.Ribbon != null)
          this.Ribbon.SelectedTab = this;
        if (GetRibbonParent() != null)
          GetRibbonParent().SelectedTab = this;
      }
    }
    [DefaultValue(null)]
    [Browsable(false)]
    public object Tag
    {
      get { return this.tag; }
      set { this.tag = value; }
    }
    [Description("Indicates whether the tab is visible or hidded.")]
    [DefaultValue(true)]
    public bool Visible
    {
      get
      {
        // A hidden tab reports false whatever the stored flag says.
        if (hidden)
          return false;
        return this.visible;
      }
      set
      {
        if (this.visible != value)
        {
          this.visible = value;
          // Passes true to OnChanged, marking a visibility change.
          OnChanged(true);
        }
      }
    }
    [Description("Indicates whether the tab is enabled.")]
    [DefaultValue(true)]
    public bool Enabled
    {
      get { return enabled; }
      set
      {
        if (this.enabled != value)
        {
          this.enabled = value;
          // Enabled only affects painting, so the ribbons are repainted rather than laid out
          // again.
          RefreshParentState();
        }
      }
    }
    [Description("Represents the key used to identify an object in a collection")]
    public string Key
    {
      get { return this.key; }
      set
      {
        // Null is accepted, but an empty string throws. InitializeFields writes string.Empty
        // straight into the field, so a new tab's key is empty until assigned.
        if (value != null && value.Length<=0)
          throw new ArgumentException("Key cannot be String.Empty.");
        this.key = value;
      }
    }
    [Description("Determines the relative position of the Tab when the Ribbon is merged.")]
    [Localizable(true)]
    [DefaultValue(-1)]
    public int MergeOrder
    {
      get { return this.mergeOrder; }
      set { this.mergeOrder = value; }
    }
    [DefaultValue(CommandMergeType.MergeItems)]
    [Description("Determines how the tab is handled when merging the Ribbon control")]
    public CommandMergeType MergeType
    {
      get { return this.mergeType; }
      set
      {
        // Values outside the enum are rejected with InvalidEnumArgumentException before anything
        // is stored.
        if (!Enum.IsDefined(typeof(CommandMergeType), value))
          throw new InvalidEnumArgumentException();

        if (this.mergeType != value)
        {
          this.mergeType = value;
        }
      }
    }

    internal bool ParentSelected
    {
      // When the tab's own flag is false and it sits in a contextual tab, that tab's IsInParent
      // answers instead.
      get
      {
        if (!this.parentSelected && parent is RibbonContextualTab)
          return ((RibbonContextualTab)parent).IsInParent;
        return this.parentSelected;
      }
      set { this.parentSelected = value; }
    }

    /// <summary>
    /// Setting true records the calling ribbon as mergedRibbon. Setting false is honoured only when
    /// called by that same ribbon: ribbon A sets true, ribbon B's call with false is ignored, and
    /// A's call with false clears it.
    /// </summary>
    internal void SetParentSelected(Ribbon ribbon, bool value)
    {
      if (this.parentSelected != value)
      {
        if (value == false)
        {
          if (this.mergedRibbon != ribbon) return;
        }
        else
        {
          this.mergedRibbon = ribbon;
        }
        this.parentSelected = value;
      }
    }

    [Browsable(false)]
    public int Index
    {
      // -1 until assigned internally.
      get { return this.index; }
      internal set { this.index = value; }
    }

    // The tab came into this collection from a merged ribbon.
    internal bool IsFromMergedRibbon()
    {
      return this.ParentSelected;
    }

    // The tab's place in its collection.
    internal int GetCollectionIndex()
    {
      return this.index;
    }

    // The place the tab had before the merge (the unmerge sort reads it).
    internal int GetPositionBeforeMerge()
    {
      return this.mergedIndex;
    }

    /// <summary>
    /// Starts at -1 and is kept apart from Index, so the position held before a merge survives
    /// while Index changes.
    /// </summary>
    internal int MergedIndex
    {
      get { return this.mergedIndex; }
      set { this.mergedIndex = value; }
    } 

    internal ICommandContainer ParentCommandContainer
    {
      get { return this.parent; }
      set { this.parent = value; }
    }

    /// <summary>
    /// Same effect as the Activated setter; the Selected getter reads this flag first.
    /// </summary>
    internal void SetSelected(bool value)
    {
      this.activated = value;
    }

    internal bool Activated
    {
      get { return this.activated; }
      set { this.activated = value; }
    }

    [Browsable(false)]
    public Ribbon Ribbon
    {
      get
      {
        // The parent container's ribbon wins; realParent is used only when there is no container.
        if (ParentCommandContainer != null)
          return ParentCommandContainer.Ribbon;
        return realParent;
      }
    }

    internal bool CommandEnabled
    {
      // False when the tab itself is disabled. With a Ribbon parent whose fakeParentRibbon is
      // disabled, the result follows that disabled ribbon, false. Otherwise the parent container's
      // IsEnabled decides, and with no parent the tab counts as enabled.
      get
      {
        if (!this.Enabled)
          return false;
        if (ParentCommandContainer != null)
        {
          if (this.parent is Ribbon && this.Ribbon != null 
            && this.Ribbon.fakeParentRibbon != null
            && !this.Ribbon.fakeParentRibbon.Enabled)
            return this.Ribbon.fakeParentRibbon.Enabled;
          return ParentCommandContainer.IsEnabled;
        }

        return true;
      }
    }

    [Description("The role that will be reported to accessibility clients.")]
    [DefaultValue(AccessibleRole.Default)]
    public AccessibleRole AccessibleRole
    {
      // The accessible properties are only stored; Serialize does not write them and Clone does
      // not copy them.
      get { return accessibleRole; }
      set
      {
        if (this.accessibleRole != value)
        {
          this.accessibleRole = value;
        }
      }
    }
    [Description("The name that will be reported to accessibility clients.")]
    [DefaultValue(null)]
    public string AccessibleName
    {
      get { return accessibleName; }
      set
      {
        if (this.accessibleName != value)
        {
          this.accessibleName = value;
        }
      }
    }
    [Description("The description that will be reported to accessibility clients.")]
    [DefaultValue(null)]
    public string AccessibleDescription
    {
      get { return accessibleDescription; }
      set
      {
        if (this.accessibleDescription != value)
        {
          this.accessibleDescription = value;
        }
      }
    }
    [DefaultValue(true)]
    [Description("Specifies whether the RibbonTab should be merged when the its parent Ribbon gets merged.")]
    public bool AllowMerge
    {
      // Defaults to true and is written to a layout only when false.
      get { return this.allowMerge; }
      set { this.allowMerge = value; }
    }
    [DefaultValue("")]
    [Browsable(false)]
    public string Name
    {
      // Shares the uniqueName field, which SiteChaged and ReadName fill from the component site's
      // name.
      get { return this.uniqueName; }
      set
      {
        if (this.uniqueName != value)
        {
          this.uniqueName = value;
        }
      }
    }

    #endregion
    #region OnChanged Members

    void IInvalidatable.Invalidate()
    {
      Invalidate();
    }

    /// <summary>
    /// Repaints only the owning ribbon, not the one the tab is merged into; RefreshParentState
    /// repaints both.
    /// </summary>
    internal virtual void Invalidate()
    {
      if (this.Ribbon != null)
        this.Ribbon.Invalidate();
    }

    /// <summary>
    /// Each property is written only when it differs from its default, so a fresh tab with no
    /// groups, tag or text produces almost no entries. Both keyTip and text must be non-null here.
    /// </summary>
    internal virtual void Serialize(JanusLayoutWriter writer)
    {
      if (!allowMerge)
        writer.AddValue("AllowMerge", allowMerge);
      if (!this.enabled)
        writer.AddValue("Enabled", enabled);
      if (this.ribbonForegroundStyle.IsSet())
        writer.AddValue("ForegroundStyle", ribbonForegroundStyle);
      if (this.groupCollection.Count > 0)
        writer.AddValue("Groups", this.groupCollection);
      if (this.icon != null)
        writer.AddValue("Icon", this.icon);
      if (this.image != null)
        writer.AddValue("Image", this.image);
      if (this.imageIndex != -1)
        writer.AddValue("ImageIndex", this.imageIndex);
      if (this.imageKey != null)
        writer.AddValue("ImageKey", this.imageKey);
      if (this.key != null)
        writer.AddValue("Key", this.key);
      if (this.keyTip.Length > 0)
        writer.AddValue("KeyTip", this.keyTip);
      if (this.mergeType != CommandMergeType.MergeItems)
        writer.AddValue("MergeType", this.mergeType);
      if (this.mergeOrder != -1)
        writer.AddValue("MergeOrder", this.mergeOrder);
      if (this.uniqueName != null && this.uniqueName.Length>0)
        writer.AddValue("Name", Name);
      if (this.tag != null)
      {
        // A non-string tag also records its type's full name, so Deserialize can convert the
        // stored text back into that type.
        if (this.tag.GetType() != typeof(string))
          writer.AddValue("TagType", tag.GetType().FullName);
        writer.AddValue("Tag", this.tag);
      }
      if (this.text.Length > 0)
        writer.AddValue("Text", this.text);
      if (!this.visible)
        writer.AddValue("Visible", this.visible);
    }

    /// <summary>
    /// Every field is assigned, and a missing entry falls back to its default, so values from an
    /// earlier state never survive a load. Groups are read last, after all scalar properties.
    /// </summary>
    internal virtual void Deserialize(JanusLayoutReader reader)
    {
      uniqueName = (string)JanusLayoutReader.GetPropertyValue(reader, "Name", typeof(string), string.Empty);
      allowMerge = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowMerge", typeof(bool), true);
      enabled = (bool)JanusLayoutReader.GetPropertyValue(reader, "Enabled", typeof(bool), true);
      PropertyValue prop = reader["ForegroundStyle"];
      // Without an entry the style is reset, so a previously set style does not carry over.
      if (prop != null)
        prop.DeserializeObject(this.ribbonForegroundStyle);
      else
        this.ribbonForegroundStyle.Reset();
      icon = (Icon)JanusLayoutReader.GetPropertyValue(reader, "Icon", typeof(Icon), null);
      image = (Image)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(Image), null);
      imageIndex = (int)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(int), -1);
      imageKey = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), null);
      key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), null);
      keyTip = (string)JanusLayoutReader.GetPropertyValue(reader, "KeyTip", typeof(string), string.Empty);
      mergeOrder = (int)JanusLayoutReader.GetPropertyValue(reader, "MergeOrder", typeof(int), -1);
      mergeType = (CommandMergeType)JanusLayoutReader.GetPropertyValue(reader, "MergeType", typeof(CommandMergeType), CommandMergeType.MergeItems);
      visible = (bool)JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(bool), true);
      text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), string.Empty);

      string serializedValue = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);

      // The Tag is read as a string. When a TagType entry resolves through Type.GetType,
      // PropertyValue.ConvertValue turns the string into that type; for example, a tag typed
      // System.Int32 comes back as an int. An unknown type name or a failing conversion keeps the
      // raw string instead.
      if (serializedValue != null)
      {
        string typeName = (string)JanusLayoutReader.GetPropertyValue(reader, "TagType", typeof(string), null);
        if (typeName != null)
        {
          try
          {
            Type type = Type.GetType(typeName);
            if (type != null)
            {
              this.tag = PropertyValue.ConvertValue(serializedValue, type);
            }
            else
            {
              this.tag = serializedValue;
            }
          }
          catch
          {
            this.tag = serializedValue;
          }
        }
        else
        {
          this.tag = serializedValue;
        }
      }
      else
      {
        // No Tag entry clears any existing tag.
        this.tag = null;
      }
      this.DeserializeGroups(reader);
    }

    #endregion
    #region Internal Methods

    /// <summary>
    /// Sets the defaults that Serialize compares against and that a new tab starts with. The group
    /// collection and foreground style are created here with this tab as their owner.
    /// </summary>
    internal virtual void InitializeFields()
    {
      groupCollection = new RibbonGroupCollection(this);
      key = string.Empty;
      keyTip = string.Empty;
      text = string.Empty;
      visible = true;
      enabled = true;
      imageIndex = -1;
      allowMerge = true;
      mergeOrder = -1;
      index = -1;
      mergedIndex = -1;
      this.imageKey = "";
      this.mergeType = CommandMergeType.MergeItems;
      this.accessibleRole = System.Windows.Forms.AccessibleRole.Default;
      this.ribbonForegroundStyle = new RibbonForegroundStyle(this);
      uniqueNameAttempts = 0;
    }

    /// <summary>
    /// Takes the name from the component site when one is present; otherwise the current name
    /// stays.
    /// </summary>
    internal void ReadName()
    {
      if (this.Site != null && this.Site.Name != null)
        this.uniqueName = this.Site.Name;
    }

    private void DeserializeGroups(JanusLayoutReader reader)
    {
      // A layout with no Groups entry means the tab should have no groups, so the existing ones
      // are disposed.
      PropertyValue pValue = reader["Groups"];
      if (pValue != null)
      {
        pValue.DeserializeObject(this.groupCollection);
      }
      else
      {
        // The i++ and i-- cancel out, so each pass disposes the group at index 0. The loop ends
        // only when Count drops to 0, which requires each disposed group to leave the collection.
        for (int i = 0; i < this.groupCollection.Count; i++, i--)
          this.groupCollection[i].Dispose();
      }
    }

    internal bool SearchShortcut(Shortcut shortcut, Control ctl, Message m)
    {
      // A hidden or disabled tab handles no shortcuts, and none of its groups are searched.
      if (!this.Visible || !this.Enabled) return false;
      // The first group that handles the shortcut ends the search with true.
      foreach (RibbonGroup group in this.groupCollection)
      {
        if (group.SearchShortcut(shortcut, ctl, m))
          return true;
      }
      return false;
    }

    // A change of the tab's text, image or visibility lays the ribbon (and the ribbon it is
    // merged into) out again, as a command's property change does; relayOut marks a change of
    // the tab's visibility.
    internal void OnChanged(bool relayOut)
    {
      if (this.Ribbon != null)
        this.Ribbon.InvalidateRibbonLayout();

      if (GetRibbonParent() != null)
        GetRibbonParent().InvalidateRibbonLayout();
    }

    // A change of the tab's enabled state repaints the ribbons that show it.
    internal void RefreshParentState()
    {
      if (this.Ribbon != null)
        this.Ribbon.Invalidate(true);

      if (GetRibbonParent() != null)
        GetRibbonParent().Invalidate(true);
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Creates a fresh tab through the constructor and copies its settings. Groups and the
    /// foreground style are cloned with the new tab as owner, while the icon, image and tag are
    /// shared by reference. Parent links, index, merge state and the accessible properties keep
    /// their constructor defaults.
    /// </summary>
    public RibbonTab Clone()
    {
      RibbonTab tab = new RibbonTab();
      tab.enabled = this.enabled;
      tab.groupCollection = this.groupCollection.Clone(tab);
      tab.icon = this.icon;
      tab.image = this.image;
      tab.imageIndex = this.imageIndex;
      tab.imageKey = this.imageKey;
      tab.mergeOrder = this.mergeOrder;
      tab.mergeType = this.mergeType;
      tab.allowMerge = this.allowMerge;
      tab.uniqueName = this.uniqueName;
      tab.key = this.key;
      tab.keyTip = this.keyTip;
      tab.tag = this.tag;
      tab.text = this.text;
      tab.visible = this.visible;
      tab.ribbonForegroundStyle = this.ribbonForegroundStyle.Clone(tab);
      return tab;
    }
    #endregion

    public override ISite Site
    {
      get
      {
        return base.Site;
      }
      set
      {
        // After the base site is set, SiteChaged fills the key and name from the site's name.
        base.Site = value;
        SiteChaged();
      }
    }


    internal bool ParentIsNotInherited
    {
      get
      {
        // With no container the tab counts as not inherited. With a container but no inheritance
        // service the result is false, unlike GetInheritance, which then reports NotInherited.
        if (Container == null)
          return true;
        IInheritanceService service = (IInheritanceService)GetService(typeof(IInheritanceService));
        if (service != null)
          return service.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited;
        return false;

      }
    }

    internal bool ParentIsNotInheritedReadOnly
    {
      get
      {
        // True unless the inheritance service reports InheritedReadOnly; a container without the
        // service gives false.
        if (Container == null)
          return true;
        IInheritanceService service = (IInheritanceService)GetService(typeof(IInheritanceService));
        if (service != null)
          return service.GetInheritanceAttribute(this) != InheritanceAttribute.InheritedReadOnly;
        return false;

      }
    }

    /// <summary>
    /// The key is taken from the site name only while it is null or empty, whereas Name is
    /// overwritten whenever the site has a name.
    /// </summary>
    private void SiteChaged() 
    {
      if (Site != null)
      {
        if (string.IsNullOrEmpty(this.key)) this.key = this.Site.Name;
        if (this.Site.Name != null) this.Name = this.Site.Name;
      }
      if (Site != null)
      {
        if (string.IsNullOrEmpty(this.key)) this.key = this.Site.Name;
        if (this.Site.Name != null) this.Name = this.Site.Name;
      }
    }

    // A designer removes only the tabs of the form it edits, not inherited ones, and moves the
    // tabs an inherited form lets it change.
    internal bool IsRemovable
    {
      get { return this.GetInheritance() == InheritanceAttribute.NotInherited; }
    }

    internal bool IsShortcutMovable
    {
      get { return this.GetInheritance() != InheritanceAttribute.InheritedReadOnly; }
    }

    private InheritanceAttribute GetInheritance()
    {
      // No container, or no inheritance service, is treated as NotInherited.
      if (this.Container == null)
        return InheritanceAttribute.NotInherited;
      IInheritanceService service = (IInheritanceService)this.GetService(typeof(IInheritanceService));
      return service != null ? service.GetInheritanceAttribute(this) : InheritanceAttribute.NotInherited;
    }

    // The tab lays its commands out on a ribbon (a status bar has no tabs).
    internal bool IsRibbon
    {
      get { return this.Ribbon != null; }
    }

    /// <summary>
    /// Set internally to hide the tab without touching its stored Visible value.
    /// </summary>
    internal bool Hidden
    {
      get { return this.hidden; }
      set { this.hidden = value; }
    }
  }
}
