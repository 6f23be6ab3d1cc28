/*
 * Keeps a bar's commands tied to a central manager and works out the bar's actual behavior from
 * three-state settings. ResolveCommands links each command on the bar to a base command held by
 * the manager. Getters such as GetAllowCustomize combine the bar's own
 * InheritableBoolean with the manager's value, while BuildCustomizeMenu, AddCommandBarItems and
 * Command_Click build and answer the customize drop-down. The explicit ICommandContainer members
 * route command events back to the bar, filtering out foreign and merged commands, and most
 * setters send changes through InvalidateForCommandManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.CommandBars
{
    #region UICommandBar Class

    /// <summary>
    /// Represents a command bar control.
    /// </summary>
    public partial class UICommandBar : Control, ICommandOwner, ICommandDropTarget, IFormatStyleOwner, IColorSchemeSupport, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles
    {
        #region Formatting Fields

        /// <summary>
        /// Links every command to its base command, then requires that each one has one. It does
        /// nothing while commands are locked or before a manager is assigned. For example, a
        /// non-separator command whose Key the manager cannot find keeps a null BaseCommand, so the
        /// check after resolving throws InvalidOperationException.
        /// </summary>
        internal void ResolveCommands()
        {
            if (_commandsLocked || _commandManager == null)
                return;

            ResolveBaseCommands();

            // The check runs only after the whole resolving pass, so every command gets its chance
            // to resolve before the first unresolved one aborts the call.
            foreach (UICommand cmd in _commands)
            {
                if (cmd.BaseCommand == null)
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Walks the commands by index and fills in base commands in three ways. A command that
        /// already has a base command gets that base registered with this bar's manager if it
        /// belongs to no manager. A separator takes the manager's shared separator command. Any
        /// other command looks up a manager command with the same Key. Nothing is added to or
        /// removed from the collection, so the indexes stay stable during the loop.
        /// </summary>
        private void ResolveBaseCommands()
        {
            for (int i = 0; i < _commands.Count; i++)
            {
                UICommand cmd = _commands[i];
                if (cmd.BaseCommand != null)
                {
                    // Registering an unowned base command here makes the manager the owner of
                    // commands that were created directly on the bar.
                    if (cmd.BaseCommand.CommandManager == null)
                        if (CommandManager != null)
                            CommandManager.Commands.Add(cmd.BaseCommand);
                }
                else if (cmd.CommandType == CommandType.Separator)
                {
                    if (CommandManager != null)
                        cmd.BindTo(CommandManager.GetSeparatorCommand());
                }
                else
                {
                    // An empty Key cannot be matched, and neither can a key the manager lacks;
                    // such a command is left without a base command.
                    if (cmd.Key.Length > 0 && CommandManager != null)
                    {
                        UICommand foundCmd = CommandManager.Commands.GetCommandByKey(cmd.Key);
                        if (foundCmd != null)
                            cmd.BindTo(foundCmd);
                    }
                }
            }
        }

        /// <summary>
        /// Reports whether the designer may change the bar. With no Container, as for a bar created
        /// in code, the bar is always editable. When it is sited, the inheritance service decides,
        /// and only InheritedReadOnly blocks editing. If the site offers no IInheritanceService,
        /// the result is false.
        /// </summary>
        internal bool IsEditable()
        {
            if (Container == null)
            {
                return true;
            }

            IInheritanceService isvc = (IInheritanceService)GetService(typeof(IInheritanceService));
            if (isvc != null)
            {
                if (isvc.GetInheritanceAttribute(this) == InheritanceAttribute.InheritedReadOnly)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the same lookup as IsEditable but is stricter. When the bar is sited, the result is
        /// true only for NotInherited, so both Inherited and InheritedReadOnly give false. A
        /// missing inheritance service also gives false.
        /// </summary>
        internal bool IsNotInherited()
        {
            if (Container == null)
            {
                return true;
            }

            IInheritanceService isvc = (IInheritanceService)GetService(typeof(IInheritanceService));
            if (isvc != null)
            {
                if (isvc.GetInheritanceAttribute(this) == InheritanceAttribute.NotInherited)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Prefers the bar's live position in the manager's CommandBars list. Without a manager, it
        /// falls back to the stored _commandBarIndex.
        /// </summary>
        internal int GetCommandBarIndex()
        {
            if (CommandManager != null)
                return CommandManager.CommandBars.IndexOf(this);
            else
                return _commandBarIndex;
        }

        #region Overrides

        /// <summary>
        /// Releases the unmanaged resources used by the Janus.Windows.UI.CommandBar.UICommandBar and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Unregisters from the manager before anything else is torn down, whether or not
            // disposing is true.
            if (CommandManager != null && CommandManager.CommandBars.Contains(this))
                CommandManager.CommandBars.Remove(this);

            DetachFromContainer();

            // Clear any existing controls.
            this.ClearControls();
            // Each command releases its own resources after the controls are cleared. The
            // collection's owner manager is then set to null.
            for (int i = 0; i < _commands.Count; i++)
            {
                UICommand uicmd = _commands[i];
                uicmd.ReleaseResources();
            }
            _commands.OwnerManager = null; // Make sure any reference to CommandManager doesn't linger.

            // Only the tooltip depends on disposing; the rest of the teardown runs on both paths.
            if (disposing)
            {
                if (_toolTip != null)
                    _toolTip.Dispose();
            }

            Controls.Clear();
            Events.Dispose();// to release resources tied up by event handler delegates for this instance
            // The cast selects the overload that takes a Form, and passing null detaches the bar
            // from its parent form.
            SetParentForm((Form)null);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initializes control instance fields to default values.
        /// </summary>
        private void InitializeFields()
        {
            // Both collections are created with this bar as their owner. The fixed height of 26 is
            // set before Size is assigned, so the first Size comes from GetDefaultWidth and
            // GetDefaultHeight after that height is in place.
            _layoutItems = new LayoutItemCollection(this);
            _commands = new UICommandCollection(this);
            // Set default height.
            SetFixedHeight(26);
            Size = new Size(GetDefaultWidth(), GetDefaultHeight());
        }

        private void InitializeDefaults()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Specifies the CommandManager wich manages the CommandBar.
        /// </summary>
        [Browsable(false)]
        public UICommandManager CommandManager
        {
            get { return _commandManager; }
            // A bar accepts a manager only once. Changing from one manager to another, or back to
            // null, throws InvalidOperationException, while assigning the same manager again is
            // ignored. On the first non-null assignment, the bar adds itself to the manager's
            // CommandBars, the list that GetCommandBarIndex and Dispose rely on.
            set
            {
                if (!ReferenceEquals(_commandManager, value))
                {
                    if (_commandManager != null)
                        throw new InvalidOperationException();
                    if ((_commandManager = value) != null)
                    {
                        if (_commandManager != null)
                        {
                            _commandManager.CommandBars.Add(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Represents the anchoring behavior of a control. This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new AnchorStyles Anchor
        {
            get { return base.Anchor; }
            set { base.Anchor = value; }
        }

        /// <summary>
        /// Specifies the default appearance and behavior of this control.
        /// </summary>
        [Localizable(false)]
        [DefaultValue(CommandBarType.ToolBar)]
        [Description("Specifies the default appearance and behavior of this control")]
        public CommandBarType CommandBarType
        {
            get { return _commandBarType; }
            // Reruns row placement when the type change leaves the bar in full-row layout on a row
            // it shares with other bars. For example, switching to Menu with Wrappable at Default
            // makes IsWrappable true. In that case isDirty is set and RowIndex is assigned to
            // itself, so the bar is placed again.
            set
            {
                if (_commandBarType != value)
                {
                    _commandBarType = value;

                    if (IsFullRowLayout() && DockedRow != null && DockedRow.Rows.Count > 1)
                    {
                        isDirty = true;
                        RowIndex = RowIndex;
                    }

                    UpdateCommandBarTypeLayout();
                    InvalidateForCommandManager();
                }
            }
        }

        /// <summary>
        /// Hides Dock property from the editor and designer serialization
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new DockStyle Dock
        {
            get { return base.Dock; }
            set { base.Dock = value; }
        }

        internal bool GetKeepCustomizedMerged()
        {
            return _keepCustomizedMerged;
        }

        /// <summary>
        /// Always false when there is no manager.
        /// </summary>
        internal bool GetUseCompatibleTextRendering()
        {
            return CommandManager != null && CommandManager.UseCompatibleTextRendering;
        }

        /// <summary>
        /// Specifies whether the control will be drawn using Windows XP Visual Styles.
        /// </summary>
        [Description("Specifies whether the control will be drawn using Windows XP Visual Styles.")]
        public InheritableBoolean UseThemes
        {
            // When a VisualManager is present, it overrides the stored value and the getter
            // returns only True or False, never Default. Without one, the stored value is
            // returned, and it may be Default.
            get
            {
                if (VisualManager != null)
                {
                    if (VisualManager.UseThemes)
                        return InheritableBoolean.True;
                    else
                        return InheritableBoolean.False;
                }
                return _useThemes;
            }
            set
            {
                // Values outside the enum, such as a cast integer, throw
                // InvalidEnumArgumentException.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (_useThemes != value)
                {
                    _useThemes = value;
                    InvalidateForCommandManager();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseThemes()
        {
            // Serialization follows the stored field, not the getter, so a value that comes from a
            // VisualManager is never written out.
            return _useThemes != InheritableBoolean.Default;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseThemes()
        {
            UseThemes = InheritableBoolean.Default;
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [DefaultValue(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public new bool TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }

        /// <summary>
        /// This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new int TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }

        /// <summary>
        /// Specifies the background color of the control. This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; }
        }

        internal Color GetForeColor()
        {
            // Only the default ControlText color is replaced by the visual manager's text color. A
            // color set explicitly is returned unchanged.
            if (ForeColor == SystemColors.ControlText && VisualManager != null)
            {
                return VisualManager.ControlTextColor;
            }

            return base.ForeColor;
        }

        /// <summary>
        /// Specifies the background image of the control. This property is not relevant for this class.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set { base.BackgroundImage = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // Transparent counts as the default here, which matches ResetBackColor.
            return BackColor != Color.Transparent;
        }

        public void ResetBackColor()
        {
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Specifies whether the user can customize the CommandBar.
        /// </summary>
        [Localizable(false)]
        [Description("Specifies whether the user can customize the CommandBar.")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean AllowCustomize
        {
            get { return _allowCustomize; }
            set
            {
                if (_allowCustomize != value)
                {
                    _allowCustomize = value;
                    InvalidateForCommandManager();
                }
            }
        }

        /// <summary>
        /// Indicates whether the user can close the CommandBar at runtime.
        /// </summary>
        [Localizable(false)]
        [Description("Specifies whether the user can close the CommandBar.")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean AllowClose
        {
            get { return _allowClose; }
            set
            {
                if (_allowClose != value)
                {
                    _allowClose = value;
                    InvalidateForCommandManager();
                }
            }
        }

        /// <summary>
        /// Inidcates whether the customize button will be shown.
        /// </summary>
        [Localizable(false)]
        [Description("Inidcates whether the customize button will be shown.")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ShowCustomizeButton
        {
            get { return _showCustomizeButton; }
            set
            {
                if (_showCustomizeButton != value)
                {
                    _showCustomizeButton = value;
                    InvalidateForCommandManager();
                }
            }
        }

        /// <summary>
        /// Inidcates whether the 'Add or Remove Buttons' command will be displayed.
        /// </summary>
        [Localizable(false)]
        [Description("Inidcates whether the 'Add or Remove Buttons' command will be displayed.")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ShowAddRemoveButton
        {
            get { return _showAddRemoveButton; }
            // Unlike the neighboring setters, this one only stores the value. The value takes
            // effect through GetShowAddRemoveButton when the customize menu is built.
            set
            {
                if (_showAddRemoveButton != value)
                {
                    _showAddRemoveButton = value;
                }
            }
        }

        /// <summary>
        /// Resolves the three-state setting. An explicit True or False on the bar wins, Default
        /// defers to the manager, and Default at both levels means the button is shown. For
        /// example, bar Default with manager False gives false, and bar Default with manager True
        /// falls through to true. A manager is read whenever the bar's value is Default.
        /// </summary>
        internal bool GetShowAddRemoveButton()
        {

            if (_showAddRemoveButton == InheritableBoolean.Default)
            {
                if (CommandManager.ShowAddRemoveButton == InheritableBoolean.Default)
                {
                    return true;
                }
                else if (CommandManager.ShowAddRemoveButton == InheritableBoolean.False)
                {
                    return false;
                }
            }
            else if (_showAddRemoveButton == InheritableBoolean.False)
            {
                return false;
            }
            return true;

        }


        /// <summary>
        /// Resolves the setting the same way, except that Default at both levels shows the button
        /// only for a ToolBar bar. A Menu bar with Default on both levels therefore returns false.
        /// </summary>
        internal bool GetShowCustomizeButton()
        {
            if (_showCustomizeButton == InheritableBoolean.Default)
            {
                if (CommandManager.ShowCustomizeButton == InheritableBoolean.Default)
                {
                    if (_commandBarType == CommandBarType.ToolBar)
                        return true;
                }
                else if (CommandManager.ShowCustomizeButton == InheritableBoolean.True)
                {
                    return true;
                }
            }
            else if (_showCustomizeButton == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Default at both levels allows customizing. Only an explicit False on the bar, or bar
        /// Default with manager False, returns false.
        /// </summary>
        internal bool GetAllowCustomize()
        {
            if (_allowCustomize == InheritableBoolean.Default)
            {
                if (CommandManager.AllowCustomize == InheritableBoolean.Default)
                {
                    return true;
                }
                else if (CommandManager.AllowCustomize == InheritableBoolean.True)
                {
                    return true;
                }
            }
            else if (_allowCustomize == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies the same resolution as GetAllowCustomize to AllowClose, so Default everywhere
        /// lets the user close the bar.
        /// </summary>
        internal bool GetAllowClose()
        {
            if (_allowClose == InheritableBoolean.Default)
            {
                if (CommandManager.AllowClose == InheritableBoolean.Default)
                {
                    return true;
                }
                else if (CommandManager.AllowClose == InheritableBoolean.True)
                {
                    return true;
                }
            }
            else if (_allowClose == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the customize command lazily and reuses it afterwards. The tooltip is refreshed
        /// from the manager's built-in texts on every call, so a changed text is picked up.
        /// </summary>
        internal UICommand GetCustomizeCommand()
        {
            if (_cmdCustomize == null)
            {
                _cmdCustomize = new UICommand();
            }

            if (CommandManager != null)
                _cmdCustomize.ToolTipText = CommandManager.BuiltInTexts[CommandsBuiltInText.CustomizeButtonToolTip];
            return _cmdCustomize;
        }

        /// <summary>
        /// An explicit LockCommandBar wins: False lets the bar move and True pins it. Default
        /// defers to the manager's LockCommandBars, so a manager is needed in that case.
        /// </summary>
        internal bool IsMovable()
        {
            if (LockCommandBar == InheritableBoolean.False)
            {
                return true;
            }
            else if (LockCommandBar == InheritableBoolean.True)
            {
                return false;
            }
            return !CommandManager.LockCommandBars;
        }

        /// <summary>
        /// Represents the key used to identify the control in a collection.
        /// </summary>
        [Description("Represents the key used to identify the control in a collection")]
        [Localizable(true)]
        public string Key
        {
            get { return _key; }
            // Setting the current key again is skipped before any check. An empty key is rejected,
            // and so is a key another bar already uses when a manager is present. A bar whose Text
            // is still empty adopts the key as its text, so key Standard with no text displays
            // Standard.
            set
            {
                if (_key != value)
                {
                    if (value.Length <= 0)
                    {
                        throw new ArgumentException("An active command bar's key cannot be a zero-length string");
                    }
                    else if (CommandManager != null && !CommandManager.IsKeyAvailable(this, value))
                    {
                        throw new ArgumentException(string.Format("A command bar with the key '{0}' already exists", value));
                    }

                    _key = value;

                    if (Text.Length == 0)
                        Text = _key;
                }
            }
        }

        /// <summary>
        /// Reads UseThemes through the getter, so a VisualManager's setting counts first. Default
        /// then means themed when there is no manager or when the manager's UseThemes is true.
        /// </summary>
        private bool GetUseVisualStyles()
        {
            if (UseThemes == InheritableBoolean.Default)
            {
                return _commandManager == null || _commandManager.UseThemes;
            }
            else if (UseThemes == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        internal bool GetShowMinimizeDropdownButton()
        {
            return _showMinimizeDropdownButton;
        }

        /// <summary>
        /// A bar takes a whole row if it wraps or if FullRow is set. The full-row setters use this
        /// to decide whether to move the bar off a shared row.
        /// </summary>
        internal bool IsFullRowLayout()
        {
            return IsWrappable() || FullRow;
        }

        /// <summary>
        /// Default means wrapping only for Menu bars, so a ToolBar with Default does not wrap.
        /// </summary>
        internal bool IsWrappable()
        {
            if (Wrappable == InheritableBoolean.Default)
            {
                if (_commandBarType == CommandBarType.Menu)
                    return true;
            }
            else if (Wrappable == InheritableBoolean.True)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Specifies whether the CommandBar should extent its size to occupy the size of its rebar control.
        /// </summary>
        [Description("Specifies whether the CommandBar should extent its size to occupy the size of its rebar control")]
        [DefaultValue(false)]
        public bool FullRow
        {
            get { return _fullRow; }
            set
            {
                // Same relayout rule as CommandBarType: the bar is moved only when it now needs a
                // whole row and its docked row holds more than one bar.
                if (_fullRow != value)
                {
                    _fullRow = value;
                    if (IsFullRowLayout() && DockedRow != null && DockedRow.Rows.Count > 1)
                    {
                        isDirty = true;
                        RowIndex = RowIndex;
                    }
                    InvalidateForCommandManager();
                }
            }
        }

        /// <summary>
        /// Unlike the Wrappable setter, this changes only the current value and leaves
        /// _isWrappableDefault and FullRow untouched.
        /// </summary>
        internal void SetWrappable(InheritableBoolean value)
        {
            if (_isWrappable != value)
            {
                _isWrappable = value;

                if (IsFullRowLayout() && DockedRow != null && DockedRow.Rows.Count > 1)
                {
                    isDirty = true;
                    RowIndex = RowIndex;
                }
                InvalidateForCommandManager();
            }
        }

        /// <summary>
        /// Indicates whether the toolbar commands wrap to the next line if the toolbar becomes too small to display all the commands on the same line.
        /// </summary>
        [Description("Indicates whether the toolbar commands wrap to the next line if the toolbar becomes too small to display all the commands on the same line.")]
        [Localizable(false)]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean Wrappable
        {
            get { return _isWrappable; }
            set
            {
                // Records the value as both the current and the default value. Turning wrapping on
                // also sets _fullRow directly, bypassing the FullRow setter, so the single
                // relayout below covers both changes.
                if (_isWrappable != value)
                {
                    _isWrappable = value;
                    _isWrappableDefault = value;

                    if (_isWrappable == InheritableBoolean.True)
                        _fullRow = true;

                    if (IsFullRowLayout() && DockedRow != null && DockedRow.Rows.Count > 1)
                    {
                        isDirty = true; // Move these items to another row
                        RowIndex = RowIndex;
                    }
                    InvalidateForCommandManager();
                }
            }
        }

        /// <summary>
        /// True only for the three styles named here; any other active style gives false.
        /// </summary>
        internal bool IsOfficeStyle()
        {
            if (GetActiveVisualStyle() == VisualStyle.Office2003 || GetActiveVisualStyle() == VisualStyle.VS2005 || GetActiveVisualStyle() == VisualStyle.Office2007)
                return true;
            return false;
        }

        /// <summary>
        /// Specifies after which appearance style the control will be formatted.
        /// </summary>
        [Description("Specifies after which appearance style the control will be formatted")]
        public VisualStyle VisualStyle
        {
            // A VisualManager overrides the stored value, and its style is mapped onto this enum;
            // any style not listed falls back to the final branch's value.
            get
            {
                if (VisualManager != null)
                {
                    if (VisualManager.VisualStyle == Common.VisualStyle.Standard)
                        return VisualStyle.Standard;
                    else if (VisualManager.VisualStyle == Common.VisualStyle.VS2005)
                        return VisualStyle.VS2005;
                    else if (VisualManager.VisualStyle == Common.VisualStyle.Office2007)
                        return VisualStyle.Office2007;
                    else
                        return VisualStyle.Office2003;
                }

                return _visualStyle;
            }
            set
            {
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                    throw new InvalidEnumArgumentException();

                if (_visualStyle != value)
                {
                    _visualStyle = value;
                    InvalidateForCommandManager();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
        {
            // As with UseThemes, only the stored field decides serialization.
            return _visualStyle != VisualStyle.Default;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisualStyle()
        {
            VisualStyle = VisualStyle.Default;
        }

        /// <summary>
        /// Specifies the color scheme used when VisualStyle of the control is Office2007.
        /// </summary>
        [Localizable(false)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        [DefaultValue(Office2007ColorScheme.Default)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            // A VisualManager's scheme is converted into this enum and takes precedence over the
            // stored one.
            get
            {
                if (VisualManager != null)
                    return JNSCB.a(VisualManager.Office2007ColorScheme);

                return _office2007ColorScheme;
            }
            set
            {
                if (!Enum.IsDefined(typeof(Office2007ColorScheme), value))
                    throw new InvalidEnumArgumentException();

                // A change here only repaints this bar; it does not go through
                // InvalidateForCommandManager.
                if (value != _office2007ColorScheme)
                {
                    _office2007ColorScheme = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.
        /// </summary>
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get
            {
                if (VisualManager != null)
                    return VisualManager.Office2007CustomColor;

                return _office2007CustomColor;
            }
            set
            {
                if (_office2007CustomColor != value)
                {
                    _office2007CustomColor = value;
                    Invalidate();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            // Color.Empty is the unset state, which matches ResetOffice2007CustomColor.
            return !_office2007CustomColor.IsEmpty;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            Office2007CustomColor = Color.Empty;
        }
        #endregion

        #region Office2007 style

        /// <summary>
        /// The interface reads ColorSchemeStyle and GetOffice2007CustomColor rather than the public
        /// properties of the same name.
        /// </summary>
        Office2007ColorScheme IColorSchemeSupport.Office2007ColorScheme
        {
            get { return ColorSchemeStyle; }
        }


        Color IColorSchemeSupport.Office2007CustomColor
        {
            get { return GetOffice2007CustomColor(); }
        }
        #endregion

        #region Visual styles

        string ISupportVisualStyles.ColorScheme
        {
            get { return GetColorSchemeName(); }
            set { SetColorSchemeName(value); }
        }

        VisualStyleManager ISupportVisualStyles.VisualStyleManager
        {
            get { return GetVisualStyleManager(); }
            set { SetVisualStyleManager(value); }
        }
        #endregion

        Control ICommandDropTarget.Control
        {
            get { return this; }
        }

        UICommand ICommandDropTarget.SelectedCommand
        {
            get { return SelectedControl; }
            set { SelectedControl = value; }
        }

        /// <summary>
        /// Maps the boolean to the View used for image lookup: true gives SmallIcons and false
        /// gives LargeIcons.
        /// </summary>
        ImageList ICommandOwner.GetImageList(bool smallIcons, UICommand cmd)
        {
            return GetImageList(smallIcons ? View.SmallIcons : View.LargeIcons, cmd);
        }

        /// <summary>
        /// A visible bar recomputes its height and repaints at once only when it is not
        /// initializing and has a manager that is neither suspending updates nor loading a layout.
        /// In every other case, including a hidden bar, the work goes to
        /// InvalidateForCommandManager.
        /// </summary>
        void ICommandOwner.OnInvalidateCommand()
        {
            if (!IsInitializing() && CommandManager != null
                && !CommandManager.SuspendUpdates && !CommandManager.LoadingLayout)
            {
                if (Visible)
                {
                    Update_Height(true);
                    Invalidate();
                }
                else
                {
                    InvalidateForCommandManager();
                }
            }
            else
            {
                InvalidateForCommandManager();
            }
        }

        UICommandManager ICommandOwner.GetCommandManager()
        {
            return CommandManager;
        }

        /// <summary>
        /// A newly added combo box command gets this bar's BindingContext, so its binding uses the
        /// same context as the bar.
        /// </summary>
        void ICommandOwner.OnCommandAdded(CommandCollectionEventArgs e)
        {
            if (e.Command != null)
            {
                if (e.Command.CommandType == CommandType.ComboBoxCommand)
                {
                    e.Command.GetUIComboBox().BindingContext = BindingContext;
                }
            }

            // Same guard as OnInvalidateCommand, but here the height is updated right away even
            // when the bar is hidden.
            if (!IsInitializing() && CommandManager != null
               && !CommandManager.SuspendUpdates && !CommandManager.LoadingLayout)

            {
                Update_Height(true);
            }
            else
            {
                InvalidateForCommandManager();
            }
        }

        /// <summary>
        /// The command's control is removed first when the command has a ToolStripItem. The height
        /// is recomputed immediately only for a bar that is not disposing, not disposed and already
        /// has an owner form; otherwise the work goes to InvalidateForCommandManager.
        /// </summary>
        void ICommandOwner.OnCommandRemoved(CommandCollectionEventArgs e)
        {
            if (e.Command.ToolStripItem != null)
            {
                RemoveCommandControl(e.Command);
            }
            if (!IsInitializing() && CommandManager != null
                && !CommandManager.SuspendUpdates && !CommandManager.LoadingLayout)
            {
                if (!Disposing && !IsDisposed && GetOwnerForm() != null)
                {
                    Update_Height(true);
                }
                else
                {
                    InvalidateForCommandManager();
                }
            }
            else
            {
                InvalidateForCommandManager();
            }
        }

        /// <summary>
        /// Hover, leave and value-change events are ignored for commands this bar does not hold
        /// unless a design-mode popup is active. Merged commands never raise the bar's own events.
        /// </summary>
        void ICommandOwner.OnCommandHover(CommandEventArgs e)
        {
            if (ActivePopupDesignMode == null && !_commands.Contains(e.Command))
                return;

            if (!e.Command.IsMergedCommand)
                OnCommandMouseHover(e);
        }

        void ICommandOwner.OnCommandMouseLeave(CommandEventArgs e)
        {
            if (ActivePopupDesignMode == null && !_commands.Contains(e.Command))
                return;

            if (!e.Command.IsMergedCommand)
                OnCommandMouseLeave(e);
        }

        void ICommandOwner.OnCommandControlValueChanged(CommandEventArgs e)
        {
            if (ActivePopupDesignMode == null && !_commands.Contains(e.Command))
                return;

            if (!e.Command.IsMergedCommand)
                OnCommandControlValueChanged(e);

            // The repaint happens even for merged commands.
            Invalidate();
        }

        /// <summary>
        /// A click is accepted when _forceCommandClick is set, a design-mode popup is active, the
        /// bar holds the command, or the command is the overflow button; the force flag is cleared
        /// either way. For a leaf command the popup is closed first. If the command has a control
        /// that takes focus, the click is raised and the method returns; otherwise controlWon is
        /// cleared and the click is raised below. Parent commands leave the popup untouched.
        /// </summary>
        void ICommandOwner.OnCommandClicked(CommandEventArgs e)
        {
            if (!_forceCommandClick && ActivePopupDesignMode == null && !_commands.Contains(e.Command) && e.Command != _cmdCustomize)
                return;

            _forceCommandClick = false;

            if (!e.Command.IsParent)
            {
                ClosePopup(CommandCloseReason.CommandClicked);

                keepPopupOpened = false;

                if (e.Command.Control != null && e.Command.FocusControl())
                {
                    if (!e.Command.IsMergedCommand)
                        OnCommandClick(e);
                    return;
                }
                else
                {
                    controlWon = false;
                }
            }

            if (!e.Command.IsMergedCommand)
                OnCommandClick(e);
        }

        /// <summary>
        /// Popup, close-up and closing events use the same filter as hover, and merged commands are
        /// skipped as well.
        /// </summary>
        void ICommandOwner.OnCommandPopUp(CommandEventArgs e)
        {
            if (!Commands.Contains(e.Command) && ActivePopupDesignMode == null)
                return;

            if (!e.Command.IsMergedCommand)
                OnCommandPopup(e);
        }

        void ICommandOwner.OnCommandCloseUp(CommandEventArgs e)
        {
            if (!Commands.Contains(e.Command) && ActivePopupDesignMode == null)
                return;


            if (!e.Command.IsMergedCommand)
                OnCommandCloseUp(e);
        }

        void ICommandOwner.OnCommandClosing(CommandClosingEventArgs e)
        {
            if (!Commands.Contains(e.Command) && ActivePopupDesignMode == null)
                return;

            if (!e.Command.IsMergedCommand)
                OnCommandClosing(e);
        }

        /// <summary>
        /// Expansion relays out the items only when the bar is visible and its layout collection
        /// exists, whether or not the bar holds the command.
        /// </summary>
        void ICommandOwner.OnCommandExpanded(CommandEventArgs e)
        {
            if (Visible && _layoutItems != null)
                LayoutItemsPositionChanged(e.Command);
        }

        bool ICommandOwner.IsInitializing
        {
            get { return IsInitializing(); }
        }

        ISite ICommandOwner.OwnerSite
        {
            // Falls back to the manager's site when the bar itself is not sited. When neither has
            // a site, the result is null.
            get
            {
                if (Site != null)
                    return Site;

                if (_commandManager != null)
                    return _commandManager.Site;

                return Site;
            }
        }

        /// <summary>
        /// A collapse is forwarded only to an active design-mode popup; otherwise it has no effect.
        /// </summary>
        void ICommandOwner.OnCommandCollapsed(CommandEventArgs e)
        {
            if (ActivePopupDesignMode != null)
            {
                ActivePopupDesignMode.OnOpenerCmdCollapsedIfVisible(e.Command);
            }
        }
    }

    #endregion
}
