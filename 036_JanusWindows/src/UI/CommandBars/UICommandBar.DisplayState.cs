/*
 * Implements much of a docking toolbar control in three parts. A group of properties resolves each
 * display setting from the bar's own value, falling back to commandManager or CommandManager when that value
 * is Default or empty. A dock-style state machine moves the bar between rebars and a floating
 * window. The rest tracks the open popup, the captured, selected and focused elements and the
 * current tooltip. Setters that change appearance call the internal Refresh, which also redraws
 * the floater and any open popup. Image lookup and GetImageSize each walk a chain from the
 * command's own image to the bar's lists and then the inherited ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

using Janus.Windows.UI.Internal;
using Janus.Windows.EditControls;
using Janus.Windows.UI.Dock;
using IUIElement = Janus.Windows.UI.Internal.CommandItem;

namespace Janus.Windows.UI.CommandBars
{
    #region UICommandBar - Windows Form Control
    public partial class UICommandBar : Control, IFormatStyleOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ISupportVisualStyles
    {
        #region UICommandBar - Public Properties

        #region InheritsVisualStyleManager
        /// <summary>
        /// Passes straight through to CommandManager's VisualStyleManager. While CommandManager is
        /// null the getter yields null and the setter does nothing, so nothing is stored on the bar
        /// itself.
        /// </summary>
        internal VisualStyleManager InheritsVisualStyleManager
        {
            get
            {
                return CommandManager != null ? CommandManager.VisualStyleManager : null;
            }
            set
            {
                if (CommandManager != null)
                    CommandManager.VisualStyleManager = value;
            }
        }
        #endregion

        #region InheritsColorScheme
        internal string InheritsColorScheme
        {
            get { return ze; }
            // The value is kept in ze and forwarded to CommandManager only when it changes, so
            // assigning the same scheme twice never touches the manager. With no manager the value
            // is still kept in ze.
            set
            {
                if (ze != value)
                {
                    ze = value;
                    if (CommandManager != null)
                        CommandManager.ColorScheme = value;
                }
            }
        }
        #endregion

        #region InheritsColorSchema
        internal JanusColorScheme InheritsColorSchema
        {
            get
            {
                // Yields null when commandManager is null, so callers such as the custom tooltip constructor
                // in SetToolTip(string) can receive a null scheme.
                return commandManager != null ? commandManager.o() : null;
            }
        }
        #endregion

        #region TextAlign
        /// <summary>
        /// Indicates how the text of the commands are aligned in relation to their area.
        /// </summary>
        [DefaultValue(TextAlign.Default)]
        [Description("Indicates how the text of the commands are aligned, relative to their area, in the control")]
        [Localizable(false)]
        public TextAlign TextAlign
        {
            get { return textAlign; }
            // A value outside the enum, such as (TextAlign)99 cast from an int, throws before
            // anything is stored; an unchanged value skips the repaint.
            set
            {
                if (!Enum.IsDefined(typeof(TextAlign), value))
                    throw new InvalidEnumArgumentException();
                if (textAlign != value)
                {
                    textAlign = value;
                    // This is the class's own Refresh, so the floater and any open popup are
                    // redrawn along with the bar.
                    Refresh();
                }
            }
        }
        #endregion

        #region InheritedTextAlign
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TextAlign InheritedTextAlign
        {
            get
            {
                // An explicit value wins. Default defers to commandManager's TextAlign, and with no commandManager it
                // falls back to Right, so TextAlign Default and commandManager null gives Right.
                if (textAlign == TextAlign.Default)
                    return commandManager != null ? commandManager.TextAlign : TextAlign.Right;
                else
                    return textAlign;
            }
        }
        #endregion

        #region PopupView
        /// <summary>
        /// Indicates the type of view used by the popups of the same command bar.
        /// </summary>
        [DefaultValue(Janus.Windows.UI.CommandBars.View.Default)]
        [Localizable(false)]
        [Description("Specifies which ImageList will be used to get the images for the UICommand objects in a popup window.")]
        public Janus.Windows.UI.CommandBars.View PopupView
        {
            get { return commandsView; }
            set
            {
                if (!Enum.IsDefined(typeof(Janus.Windows.UI.CommandBars.View), value))
                    throw new InvalidEnumArgumentException();
                if (commandsView != value)
                {
                    commandsView = value;
                    Refresh();
                }
            }
        }
        #endregion

        #region InheritsPopupView
        /// <summary>
        /// Determines the inherited view for this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Janus.Windows.UI.CommandBars.View InheritsPopupView
        {
            get
            {
                // Resolution goes two levels. PopupView Default takes commandManager's PopupView, and without
                // commandManager it falls back to InheritsView, that is the bar's own View or SmallIcons. With
                // PopupView Default, View LargeIcons and commandManager null, popups resolve to LargeIcons.
                if (commandsView == Janus.Windows.UI.CommandBars.View.Default)
                    return commandManager != null ? commandManager.PopupView : InheritsView;
                else
                    return commandsView;
            }
        }
        #endregion

        #region View
        /// <summary>
        /// Indicates the type of view used by the control.
        /// </summary>
        [Localizable(false)]
        [Description("Specifies which ImageList will be used to get the images for the UICommand objects.")]
        [DefaultValue(Janus.Windows.UI.CommandBars.View.Default)]
        public Janus.Windows.UI.CommandBars.View View
        {
            get { return zh; }
            set
            {
                if (!Enum.IsDefined(typeof(Janus.Windows.UI.CommandBars.View), value))
                    throw new InvalidEnumArgumentException();
                if (zh != value)
                {
                    zh = value;
                    Refresh();
                }
            }
        }
        #endregion

        #region InheritsView
        /// <summary>
        /// Determines the inherited view for this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Janus.Windows.UI.CommandBars.View InheritsView
        {
            get
            {
                // An explicit View wins, while Default takes commandManager's View, or SmallIcons when commandManager is
                // null. GetCommandImage uses this result to choose between the small and large
                // image lists.
                if (zh == Janus.Windows.UI.CommandBars.View.Default)
                    return commandManager != null ? commandManager.View : Janus.Windows.UI.CommandBars.View.SmallIcons;
                else
                    return this.View;
            }
        }
        #endregion

        #region InheritsVisualStyle
        /// <summary>
        /// Determines the inherited visual style for this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal VisualStyle InheritsVisualStyle
        {
            get
            {
                // Same pattern as InheritsView, with Office2003 as the last fallback.
                // PopupSettings reads this value once, when it creates its settings without commandManager.
                if (this.VisualStyle == VisualStyle.Default)
                    return commandManager != null ? commandManager.VisualStyle : VisualStyle.Office2003;
                else
                    return this.VisualStyle;
            }
        }
        #endregion

        #region InheritsOffice2007ColorScheme
        /// <summary>
        /// Determines the inherited color or this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Office2007ColorScheme InheritsOffice2007ColorScheme
        {
            get
            {
                // Unlike its neighbours this falls back to CommandManager rather than commandManager, and ends
                // at Blue when no manager is set.
                if (this.Office2007ColorScheme == Office2007ColorScheme.Default)
                    return CommandManager != null ? CommandManager.Office2007ColorScheme : Office2007ColorScheme.Blue;
                else
                    return this.Office2007ColorScheme;
            }
        }
        #endregion

        #region InheritsOffice2007CustomColor
        /// <summary>
        /// Determines the inherited color or this object.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Color InheritsOffice2007CustomColor
        {
            get
            {
                // An empty own color counts as not set and is replaced by the manager's color.
                // With no manager the empty color is returned as is.
                if (this.Office2007CustomColor.IsEmpty && CommandManager != null)
                    return CommandManager.Office2007CustomColor;
                else
                    return this.Office2007CustomColor;
            }
        }
        #endregion

        #region Animation
        [Description("Specifies the animation style used to show popup menus")]
        [Localizable(false)]
        [DefaultValue(DropDownAnimation.Default)]
        public DropDownAnimation Animation
        {
            get { return animation; }
            // The value is only validated and stored, with no repaint. InheritedAnimation resolves
            // Default whenever the value is read.
            set
            {
                if (!Enum.IsDefined(typeof(DropDownAnimation), value))
                    throw new InvalidEnumArgumentException();
                animation = value;
            }
        }
        #endregion

        #region InheritedShowToolTips
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool InheritedShowToolTips
        {
            get
            {
                // Default takes commandManager's ShowToolTips. Only an explicit False yields false; True, and
                // Default without commandManager, both yield true.
                if (aab == InheritableBoolean.Default)
                {
                    if (commandManager != null)
                        return commandManager.ShowToolTips;
                }
                else if (aab == InheritableBoolean.False)
                    return false;
                return true;
            }
        }
        #endregion

        #region InheritedAnimation
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DropDownAnimation InheritedAnimation
        {
            get
            {
                // Default resolves through commandManager's MenuAnimation, and a Default there or a missing commandManager
                // ends at System, so this getter never returns Default. For example, own value
                // Default and commandManager.MenuAnimation Default gives System.
                if (animation == DropDownAnimation.Default)
                {
                    if (commandManager != null)
                    {
                        if (commandManager.MenuAnimation == DropDownAnimation.Default)
                            return DropDownAnimation.System;
                        else
                            return commandManager.MenuAnimation;
                    }
                    else
                        return DropDownAnimation.System;
                }
                return animation;
            }
        }
        #endregion

        #region IsDynamicCustomized
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool IsDynamicCustomized
        {
            // While a floater (floatingForm) exists this returns true whatever isHorizontal holds.
            get { return floatingForm != null ? true : isHorizontal; }
        }
        #endregion

        #region DynamicCustomize
        internal void DynamicCustomize(bool value)
        {
            // Work happens only on a change. isHorizontal is set true for Top, Bottom and Floating and false
            // for Left and Right by the DockStyle setter. When switching to false, every command
            // whose Y() is true loses its hosted control (DisplayCommand) before the repaint; switching to true does no
            // per-command work.
            if (isHorizontal != value)
            {
                isHorizontal = value;
                if (!isHorizontal)
                {
                    foreach (UICommand item in Commands)
                    {
                        if (item.Y())
                            DisplayCommand(item);
                    }
                }
                Refresh();
            }
        }
        #endregion

        #region Size
        /// <summary>
        /// Determines the size of the control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        new public Size Size
        {
            get
            {
                // Hidden from the designer and from editor browsing, but otherwise passes straight
                // to the base Size. The floating branches of DockStyle and SetClose assign it from
                // FloatingSize.
                return base.Size;
            }
            set
            {
                base.Size = value;
            }
        }
        #endregion

        #region FloatingLocation
        /// <summary>
        /// Indicates location of floater control of this object when it is floated;
        /// </summary>
        [Localizable(true)]
        [Description("The position of the top-left corner of the UICommandBar when the control is floated.")]
        public Point FloatingLocation
        {
            get { return floatingLocation; }
            // Stores the location and, when a floater already exists, moves it at once; otherwise
            // the value is used the next time a floater is created.
            set
            {
                floatingLocation = value;
                if (Floater != null)
                    floatingForm.Location = floatingLocation;
            }
        }

        /// <summary>
        /// Returns a value that indicates whether the FloatingLocation property should be serialized.
        /// </summary>
        /// <remarks>
        /// This method is intended to be a helper for control development tools.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFloatingLocation()
        {
            // An empty point is not persisted, and ResetFloatingLocation assigns exactly that
            // value.
            return !floatingLocation.IsEmpty;
        }

        /// <summary>
        /// Resets the FloatingLocation property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFloatingLocation()
        {
            FloatingLocation = Point.Empty;
        }
        #endregion

        #region FloatingSize
        [Description("The size of the UICommandBar when the control is floated.")]
        [Localizable(true)]
        public Size FloatingSize
        {
            get
            {
                // An unset size is derived from aba and the current Height or Width, chosen by isHorizontal.
                // With aba 120, Height 26 and isHorizontal true the result is 120 x 32; with isHorizontal false and
                // Width 30 it is 120 x 36. Once set, the stored size is returned unchanged.
                if (floatingSize.IsEmpty)
                    return isHorizontal ? new Size(aba, Height + 6) : new Size(aba, Width + 6);
                else
                    return floatingSize;
            }
            set
            {
                // The value is only stored. It takes effect when DockStyle or SetClose creates a
                // floater, since both assign FloatingSize to Size before positioning the floater.
                if (floatingSize != value)
                {
                    floatingSize = value;
                }
            }
        }

        /// <summary>
        /// Returns a value that indicates whether the FloatingSize property should be serialized.
        /// </summary>
        /// <remarks>
        /// This method is intended to be a helper for control development tools.
        /// </remarks>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFloatingSize()
        {
            // Only an explicitly set size is persisted. The derived size is not, because it
            // follows the bar's current dimensions.
            return !floatingSize.IsEmpty;
        }

        /// <summary>
        /// Resets the FloatingSize property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFloatingSize()
        {
            FloatingSize = Size.Empty;
        }
        #endregion

        #region PrvParent
        internal UICommand PrvParent
        {
            get { return zm; }
        }

        internal void SetPrvParent(UICommand command)
        {
            // The bar gets a new UICommand built from the given command, not the command itself.
            // g() is called on the old Commands collection before zu is replaced, so afterwards
            // Commands returns the wrapper's collection.
            UICommand parent = new UICommand(command);
            zm = parent;
            Commands.g();
            zu = parent.Commands;
        }
        #endregion

        #region Float
        [Browsable(false)]
        internal FloatingForm Floater
        {
            get { return floatingForm; }
            set
            {
                // The field is reassigned before the old floater is disposed, so any code reading
                // Floater during that disposal already sees the new value. Assigning null is how
                // DockStyle and SetClose dispose the current floater.
                if (floatingForm != value)
                {
                    if (floatingForm != null)
                    {
                        FloatingForm oldFloater = floatingForm;
                        floatingForm = value;
                        oldFloater.Dispose();
                    }
                    else
                        floatingForm = value;
                }
            }
        }
        #endregion

        #region DockStyle
        /// <summary>
        /// Specifies the placement of the control.
        /// </summary>
        [Description("Specifies the position and manner in which the toolbar is docked.")]
        [DefaultValue(BarsDockStyle.Top)]
        public BarsDockStyle DockStyle
        {
            get { return dockStyle; }
            set
            {
                if (!Enum.IsDefined(typeof(BarsDockStyle), value))
                    throw new InvalidEnumArgumentException();
                // layoutDirty forces the body to run even when the style is unchanged, and it is cleared at
                // once so the forced pass happens only once. ChangingDockStyle is raised, and can
                // cancel, only on a real change; a cancel returns before any state is touched.
                if (dockStyle != value || layoutDirty)
                {
                    layoutDirty = false;
                    bool fire = dockStyle != value;
                    BarsDockStyle oldStyle = dockStyle;
                    if (fire)
                    {
                        DockStyleCancelEventArgs args = new DockStyleCancelEventArgs(dockStyle, value);
                        OnChangingDockStyle(args);
                        if (args.Cancel)
                            return;
                    }

                    // Any existing floater is disposed first, whatever the target style. af() runs
                    // only when there was no floater, CurrentRow is set, aca is null and
                    // the target is Floating.
                    if (Floater != null)
                        Floater = null;
                    else if (CurrentRow != null && aca == null && value == BarsDockStyle.Floating)
                        af();

                    dockStyle = value;
                    // When yl is set and the target is a docked style, only dockStyle and isHorizontal change. No
                    // rebar is joined, no Refresh happens and DockStyleChanged is not raised.
                    if (yl && value != BarsDockStyle.Floating)
                    {
                        isHorizontal = dockStyle != BarsDockStyle.Right && dockStyle != BarsDockStyle.Left;
                    }
                    else
                    {
                        // Rebar placement needs both a CommandManager and its ContainerControl.
                        // Without them the style is recorded and no rebar is joined, yet Refresh
                        // and DockStyleChanged still run below. The Contains checks keep the bar
                        // from being added to the same rebar twice.
                        if (CommandManager != null && CommandManager.ContainerControl != null)
                        {
                            switch (dockStyle)
                            {
                                case BarsDockStyle.Top:
                                    DynamicCustomize(true);
                                    if (!CommandManager.TopRebar.CommandBars.Contains(this))
                                        CommandManager.TopRebar.CommandBars.Add(this);
                                    break;
                                case BarsDockStyle.Left:
                                    DynamicCustomize(false);
                                    if (!CommandManager.LeftRebar.CommandBars.Contains(this))
                                        CommandManager.LeftRebar.CommandBars.Add(this);
                                    break;
                                case BarsDockStyle.Bottom:
                                    DynamicCustomize(true);
                                    if (!CommandManager.BottomRebar.CommandBars.Contains(this))
                                        CommandManager.BottomRebar.CommandBars.Add(this);
                                    break;
                                case BarsDockStyle.Right:
                                    DynamicCustomize(false);
                                    if (!CommandManager.RightRebar.CommandBars.Contains(this))
                                        CommandManager.RightRebar.CommandBars.Add(this);
                                    break;
                                case BarsDockStyle.Floating:
                                    DynamicCustomize(true);
                                    // if the control is not docked to any container
                                    ParentRebar = null;

                                    // A closed bar gets no floater here; SetClose builds one later
                                    // if the bar is opened while DockStyle is still Floating. Size
                                    // is taken from FloatingSize before the floater is positioned
                                    // and stored, the same sequence SetClose uses.
                                    if (CommandManager != null && !IsClosed)
                                    {
                                        FloatingForm floater = new FloatingForm(this);
                                        Size = this.FloatingSize;
                                        floater.a(this.FloatingLocation);
                                        floatingForm = floater;
                                        Z();
                                    }
                                    break;
                            }
                        }
                        Refresh();
                        // oldStyle was captured before the assignment to dockStyle, so the event carries
                        // both states. On a forced pass with an unchanged value, old and new are
                        // equal.
                        DockStyleEventArgs eventArgs = new DockStyleEventArgs(oldStyle, dockStyle);
                        OnDockStyleChanged(eventArgs);
                    }
                }
            }
        }
        #endregion

        #region CurrentRow
        [Browsable(false)]
        internal RebarRow CurrentRow
        {
            get { return dockedRow; }
            set
            {
                // When yp is set, the ayd flag moves from the old object to the new one, so only
                // the current object carries it. With yp false the reference is swapped without
                // touching either flag.
                if (dockedRow != value)
                {
                    if (yp && dockedRow != null)
                        dockedRow.ayd = false;

                    dockedRow = value;

                    if (yp && dockedRow != null)
                        dockedRow.ayd = true;
                }
            }
        }
        #endregion

        #region ParentRebar
        [Browsable(false)]
        internal UIRebar ParentRebar
        {
            get { return zr; }
            set
            {
                // Only removes the bar from its old rebar's CommandBars; joining a new rebar is
                // done by the DockStyle setter. Assigning null, as the Floating branch does,
                // detaches the bar from its rebar.
                if (zr != value)
                {
                    if (zr != null)
                        zr.CommandBars.Remove(this);
                    zr = value;
                }
            }
        }
        #endregion

        #region LockCommandBar
        /// <summary>
        /// Locks the user UICommandBar in its host container so it can't be moved,
        /// closed or collapsed by the user.
        /// </summary>
        [Localizable(false)]
        [DefaultValue(InheritableBoolean.Default)]
        [Description("Determines whether the control is locked to its container.")]
        public InheritableBoolean LockCommandBar
        {
            get { return zs; }
            set
            {
                // A repaint happens only when the value changes.
                if (zs != value)
                {
                    zs = value;
                    Refresh();
                }
            }
        }
        #endregion
        #endregion

        #region UICommandBar - Public Methods
        /// <summary>
        /// Closes the UICommandBar control.
        /// </summary>
        public void Close()
        {
            // Close and Open both go through SetClose, which does nothing when the bar is already
            // in the requested state.
            SetClose(true);
        }

        /// <summary>
        /// Opens the UICommandBar.
        /// </summary>
        public void Open()
        {
            SetClose(false);
        }

        /// <summary>
        /// Gets whether the control is currently closed.
        /// </summary>
        internal bool IsClosed
        {
            // The closed state is read from Visible rather than from zt, so hiding the control by
            // any other means also counts as closed.
            get { return Visible ? false : true; }
        }

        /// <summary>
        /// Changes the control's current state between opened and closed.
        /// </summary>
        /// <param name="value">If true, closes the command band.</param>
        internal void SetClose(bool value)
        {
            // zt records the requested state. Closing disposes any floater before hiding the bar.
            // Opening shows the bar first and then, for a floating bar with a CommandManager and
            // no floater yet, builds one from FloatingSize and FloatingLocation as the DockStyle
            // setter does.
            if (IsClosed != value)
            {
                zt = value;
                if (zt)
                {
                    if (Floater != null)
                        Floater = null;
                    Visible = false;
                }
                else
                {
                    Visible = true;
                    if (DockStyle == BarsDockStyle.Floating &&
                        CommandManager != null &&
                        floatingForm == null)
                    {
                        FloatingForm floater = new FloatingForm(this);
                        Size = this.FloatingSize;
                        floater.a(this.FloatingLocation);
                        floatingForm = floater;
                        Z();
                    }
                }
            }
        }
        #endregion

        #region UICommandBar - Public Properties (Continued)

        #region Commands
        /// <summary>
        /// Represents the set of commands which include this control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public UICommandCollection Commands
        {
            // Returns zu, which SetPrvParent swaps for its wrapper command's collection, so a
            // reference taken before that call is no longer the collection in use.
            get { return zu; }
        }
        #endregion

        #region InternalKey
        internal Guid InternalKey
        {
            get { return zv; }
            set { zv = value; }
        }
        #endregion

        #region State Styles
        /// <summary>
        /// Represents the collection of styles to draw the different command's states in the control.
        /// </summary>
        /// <remarks>
        /// Use this collection of UIStateStyles objects to modify the appearance of the UICommand objects in
        /// the different states it can exist.
        /// </remarks>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("Represents the object that holds the format styles used to draw the commands in their different states.")]
        public UIStateStyles CommandsStateStyles
        {
            get
            {
                // Created on first access with the bar as owner, then kept for the bar's lifetime.
                if (commandsStateStyles == null)
                    commandsStateStyles = new UIStateStyles(this);

                return commandsStateStyles;
            }
        }
        #endregion

        #region FormatStyle
        /// <summary>
        /// Defines the FormatStyle object that hold formatting properties for this control.
        /// </summary>
        [Description("Represents the format style properties used to draw the control.")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public UIFormatStyle FormatStyle
        {
            get
            {
                // Created lazily with the bar as owner, the same way as CommandsStateStyles.
                if (formatStyle == null)
                    formatStyle = new UIFormatStyle(this);
                return formatStyle;
            }
        }
        #endregion

        #region CommandViewStyle
        /// <summary>
        /// Specifies how the control draws its commands.
        /// </summary>
        [DefaultValue(CommandStyle.Default)]
        [Description("Specifies how the control will draw its commands.")]
        public CommandStyle CommandsStyle
        {
            get { return zy; }
            set
            {
                // Same validation and change-only repaint as TextAlign.
                if (!Enum.IsDefined(typeof(CommandStyle), value))
                    throw new InvalidEnumArgumentException();
                if (zy != value)
                {
                    zy = value;
                    Refresh();
                }
            }
        }
        #endregion

        #region PopupSettings
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("Represents the format style properties used to draw the popup windows associated with this control.")]
        public UIPopupSettings PopupSettings
        {
            get
            {
                // Created lazily. With commandManager present the settings use the inheriting constructor;
                // without it they are built with the visual style resolved at that moment and
                // false.
                if (zz == null)
                {
                    if (commandManager != null)
                        zz = new UIPopupSettings(this);
                    else
                        zz = new UIPopupSettings(this, InheritsVisualStyle, false);
                }
                return zz;
            }
        }

        public bool ShouldSerializaPopupSettings()
        {
            // Returns false until PopupSettings has been read, because only then does zz exist;
            // after that the settings object decides.
            return zz != null && zz.ShouldSerialize();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetPopupSettings()
        {
            // Resets only when there is something to serialize, so calling this on an untouched
            // bar does not create the settings.
            if (ShouldSerializaPopupSettings())
                zz.Reset();
        }

        #endregion
        #endregion

        #region UICommandBar - Internal Declarations

        internal bool ClosePopup(CommandCloseReason reason)
        {
            // Returns true when there is nothing to close: no popup, or a popup without an element
            // or command. With a popup open, the command's a(reason) decides. On true the popup is
            // dropped through PopupMenu, which disposes it. On false the popup stays and the false
            // result stops ShowInternalPopup from opening another.
            if (childMenu != null && childMenu.aml != null && childMenu.aml.Command != null)
            {
                UICommand currentPopup = childMenu.aml.Command;
                if (currentPopup.a(reason))
                {
                    PopupMenu = null;
                    return true;
                }
                return false;
            }
            return true;
        }

        internal Janus.Windows.UI.Internal.PopupMenuControl PopupMenu
        {
            get { return childMenu; }
            set
            {
                // The old popup is disposed first. When a new one replaces it, the form found by
                // JNSCB.a is invalidated and updated, so it paints synchronously before the new
                // popup appears. Any tooltip is then cleared, since SetToolTip with a null element
                // calls ClearToolTip. Only a non-null popup triggers the CommandManager calls.
                if (childMenu != value)
                {
                    if (childMenu != null)
                    {
                        childMenu.Dispose();
                        if (value != null)
                        {
                            Form f = JNSCB.a(this);
                            if (f != null)
                            {
                                f.Invalidate();
                                f.Update();
                            }
                        }
                    }

                    childMenu = value;
                    SetToolTip((UICommand)null, null);

                    if (childMenu != null)
                    {
                        if (CommandManager != null)
                        {
                            CommandManager.b(false);
                            CommandManager.d((Control)null);
                            CommandManager.d(this);
                        }
                    }
                }
            }
        }

        internal bool HasMovedSignificantly()
        {
            // Returns false only when savedCursorPosition is set and exactly equals the current mouse position. Any
            // one-pixel difference, or an empty savedCursorPosition, counts as moved; for example savedCursorPosition (100, 40) with
            // the mouse at (101, 40) gives true.
            if (!savedCursorPosition.IsEmpty)
            {
                Point mouse = Control.MousePosition;
                if (savedCursorPosition.X == mouse.X && savedCursorPosition.Y == mouse.Y)
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region UICommandBar - Event handling routines

        #region ShowToolTips
        /// <summary>
        /// When TRUE, the tool tip for a command is displayed when the user moves the
        /// mouse cursor over the command.
        /// </summary>
        [Localizable(false)]
        [Description("Indicates whether a ToolTip is shown when the mouse passes over a command.")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ShowToolTips
        {
            get
            {
                return aab;
            }
            // Stored without validation or repaint. InheritedShowToolTips reads it each time a
            // tooltip is about to be set.
            set
            {
                aab = value;
            }
        }
        #endregion

        #region InheritedAlwaysShowFullMenu
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal bool InheritedAlwaysShowFullMenu
        {
            get
            {
                // CommandManager's AlwaysShowFullMenus or its customise mode forces true. Otherwise the
                // value last set through InternalSetAlwaysShowFullMenu is returned.
                if (CommandManager != null && CommandManager.AlwaysShowFullMenus)
                    return true;
                if (CommandManager != null && CommandManager.IsCustomizing)
                    return true;
                return aac;
            }
        }
        #endregion

        #region InternalSetAlwaysShowFullMenu
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal void InternalSetAlwaysShowFullMenu(bool value)
        {
            if (aac != value)
            {
                aac = value;
            }
        }
        #endregion
        #endregion

        #region Nav Keys
        internal IUIElement CapturedElement
        {
            get { return capturedElement; }
            set
            {
                // The previous element has MouseDown cleared and d and c called with false before
                // the new element gets MouseDown true, so at most one element here is marked as
                // pressed.
                if (capturedElement != value)
                {
                    if (capturedElement != null)
                    {
                        capturedElement.MouseDown = false;
                        capturedElement.d(false);
                        capturedElement.c(false);
                    }

                    capturedElement = value;

                    if (capturedElement != null)
                    {
                        capturedElement.MouseDown = true;
                    }
                }
            }
        }

        internal IUIElement SelectedElement
        {
            get { return selectedElement; }
            set
            {
                // Leaving an element also destroys aad's handle when one exists. The control is
                // invalidated on every change, including a change to null.
                if (selectedElement != value)
                {
                    if (selectedElement != null)
                    {
                        selectedElement.d(false);
                        selectedElement.e = false;
                        if (aad != null)
                        {
                            aad.DestroyHandle();
                            aad = null;
                        }
                    }

                    selectedElement = value;

                    if (selectedElement != null)
                    {
                        selectedElement.d(false);
                        selectedElement.c(false);
                    }

                    Invalidate();
                }
            }
        }
        #endregion

        #region ToolTips
        internal void ClearToolTip()
        {
            // Resets the text and element so the next SetToolTip call is not taken as a repeat.
            // The Popup handler is detached from aag before q() is called, and both tooltip
            // references are nulled so the next call creates fresh ones.
            aai = "";
            toolTipElement = null;
            if (aag != null)
            {
                aag.b(new EventHandler(ToolTip1_Popup));
                aag.q();
                aag = null;
            }
            if (toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
        }

        internal void SetToolTip(IUIElement element)
        {
            // No element tooltip is set while the bar contains focus. A null element clears only
            // when aai is empty, so text set through SetToolTip(string) survives the mouse leaving
            // an element.
            if (element != null)
            {
                if (!ContainsFocus)
                    SetToolTip(element.Command, element);
            }
            else if (aai.Length <= 0)
                ClearToolTip();
        }

        internal void SetToolTip(string text)
        {
            // Null or empty text clears everything. The comparison ignores case, so "Save" after
            // "save" counts as a repeat and returns without touching the tooltip.
            if (text == null || text.Length <= 0)
                ClearToolTip();
            else
            {
                if (string.Compare(text, aai, true) != 0)
                    aai = text;
                else
                    return;

                // The text is already stored, so it is kept even when tooltips are off. VisualStyleSupport.c()
                // chooses between two kinds. The custom aag is built once with the bar's font,
                // color scheme and k(), and afterwards only receives new text. The other kind is a
                // standard ToolTip attached to the bar.
                if (InheritedShowToolTips)
                {
                    if (VisualStyleSupport.c())
                    {
                        if (aag == null)
                        {
                            aag = new JNSAS(Font, InheritsColorSchema, k());
                            aag.a(aai, this);
                        }
                        else
                        {
                            aag.a(aai);
                        }
                    }
                    else
                    {
                        if (toolTip == null)
                            toolTip = new ToolTip();
                        toolTip.SetToolTip(this, aai);
                    }
                }
            }
        }

        internal void CheckToolTip()
        {
            // Rebuilds the text from the current element's command. When CommandManager asks for
            // it, the formatted shortcut is appended in brackets after a space. Only an existing
            // tooltip is updated; none is created here.
            if (toolTipElement != null && toolTipElement.Command != null)
            {
                aai = toolTipElement.Command.ToolTipText;
                if (CommandManager.ShowShortcutInToolTips &&
                    toolTipElement.Command.Shortcut != Shortcut.None)
                    aai += " (" + JanusShortcutHandler.GetShortcutString(toolTipElement.Command.Shortcut) + ")";

                if (aag != null)
                {
                    aag.a(aai);
                }
                else if (toolTip != null)
                {
                    toolTip.SetToolTip(this, aai);
                }
            }
        }

        private void ToolTip1_Popup(object sender, EventArgs e)
        {
            // Marks the element's accessible role as ToolTip and tells accessibility clients it
            // was shown. The child id is ye.Count when the element is chevronItem, otherwise the element's
            // own cdg. Any exception from the notification is swallowed, so it cannot interrupt
            // the tooltip.
            if (toolTipElement != null)
            {
                toolTipElement.a(AccessibleRole.ToolTip);
                try
                {
                    if (toolTipElement == chevronItem)
                        AccessibilityNotifyClients(AccessibleEvents.Show, ye.Count);
                    else
                        AccessibilityNotifyClients(AccessibleEvents.Show, toolTipElement.cdg);
                }
                catch
                {
                }
            }
        }

        internal void SetToolTip(UICommand command, IUIElement element)
        {
            // Clears when the element or command is missing, when a popup is open, or when the
            // command's text is an empty string. A null ToolTipText is not cleared here and goes
            // on to build a tip. Nothing happens when tooltips are off or the element is the one
            // already shown.
            if (element == null || command == null || ((command.ToolTipText != null && command.ToolTipText.Length == 0) || PopupMenu != null))
            {
                ClearToolTip();
            }
            else if (InheritedShowToolTips && !element.Equals(toolTipElement))
            {
                // delay stays -1 for a first tooltip, which keeps the ToolTip's own delays. When a
                // tip was already showing it is cleared first, and the new ToolTip gets 0 for
                // InitialDelay and ReshowDelay. Moving from one command to the next therefore
                // shows the next tip at once.
                int delay = -1;
                if (aag != null || toolTip != null)
                {
                    delay = 0;
                    ClearToolTip();
                }

                // Unlike SetToolTip(string), this path always uses a standard ToolTip and never
                // stores the text in aai.
                toolTipElement = element;
                string text = command.ToolTipText;
                if (CommandManager.ShowShortcutInToolTips &&
                    command.Shortcut != Shortcut.None)
                    text += " (" + JanusShortcutHandler.GetShortcutString(command.Shortcut) + ")";

                VisualStyleSupport.c();

                if (toolTip == null)
                {
                    toolTip = new ToolTip();

                    if (delay >= 0)
                    {
                        toolTip.InitialDelay = delay;
                        toolTip.ReshowDelay = delay;
                    }
                }

                toolTip.SetToolTip(this, text);
            }
        }
        #endregion

        #region UICommandBar - FocusedCommand Updatng
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UICommand FocusedCommand
        {
            get
            {
                // The open popup's SelectedCommand takes priority over the bar's own focused element, so while
                // a popup is open the command focused inside it is reported.
                if (childMenu != null &&
                    childMenu.SelectedCommand != null)
                    return childMenu.SelectedCommand;

                if (focusedItem != null)
                    return focusedItem.Command;

                return null;
            }
        }
        internal Janus.Windows.UI.Internal.CommandItem FocusedElement
        {
            get { return focusedItem; }
        }
        internal void SetFocusedElement(IUIElement value)
        {
            if (focusedItem != value)
            {
                // While a popup is open, two changes are ignored. One is a null focus. The other
                // is a different element object whose command has the same Key and Q() as the
                // current one, so the popup is neither closed nor reopened for it.
                if (PopupMenu != null)
                {
                    if (value == null)
                        return;
                    if (focusedItem != null && focusedItem.Command != null &&
                        value.Command != null &&
                        value.Command.Key == focusedItem.Command.Key &&
                        value.Command.Q() == focusedItem.Command.Q())
                        return;
                }

                // A null focus is also ignored while CommandManager.H() returns this bar.
                if (value == null && CommandManager != null && CommandManager.H() == this)
                    return;

                // The old element is cleaned up first. its control is deactivated (DeactivateControl) when its HostsControl flag is set,
                // c(false) is called, and its command's at() runs.
                if (focusedItem != null)
                {
                    if (focusedItem.HostsControl)
                        DeactivateControl(focusedItem);

                    focusedItem.c(false);

                    if (focusedItem.Command != null)
                        focusedItem.Command.OnMouseLeave();
                }

                focusedItem = value;

                if (focusedItem != null)
                {
                    // A disabled command only raises its hover, and the method returns. The
                    // element is stored as focused but is not highlighted and opens no popup.
                    if (focusedItem.Command != null && !focusedItem.Command.IsEnabled)
                    {
                        focusedItem.Command.OnHover();
                        return;
                    }
                    if (focusedItem != SelectedElement && focusedItem.Command != null)
                    {
                        // Highlighting applies only to an element other than the selected one, and
                        // only when its command's X() is true or isHorizontal is false. The second case
                        // covers every command on a bar docked Left or Right.
                        if (focusedItem.Command.X() || !isHorizontal)
                            focusedItem.c(true);
                    }
                    focusedItem.Command.OnHover();

                    // With yf set, focusing a parent command opens its popup unless one for this
                    // element is already open. Focusing any other command closes the open popup.
                    if (yf)
                    {
                        if (focusedItem.Command.IsParent)
                        {
                            if (PopupMenu != null && PopupMenu.aml == focusedItem)
                                return;

                            ShowInternalPopup(focusedItem, false);
                        }
                        else
                        {
                            ClosePopup(CommandCloseReason.CommandFocused);
                        }
                    }
                }
            }
        }

        private void ShowInternalPopup(IUIElement element, bool animateState)
        {
            // Nothing opens if the current popup refuses to close. The new popup receives isHorizontal and
            // the previous yi (it selects its first item when shown from the keyboard), then yi is overwritten with animateState, so the value passed in
            // applies to the next popup shown, not this one. The popup is placed at the screen
            // position of the element's cdl location. The element becomes the selected one, so that the
            // pointer resting on it does not close the popup as a move onto another element does.
            if (ClosePopup(CommandCloseReason.CommandFocused))
            {
                SelectedElement = element;
                UIPopupSettings popupSettings = GetPopupSettings(element.Command);
                Janus.Windows.UI.Internal.PopupMenuControl popupMenu = new Janus.Windows.UI.Internal.PopupMenuControl(element.Command.Commands, element, this, popupSettings, true);
                popupMenu.Horizontal = isHorizontal;
                popupMenu.byc = yi;
                yi = animateState;
                PopupMenu = popupMenu;
                popupMenu.b(PointToScreen(element.Bounds.Location));
            }
        }
        #endregion

        #region UICommandBar - Image Handling
        internal System.Windows.Forms.ImageList InheritsImageList(View view, UICommand command)
        {
            // SmallIcons uses the bar's ImageList, then commandManager's list; every other view uses the
            // LargeImageList chain. For a merged command, commandManager's customized small or large list wins over commandManager's normal
            // list when set. Null means no list was found anywhere.
            switch (view)
            {
                case Janus.Windows.UI.CommandBars.View.SmallIcons:
                    if (smallImageList != null)
                        return smallImageList;
                    else if (commandManager != null)
                        return command != null && command.IsMergedCommand && commandManager.SmallImageListCustomized != null ? commandManager.SmallImageListCustomized : commandManager.ImageList;
                    break;
                default:
                    if (largeImageList != null)
                        return largeImageList;
                    else if (commandManager != null)
                        return command != null && command.IsMergedCommand && commandManager.LargeImageListCustomized != null ? commandManager.LargeImageListCustomized : commandManager.LargeImageList;
                    break;
            }
            return null;
        }
        #region ImageList
        /// <summary>
        /// The ImageList to use when displaying commands as small icons in the control.
        /// </summary>
        [DefaultValue(null)]
        [Description("The ImageList to use when displaying commands as small icons in the control.")]
        [Localizable(true)]
        public ImageList ImageList
        {
            get
            {
                return smallImageList;
            }
            set
            {
                // Repaints only when a different list is assigned.
                if (smallImageList != value)
                {
                    smallImageList = value;
                    Refresh();
                }
            }
        }
        #endregion

        #region LargeImageList
        /// <summary>
        /// The ImageList to use when displaying commands as large icons in the control.
        /// </summary>
        [DefaultValue(null)]
        [Description("The ImageList to use when displaying commands as large icons in the control.")]
        [Localizable(true)]
        public ImageList LargeImageList
        {
            get
            {
                return largeImageList;
            }
            set
            {
                // Repaints only when a different list is assigned.
                if (largeImageList != value)
                {
                    largeImageList = value;
                    Refresh();
                }
            }
        }
        #endregion

        /// <summary>
        /// Hides Control.Refresh for calls made through this class, so a call through a Control
        /// reference still reaches the base Refresh. It redraws the floater and the open popup too,
        /// and sets yd before invalidating the bar and its children. It does not force a
        /// synchronous paint.
        /// </summary>
        internal new void Refresh()
        {
            if (Floater != null)
                Floater.Invalidate();

            if (PopupMenu != null)
                PopupMenu.N();

            yd = true;
            Invalidate(true);
        }

        private Image GetCommandImage(UICommand command)
        {
            // The command's own q() image wins over every image list.
            if (command.q() != null)
                return command.q();

            System.Windows.Forms.ImageList list16 = InheritsImageList(Janus.Windows.UI.CommandBars.View.SmallIcons, command);
            System.Windows.Forms.ImageList list32 = InheritsImageList(Janus.Windows.UI.CommandBars.View.LargeIcons, command);

            // The small list is used in SmallIcons view, or when no large list exists. A key from
            // w() is tried first, then the index v() if it is in range; for example index 3 in a
            // list of 3 images gives null. Any exception from the list also gives null.
            if (InheritsView == Janus.Windows.UI.CommandBars.View.SmallIcons || list32 == null)
            {
                if (list16 != null)
                {
                    try
                    {
                        if (command.ImageKey.Length > 0 && list16.Images.ContainsKey(command.ImageKey))
                            return list16.Images[command.ImageKey];
                        else if (command.RuntimeImageIndex >= 0 && command.RuntimeImageIndex < list16.Images.Count)
                            return list16.Images[command.RuntimeImageIndex];
                    }
                    catch
                    {
                        return null;
                    }
                }
            }
            else if (list32 != null)
            {
                // The large list follows the same order, with the key from LargeImageKey and the index from
                // RuntimeLargeImageIndex.
                try
                {
                    if (command.LargeImageKey.Length > 0 && list32.Images.ContainsKey(command.LargeImageKey))
                        return list32.Images[command.LargeImageKey];
                    else if (command.RuntimeLargeImageIndex >= 0 && command.RuntimeLargeImageIndex < list32.Images.Count)
                        return list32.Images[command.RuntimeLargeImageIndex];
                }
                catch
                {
                    return null;
                }
            }
            return null;
        }

        private void SetImageListColorScheme(Graphics g, Control control)
        {
            // Keeps hosted combo and color picker controls in step with the bar's theme setting
            // s() and its inherited visual style. The combo is updated, and a(g) called, only when
            // one of the two differs, so repeated calls with no change skip that work. The color
            // picker is set every time and given a transparent background. Other control types are
            // left alone.
            if (control is UIComboBase)
            {
                UIComboBase comboBase = (UIComboBase)control;
                if (comboBase.UseThemes != s() ||
                    comboBase.VisualStyle != InheritsVisualStyle)
                {
                    comboBase.UseThemes = s();
                    comboBase.VisualStyle = InheritsVisualStyle;
                    comboBase.a(g);
                }
            }
            else if (control is UIColorPicker)
            {
                UIColorPicker colorEdit = (UIColorPicker)control;
                colorEdit.UseThemes = s();
                colorEdit.VisualStyle = InheritsVisualStyle;
                colorEdit.BackColor = Color.Transparent;
                colorEdit.f();
            }
        }

        internal Size GetImageSize(View view, UICommand command)
        {
            // The size comes from the first source available: the manager's configured size, the
            // p() image, the q() image, the inherited list's ImageSize, and last a fixed 16 x 16.
            // CommandManager must be non-null, since it is read before anything else.
            if (view == Janus.Windows.UI.CommandBars.View.SmallIcons)
            {
                System.Drawing.Size imageSize = CommandManager.SmallImageSize;
                if (!imageSize.IsEmpty)
                    return CommandManager.SmallImageSize;
                else if (command.p() != null)
                    return command.p().Size;
                else if (command.q() != null)
                    return command.q().Size;

                ImageList list16 = InheritsImageList(view, command);
                if (list16 != null)
                    return list16.ImageSize;
                else
                    return new Size(16, 16);
            }

            // Every view other than SmallIcons takes this branch, with the same order as above and
            // 24 x 24 as the last fallback.
            if (!CommandManager.LargeImageSize.IsEmpty)
                return CommandManager.LargeImageSize;
            else if (command.p() != null)
                return command.p().Size;
            else if (command.q() != null)
                return command.q().Size;

            ImageList list32 = InheritsImageList(view, command);
            if (list32 != null)
                return list32.ImageSize;
            else
                return new Size(24, 24);
        }
        #endregion

        #region UICommandBar - Image and Text Positioning
        private void GetCommandRegionContentAlignment(IUIElement element, ContentAlignment alignment, Size size)
        {
            // Replaces element.ImageBounds with a rectangle of the given size aligned inside the old cdi,
            // keeping a 2-pixel inset from whichever edge it is aligned to; nothing is returned.
            // For example, cdi (10, 20, 40, 30) with size 16 x 16 and MiddleCenter gives x 10 +
            // (40 - 16) / 2 = 22, y 20 + (30 - 16) / 2 = 27 and a new cdi of (22, 27, 16, 16).
            int x = element.ImageBounds.X;
            int y = element.ImageBounds.Y;
            int cx = element.ImageBounds.Width;
            int cy = element.ImageBounds.Height;

            switch (alignment)
            {
                case ContentAlignment.BottomCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.TopCenter:
                    // Integer division truncates, so a width of 41 with a 16-pixel item gives an
                    // offset of 25 / 2 = 12, leaving the extra pixel on the right.
                    x = x + (cx - size.Width) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.TopLeft:
                    x = x + 2;
                    break;
                case ContentAlignment.BottomRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.TopRight:
                    // With the same cdi and size, TopRight gives x 10 + 40 - 16 - 2 = 32 and, from
                    // the second switch, y 20 + 2 = 22.
                    x = x + cx - size.Width - 2;
                    break;
            }

            switch (alignment)
            {
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleRight:
                    y = y + (cy - size.Height) / 2;
                    break;
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopLeft:
                case ContentAlignment.TopRight:
                    y = y + 2;
                    break;
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomRight:
                    y = y + cy - size.Height - 2;
                    break;
            }

            // The old cdi is overwritten, so a second call aligns within the already shrunk
            // rectangle rather than the original area.
            element.ImageBounds = new Rectangle(x, y, size.Width, size.Height);
        }
        #endregion
    }

    #endregion
}
