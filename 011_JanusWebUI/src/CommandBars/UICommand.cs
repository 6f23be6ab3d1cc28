/*
 * Models one toolbar or menu command. Its simple settings live in a StateBag that is created on
 * first use. Child commands, popup settings and state styles are separately tracked parts, and all
 * four are saved together as one view-state array. The command reaches its owning collection,
 * command bar, parent command and command manager only through mCommandCollection, so it must sit
 * in a collection before it is keyed, styled, rendered or serialized. RenderCommand writes a
 * bar-level command as one table cell, and RenderPopupMenu writes a hidden div with one row per
 * child; client script works with these through the ids from GetCommandUIID, the class lists from
 * GetCommandKeys and the nested arrays from GetCommandFilter. Custom commands need
 * InitializeCommandTemplates to run before rendering so their template container exists. Layout
 * save and load go through ImplSerialize and ImplDeserialize, which write only non-default values
 * and reset anything absent to its default.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.UI.Design;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.CommandBars
{
    /// <summary>
    /// Represents a UICommand object that contains a command along with its associated display properties.
    /// </summary>
    [ParseChildren(false)]
    [ControlBuilder(typeof(Janus.Web.UI.Design.UICommandBuilder))]
    [PersistChildren(true)]
    public class UICommand : IStateManager, IParserAccessor, ICommandManagerProvider, IJanusXmlLayoutsSupport, IWebControlOwner
    {

        #region Memebers

        #region Private Members

        /// <summary>
        /// Stays null until some property reads or writes it through the ViewState getter.
        /// SaveViewState and OnBackColorChanged test the field, not the property, so an untouched
        /// command saves nothing and creates no bag.
        /// </summary>
        private StateBag mViewState;

        /// <summary>
        /// The Checked setter tells the command manager about a change only while this flag is true
        /// and a manager can be reached.
        /// </summary>
        internal bool mTrackViewState;

        /// <summary>
        /// Template for Custom commands. It is set by the page parser, by the CommandTemplate
        /// setter, or rebuilt from commandTemplateText in InitializeCommandTemplates.
        /// </summary>
        private ITemplate mCommandTemplate;

        /// <summary>
        /// mCommandContainer is null until InitializeCommandTemplates instantiates a Custom
        /// command's template into it. mCommands is the child collection. It is created lazily by
        /// the Commands getter, and code that only needs to test for children reads this field so
        /// that it does not create an empty collection.
        /// </summary>
        private UICommandContainer mCommandContainer;protected internal UICommandCollection mCommands;

        /// <summary>
        /// Cached popup id, filled on the first CommandKey read that finds children. It is never
        /// cleared in this class, so it keeps the Index seen at that moment.
        /// </summary>
        private string mCommandKey;

        /// <summary>
        /// Collection that holds this command. GetCommandManager, GetCommandBar, GetCommandOwner
        /// and Index all read it. Only Index copes with null, by returning -1; the others
        /// dereference it directly.
        /// </summary>
        internal UICommandCollection mCommandCollection;

        /// <summary>
        /// Created lazily by PopupSettings, replaced by AddParsedSubObject, and set back to null by
        /// ImplDeserialize when a layout has no popup settings.
        /// </summary>
        private UIPopupSettings mPopupSettings;

        /// <summary>
        /// Created lazily by StateStyles or supplied by the parser. ImplDeserialize sets it back to
        /// null when a layout has no StateStyles entry.
        /// </summary>
        private UIStateStyles mStateStyles;

        /// <summary>
        /// True only while ImplDeserialize runs. During that time, assigning a template does not
        /// force the manager to reinitialize.
        /// </summary>
        private bool mInitializing;

        /// <summary>
        /// Set by IStateManager.TrackViewState. Each lazily created part checks it and starts
        /// tracking at once if tracking has already begun, so changes made after creation are still
        /// saved.
        /// </summary>
        private bool mSubscribedToViewStateEvents;

        /// <summary>
        /// Template markup read from a layout and kept HTML-decoded. InitializeCommandTemplates
        /// uses it only when a Custom command has no template object.
        /// </summary>
        private string commandTemplateText = string.Empty;


        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new Instance of the UICommand class.
        /// </summary>
        public UICommand() 
        {

        }

        /// <summary>
        /// Creates a new Instance of the UICommand class.
        /// </summary>
        public UICommand(string key)
        {
            // Goes through the Key setter, so a null or empty key leaves no entry in the state
            // bag.
            this.Key = key;
        }

        /// <summary>
        /// Creates a new Instance of the UICommand class.
        /// </summary>
        public UICommand(string key, string text, CommandType commandType)
        {
            // All three assignments go through the property setters. The CommandType setter throws
            // InvalidEnumArgumentException for an undefined enum value.
            this.Key = key;
            this.Text = text;
            this.CommandType = commandType;
        }

        #endregion

        #region View State

        /// <summary>
        /// Creates the bag on first use. If tracking has already begun, it starts tracking at once,
        /// so values set from now on are marked dirty and end up in SaveViewState.
        /// </summary>
        private StateBag ViewState
        {
            get
            {
                if (mViewState == null)
                {
                    mViewState = new StateBag();
                    if (mSubscribedToViewStateEvents)
                    {
                        ((IStateManager)mViewState).TrackViewState();
                    }
                }
                return mViewState;
            }
        }

        #endregion

        #region Align

        [Description("Gets or set a value specifying how the command will be aligned on a UICommandBar.")]
        [DefaultValue("left")]
        public string Align
        {
            // With no stored entry the getter reports "left", which is also what RenderCommand and
            // ImplSerialize compare against.
            get
            {
                string value = (string)ViewState["Align"];
                if (value != null)
                {
                    return value;
                }

                return "left";
            }
            set
            {
                // "left" in any letter case, or null, removes the entry. So "LEFT" reads back as
                // "left", while "Right" is stored and returned exactly as given.
                if (value == null || string.Compare(value, "left", true, CultureInfo.InvariantCulture) == 0)
                {
                    ViewState["Align"] = null;
                }
                else
                {
                    ViewState["Align"] = value;
                }
            }
        }

        #endregion

        #region Checked

        [Description("Indicated whether the command is checked")]
        [DefaultValue(false)]
        public bool Checked
        {
            get
            {
                // A missing entry means false. Only true ever occupies a slot in the bag.
                object value = ViewState["Checked"];
                return value == null ? false : (bool)value;
            }
            set
            {
                // Assigning the current value changes nothing and sends no notification.
                if (value != this.Checked)
                {
                    if (value == false)
                    {
                        ViewState["Checked"] = null;
                    }
                    else
                    {
                        ViewState["Checked"] = value;
                    }
                    // The manager hears about checked changes only while mTrackViewState is set.
                    // GetCommandManager reads mCommandCollection, so the command must be in a
                    // collection whenever this flag is true.
                    if (mTrackViewState && this.GetCommandManager() != null)
                    {
                        this.GetCommandManager().OnCommandsCollectionChanged(this);
                    }
                }
            }
        }

        #endregion

        #region CommandStyle

        [Description("Gets or set a value specifying how the command will be drawn on a UICommandBar.")]
        [DefaultValue(CommandStyle.Default)]
        public CommandStyle CommandStyle
        {
            get
            {
                // No entry reads as Default. The setter also clears the entry for TextImage, so
                // both values read back as Default.
                object value = ViewState["CommandStyle"];
                return value == null ? CommandStyle.Default : (CommandStyle)value;
            }
            set
            {
                // Undefined enum values are rejected before any comparison or store.
                if (!Enum.IsDefined(typeof(CommandStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (value != this.CommandStyle)
                {
                    // Default and TextImage are both stored as null. After CommandStyle =
                    // TextImage the getter returns Default, and GetCommandStyle maps that back to
                    // TextImage. This is why renderers and HasImage call GetCommandStyle rather
                    // than this property.
                    if (value == CommandStyle.Default || value == CommandStyle.TextImage)
                    {
                        ViewState["CommandStyle"] = null;
                    }
                    else
                    {
                        ViewState["CommandStyle"] = value;
                    }


                }
            }
        }
        /// <summary>
        /// Effective draw style: Default becomes TextImage and every other value passes through
        /// unchanged.
        /// </summary>
        internal CommandStyle GetCommandStyle()
        {
            if (this.CommandStyle != CommandStyle.Default)
                return this.CommandStyle;
            else
                return CommandStyle.TextImage;
        }
        #endregion

        #region CommandTemplate

        [DefaultValue((string)null)]
        [TemplateContainer(typeof(UICommandContainer))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public ITemplate CommandTemplate
        {
            get
            {
                return mCommandTemplate;
            }
            set
            {
                // Only a real change reaches OnCommandTemplateChanged, which may make the manager
                // rebuild its controls.
                if (value != mCommandTemplate)
                {
                    mCommandTemplate = value;
                    this.OnCommandTemplateChanged();
                }
            }
        }

        #endregion

        #region CommandContainer

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public UICommandContainer CommandContainer
        {
            get
            {
                // Null until InitializeCommandTemplates has run for a Custom command that has a
                // template.
                return mCommandContainer;
            }
        }

        #endregion

        #region CommandType

        [DefaultValue(CommandType.Command)]
        [Description("Gets or sets a value specifying the behaviour for this command.")]
        public CommandType CommandType
        {
            get
            {
                object value = ViewState["CommandType"];
                // No entry means CommandType.Command. The setter stores nothing for that value.
                return value == null ? CommandType.Command : (CommandType)value;
            }
            set
            {
                // Same enum guard as CommandStyle: undefined values throw before anything is
                // stored.
                if (!Enum.IsDefined(typeof(CommandType), value))
                {
                    throw new InvalidEnumArgumentException();
                }

                if (value != this.CommandType)
                {
                    // Command is the default, so setting it removes the entry rather than storing
                    // it.
                    if (value == CommandType.Command)
                    {
                        ViewState["CommandType"] = null;
                    }
                    else
                    {
                        ViewState["CommandType"] = value;
                    }
                }
            }
        }

        #endregion

        #region Commands

        [Description("Gets a value indicating the collection of UICommand objects associated with the command.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public UICommandCollection Commands
        {
            get
            {
                // Created on first access with this command as owner, so children can find their
                // parent through GetCollectionOwner. Once tracking has begun, the new collection
                // tracks at once so children added later persist.
                if (mCommands == null)
                {
                    this.mCommands = new UICommandCollection(this);
                    if (mSubscribedToViewStateEvents)
                    {
                        ((IStateManager)this.mCommands).TrackViewState();
                    }
                }
                return this.mCommands;
            }
        }

        #endregion

        #region CommandKey

        internal string CommandKey
        {
            get
            {
                // Commands without children have no popup and get an empty key. RenderPopupMenu
                // also returns early for them.
                if (!this.HasCommands())
                {
                    return string.Empty;
                }

                // Built once and cached; later reads return the cached string even if Index has
                // changed.
                if (string.IsNullOrEmpty(mCommandKey))
                {
                    // A nested command appends its Index to the parent's key. For example, a
                    // parent key "K" and Index 2 give "K2", so a popup id traces the nesting path.
                    if (mCommandCollection.GetCollectionOwner() != null)
                    {
                        mCommandKey = string.Format("{0}{1}", mCommandCollection.GetCollectionOwner().CommandKey, Index);
                    }
                    else
                    {
                        mCommandKey = string.Format("SG{0}G{1}M{2}", GetCommandManagerFromCommand().ClientID, GetCommandBar().Index, Index);
                    }
                }
                return mCommandKey;
            }
        }

        #endregion

        #region HasCommands

        /// <summary>
        /// Reads the field, so asking never creates an empty collection. Both null and zero count
        /// give false.
        /// </summary>
        internal bool HasCommands()
        {
            if (mCommands != null && mCommands.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region HasMenuCommands

        /// <summary>
        /// True only when at least one direct child has CommandType.ToggleButton. Grandchildren are
        /// not examined, and null or empty children give false.
        /// </summary>
        internal bool HasMenuCommands()
        {
            if (mCommands == null || mCommands.Count == 0) return false;

            foreach (UICommand command in mCommands)
            {
                if (command.CommandType == CommandType.ToggleButton)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Description

        [Description("Gets or sets a String expression containing a descriptive string associated with this command.")]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                // Null and empty are treated alike: the getter never returns null, and the setter
                // never stores an empty string.
                string value = (string)ViewState["Description"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                // Empty or null clears the entry, so assigning string.Empty and assigning null
                // have the same effect.
                if (string.IsNullOrEmpty(value))
                {
                    ViewState["Description"] = null;
                }
                else
                {
                    ViewState["Description"] = value;
                }
            }
        }

        #endregion

        #region DisabledImage

        [Description("Gets or sets the image displayed by the command when it is disabled.")]
        [DefaultValue("")]
        public string DisabledImage
        {
            get
            {
                // Same null/empty rule as the other string properties. The value is stored
                // unresolved; GetDisabledImage resolves it.
                string value = (string)ViewState["DisabledImage"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["DisabledImage"] = null;
                }
                else
                {
                    ViewState["DisabledImage"] = value;
                }

            }
        }

        /// <summary>
        /// Resolves the stored URL through ResolveClientUrl on the command manager. Any exception
        /// is swallowed and the unresolved value returned, including the one from having no
        /// reachable manager.
        /// </summary>
        internal string GetDisabledImage()
        {
            string imageUrl = this.DisabledImage;
            try
            {
                imageUrl = this.GetCommandManagerFromCommand().ResolveClientUrl(imageUrl);
            }
            catch
            {

            }
            return imageUrl;

        }

        #endregion

        #region Enabled

        [Description("Gets or sets a value indicating whether the UICommand is enabled.")]
        [DefaultValue(InheritableBoolean.True)]
        public InheritableBoolean Enabled
        {
            // A missing entry means InheritableBoolean.True.
            get
            {
                object value = ViewState["Enabled"];
                return value == null ? InheritableBoolean.True : (InheritableBoolean)value;
            }
            set
            {
                // Undefined InheritableBoolean values throw before anything is stored.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != this.Enabled)
                {
                    // Default and True are both stored as null, so after Enabled = Default the
                    // getter returns True. Only False ever reaches the bag.
                    if (value == InheritableBoolean.Default || value == InheritableBoolean.True)
                    {
                        ViewState["Enabled"] = null;
                    }
                    else
                    {
                        ViewState["Enabled"] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Two-valued view of Enabled: false only when Enabled is exactly False. This is what the
        /// renderers and GetCommandFilter test.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsEnabled
        {
            get
            {
                if (this.Enabled == InheritableBoolean.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                // true writes Enabled = True, which removes the entry; false writes
                // InheritableBoolean.False.
                if (value != this.IsEnabled)
                {
                    if (value)
                    {
                        this.Enabled = InheritableBoolean.True;
                    }
                    else
                    {
                        this.Enabled = InheritableBoolean.False;
                    }
                }
            }
        }
        #endregion

        #region NavigateUrl

        [Description("Gets or sets the url to navigate when the command is selected.")]
        [DefaultValue("")]
        public string NavigateUrl
        {
            get
            {
                // The raw, unresolved URL. Renderers use GetNavigateUrl for the href.
                string value = (string)ViewState["NavigateUrl"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {
                // Non-empty values are stored; empty or null removes the entry.
                if (!string.IsNullOrEmpty(value))
                {
                    ViewState["NavigateUrl"] = value;
                }
                else
                {
                    ViewState["NavigateUrl"] = null;
                }
            }
        }

        /// <summary>
        /// Same resolve-and-swallow pattern as GetDisabledImage. If resolution throws, the raw
        /// NavigateUrl is used as the href.
        /// </summary>
        private string GetNavigateUrl()
        {
            string url = this.NavigateUrl;
            try
            {
                url = this.GetCommandManagerFromCommand().ResolveClientUrl(url);
            }
            catch
            {
            }
            return url;
        }

        #endregion

        #region Target

        [DefaultValue("")]
        [Description("Gets or sets the target frame for the navigation when the command is selected")]
        public string Target
        {
            // Written as the anchor's target attribute only when non-empty, both on the bar cell
            // and in popup rows.
            get
            {
                string value = (string)ViewState["Target"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    ViewState["Target"] = value;
                }
                else
                {
                    ViewState["Target"] = null;
                }


            }
        }

        #endregion

        #region Key

        [Description("Gets or sets the key used to identify an object in a collection.")]
        [DefaultValue("")]
        public string Key
        {
            // The key is optional. FilterKey falls back to Index when it is empty, and
            // GetCommandFilter passes it to the client through TK(...).
            get
            {
                string value = (string)ViewState["Key"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }
                return string.Empty;
            }
            set
            {
                // Empty or null removes the entry, so an unnamed command costs nothing in view
                // state.
                if (string.IsNullOrEmpty(value))
                {
                    ViewState["Key"] = null;
                }
                else
                {
                    ViewState["Key"] = value;
                }
            }
        }

        #endregion

        #region HotImage

        [Description("Gets or sets the image displayed by the command when the mouse is over it.")]
        [DefaultValue("")]
        public string HotImage
        {
            get
            {
                // Stored unresolved; GetHotImage resolves it for the client filter array.
                string value = (string)ViewState["HotImage"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["HotImage"] = null;
                }
                else
                {
                    ViewState["HotImage"] = value;
                }


            }
        }

        /// <summary>
        /// Same resolution and exception swallowing as GetImage, applied to HotImage.
        /// </summary>
        internal string GetHotImage()
        {
            string imageUrl = this.HotImage;
            try
            {
                imageUrl = this.GetCommandManagerFromCommand().ResolveClientUrl(imageUrl);
            }
            catch
            {

            }
            return imageUrl;
        }

        #endregion

        #region Image

        /// <summary>
        /// Gets or sets the image that is displayed on the UICommand.
        /// </summary>
        [Description("Gets or sets the image that is displayed on the UICommand.")]
        [DefaultValue("")]
        public string Image
        {
            get
            {
                // Returns the stored, unresolved path. HasImage and the renderers use the resolved
                // form from GetImage.
                string value = (string)ViewState["Image"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["Image"] = null;
                }
                else
                {
                    ViewState["Image"] = value;
                }


            }
        }

        /// <summary>
        /// True only when the effective style draws images (Image or TextImage) and the resolved
        /// Image URL is non-empty. A Text-style command always gives false, even if Image is set.
        /// </summary>
        internal bool HasImage()
        {
            CommandStyle current = this.GetCommandStyle();
            if (current == Janus.Web.UI.CommandBars.CommandStyle.Image || current == Janus.Web.UI.CommandBars.CommandStyle.TextImage)
            {
                if (!string.IsNullOrEmpty(this.GetImage()))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Resolves Image against the manager control. On any exception, such as no manager being
        /// reachable, the raw value is returned.
        /// </summary>
        internal string GetImage()
        {
            string imageUrl = this.Image;
            try
            {
                imageUrl = this.GetCommandManagerFromCommand().ResolveClientUrl(imageUrl);
            }
            catch
            {

            }
            return imageUrl;
        }

        #endregion

        #region Index

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public int Index
        {
            // The position is recomputed through IndexOf on every read, and is -1 outside a
            // collection. Client ids, script indexes and style-table keys built from it change if
            // commands are reordered.
            get
            {
                if (this.mCommandCollection == null)
                {
                    return -1;
                }
                return this.mCommandCollection.IndexOf(this);
            }
        }

        #endregion

        #region SelectedImage

        [Description("Gets or sets the image that is displayed by the UICommand when it is selected.")]
        [DefaultValue("")]
        public string SelectedImage
        {
            get
            {
                // Passed to the client unresolved, as a quoted string in GetCommandFilter.
                string value = (string)ViewState["SelectedImage"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["SelectedImage"] = null;
                }
                else
                {
                    ViewState["SelectedImage"] = value;
                }


            }
        }

        #endregion

        #region PopupSettings

        #region Command styles

        // The command-level styles that UICommandManager.FillCommandClasses merges over the bar's
        // five styles: created on first read, owned by this command.
        private UIFormatStyle mCommandOverImageFormatStyle;
        private UIFormatStyle mCommandImageFormatStyle;
        private UIFormatStyle mCommandLabelFormatStyle;
        private UIFormatStyle mCommandLeftImageContainerFormatStyle;
        private UIFormatStyle mCommandLeftSpaceFormatStyle;

        private UIFormatStyle GetCommandStyle(ref UIFormatStyle field)
        {
            if (field == null)
            {
                field = new UIFormatStyle(this);
                if (mSubscribedToViewStateEvents)
                    ((IStateManager)field).TrackViewState();
            }
            return field;
        }

        [Browsable(false)]
        public UIFormatStyle CommandOverImageFormatStyle
        {
            get { return GetCommandStyle(ref mCommandOverImageFormatStyle); }
        }

        [Browsable(false)]
        public UIFormatStyle CommandImageFormatStyle
        {
            get { return GetCommandStyle(ref mCommandImageFormatStyle); }
        }

        [Browsable(false)]
        public UIFormatStyle CommandLabelFormatStyle
        {
            get { return GetCommandStyle(ref mCommandLabelFormatStyle); }
        }

        [Browsable(false)]
        public UIFormatStyle CommandLeftImageContainerFormatStyle
        {
            get { return GetCommandStyle(ref mCommandLeftImageContainerFormatStyle); }
        }

        [Browsable(false)]
        public UIFormatStyle CommandLeftSpaceFormatStyle
        {
            get { return GetCommandStyle(ref mCommandLeftSpaceFormatStyle); }
        }

        #endregion

        [Description("Gets the UIPopupSettings used to render the popup window that contains the child commands.")]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIPopupSettings PopupSettings
        {
            get
            {
                // Created with this command as owner, and made to track at once if tracking has
                // begun. ImplSerialize writes it only once this getter or the parser has created
                // it.
                if (mPopupSettings == null)
                {
                    this.mPopupSettings = new UIPopupSettings(this);
                    if (mSubscribedToViewStateEvents)
                    {
                        ((IStateManager)this.mPopupSettings).TrackViewState();
                    }
                }
                return this.mPopupSettings;
            }
        }

        #endregion

        #region StateStyles

        [DefaultValue((string)null)]
        [NotifyParentProperty(true)]
        [Description("Gets the UIStateStyles that holds the format styles used to draw the command in its different states.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public UIStateStyles StateStyles
        {
            get
            {
                // Created on first read, and made to track at once if tracking has begun.
                // GetCurrentFormatStyle reads this property and therefore always creates it.
                if (mStateStyles == null)
                {
                    this.mStateStyles = new UIStateStyles(this);
                    if (mSubscribedToViewStateEvents)
                    {
                        ((IStateManager)this.mStateStyles).TrackViewState();
                    }
                }
                return mStateStyles;
            }
        }

        #endregion

        #region UIFormatStyle

        /// <summary>
        /// Returns a copy of StateStyles.FormatStyle, so callers can change the result without
        /// altering the stored style.
        /// </summary>
        internal UIFormatStyle GetCurrentFormatStyle()
        {
            UIFormatStyle UIFormatStyle = new UIFormatStyle(StateStyles.FormatStyle);
            return UIFormatStyle;
        }

        /// <summary>
        /// Hot style is a fresh copy of the base style merged with HotFormatStyle, so the hot style
        /// only needs to hold what differs from the base. The pressed, selected and disabled
        /// methods below use the same two steps.
        /// </summary>
        internal UIFormatStyle GetHotFormatStyle()
        {
            UIFormatStyle UIFormatStyle = new UIFormatStyle(GetCurrentFormatStyle());
            UIFormatStyle.MergeWith(this.StateStyles.HotFormatStyle);
            return UIFormatStyle;
        }

        /// <summary>
        /// Base style merged with PressedFormatStyle.
        /// </summary>
        internal UIFormatStyle GetPressedFormatStyle()
        {
            UIFormatStyle UIFormatStyle = new UIFormatStyle(GetCurrentFormatStyle());
            UIFormatStyle.MergeWith(this.StateStyles.PressedFormatStyle);
            return UIFormatStyle;
        }

        /// <summary>
        /// Base style merged with SelectedFormatStyle.
        /// </summary>
        internal UIFormatStyle GetSelectedFormatStyle()
        {
            UIFormatStyle UIFormatStyle = new UIFormatStyle(GetCurrentFormatStyle());
            UIFormatStyle.MergeWith(this.StateStyles.SelectedFormatStyle);
            return UIFormatStyle;
        }

        /// <summary>
        /// Base style merged with DisabledFormatStyle.
        /// </summary>
        internal UIFormatStyle GetDisabledFormatStyle()
        {
            UIFormatStyle UIFormatStyle = new UIFormatStyle(GetCurrentFormatStyle());
            UIFormatStyle.MergeWith(this.StateStyles.DisabledFormatStyle);
            return UIFormatStyle;
        }

        #endregion

        #region TagString

        [DefaultValue("")]
        [Description("Gets or sets a string that contains data to associate with the command.")]
        public string TagString
        {
            get
            {
                // Free-form data kept with the command. Null and empty are treated alike, like the
                // other string properties.
                string value = (string)ViewState["TagString"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["TagString"] = null;
                }
                else
                {
                    ViewState["TagString"] = value;
                }
            }
        }

        #endregion

        #region Text

        [Description("Gets or sets the text displayed for this command.")]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                // Text rendered for the command. RenderCommand writes it only when the effective
                // style is Text or TextImage.
                string value = (string)ViewState["Text"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["Text"] = null;
                }
                else
                {
                    ViewState["Text"] = value;
                }


            }
        }

        #endregion

        #region FilterExpression Key

        /// <summary>
        /// On a bar: "SG" + bar key (or bar index) + "G" + "C" + "S" + command key (or index). For
        /// example, an unnamed bar at index 1 and a command keyed "Save" give "SG1GCSSave". A
        /// nested command instead wraps the parent's FilterKey, giving "SG" + parent key + "S" +
        /// own key.
        /// </summary>
        internal string FilterKey()
        {
            if (this.GetCommandBar() != null)
            {
                string filterKey = this.GetCommandBar().Key;
                if (string.IsNullOrEmpty(filterKey))
                {
                    int i = this.GetCommandBar().Index;
                    filterKey = i.ToString();
                }
                string commandKey = this.Key;
                if (string.IsNullOrEmpty(commandKey))
                {
                    int i = this.Index;
                    commandKey = i.ToString();
                }
                return string.Format("SG{0}G{1}S{2}", filterKey, "C", commandKey);
            }
            else
            {
                string commandKey = this.Key;
                if (string.IsNullOrEmpty(commandKey))
                {
                    commandKey = Index.ToString();
                }
                // The recursion ends at the nearest ancestor that sits on a bar. GetCommandOwner
                // must not be null here.
                return string.Format("SG{0}S{1}", this.GetCommandOwner().FilterKey(), commandKey);
            }
        }
        #endregion

        #region ToolTipText

        /// <summary>
        /// Gets or sets the ToolTip text for this command.
        /// </summary>
        [Description("Gets or sets the ToolTip text for this command.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            get
            {
                // Tooltip text. The bar cell writes it as title only when the bar's AwakeStyles is
                // true; popup rows write it whenever it is non-empty.
                string value = (string)ViewState["ToolTipText"];
                if (!string.IsNullOrEmpty(value))
                {
                    return value;
                }

                return string.Empty;
            }
            set
            {

                if (string.IsNullOrEmpty(value))
                {
                    ViewState["ToolTipText"] = null;
                }
                else
                {
                    ViewState["ToolTipText"] = value;
                }


            }
        }

        #endregion

        #region Visible

        [Description("Gets or sets a value indicating whether the command is visible or hidden.")]
        [DefaultValue(InheritableBoolean.True)]
        public InheritableBoolean Visible
        {
            get
            {
                // Any stored value is returned as is. No entry reads as InheritableBoolean.True.
                object value = ViewState["Visible"];
                if (!(value == null))
                {
                    return (InheritableBoolean)value;
                }

                return InheritableBoolean.True;
            }
            set
            {
                // Assigning the current value stores nothing.
                if (value != this.Visible)
                {
                    // Default and True are both stored as null, exactly as with Enabled.
                    if (value == InheritableBoolean.Default || value == InheritableBoolean.True)
                    {
                        ViewState["Visible"] = null;
                    }
                    else
                    {
                        ViewState["Visible"] = value;
                    }

                }
            }
        }

        /// <summary>
        /// Effective visibility: False and True decide at once. Any other stored value defers to
        /// the parent command's GetVisible. A command outside a collection, or one without a parent
        /// command, counts as visible.
        /// </summary>
        internal bool GetVisible()
        {
            if (this.Visible == InheritableBoolean.False)
            {
                return false;
            }
            if (this.Visible == InheritableBoolean.True)
            {
                return true;
            }

            if (this.mCommandCollection == null || this.mCommandCollection.GetCollectionOwner() == null)
                return true;

            return this.mCommandCollection.GetCollectionOwner().GetVisible();
        }

        /// <summary>
        /// Two-valued view of Visible: false only for InheritableBoolean.False. GetCommandFilter
        /// sends this value to the client.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool IsVisible
        {
            get
            {
                if (this.Visible == InheritableBoolean.False)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value != this.IsVisible)
                {
                    if (value == false)
                    {
                        this.Visible = InheritableBoolean.False;
                    }
                    else
                    {
                        this.Visible = InheritableBoolean.True;
                    }
                }
            }
        }
        #endregion

        #region Width

        /// <summary>
        /// Raw width with no default: Unit.Empty when never set, unlike Width, which reports 100px.
        /// RenderCommand uses this for menu bars, so their commands get no width unless one was
        /// set.
        /// </summary>
        internal Unit _GetWidth()
        {
            object value = ViewState["Width"];
            if (value != null)
            {
                return (Unit)value;
            }
            else
            {
                return System.Web.UI.WebControls.Unit.Empty;
            }
        }

        [Description("Gets or sets the width of this command.")]
        [DefaultValue(typeof(Unit), "100px")]
        public Unit Width
        {
            get
            {
                object value = ViewState["Width"];
                if (value != null)
                {
                    return (Unit)value;
                }
                else
                {
                    return Unit.Pixel(100);
                }
            }
            set
            {
                // Storing 100px as null makes Width = Unit.Pixel(100) the same as never setting
                // it. A menu-bar command with that width therefore renders with no width at all.
                if (value != this.Width)
                {
                    if (value == Unit.Pixel(100))
                    {
                        ViewState["Width"] = null;
                    }
                    else
                    {
                        ViewState["Width"] = value;
                    }
                }
            }
        }

        #endregion

        #region FormatStyle Keys

        /// <summary>
        /// Builds the ten comma-separated class strings that the client uses for each visual state.
        /// Each field is prefixed with "S" so that empty fields keep their positions: with nothing
        /// found the result is "S,S,S,S,S,S,S,S,S,S". Themed managers join the style-table class to
        /// a scheme class; unthemed managers use the table class, or the UIFormatStyle's CssClass
        /// when it HasStyle.
        /// </summary>
        internal string GetCommandKeys()
        {
            string normalStyle = string.Empty;
            string hotStyle = string.Empty;
            string pressedStyle = string.Empty;
            string selectedStyle = string.Empty;
            string dropDownStyle = string.Empty;
            string imageArea = string.Empty;

            // GetStyleIndex may return null, so every branch checks css before reading First or
            // Second.
            Pair css = this.GetStyleIndex("CurrentStyle");
            // The themed value always starts from the scheme class, with the table class prepended
            // and a space between when an entry exists. For example, table "a" and scheme "b" give
            // "a b".
            if (GetCommandManager().IsStandard())
            {
                normalStyle = string.Empty;
                if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                {
                    normalStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuBarItem);
                }
                else
                {
                    normalStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.ToolBarItem);
                }

                if (css != null)
                {
                    normalStyle = string.Concat(css.First as string, " ", normalStyle);
                }
            }
            else if (css != null)
            {
                normalStyle = css.First as string;
                // The format style's own CssClass overrides the table's class name only when the
                // style actually holds settings.
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    normalStyle = ((UIFormatStyle)css.Second).CssClass;
                }
            }

            css = this.GetStyleIndex("HotStyle");
            if (GetCommandManager().IsStandard())
            {
                hotStyle = string.Empty;
                if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                {
                    hotStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuBarHotItem);
                }
                else
                {
                    hotStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.ToolBarHotItem);
                }

                if (css != null)
                {
                    hotStyle = string.Concat(css.First as string, " ", hotStyle);
                }
            }
            else if (css != null)
            {
                hotStyle = css.First as string;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    hotStyle = ((UIFormatStyle)css.Second).CssClass;
                }
            }

            // Pressed follows the same menu-bar versus toolbar choice as normal and hot.
            css = this.GetStyleIndex("PressedStyle");
            if (GetCommandManager().IsStandard())
            {
                if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                {
                    pressedStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuBarPressedItem);
                }
                else
                {
                    pressedStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.ToolBarPressedItem);
                }

                if (css != null)
                {
                    pressedStyle = string.Concat(css.First as string, " ", pressedStyle);
                }
            }
            else if (css != null)
            {
                pressedStyle = css.First as string;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    pressedStyle = ((UIFormatStyle)css.Second).CssClass;
                }
            }

            // Selected uses the ToolBarSelectedItem scheme element whatever the bar type.
            css = this.GetStyleIndex("SelectedStyle");
            if (GetCommandManager().IsStandard())
            {
                selectedStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.ToolBarSelectedItem);
                if (css != null)
                {
                    selectedStyle = string.Concat(css.First as string, " ", selectedStyle);
                }
            }
            else if (css != null)
            {
                selectedStyle = (string)css.First;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    selectedStyle = ((UIFormatStyle)css.Second).CssClass;
                }
            }


            // Drop-down area class, from the "DropDownArea" table entry and the MenuItemDropDown
            // scheme element.
            css = this.GetStyleIndex("DropDownArea");
            if (GetCommandManager().IsStandard())
            {
                dropDownStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuItemDropDown);
                if (css != null)
                {
                    dropDownStyle = string.Concat(css.First as string, " ", dropDownStyle);
                }
            }
            else if (css != null)
            {
                dropDownStyle = css.First as string;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    dropDownStyle = (css.Second as UIFormatStyle).CssClass;
                }
            }


            string borderStyle = string.Empty;
            // Border and hot border use the MenuItem and MenuItemHot scheme elements.
            css = this.GetStyleIndex("Border");
            if (GetCommandManager().IsStandard())
            {
                borderStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuItem);
                if (css != null)
                {
                    borderStyle = string.Concat(css.First as string, " ", borderStyle);
                }
            }
            else if (css != null)
            {
                borderStyle = css.First as string;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    borderStyle = (css.Second as UIFormatStyle).CssClass;
                }
            }

            string hotBorderStyle = string.Empty;
            css = this.GetStyleIndex("HotBorder");
            if (GetCommandManager().IsStandard())
            {
                hotBorderStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuItemHot);
                if (css != null)
                {
                    hotBorderStyle = string.Concat(css.First as string, " ", hotBorderStyle);
                }
            }
            else if (css != null)
            {
                hotBorderStyle = css.First as string;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    hotBorderStyle = (css.Second as UIFormatStyle).CssClass;
                }
            }

            string pressedImageAreaStyle = string.Empty;

            // Reads the "PressedStyle" table entry again, this time paired with
            // MenuBarToolBarPressedItem on non-menu bars, for the eighth field.
            css = this.GetStyleIndex("PressedStyle");
            if (GetCommandManager().IsStandard())
            {
                if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                {
                    pressedImageAreaStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuBarPressedItem);
                }
                else
                {
                    pressedImageAreaStyle = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuBarToolBarPressedItem);
                }

                if (css != null)
                {
                    pressedImageAreaStyle = string.Concat(css.First as string, " ", pressedImageAreaStyle);
                }

            }
            else if (css != null)
            {
                pressedImageAreaStyle = css.First as string;
                if ((css.Second as UIFormatStyle).HasStyle())
                {
                    pressedImageAreaStyle = (css.Second as UIFormatStyle).CssClass;
                }
            }

            // The image-area field is filled only for themed commands that have children. Unthemed
            // commands always leave it empty.
            if (this.HasCommands())
            {
                css = this.GetStyleIndex("ImageArea");
                if (GetCommandManager().IsStandard())
                {
                    imageArea = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuItemImageArea);
                    if (css != null)
                    {
                        imageArea = string.Concat(css.First as string, " ", imageArea);
                    }
                }
            }


            string pressedImageArea = string.Empty;

            // The pressed image-area class comes only from the scheme, with no style-table entry,
            // and only for themed commands with children.
            if (this.HasCommands() && GetCommandManager().IsStandard())
            {
                pressedImageArea = this.GetCommandManager().GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.MenuItemImageAreaPressed);
            }

            // Field order is fixed: normal, hot, pressed, selected, drop-down, border, hot border,
            // pressed image area, image area, pressed image area (scheme). GetCommandFilter embeds
            // this string inside single quotes.
            return string.Format("S{0},S{1},S{2},S{3},S{4},S{5},S{6},S{7},S{8},S{9}",
                normalStyle,
                hotStyle,
                pressedStyle,
                selectedStyle,
                dropDownStyle,
                borderStyle,
                hotBorderStyle,
                pressedImageAreaStyle,
                imageArea,
                pressedImageArea);
        }

        #endregion

        #region Command Manager

        /// <summary>
        /// Goes through mCommandCollection without a null check, so this requires the command to be
        /// in a collection.
        /// </summary>
        internal UICommandManager GetCommandManager()
        {
            return mCommandCollection.GetCommandManagerFromCollection();
        }

        #endregion

        #region GetCommandBar

        internal UICommandBar GetCommandBar()
        {
            // Callers treat null as meaning the command sits in another command's collection
            // rather than directly on a bar.
            return mCommandCollection.GetCommandBarOwner();
        }

        #endregion

        #region GetUICommandOwner

        /// <summary>
        /// The parent command, read from the collection owner. Callers expect it to be non-null
        /// whenever GetCommandBar is null.
        /// </summary>
        internal UICommand GetCommandOwner()
        {
            return mCommandCollection.GetCollectionOwner();
        }

        #endregion

        #region GetCommandManagerFromCommand

        /// <summary>
        /// Walks up parent commands until one sits on a bar and returns that bar's manager. It
        /// returns null only when neither a bar nor a parent is found, and the URL helpers absorb
        /// the resulting exception.
        /// </summary>
        internal UICommandManager GetCommandManagerFromCommand()
        {
            if (this.GetCommandBar() != null)
            {
                return this.GetCommandBar().CommandManager;
            }

            if (this.GetCommandOwner() != null)
            {
                return this.GetCommandOwner().GetCommandManagerFromCommand();
            }

            return null;
        }

        #endregion

        #region GetAwakeStyles

        /// <summary>
        /// Needs a bar. It is called only from RenderCommand, which runs only for commands on a
        /// bar.
        /// </summary>
        private bool GetAwakeStyles()
        {
            return this.GetCommandBar().AwakeStyles();
        }
        #endregion

        #region GetCommandUIID

        /// <summary>
        /// HTML id scheme. A bar command gives "SG" + manager ClientID + "G" + bar index + "S" +
        /// Index, for example "SGcmG0S3". Its child at index 1 nests that id: "SGSGcmG0S3S1".
        /// </summary>
        internal string GetCommandUIID()
        {
            string itemID = string.Empty;
            if (this.GetCommandBar() != null)
            {

                itemID = string.Format("SG{0}G{1}S{2}", this.GetCommandBar().CommandManager.ClientID, this.GetCommandBar().Index, this.Index);
            }
            else
            {
                itemID = string.Format("SG{0}S{1}", this.GetCommandOwner().GetCommandUIID(), this.Index);
            }
            return itemID;
        }

        #endregion

        #region WillRender

        /// <summary>
        /// True only for commands placed directly on a bar. Nested commands render inside their
        /// parent's popup instead.
        /// </summary>
        internal bool WillRender()
        {
            if (this.GetCommandBar() != null)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Styles

        /// <summary>
        /// Looks up a Pair in the manager's m_CommandClasseIDPairs, most specific key first: per command on the
        /// bar, then per bar, then by UIID. For "HotStyle", bar 0 and Index 2 the keys are
        /// "SGHotStyleG0S2", then "SGHotStyleG0", then "SGHotStyleG" + GetCommandUIID(). Callers
        /// read First as a class name and Second as a UIFormatStyle. With no key matching, the class
        /// is empty and the style holds no settings.
        /// </summary>
        private Pair GetStyleIndex(string value)
        {
            Pair result = null;
            string index = string.Empty;
            if (this.GetCommandBar() != null)
            {
                index = string.Format("SG{0}G{1}S{2}", value, this.GetCommandBar().Index, Index);
                result = (Pair)GetCommandManager().m_CommandClasseIDPairs[index];
                if (result == null)
                {
                    index = string.Format("SG{0}G{1}", value, this.GetCommandBar().Index);
                    result = (Pair)GetCommandManager().m_CommandClasseIDPairs[index];
                }
            }

            // Nested commands have no bar, so they reach only this UIID-based key.
            if (result == null)
            {
                index = string.Format("SG{0}G{1}", value, GetCommandUIID());
                result = (Pair)GetCommandManager().m_CommandClasseIDPairs[index];
            }
            // A style the manager's table holds no entry for renders with no class and an empty style.
            return result ?? new Pair(string.Empty, new UIFormatStyle());
        }
        #endregion

        #region InitializeCommandTemplates

        /// <summary>
        /// Must run before rendering. A Custom command gets a new UICommandContainer holding its
        /// instantiated template, added to the manager's Controls so it takes part in the control
        /// tree, and RenderCommand and RenderPopupMenu later render that container.
        /// </summary>
        internal void InitializeCommandTemplates()
        {
            if (this.CommandType == CommandType.Custom)
            {
                // A template object from markup or code wins. Layout text is turned into a
                // template only when none exists.
                if (mCommandTemplate == null && commandTemplateText.Length > 0)
                {
                    mCommandTemplate = GetCommandManager().CreateTemplate(commandTemplateText);
                }

                if (mCommandTemplate != null)
                {
                    mCommandContainer = new UICommandContainer(this);
                    mCommandTemplate.InstantiateIn(mCommandContainer);
                    GetCommandManager().Controls.Add(mCommandContainer);
                }
            }

            // Recurses into the children, so one call on a top-level command prepares its whole
            // submenu tree.
            if (mCommands != null && mCommands.Count > 0)
            {
                foreach (UICommand command in mCommands)
                {
                    command.InitializeCommandTemplates();
                }
            }
        }

        #endregion

        #region OnCommandTemplateChanged

        internal void OnCommandTemplateChanged()
        {
            // Skipped during deserialization, when no manager is reachable, for non-Custom
            // commands, and when the template was cleared to null.
            if (!mInitializing && mCommandCollection != null && GetCommandManager() != null && this.CommandType == CommandType.Custom && CommandTemplate != null)
            {
                GetCommandManager().ReCreateControls();
            }
        }

        #endregion

        #region Render

        /// <summary>
        /// Writes the command as one td on its bar. Attributes and styles queued before
        /// RenderBeginTag land on the next tag opened, so everything up to the td is collected
        /// first. Requires GetCommandBar to be non-null, since it is dereferenced at once.
        /// </summary>
        internal void RenderCommand(HtmlTextWriter writer)
        {
            Unit swidth = Unit.Empty;
            bool isToolStrip = this.GetCommandBar().CommandBarType == CommandBarType.ToolBar;

            // Separators get a fixed 6px width attribute and skip all width handling.
            if (CommandType == CommandType.Separator)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(6).ToString());
            }
            else
            {
                Unit width = Unit.Empty;

                // Toolbars use Width, which reports 100px by default. Other bar types use
                // _GetWidth, so they get a width only when one was set.
                if (isToolStrip)
                {
                    width = Width;
                }
                else
                {
                    width = _GetWidth();
                }

                if (!width.IsEmpty)
                {
                    // A pixel-width toolbar command with children narrows its inner span by 15px
                    // to leave room for the drop-down indicator. For example, 120px gives an inner
                    // span of 105px.
                    if (isToolStrip && mCommands != null && mCommands.Count > 0 && width.Type == UnitType.Pixel)
                    {
                        swidth = System.Web.UI.WebControls.Unit.Parse(string.Format("{0}px", width.Value - 15));
                    }

                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, width.ToString());
                }
            }

            if (CommandType != CommandType.Separator)
            {
                Pair css = null;
                Janus.Web.UI.Internal.CommandsBarSchemeElement elementStyle;
                // Checked commands use the selected style and the ToolBarSelectedItem scheme
                // element. Otherwise the style is "DisabledStyle" or "CurrentStyle", and the
                // element depends on the bar type.
                if (!Checked)
                {
                    if (!IsEnabled)
                    {
                        css = this.GetStyleIndex("DisabledStyle");
                    }
                    else
                    {
                        css = this.GetStyleIndex("CurrentStyle");
                    }

                    if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                    {
                        elementStyle = Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuBarItem;
                    }
                    else
                    {
                        elementStyle = Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarItem;
                    }
                }
                else
                {
                    css = this.GetStyleIndex("SelectedStyle");
                    elementStyle = Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarSelectedItem;
                }

                if (GetCommandManager().IsStandard() || GetCommandManager().IsOffice2k7())
                {
                    if (GetCommandManager().IsOffice2k7())
                    {
                        // Office2k7 managers copy the scheme element onto the table's
                        // UIFormatStyle and render it as inline attributes. This needs a
                        // style-table entry to exist.
                        UIFormatStyle style = (UIFormatStyle)css.Second;
                        GetCommandManager().GetSchemeManager().ApplySchemeStyle(style, elementStyle);
                        style.AddAttributesToRender(writer);
                    }
                    else
                    {
                        // Themed managers join the table class name and the scheme class into one
                        // class attribute.
                        string className = (string)css.First;
                        className = string.Concat(className, " ", GetCommandManager().GetSchemeManager().GetSchemeValue(elementStyle));
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, className);
                    }
                }
                else
                {
                    // Unthemed: the style's CssClass when it holds settings, otherwise the table
                    // class name. When UsesDBRInheritableClass is true, the style's inline
                    // attributes are rendered instead.
                    UIFormatStyle style = (UIFormatStyle)css.Second;
                    if (style.HasStyle())
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, style.CssClass);
                    }
                    else if (!GetCommandManager().UsesDBRInheritableClass())
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, css.First.ToString());
                    }
                    else
                    {
                        style.AddAttributesToRender(writer);
                    }
                }

                writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");

                // A disabled command also gets the HTML disabled attribute, in addition to
                // whichever disabled style was chosen above.
                if (!IsEnabled)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                }
            }

            // The tooltip goes on the td only when the bar's AwakeStyles returns true.
            if (this.GetAwakeStyles() && ToolTipText.Length > 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTipText);
            }

            if (this.CommandType != CommandType.Separator)
            {
                // Mouse script hooks are written only for clients that support up-level scripts.
                // Separators never get them.
                if (JanusClient.SupportsUpLevelScripts(GetCommandManager()))
                {
                    // Render mouse events support 
                    string mouseOutStyle = string.Empty;
                    string mouseOverStyle = string.Empty;
                    Pair css;

                    css = this.GetStyleIndex("CurrentStyle");
                    mouseOutStyle = (string)css.First;
                    if (GetCommandManager().IsStandard())
                    {
                        if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                        {
                            mouseOutStyle = string.Concat(mouseOutStyle, " ", GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuBarItem));
                        }
                        else
                        {
                            mouseOutStyle = string.Concat(mouseOutStyle, " ", GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarItem));
                        }
                    }
                    else if ((css.Second as UIFormatStyle).HasStyle())
                    {
                        mouseOutStyle = (css.Second as UIFormatStyle).CssClass;
                    }

                    css = this.GetStyleIndex("HotStyle");
                    mouseOverStyle = (string)css.First;
                    if (GetCommandManager().IsStandard())
                    {
                        if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                        {
                            mouseOverStyle = string.Concat(mouseOverStyle, " ", GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuBarHotItem));
                        }
                        else
                        {
                            mouseOverStyle = string.Concat(mouseOverStyle, " ", GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarHotItem));
                        }
                    }
                    else if ((css.Second as UIFormatStyle).HasStyle())
                    {
                        mouseOverStyle = (css.Second as UIFormatStyle).CssClass;
                    }

                    // Commands with children, and every command on a menu bar, get the submenu
                    // handler set; plain toolbar buttons get the other set. Each handler addresses
                    // its client object as ClientID.GetCommandBars()[bar index].Commands[Index],
                    // so the client arrays must follow the server collection order.
                    if (mCommands != null && mCommands.Count > 0 || (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu))
                    {
                        writer.AddAttribute("onmouseout", string.Format("if(_uic_bC) {{_uic_A(0);_uic_zB({0}.GetCommandBars()[{1}].Commands[{2}],false);}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index));
                    }
                    else
                    {
                        writer.AddAttribute("onmouseout", string.Format("if(_uic_bC) {{_uic_zA({0}.GetCommandBars()[{1}].Commands[{2}],false);}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index));
                    }

                    if (mCommands != null && mCommands.Count > 0 || (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu))
                    {
                        writer.AddAttribute("onmouseover", string.Format("if(_uic_bC) {{_uic_B({0}.GetCommandBars()[{1}].Commands[{2}],true);}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index));
                    }
                    else
                    {
                        writer.AddAttribute("onmouseover", string.Format("if(_uic_bC) {{_uic_AA({0}.GetCommandBars()[{1}].Commands[{2}],true);}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index));
                    }

                    if (mCommands != null && mCommands.Count > 0 || (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu))
                    {
                        // The third argument tells the client whether this command uses submenu
                        // behaviour. The fourth is the literal true or false from SupportsIE50.
                        writer.AddAttribute("onmousedown", string.Format("if(_uic_bC) {{_uic_zy({0}.GetCommandBars()[{1}].Commands[{2}],true,{3});}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index, Janus.Web.Common.JanusClient.SupportsIE50(GetCommandManager()) ? "true" : "false"));
                    }
                    else
                    {
                        writer.AddAttribute("onmousedown", string.Format("if(_uic_bC) {{_uic_zy({0}.GetCommandBars()[{1}].Commands[{2}],false,{3});}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index, Janus.Web.Common.JanusClient.SupportsIE50(GetCommandManager()) ? "true" : "false"));
                    }

                    // Mouse-up is the same for every non-separator command.
                    writer.AddAttribute("onmouseup", string.Format("if(_uic_bC) {{_uic_w({0}.GetCommandBars()[{1}].Commands[{2}],true,{3});}}return false;", GetCommandManager().ClientID, this.GetCommandBar().Index, Index, Janus.Web.Common.JanusClient.SupportsIE50(GetCommandManager()) ? "true" : "false"));
                }
            }
            else
            {
                UIFormatStyle separatorStyle = new UIFormatStyle();
                // Separators: themed managers use the scheme class, Office2k7 managers apply the
                // scheme element inline, and the rest draw toolbar.separator.gif repeated across
                // the cell.
                if (GetCommandManager().IsStandard() || GetCommandManager().IsOffice2k7())
                {
                    if (GetCommandManager().IsStandard())
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarSeparator));
                    }
                    else
                    {
                        GetCommandManager().GetSchemeManager().ApplySchemeStyle(separatorStyle, Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarSeparator);
                        separatorStyle.AddAttributesToRender(writer);
                    }
                }
                else
                {
                    separatorStyle.BackgroundImage = GetCommandManager().GetResourceUrl("toolbar.separator.gif");
                    separatorStyle.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
                    separatorStyle.BackgroundRepeat = "repeat-x";
                    separatorStyle.SetStyleAttribute("background-position", "center");
                    separatorStyle.Padding = "0px 3px 0px 4px";
                    separatorStyle.VerticalAlign = "middle";
                    separatorStyle.AddAttributesToRender(writer);
                }
            }

            // An align attribute is written only when Align differs from "left".
            if (this.CommandType != CommandType.Separator && string.Compare(Align, "left", true, CultureInfo.InvariantCulture) != 0)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Align, Align);
            }

            // The td id is GetCommandUIID, the same scheme used for the image cells of popup rows.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, GetCommandUIID());
            writer.RenderBeginTag(HtmlTextWriterTag.Td);

            if (this.CommandType != CommandType.Separator)
            {
                // Unthemed managers clip the inner span to the cell and keep it on one line.
                if (!this.GetCommandManagerFromCommand().IsStandard())
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");

                    // The ellipsis is added only when the manager does not use an image area.
                    if (!this.GetCommandManagerFromCommand().UseImageArea())
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "ellipsis");
                    }

                    writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
                }

                if (this.GetCommandManagerFromCommand().IsStandard())
                {
                    if (this.GetCommandBar() != null && this.GetCommandBar().CommandBarType == CommandBarType.Menu)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, GetCommandBar().CommandManager.GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuBarItemInnerSpan));
                    }
                    else
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, GetCommandBar().CommandManager.GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.ToolBarItemInnerSpan));
                    }
                }
                // swidth is set only in the toolbar-with-children case above.
                if (!swidth.IsEmpty)
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, swidth.ToString());
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Span);

                // A non-empty resolved URL wraps the content in an anchor, with target added only
                // when Target is set.
                if (!string.IsNullOrEmpty(GetNavigateUrl()))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Href, GetNavigateUrl());
                    if (!string.IsNullOrEmpty(Target))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Target, Target);
                    }
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }

                // A Custom command with a template renders its container instead of image and
                // text. Exceptions from that rendering are swallowed, so anything already written
                // stays in the output.
                if (CommandType == CommandType.Custom && mCommandTemplate != null)
                {
                    try
                    {
                        mCommandContainer.RenderControl(writer);
                    }
                    catch
                    {
                    }
                }
                else
                {
                    if (GetCommandStyle() == CommandStyle.Image || GetCommandStyle() == CommandStyle.TextImage)
                    {
                        string imageUrl = GetImage();
                        // A disabled command switches to DisabledImage. If DisabledImage is empty,
                        // no img is written at all, even when Image is set.
                        if (!IsEnabled)
                        {
                            imageUrl = GetDisabledImage();
                        }

                        // Each image is followed by a non-breaking space that separates it from
                        // the text.
                        if (!string.IsNullOrEmpty(imageUrl))
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                            writer.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl);
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                            writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                            writer.RenderBeginTag(HtmlTextWriterTag.Img);
                            writer.RenderEndTag();
                            writer.Write("&nbsp;");
                        }
                    }
                    // TextImage passes both this test and the image test above, so the image is
                    // written first and then the text.
                    if (GetCommandStyle() == CommandStyle.Text || GetCommandStyle() == CommandStyle.TextImage)
                    {
                        writer.Write(Text);
                    }
                }

                if (!string.IsNullOrEmpty(NavigateUrl))
                {
                    writer.RenderEndTag();
                }

                // Closes the inner span opened for content.
                writer.RenderEndTag();

                // Toolbar commands with children get a trailing span holding
                // Ribbon.ExpandIndicator.gif, which is the space the 15px reduction left free.
                if (isToolStrip && mCommands != null && mCommands.Count > 0)
                {
                    if (this.GetCommandManagerFromCommand().IsStandard())
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuBarDropDownIndicator));
                    }
                    else
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 4px 0px 4px");
                    }

                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, GetCommandManager().GetResourceUrl("Ribbon.ExpandIndicator.gif"));
                    writer.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                    writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }
            }

            // Closes the command's td.
            writer.RenderEndTag();
        }
        /// <summary>
        /// Writes nothing for nested commands; they appear only inside their parent's popup.
        /// </summary>
        internal void RenderCommandContainer(HtmlTextWriter writer)
        {
            if (this.GetCommandBar() != null)
            {
                this.RenderCommand(writer);
            }
        }
        /// <summary>
        /// Writes the hidden submenu for a command with children: a div with id and name set to
        /// CommandKey, then a table with one row per child. Nothing is written when there are no
        /// children.
        /// </summary>
        internal void RenderPopupMenu(HtmlTextWriter writer)
        {
            if (mCommands != null && mCommands.Count > 0)
            {
                // The div starts out hidden through both display and visibility.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                writer.AddAttribute(HtmlTextWriterAttribute.Id, this.CommandKey);
                writer.AddAttribute(HtmlTextWriterAttribute.Name, this.CommandKey);

                // popupMenuClass styles the image-area cells of the rows. dropDownClass styles the
                // div here and is later reused for the Border entry.
                Pair popupMenuClass = this.GetStyleIndex("ImageArea");
                Pair dropDownClass = this.GetStyleIndex("DropDownArea");

                // Themed: the scheme class, with the table's "DropDownArea" class prepended when
                // present. Unthemed: the style's CssClass, or the table class when the style holds
                // no settings.
                if (this.GetCommandManager().IsStandard())
                {
                    string popupMenuClassName = this.GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuItemDropDown);

                    if (dropDownClass != null)
                    {
                        popupMenuClassName = string.Concat((string)dropDownClass.First, " ", popupMenuClassName);
                    }
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, popupMenuClassName);

                }
                else if (dropDownClass != null)
                {
                    string dropDownClassName = string.Empty;
                    UIFormatStyle style = dropDownClass.Second as UIFormatStyle;
                    if (style.HasStyle())
                    {
                        dropDownClassName = style.CssClass;
                    }
                    else
                    {
                        dropDownClassName = dropDownClass.First as string;
                    }

                    writer.AddAttribute(HtmlTextWriterAttribute.Class, dropDownClassName);
                    // Only the unthemed branch positions the div absolutely and gives it a
                    // z-index.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                    writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "2147473647");
                }

                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 2px 2px 2px");
                writer.RenderBeginTag(HtmlTextWriterTag.Div);

                // The cellpadding, cellspacing and padding queued here land on the table opened at
                // 1910.
                writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "3px 3px 3px 3px");


                writer.RenderBeginTag(HtmlTextWriterTag.Table);

                // From here on, dropDownClass holds the "Border" entry used for each visible row's
                // class.
                dropDownClass = this.GetStyleIndex("Border");
                UICommandManager manager = this.GetCommandManager();

                foreach (UICommand command in Commands)
                {
                    // Hidden children still get one invisible placeholder row, so the row count
                    // always equals the child count.
                    if (!command.GetVisible())
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                        writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                        writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());

                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.Write("&nbsp;");
                        writer.RenderEndTag();

                        writer.RenderEndTag();

                        continue;
                    }

                    // The disabled attribute is queued onto the row opened next.
                    if (!command.IsEnabled)
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                    }

                    // Start a new Row
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                    // Separator rows get a 3px height and table-row display. Themed managers give
                    // normal rows the MenuItem scheme class, prefixed by the Border class when
                    // present.
                    if (command.CommandType == CommandType.Separator)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(3).ToString());
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
                        writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "table-row");
                    }
                    else if (manager.IsStandard())
                    {
                        string classname = GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuItem);
                        if (dropDownClass != null)
                        {
                            classname = string.Concat(dropDownClass.First as string, " ", classname);
                        }
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, classname);
                    }
                    else if (dropDownClass != null)
                    {
                        string dropDownClassName = string.Empty;
                        UIFormatStyle style = dropDownClass.Second as UIFormatStyle;
                        if (style.HasStyle())
                        {
                            dropDownClassName = style.CssClass;
                        }
                        else
                        {
                            dropDownClassName = dropDownClass.First as string;
                        }

                        writer.AddAttribute(HtmlTextWriterAttribute.Class, dropDownClassName);
                    }

                    // A non-empty tooltip goes on the row's cell.
                    if (!string.IsNullOrEmpty(command.ToolTipText))
                    {
                        writer.AddAttribute(HtmlTextWriterAttribute.Title, command.ToolTipText);
                    }

                    writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);

                    // Each visible row holds an inner table whose single row has three cells:
                    // image area, text, and submenu arrow.
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                    writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

                    if (command.CommandType == CommandType.Separator)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(3).ToString());
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                    }

                    // Themed inner tables get 2px padding except for clients reported by
                    // SupportsIE50.
                    if (GetCommandManager().IsStandard() && !Janus.Web.Common.JanusClient.SupportsIE50(GetCommandManager()))
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 2px 2px 2px");
                    }

                    writer.RenderBeginTag(HtmlTextWriterTag.Table);

                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);

                    // A themed separator is an image-area cell plus a MenuItemSeparator cell
                    // spanning two columns. An unthemed separator is a single cell spanning all
                    // three columns with ead.menu.separator.gif as its background.
                    if (command.CommandType == CommandType.Separator)
                    {
                        if (GetCommandManager().IsStandard())
                        {
                            string imageAreaClass = GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuItemImageArea);
                            if (popupMenuClass != null)
                            {
                                imageAreaClass = string.Concat(popupMenuClass.First as string, " ", imageAreaClass);
                            }
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, imageAreaClass);
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(1).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, Unit.Point(1).ToString());
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            writer.Write("&nbsp;");
                            writer.RenderEndTag();

                            writer.AddAttribute(HtmlTextWriterAttribute.Class, GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuItemSeparator));
                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "2");
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            writer.RenderBeginTag(HtmlTextWriterTag.Div);
                            writer.Write("&nbsp;");
                            writer.RenderEndTag();
                            writer.RenderEndTag();
                        }
                        else
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Colspan, "3");
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(3).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 4px 0px 4px");

                            UIFormatStyle style = new UIFormatStyle();
                            style.BackgroundImage = GetCommandManager().GetResourceUrl("ead.menu.separator.gif");
                            style.BackgroundRepeat = "repeat-x";
                            style.SetStyleAttribute("background-position", "center");
                            style.Padding = "0px 3px 0px 4px";
                            style.VerticalAlign = "middle";
                            style.AddAttributesToRender(writer);
                            writer.RenderBeginTag(HtmlTextWriterTag.Td);
                            writer.RenderEndTag();
                        }
                    }
                    else
                    {
                        #region Image AREA

                        // Themed image-area cell: the scheme's image-area class, switched to the
                        // pressed variant for a checked ToggleButton, with the table's "ImageArea"
                        // class prepended when present.
                        if (GetCommandManager().IsStandard())
                        {
                            string imageAreaClass = GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuItemImageArea);

                            if (command.CommandType == CommandType.ToggleButton && command.Checked)
                            {
                                imageAreaClass = GetCommandManager().GetSchemeManager().GetSchemeValue(Janus.Web.UI.Internal.CommandsBarSchemeElement.MenuItemImageAreaPressed);
                            }


                            if (popupMenuClass != null)
                            {
                                imageAreaClass = string.Concat(popupMenuClass.First as string, " ", imageAreaClass);
                            }

                            writer.AddAttribute(HtmlTextWriterAttribute.Class, imageAreaClass);
                        }
                        else if (popupMenuClass != null)
                        {
                            string imageAreaClassName = string.Empty;
                            UIFormatStyle style = popupMenuClass.Second as UIFormatStyle;
                            if (style.HasStyle())
                            {
                                imageAreaClassName = style.CssClass;
                            }
                            else
                            {
                                imageAreaClassName = popupMenuClass.First as string;
                            }
                            writer.AddAttribute(HtmlTextWriterAttribute.Class, imageAreaClassName);
                        }

                        // The image cell carries the child's GetCommandUIID as its id.
                        writer.AddAttribute(HtmlTextWriterAttribute.Id, command.GetCommandUIID());

                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        // When the child has a URL, each of its three cells wraps its content in a
                        // full-size anchor to that URL.
                        if (!string.IsNullOrEmpty(command.GetNavigateUrl()))
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(0).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "table-cell");
                            writer.AddAttribute(HtmlTextWriterAttribute.Href, command.GetNavigateUrl());

                            if (!string.IsNullOrEmpty(command.Target))
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Target, command.Target);
                            }

                            // Non-Mozilla clients also get an onclick hook on each anchor.
                            if (!JanusClient.SupportsMozilla(GetCommandManager()))
                            {
                                writer.AddAttribute("onclick", "if(_uic_bC) return _uic_zH(window.event.srcElement);return true;");
                            }

                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                        }

                        // A ToggleButton without an image shows Slash.gif as its check mark. When
                        // unchecked, the mark stays in place but is hidden, so the row keeps its
                        // layout.
                        if (command.CommandType == CommandType.ToggleButton && !command.HasImage())
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
                            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                            writer.AddAttribute(HtmlTextWriterAttribute.Src, GetCommandManager().GetResourceUrl("Slash.gif"));
                            if (!command.Checked)
                            {
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.Img);
                            writer.RenderEndTag();
                        }
                        else if (command.HasImage())
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
                            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                            writer.AddAttribute(HtmlTextWriterAttribute.Src, command.GetImage());
                            writer.RenderBeginTag(HtmlTextWriterTag.Img);
                            writer.RenderEndTag();
                        }
                        else
                        {
                            writer.Write("&nbsp;");
                        }

                        if (!string.IsNullOrEmpty(command.GetNavigateUrl()))
                        {
                            writer.RenderEndTag();
                        }

                        writer.RenderEndTag();

                        #endregion

                        // The text cell does not wrap.
                        writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);

                        if (!string.IsNullOrEmpty(command.GetNavigateUrl()))
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Href, command.GetNavigateUrl());
                            if (!string.IsNullOrEmpty(command.Target))
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Target, command.Target);
                            }
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "table-cell");

                            if (!JanusClient.SupportsMozilla(GetCommandManager()))
                            {
                                writer.AddAttribute("onclick", "if(_uic_bC) return _uic_zH(window.event.srcElement);return true;");
                            }

                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                        }
                        // A Custom child renders its container when one was created, swallowing
                        // exceptions. Every other child writes its Text.
                        if (command.CommandType == CommandType.Custom && command.CommandTemplate != null)
                        {
                            try
                            {
                                if (command.mCommandContainer != null)
                                {
                                    command.mCommandContainer.RenderControl(writer);
                                }
                            }
                            catch
                            {

                            }
                        }
                        else
                        {
                            writer.Write(command.Text);
                        }
                        if (!string.IsNullOrEmpty(command.NavigateUrl))
                        {
                            writer.RenderEndTag();
                        }
                        writer.RenderEndTag();

                        // Children with their own submenu get a 15px arrow cell. The others get a
                        // zero-width cell holding a non-breaking space.
                        if (command.HasCommands())
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, Unit.Pixel(1).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
                            writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(0).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(15).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
                        }
                        else
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(0).ToString());
                        }

                        writer.RenderBeginTag(HtmlTextWriterTag.Td);

                        if (!string.IsNullOrEmpty(command.GetNavigateUrl()))
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "table-cell");
                            writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(0).ToString());
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                            writer.AddAttribute(HtmlTextWriterAttribute.Href, command.GetNavigateUrl());

                            if (!string.IsNullOrEmpty(command.Target))
                            {
                                writer.AddAttribute(HtmlTextWriterAttribute.Target, command.Target);
                            }

                            if (!JanusClient.SupportsMozilla(GetCommandManager()))
                            {
                                writer.AddAttribute("onclick", "if(_uic_bC) return _uic_zH(window.event.srcElement);return true;");
                            }
                            writer.RenderBeginTag(HtmlTextWriterTag.A);
                        }

                        if (!command.HasCommands())
                        {
                            writer.Write("&nbsp;");
                        }
                        else
                        {
                            writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
                            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                            // The arrow image URL comes from the manager found by walking up from
                            // this command, not from the child.
                            writer.AddAttribute(HtmlTextWriterAttribute.Src, GetCommandManagerFromCommand().GetResourceUrl("right_arrow_small.gif"));
                            writer.RenderBeginTag(HtmlTextWriterTag.Img);
                            writer.RenderEndTag();
                        }


                        if (!string.IsNullOrEmpty(command.GetNavigateUrl()))
                        {
                            writer.RenderEndTag();
                        }

                        writer.RenderEndTag();
                    }

                    // Closes, in order, the inner row, the inner table, the outer cell and the
                    // outer row of this child.
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }

                // Closes the popup table and then the div.
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }

        #endregion

        #region FilterValue

        /// <summary>
        /// Joins each command's GetCommandFilter with commas into the client expression
        /// "Array(a,b,...)". An empty collection gives the string literal "''". It calls
        /// GetCommandFilter, which calls back here for children, so the result nests as deeply as
        /// the submenus do.
        /// </summary>
        internal string GetCommandBarOwnerFilterValue(UICommandCollection commands)
        {
            string filterValue = string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (UICommand command in commands)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }

                sb.Append(command.GetCommandFilter());
            }

            filterValue = sb.ToString();

            if (string.IsNullOrEmpty(filterValue))
            {
                return "''";
            }
            else
            {
                return string.Format("Array({0})", filterValue);
            }


        }

        /// <summary>
        /// Builds one client array per command, in this order: key, enabled and visible as 1 or 0,
        /// image, hot image, Index, the GetCommandKeys string, numeric CommandType, checked as 1 or
        /// 0, numeric effective style, SelectedImage, UIID, HasCommands, and the nested child
        /// filter. The child filter is "''" when there are no children.
        /// </summary>
        internal string GetCommandFilter()
        {
            string commandFilter = "''";
            if (this.HasCommands())
            {
                commandFilter = this.GetCommandBarOwnerFilterValue(Commands);
            }

            return string.Format("Array(TK('{0}'),{1},{2},'{3}','{4}',{5},'{6}',{7},{8},{9},'{10}',TK('{11}'),{12},{13})",
                Key,
                this.IsEnabled ? "1" : "0",
                this.IsVisible ? "1" : "0",
                GetImage(),
                GetHotImage(),
                this.Index,
                GetCommandKeys(),
                (int)this.CommandType,
                this.Checked ? "1" : "0",
                (int)GetCommandStyle(),
                SelectedImage,
                GetCommandUIID(),
                HasCommands(),
                commandFilter);
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Explicit interface member. It finds the manager by walking up parents, so it works for
        /// nested commands too.
        /// </summary>
        UICommandManager ICommandManagerProvider.GetCommandManager()
        {
            return this.GetCommandManagerFromCommand();
        }

        /// <summary>
        /// Reports the command manager as this item's control, through mCommandCollection.
        /// </summary>
        WebControl IWebControlOwner.Control
        {
            get { return this.GetCommandManager(); }
        }

        // Written through the Windows layout classes: no element name is set for collections.
        string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            // A single command is written to a layout as one object, not as a collection.
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            // Supplies no identifier of its own.
            get { return null; }
        }


        /// <summary>
        /// Writes only values that differ from their defaults, so a plain command produces an
        /// almost empty entry. The checks match the defaults that ImplDeserialize restores.
        /// </summary>
        internal void ImplSerialize(JanusLayoutWriter writer)
        {
            if (string.Compare(Align, "left", true, CultureInfo.InvariantCulture) != 0)
            {
                writer.AddValue("Align", Align);
            }

            if (Checked)
            {
                writer.AddValue("Checked", Checked);
            }

            // Children are written whenever the collection exists, even if it is empty.
            if (mCommands != null)
            {
                writer.AddValue("Commands", mCommands);
            }

            if (this.CommandStyle != CommandStyle.Default)
            {
                writer.AddValue("CommandStyle", CommandStyle);
            }

            if (mCommandTemplate != null)
            {
                string templateText = string.Empty;

                // Template text can be saved only from a TemplateBuilder, which is what parsed
                // markup yields. It is HTML-encoded here and decoded by ImplDeserialize. Templates
                // of any other type are not saved.
                if (typeof(System.Web.UI.TemplateBuilder).IsAssignableFrom(mCommandTemplate.GetType()))
                {
                    templateText = System.Web.HttpUtility.HtmlEncode(((System.Web.UI.TemplateBuilder)mCommandTemplate).Text);
                }

                if (templateText.Length > 0)
                {
                    writer.AddValue("CommandTemplateText", templateText);
                }
            }


            if (CommandType != CommandType.Command)
            {
                writer.AddValue("CommandType", CommandType);
            }

            // The empty-string checks against "" match the getters, which never return null.
            if (Description != "")
            {
                writer.AddValue("Description", Description);
            }

            if (DisabledImage != "")
            {
                writer.AddValue("DisabledImage", DisabledImage);
            }

            if (Enabled != InheritableBoolean.True)
            {
                writer.AddValue("Enabled", Enabled);
            }

            if (HotImage != "")
            {
                writer.AddValue("HotImage", HotImage);
            }

            if (Image != "")
            {
                writer.AddValue("Image", Image);
            }

            if (Key != "")
            {
                writer.AddValue("Key", Key);
            }

            if (!string.IsNullOrEmpty(NavigateUrl))
            {
                writer.AddValue("NavigateUrl", NavigateUrl);
            }
            if (!string.IsNullOrEmpty(Target))
            {
                writer.AddValue("Target", Target);
            }


            // Popup settings and state styles are written only if they were ever created.
            if (mPopupSettings != null)
            {
                writer.AddValue("PopupSettings", mPopupSettings);
            }

            if (mStateStyles != null)
            {
                writer.AddValue("StateStyles", mStateStyles);
            }

            if (SelectedImage != "")
            {
                writer.AddValue("SelectedImage", SelectedImage);
            }


            if (TagString != "")
            {
                writer.AddValue("TagString", TagString);
            }

            if (Text != "")
            {
                writer.AddValue("Text", Text);
            }

            if (ToolTipText != "")
            {
                writer.AddValue("ToolTipText", ToolTipText);
            }

            if (Visible != InheritableBoolean.True)
            {
                writer.AddValue("Visible", Visible);
            }

            // A 100px width is omitted, which matches the null storage in the Width setter.
            if (Width != Unit.Pixel(100))
            {
                writer.AddValue("Width", Width);
            }

        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            this.ImplSerialize(writer);
        }

        /// <summary>
        /// Sets every property from the layout. A missing value resets to its default, so loading
        /// replaces the current state entirely. mInitializing is set around the whole load so
        /// template handling does not force a reinitialize midway.
        /// </summary>
        internal void ImplDeserialize(JanusLayoutReader reader)
        {
            mInitializing = true;
            this.Align = (string)JanusLayoutReader.GetPropertyValue(reader, "Align", typeof(string), "left");
            // Goes through the Checked setter, which may notify the manager if view-state tracking
            // flags are set.
            this.Checked = (bool)JanusLayoutReader.GetPropertyValue(reader, "Checked", typeof(bool), false);
            // Children are loaded into the lazily created collection. Without a "Commands" entry
            // the collection is dropped and will be recreated empty on next access.
            PropertyValue pv = reader["Commands"];
            if (pv != null)
            {
                pv.DeserializeObject(this.Commands);
            }
            else
                mCommands = null;
            this.CommandStyle = (CommandStyle)JanusLayoutReader.GetPropertyValue(reader, "CommandStyle", typeof(CommandStyle), Janus.Web.UI.CommandBars.CommandStyle.Default);
            pv = reader["CommandTemplateText"];
            if (pv != null)
            {
                // A failure reading or decoding the template text leaves the text empty rather
                // than ending the load. InitializeCommandTemplates builds the template from this
                // text later.
                try
                {
                    commandTemplateText = (string)JanusLayoutReader.GetPropertyValue(reader, "CommandTemplateText", typeof(string), string.Empty);
                    if (commandTemplateText != null && commandTemplateText.Length > 0)
                    {
                        commandTemplateText = System.Web.HttpUtility.HtmlDecode(this.commandTemplateText);
                    }
                }
                catch
                {
                    commandTemplateText = string.Empty;
                }
            }
            else
            {
                commandTemplateText = string.Empty;
            }
            this.CommandType = (CommandType)JanusLayoutReader.GetPropertyValue(reader, "CommandType", typeof(CommandType), Janus.Web.UI.CommandBars.CommandType.Command);
            this.Description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), string.Empty);
            this.DisabledImage = (string)JanusLayoutReader.GetPropertyValue(reader, "DisabledImage", typeof(string), string.Empty);
            this.Enabled = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Enabled", typeof(InheritableBoolean), InheritableBoolean.True);
            this.HotImage = (string)JanusLayoutReader.GetPropertyValue(reader, "HotImage", typeof(string), string.Empty);
            this.Image = (string)JanusLayoutReader.GetPropertyValue(reader, "Image", typeof(string), string.Empty);
            this.Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);
            this.NavigateUrl = (string)JanusLayoutReader.GetPropertyValue(reader, "NavigateUrl", typeof(string), string.Empty);
            this.Target = (string)JanusLayoutReader.GetPropertyValue(reader, "Target", typeof(string), string.Empty);
            // A missing entry drops the settings object, so the getter recreates it with defaults
            // on next access.
            pv = reader["PopupSettings"];
            if (pv != null)
            {
                pv.DeserializeObject(this.PopupSettings);
            }
            else
                mPopupSettings = null;

            // StateStyles follows the same drop-and-recreate rule as PopupSettings.
            pv = reader["StateStyles"];
            if (pv != null)
            {
                pv.DeserializeObject(this.StateStyles);
            }
            else
                mStateStyles = null;

            this.SelectedImage = (string)JanusLayoutReader.GetPropertyValue(reader, "SelectedImage", typeof(string), string.Empty);
            this.TagString = (string)JanusLayoutReader.GetPropertyValue(reader, "TagString", typeof(string), string.Empty);
            this.Text = (string)JanusLayoutReader.GetPropertyValue(reader, "Text", typeof(string), string.Empty);
            this.ToolTipText = (string)JanusLayoutReader.GetPropertyValue(reader, "ToolTipText", typeof(string), string.Empty);
            this.Visible = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Visible", typeof(InheritableBoolean), InheritableBoolean.True);
            this.Width = (Unit)JanusLayoutReader.GetPropertyValue(reader, "Width", typeof(Unit), Unit.Pixel(100));
            // mInitializing is cleared only on normal completion; an exception above leaves it
            // set.
            mInitializing = false;
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this.ImplDeserialize(reader);
        }

        #endregion

        #region IParserAccessor Members

        /// <summary>
        /// Receives nested markup objects from the page parser and routes each by type. A container
        /// contributes its template, a child UICommand is added through Commands, and parsed styles
        /// or popup settings replace the current ones and start tracking if tracking has begun.
        /// Objects of any other type are ignored.
        /// </summary>
        void IParserAccessor.AddParsedSubObject(object obj)
        {
            if (obj is UIStateStyles)
            {
                this.mStateStyles = (UIStateStyles)obj;
                if (mSubscribedToViewStateEvents)
                {
                    ((IStateManager)this.mStateStyles).TrackViewState();
                }
            }
            else if (obj is UICommandContainer)
            {
                // UICommandContainer is checked before ITemplate, so a container is unwrapped to
                // its template rather than treated as one.
                mCommandTemplate = ((UICommandContainer)obj).CommandTemplate;
            }
            else if (obj is ITemplate)
            {
                this.mCommandTemplate = (ITemplate)obj;
            }
            else if (obj is UICommand)
            {
                this.Commands.Add((UICommand)obj);
            }
            else if (obj is UIPopupSettings)
            {
                this.mPopupSettings = (UIPopupSettings)obj;
                // Parsed popup settings get their back reference to this command set here.
                this.mPopupSettings.owner = this;
                if (mSubscribedToViewStateEvents)
                {
                    ((IStateManager)this.mPopupSettings).TrackViewState();
                }
            }
        }


        #endregion

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                // Reports whether TrackViewState has run on this command.
                return mSubscribedToViewStateEvents;
            }
        }

        /// <summary>
        /// Slot order is bag, state styles, children, popup settings, and LoadViewState reads the
        /// same order. Parts never created contribute null.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            object[] values = new object[4];
            values[0] = this.mViewState == null ? null : ((IStateManager)this.mViewState).SaveViewState();
            values[1] = this.mStateStyles == null ? null : ((IStateManager)this.mStateStyles).SaveViewState();
            values[2] = this.mCommands == null ? null : ((IStateManager)this.mCommands).SaveViewState();
            values[3] = this.mPopupSettings == null ? null : ((IStateManager)this.mPopupSettings).SaveViewState();

            // When every slot is null the method returns null, so an untouched command adds
            // nothing to the page's view state.
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                {
                    return values;
                }
            }

            return null;
        }

        /// <summary>
        /// The flag is set first so that parts created lazily after this call also start tracking.
        /// The bag is reached through the property, so it is created if it did not exist yet.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            mSubscribedToViewStateEvents = true;
            ((IStateManager)this.ViewState).TrackViewState();
            if (this.mCommands != null)
            {
                ((IStateManager)this.mCommands).TrackViewState();
            }

            if (this.mPopupSettings != null)
            {
                ((IStateManager)this.mPopupSettings).TrackViewState();
            }
            if (this.mStateStyles != null)
            {
                ((IStateManager)this.mStateStyles).TrackViewState();
            }
        }

        void IStateManager.LoadViewState(object state)
        {
            if (state == null)
            {
                return;
            }

            // The array layout must match SaveViewState. The bag slot is always passed on, while
            // the other slots are loaded only when non-null; loading them goes through the lazy
            // getters and creates those parts.
            object[] values = (object[])state;
            if (values == null)
            {
                return;
            }

            ((IStateManager)this.ViewState).LoadViewState(values[0]);
            if (values[1] != null)
            {
                ((IStateManager)this.StateStyles).LoadViewState(values[1]);
            }

            if (values[2] != null)
            {
                ((IStateManager)this.Commands).LoadViewState(values[2]);
            }

            if (values[3] != null)
            {
                ((IStateManager)this.PopupSettings).LoadViewState(values[3]);
            }
        }

        #endregion

        /// <summary>
        /// Marks the whole state bag dirty so all of its entries are saved, then passes the change
        /// on to the popup settings and state styles that exist. Parts not yet created are skipped.
        /// </summary>
        internal void OnBackColorChanged()
        {
            if (this.mViewState != null)
            {
                Utility.MarkDirty(this.mViewState);
            }

            if (this.mPopupSettings != null)
            {
                this.mPopupSettings.SetDirtyViewState();
            }

            if (this.mStateStyles != null)
            {
                this.mStateStyles.SetDirtyViewState();
            }
        }
    
        // Set by UICommandManager around a Checked change it makes itself.
        internal bool programatic;
}
}
