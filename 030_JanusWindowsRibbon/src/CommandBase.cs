/*
 * Provides the shared base for ribbon commands: it holds per-command state (visibility, enabled
 * flag, key, merge settings, tag) and finds where the command lives through its owner accessor.
 * Through that owner it locates the owning Ribbon, status bar or context menu. Property changes
 * travel up chains of nested Ribbons linked by ribbonParent, either as layout notifications
 * (NotificationChain) or as repaints (InvalidateRibbon). Serialize writes mostly non-default
 * values to a layout, and Deserialize reads each one back with the same default, so
 * originalMergeType must already hold its baseline before Deserialize runs. Click handlers are
 * stored in the component's Events list and raised by InvokeOnClick after the owner has been told.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel.Design;
using System.Xml.Serialization;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Common.Design;

namespace Janus.Windows.Ribbon
{
	/// <summary>
	/// Base class for all Ribbon's commands.
	/// </summary>
	[Designer(
		typeof(Design.JNSBX)), DesignTimeVisible(false), DefaultEvent("Click"), ToolboxItem(false), 
	]
	public class CommandBase : System.ComponentModel.Component, IJanusXmlLayoutsSupport, IImageListProvider 
	{
		/// <summary>
		/// Holds the caller's own visibility value; the Visible getter also consults
		/// forcedInvisible, so this field can be true while the command reports itself hidden.
		/// </summary>
		private bool visible;
		private bool enabled;
		private int x;
		private int y;
		private object tag;
		/// <summary>
		/// The container the command belongs to, exposed as RibbonAccessor; Ribbon, GetContextMenu,
		/// GetStatusBar, IsEnabled and InvokeOnClick all start from it, and Dispose notifies it.
		/// </summary>
		private JNSA owner;
		/// <summary>
		/// -1 marks an unset merge order; Serialize skips writing it and Deserialize falls back to
		/// it.
		/// </summary>
		private int mergeOrder = -1;
		private CommandMergeType mergeType;
		private bool forcedInvisible;
		/// <summary>
		/// Three-state flag: null means undecided, and InstanceIsRibbonCommand then defers to the
		/// owning command or tab.
		/// </summary>
		private bool? isRibbonCommand;
		internal CommandBase parentCommand;
		/// <summary>
		/// Baseline merge type used by ShouldSerializeMergeType, ResetMergeType, Serialize and as
		/// the fallback in Deserialize.
		/// </summary>
		internal CommandMergeType originalMergeType;
		/// <summary>
		/// Filled only by Deserialize; RenderName substitutes the runtime type's full name when it
		/// is null or empty.
		/// </summary>
		private string renderName;
		private bool hasMnemonic;
		private QuickAccessVisibility quickAccessVisibility;
		internal CommandCollection commandsOwner;
		internal Ribbon instanceRibbonOwner;
		private bool allowCustomizeInMenu;
		internal Ribbon bindingRibbon;
		private Ribbon ribbonCommandOwner;
		/// <summary>
		/// A single static key object shared by every instance to index the Click handlers in
		/// Component.Events.
		/// </summary>
		private static readonly object EventClick = new object();

		[DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CommandCollection CommandsOwner 
		{
			get
			{
				return this.commandsOwner;
			}
			set
			{
				if (this.commandsOwner != value)
				{
					this.commandsOwner = value;
				}
			}
		}

		/// <summary>
		/// Starts from instanceRibbonOwner; if that is null and the command counts as a ribbon
		/// command, it starts from the parent of its Ribbon, then climbs ribbonParent to the top.
		/// Example: a command in Ribbon B, where B is hosted in top-level Ribbon A and
		/// instanceRibbonOwner is null, gives B.ribbonParent = A; A has no parent, so A is
		/// returned. Returns null when no starting Ribbon is found.
		/// </summary>
		internal Ribbon FindRibbon()
		{
			Ribbon ribbon = instanceRibbonOwner;
			if (ribbon == null && this.InstanceIsRibbonCommand && Ribbon != null)
				ribbon = Ribbon.ribbonParent; // e.g., in commands
			if (ribbon != null)
				while (ribbon.ribbonParent != null) // May have nested Ribbons if they are used as commands in another Ribbon.
					ribbon = ribbon.ribbonParent;
			return ribbon;
		}

		#region  Serialization 
		private string xmlIdentifier;
		private string name = "";
		internal CommandBase()
		{
			// The components container is created here, before InitializeFields; Dispose disposes
			// it later.
			InstallListener();
			InitializeFields();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandBase"/> class.
		/// </summary>
		internal CommandBase(string key) : this()
		{
			// Assigned after this() because InitializeFields resets xmlIdentifier to an empty
			// string.
			xmlIdentifier = key;
		}

		/// <summary>
		/// These defaults match the values Serialize treats as defaults, so a fresh command writes
		/// little besides RenderName and its Key.
		/// </summary>
		internal virtual void InitializeFields()
		{
			this.visible = true;
			this.enabled = true;
			this.mergeOrder = -1;
			this.mergeType = CommandMergeType.Replace;
			this.originalMergeType = CommandMergeType.Replace;
			quickAccessVisibility = QuickAccessVisibility.Visible;
			this.x = -1;
			this.y = -1;
			this.xmlIdentifier = "";
			this.allowCustomizeInMenu = true;
		}
		
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return this.xmlIdentifier; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
			this.Deserialize(reader);
		}

		void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
		{
			this.Serialize(writer);
		}

		internal bool IsDeclared
		{
			get
			{

				// Without a container (plain runtime use) the command is treated as declared;
				// otherwise only the designer's inheritance service can report NotInherited, and
				// with no service the answer is false.
				if (this.Container == null)
					return true;

				IInheritanceService serv = (IInheritanceService) this.GetService(typeof (IInheritanceService));
				if (serv != null)
				{
					if (serv.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited)
						return true;
					return false;
				}
				return false;

			}
		}


		internal bool IsInheritedReadOnly
		{
			get
			{

				// Same pattern as IsDeclared: a command with no container returns true; a sited
				// one is read-only only when the inheritance service reports InheritedReadOnly.
				if (this.Container == null)
					return true;

				IInheritanceService serv = (IInheritanceService) this.GetService(typeof (IInheritanceService));
				if (serv != null)
				{
					if (serv.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly)
						return true;
					return false;
				}
				return false;
			}
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Indicates the Ribbon control to which this command belongs.
		/// </summary>
		[Browsable(false)]
		public Ribbon Ribbon
		{
			get { 
				// The owner's Ribbon takes precedence; bindingRibbon is consulted only when the
				// command has no owner.
				if (RibbonAccessor != null) return this.RibbonAccessor.Ribbon; 
					else if (this.bindingRibbon != null) return this.bindingRibbon;
				return null;
			}
		}

		internal RibbonContextMenu GetContextMenu()
		{
			// Unlike GetIContextMenu, this asks the owner for its RibbonContextMenu property
			// instead of testing the owner's type.
			if (this.RibbonAccessor != null)
			{
				return this.RibbonAccessor.RibbonContextMenu;
			}
			return null;
		}
		
		internal RibbonStatusBar GetStatusBar()
		{
			// Recurses through owners that are themselves commands until it reaches a
			// RibbonStatusBar; any other kind of owner ends the search with null.
			if (this.RibbonAccessor != null)
			{
				if (this.RibbonAccessor is RibbonStatusBar)
				{
					return this.RibbonAccessor as RibbonStatusBar;
				}					
				if (this.RibbonAccessor is CommandBase)
				{
					return ((CommandBase)this.RibbonAccessor).GetStatusBar();
				}
			}
			return null;
		}
		internal RibbonContextMenu GetIContextMenu()
		{
			// Same recursion as GetStatusBar, but it stops at a RibbonContextMenu owner.
			if (this.RibbonAccessor != null)
			{
				if (this.RibbonAccessor is RibbonContextMenu)
				{
					return this.RibbonAccessor as RibbonContextMenu;
				}					
				if (this.RibbonAccessor is CommandBase)
				{
					return ((CommandBase)this.RibbonAccessor).GetIContextMenu();
				}
			}
			return null;
		}

		/// <summary>
		/// Indicates whether the command is visible or hidded.
		/// </summary>
		[DefaultValue(true), Description("Indicates whether the command is visible or hidded.")]
		public bool Visible
		{
			get
			{ 
				// ForcedInvisible overrides the stored value; setting Visible while forced stores
				// the new value, but the getter keeps returning false until the flag is cleared.
				if (forcedInvisible) return false;

				return visible; 
			}
			set
			{
				if (this.visible != value)
				{
					this.visible = value;
					NotificationChain("Visible");
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if this command can be added to the QuickAccessToolbar.
		/// </summary>
		[DefaultValue(true)]
		public bool AllowAddToQuickAccessBar
		{
			get
			{
				// Exposed as AllowAddToQuickAccessBar, but stored in allowCustomizeInMenu;
				// Serialize and Clone use the field directly.
				return this.allowCustomizeInMenu;
			}
			set
			{
				if (this.allowCustomizeInMenu != value)
				{
					this.allowCustomizeInMenu = value;
				}
			}
		}


		/// <summary>
		/// Specifies whether the command will be visible when it is added to the QuickAccessCommands collection of the Ribbon.
		/// </summary>
		[
		Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Obsolete("This property is obsolete, use the QuickAccessCustomizeList collection of the Ribbon to add the command to the customize menu."),
		DefaultValue(QuickAccessVisibility.Visible),
		Description("Specifies whether the command will be visible when it is added to the QuickAccessCommands collection of the Ribbon.")
		]
		public QuickAccessVisibility QuickAccessVisibility
		{
			get
			{
				return this.quickAccessVisibility;
			}
			set
			{
				if (this.quickAccessVisibility != value)
				{
					this.quickAccessVisibility = value;
					NotificationChain("QuickAccessVisibility");
				}
			}
		}

		internal bool ForcedInvisible 
		{
			// Changing this flag triggers no notification or repaint, so the caller must refresh
			// the layout itself.
			get { return this.forcedInvisible; }
			set { this.forcedInvisible = value; }
		}

		/// <summary>
		/// Indicates whether the Command is enabled.
		/// </summary>
		[DefaultValue(true), Description("Indicates whether the Command is enabled.")]
		public virtual bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set
			{
				if (this.enabled != value)
				{
					this.enabled = value;
					// An enabled change only repaints (InvalidateRibbon); it does not send a
					// layout notification as Visible does.
					InvalidateRibbon();
				}
			}
		}

		/// <summary>
		/// Represents the key used to identify an object in a collection
		/// </summary>
		[Description("Represents the key used to identify an object in a collection")]
		public string Key
		{
			get
			{
				return xmlIdentifier;
			}
			set
			{
				if (this.xmlIdentifier != value)
				{
					// Null is accepted and an empty string is rejected; the check runs only when
					// the value differs, so assigning "" when the key is already "" does not
					// throw.
					if (value != null && value.Length <= 0)
					{
						throw new ArgumentException("Identifier must not be empty");
					}
					this.xmlIdentifier = value;
				}
			}
		}

		/// <summary>
		/// Name of the CommandBase.
		/// </summary>
		[DefaultValue(""), Browsable(false)]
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

		internal void CodeUpdateName() 
		{
			// Copies the site name only when the command is sited and the site has a name; an
			// unsited command keeps its current Name.
			if(Site != null && Site.Name != null) 
			{
				this.Name = this.Site.Name;
			}
		}

		/// <summary>
		/// Determines the relative position of the Command when the Ribbon is merged.
		/// </summary>
		[DefaultValue(-1), Localizable(true), Description("Determines the relative position of the Command when the Ribbon is merged.")]
		public int MergeOrder
		{
			get
			{
				return this.mergeOrder;
			}
			set
			{
				this.mergeOrder = value;
			}
		}

		/// <summary>
		/// Determines how the command is handled when merging the Ribbon control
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
				// Undefined enum values throw even when they would otherwise be ignored as equal
				// to the current value.
				if (!Enum.IsDefined(typeof(CommandMergeType), value)) throw new InvalidEnumArgumentException();
				if (this.mergeType != value)
					this.mergeType = value;
			}
		}

		/// <summary>
		/// Determines the Site of the CommandBase.
		/// </summary>
		public override ISite Site
		{
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;
				if (Site != null)
				{
					// The key is taken from the site name only when it is still empty, so a key
					// set explicitly survives re-siting, while Name always follows the site.
					if (string.IsNullOrEmpty(this.xmlIdentifier)) this.xmlIdentifier = Site.Name;
					if (Site.Name != null)
						this.Name = Site.Name;
				}
			}
		}

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		[DefaultValue(null), Browsable(false)]
		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		/// <summary>
		/// Specifies the bounds of the Command (used when mouse hovering)
		/// </summary>
		[Browsable(false)]
		public Rectangle Bounds
		{
			get	
			{	
				// Bounds are computed by the Ribbon first, then by the status bar; a command with
				// neither gets Rectangle.Empty.
				if (this.Ribbon != null)
				{
					return this.Ribbon.CommandBoundsInContainer(this);
				}
				else if (GetStatusBar() != null)
				{
					return GetStatusBar().CommandBoundsInContainer(this);
				}
		
				return Rectangle.Empty;
			}
		}
		#endregion

		#region Parent hierarchy
		// Attribute to specify if this node is an ancestor of
		// the Ribbon that has to be updated
		// null means no-action associated
		internal void SetIsRibbonCommand(bool value)
		{
			// Sets the flag unconditionally, including from the null state that the two-argument
			// overload never leaves.
			this.isRibbonCommand = value;
		}

		/// <summary>
		/// Acts only when the flag is already non-null and differs. Turning it on records rib as
		/// ribbonCommandOwner, and only that same Ribbon can turn it off again; a different
		/// Ribbon's request to clear it is ignored.
		/// </summary>
		internal void SetIsRibbonCommand(Ribbon rib, bool value)
		{
			if (this.isRibbonCommand != null)
			{
				if (this.isRibbonCommand != value)
				{
					if (value)
						this.ribbonCommandOwner = rib;
					else
					{
						if (this.ribbonCommandOwner != rib)
							return;
					}
					
					this.isRibbonCommand = value;
				}
			}
		}

		internal bool InstanceIsRibbonCommand
		{
			get
			{
				// Undecided: inherit the answer from an owning command or RibbonTab; any other
				// owner, or no owner, yields false.
				if (isRibbonCommand == null)
				{
					if (owner != null)
					{
						if (owner is CommandBase)
						{
							return ((CommandBase)owner).InstanceIsRibbonCommand;
						}
						else if (owner is RibbonTab)
						{
							return ((RibbonTab)owner).InstanceIsRibbonCommand;
						}
					}

					return false;
				}
				return this.isRibbonCommand.Value;
			}
		}
		#endregion

		/// <summary>
		/// Gets the object that the command is member of.
		/// </summary>
		internal JNSA RibbonAccessor
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		internal virtual bool IsEnabled
		{
			get
			{
				// The command's own Enabled flag is checked first; after that, enablement is
				// inherited from the owner.
				if (!Enabled) return false;
				if (RibbonAccessor != null)
				{
					// When the owner is a Ribbon nested inside a disabled parent Ribbon, the
					// result is false without asking the owner.
					if (owner is Ribbon && Ribbon != null && Ribbon.ribbonParent != null && !Ribbon.ribbonParent.Enabled)
						return Ribbon.ribbonParent.Enabled;
					return RibbonAccessor.IsEnabled;
				}
				// A command with no owner is enabled whenever its own flag is set.
				return true;
			}
		}

		internal virtual bool HasMnemonic
		{
			get
			{
				return this.hasMnemonic;
			}
			set
			{
				this.hasMnemonic = value;
			}
		}
		internal string RenderName()
		{
			if (this.renderName == null || this.renderName.Length <= 0)
			{
				return this.GetType().FullName;
			}
			return this.renderName;
		}

		internal virtual CommandType CommandType
		{
			get
			{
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

		#region Serialization/deserialization code, properties, flags

		/// <summary>
		/// Indicates whether the MergeType property differs from its original value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeMergeType() 
		{
			// Follows the designer's ShouldSerialize/Reset naming convention for MergeType, which
			// has no DefaultValue attribute; the value is persisted only when it departs from
			// originalMergeType.
			return this.mergeType != this.originalMergeType;
		}

		/// <summary>
		/// Resets the value of property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetMergeType() 
		{
			this.MergeType = this.originalMergeType;
		}

		/// <summary>
		/// Creates a copy of this object.
		/// </summary>
		public virtual object Clone()
		{
			// The copy is built from scratch, so it starts with InitializeFields defaults; only
			// the enabled, key, tag, visible and quick-access flags are carried over, and the tag
			// is the same object reference.
			CommandBase commandBase = new CommandBase();
			commandBase.enabled = enabled;
			commandBase.xmlIdentifier = xmlIdentifier;
			commandBase.tag = tag;
			commandBase.visible = visible;
			commandBase.allowCustomizeInMenu = allowCustomizeInMenu;

			return commandBase;
		}

		internal virtual bool SearchShortcut(Shortcut shortcut, Control inputControl, Message msg)
		{
			// The base command handles no shortcut; derived commands override this to claim one.
			return false;
		}

		internal virtual void Serialize(JanusLayoutWriter writer)
		{
			// Always written, using the runtime type name, so Deserialize can read it back into
			// renderName.
			writer.AddValue("RenderName", this.GetType().FullName);
			if (!allowCustomizeInMenu)
				writer.AddValue("AllowAddToQuickAccessBar", this.allowCustomizeInMenu);
			if (!this.enabled)
				writer.AddValue("Enabled", this.enabled);
			if (this.xmlIdentifier != null)
				writer.AddValue("Key", this.xmlIdentifier);
			if (this.mergeOrder != -1)
				writer.AddValue("MergeOrder", this.mergeOrder);
			if (this.mergeType != this.originalMergeType)
				writer.AddValue("MergeType", this.mergeType);
			if (this.Name != null && this.Name.Length > 0)
				writer.AddValue("Name", this.name);
			if (this.quickAccessVisibility != QuickAccessVisibility.Visible)
				writer.AddValue("QuickAccessVisibility", this.quickAccessVisibility);
			// Only non-string tags also get a TagTypeName, which Deserialize uses to convert the
			// text back to that type.
			if (this.tag != null)
			{
				if (this.tag.GetType() != typeof(string))
					writer.AddValue("TagTypeName", this.tag.GetType().FullName);
				writer.AddValue("Tag", this.tag);
			}

			if (!this.visible)
				writer.AddValue("Visible", this.visible);
		}

		internal virtual void Deserialize(JanusLayoutReader reader)
		{
			// Each value is read with the same default that Serialize skips writing, so omitted
			// entries come back as defaults.
			this.renderName = (string) JanusLayoutReader.GetPropertyValue(reader, "RenderName", typeof(string), this.GetType().FullName);
			this.name = (string) JanusLayoutReader.GetPropertyValue(reader, "Name", typeof(string), "");
			this.enabled = (bool) JanusLayoutReader.GetPropertyValue(reader, "Enabled", typeof(bool), true);
			this.allowCustomizeInMenu = (bool) JanusLayoutReader.GetPropertyValue(reader, "AllowAddToQuickAccessBar", typeof(bool), true);
			// A layout without a Key entry leaves xmlIdentifier null rather than empty.
			this.xmlIdentifier = (string) JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), null);
			this.mergeOrder = (int) JanusLayoutReader.GetPropertyValue(reader, "MergeOrder", typeof(int), -1);
			// Falls back to originalMergeType, so that field must already hold its baseline when
			// this runs.
			this.mergeType = (CommandMergeType) JanusLayoutReader.GetPropertyValue(reader, "MergeType", typeof(CommandMergeType), this.originalMergeType);
			this.visible = (bool) JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(bool), true);
			this.quickAccessVisibility = (QuickAccessVisibility) JanusLayoutReader.GetPropertyValue(reader, "QuickAccessVisibility", typeof(QuickAccessVisibility), Janus.Windows.Ribbon.QuickAccessVisibility.Visible);
			// The tag is read back as text. If a type name was stored, Type.GetType resolves it,
			// which by the .NET rules finds a bare full name only in the core library or the
			// calling assembly. An unresolved type or a conversion that throws leaves the raw
			// string as the tag.
			string tagValue = (string) JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
			if (tagValue != null)
			{
				string tagTypeName = (string) JanusLayoutReader.GetPropertyValue(reader, "TagTypeName", typeof(string), null);
				if (tagTypeName != null)
				{
					try
					{
						Type tagType = Type.GetType(tagTypeName);
						if (tagType != null)
							this.tag = PropertyValue.ConvertValue(tagValue, tagType);
						else
							this.tag = tagValue;
					}
					catch
					{
						this.tag = tagValue;
					}
				}
				else
				{
					this.tag = tagValue;
				}
			}
			else
			{
				// A layout with no Tag entry clears any existing tag.
				this.tag = null;
			}
		}
		#endregion

		#region RefreshLayout
		/// <summary>
		/// Notifies, in order: the direct Ribbon; for ribbon commands in a nested Ribbon, every
		/// ancestor through NotifyLayoutChanged; the top-level Ribbon from FindRibbon; and the
		/// status bar. The same Ribbon can therefore be notified more than once.
		/// </summary>
		internal void NotificationChain(string changedProp)
		{
			if (this.Ribbon != null) 
			{
				this.Ribbon.NotifyLayoutChanged(this, changedProp);
			}
		
			if (InstanceIsRibbonCommand && (this.Ribbon != null) && (this.Ribbon.ribbonParent != null))
				this.NotifyLayoutChanged(this.Ribbon, changedProp);

			if (this.FindRibbon() != null)
			{
				this.FindRibbon().NotifyLayoutChanged(this, changedProp);
			}
			
			if (GetStatusBar() != null)
			{
				this.GetStatusBar().NotifyLayoutChanged(this, changedProp);
			}
		}
		/// <summary>
		/// Recurses up ribbonParent, notifying each ancestor with this command, and stops at the
		/// top-level Ribbon, whose parent is null; rib itself is not notified here.
		/// </summary>
		internal void NotifyLayoutChanged(Ribbon rib, string changedProp)
		{
			if (rib != null)
			{
				if (rib.ribbonParent != null)
				{
					rib.ribbonParent.NotifyLayoutChanged(this, changedProp);
					this.NotifyLayoutChanged(rib.ribbonParent, changedProp);
				}
			}
		}
		/// <summary>
		/// Invoked recursively to notify parent Ribbons that they need to recalculate layout
		/// </summary>
		internal void CommandNotifyLayoutChanged(Ribbon rib)
		{
			// Invalidates custom drawing on every ancestor of rib, stopping at the top-level
			// Ribbon, but not on rib itself.
			if (rib != null)
			{
				if (rib.ribbonParent != null)
				{
					rib.ribbonParent.InvalidateCustomDraw();
					this.CommandNotifyLayoutChanged(rib.ribbonParent);
				}
			}
		}

		/// <summary>
		/// Forces the Ribbon ancestors to invalidate 
		/// </summary>
		internal void InvalidateRibbon()
		{
			// The direct Ribbon always repaints; the else-if chain runs only when FindRibbon is
			// null. It then walks nested parents or, failing that, forwards to the command whose
			// collection is being customized.
			if (this.Ribbon != null) this.Ribbon.InvalidateCustomDraw();

			if (this.FindRibbon() != null) this.FindRibbon().InvalidateCustomDraw();

			else if ((this.Ribbon != null) && (this.Ribbon.ribbonParent != null)) 
				this.CommandNotifyLayoutChanged(this.Ribbon);

			else if ((this.CommandsOwner != null) && (this.CommandsOwner.customizing is CommandBase))
				((CommandBase)(this.CommandsOwner.customizing)).InvalidateRibbon();

			// The status bar is invalidated regardless of which Ribbon branch ran.
			if ((this.GetStatusBar() != null))
			{
				this.GetStatusBar().Invalidate();
			}
		}
		#endregion

		internal int X
		{
			get 
			{ 
				return this.x;
			}
			set
			{
				this.x = value;
			}
		}

		internal int Y
		{
			get {
					return this.y;
				}
			set 
				{
					this.y = value;
				}
		}

		/// <summary>
		/// Invoked when the Click event on the CommandBase object is invoked from code.
		/// </summary>
		public virtual void InvokeOnClick()
		{
			// Uses IsEnabled, so a command disabled through its owner raises nothing and does not
			// notify the owner.
			if (!IsEnabled) return;

			if (this.Ribbon != null)
			{
				if (this.Ribbon.ribbonParent != null)
					this.Ribbon.ribbonParent.isOpenStudio = false;
				this.Ribbon.isOpenStudio = false;
			}

			CommandEventArgs args = new CommandEventArgs(this);
			// The owner is told about the click before the command's own Click handlers run.
			if (this.RibbonAccessor != null)
				this.RibbonAccessor.CommandClicked(args);
			this.OnClick(args);
		}

		/// <summary>
		/// Occurs when the Command is clicked.
		/// </summary>
		[Description("Occurs when the Command is clicked.")]
		public event CommandEventHandler Click
		{
			add
			{
				Events.AddHandler(EventClick, value);
			}
			remove
			{
				Events.RemoveHandler(EventClick, value);
			}
		}

		/// <summary>
		/// Raises the Click event.
		/// </summary>
		/// <param name="e">An CommandEventArgs that contains the event data. </param>
		protected virtual void OnClick(CommandEventArgs e)
		{
			// Fetches the combined delegate stored under EventClick; overrides must call the base
			// method to keep the event raised.
			CommandEventHandler handler = (CommandEventHandler) Events[EventClick];

			if (handler != null) handler(this, e);
		}

		#region IImageListProvider Members

		ImageList IImageListProvider.ImageList
		{
			get
			{
				if (this.Ribbon != null)
				{
					// A SuperTip component's image list takes precedence over the Ribbon's own;
					// the status bar follows the same rule, and the context menu is tried last.
					if (this.Ribbon.SuperTipComponent != null && this.Ribbon.SuperTipComponent.ImageList != null)
						return this.Ribbon.SuperTipComponent.ImageList;
					return this.Ribbon.ImageList;
				}
				if (this.GetStatusBar() != null)
				{
					if (this.GetStatusBar().SuperTipComponent != null && this.GetStatusBar().SuperTipComponent.ImageList != null)
						return this.GetStatusBar().SuperTipComponent.ImageList;
					return this.GetStatusBar().ImageList;
				}
				if (this.GetContextMenu() != null) return this.GetContextMenu().ImageList;
				return null;
			}
		}

		#endregion

		#region Dispose
		/// <summary>
		/// Releases the unmanaged resources used by this Component and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Nested components are disposed and the owner is notified only on explicit disposal;
			// instanceRibbonOwner is cleared on both paths, and Events is disposed after the base
			// Component has finished.
			if (disposing && components != null)
			{
				components.Dispose();
			}

			if (disposing)
			{
				if (this.owner != null)
				{
					this.owner.CommandDisposed(new CommandEventArgs(this));
				}

			}
			// GC optimization.
			this.instanceRibbonOwner = null;
			
			base.Dispose(disposing);

			if (disposing)
				Events.Dispose();
		}

		private System.ComponentModel.IContainer components;

		private void InstallListener()
		{
			// Created from the constructor so that Dispose always has a container to release.
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
