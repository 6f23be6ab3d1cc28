/*
 * Holds a collection of UICommand objects and shows them as a popup menu at a screen point, for
 * use as a designer component. Visual style, view, image lists, themes, shadow, tooltips and
 * animation each have a Default value, which resolves to the attached UICommandManager's setting,
 * or to a fixed fallback when no manager is attached. Every Show overload ends in ShowInternal,
 * which builds a PopupMenuControl from the commands and stores it in ParentMenu; replacing or
 * clearing ParentMenu disposes the previous popup and raises Closed. Command notifications arrive
 * through ICommandOwner and are raised as the public events. Between BeginInit and EndInit the
 * commands are left unbound; after that, PrepareCommands binds them to the manager's commands by
 * key. Layout persistence writes only non-default values and reads them back under the same names.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Collections.Generic;
using StringsOffice2003=Janus.Windows.UI.Internal.JNSAF;
using StringsXPV2003=Janus.Windows.UI.Internal.JNSAY;
using ControlExtensions = Janus.Windows.UI.DrawingHelper;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Runtime.CompilerServices;
using Janus.Windows.UI.Internal;
using Janus.Windows.UI.Design;

#pragma warning disable 1591

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Defines a context menu to display when a user clicks a secondary mouse button.
    /// </summary>
    /// <remarks>
    /// The Context Menu is a designtime component that is added to appliction toolbars based on actions invoked
    /// by the user, typically a click with the right mouse button. Context menus enable developers to expose certain features
    /// of the appliation only in the context in which those features are relevant.
    /// <para>Context menus participate in inheriting the settings from the UICommandManager in cases where this setting
    /// is configured. This includes properties such as <see cref="VisualStyle"/>, <see cref="UseThemes"/>, 
    /// <see cref="ImageList"/> etc.</para>
    /// </remarks>
    [DefaultProperty("VisualStyle"), DefaultEvent("CommandClick"), ToolboxItem(false)]
    [TypeConverter(typeof (ContextMenuConverter)), Editor(typeof (ContextMenuEditor), typeof (UITypeEditor))]
    public partial class UIContextMenu : Component, ICommandOwner, IFormatStyleOwner, IPopupMenuOwner, ISupportInitialize, IJanusXmlLayoutsSupport
    {
        #region Private Events

        private delegate void TransformEventHandler(Point pos);

        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Returns Key when it is non-empty, otherwise an empty string; this makes the layout
        /// identifier always equal to Key.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return Key.Length > 0 ? Key : ""; }
        }
        /// <summary>
        /// The menu is written as a single object rather than a collection, so it has no element
        /// name for its items.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection { get { return false; } }

        /// <summary>
        /// Reads every setting back from a layout. A value missing from the layout falls back to
        /// its Default rather than keeping the current value. For example, a layout without "_view"
        /// sets View back to View.Default.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            _animation = (DropDownAnimation)JanusLayoutReader.GetPropertyValue(reader, "Animation",
                typeof(DropDownAnimation), DropDownAnimation.Default);
            // The "Commands" entry holds children named Command0, Command1 and so on. The loop
            // below stops at the first missing index, so with Command0, Command1 and Command3 only
            // the first two are read.
            PropertyValue pCommands = reader["Commands"];
            UICommandCollection commands = new UICommandCollection(this);
            JanusLayoutReader cmdReader = null;
            if (pCommands != null)
            {
                cmdReader = pCommands.GetLayoutReader();
                if (cmdReader != null)
                {
                    int i = 0;
                    PropertyValue commandValue = cmdReader["Command" + i];
                    while (commandValue != null)
                    {
                        // The child is taken by position i while commandValue was found by the
                        // name "Command" + i, so both must address the same entry.
                        PropertyValue p = cmdReader[i];
                        JanusLayoutReader commandReader = p.GetLayoutReader();
                        string commandKey = (string) JanusLayoutReader.GetPropertyValue(commandReader, "Key",
                            typeof(string), "");
                        // A command with the same key in the current collection is reused, which
                        // keeps its object identity. Otherwise a new command is created, named
                        // after the layout entry.
                        UICommand command = _commands.GetCommandByKey(commandKey);
                        if (command == null)
                            command = new UICommand(p.Name);
                        p.DeserializeObject(command);
                        if (CommandManager != null)
                            command.Deserialize(commandValue, CommandManager);
                        i++;
                        commandValue = cmdReader["Command" + i];
                        commands.Add(command);                        
                    }
                    // The rebuilt collection replaces the old one wholesale, so commands absent
                    // from the layout are dropped from the menu.
                    _commands.Clear();
                    _commands = commands;
                    _commands.WriteLocation = pCommands;
                    _commands.ReadLocation = pCommands;
                }
                // This also runs when the entry has no child reader, in which case the existing
                // collection is kept and only its read location changes.
                _commands.ReadLocation = pCommands;
            }
            else
            {
                // A layout with no "Commands" entry leaves the menu with an empty collection.
                _commands.Clear();
                _commands = commands;
            }
            // This goes through the Key setter, so its rules apply. A layout without a key throws
            // ArgumentException when the menu already has a non-empty key, and a key that the
            // manager rejects also throws.
            Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
            _popupSettings = (UIPopupSettings) JanusLayoutReader.GetPropertyValue(reader, "PopupSettings",
                typeof(UIPopupSettings), null);
            // A deserialized settings object gets its back-reference to this menu restored, so
            // later changes reach the menu.
            if (_popupSettings != null)
                _popupSettings._settings = this;
            _visualStyle = (VisualStyle) JanusLayoutReader.GetPropertyValue(reader, "_visualStyle",
                typeof (VisualStyle), VisualStyle.Default);
            _useThemes = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "_useThemes",
                typeof (InheritableBoolean), InheritableBoolean.Default);
            _view = (View) JanusLayoutReader.GetPropertyValue(reader, "_view", typeof (View), View.Default);
            _showShadowUnderMenus = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader,
                "_showShadowUnderMenus", typeof (InheritableBoolean), InheritableBoolean.Default);
            _showToolTips = (InheritableBoolean) JanusLayoutReader.GetPropertyValue(reader, "_showToolTips",
                typeof (InheritableBoolean),InheritableBoolean.Default);
            // This runs after _visualStyle is read, because GetRealStyle depends on it; the
            // settings are reset to the style now in effect.
            if (_popupSettings != null)
                _popupSettings.Reset(GetRealStyle());
        }

        /// <summary>
        /// Writes only values that differ from their defaults. The names used here must match the
        /// ones Deserialize reads, including the field-style names such as "_visualStyle".
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (_animation != DropDownAnimation.Default)
                info.AddValue("Animation", _animation);
            if (_commands != null && _commands.Count > 0)
                info.AddValue("Commands", _commands);
            if (_key.Length > 0)
                info.AddValue("Key", _key);
            if (_popupSettings != null && _popupSettings.ShouldSerialize())
                info.AddValue("PopupSettings", _popupSettings);
            if (_showShadowUnderMenus != InheritableBoolean.Default)
                info.AddValue("_showShadowUnderMenus", _showShadowUnderMenus);
            if (_showToolTips != InheritableBoolean.Default)
                info.AddValue("_showToolTips", _showToolTips);
            if (_visualStyle != VisualStyle.Default)
                info.AddValue("_visualStyle", _visualStyle);
            if (_useThemes != InheritableBoolean.Default)
                info.AddValue("_useThemes", _useThemes);
            if (_view != View.Default)
                info.AddValue("_view", _view);
        }

        #endregion

        /// <summary>
        /// Passing "" as the key does not throw: _key already starts as "", and the Key setter
        /// validates only when the value changes.
        /// </summary>
        public UIContextMenu() : this(null, "")
        {
        }

        public UIContextMenu(string key) : this(null, key)
        {
        }

        #region Fields

        /// <summary>
        /// Created in Initialize and disposed in Dispose when disposing is true.
        /// </summary>
        private Container components = null;
        /// <summary>
        /// Set only while ProcessShortcut invokes a command, so that OnCommandClicked raises the
        /// click even though no popup is open.
        /// </summary>
        private bool _isShortcutClick;
        /// <summary>
        /// Exposed through AllowChildDispose.
        /// </summary>
        private bool _disposeAllChidren;
        /// <summary>
        /// The stored flag is returned only when the manager neither forces full menus nor is
        /// animating a menu.
        /// </summary>
        private bool _showInfrequentItems;
        /// <summary>
        /// True between BeginInit and EndInit; while it is set, PrepareCommands returns without
        /// binding anything.
        /// </summary>
        private bool _suspendLayout;
        /// <summary>
        /// Size.Empty means "inherit": the IPopupMenuOwner size properties then use the manager's
        /// size when a manager is attached.
        /// </summary>
        private Size _smallImageSize = Size.Empty;
        private Size _largeImageSize = Size.Empty;
        /// <summary>
        /// The control passed to the last ShowInternal call; it is null for Show() and Show(Point).
        /// It is used for the form and font lookups.
        /// </summary>
        internal Control sourceControl = null;
        internal int index = -1;
        private string _key = "";
        private UICommandCollection _commands = null;
        private UIPopupSettings _popupSettings = null;
        private ImageList _imageList = null;
        private ImageList _largeImageList = null;
        /// <summary>
        /// Assigned only through the CommandManager setter, which allows a single assignment.
        /// </summary>
        internal UICommandManager commandManager = null;
        private VisualStyle _visualStyle = VisualStyle.Default;
        private View _view = View.Default;
        private InheritableBoolean _showShadowUnderMenus = InheritableBoolean.Default;
        private InheritableBoolean _useThemes = InheritableBoolean.Default;
        private DropDownAnimation _animation = DropDownAnimation.Default;
        private InheritableBoolean _showToolTips = InheritableBoolean.Default;
        /// <summary>
        /// The open popup; IsVisible is true while this is non-null.
        /// </summary>
        private PopupMenuControl _popupMenu = null;
        /// <summary>
        /// True only from the start of building the popup until it has been shown; it stays false
        /// when there are no commands to show.
        /// </summary>
        internal bool isInternalShow = false;
        /// <summary>
        /// Copied into each popup that ShowInternal builds.
        /// </summary>
        internal int popupIndex = -1;

        #endregion

        /// <summary>
        /// Initialize must run first, because the collection has to exist. CommandManager is set
        /// before Key so that Key is validated against the manager's ContextMenus. A null manager
        /// is accepted, since the setter sees no change and does nothing.
        /// </summary>
        public UIContextMenu(UICommandManager commandManager, string key)
        {
            Initialize();
            CommandManager = commandManager;
            Key = key;
        }

        #region Private Properties

        #region Legacy Support

        /// <summary>
        /// Returns true when the menu has no container. With an inheritance service it returns
        /// false only for InheritedReadOnly. Without that service it returns false.
        /// </summary>
        internal bool IsDesigntime()
        {
            if (Container == null)
                return true;
            IInheritanceService isvc = (IInheritanceService)GetService(typeof(IInheritanceService));
            if (isvc != null)
            {
                if (isvc.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly)
                    return false;
                else
                    return true;
            }
            return false;
        }

        internal bool AllowChildDispose { get { return _disposeAllChidren; } set { _disposeAllChidren = value; } }
        /// <summary>
        /// Full menus are forced when the manager has AlwaysShowFullMenus set or is animating a
        /// menu. In those cases setting this property to false has no visible effect.
        /// </summary>
        internal bool ShowInfrequentItems
        {
            get
            {
                if (commandManager != null && commandManager.AlwaysShowFullMenus)
                    return true;
                if (this.CommandManager != null && this.CommandManager.IsMenuAnimating)
                    return true;
                return _showInfrequentItems;
            }
            set
            {
                if (_showInfrequentItems != value)
                {
                    _showInfrequentItems = value;
                }
            }
        }

        /// <summary>
        /// Returns true when the menu has no container. With an inheritance service it returns true
        /// only for NotInherited, and without that service it returns false.
        /// </summary>
        internal bool IsRuntime()
        {
            if (Container == null)
                return true;
            IInheritanceService isvc = (IInheritanceService)GetService(typeof(IInheritanceService));
            if (isvc != null)
            {
                if (isvc.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited)
                    return true;
                else
                    return false;
            }
            return false;
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// The menu is removed from the manager's ContextMenus whether or not disposing is true.
        /// The visited state of every command is reset, and the event handler list is disposed
        /// before the base call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (CommandManager != null && CommandManager.ContextMenus.Contains(this))
                CommandManager.ContextMenus.Remove(this);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            for (int i = 0; i < _commands.Count; i++)
            {
                UICommand cmd = _commands[i];
                cmd.ResetVisited();
            }

            this.Events.Dispose();
            base.Dispose(disposing);
        }

        internal bool IsInitializing
        {
            get { return _suspendLayout; }
        }

        void ISupportInitialize.BeginInit()
        {
            this._suspendLayout = true;
        }

        /// <summary>
        /// The flag is cleared only when the manager is not itself initializing. Otherwise it stays
        /// set until the internal EndInit clears it. Menus are refreshed in either case.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            try
            {
                if (this._suspendLayout)
                {
                    if (commandManager == null || !commandManager.IsInitializing)
                        this._suspendLayout = false;
                }

                RefreshMenus();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// The flag must be cleared before PrepareCommands, because PrepareCommands returns early
        /// while it is set. The commands are bound before the menus are refreshed.
        /// </summary>
        internal void EndInit()
        {
            _suspendLayout = false;
            PrepareCommands();
            RefreshMenus();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Menus are refreshed only when the size actually changes.
        /// </summary>
        [LocalizableAttribute(true), Description("Determines the size that images will have when drawing a command in small icons view.")]
        public Size SmallImageSize
        {
            get { return _smallImageSize; }
            set
            {
                if (_smallImageSize != value)
                {
                    _smallImageSize = value;
                    RefreshMenus();
                }
            }
        }

        /// <summary>
        /// Only a non-empty size is serialized; resetting to Size.Empty makes the menu inherit the
        /// manager's size again.
        /// </summary>
        public bool ShouldSerializeSmallImageSize()
        {
            return !_smallImageSize.Equals(Size.Empty);
        }

        public void ResetSmallImageSize()
        {
            this.SmallImageSize = Size.Empty;
        }

        [LocalizableAttribute(true), Description("Determines the size that images will have when drawing a command in large icons view.")]
        public Size LargeImageSize
        {
            get { return _largeImageSize; }
            set
            {
                if (_largeImageSize != value)
                {
                    _largeImageSize = value;
                    RefreshMenus();
                }
            }
        }

        /// <summary>
        /// Only a non-empty size is serialized; resetting it restores inheritance from the manager.
        /// </summary>
        public bool ShouldSerializeLargeImageSize()
        {
            return !_largeImageSize.Equals(Size.Empty);
        }

        public void ResetLargeImageSize()
        {
            this.LargeImageSize = Size.Empty;
        }

        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ShowToolTips { get { return _showToolTips; } set { _showToolTips = value; } }

        /// <summary>
        /// Default follows the manager's ShowToolTipOnMenus, or false when no manager is attached.
        /// True and False are returned as they are.
        /// </summary>
        internal bool ActualShowToolTips
        {
            get
            {
                if (_showToolTips == InheritableBoolean.Default)
                {
                    if (this.CommandManager != null)
                        return this.CommandManager.ShowToolTipOnMenus;
                }
                else if (_showToolTips == InheritableBoolean.True)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// For each command: if it already has a BaseCommand that has no manager yet, that base is
        /// added to this menu's manager. A separator is bound to the manager's shared separator
        /// command. Any other command with a key is bound to the manager's command with the same
        /// key, and a failed lookup is ignored. Nothing is done while initializing.
        /// </summary>
        internal void PrepareCommands()
        {
            if (_suspendLayout)
                return;
            for (int i = 0; i < _commands.Count; i++)
            {
                UICommand cmd = _commands[i];
                if (cmd.BaseCommand != null)
                {
                    if (cmd.BaseCommand.CommandManager == null && CommandManager != null)
                        this.CommandManager.Commands.Add(cmd.BaseCommand);
                }
                else if (cmd.CommandType == CommandType.Separator)
                {
                    if (CommandManager != null)
                        cmd.BindTo(CommandManager.GetSeparatorCommand());
                }
                else if (cmd.Key.Length > 0 && CommandManager != null)
                {
                    try
                    {
                        UICommand other =  CommandManager.Commands[cmd.Key];
                        if (other != null)
                            cmd.BindTo(other);
                    }
                    catch
                    {
                        //A command could be not found by the specified key.
                    }
                }
            }
            // With a manager attached, every command must now have a BaseCommand. For example, a
            // command keyed "Copy" when the manager has no "Copy" command, or a non-separator
            // command with an empty key, makes this throw InvalidOperationException.
            if (this.commandManager != null)
                foreach (UICommand commandInternal in Commands)
                    if (commandInternal.BaseCommand == null)
                        throw new InvalidOperationException(StringsOffice2003.NextDestinationOption + StringsOffice2003.ThereAreSomeUnattachedCommandsInTheUIContextMenuHSelectTheUICommandManagerForItsContextMenusCollection);
        }

        [DefaultValue(null), Browsable(false)]
        public Control SourceControl
        {
            get { return sourceControl; }
        }

        /// <summary>
        /// For small icons the order is: the menu's own ImageList, then the manager's customized
        /// small list for common commands, then the manager's ImageList. Every other view uses the
        /// same chain with the large lists. The result is null when the menu has no list of its own
        /// and no manager.
        /// </summary>
        internal ImageList GetImageList(View view, UICommand cmd)
        {
            if (view == View.SmallIcons)
            {
                if (_imageList != null)
                    return _imageList;
                if (commandManager != null)
                {
                    if (cmd != null && cmd.IsCommonCommand && commandManager.SmallImageListCustomized != null)
                        return commandManager.SmallImageListCustomized;
                    return commandManager.ImageList;
                }
            }
            else
            {
                if (_largeImageList != null)
                    return _largeImageList;
                if (commandManager != null)
                {
                    if (cmd != null && cmd.IsCommonCommand && commandManager.LargeImageListCustomized != null)
                        return commandManager.LargeImageListCustomized;
                    return commandManager.LargeImageList;
                }
            }
            return null;
        }

        private void Initialize()
        {
            components = new System.ComponentModel.Container();
            _commands = new UICommandCollection(this);
            _showShadowUnderMenus = InheritableBoolean.Default;
        }
        #endregion

        #region ICommandOwner Members

        /// <summary>
        /// Maps the bool onto the View lookup; false resolves through the large-image chain.
        /// </summary>
        ImageList ICommandOwner.GetImageList(bool smallIcons, UICommand cmd)
        {
            if (smallIcons)
                return GetImageList(View.SmallIcons, cmd);
            else
                return GetImageList(View.LargeIcons, cmd);
        }

        /// <summary>
        /// Returns the menu's own Site when it has one. Otherwise it returns the manager's Site, or
        /// null when there is no manager.
        /// </summary>
        ISite ICommandOwner.OwnerSite
        {
            get { return (Site ?? (CommandManager == null ? Site : CommandManager.Site)); }
        }

        void ICommandOwner.OnInvalidateCommand()
        {
            RefreshMenus();
        }

        /// <summary>
        /// Common commands are filtered out, so CommandPopup is raised only for this menu's own
        /// commands; the same filter applies to close-up, hover, leave and value-change.
        /// </summary>
        void ICommandOwner.OnCommandPopUp(CommandEventArgs e)
        {
            if (!e.Command.IsCommonCommand)
                OnCommandPopup(e);
        }

        void ICommandOwner.OnCommandCloseUp(CommandEventArgs e)
        {
            if (!e.Command.IsCommonCommand)
                OnCommandCloseUp(e);
        }

        UICommandManager ICommandOwner.GetCommandManager()
        {
            return (this.CommandManager);
        }

        /// <summary>
        /// Forwarded only while a popup is open.
        /// </summary>
        void ICommandOwner.OnCommandCollapsed(CommandEventArgs e)
        {
            if (this.ParentMenu != null)
                this.ParentMenu.HandleCommandCollapsed(e.Command);
        }

        /// <summary>
        /// Reopens the menu at the cursor for the same source control; building the new popup
        /// disposes any open one through ParentMenu.
        /// </summary>
        void ICommandOwner.OnCommandExpanded(CommandEventArgs e)
        {
            this.ShowInternal(sourceControl, Cursor.Position, 0);
        }

        void ICommandOwner.OnCommandAdded(CommandCollectionEventArgs e)
        {
            RefreshMenus();
        }

        void ICommandOwner.OnCommandRemoved(CommandCollectionEventArgs e)
        {
            RefreshMenus();
        }

        void ICommandOwner.OnCommandHover(CommandEventArgs e)
        {
            if (!e.Command.IsCommonCommand)
                OnCommandMouseHover(e);
        }

        void ICommandOwner.OnCommandMouseLeave(CommandEventArgs e)
        {
            if (!e.Command.IsCommonCommand)
                OnCommandMouseLeave(e);
        }

        void ICommandOwner.OnCommandControlValueChanged(CommandEventArgs e)
        {
            if (!e.Command.IsCommonCommand)
                OnCommandControlValueChanged(e);
        }

        /// <summary>
        /// A click is raised only when it comes from a shortcut, a popup is open, or the command
        /// was invoked as a click. For a leaf command, a command hosting an editable control
        /// returns without raising the event. Any other leaf command first closes the menu, so
        /// Closed fires before CommandClick. Parent commands raise CommandClick and keep the menu
        /// open.
        /// </summary>
        void ICommandOwner.OnCommandClicked(CommandEventArgs e)
        {
            if (! (_isShortcutClick || (this.ParentMenu != null) || e.Command.isClickInvoked))
                return;
            if(!e.Command.IsParent)
            {
                if (e.Command.Control != null && e.Command.RuntimeIsEditableControl)
                    return;
                this.ParentMenu = null;

            }
            OnCommandClick(e);
            
        }

        bool ICommandOwner.IsInitializing
        {
            get { return IsInitializing; }
        }
        #endregion

        #region IFormatStyleOwner Members


        void IFormatStyleOwner.PropertyChange()
        {
            RefreshMenus();
        }

        Control IFormatStyleOwner.Owner
        {
            get { return null; }
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Prefers the form of the source control, then the manager's owner form, then null.
        /// </summary>
        Form IPopupMenuOwner.FindForm
        {
            get
            {
                if (SourceControl != null)
                    return this.sourceControl.FindForm();
                if (this.commandManager != null)
                    return this.commandManager.GetOwnerForm();
                return null;
            }
        }

        /// <summary>
        /// Uses the source control's form font, then the control's own font, and falls back to
        /// Control.DefaultFont when the menu was shown without a control.
        /// </summary>
        Font IPopupMenuOwner.Font
        {
            get
            {
                if (this.sourceControl != null)
                {
                    Form f = this.sourceControl.FindForm();
                    if (f != null)
                        return f.Font;
                    return this.sourceControl.Font;
                }
                return Control.DefaultFont;
            }
        }

        /// <summary>
        /// Always reports Point.Empty, and assignments are discarded.
        /// </summary>
        Point IPopupMenuOwner.MousePoint
        {
            get { return Point.Empty; }
            set { }
        }

        bool IPopupMenuOwner.ShowToolTips
        {
            get { return ActualShowToolTips; }
        }

        /// <summary>
        /// ThemeHelper is asked with false when the style resolves to Office2003 and with true
        /// otherwise. If it allows themes, Default follows the manager's UseThemes when a manager
        /// is attached, and True returns true. Default without a manager, and False, return false.
        /// </summary>
        bool IPopupMenuOwner.CanUseThemes
        {
            get
            {
                if (ThemeHelper.CanUseThemes(!(GetRealStyle() == VisualStyle.Office2003)))
                {
                    if ((_useThemes == InheritableBoolean.Default) && (this.commandManager != null))
                        return this.commandManager.UseThemes;
                    if (_useThemes == InheritableBoolean.True)
                        return true;
                }
                return false;
            }
        }

        UICommandManager IPopupMenuOwner.CommandManagerOwner
        {
            get { return this.CommandManager; }
        }

        /// <summary>
        /// Large images are used only when the view resolves to LargeIcons and a large list
        /// resolves. Because no command is passed here, the manager's customized large list is not
        /// considered.
        /// </summary>
        bool IPopupMenuOwner.UseSmallImages
        {
            get
            {
                if (this.GetRealView() == View.LargeIcons && GetImageList(View.LargeIcons, null) != null)
                    return false;
                return true;
            }
        }

        UICommandCollection IPopupMenuOwner.Commands
        {
            get { return Commands; }
        }

        Size IPopupMenuOwner.LargeImageSize
        {
            // An empty own size is replaced by the manager's size when a manager exists. Without a
            // manager the empty size is returned as it is.
            get { return (this._largeImageSize.IsEmpty && this.commandManager != null ? this.commandManager.LargeImageSize : this._largeImageSize); }
        }

        Size IPopupMenuOwner.SmallImageSize
        {
            get { return (this._smallImageSize.IsEmpty && this.commandManager != null ? this.commandManager.SmallImageSize : this._smallImageSize); }
        }

        VisualStyle IPopupMenuOwner.RealStyle
        {
            get { return GetRealStyle(); }
        }

        DropDownAnimation IPopupMenuOwner.RealAnimation
        {
            get { return GetRealAnimation(); }
        }

        ImageList IPopupMenuOwner.ImageList(UICommand cmd)
        {
            return GetImageList(GetRealView(), cmd);
        }

        /// <summary>
        /// Always null, and assignments are ignored; the context menu keeps no selection of its
        /// own.
        /// </summary>
        UICommand IPopupMenuOwner.SelectedCommand
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// This maps to ParentMenu, so when a popup sets it, the previous popup is disposed and
        /// Closed is raised.
        /// </summary>
        PopupMenuControl IPopupMenuOwner.ChildMenu
        {
            get
            {
                return ParentMenu;
            }
            set
            {
                ParentMenu = value;
            }
        }

        bool IPopupMenuOwner.ShowInfrequentItems { get { return this.ShowInfrequentItems; } set { this.ShowInfrequentItems = value; } }

        [Browsable(false)]
        public int Index
        {
            get { return index; }
        }

        /// <summary>
        /// True from ShowInternal until Close, or until the popup is replaced through ParentMenu.
        /// </summary>
        public bool IsVisible
        {
            get { return !(_popupMenu == null); }
        }

        /// <summary>
        /// Assigning an unchanged value skips every check. A new value must be non-empty, and with
        /// a manager attached ValidateKey must accept it; otherwise ArgumentException is thrown,
        /// with the key included in the message for a duplicate.
        /// </summary>
        [DefaultValue(""), Description("Represents the key used to identify the UIContextMenu in a collection")]
        public string Key
        {
            get { return _key; }
            set
            {
                if (_key != value)
                {
                    if (value.Length <= 0)
                        throw new ArgumentException(StringsXPV2003.NextDestinationOption  + StringsXPV2003.TheKeyCannotBeEmptyString);
                    if (this.CommandManager != null)
                    if (!CommandManager.ValidateKey(this, value))
                        throw new ArgumentException(string.Format(StringsOffice2003.STheKeySExistsInTheContextMenusCollectionOfTheUICommandManager, value));
                    _key = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public UICommandCollection Commands
        {
            get { return _commands; }
        }

        /// <summary>
        /// An empty command collection is not written by the designer.
        /// </summary>
        public bool ShouldSerializeCommands()
        {
            return (_commands.Count > 0);
        }

        [Description("Represents the ImageList to use when displaying commands as small icons in the control."),
        DefaultValue(null), LocalizableAttribute(true)]
        public ImageList ImageList
        {
            get { return _imageList; }
            set
            {
                if (_imageList != value)
                {
                    _imageList = value;
                    RefreshMenus();
                }
            }
        }

        [DefaultValue(null), Description("Represents the ImageList to use when displaying items as large icons in the control."), LocalizableAttribute(true)]
        public ImageList LargeImageList
        {
            get { return _largeImageList; }
            set
            {
                if (_largeImageList != value)
                {
                    _largeImageList = value;
                    RefreshMenus();
                }
            }
        }

        /// <summary>
        /// Can be assigned once. Switching to another manager, or to null once set, throws
        /// InvalidOperationException, while assigning the same manager does nothing. Assigning a
        /// manager adds this menu to its ContextMenus, and Dispose removes it.
        /// </summary>
        [DefaultValue(null), Browsable(false)]
        public UICommandManager CommandManager
        {
            get { return commandManager; }
            set
            {
                if (commandManager != value)
                {
                    if (commandManager != null)
                        throw new InvalidOperationException();
                    commandManager = value;
                    commandManager.ContextMenus.Add(this);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Represents the format style properties used to draw the popup windows associated with this component.")]
        public UIPopupSettings PopupSettings
        {
            // Created on first access using the style resolved at that moment; later VisualStyle
            // changes reset it to the new resolved style.
            get
            {
                if (_popupSettings == null)
                    _popupSettings = new UIPopupSettings(this, GetRealStyle(), false);
                return this._popupSettings;
            }
        }

        /// <summary>
        /// No refresh happens here; the value is read through GetUseShadow when shadows are needed.
        /// </summary>
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ShowShadowUnderMenus
        {
            get { return _showShadowUnderMenus; }
            set
            {
                if (_showShadowUnderMenus != value)
                {
                    _showShadowUnderMenus = value;
                }
            }
        }

        [DescriptionAttribute("Specifies after which appearance style the context menu will be formatted"),
        DefaultValue(VisualStyle.Default), LocalizableAttribute(false)]
        public VisualStyle VisualStyle
        {
            // Undefined enum values are rejected even when they equal the current value, because
            // validation runs before the change check.
            get { return _visualStyle; }
            set
            {
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();
                if (_visualStyle != value)
                {
                    _visualStyle = value;
                    if (_popupSettings != null)
                        _popupSettings.Reset(GetRealStyle());
                    RefreshMenus();
                }
            }
        }
        /// <summary>
        /// Default resolves to the manager's VisualStyle, or to OfficeXP when there is no manager.
        /// </summary>
        internal VisualStyle GetRealStyle()
        {
            if (_visualStyle == VisualStyle.Default)
            {
                if (commandManager != null)
                    return commandManager.VisualStyle;
                return VisualStyle.OfficeXP;
            }
            return this.VisualStyle;
        }

        [DefaultValue(View.Default), Description("Specifies which ImageList will be used to get the images for the UICommand objects."),
        LocalizableAttribute(false)]
        public View View
        {
            get { return _view; }
            set
            {
                if (!Enum.IsDefined(typeof(View), value))
                    throw new InvalidEnumArgumentException();
                if (_view != value)
                {
                    _view = value;
                    RefreshMenus();
                }
            }
        }
        /// <summary>
        /// Default resolves to the manager's View, or to SmallIcons when there is no manager.
        /// </summary>
        internal View GetRealView()
        {
            if (_view == View.Default)
            {
                if (commandManager != null)
                    return commandManager.View;
                return View.SmallIcons;
            }
            return this.View;
        }
        /// <summary>
        /// Default means shadows are shown when there is no manager; with a manager, its
        /// ShowShadowUnderMenus decides.
        /// </summary>
        internal bool GetUseShadow()
        {
            if (_showShadowUnderMenus == InheritableBoolean.True)
                return true;
            if (_showShadowUnderMenus == InheritableBoolean.False)
                return false;
            return (CommandManager == null || CommandManager.ShowShadowUnderMenus);
        }

        [LocalizableAttribute(false), Description("Specifies whether the control will be drawn using Windows XP Visual Styles."), DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean UseThemes
        {
            get { return _useThemes; }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();
                if (_useThemes != value)
                {
                    _useThemes = value;
                    RefreshMenus();
                }
            }
        }

        /// <summary>
        /// Gets or sets the value that determines whether animations of drop-down menus are enabled.
        /// </summary>
        /// <remarks>
        /// Setting this value to <see cref="Janus.Windows.UI.CommandBars.DropDownAnimation.Default"/> will inherit the value from the UICommandManager provided this
        /// context menu is associated to to that UICommandManager
        /// </remarks>
        [DefaultValue(DropDownAnimation.Default), DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Specifies the animation style used to show popup menus"), LocalizableAttribute(false)]
        public DropDownAnimation Animation
        {
            // Unlike the other style setters, this one refreshes nothing; the value is read
            // through GetRealAnimation when a popup opens.
            get { return _animation; }
            set
            {
                if (!Enum.IsDefined(typeof(DropDownAnimation), value))
                    throw new InvalidEnumArgumentException();
                _animation = value;
            }
        }
        /// <summary>
        /// Never returns Default. The menu's own Default resolves to the manager's MenuAnimation,
        /// and when that is also Default, or there is no manager, the result is System.
        /// </summary>
        internal DropDownAnimation GetRealAnimation()
        {
            if(_animation == DropDownAnimation.Default)
            {
                if (CommandManager != null)       
                    return (CommandManager.MenuAnimation == DropDownAnimation.Default) ? DropDownAnimation.System : CommandManager.MenuAnimation;
                return DropDownAnimation.System;
            }
            return _animation;
        }
        /// <summary>
        /// Assigning a different popup disposes the previous one and raises Closed before storing
        /// the new value, so showing the menu while it is already open raises Closed for the old
        /// popup. Assigning the same popup does nothing.
        /// </summary>
        internal PopupMenuControl ParentMenu
        {
            get { return _popupMenu; }
            set
            {
                if (_popupMenu != value)
                {
                    if (_popupMenu != null)
                    {
                        _popupMenu.Dispose();
                        OnClosed(new EventArgs());
                    }
                    _popupMenu = value;
                }
            }
        }

        /// <summary>
        /// Searches only the top-level commands and returns the first marked as the default item,
        /// in collection order; it returns null when none is marked.
        /// </summary>
        public UICommand GetDefaultCommand()
        {
            foreach (UICommand c in Commands)
            {
                if (c.RuntimeDefaultItem)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// With a manager, the manager's default settings for the resolved style are combined with
        /// this menu's own PopupSettings. Without one, colors come from ColorSchemeHelper for the
        /// resolved style. Reading PopupSettings here creates the menu's settings if they do not
        /// exist yet.
        /// </summary>
        internal UIPopupSettings GetPopupSettings()
        {
            UIPopupSettings settings = null;
            if (this.commandManager != null)
            {
                settings = this.CommandManager.GetDefaultPopupSettings(this.GetRealStyle());
                settings = settings.Combine(this.PopupSettings, null);
            }
            else
            {
                settings = new UIPopupSettings();
                ColorSchemeHelper helper = new ColorSchemeHelper();
                helper.Load(GetRealStyle());
                settings.StateStyles.FormatStyle.BackColor = helper.PopupBackColor1;
                settings.ImageAreaFormatStyle.BackColor = helper.PopupMarginFrom;
                settings.ImageAreaFormatStyle.BackColorGradient = helper.PopupMarginTo;
                settings.InfrequentItemsFormatStyle.BackColor = helper.PopupInfrequentColorFrom;
                settings.InfrequentItemsFormatStyle.BackColorGradient = helper.PopupInfrequentColorTo;
                settings = settings.Combine(this.PopupSettings, this.GetUIStateStyles(helper));
                // Applied after Combine, so for the Standard style the system highlight colors
                // replace the hot colors taken from the menu's own settings.
                if (GetRealStyle() == VisualStyle.Standard)
                {
                    settings.StateStyles.HotFormatStyle.BackColor = SystemColors.Highlight;
                    settings.StateStyles.HotFormatStyle.ForeColor = SystemColors.HighlightText;
                }
            }
            return settings;
        }

        /// <summary>
        /// Builds the state styles used when there is no manager: the hot, pressed and selected
        /// backgrounds come from the helper's button colors.
        /// </summary>
        internal UIStateStyles GetUIStateStyles(ColorSchemeHelper helper)
        {
            UIStateStyles styles = new UIStateStyles();
            styles.DisabledFormatStyle.ForeColor = ControlExtensions.GetButtonTextColor(SystemColors.ControlDark, SystemColors.Window, 0.9f);
            styles.HotFormatStyle.BackColor = helper.ButtonBackground1;
            styles.PressedFormatStyle.BackColor = helper.ButtonPressedBackground1;
            styles.SelectedFormatStyle.BackColor = helper.ButtonCheckedBackground1;
            return styles;
        }
        #endregion

        #region Show method

        /// <summary>
        /// Opens the menu at the cursor with no source control, so font and form lookups fall back
        /// as described in the IPopupMenuOwner members.
        /// </summary>
        public void Show()
        {
            ShowInternal(null, System.Windows.Forms.Cursor.Position, 0);
        }

        public void Show(Control control)
        {
            ShowInternal(control, System.Windows.Forms.Cursor.Position, 0);
        }

        /// <summary>
        /// sourceControl is stored even when the method returns early because there are no
        /// commands. It builds a popup, stores it in ParentMenu (which closes any previous popup),
        /// and shows it at the screen point pos.
        /// </summary>
        internal void ShowInternal(Control control, Point pos, int flags)
        {
            sourceControl = control;
            if (_commands.Count == 0)
                return;
            this.isInternalShow = true;
            UIPopupSettings settings = GetPopupSettings();
            PopupMenuControl parent = null;
            // A single color-picker or control-popup command is shown as its own subcommand popup
            // under a CommandItem, rather than as a one-item menu.
            if ((_commands.Count == 1))
            {
                UICommand cmd = _commands[0];
                if ((cmd.CommandType == CommandType.ColorPickerCommand) || (cmd.CommandType == CommandType.ControlPopup))
                {
                    CommandItem cmdParent = new CommandItem(cmd, "");
                    parent = new PopupMenuControl(cmd.Commands, cmdParent, this, settings, true);
                }
            }
            if (parent == null)
                parent = new PopupMenuControl(_commands, null, this, settings, true);
            parent.popupIndex = popupIndex;
            parent.ShowDropped = flags;

            this.ParentMenu = parent;
            ParentMenu.IsContextMenu = true;            
            // The assert lets Form.ActiveForm be read, and RevertAssert in the finally block
            // always removes it. With no active form, UseActivate is set on the popup.
            UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uiPermission.Assert();

            try
            {
                if (Form.ActiveForm == null)
                    ParentMenu.UseActivate = true;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            
            // When both cuc and cud are non-negative, pos is replaced by the result of DropFrom,
            // which is given pos and the size built from cud and cuc.
            if (cuc >= 0 && cud >= 0)
                pos = parent.DropFrom(pos, new Size(cud, cuc));
            // The menu takes the mouse: a control that opens it from its MouseUp still holds the capture
            // under Mono, which would keep every click of the open menu.
            if (control != null)
                control.Capture = false;
            parent.b(pos);
            // Cleared only after the popup has been shown, so code that runs during showing sees
            // the flag set.
            this.isInternalShow = false;

            // When cub is set, the popup is moved so that its right edge sits at pos.X; for
            // example, pos.X 500 and width 180 give Left 320.
            if (cub)
                parent.Left = pos.X - parent.Width;
        }

        /// <summary>
        /// pos is in the control's client coordinates. The control cannot be null, because
        /// PointToScreen is called on it.
        /// </summary>
        public void Show(Control control, Point pos)
        {
            pos = control.PointToScreen(pos);
            ShowInternal(control, pos, 0);
        }

        public void Show(Point pos)
        {
            ShowInternal(null, pos, 0);
        }

        /// <summary>
        /// Converts to screen once here, then shows the menu at that point.
        /// </summary>
        public void Show(Control control, int x, int y)
        {
            // For example, a control whose client origin is at screen point (100, 200) turns (10,
            // 5) into (110, 205).
            Point p = new Point(x, y);
            p = control.PointToScreen(p);
            ShowInternal(control, p, 0);
        }

        /// <summary>
        /// Disposes the open popup and raises Closed. It does nothing when no popup is open.
        /// </summary>
        public void Close()
        {
            ParentMenu = null;
        }

        /// <summary>
        /// Searches depth-first through enabled, visible commands and invokes only the first one
        /// whose shortcut matches, then returns true. Subcommands are searched only when their
        /// parent's own shortcut does not match. A disabled or hidden command's subcommands are
        /// never searched.
        /// </summary>
        internal bool ProcessShortcut(Shortcut shortcut, UICommandCollection coll)
        {
            foreach (UICommand command in coll)
            {
                if (command.IsEnabled && command.IsVisible)
                    if (command.Shortcut == shortcut)
                    {
                        // The flag lets OnCommandClicked raise the click even though no popup is
                        // open. It is cleared only if InvokeOnClick returns normally.
                        this._isShortcutClick = true;
                        command.InvokeOnClick();
                        this._isShortcutClick = false;
                        return true;
                    }
                    else if (command.Commands.Count > 0 && ProcessShortcut(shortcut, command.Commands))
                        return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing while no popup is open; otherwise it passes the refresh on to the open
        /// popup.
        /// </summary>
        internal void RefreshMenus()
        {
            if (this.ParentMenu != null)
                ParentMenu.N();
        }
        #endregion

        /// <summary>
        /// Lets other classes raise the Popup event without access to the protected OnPopup
        /// overload.
        /// </summary>
        internal void OnPopup()
        {
            OnPopup(new EventArgs());
        }
        #region Events

        /// <summary>
        /// Handlers are stored in Component.Events under the static key objects below, so a
        /// subscription costs no field per instance.
        /// </summary>
        [Description("Occurs when the mouse pointer hovers over one of the command.")]
        public event CommandEventHandler CommandMouseHover
        {
            add {base.Events.AddHandler(CommandMouseHoverEvent, value);}
            remove {base.Events.RemoveHandler(CommandMouseHoverEvent, value);}
        }

        [Description("Occurs when the mouse pointer leaves one of the associated commands.")]
        public event CommandEventHandler CommandMouseLeave
        {
            add {base.Events.AddHandler(CommandMouseLeaveEvent, value);}
            remove {base.Events.RemoveHandler(CommandMouseLeaveEvent, value);}
        }

        [Description("Occurs when the user clicks on a UICommand.")]
        public event CommandEventHandler CommandClick
        {
            add { base.Events.AddHandler(CommandClickEvent, value); }
            remove { base.Events.RemoveHandler(CommandClickEvent, value); }
        }

        [Description("Event fired when the ControlValue property of one of the commands has changed.")]
        public event CommandEventHandler CommandControlValueChanged
        {
            add {base.Events.AddHandler(CommandControlValueChangedEvent, value);}
            remove {base.Events.RemoveHandler(CommandControlValueChangedEvent, value);}
        }

        [Description("Occurs before the context menu is displayed.")]
        public event System.EventHandler Popup
        {
            add
            {
                base.Events.AddHandler(EventPopup, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventPopup, value);
            }
        }

        [Description("Occurs before the context menu is closed.")]
        public event System.EventHandler Closed
        {
            add
            {
                base.Events.AddHandler(EventClosed, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventClosed, value);
            }
        }

        [Description("Occurs when the drop-down window of one of the commands is dismissed and disappears.")]
        public event CommandEventHandler CommandCloseUp
        {
            add
            {
                base.Events.AddHandler(EventHandlerCommandCloseUp, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventHandlerCommandCloseUp, value);
            }
        }

        [Description("Occurs before one of the commands in the UIContextMenu displays its list of subcommands.")]
        public event CommandEventHandler CommandPopup
        {
            add
            {
                base.Events.AddHandler(EventHandlerCommandPopup, value);
            }
            remove
            {
                base.Events.RemoveHandler(EventHandlerCommandPopup, value);
            }
        }

        // Static fields
        private static readonly object CommandMouseHoverEvent = new object();
        /// <summary>
        /// Each key is a distinct object, and only its identity matters, so every event has its own
        /// handler list.
        /// </summary>
        private static readonly object CommandMouseLeaveEvent = new object();
        private static readonly object CommandClickEvent = new object();
        private static readonly object CommandControlValueChangedEvent = new object();
        private static readonly object EventPopup = new object();
        private static readonly object EventClosed = new object();
        private static readonly object EventHandlerCommandCloseUp = new object();
        private static readonly object EventHandlerCommandPopup = new object();
        #endregion

        #region On Event Methods
        #region Mouse Events

        /// <summary>
        /// The handler is read into a local before it is checked and invoked, and nothing is done
        /// when no handler is attached; the other On methods below follow the same pattern.
        /// </summary>
        protected virtual void OnCommandMouseHover(CommandEventArgs e)
        {
            CommandEventHandler handler = base.Events[CommandMouseHoverEvent] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCommandMouseLeave(CommandEventArgs e)
        {
            CommandEventHandler handler = base.Events[CommandMouseLeaveEvent] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Called from OnCommandClicked; for a leaf command the popup has already been closed by
        /// that time.
        /// </summary>
        protected virtual void OnCommandClick(CommandEventArgs e)
        {
            CommandEventHandler handler = base.Events[CommandClickEvent] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCommandControlValueChanged(CommandEventArgs e)
        {
            CommandEventHandler handler = base.Events[CommandControlValueChangedEvent] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnPopup(EventArgs e)
        {
            EventHandler handler = base.Events[EventPopup] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called from the ParentMenu setter whenever an open popup is replaced or cleared.
        /// </summary>
        protected virtual void OnClosed(EventArgs e)
        {
            EventHandler handler = base.Events[EventClosed] as EventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCommandCloseUp(CommandEventArgs e)
        {
            CommandEventHandler handler = base.Events[EventHandlerCommandCloseUp] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnCommandPopup(CommandEventArgs e)
        {
            CommandEventHandler handler = base.Events[EventHandlerCommandPopup] as CommandEventHandler;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        #endregion
    }
}
