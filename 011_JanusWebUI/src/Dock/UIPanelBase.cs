/*
 * Holds the state and HTML rendering shared by docking panels and panel groups. Nearly every
 * setting lives in a lazily created StateBag, and a default value is removed from the bag instead
 * of stored, so only changed values reach view state and layouts. The Consolidate…FromHierarchy
 * methods resolve a setting from the panel's own value, then the parent UIPanelGroup's resolved
 * value, then the UIPanelManager's DefaultPanelSettings; the parentPanelGroup and panelMgr fields
 * form that chain, and a panel with a manager link but no group is the top of it. Layouts are read
 * and written key by key, view state is saved as a five-slot array, and tab buttons, tab images,
 * Outlook Navigator buttons and the caption row are written straight to an HtmlTextWriter. A
 * caption template is taken in by the parser or a layout and later instantiated into a
 * UICaptionContainer that RenderTemplate draws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.Dock
{
    /// <summary>
    /// Base class for UIPanel objects
    /// </summary>
    public class UIPanelBase : IParserAccessor, IStateManager, IPanelWizardConfigurable, Janus.Web.UI.Internal.IWebControlOwner, Janus.Web.UI.Internal.ICssDefinitionProvider, Janus.Web.UI.Internal.IDesignerStyleProvider, Janus.Web.UI.Internal.IScriptObject, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
    {
        #region " FIELDS "

        /// <summary>
        /// Fixed caption heights in pixels that RenderPanelCaption uses when the visual style is
        /// neither Standard nor Office 2003: 21 for a Light caption style and 23 for any other
        /// caption style.
        /// </summary>
        protected internal const int schemeHeightLightCaption = 21;
        protected internal const int schemeHeightDarkCaption = 23;
        /// <summary>
        /// Height in pixels of each Outlook Navigator button, applied to the button cell in
        /// RenderOutlookButton.
        /// </summary>
        protected internal const int defaultOutlookButtonHeight = 32;
        protected internal const int defaultSeparatorHeight = 7;
        protected internal const int defaultSeparatorWidth = 4;

        /// <summary>
        /// Tag that RenderBeginTag opens around the panel; the parameterless constructor passes
        /// Div.
        /// </summary>
        protected internal HtmlTextWriterTag tagKey;
        /// <summary>
        /// Caption height that RenderPanelCaption falls back to under the Standard visual style
        /// when neither the panel, its groups nor the manager defaults set a CaptionHeight. It
        /// starts at the dark-caption height of 23 pixels.
        /// </summary>
        protected internal Unit defaultCaptionHeight = Unit.Pixel(schemeHeightDarkCaption);
        /// <summary>
        /// Backing StateBag, created on first access through the ViewState property. SaveViewState
        /// and SetDirtyViewStateCore test this field directly so that they do not create an empty
        /// bag just to read it.
        /// </summary>
        internal StateBag myState;
        /// <summary>
        /// Set by TrackViewState. Each lazily created style object and the lazily created StateBag
        /// check it at creation, so an object first touched after tracking began still records its
        /// later changes as dirty.
        /// </summary>
        internal bool isTrackingViewState;
        internal bool isLoadingFromDesigner;
        /// <summary>
        /// Panel type written under the PANT key by SerializeLayout and restored by
        /// DeserializeLayout, which falls back to UIPanelType.Panel when the key is missing.
        /// </summary>
        internal UIPanelType panelType;
        /// <summary>
        /// Set to true after the designer style provider has run GetDesignerStyle on this panel.
        /// </summary>
        internal bool getStyleFromDesigner;
        internal bool hasCaptionControls;
        private UIFormatStyle activeCaptionFormatStyle;
        /// <summary>
        /// Markup of the caption template as held for layouts: SerializeLayout HtmlEncodes the
        /// template text into it, and DeserializeLayout HtmlDecodes it before the manager parses it
        /// into panelCaptionTemplate.
        /// </summary>
        internal string captionHtml = string.Empty;
        private UIFormatStyle captionFormatStyle;
        internal bool isLoadedFromXmlLayout;
        /// <summary>
        /// Caption template set by the page parser, by AddParsedSubObject or by a layout.
        /// EnsurePanelControlsCore instantiates it into panelCaptionControlsContainer, and
        /// RenderPanelCaption draws it only in Template display mode.
        /// </summary>
        private ITemplate panelCaptionTemplate;
        private UICaptionContainer panelCaptionControlsContainer;
        private UIFormatStyle infoTextFormatStyle;
        /// <summary>
        /// Manager reference set directly on a panel at the top of the hierarchy; CreateGroupCore
        /// hands it to the new group and clears it here. Panels inside a group reach the manager
        /// through parentPanelGroup, which is why the PanelManager property is used wherever either
        /// case can occur.
        /// </summary>
        internal UIPanelManager panelMgr;
        /// <summary>
        /// Group that contains the panel, or null at the top. SetParentPanelGroup removes the panel
        /// from the old group's Panels before this field is replaced, and Index, IsSelected and the
        /// hierarchy resolvers all read it.
        /// </summary>
        internal UIPanelGroup parentPanelGroup;
        private UIStateStyles tabStateStyles;
        internal bool ShouldSerializeTabStateStyles;
        protected internal char[] newLine = new char[] { '\r', '\n' };
        /// <summary>
        /// Constrained container sizes in pixels, with -1 meaning not set. They are read and
        /// written only through the overridable GetCore and SetCore accessors, so derived panels
        /// can compute them differently.
        /// </summary>
        protected internal int containerHeight = -1;
        protected internal int containerWidth = -1;

        /// <summary>
        /// Client script name of the panel, built on the first read of IScriptObject.ObjectID and
        /// returned from this cache on every later read.
        /// </summary>
        private string objectID;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UIPanelBase"/> class.
        /// </summary>
        /// <param name="tag">The HTML tag .</param>
        internal UIPanelBase(HtmlTextWriterTag tag)
        {
            tagKey = tag;
        }

        /// <summary>
        /// Creates a panel that renders inside a div element.
        /// </summary>
        internal UIPanelBase()
            : this(HtmlTextWriterTag.Div)
        {

        }

        #region " PROPERTIES "

        /// <summary>
        /// Gets a UIFormatStyle with the settings used to render the caption bar when the panel is active.
        /// </summary>
        /// <value>The format style active caption.</value>
        /// <remarks>Use the properties of the <see cref="UIFormatStyle"/> object to customize the foreground or
        /// background color and other appearance styles of the caption when the panel is active.</remarks>
        [Category("Caption Format Settings")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue(null)]
        [Description("Gets a UIFormatStyle with the settings used to render the caption bar when the panel is active.")]
        public UIFormatStyle ActiveCaptionFormatStyle
        {
            get
            {
                // Created on first read so that a panel with no active caption settings carries no
                // style object. If view state tracking has already begun, the new style starts
                // tracking at once so that values set on it later are saved.
                if (activeCaptionFormatStyle == null)
                {
                    activeCaptionFormatStyle = new UIFormatStyle(this);
                    if (isTrackingViewState)
                        ((IStateManager)activeCaptionFormatStyle).TrackViewState();
                }
                return activeCaptionFormatStyle;
            }
        }

        /// <summary>
        /// Gets or sets a InheritableBoolean value indicating whether the user can close the panel.
        /// </summary>
        /// <value>One of the <see cref="InheritableBoolean"/> enumeration values.Default value is <see cref="InheritableBoolean.Default"/>. 
        /// </value>
        /// <remarks>Users can close a panel by clicking the close button in their caption bar.</remarks>
        [Description("")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean AllowClose
        {
            get
            {
                // Absent from the bag means the panel has never overridden the value, so the
                // getter reports Default and the resolver asks the parent group.
                object v = ViewState["AllowClose"];
                if (v != null)
                    return (InheritableBoolean)v;
                else
                    return InheritableBoolean.Default;
            }
            set
            {
                // Storing Default as null removes the entry, so an unchanged setting adds nothing
                // to view state and SerializeLayout skips it. The other Inheritable and UseDefault
                // properties follow the same rule.
                if (value == InheritableBoolean.Default)
                    ViewState["AllowClose"] = null;
                else
                    ViewState["AllowClose"] = value;
            }
        }

        /// <summary>
        /// Resolves AllowClose to a bool. An explicit True or False on the panel wins. On Default,
        /// a panel holding a manager reference answers true, and any other panel passes the
        /// question to its parent group. For example, a Default panel inside a Default group that
        /// holds the manager link resolves to true.
        /// </summary>
        internal bool ConsolidateAllowCloseValueFromHierarchy()
        {
            InheritableBoolean val = AllowClose;
            if (val == InheritableBoolean.Default)
            {
                //if the panel is the root panel
                if (panelMgr != null)
                    return true;
                // Reached only when panelMgr is null, so this relies on such a panel having a
                // parent group.
                return parentPanelGroup.ConsolidateAllowCloseValueFromHierarchy();
            }
            else
            {
                if (val == InheritableBoolean.True)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether panel can be resized.
        /// </summary>
        /// <value>One of the <see cref="InheritableBoolean"/> enumeration values.Default value is <see cref="InheritableBoolean.Default"/>.
        /// </value>
        [Description("Determines wheter the panel can be resized")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean AllowResize
        {
            get
            {
                object v = ViewState["AllowResize"];
                if (v != null)
                    return (InheritableBoolean)v;
                else
                    return InheritableBoolean.Default;

            }
            set
            {
                if (value == InheritableBoolean.Default)
                    ViewState["AllowResize"] = null;
                else
                    ViewState["AllowResize"] = value;
            }
        }

        /// <summary>
        /// Same resolution as AllowClose: an explicit value wins, and on Default a panel with a
        /// manager link answers true while any other panel asks its parent group.
        /// </summary>
        internal bool ConsolidateAllowResizeValueFromHierarchy()
        {

            InheritableBoolean val = AllowResize;
            if (val == InheritableBoolean.Default)
            {
                //if the panel is the root panel
                if (panelMgr != null)
                    return true;
                return parentPanelGroup.ConsolidateAllowResizeValueFromHierarchy();
            }
            else
            {
                if (val == InheritableBoolean.True)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the caption is rendered with a border around it.
        /// </summary>
        /// <value>One of the <see cref="InheritableBoolean"/> enumeration values.Default value is <see cref="InheritableBoolean.Default"/>.
        /// </value>
        /// <remarks>This property draws a border around the caption.
        /// </remarks>
        [DefaultValue(InheritableBoolean.Default)]
        [Category("Panel Borders")]
        [Description("Gets or sets a value indicating whether the caption is rendered with a border around it.")]
        public InheritableBoolean BorderCaption
        {
            get
            {
                object v = ViewState["BorderCaption"];
                if (v != null)
                    return (InheritableBoolean)v;
                return InheritableBoolean.Default;
            }
            set
            {
                // Rejects values outside InheritableBoolean, such as an integer cast to the enum,
                // with InvalidEnumArgumentException before anything is stored.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();
                if (value == InheritableBoolean.Default)
                    ViewState["BorderCaption"] = null;
                else
                    ViewState["BorderCaption"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the border color of the caption bar.
        /// </summary>
        /// <value>The color used by the caption's border.</value>
        /// <remarks>The panel caption border is rendered when the <see cref="BorderCaption"/> is set to true.</remarks>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [Category("Panel Borders")]
        [Description("Gets or sets a value that indicates the border color of the caption bar.")]
        public System.Drawing.Color BorderCaptionColor
        {
            get
            {
                object v = ViewState["BorderCaptionColor"];
                if (v != null)
                    return (System.Drawing.Color)v;
                return System.Drawing.Color.Empty;
            }
            set
            {
                // Color.Empty plays the role of Default: it removes the entry, so an unset color
                // is taken from the hierarchy by ConsolidateBorderCaptionColorValueFromHierarchy.
                if (value.IsEmpty)
                    ViewState["BorderCaptionColor"] = null;
                else
                    ViewState["BorderCaptionColor"] = value;
            }
        }

        /// <summary>
        /// Resolves the caption border color. Under an Office 2003 or Office 2007 style, the four
        /// listed visual styles return a fixed caption color and ignore the panel setting entirely.
        /// Otherwise the panel's own color wins, then the parent group's resolved color, then the
        /// manager's default.
        /// </summary>
        internal System.Drawing.Color ConsolidateBorderCaptionColorValueFromHierarchy()
        {
            if (PanelManager.IsOffice2003Style || PanelManager.IsOffice2007())
            {
                switch (PanelManager.VisualStyle)
                {
                    case PanelVisualStyle.Office2003Blue:
                        return UIFormatStyle.Office2003BlueCaptionColor;
                    case PanelVisualStyle.Office2003Olive:
                        return UIFormatStyle.Office2003OliveCaptionColor;
                    case PanelVisualStyle.Office2003Silver:
                        return UIFormatStyle.Office2003SilverCaptionColor;
                    case PanelVisualStyle.Office2007Blue:
                        return UIFormatStyle.Office2007BlueCaptionColor;
                    // A visual style not listed above falls through to the normal panel, group,
                    // manager lookup even when an Office style is on.
                    default:
                        break;
                }
            }
            if (BorderCaptionColor.IsEmpty)
            {
                // The parent is asked first, so an unset color climbs through every group to the
                // top before the manager's default is used.
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateBorderCaptionColorValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.BorderCaptionColor;
            }
            else
                return BorderCaptionColor;
        }

        /// <summary>
        /// Resolves BorderCaption: an explicit True or False wins; on Default the parent group's
        /// resolved value is used, and a panel without a group takes the manager's
        /// DefaultPanelSettings.BorderCaption.
        /// </summary>
        internal bool ConsolidateBorderCaptionValueFromHierarchy()
        {
            InheritableBoolean userValue = BorderCaption;
            if (userValue == InheritableBoolean.Default)
            {
                //if the panel is in a group
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateBorderCaptionValueFromHierarchy();
                // Reached only without a parent group, so panelMgr must be set on this panel for
                // the lookup to succeed.
                return panelMgr.DefaultPanelSettings.BorderCaption;
            }
            if (userValue == InheritableBoolean.True)
                return true;
            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel is rendered with a border around it.
        /// </summary>
        /// <value>One of the <see cref="InheritableBoolean"/> enumeration values.Default value is <see cref="InheritableBoolean.Default"/>.
        /// </value>
        /// <remarks>Use this property to enable or disable the panel border.</remarks>
        [DefaultValue(InheritableBoolean.Default)]
        [Category("Panel Borders")]
        [Description("Gets or sets a value indicating whether the panel is rendered with a border around it.")]
        public InheritableBoolean BorderPanel
        {
            get
            {
                object v = ViewState["BorderPanel"];
                if (v != null)
                    return (InheritableBoolean)v;
                return InheritableBoolean.Default;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();
                if (value == InheritableBoolean.Default)
                    ViewState["BorderPanel"] = null;
                else
                    ViewState["BorderPanel"] = value;
            }
        }

        /// <summary>
        /// Indicates the border color of a panel.
        /// </summary>
        /// <value>A Color that specifies the color of a panel's border.</value>
        [DefaultValue(typeof(System.Drawing.Color), "")]
        [Category("Panel Borders")]
        [Description("Indicates the border color of a panel.")]
        public System.Drawing.Color BorderPanelColor
        {
            get
            {
                object v = ViewState["BorderPanelColor"];
                if (v != null)
                    return (System.Drawing.Color)v;
                return System.Drawing.Color.Empty;
            }
            set
            {
                if (value.IsEmpty)
                    ViewState["BorderPanelColor"] = null;
                else
                    ViewState["BorderPanelColor"] = value;
            }
        }

        /// <summary>
        /// Resolves the panel border color like the caption border color, except that an
        /// Office2007Blue panel styled as an Outlook Navigator gets the navigator blue instead of
        /// the caption blue. RenderOutlookButton uses the group's result as the button background.
        /// </summary>
        internal System.Drawing.Color ConsolidateBorderPanelColorValueFromHierarchy()
        {

            if (PanelManager.IsOffice2003Style || PanelManager.IsOffice2007())
            {
                switch (PanelManager.VisualStyle)
                {
                    case PanelVisualStyle.Office2003Blue:
                        return UIFormatStyle.Office2003BlueCaptionColor;
                    case PanelVisualStyle.Office2003Olive:
                        return UIFormatStyle.Office2003OliveCaptionColor;
                    case PanelVisualStyle.Office2003Silver:
                        return UIFormatStyle.Office2003SilverCaptionColor;
                    case PanelVisualStyle.Office2007Blue:
                        // Chooses between the two Office 2007 blues by the ancestor rule in
                        // IsStyledAsOutlookNavigator.
                        if (IsStyledAsOutlookNavigator)
                            return UIFormatStyle.Office2007OutlookBlueColor;
                        return UIFormatStyle.Office2007BlueCaptionColor;
                    default:
                        break;
                }
            }
            //if the color is not specified take it from 
            //the parent group or the panel manager
            if (BorderPanelColor.IsEmpty)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateBorderPanelColorValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.BorderPanelColor;
            }
            else
                return BorderPanelColor;
        }

        /// <summary>
        /// Resolves BorderPanel: an explicit value wins, otherwise the parent group's resolved
        /// value, otherwise the manager's default for a panel without a group.
        /// </summary>
        internal bool ConsolidateBorderPanelValueFromHierarchy()
        {
            InheritableBoolean userValue = BorderPanel;
            if (userValue == InheritableBoolean.Default)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateBorderPanelValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.BorderPanel;
            }
            if (userValue == InheritableBoolean.True)
                return true;
            return false;
        }

        /// <summary>
        /// Returns true in every case, so RenderPanelCaption never stops at this check.
        /// </summary>
        internal bool ShouldRenderCaption()
        {
            return true;
        }

        /// <summary>
        /// Gets or sets a value that determines what is displayed in the caption bar.
        /// </summary>
        /// <value>One of the <see cref="PanelCaptionDisplayMode"/> enumeration values.Default value is <see cref="PanelCaptionDisplayMode.UseDefault"/>.
        /// </value>
        [DefaultValue(PanelCaptionDisplayMode.UseDefault)]
        [Category("Caption")]
        [Description("Gets or sets a value that determines what is displayed in the caption bar.")]
        public PanelCaptionDisplayMode CaptionDisplayMode
        {
            get
            {
                // Stored under CaptionDisplay, the same key the layout methods use, rather than
                // under the property name.
                object v = ViewState["CaptionDisplay"];
                if (v != null)
                    return (PanelCaptionDisplayMode)v;
                return PanelCaptionDisplayMode.UseDefault;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PanelCaptionDisplayMode), value))
                    throw new InvalidEnumArgumentException();
                if (value == PanelCaptionDisplayMode.UseDefault)
                    ViewState["CaptionDisplay"] = null;
                else
                    ViewState["CaptionDisplay"] = value;
            }
        }

        /// <summary>
        /// Resolves what the caption shows: the panel's own mode, otherwise the parent group's
        /// resolved mode, otherwise the manager's default. GetTwoDimensionalArrayForPanelRows and
        /// RenderPanelCaption branch on the result.
        /// </summary>
        internal PanelCaptionDisplayMode ConsolidateCaptionDisplayModeValueFromHierarchy()
        {
            PanelCaptionDisplayMode userValue = CaptionDisplayMode;
            if (userValue == PanelCaptionDisplayMode.UseDefault)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateCaptionDisplayModeValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.CaptionDisplayMode;
            }
            return userValue;
        }

        /// <summary>
        /// Gets a UIFormatStyle with the settings used to render the caption bar.
        /// </summary>
        /// <value>The format style caption.</value>
        /// <remarks>Use the properties of the <see cref="UIFormatStyle"/> object to
        /// customize the foreground or background color and other appearance
        /// styles of the caption.</remarks>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Caption Format Settings")]
        [DefaultValue(null)]
        [Description("Gets a UIFormatStyle with the settings used to render the caption bar.")]
        public UIFormatStyle CaptionFormatStyle
        {
            get
            {
                // Same lazy creation as ActiveCaptionFormatStyle, but the check goes through the
                // virtual IsTrackingViewState property, so a derived panel's override decides
                // whether the new style tracks.
                if (captionFormatStyle == null)
                {
                    captionFormatStyle = new UIFormatStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)captionFormatStyle).TrackViewState();
                }
                return captionFormatStyle;
            }
        }

        /// <summary>
        /// Builds the caption style from the manager's default style for the resolved caption
        /// style, Standard, Light or anything else as Dark, then merges this panel's
        /// CaptionFormatStyle over it. Parent groups' caption format styles are not consulted here.
        /// </summary>
        internal UIFormatStyle ConsolidateCaptionFormatStyleValueFromHierarchy()
        {
            UIFormatStyle settings;
            if (ConsolidateCaptionStyleValueFromHierarchy() == PanelCaptionStyle.Standard)
                settings = PanelManager.DefaultPanelSettings.CaptionFormatStyle;
            else if (ConsolidateCaptionStyleValueFromHierarchy() == PanelCaptionStyle.Light)
                settings = PanelManager.DefaultPanelSettings.LightCaptionFormatStyle;
            else
                settings = PanelManager.DefaultPanelSettings.DarkCaptionFormatStyle;
            // MergeWith applies the values set in this panel's CaptionFormatStyle over the default
            // style chosen above.
            settings.MergeWith(this.CaptionFormatStyle);
            return settings;

        }

        /// <summary>
        /// Gets or sets the height of the caption bar in a panel.
        /// </summary>
        /// <value>A Unit that represents the height of the caption bar in a panel. The default is unit.Empty.</value>
        [Description("Gets or sets the height of the caption bar in a panel.")]
        [DefaultValue(typeof(Unit), "")]
        [Category("Caption")]
        public Unit CaptionHeight
        {
            get
            {
                object v = ViewState["CaptionHeight"];
                if (v != null)
                    return (Unit)v;
                return Unit.Empty;
            }
            set
            {
                if (value.IsEmpty)
                    ViewState["CaptionHeight"] = null;
                else
                    ViewState["CaptionHeight"] = value;
            }
        }

        /// <summary>
        /// Resolves the caption height through panel, groups and manager default. An empty result
        /// is left to RenderPanelCaption, which then uses defaultCaptionHeight.
        /// </summary>
        internal Unit ConsolidateCaptionHeightValueFromHierarchy()
        {
            Unit userValue = CaptionHeight;
            if (userValue == Unit.Empty)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateCaptionHeightValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.CaptionHeight;
            }
            return userValue;
        }

        /// <summary>
        /// Gets or sets the value used by the panel to determine the style by which the caption is rendered.
        /// </summary>
        /// <value>Default value is <see cref="PanelCaptionStyle.UseDefault"/>.
        /// <seealso cref="PanelCaptionStyle"/>.
        /// </value>
        /// <remarks>
        /// Use this property to switch between the standard or light gradient and any other style.
        /// </remarks>
        [DefaultValue(PanelCaptionStyle.UseDefault)]
        [Category("Caption Format Settings")]
        [Description("Determines which predefined style will be used to render the background of the caption bar.")]
        public PanelCaptionStyle CaptionStyle
        {
            get
            {
                object v = ViewState["CaptionStyle"];
                if (v != null)
                    return (PanelCaptionStyle)v;
                else
                    return PanelCaptionStyle.UseDefault;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PanelCaptionStyle), value))
                    throw new InvalidEnumArgumentException();
                if (value == PanelCaptionStyle.UseDefault)
                    ViewState["CaptionStyle"] = null;
                else
                    ViewState["CaptionStyle"] = value;
            }
        }

        /// <summary>
        /// Unlike most resolvers, caption style skips parent groups: UseDefault goes straight to
        /// the manager's default.
        /// </summary>
        internal PanelCaptionStyle ConsolidateCaptionStyleValueFromHierarchy()
        {
            PanelCaptionStyle userValue = CaptionStyle;
            if (userValue == PanelCaptionStyle.UseDefault)
            {
                return PanelManager.DefaultPanelSettings.CaptionStyle;
            }
            return userValue;
        }

        /// <summary>
        /// Gets or sets the template that is used to display the content of the panel caption.This property
        /// is used only when the <see cref="CaptionDisplayMode"/> is set to <see cref="PanelCaptionDisplayMode.Template"/>.
        /// </summary>
        /// <value>An object implementing the <see cref="ITemplate"/> interface with the content of the panel caption</value>
        /// <remarks>The content of the template can includes typed controls and string text.</remarks>
        [TemplateContainer(typeof(UICaptionContainer))]
        [Browsable(false)]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate CaptionTemplate
        {
            get
            {
                return panelCaptionTemplate;
            }
            set
            {
                panelCaptionTemplate = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="UICaptionContainer"/> object that represents 
        /// the container for custom child controls in panel's caption. Use this property 
        /// to get a reference to the templated control of the panel caption 
        /// with the specified ID. This property only returns a valid value
        /// if the <see cref="CaptionDisplayMode"/> is set to <see cref="PanelCaptionDisplayMode.Template"/>.
        /// </summary>
        /// <value>The panel control container.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [DefaultValue(null)]
        public UICaptionContainer UICaptionContainer
        {
            get
            {
                // Null until EnsurePanelControlsCore runs with a caption template present;
                // RenderTemplate then renders the controls it holds.
                return panelCaptionControlsContainer;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the caption bar is shown.
        /// </summary>
        /// <value>One of the <see cref="InheritableBoolean"/> enumeration values.Default value is <see cref="InheritableBoolean.Default"/>.
        /// </value>
        /// <remarks>When caption visible is set to true, the caption bar is rendered.</remarks>
        [Category("Caption")]
        [DefaultValue(InheritableBoolean.Default)]
        [Description("Gets or sets a value indicating whether the caption bar is shown.")]
        public InheritableBoolean CaptionVisible
        {
            get
            {
                object v = ViewState["CaptionVisible"];
                if (v != null)
                    return (InheritableBoolean)v;
                return InheritableBoolean.Default;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();
                if (value == InheritableBoolean.Default)
                    ViewState["CaptionVisible"] = null;
                else
                    ViewState["CaptionVisible"] = value;
            }
        }

        /// <summary>
        /// Resolves caption visibility through panel, groups and manager default;
        /// RenderPanelSpaceAfterButton calls it on the parent group.
        /// </summary>
        internal bool ConsolidateCaptionVisibleValueFromHierarchy()
        {
            if (CaptionVisible == InheritableBoolean.Default)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateCaptionVisibleValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.CaptionVisible;
            }
            if (CaptionVisible == InheritableBoolean.True)
                return true;
            return false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the panel is closed.
        /// </summary>
        /// <value><c>true</c> if closed; otherwise, <c>false</c>. The default is false.
        /// </value>
        [Category("Misc")]
        [Description("Determines wheter the panel is visible")]
        [DefaultValue(false)]
        public bool Closed
        {
            get
            {
                // A missing entry means the panel is open; the setter stores only true.
                object v = ViewState["Closed"];
                return v == null ? false : (bool)v;
            }
            set
            {
                // Assigning the current value does nothing, so OnPanelClosed runs only on a real
                // change, including a change made while a layout is loaded.
                if (value != Closed)
                {
                    if (value == false)
                        ViewState["Closed"] = null;
                    else
                        ViewState["Closed"] = value;
                    // Runs after the new value is stored, so an override of OnPanelClosed already
                    // sees the updated Closed.
                    OnPanelClosed();
                }
            }
        }

        /// <summary>
        /// Expanded state has no public property here; it is kept in view state and layouts through
        /// this pair, with false stored as a missing entry.
        /// </summary>
        internal bool GetExpanded()
        {
            object o = ViewState["Expanded"];
            return o == null ? false : (bool)o;
        }

        internal void SetExpanded(bool value)
        {
            if (value == false)
                ViewState["Expanded"] = null;
            else
                ViewState["Expanded"] = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a panel is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        [DefaultValue(true)]
        [Description("Indicates whether the panel is enabled.")]
        public bool Enabled
        {
            get
            {
                object v = this.ViewState["Enabled"];
                // Enabled is stored the other way round from the other flags: true is the default
                // and removes the entry, and only false is kept.
                return v == null || (bool)v;
            }
            set
            {
                if (value == true)
                    ViewState["Enabled"] = null;
                else
                    ViewState["Enabled"] = value;
            }
        }

        /// <summary>
        /// A panel with a manager link returns its Index, and any other panel adds its Index to its
        /// parent's level. For a panel at index 2 in a group at index 1 of a root that holds the
        /// manager, the root gives -1 because it has no parent, the group 0, and the panel 2.
        /// </summary>
        internal int GetIndentationLevel()
        {
            if (panelMgr != null)
                return Index;
            if (parentPanelGroup != null)
            {
                return parentPanelGroup.GetIndentationLevel() + Index;
            }
            return Index;
        }

        /// <summary>
        /// Position of the panel in its parent group's Panels, or -1 when there is no parent group.
        /// </summary>
        internal int Index
        {
            get
            {
                if (parentPanelGroup == null)
                    return -1;
                return parentPanelGroup.Panels.IndexOf(this);
            }
        }

        /// <summary>
        /// The top-level panel with a manager link counts as selected; a panel with neither a group
        /// nor a manager does not.
        /// </summary>
        internal bool IsSelected
        {
            get
            {
                if (parentPanelGroup != null)
                    return (parentPanelGroup.SelectedPanel == this);
                else if (panelMgr != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Asks the parent group to make this panel its selected panel, passing false as the second
        /// argument; does nothing for a panel without a group.
        /// </summary>
        internal void SelectInParentGroup()
        {
            if (parentPanelGroup != null)
                parentPanelGroup.SetSelectedPanelCore(this, false);
        }

        /// <summary>
        /// Gets or sets a value containing the height for the panel.
        /// </summary>
        /// <value>A Unit, defining the height of the panel. The default is unit.empty.</value>
        /// <seealso cref="UIPanel.Width"/>.
        [Description("Gets or sets a value containing the height for the panel.")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Height
        {
            get
            {
                object v = ViewState["Height"];
                if (v != null)
                    return (Unit)v;
                else return Unit.Empty;
            }
            set
            {
                // The setter writes only when the value differs, so assigning the current height
                // leaves the StateBag untouched.
                if (value != Height)
                    SetHeight(value);
            }
        }

        /// <summary>
        /// Writes the height without comparing first; DeserializeLayout calls this directly. An
        /// empty Unit removes the entry.
        /// </summary>
        internal void SetHeight(Unit value)
        {
            if (value.IsEmpty)
                ViewState["Height"] = null;
            else
                ViewState["Height"] = value;
        }

        /// <summary>
        /// Gets or sets the text to be displayed in the caption of a panel separated from the Panel's Text.
        /// </summary>
        [Description("Gets or sets the text to be displayed in the caption of a panel separated from the Panel's Text.")]
        [DefaultValue("")]
        [Category("Caption")]
        public string InfoText
        {
            get
            {
                string s = (string)ViewState["InfoText"];
                return s == null ? string.Empty : s;
            }
            set
            {
                // Null and empty both clear the entry, and the getter turns a missing entry into
                // an empty string, so callers never receive null.
                if (value == null || value.Length == 0)
                    ViewState["InfoText"] = null;
                else
                    ViewState["InfoText"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines the alignment of the InfoText in the panel caption.
        /// </summary>
        /// <value>One of the <see cref="PanelTextAlignment"/> enumeration values.Default value is <see cref="PanelTextAlignment.UseDefault"/>.
        /// </value>
        [Category("Caption")]
        [Description("Gets or sets a value that determines the alignment of the InfoText in the panel caption.")]
        [DefaultValue(PanelTextAlignment.UseDefault)]
        public PanelTextAlignment InfoTextAlignment
        {
            get
            {
                // Stored under InfoTextAlign, the key the layout methods also use.
                object temp = ViewState["InfoTextAlign"];
                if (temp != null)
                    return (PanelTextAlignment)temp;
                return PanelTextAlignment.UseDefault;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PanelTextAlignment), value))
                    throw new InvalidEnumArgumentException();
                if (value == PanelTextAlignment.UseDefault)
                    ViewState["InfoTextAlign"] = null;
                else
                    ViewState["InfoTextAlign"] = value;
            }
        }

        /// <summary>
        /// Gets a UIFormatStyle with the settings used to render the info text in the caption bar.
        /// </summary>
        /// <value>The format style info text.</value>
        [Category("Caption Format Settings")]
        [DefaultValue(null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("Gets a UIFormatStyle with the settings used to render the info text in the caption bar.")]
        public UIFormatStyle InfoTextFormatStyle
        {
            get
            {
                if (infoTextFormatStyle == null)
                {
                    infoTextFormatStyle = new UIFormatStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)infoTextFormatStyle).TrackViewState();
                }
                return infoTextFormatStyle;
            }
        }

        /// <summary>
        /// Builds the info-text style recursively: each group returns its merged style and the
        /// panel merges its own InfoTextFormatStyle over it, so the nearest level wins for any
        /// value it sets. With a root group holding one panel, the manager's default is merged with
        /// the group's style and then with the panel's.
        /// </summary>
        internal UIFormatStyle ConsolidateInfoTextFormatStyleValueFromHierarchy()
        {
            UIFormatStyle parentStyle;
            if (parentPanelGroup != null)
                parentStyle = parentPanelGroup.ConsolidateInfoTextFormatStyleValueFromHierarchy();
            else
                parentStyle = panelMgr.DefaultPanelSettings.InfoTextFormatStyle;
            parentStyle.MergeWith(this.InfoTextFormatStyle);
            return parentStyle;
        }

        /// <summary>
        /// PanelWidth and PanelHeight are separate entries from Width and Height, kept only in view
        /// state; SerializeLayout does not write them.
        /// </summary>
        internal Unit GetPanelWidth()
        {
            object v = ViewState["PanelWidth"];
            if (v != null)
                return (Unit)v;
            return Unit.Empty;
        }

        internal void SetPanelWidth(Unit value)
        {
            if (value.IsEmpty)
                ViewState["PanelWidth"] = null;
            else
                ViewState["PanelWidth"] = value;
        }

        internal Unit GetPanelHeight()
        {
            object v = ViewState["PanelHeight"];
            if (v != null)
                return (Unit)v;
            return Unit.Empty;
        }

        internal void SetPanelHeight(Unit value)
        {
            if (value.IsEmpty)
                ViewState["PanelHeight"] = null;
            else
                ViewState["PanelHeight"] = value;
        }

        [DefaultValue("")]
        [Description("")]
        public string ID
        {
            get
            {
                string s = (string)this.ViewState["ID"];
                return s == null ? string.Empty : s;

            }
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["ID"] = null;
                else
                    ViewState["ID"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the image's URL that is displayed on the panel.
        /// </summary>
        /// <value>String value that contains the URL of the image to be displayed in the panel.</value>
        /// <remarks>
        /// The image is displayed in the caption if the <see cref="CaptionDisplayMode"/>
        /// is set to ImageAndText or Image. If the panel is also rendered as tab, the image is rendered in the tab.
        /// </remarks>
        [Editor(typeof(Janus.Web.UI.Design.UIImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Category("Image")]
        [DefaultValue("")]
        [Description("Gets or sets the image's URL that is displayed on the panel.")]
        public string Image
        {
            get
            {
                string s = (string)this.ViewState["Image"];
                // IsNullOrEmpty in the getter and setter means an empty string is never stored and
                // null is never returned.
                return String.IsNullOrEmpty(s) ? string.Empty : s;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    ViewState["Image"] = null;
                else
                    ViewState["Image"] = value;
            }
        }

        /// <summary>
        /// Resolves Image through the manager's ResolveClientUrl. Any exception, including one from
        /// a missing manager, is swallowed and the unresolved Image value is returned.
        /// </summary>
        internal string GetResolvedImageUrl()
        {
            string s = Image;
            try
            {
                s = PanelManager.ResolveClientUrl(s);
            }
            catch
            {
            }
            return s;
        }

        /// <summary>
        /// Gets or sets a value that determines the alignment of the image in the panel caption.
        /// </summary>
        /// <value>One of the <see cref="PanelImageAlignment"/> enumeration values.Default value is <see cref="PanelImageAlignment.UseDefault"/>.
        /// </value>
        [Category("Caption")]
        [Description("Gets or sets a value that determines the alignment of the image in the panel caption.")]
        [DefaultValue(PanelImageAlignment.UseDefault)]
        public PanelImageAlignment ImageAlignment
        {
            get
            {
                object temp = ViewState["ImageAlign"];
                if (temp != null)
                    return (PanelImageAlignment)temp;
                return PanelImageAlignment.UseDefault;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PanelImageAlignment), value))
                    throw new InvalidEnumArgumentException();
                if (value == PanelImageAlignment.UseDefault)
                    ViewState["ImageAlign"] = null;
                else
                    ViewState["ImageAlign"] = value;
            }
        }

        /// <summary>
        /// Resolves the caption image alignment through panel, groups and manager default;
        /// GetTwoDimensionalArrayForPanelRows places the image by it.
        /// </summary>
        internal PanelImageAlignment ConsolidateImageAlignmentValueFromHierarchy()
        {
            PanelImageAlignment userValue = ImageAlignment;
            if (userValue == PanelImageAlignment.UseDefault)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateImageAlignmentValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.ImageAlignment;
            }
            else
                return userValue;
        }

        /// <summary>
        /// Gets or sets the unique identifier for the panel.
        /// </summary>
        /// <value>A string value containing the identifier for the panel.</value>
        /// <remarks>
        /// A unique identifier enables programmatic access to the panel element. 
        /// When the panel has no key, a unique one is assigned when the panel is initialized.
        /// </remarks>
        [DefaultValue("")]
        [Description("")]
        public string Key
        {
            // A missing key reads as an empty string; InitializePanelObjectCore fills an empty key
            // with a generated one.
            get
            {
                string s = (string)this.ViewState["Key"];
                return s == null ? string.Empty : s;
            }
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["Key"] = null;
                else
                    ViewState["Key"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the image that is displayed on the button representing the panel
        /// in an OutlookNavigator group.
        /// </summary>
        /// <value>URL to an image that is displayed on an <see cref="PanelGroupStyle.OutlookNavigator"/> button.</value>
        /// <remarks>
        /// The image specified by this property is the larger of the two images.
        /// The image specified by the <see cref="UIPanelBase.Image"/> property
        /// is the smaller of the two images.
        /// </remarks>
        [Description("Gets or sets the image that is displayed on the button representing the panel in an OutlookNavigator group.")]
        [Category("Tab Image in Outlook Navigator")]
        [DefaultValue("")]
        [Editor(typeof(Janus.Web.UI.Design.UIImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string LargeImage
        {
            get
            {
                string s = (string)this.ViewState["LargeImage"];
                return String.IsNullOrEmpty(s) ? string.Empty : s;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                    ViewState["LargeImage"] = null;
                else
                    ViewState["LargeImage"] = value;
            }
        }

        /// <summary>
        /// Same resolution as GetResolvedImageUrl for LargeImage, falling back to the raw value
        /// when resolution throws. RenderTabImage uses it when Image is empty, and
        /// RenderOutlookButton uses it for the button image.
        /// </summary>
        internal string GetResolvedLargeImageUrl()
        {
            string largeImage = LargeImage;
            try
            {
                largeImage = PanelManager.ResolveClientUrl(largeImage);
            }
            catch
            {
            }
            return largeImage;
        }

        /// <summary>
        /// Resolves the info-text alignment through panel, groups and manager default; it picks the
        /// left, center or right bucket for the info text.
        /// </summary>
        internal PanelTextAlignment ConsolidateInfoTextAlignmentValueFromHierarchy()
        {
            PanelTextAlignment userValue = InfoTextAlignment;
            if (userValue == PanelTextAlignment.UseDefault)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateInfoTextAlignmentValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.InfoTextAlignment;
            }
            return userValue;
        }

        /// <summary>
        /// Gets or sets a value that determines the alignment of the text in the panel caption.
        /// </summary>
        /// <value>One of the <see cref="PanelTextAlignment"/> enumeration values.Default value is <see cref="PanelTextAlignment.UseDefault"/>.
        /// </value>
        [Description("Gets or sets a value that determines the alignment of the text in the panel caption.")]
        [Category("Caption")]
        [DefaultValue(PanelTextAlignment.UseDefault)]
        public PanelTextAlignment TextAlignment
        {
            get
            {
                object temp = ViewState["TextAlignment"];
                if (temp != null)
                    return (PanelTextAlignment)temp;
                return PanelTextAlignment.UseDefault;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PanelTextAlignment), value))
                    throw new InvalidEnumArgumentException();
                if (value == PanelTextAlignment.UseDefault)
                    ViewState["TextAlignment"] = null;
                else
                    ViewState["TextAlignment"] = value;
            }
        }

        /// <summary>
        /// Resolves the caption text alignment the same way; it picks the bucket for the caption
        /// text.
        /// </summary>
        internal PanelTextAlignment ConsolidateTextAlignmentValueFromHierarchy()
        {
            PanelTextAlignment userValue = TextAlignment;
            if (userValue == PanelTextAlignment.UseDefault)
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.ConsolidateTextAlignmentValueFromHierarchy();
                return panelMgr.DefaultPanelSettings.TextAlignment;
            }
            return userValue;
        }

        /// <summary>
        /// Gets or sets the URL to link to when a panel tab is selected.
        /// </summary>
        /// <value>URL to navigate to when the panel tab is selected.</value>
        /// <remarks>
        /// For example:
        /// <code>
        /// UIPanel TopProduct = new UIPanel();
        /// TopProduct.NavigateUrl = "Products.aspx";
        /// </code>
        /// </remarks>
        [Description("Gets or sets the url to navigate when a tab button panel is selected.")]
        [DefaultValue("")]
        public string NavigateUrl
        {
            get
            {
                string s = (string)ViewState["NavigateUrl"];
                // An empty URL is never stored, and a missing one reads as an empty string, which
                // the renderers take as no link.
                return String.IsNullOrEmpty(s) ? string.Empty : s;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    ViewState["NavigateUrl"] = value;
                else
                    ViewState["NavigateUrl"] = null;
            }
        }

        /// <summary>
        /// Resolved NavigateUrl read by every renderer to decide whether to wrap content in an
        /// anchor. It falls back to the raw value if resolution throws, and is recomputed on each
        /// read.
        /// </summary>
        string NavigateUrlInternal
        {
            get
            {
                string s = NavigateUrl;
                try
                {
                    s = PanelManager.ResolveClientUrl(s);
                }
                catch
                {
                }
                return s;
            }
        }

        /// <summary>
        /// Gets or sets the target frame for the navigation when a tab button
        /// is selected
        /// </summary>
        /// <value>The target frame for the navigation.  The default is an empty string ("").</value>
        /// <remarks>
        /// The following example uses the <b>Target</b> property to open a new window:
        /// <code>UIPanel TopProduct = new UIPanel();
        /// TopProduct.NavigateUrl = "Products.aspx";
        /// TopProduct.Target = "_new";</code>
        /// </remarks>
        [DefaultValue("")]
        [Description("Gets or sets the target frame for the navigation when a tab button is selected")]
        public string Target
        {
            get
            {
                string s = (string)ViewState["Target"];
                // Target is written only next to a NavigateUrl; an empty value adds no target
                // attribute.
                return String.IsNullOrEmpty(s) ? string.Empty : s;
            }
            set
            {
                if (!String.IsNullOrEmpty(value))
                    ViewState["Target"] = value;
                else
                    ViewState["Target"] = null;
            }
        }

        /// <summary>
        /// Specifies whether the current panel and all the following panels in the Panels collection
        /// should be rendered in the next row when <see cref="UIPanelGroup.GroupStyle"/> property 
        /// is set to <see cref="PanelGroupStyle.TabGroup"/>.
        /// This property has no affect when any other value is used for the GroupStyle.
        /// </summary>
        [DefaultValue(false)]
        [Description("Gets or sets a value indicating that the " +
            "current panel and all the following panels in the collection should be " +
            "rendered in the next row when they belongs to a Tab panel group.")]
        public bool NextRow
        {
            get
            {
                object v = this.ViewState["NextRow"];
                // A missing entry reads as false; only true is stored.
                return v != null && (bool)v;
            }
            set
            {
                if (value == false)
                    ViewState["NextRow"] = null;
                else
                    ViewState["NextRow"] = value;
            }
        }

        /// <summary>
        /// Gets a reference to the <see cref="UIPanelManager "/> object to which the panel belongs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIPanelManager PanelManager
        {
            // Climbs parent groups until one has no parent, then returns that top panel's
            // panelMgr, which is null if the hierarchy has no manager.
            get
            {
                if (parentPanelGroup != null)
                    return parentPanelGroup.PanelManager;
                else
                    return panelMgr;
            }
        }

        /// <summary>
        /// Gets a reference to the <see cref="UIPanelGroup"/> object to which the panel belongs.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIPanelGroup ParentGroup
        {
            get { return parentPanelGroup; }
        }

        /// <summary>
        /// True only under the Office2007Blue visual style. A top-level panel qualifies when it is
        /// itself an OutlookNavigator group; a nested panel qualifies when any group above it has
        /// the OutlookNavigator style, found by climbing parentPanelGroup.
        /// </summary>
        internal bool IsStyledAsOutlookNavigator
        {
            get
            {
                if (PanelManager == null)
                    return false;
                if (PanelManager.VisualStyle == PanelVisualStyle.Office2007Blue)
                {
                    //if the panel is not contained in a panel group, the style is taken from its own group style
                    if (parentPanelGroup == null)
                    {
                        if (this is UIPanelGroup && (this as UIPanelGroup).GroupStyle == PanelGroupStyle.OutlookNavigator)
                            return true;
                        return false;
                    }
                    //if the panel is contained in a panel group with OutlookNavigatorStyle,
                    //all the child panels use OutlookNavigatorStyle
                    if (parentPanelGroup.GroupStyle == PanelGroupStyle.OutlookNavigator)
                        return true;
                    return parentPanelGroup.IsStyledAsOutlookNavigator;
                }


                return false;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Description("Gets the UIStateStyles that holds the format styles used to render the tab representing the panel in their different states.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DefaultValue(null)]
        public UIStateStyles TabStateStyles
        {
            get
            {
                // Lazily created like the caption styles, so SaveViewState and SerializeLayout see
                // null until something reads this property or the parser supplies one.
                if (tabStateStyles == null)
                {
                    tabStateStyles = new UIStateStyles(this);
                    if (IsTrackingViewState)
                        ((IStateManager)tabStateStyles).TrackViewState();
                }
                return tabStateStyles;
            }
        }

        internal UIFormatStyle GetTabFormatStyle()
        {
            return GetTabFormatStyle(false);
        }

        /// <summary>
        /// Starts from the manager's normal tab style, passing useMergedSettings on, and merges
        /// this panel's TabStateStyles.FormatStyle over it. Reading TabStateStyles here creates the
        /// object if needed. The disabled, hot, selected and pressed variants below follow the same
        /// pattern with their own state style.
        /// </summary>
        internal UIFormatStyle GetTabFormatStyle(bool useMergedSettings)
        {
            UIFormatStyle settings = PanelManager.DefaultPanelSettings.GetNormalFormatStyle(useMergedSettings);
            settings.MergeWith(this.TabStateStyles.FormatStyle);
            return settings;
        }

        internal UIFormatStyle GetDisabledTabFormatStyle()
        {
            return GetDisabledTabFormatStyle(false);
        }

        /// <summary>
        /// Disabled tab style: manager default for the disabled state with the panel's
        /// DisabledFormatStyle merged over it.
        /// </summary>
        internal UIFormatStyle GetDisabledTabFormatStyle(bool useMergedSettings)
        {
            UIFormatStyle settings = PanelManager.DefaultPanelSettings.GetDisabledFormatStyle(useMergedSettings);
            settings.MergeWith(this.TabStateStyles.DisabledFormatStyle);
            return settings;
        }

        internal UIFormatStyle GetHotTabFormatStyle()
        {
            return GetHotTabFormatStyle(false);
        }

        /// <summary>
        /// Hot tab style: manager default for the hot state with the panel's HotFormatStyle merged
        /// over it.
        /// </summary>
        internal UIFormatStyle GetHotTabFormatStyle(bool useMergedSettings)
        {
            UIFormatStyle settings = PanelManager.DefaultPanelSettings.GetHotFormatStyle(useMergedSettings);
            settings.MergeWith(this.TabStateStyles.HotFormatStyle);
            return settings;
        }

        internal UIFormatStyle GetSelectedTabFormatStyle()
        {
            return GetSelectedTabFormatStyle(false);
        }

        /// <summary>
        /// Selected tab style: manager default for the selected state with the panel's
        /// SelectedFormatStyle merged over it; RenderTabImage, RenderOutlookButton and
        /// RenderTabButton use it for the selected panel.
        /// </summary>
        internal UIFormatStyle GetSelectedTabFormatStyle(bool useMergedSettings)
        {
            UIFormatStyle settings = PanelManager.DefaultPanelSettings.GetSelectedFormatStyle(useMergedSettings);
            settings.MergeWith(this.TabStateStyles.SelectedFormatStyle);
            return settings;
        }

        internal UIFormatStyle GetPressedTabFormatStyle()
        {
            return GetPressedTabFormatStyle(false);
        }

        /// <summary>
        /// Pressed tab style: manager default for the pressed state with the panel's
        /// PressedFormatStyle merged over it.
        /// </summary>
        internal UIFormatStyle GetPressedTabFormatStyle(bool useMergedSettings)
        {
            UIFormatStyle settings = PanelManager.DefaultPanelSettings.GetPressedFormatStyle(useMergedSettings);
            settings.MergeWith(this.TabStateStyles.PressedFormatStyle);
            return settings;
        }

        /// <summary>
        /// Gets a StateBag object containing state information about the control,
        /// which is preserved even after round trips to the server.
        /// </summary>
        /// <value>A StateBag object containing state information about the control.</value>
        protected internal virtual StateBag ViewState
        {
            get
            {
                // Created on first use; if tracking has already begun the bag starts tracking at
                // once, so later writes are marked dirty and saved.
                if (myState == null)
                {
                    myState = new StateBag();
                    if (IsTrackingViewState)
                        ((IStateManager)myState).TrackViewState();
                }
                return myState;
            }
        }

        /// <summary>
        /// Gets or sets the text to be rendered in the caption of a panel.
        /// </summary>
        /// <value>The text to be rendered in the panel's caption.</value>
        [Description("Gets or sets the text to be rendered in the caption of a panel.")]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                string s = (string)this.ViewState["Text"];
                // A missing text reads as an empty string; RenderCaptionText hides its cell when
                // the result is empty.
                return s == null ? string.Empty : s;
            }
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["Text"] = null;
                else
                    ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// The text of the ToolTip for the panel in a tab-group.
        /// </summary>
        /// <remarks>This property applies when the panel is rendered as a tab.</remarks>
        [Description("The text of the ToolTip for the panel in a tab-group.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            get
            {
                string s = (string)this.ViewState["ToolTipText"];
                return s == null ? string.Empty : s;
            }
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["ToolTipText"] = null;
                else
                    ViewState["ToolTipText"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the panels should use the 
        /// <see cref="ActiveCaptionFormatStyle"/> property to render the caption bar when it is active.
        /// </summary>
        /// <value>One of the <see cref="InheritableBoolean"/> enumeration values.Default value is <see cref="InheritableBoolean.Default"/>
        /// </value>
        [Description("Gets or sets a value that determines whether the panels should use the FormatStyleActiveCaption to render the caption bar when it is active.")]
        [DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean UseActiveCaptionStyle
        {
            get
            {
                // Like the other inheritable flags, Default is stored as a missing entry and the
                // setter rejects undefined enum values.
                object v = ViewState["UseActiveCaptionStyle"];
                if (v != null)
                    return (InheritableBoolean)v;
                return InheritableBoolean.Default;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();
                if (value == InheritableBoolean.Default)
                    ViewState["UseActiveCaptionStyle"] = null;
                else
                    ViewState["UseActiveCaptionStyle"] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value containing the width of the panel.
        /// </summary>
        /// <value>A Unit that defines the width of the panel. The default is unit.empty.</value>
        /// <seealso cref="UIPanel.Height"/>.
        [Description("Gets or sets a value containing the width of the panel.")]
        [DefaultValue(typeof(Unit), "")]
        public Unit Width
        {
            get
            {
                object v = ViewState["Width"];
                return v == null ? Unit.Empty : (Unit)v;
            }
            set
            {
                if (value != Width)
                    SetWidth(value);
            }
        }

        internal void SetWidth(Unit value)
        {
            if (value.IsEmpty)
                ViewState["Width"] = null;
            else
                ViewState["Width"] = value;
        }

        #endregion

        #region " METHODS "
        #region " Virtual Methods "

        /// <summary>
        /// Gets the CSS file content required in the HEAD tag of the web page hosting the
        /// <see cref="UIPanelBase"/> control.
        /// </summary>
        /// <returns>A string containing the CSS styles to be rendered in the HEAD tag of the web page hosting the
        /// <see cref="UIPanelBase"/> control. </returns>
        protected internal virtual string GetCssDefinition()
        {
            // The base panel contributes no CSS; derived panels can override to supply their own.
            return String.Empty;
        }

        string Janus.Web.UI.Internal.ICssDefinitionProvider.GetCssDefinition()
        {
            return GetCssDefinition();
        }

        /// <summary>
        /// Sets the properties of the object used by the Visual Studio designer
        /// based on the values that the user sets at design or run time.
        /// </summary>
        protected virtual void GetDesignerStyle()
        {
        }

        /// <summary>
        /// Runs the overridable GetDesignerStyle and then records in getStyleFromDesigner that the
        /// designer style was applied.
        /// </summary>
        void Janus.Web.UI.Internal.IDesignerStyleProvider.GetDesignerStyle()
        {
            GetDesignerStyle();
            getStyleFromDesigner = true;
        }

        /// <summary>
        /// The owning web control is the manager resolved through the hierarchy, which is null for
        /// a panel without one.
        /// </summary>
        WebControl IWebControlOwner.Control
        {
            get
            {
                return PanelManager;
            }
        }
        #endregion

        #region  XmlSerializable

        /// <summary>
        /// Restores the persisted settings from a layout. Each scalar is read with the same default
        /// as its property, and assigning that default through the setter clears the entry, so a
        /// key missing from the layout also resets any earlier value. Style objects are loaded into
        /// the existing or newly created instances only when their key is present.
        /// </summary>
        protected internal virtual void DeserializeLayout(global::Janus.Windows.Common.Layouts.JanusLayoutReader info)
        {
            // Reading ActiveCaptionFormatStyle creates the style if needed before the stored
            // values are read into it.
            Janus.Windows.Common.Layouts.PropertyValue pkv = info["PanelFormatStyleActiveCaption"];
            if (pkv != null)
                pkv.DeserializeObject(this.ActiveCaptionFormatStyle);

            AllowClose = (InheritableBoolean)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "AllowClose", typeof(InheritableBoolean), InheritableBoolean.Default);

            AllowResize = (InheritableBoolean)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "AllowResize", typeof(InheritableBoolean), InheritableBoolean.Default);

            BorderCaption = (InheritableBoolean)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "BorderCaption", typeof(InheritableBoolean), InheritableBoolean.Default);

            BorderCaptionColor = (System.Drawing.Color)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "BorderCaptionColor", typeof(System.Drawing.Color), System.Drawing.Color.Empty);

            BorderPanel = (InheritableBoolean)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "BorderPanel", typeof(InheritableBoolean), InheritableBoolean.Default);

            BorderPanelColor = (System.Drawing.Color)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "BorderPanelColor", typeof(System.Drawing.Color), System.Drawing.Color.Empty);

            CaptionDisplayMode = (PanelCaptionDisplayMode)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "CaptionDisplay", typeof(PanelCaptionDisplayMode), PanelCaptionDisplayMode.UseDefault);

            pkv = info["PanelFormatStyleStandardCaption"];
            if (pkv != null)
                pkv.DeserializeObject(this.CaptionFormatStyle);

            CaptionHeight = (Unit)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "CaptionHeight", typeof(Unit), Unit.Empty);

            // When a caption template entry is present it is HtmlDecoded and parsed by the
            // manager; any failure is swallowed and leaves panelCaptionTemplate as it was. Without
            // the entry only captionHtml is cleared, and the current template stays.
            pkv = info["PanelCaptionTemplate"];
            if (pkv != null)
            {
                try
                {
                    this.captionHtml = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "PanelCaptionTemplate", typeof(string), string.Empty);
                    this.captionHtml = HttpUtility.HtmlDecode(this.captionHtml);
                    this.panelCaptionTemplate = PanelManager.ParseTemplate(this.captionHtml);
                }
                catch
                {
                }
            }
            else
                this.captionHtml = string.Empty;

            CaptionStyle = (PanelCaptionStyle)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "CaptionStyle", typeof(PanelCaptionStyle), PanelCaptionStyle.UseDefault);

            CaptionVisible = (InheritableBoolean)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "CaptionVisible", typeof(InheritableBoolean), InheritableBoolean.Default);

            // Expanded has no public setter, so the value read from the layout goes through
            // SetExpanded.
            SetExpanded((bool)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Expanded", typeof(bool), false));

            // Assigning Closed through the property raises OnPanelClosed when the layout value
            // differs from the current one.
            Closed = (bool)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Closed", typeof(bool), false);

            Enabled = (bool)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Enabled", typeof(bool), true);

            // Height and Width go through SetHeight and SetWidth, which write without the equality
            // check of the public setters.
            Unit panelLayoutHeight = (Unit)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Height", typeof(Unit), Unit.Empty);
            this.SetHeight(panelLayoutHeight);

            ID = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ID", typeof(string), string.Empty);

            Image = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Image", typeof(string), string.Empty);

            ImageAlignment = (PanelImageAlignment)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ImageAlign", typeof(PanelImageAlignment), PanelImageAlignment.UseDefault);

            InfoText = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "InfoText", typeof(string), string.Empty);

            InfoTextAlignment = (PanelTextAlignment)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "InfoTextAlign", typeof(PanelTextAlignment), PanelTextAlignment.UseDefault);

            pkv = info["PanelFormatStyleInfoText"];
            if (pkv != null)
                pkv.DeserializeObject(this.InfoTextFormatStyle);

            Key = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);

            LargeImage = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "LargeImage", typeof(string), string.Empty);

            NextRow = (bool)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "NextRow", typeof(bool), false);

            // Tab state styles are stored under the TS key and loaded into the lazily created
            // TabStateStyles only when that key exists.
            pkv = info["TS"];
            if (pkv != null)
                pkv.DeserializeObject(this.TabStateStyles);

            NavigateUrl = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "NavigateUrl", typeof(string), string.Empty);

            Target = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Target", typeof(string), string.Empty);

            Text = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Text", typeof(string), string.Empty);

            TextAlignment = (PanelTextAlignment)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "TextAlignment", typeof(PanelTextAlignment), PanelTextAlignment.UseDefault);

            ToolTipText = (string)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "ToolTipText", typeof(string), string.Empty);

            UseActiveCaptionStyle = (InheritableBoolean)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "UseActiveCaptionStyle", typeof(InheritableBoolean), InheritableBoolean.Default);

            Unit panelLayoutWidth = (Unit)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "Width", typeof(Unit), Unit.Empty);
            this.SetWidth(panelLayoutWidth);

            // The panel type defaults to Panel when the PANT key is missing.
            panelType = (UIPanelType)global::Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(info, "PANT", typeof(UIPanelType), UIPanelType.Panel);
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(global::Janus.Windows.Common.Layouts.JanusLayoutReader info)
        {
            DeserializeLayout(info);
        }


        /// <summary>
        /// Writes only settings that differ from their defaults, matching how the setters clear
        /// defaults, so a layout lists just what the panel changed. Style objects are written only
        /// after they have been created, and the three caption styles only when HasStyle reports
        /// content.
        /// </summary>
        protected internal virtual void SerializeLayout(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {

            // Reads the backing field rather than the property, so saving never creates an empty
            // style.
            if (activeCaptionFormatStyle != null && activeCaptionFormatStyle.HasStyle())
            {
                writer.AddValue("PanelFormatStyleActiveCaption", activeCaptionFormatStyle);
            }


            if (AllowClose != InheritableBoolean.Default)
            {
                writer.AddValue("AllowClose", this.AllowClose);
            }


            if (AllowResize != InheritableBoolean.Default)
            {
                writer.AddValue("AllowResize", this.AllowResize);
            }


            if (BorderCaption != InheritableBoolean.Default)
            {
                writer.AddValue("BorderCaption", this.BorderCaption);
            }


            Color tempColor = this.BorderCaptionColor;
            if (!tempColor.IsEmpty)
            {
                writer.AddValue("BorderCaptionColor", this.BorderCaptionColor);
            }


            if (BorderPanel != InheritableBoolean.Default)
            {
                writer.AddValue("BorderPanel", this.BorderPanel);
            }


            if (!BorderPanelColor.IsEmpty)
            {
                writer.AddValue("BorderPanelColor", this.BorderPanelColor);
            }


            if (CaptionDisplayMode != PanelCaptionDisplayMode.UseDefault)
            {
                writer.AddValue("CaptionDisplay", this.CaptionDisplayMode);
            }


            if (captionFormatStyle != null && captionFormatStyle.HasStyle())
            {
                writer.AddValue("PanelFormatStyleStandardCaption", captionFormatStyle);
            }


            Unit ht = this.CaptionHeight;
            if (!ht.IsEmpty)
            {
                writer.AddValue("CaptionHeight", this.CaptionHeight);
            }
            if (CaptionStyle != PanelCaptionStyle.UseDefault)
            {
                writer.AddValue("CaptionStyle", this.CaptionStyle);
            }


            if (this.panelCaptionTemplate != null)
            {
                // When the template came from page parsing, its markup is taken from the
                // TemplateBuilder and HtmlEncoded; otherwise captionHtml keeps the value left by
                // an earlier layout load, and an empty one is not written.
                if (typeof(System.Web.UI.TemplateBuilder).IsAssignableFrom(this.panelCaptionTemplate.GetType()))
                {
                    captionHtml = HttpUtility.HtmlEncode(((System.Web.UI.TemplateBuilder)panelCaptionTemplate).Text);
                }

                if (captionHtml != "")
                {
                    writer.AddValue("CT", captionHtml);
                }
            }


            if (CaptionVisible != InheritableBoolean.Default)
            {
                writer.AddValue("CaptionVisible", this.CaptionVisible);
            }


            // Written only when true, so a written Expanded entry is always true and a missing one
            // reads back as false.
            if (GetExpanded())
            {
                writer.AddValue("Expanded", GetExpanded());
            }


            if (Closed)
            {
                writer.AddValue("Closed", Closed);
            }


            if (!Enabled)
            {
                writer.AddValue("Enabled", this.Enabled);
            }


            Unit pht = this.Height;
            if (!pht.IsEmpty)
            {
                writer.AddValue("Height", this.Height);
            }


            if (!string.IsNullOrEmpty(ID))
            {
                writer.AddValue("ID", this.ID);
            }


            if (!string.IsNullOrEmpty(Image))
            {
                writer.AddValue("Image", this.Image);
            }


            if (ImageAlignment != PanelImageAlignment.UseDefault)
            {
                writer.AddValue("ImageAlign", this.ImageAlignment);
            }


            if (!string.IsNullOrEmpty(InfoText))
            {
                writer.AddValue("InfoText", this.InfoText);
            }


            if (InfoTextAlignment != PanelTextAlignment.UseDefault)
            {
                writer.AddValue("InfoTextAlign", this.InfoTextAlignment);
            }


            if (infoTextFormatStyle != null && infoTextFormatStyle.HasStyle())
            {
                writer.AddValue("PanelFormatStyleInfoText", infoTextFormatStyle);
            }


            if (!string.IsNullOrEmpty(Key))
            {
                writer.AddValue("Key", this.Key);
            }


            if (!string.IsNullOrEmpty(LargeImage))
            {
                writer.AddValue("LargeImage", this.LargeImage);
            }


            if (!string.IsNullOrEmpty(NavigateUrl))
            {
                writer.AddValue("NavigateUrl", this.NavigateUrl);
            }


            if (!string.IsNullOrEmpty(Target))
            {
                writer.AddValue("Target", this.Target);
            }


            if (NextRow == true)
            {
                writer.AddValue("NextRow", this.NextRow);
            }

            // Written for every panel, even when it holds the default Panel type.
            writer.AddValue("PANT", panelType);


            // Unlike the caption styles, tab state styles are written without a HasStyle check
            // whenever the object exists.
            if (tabStateStyles != null)
            {
                writer.AddValue("TS", this.tabStateStyles);
            }


            if (!string.IsNullOrEmpty(Text))
            {
                writer.AddValue("Text", this.Text);
            }


            if (TextAlignment != PanelTextAlignment.UseDefault)
            {
                writer.AddValue("TextAlignment", this.TextAlignment);
            }


            if (!string.IsNullOrEmpty(ToolTipText))
            {
                writer.AddValue("ToolTipText", this.ToolTipText);
            }


            if (UseActiveCaptionStyle != InheritableBoolean.Default)
            {
                writer.AddValue("UseActiveCaptionStyle", this.UseActiveCaptionStyle);
            }


            if (!Width.IsEmpty)
            {
                writer.AddValue("Width", this.Width);
            }


        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            SerializeLayout(writer);
        }


        /// <summary>
        /// Layout identifier of the panel; the base returns null and derived classes can override
        /// it. The explicit interface members below forward to these virtual members.
        /// </summary>
        protected internal virtual string IdentifierLayout
        {
            get
            {
                return null;
            }
        }


        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return IdentifierLayout;
            }
        }


        /// <summary>
        /// The base panel is not a collection in layouts; derived classes can override this.
        /// </summary>
        protected internal virtual bool IsCollectionLayout
        {
            get
            {
                return false;
            }
        }


        // Written through the Windows layout classes: no element name is set for collections.
        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return IsCollectionLayout;
            }
        }


        #endregion



        /// <summary>
        /// The wizard interface reads and writes the direct panelMgr field, not the PanelManager
        /// property resolved through the hierarchy.
        /// </summary>
        UIPanelManager IPanelWizardConfigurable.PanelManager { get { return panelMgr; } set { panelMgr = value; } }


        void IParserAccessor.AddParsedSubObject(object obj)
        {
            AddParsedSubObject(obj);
        }

        /// <summary>
        /// When overridden in a derived class, gets the JavaScript that must be sent to the client browser in order
        /// for the client-side functionality of the control to work.
        /// </summary>
        protected internal virtual string GetScriptDefinition()
        {
            // The base panel sends no client script; derived panels can override to supply their
            // own.
            return String.Empty;
        }

        string Janus.Web.UI.Internal.IScriptObject.GetScriptDefinition()
        {
            return GetScriptDefinition();
        }

        /// <summary>
        /// Gets the serverside id of the control (not the rendered id).
        /// </summary>
        /// <value>A string representing the serverside id of the control (not the rendered id)</value>
        string IScriptObject.ObjectID
        {
            // Built once and cached. A panel with a manager link gets MC_p followed by the
            // manager's ClientID; any other panel gets its parent group's ObjectID followed by its
            // Index, and the result is passed to ReplaceDashes. With a manager ClientID of X, the
            // root is MC_pX, its panel at index 1 is MC_pX1, and that panel's child at index 0 is
            // MC_pX10.
            get
            {
                if (objectID == null)
                {
                    if (!(panelMgr == null))
                        objectID = string.Format("MC_p{0}", panelMgr.ClientID);
                    else
                        objectID = string.Format("{0}{1}", ((IScriptObject)parentPanelGroup).ObjectID, Index);
                    Janus.Web.UI.Internal.Utility.ReplaceDashes(ref objectID);
                }

                return objectID;
            }
        }

        #endregion

        #region " Internal. Interface Methods"

        #region " IStateManager Members "

        /// <summary>
        /// Gets a value indicating whether a server control is currently tracking its view state changes.
        /// </summary>
        /// <value><c>true</c> if server control is tracking its view state changes; otherwise, <c>false</c>.</value>
        protected internal virtual bool IsTrackingViewState
        {
            get
            {
                return isTrackingViewState;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return IsTrackingViewState;
            }
        }
        /// <summary>
        /// Loads the server control's previously saved view state information.
        /// </summary>
        /// <param name="savedState">An object that represents the control state to restore.</param>
        protected internal virtual void LoadViewState(object savedState)
        {
            // Null means nothing was saved, which matches the null SaveViewState returns when all
            // five slots are empty.
            if (savedState == null)
                return;
            // The state must be an object array; any other type throws InvalidOperationException.
            if (!(savedState is object[]))
                throw new InvalidOperationException();
            object[] myState = (object[])savedState;

            // Requires exactly five slots, restored in the order SaveViewState wrote them: the
            // StateBag, active caption, caption, info text and tab state styles. Each slot is read
            // through its property, which creates the object if needed, so a saved style is never
            // dropped.
            if (myState.Length != 5)
                throw new InvalidOperationException();

            ((IStateManager)ViewState).LoadViewState(myState[0]);
            ((IStateManager)ActiveCaptionFormatStyle).LoadViewState(myState[1]);
            ((IStateManager)CaptionFormatStyle).LoadViewState(myState[2]);
            ((IStateManager)InfoTextFormatStyle).LoadViewState(myState[3]);
            ((IStateManager)TabStateStyles).LoadViewState(myState[4]);
        }

        void IStateManager.LoadViewState(object state)
        {
            LoadViewState(state);
        }

        /// <summary>
        /// Saves the server control's view-state information.
        /// </summary>
        /// <returns>Returns the server control's current view state. If there is no state associated with the
        /// control, this method returns null.
        /// </returns>
        protected internal virtual object SaveViewState()
        {
            // Packs the StateBag and the four style objects into five slots, leaving null for any
            // object that was never created.
            object[] myState = new object[5];
            myState[0] = (this.myState == null) ? null : ((IStateManager)this.myState).SaveViewState();
            myState[1] = (activeCaptionFormatStyle == null) ? null : ((IStateManager)activeCaptionFormatStyle).SaveViewState();
            myState[2] = (captionFormatStyle == null) ? null : ((IStateManager)captionFormatStyle).SaveViewState();
            myState[3] = (infoTextFormatStyle == null) ? null : ((IStateManager)infoTextFormatStyle).SaveViewState();
            myState[4] = (tabStateStyles == null) ? null : ((IStateManager)tabStateStyles).SaveViewState();
            // Returns the array as soon as any slot holds state, and null when all five are null,
            // so an untouched panel adds nothing to the page's view state.
            for (int i = 0; i < myState.Length; i++)
                if (myState[i] != null)
                    return myState;
            return null;
        }

        object IStateManager.SaveViewState()
        {
            return SaveViewState();
        }

        /// <summary>
        /// Instructs the server control to track changes made to its view state.
        /// </summary>
        protected internal virtual void TrackViewState()
        {
            // The flag is set before ViewState is read, so a bag created by this read already
            // tracks through the lazy getter, and the explicit call covers a bag that existed
            // before. Style objects created earlier are not switched to tracking by this method.
            isTrackingViewState = true;
            ((IStateManager)ViewState).TrackViewState();
        }

        void IStateManager.TrackViewState()
        {
            TrackViewState();
        }

        #endregion

        #region " Style Management Methods"

        /// <summary>
        /// Fully dirties the viewstate, assuring that the style is recalculated.
        /// </summary>
        protected internal virtual void SetDirtyViewStateCore()
        {
            // Marks each existing piece of state dirty so that all of it is saved again in full;
            // objects that were never created are skipped rather than created.
            if (myState != null)
                Janus.Web.UI.Internal.Utility.MarkDirty(myState);
            if (activeCaptionFormatStyle != null)
                activeCaptionFormatStyle.SetDirtyViewStateCore();
            if (captionFormatStyle != null)
                captionFormatStyle.SetDirtyViewStateCore();
            if (infoTextFormatStyle != null)
                infoTextFormatStyle.SetDirtyViewStateCore();
            if (tabStateStyles != null)
                tabStateStyles.SetDirtyViewState();
        }

        internal void SetDirtyViewState()
        {
            SetDirtyViewStateCore();
        }

        /// <summary>
        /// Moves the panel and the specified panel into a new
        /// <see cref="UIPanelGroup"/> object.
        /// </summary>
        /// <param name="groupStyle">The group style. </param>
        /// <param name="panelToGroupWith">The panel to group with.</param>
        /// <returns>A <see cref="UIPanelGroup"/> object.</returns>
        /// <exception cref="ArgumentNullException">
        /// When <paramref name="panelToGroupWith"/> is null.
        /// </exception>
        public UIPanelGroup CreateGroup(PanelGroupStyle groupStyle, UIPanelBase panelToGroupWith)
        {
            // Throws ArgumentNullException for a null partner; the index 1 passed on places this
            // panel first and the partner second in the new group.
            if (panelToGroupWith == null)
                throw new ArgumentNullException("panelToGroupWith");
            return this.CreateGroupCore(groupStyle, panelToGroupWith, 1);
        }

        /// <summary>
        /// Wraps this panel and panelToGroupWith in a new UIPanelGroup that takes this panel's
        /// place: the same parent and slot, the same manager link, and this panel's Height and
        /// Width. An index of 0 puts the partner first and any other index puts it second. If this
        /// panel was the manager's RootPanel, the new group becomes the root, and it receives a
        /// fresh PanelGroupN key.
        /// </summary>
        internal UIPanelGroup CreateGroupCore(PanelGroupStyle groupStyle, UIPanelBase panelToGroupWith, int panelToGroupWithIndex)
        {
            // Recorded before panelMgr is cleared below, since afterwards this panel can no longer
            // tell that it was the root.
            bool isMain = (this.panelMgr != null && this.panelMgr.RootPanel == this);
            int selectedPanelIndex = -1;

            UIPanelGroup panelGroup = new UIPanelGroup();

            if (this.parentPanelGroup != null)
            {
                // Index is read before SetParentPanelGroup(null) removes this panel from the old
                // group, so it is the slot the new group will fill.
                selectedPanelIndex = this.Index;
                // The new group has no previous parent, so this only sets its field; it is
                // inserted into the parent's Panels further down.
                panelGroup.SetParentPanelGroup(this.parentPanelGroup);
            }


            if (this.panelMgr != null)
            {
                // The group takes over the direct manager link; this panel loses it below, so it
                // is no longer treated as the top-level panel.
                panelGroup.panelMgr = this.panelMgr;

            }
            panelGroup.GroupStyle = groupStyle;
            panelGroup.Height = Height;
            panelGroup.Width = Width;

            // Each branch detaches this panel from its old group, removing it from that group's
            // Panels, and drops its manager link before adding it to the new group.
            if (panelToGroupWithIndex == 0)
            {
                panelGroup.Panels.Add(panelToGroupWith);
                SetParentPanelGroup(null);
                if (this.panelMgr != null)
                    this.panelMgr = null;
                panelGroup.Panels.Add(this);
            }
            else
            {
                SetParentPanelGroup(null);
                if (this.panelMgr != null)
                    this.panelMgr = null;
                panelGroup.Panels.Add(this);
                panelGroup.Panels.Add(panelToGroupWith);
            }
            if (panelGroup.ParentGroup != null)
            {
                // Inserting at the saved index keeps the new group in the slot the panel occupied;
                // with -1 it is appended at the end.
                if (selectedPanelIndex != -1)
                    panelGroup.ParentGroup.Panels.Insert(selectedPanelIndex, panelGroup);
                else
                    panelGroup.ParentGroup.Panels.Add(panelGroup);
            }
            // Notifies the manager through InvalidateUnloadedViewState after the hierarchy has
            // changed and before the new group gets its key.
            if (PanelManager != null)
                PanelManager.InvalidateUnloadedViewState();

            //assign a unique key to the new group
            panelGroup.Key = GetUniqueGroupKey();

            //if the new group replaces the root panel of the UIPanelManager, assign it
            if (isMain && panelGroup.panelMgr != null)
                panelGroup.panelMgr.RootPanel = panelGroup;

            return panelGroup;
        }

        /// <summary>
        /// Returns true when no group anywhere under panelCollection already uses keyValue,
        /// compared case-insensitively with the invariant culture; a null collection counts as
        /// free. Plain panels are not compared, only groups, and each group's Panels are searched
        /// recursively.
        /// </summary>
        private bool GetGroupKey(UIPanelCollection panelCollection, string keyValue)
        {
            //if there are no panels in the collection, the key does not exist
            if (panelCollection == null)
                return true;

            foreach (UIPanelBase panel in panelCollection)
            {
                //only the nested groups are verified
                if (panel is UIPanelGroup)
                {
                    //the key is already used by a group
                    if (string.Compare(panel.Key, keyValue, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        return false;
                    //the key is already used by a group nested within this group
                    if (!GetGroupKey((panel as UIPanelGroup).Panels, keyValue))
                        return false;
                }
            }
            //no group in the hierarchy uses the key
            return true;
        }

        /// <summary>
        /// Tries PanelGroup1, PanelGroup2 and so on, checking the whole manager hierarchy each
        /// time, and returns the first key no group uses. With groups keyed PanelGroup1 and
        /// panelgroup2 present, the loop returns PanelGroup3 because the comparison ignores case.
        /// </summary>
        private string GetUniqueGroupKey()
        {
            int groupCounter = 1;
            string baseKey = "PanelGroup";
            string groupKey = baseKey + groupCounter.ToString();
            while (!GetGroupKey(PanelManager.Panels, groupKey))
            {
                groupCounter++;
                groupKey = baseKey + groupCounter.ToString();
            }
            return groupKey;
        }
        #endregion

        #region " Panel Hierarchy Methods"

        /// <summary>
        /// Sets the panel group that contains the specified panel.
        /// </summary>
        /// <param name="panelGroup">The panel group.</param>
        internal void SetParentPanelGroup(UIPanelGroup panelGroup)
        {
            // Removes the panel from its current group's Panels before switching the field, so it
            // is not listed by the old group afterwards; passing null just detaches it.
            if (parentPanelGroup != null)
                parentPanelGroup.Panels.Remove(this);
            parentPanelGroup = panelGroup;
        }

        /// <summary>
        /// Returns a reference to the client-side script function that causes the specified
        /// client-side event to occur, passing the specified arguments.
        /// </summary>
        /// <param name="eventName">The name of the client-side event.</param>
        /// <param name="arguments">The arguments to include when raising the client-side event.</param>
        /// <returns>A reference to a client-side script function.</returns>
        protected internal virtual string GetClientEvent(string eventName, params string[] arguments)
        {
            // Null arguments become an empty array so that the join below has something to work
            // on.
            if (arguments == null)
                arguments = new string[0];
            // Places the event name inside the getElementById call and appends the comma-joined
            // arguments after EventArguments; with no arguments the string ends right after
            // EventArguments.
            string sArgument = string.Format("Document.getElementById('{0}').EventArguments.{1}",
                eventName,
                arguments.Length == 0 ? string.Empty : string.Join(",", arguments));

            return sArgument;
        }

        /// <summary>
        /// Retrieves the javascript string for post back event.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        protected internal virtual string GetServerEvent(string eventName, string[] arguments)
        {
            if (arguments == null)
                arguments = new string[0];
            // Joins the event name and arguments with a bar into the postback argument and returns
            // the page's postback hyperlink that targets the manager. For SelectTabPanel with g1
            // and g10 the argument is SelectTabPanel|g1|g10.
            string sArgument = string.Format("{0}{1}", eventName,
                arguments.Length == 0 ? string.Empty : "|" + string.Join("|", arguments));
            return PanelManager.Page.ClientScript.GetPostBackClientHyperlink(PanelManager, sArgument);
        }

        /// <summary>
        /// Applies a style to a panel using the specified UIFormatStyle.
        /// </summary>
        /// <param name="style">The style.</param>
        protected internal virtual void MapFormatStyle(UIFormatStyle style)
        {
            // Routes a parsed style by its _element name into one of three slots, replacing any
            // existing style with a fresh one that tracks if needed and copying the parsed values
            // into it with MergeWith. An unknown element name changes nothing.
            switch (style._element)
            {
                case "PanelFormatStyleActiveCaption":
                    activeCaptionFormatStyle = new UIFormatStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)activeCaptionFormatStyle).TrackViewState();
                    activeCaptionFormatStyle.MergeWith(style);
                    break;
                case "PanelFormatStyleStandardCaption":
                    this.captionFormatStyle = new UIFormatStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)this.captionFormatStyle).TrackViewState();
                    this.captionFormatStyle.MergeWith(style);
                    break;
                case "PanelFormatStyleInfoText":
                    this.infoTextFormatStyle = new UIFormatStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)this.infoTextFormatStyle).TrackViewState();
                    this.infoTextFormatStyle.MergeWith(style);
                    break;
            }
        }

        /// <summary>
        /// Invoked when the panel is closed.
        /// </summary>
        protected internal virtual void OnPanelClosed()
        {

        }

        internal void RenderTabImage(HtmlTextWriter wrt, UIPanelGroup parentPanelGroup)
        {
            // Shorthand for a tab image with the small image allowed and no CSS classes, so the
            // format styles decide its look.
            RenderTabImage(wrt, parentPanelGroup, true, null);
        }

        /// <summary>
        /// Writes one tab cell holding a 16x16 image taken from Image or, when that is empty, from
        /// LargeImage; nothing is written when both are empty. The parent group's selected panel
        /// decides between selected and normal looks.
        /// </summary>
        internal void RenderTabImage(HtmlTextWriter wrt, UIPanelGroup parentPanelGroup, bool alloweShowSmallImage, string[] css)
        {
            string imageFilePath = this.GetResolvedImageUrl();
            if (string.IsNullOrEmpty(imageFilePath))
                imageFilePath = this.GetResolvedLargeImageUrl();
            if (!string.IsNullOrEmpty(imageFilePath))
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Align, "right");
                // Without css, the resolved selected or normal tab style supplies a class when it
                // has one and inline attributes otherwise; with css, index 2 is the selected class
                // and index 0 the normal one.
                if (css == null)
                {
                    if (this == parentPanelGroup.SelectedPanel)
                    {
                        UIFormatStyle format = GetSelectedTabFormatStyle();
                        if (format.HasCssClass())
                            wrt.AddAttribute(HtmlTextWriterAttribute.Class, format.CssClass);
                        else
                            format.AddAttributesToRender(wrt);
                    }
                    else
                    {
                        UIFormatStyle format = GetTabFormatStyle();
                        if (format.HasCssClass())
                            wrt.AddAttribute(HtmlTextWriterAttribute.Class, format.CssClass);
                        else
                            format.AddAttributesToRender(wrt);
                    }
                }
                else
                {
                    if (this == parentPanelGroup.SelectedPanel)
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, css[2]);
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, css[0]);
                }
                // With client script on, mouse over, out and click call SelectTabPanel with the M,
                // F and C flags; a panel with a NavigateUrl gets no click handler because the
                // anchor below handles the click. With it off, a click posts back with the group
                // and panel object IDs.
                if (PanelManager.Enabled)
                {
                    string groupId = string.Format("'{0}'", ((IScriptObject)this.parentPanelGroup).ObjectID);
                    wrt.AddAttribute("onMouseOver", GetClientEvent("SelectTabPanel", new string[] { groupId, Index.ToString(), "'M'" }));
                    wrt.AddAttribute("onMouseOut", GetClientEvent("SelectTabPanel", new string[] { groupId, Index.ToString(), "'F'" }));
                    if (string.IsNullOrEmpty(this.NavigateUrlInternal))
                        wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetClientEvent("SelectTabPanel", new string[] { groupId, Index.ToString(), "'C'" }));
                }
                else
                {
                    wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetServerEvent("SelectTabPanel", new string[] { ((IScriptObject)this.ParentGroup).ObjectID, ((IScriptObject)this).ObjectID }));
                }
                // When the small image is not allowed, the cell is still written but hidden with
                // display none, and under DynamicPopulate also set to hidden visibility.
                if (!alloweShowSmallImage)
                {
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    if (PanelManager != null && PanelManager.DynamicPopulate)
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                }
                // The cell id joins the manager's ClientID, MT and the panel index, such as
                // Mgr1MT2 for index 2 when the ClientID is Mgr1.
                wrt.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}MT{1}", PanelManager.ClientID, Index));
                wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                // An anchor wraps the image only when a resolved NavigateUrl exists; the matching
                // end tag further down is guarded by the same test, so the tags stay balanced.
                if (!string.IsNullOrEmpty(this.NavigateUrlInternal))
                {
                    wrt.AddAttribute(HtmlTextWriterAttribute.Href, this.NavigateUrlInternal);
                    if (!string.IsNullOrEmpty(Target))
                        wrt.AddAttribute(HtmlTextWriterAttribute.Target, Target);
                    wrt.RenderBeginTag(HtmlTextWriterTag.A);
                }
                wrt.AddAttribute("galleryimg", "no");
                wrt.AddAttribute(HtmlTextWriterAttribute.Title, Text);
                wrt.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                wrt.AddAttribute(HtmlTextWriterAttribute.Align, "absMiddle");
                wrt.AddAttribute(HtmlTextWriterAttribute.Src, imageFilePath);
                wrt.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(16).ToString());
                wrt.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Pixel(16).ToString());
                wrt.RenderBeginTag(HtmlTextWriterTag.Img);
                wrt.RenderEndTag();

                if (!string.IsNullOrEmpty(this.NavigateUrlInternal))
                    wrt.RenderEndTag();
                wrt.RenderEndTag();
            }
        }

        /// <summary>
        /// Renders with a CSS class and no format style.
        /// </summary>
        internal void RenderTabButton(HtmlTextWriter wrt, string css)
        {
            RenderTabButton(wrt, css, null);
        }

        internal void RenderTabButton(HtmlTextWriter wrt, UIFormatStyle format)
        {
            RenderTabButton(wrt, null, format);
        }

        /// <summary>
        /// Gets the access key marked in the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The access key, or an empty string when the text has none.</returns>
        private string GetAccessKey(string text)
        {
            // Collapses whitespace and returns the url group of the first src="..." match in the
            // text, or an empty string when there is no match or the regex throws. RenderTabButton
            // treats a non-empty result as an access key.
            string accessKey = string.Empty;
            try
            {
                text = System.Text.RegularExpressions.Regex.Replace(text, @"\s", " ");
                System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(text, "src=\"(?<url>.*)\";?");
                if (matches != null && matches.Count > 0)
                    accessKey = matches[0].Groups["url"].Value;
            }
            catch { }
            return accessKey;
        }

        /// <summary>
        /// Formats the access key marker in the specified text for display,
        /// when the client-side functionality is enabled.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The text to render.</returns>
        private string FormatAccessKey(string text)
        {
            // Only with client script or DynamicPopulate on, collapses whitespace and replaces the
            // src="..." span with src="" before the text is written; otherwise the text is
            // returned unchanged.
            if (PanelManager.Enabled || PanelManager.DynamicPopulate)
            {
                try
                {
                    text = System.Text.RegularExpressions.Regex.Replace(text, @"\s", " ");
                    text = System.Text.RegularExpressions.Regex.Replace(text, "src=\"(?<url>.*)\";?", "src=" + @"""""");
                }
                catch
                {
                }
            }
            return text;
        }

        /// <summary>
        /// Returns null without a NavigateUrl. Otherwise wraps the HtmlEncoded URL in quotes, adds
        /// the encoded Target as a second quoted argument when set, and wraps both in url(...), for
        /// example url('a.aspx','_new').
        /// </summary>
        private string GetUrlFromJavaScript()
        {
            string url = null;
            if (!string.IsNullOrEmpty(this.NavigateUrlInternal))
            {
                url = string.Format("'{0}'", PanelManager.Page.Server.HtmlEncode(this.NavigateUrlInternal));
                if (!string.IsNullOrEmpty(this.Target))
                    url += "," + string.Format("'{0}'", PanelManager.Page.Server.HtmlEncode(this.Target));
                url = string.Format("url({0})", url);
            }
            return url;
        }

        /// <summary>
        /// Writes one tab button cell. Office 2003 and 2007 styles build an inner table of scheme
        /// edge cells around the text; other styles build a left border cell, a fill cell and a
        /// right border cell from the format's border and fill settings. A separator cell may
        /// follow.
        /// </summary>
        internal void RenderTabButton(HtmlTextWriter wrt, string css, UIFormatStyle format)
        {
            // Compares with the parent's selected panel, so the panel must belong to a group;
            // IsSelected, used further down, gives the same answer for grouped panels.
            bool isSelected = ParentGroup.SelectedPanel == this;
            // A format style is used only when css is null or empty and a format is given;
            // otherwise css becomes the cell class.
            bool useFormatStyle = (css == null || css.Length == 0) && format != null;
            if (useFormatStyle)
            {
                wrt.AddStyleAttribute("padding", "0px 0px 0px 0px");
            }
            else
            {
                if (PanelManager.IsOffice2003Style)
                    wrt.AddStyleAttribute("padding", "0px 0px 0px 0px");
                wrt.AddAttribute(HtmlTextWriterAttribute.Class, css);
            }

            #region MouseEvents
            // Client handlers pass C, M or F first, then the index and quoted group id; a
            // NavigateUrl is added as the url(...) fragment so the click handler receives it.
            if (PanelManager.Enabled)
            {
                string groupId = ((IScriptObject)ParentGroup).ObjectID;
                string url = GetUrlFromJavaScript();
                if (!string.IsNullOrEmpty(url))
                    wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetClientEvent("SelectTabPanel", new string[] { "'C'", Index.ToString(), string.Format("'{0}'", groupId), url }));
                else
                    wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetClientEvent("SelectTabPanel", new string[] { "'C'", Index.ToString(), string.Format("'{0}'", groupId) }));
                wrt.AddAttribute("onMouseOver", GetClientEvent("SelectTabPanel", new string[] { "'M'", Index.ToString(), string.Format("'{0}'", groupId) }));
                wrt.AddAttribute("onMouseOut", GetClientEvent("SelectTabPanel", new string[] { "'F'", Index.ToString(), string.Format("'{0}'", groupId) }));
                // Only a non-empty result from GetAccessKey adds an accesskey attribute and an
                // onFocus handler that selects the tab.
                string accessKey = GetAccessKey(Text);
                if (accessKey.Length > 0)
                {
                    wrt.AddAttribute(HtmlTextWriterAttribute.Accesskey, GetAccessKey(Text));
                    wrt.AddAttribute("onFocus", GetClientEvent("SelectTabPanel", new string[] { "'C'", Index.ToString(), string.Format("'{0}'", groupId) }));
                }
            }
            else
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetServerEvent("SelectTabPanel", new string[] { ((IScriptObject)ParentGroup).ObjectID, ((IScriptObject)this).ObjectID }));
            }
            #endregion

            // The Standard style aligns the cell toward the panel body: top when the tab strip
            // sits at the bottom and bottom otherwise.
            if (PanelManager.VisualStyle == PanelVisualStyle.Standard)
            {
                if (this.ParentGroup.GetTabStripAlignment() == TabStripAlignment.Bottom)
                    wrt.AddStyleAttribute("vertical-align", "top");
                else
                    wrt.AddStyleAttribute("vertical-align", "bottom");
            }
            // The id is set only with client script on, unlike RenderTabImage and
            // RenderOutlookButton, which always set it.
            if (this.PanelManager.Enabled)
                wrt.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}MT{1}", this.PanelManager.ClientID, Index));

            wrt.RenderBeginTag(HtmlTextWriterTag.Td);
            // Office styles open an inner table; Office 2007 applies the format's attributes to
            // it, so that style needs a non-null format.
            if (PanelManager.IsOffice2003Style || PanelManager.IsOffice2007())
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                wrt.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                if (PanelManager.IsOffice2007())
                    format.AddAttributesToRender(wrt);
                wrt.RenderBeginTag(HtmlTextWriterTag.Table);
                UIFormatStyle fmt;
                if (IsSelected)
                    fmt = GetSelectedTabFormatStyle();
                else
                    fmt = GetTabFormatStyle();
                if (PanelManager.IsOffice2007())
                    fmt.AddCssStyleAttributesToRender(wrt);
                // Bottom strips start with the D and E scheme cells and top strips with A and B.
                // Office 2007 applies scheme styles inline for the selected or normal state;
                // Office 2003 uses scheme CSS classes. The first cell holds a non-breaking space
                // and is closed, and the second stays open for the text.
                wrt.RenderBeginTag(HtmlTextWriterTag.Tr);
                //the left exterior and interior edges
                if (ParentGroup.GetTabStripAlignment() == TabStripAlignment.Bottom)
                {
                    if (PanelManager.IsOffice2007())
                    {
                        UIFormatStyle formatStyleCellCtrlD = new UIFormatStyle();
                        this.PanelManager.GetSchemeProvider().ApplySchemeStyle(formatStyleCellCtrlD, UISchemeElement.TabButtonCellD, isSelected);
                        formatStyleCellCtrlD.AddAttributesToRender(wrt);
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonCellD));
                    wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");

                    wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                    wrt.Write("&nbsp;");
                    wrt.RenderEndTag();

                    if (PanelManager.IsOffice2007())
                    {
                        UIFormatStyle formatStyleCtrlE = new UIFormatStyle();
                        this.PanelManager.GetSchemeProvider().ApplySchemeStyle(formatStyleCtrlE, UISchemeElement.TabButtonCellE, isSelected);
                        formatStyleCtrlE.AddAttributesToRender(wrt);
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonCellE));
                    wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                    if (PanelManager.TabSettings.TextOrientation == TextOrientation.Vertical)
                        wrt.AddStyleAttribute("text-orientation", "sideways-left");

                    wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                }
                else
                {
                    if (PanelManager.IsOffice2007())
                    {
                        UIFormatStyle formatStyleCellCtrlA = new UIFormatStyle();
                        this.PanelManager.GetSchemeProvider().ApplySchemeStyle(formatStyleCellCtrlA, UISchemeElement.TabButtonCellA, isSelected);
                        formatStyleCellCtrlA.AddAttributesToRender(wrt);
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonCellA));
                    wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");

                    wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                    wrt.Write("&nbsp;");
                    wrt.RenderEndTag();

                    if (PanelManager.IsOffice2007())
                    {
                        UIFormatStyle formatStyleCellCtrlB = new UIFormatStyle();
                        this.PanelManager.GetSchemeProvider().ApplySchemeStyle(formatStyleCellCtrlB, UISchemeElement.TabButtonCellB, isSelected);
                        formatStyleCellCtrlB.AddAttributesToRender(wrt);
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonCellB));
                    wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                    wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                }
            }
            else
            {
                // From here on the border and fill settings of format are read, so this path
                // expects a non-null format even when css supplied the class.
                if (useFormatStyle)
                    format.AddAttributesToRender(wrt);
                wrt.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                wrt.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                wrt.RenderBeginTag(HtmlTextWriterTag.Table);

                wrt.RenderBeginTag(HtmlTextWriterTag.Tr);
                wrt.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
                // Under HideAdjacentBorders or HideAdjacentRightBorder the left border cell is
                // hidden on the tab right after the selected one; with tab 2 selected, tab 3 hides
                // its left border.
                if (this.PanelManager.TabSettings.TabSelectedBehavior != TabSelectedBehavior.None)
                {
                    if (this.PanelManager.TabSettings.TabSelectedBehavior == TabSelectedBehavior.HideAdjacentBorders || this.PanelManager.TabSettings.TabSelectedBehavior == TabSelectedBehavior.HideAdjacentRightBorder)
                    {
                        if (Index - 1 == ParentGroup.SelectedPanel.Index)
                            wrt.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    }
                }
                // Without border CSS or image the cell is fixed at 1 pixel wide; with either, an
                // empty div carries the class or the background image, and CSS wins over the
                // image.
                if (format.LeftBorderCss.Length == 0 && format.LeftBorderImagePath.Length == 0)
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
                wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                if (format.LeftBorderCss.Length > 0 || format.LeftBorderImagePath.Length > 0)
                {
                    if (format.LeftBorderCss.Length > 0)
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, format.LeftBorderCss);
                    else if (format.LeftBorderImagePath.Length > 0)
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, String.Format("url('{0}')", format.LeftBorderImagePath));
                    wrt.RenderBeginTag(HtmlTextWriterTag.Div);
                    wrt.RenderEndTag();
                }
                wrt.RenderEndTag();
                // The fill cell takes the fill CSS class when set and otherwise the fill image as
                // its background; it stays open for the text span.
                if (format.FillAreaCss.Length > 0)
                    wrt.AddAttribute(HtmlTextWriterAttribute.Class, format.FillAreaCss);
                else if (format.FillAreaImagePath.Length > 0)
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, String.Format("url('{0}')", format.FillAreaImagePath));
                wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                if (PanelManager.TabSettings.TextOrientation == TextOrientation.Vertical)
                    wrt.AddStyleAttribute("text-orientation", "sideways-left");
                wrt.RenderBeginTag(HtmlTextWriterTag.Td);
            }

            if (this.PanelManager.TabSettings.TextOrientation == TextOrientation.Vertical)
            {
                if (PanelManager.IsOffice2003Style || PanelManager.IsOffice2007())
                    wrt.AddStyleAttribute("text-align", "middle");
            }

            // The text span is nowrap with ToolTipText as its title, an optional anchor for
            // NavigateUrl, a 16-pixel image and a space when Image resolves, then the Text after
            // FormatAccessKey.
            wrt.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
            if (this.ToolTipText.Length > 0)
                wrt.AddAttribute(HtmlTextWriterAttribute.Title, this.ToolTipText);
            wrt.RenderBeginTag(HtmlTextWriterTag.Span);
            if (!string.IsNullOrEmpty(NavigateUrlInternal))
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Href, NavigateUrlInternal);
                if (!string.IsNullOrEmpty(Target))
                    wrt.AddAttribute(HtmlTextWriterAttribute.Target, Target);
                wrt.RenderBeginTag(HtmlTextWriterTag.A);
            }
            //tab image & text
            string imageUrl = GetResolvedImageUrl();
            if (!string.IsNullOrEmpty(imageUrl))
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Align, "absMiddle");
                wrt.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl);
                wrt.AddAttribute(HtmlTextWriterAttribute.Title, this.Text);
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(16).ToString());
                wrt.RenderBeginTag(HtmlTextWriterTag.Img);
                wrt.RenderEndTag();
                wrt.Write("&nbsp;");
            }
            wrt.Write(FormatAccessKey(Text));
            if (!string.IsNullOrEmpty(this.NavigateUrlInternal))
                wrt.RenderEndTag();
            wrt.RenderEndTag();

            // Office styles close the text cell, add the right edge cell, F for bottom strips and
            // C for top ones, each holding a non-breaking space, and then close the row and the
            // inner table.
            if (PanelManager.IsOffice2003Style || PanelManager.IsOffice2007())
            {
                wrt.RenderEndTag();
                if (ParentGroup.GetTabStripAlignment() == TabStripAlignment.Bottom)
                {
                    if (PanelManager.IsOffice2007())
                    {
                        UIFormatStyle formatStyleCellCtrlF = new UIFormatStyle();
                        this.PanelManager.GetSchemeProvider().ApplySchemeStyle(formatStyleCellCtrlF, UISchemeElement.TabButtonCellF, isSelected);
                        formatStyleCellCtrlF.AddAttributesToRender(wrt);
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonCellF));
                    wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                    wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                    wrt.Write("&nbsp;");
                    wrt.RenderEndTag();
                }
                else
                {
                    if (PanelManager.IsOffice2007())
                    {
                        UIFormatStyle formatStyleCellCtrlC = new UIFormatStyle();
                        this.PanelManager.GetSchemeProvider().ApplySchemeStyle(formatStyleCellCtrlC, UISchemeElement.TabButtonCellC, isSelected);
                        formatStyleCellCtrlC.AddAttributesToRender(wrt);
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonCellC));
                    wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                    wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                    wrt.Write("&nbsp;");
                    wrt.RenderEndTag();
                }
                wrt.RenderEndTag();
                wrt.RenderEndTag();
            }
            else
            {
                // Other styles close the fill cell and write the right border cell. Under
                // HideAdjacentBorders it is hidden on the tab just before the selected one, so
                // with tab 2 selected, tab 1 hides its right border.
                wrt.RenderEndTag();
                wrt.AddStyleAttribute(HtmlTextWriterStyle.FontSize, FontUnit.Point(1).ToString());
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
                if (this.PanelManager.TabSettings.TabSelectedBehavior != TabSelectedBehavior.None)
                {
                    if (this.PanelManager.TabSettings.TabSelectedBehavior == TabSelectedBehavior.HideAdjacentBorders)
                    {
                        if (Index + 1 == ParentGroup.SelectedPanel.Index)
                            wrt.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                    }
                }
                // Same width and div rules as the left border, using the right border CSS and
                // image path.
                if (format.RightBorderCss.Length == 0 && format.RigthBorderImagePath.Length == 0)
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
                wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                if (format.RightBorderCss.Length > 0 || format.RigthBorderImagePath.Length > 0)
                {
                    if (format.RightBorderCss.Length > 0)
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, format.RightBorderCss);
                    else if (format.RigthBorderImagePath.Length > 0)
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, String.Format("url('{0}')", format.RigthBorderImagePath));
                    wrt.RenderBeginTag(HtmlTextWriterTag.Div);
                    wrt.RenderEndTag();
                }
                wrt.RenderEndTag();
                wrt.RenderEndTag();
                wrt.RenderEndTag();
            }
            // Closes the outer tab cell opened before the style-specific content.
            wrt.RenderEndTag();
            // A separator cell follows every tab but the last when the group uses a separator tab
            // style. Its id joins the manager's ClientID with MT8, the same for every separator.
            if (ParentGroup.IsTabStyleSeparator() && Index != ParentGroup.Panels.Count - 1)
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}MT8", this.PanelManager.ClientID));
                if (this.PanelManager.IsOffice2003Style || this.PanelManager.IsOffice2007())
                {
                    if (this.PanelManager.IsOffice2007())
                    {
                        wrt.AddStyleAttribute("padding", "0px 1px 0px 1px");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(2).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                        wrt.AddStyleAttribute("text-align", "center");
                        wrt.AddStyleAttribute("vertical-align", "middle");
                    }
                    else
                        wrt.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.TabButtonSeparator));
                }
                else
                {
                    // Under HideAdjacentBorders the separator is hidden on both sides of the
                    // selected tab: after the selected tab itself and after the tab just before
                    // it.
                    if (this.PanelManager.TabSettings.TabSelectedBehavior != TabSelectedBehavior.None)
                    {
                        if (this.PanelManager.TabSettings.TabSelectedBehavior == TabSelectedBehavior.HideAdjacentBorders)
                        {
                            if (isSelected || Index + 1 == ParentGroup.SelectedPanel.Index)
                                wrt.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                        }
                    }
                    // The separator width comes from TabSettings.TabSeparatorWidth, with overflow
                    // hidden.
                    wrt.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(PanelManager.TabSettings.TabSeparatorWidth).ToString());
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                }
                wrt.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
                wrt.RenderBeginTag(HtmlTextWriterTag.Td);
                // The Standard style draws the separator as a 1-pixel full-height div. Other
                // styles draw a span hidden beside the selected tab, absolutely positioned with
                // fixed sizes that differ for Office 2007; Office 2003 gets the span with no extra
                // size styles.
                if (this.PanelManager.VisualStyle == PanelVisualStyle.Standard)
                {
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(1).ToString());
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                    wrt.RenderBeginTag(HtmlTextWriterTag.Div);
                    wrt.RenderEndTag();
                }
                else
                {
                    // Hidden when this tab is selected or the next tab is; the null check covers a
                    // group with no selected panel.
                    if (isSelected
                        || ParentGroup.SelectedPanel != null && Index + 1 == ParentGroup.SelectedPanel.Index)
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                    if (!this.PanelManager.IsOffice2003Style && !this.PanelManager.IsOffice2007())
                    {
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(2).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Top, "1px");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Left, Unit.Pixel(0).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.FromArgb(158, 190, 245)));
                        wrt.AddStyleAttribute("border-left-color", String.Format("{0}", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window)));
                    }
                    else if (this.PanelManager.IsOffice2007())
                    {
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(13).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(2).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Top, Unit.Percentage(10).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Left, Unit.Pixel(0).ToString());
                        wrt.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                    }
                    wrt.RenderBeginTag(HtmlTextWriterTag.Span);
                    wrt.RenderEndTag();
                }
                wrt.RenderEndTag();
            }
        }

        /// <summary>
        /// Renders with an empty css and no format style.
        /// </summary>
        internal void RenderTabButton(HtmlTextWriter wrt)
        {
            RenderTabButton(wrt, String.Empty);
        }

        /// <summary>
        /// Renders the panel button as an OutlookNavigatorStyle. This method is
        /// called only when the <see cref="UIPanelGroup.GroupStyle"/> property 
        /// of the <see cref="UIPanelGroup"/> is set to <see cref="PanelGroupStyle.OutlookNavigator"/>.
        /// </summary>
        /// <param name="wrt">The HTML writer.</param>
        /// <param name="parentPanelGroup">The group that contains the panel.</param>
        /// <param name="css">The css classes of the button, or null to use the format styles.</param>
        internal void RenderOutlookButton(HtmlTextWriter wrt, UIPanelGroup parentPanelGroup, string[] css)
        {
            // The background color comes from the parent group's resolved panel border color,
            // written as a style value under three property names.
            string backgroundColor = string.Format("background-color:{0};", System.Drawing.ColorTranslator.ToHtml(parentPanelGroup.ConsolidateBorderPanelColorValueFromHierarchy()));
            wrt.AddStyleAttribute("background-Color", backgroundColor);
            wrt.AddStyleAttribute("background-color", backgroundColor);
            wrt.AddStyleAttribute("backgroundColor", backgroundColor);
            // With css, index 2 is the selected class and index 0 the normal one; without it, the
            // resolved tab style supplies a class or inline attributes.
            if (css != null)
            {
                if (this == parentPanelGroup.SelectedPanel)
                    wrt.AddAttribute(HtmlTextWriterAttribute.Class, css[2]);
                else
                    wrt.AddAttribute(HtmlTextWriterAttribute.Class, css[0]);
            }
            else
            {
                UIFormatStyle format = null;
                if (this == parentPanelGroup.SelectedPanel)
                    format = GetSelectedTabFormatStyle();
                else
                    format = GetTabFormatStyle();
                if (format.HasCssClass())
                    wrt.AddAttribute(HtmlTextWriterAttribute.Class, format.CssClass);
                else
                    format.AddAttributesToRender(wrt);
            }
            // Every button gets the fixed defaultOutlookButtonHeight of 32 pixels.
            wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(defaultOutlookButtonHeight).ToString());

            // Same handler rules as RenderTabImage: client events with M, F and C flags when
            // script is on and no click handler with a NavigateUrl, otherwise a postback on click.
            if (PanelManager.Enabled)
            {
                string groupId = string.Format("'{0}'", ((IScriptObject)this.parentPanelGroup).ObjectID);
                wrt.AddAttribute("onMouseOver", GetClientEvent("SelectTabPanel", new string[] { groupId, Index.ToString(), "'M'" }));
                wrt.AddAttribute("onMouseOut", GetClientEvent("SelectTabPanel", new string[] { groupId, Index.ToString(), "'F'" }));
                if (string.IsNullOrEmpty(this.NavigateUrlInternal))
                    wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetClientEvent("SelectTabPanel", new string[] { groupId, Index.ToString(), "'C'" }));
            }
            else
                wrt.AddAttribute(HtmlTextWriterAttribute.Onclick, GetServerEvent("SelectTabPanel", new string[] { ((IScriptObject)this.ParentGroup).ObjectID, ((IScriptObject)this).ObjectID }));

            wrt.AddAttribute(HtmlTextWriterAttribute.Id, String.Format("{0}MT{1}", this.PanelManager.ClientID, Index));
            wrt.RenderBeginTag(HtmlTextWriterTag.Td);
            // The text span is full width, nowrap and clips overflow; an ellipsis is added only
            // when the manager has no explicit width.
            wrt.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            wrt.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 4px 0px 4px");
            if (!this.PanelManager.HasExplicitWidth)
                wrt.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "ellipsis");
            wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());

            wrt.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
            wrt.RenderBeginTag(HtmlTextWriterTag.Span);
            // With a NavigateUrl, a block anchor filling the span wraps the image and text, so the
            // whole button area is a link.
            if (!String.IsNullOrEmpty(this.NavigateUrlInternal))
            {
                if (this.PanelManager.ShowHyperlinkUnderline)
                    wrt.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "none");
                wrt.AddAttribute(HtmlTextWriterAttribute.Href, this.NavigateUrlInternal);
                if (!string.IsNullOrEmpty(Target))
                    wrt.AddAttribute(HtmlTextWriterAttribute.Target, Target);
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
                wrt.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
                wrt.AddAttribute("asd", "return false;");
                wrt.RenderBeginTag(HtmlTextWriterTag.A);
            }

            // Only the large image is used here, at 24x24 pixels followed by three non-breaking
            // spaces before the text.
            string imageFilePath = this.GetResolvedLargeImageUrl();
            if (!string.IsNullOrEmpty(imageFilePath))
            {
                wrt.AddAttribute(HtmlTextWriterAttribute.Title, Text);
                wrt.AddAttribute(HtmlTextWriterAttribute.Align, "absMiddle");
                wrt.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                wrt.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(24).ToString());
                wrt.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Pixel(24).ToString());
                wrt.AddAttribute(HtmlTextWriterAttribute.Src, imageFilePath);
                wrt.RenderBeginTag(HtmlTextWriterTag.Img);
                wrt.RenderEndTag();
                wrt.Write("&nbsp;");
                wrt.Write("&nbsp;");
                wrt.Write("&nbsp;");
            }

            if (!String.IsNullOrEmpty(this.Text))
            {
                wrt.Write(this.Text);
            }

            if (!String.IsNullOrEmpty(this.NavigateUrlInternal))
            {
                wrt.RenderEndTag();
            }
            wrt.RenderEndTag();
            wrt.RenderEndTag();
        }

        internal void RenderOutlookButton(HtmlTextWriter wrt, UIPanelGroup parentPanelGroup)
        {
            RenderOutlookButton(wrt, parentPanelGroup, null);
        }

        /// <summary>
        /// Returns three arrays of caption part codes for the left, center and right cells: 0
        /// image, 1 text, 2 info text. The image is placed only in Image or ImageAndText mode and
        /// only for Near or Far; text and info text only in ImageAndText or Text mode. For
        /// ImageAndText with image Near, text Near and info Far the result is [0,1], [], [2].
        /// </summary>
        private object[] GetTwoDimensionalArrayForPanelRows()
        {
            object[] captionItemAlignments = new object[3];

            ArrayList captionImageAlignment = new ArrayList();
            if (ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.Image || ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.ImageAndText)
            {
                if (ConsolidateImageAlignmentValueFromHierarchy() == PanelImageAlignment.Near)
                    captionImageAlignment.Add(0);
            }

            if (ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.ImageAndText || ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.Text)
            {
                if (ConsolidateTextAlignmentValueFromHierarchy() == PanelTextAlignment.Near)
                    captionImageAlignment.Add(1);
                if (ConsolidateInfoTextAlignmentValueFromHierarchy() == PanelTextAlignment.Near)
                    captionImageAlignment.Add(2);
            }
            // ArrayList.ToArray copies the items, so clearing the list afterwards leaves the
            // stored bucket intact for reuse of the list.
            captionItemAlignments[0] = captionImageAlignment.ToArray();
            captionImageAlignment.Clear();
            if (ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.ImageAndText || ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.Text)
            {
                if (ConsolidateTextAlignmentValueFromHierarchy() == PanelTextAlignment.Center)
                    captionImageAlignment.Add(1);
                if (ConsolidateInfoTextAlignmentValueFromHierarchy() == PanelTextAlignment.Center)
                    captionImageAlignment.Add(2);
            }
            captionItemAlignments[1] = captionImageAlignment.ToArray();
            captionImageAlignment.Clear();
            if (ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.Image || ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.ImageAndText)
            {
                if (ConsolidateImageAlignmentValueFromHierarchy() == PanelImageAlignment.Far)
                    captionImageAlignment.Add(0);
            }
            if (ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.ImageAndText || ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.Text)
            {
                if (ConsolidateTextAlignmentValueFromHierarchy() == PanelTextAlignment.Far)
                    captionImageAlignment.Add(1);
                if (ConsolidateInfoTextAlignmentValueFromHierarchy() == PanelTextAlignment.Far)
                    captionImageAlignment.Add(2);
            }
            captionItemAlignments[2] = captionImageAlignment.ToArray();
            return captionItemAlignments;
        }

        /// <summary>
        /// When overridden in a derived class, gets the constrained height for the panel.
        /// </summary>
        /// <returns>The height of the client rectangle for the panel.</returns>
        protected internal virtual int GetCoreContainerHeight()
        {
            // Returns the stored constrained height, -1 when never set; derived panels can compute
            // it instead.
            return this.containerHeight;
        }

        /// <summary>
        /// When overridden in a derived class, sets the constrained height for the panel.
        /// </summary>
        /// <param name="height">The height of the client rectangle for the panel.</param>
        protected internal virtual void SetCoreContainerHeight(int height)
        {
            this.containerHeight = height;
        }

        internal int GetDistanceToContainerHeight()
        {
            return GetCoreContainerHeight();
        }
        /// <summary>
        /// When overridden in a derived class, gets the constrained width for the panel.
        /// </summary>
        /// <returns>The width of the client rectangle for the panel.</returns>
        protected internal virtual int GetCoreContainerWidth()
        {
            // Returns the stored constrained width, -1 when never set; no setter for it is shown
            // in this class.
            return this.containerWidth;
        }

        internal int GetDistanceToContainerWidth()
        {
            return GetCoreContainerWidth();
        }

        internal void SetContainerHeight(int height)
        {
            SetCoreContainerHeight(height);
        }

        /// <summary>
        /// Applies the status stored on the client for the panel.
        /// </summary>
        /// <param name="panelStatus">The status of the panel.</param>
        protected internal virtual void ApplyClientStatusCore(string panelStatus)
        {
        }

        /// <summary>
        /// When overridden in a derived class, adds HTML attributes and styles
        /// that need to be rendered by the panel to the HtmlTextWriterTag
        /// that will render the panel.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter object that represents the output
        /// stream for rendering HTML content on the client device.</param>
        protected internal virtual void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Left text alignment is added for non-Office styles; under Office styles, or with no
            // manager, it is added only for panels in an OutlookNavigator or VerticalTiles group.
            if (this.PanelManager != null && !this.PanelManager.IsOfficeStyle)
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "left");
            else
                if (this.parentPanelGroup != null && (this.parentPanelGroup.GroupStyle == PanelGroupStyle.OutlookNavigator || this.parentPanelGroup.GroupStyle == PanelGroupStyle.VerticalTiles))
                    writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "left");
        }
        internal void ApplyClientStatus(string panelStatus)
        {
            ApplyClientStatusCore(panelStatus);
        }

        /// <summary>
        /// Renders the HTML opening tag of the panel into the specified text writer.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter object that represents the output stream for rendering
        /// HTML content on the client device.</param>
        protected internal virtual void RenderBeginTag(HtmlTextWriter writer)
        {
            // Attributes are added before the tag opens because the writer attaches pending
            // attributes to the next tag it begins.
            AddAttributesToRender(writer);
            HtmlTextWriterTag tagKeyCopy = tagKey;
            if (tagKeyCopy != HtmlTextWriterTag.Unknown)
                writer.RenderBeginTag(tagKeyCopy);
            else
                writer.RenderBeginTag(tagKeyCopy);
        }

        /// <summary>
        /// RenderControl renders the control to the specified HTML writer.
        /// </summary>
        /// <param name="writer">The HtmlTextWriter object that receives the control content.</param>
        public void RenderControl(HtmlTextWriter writer)
        {
            // Public entry point that runs the overridable Render sequence.
            Render(writer);
        }

        /// <summary>
        /// Renders the closing tag of the panel into the specified writer.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter object that represents the output stream
        /// to render HTML content on the client device.</param>
        protected internal virtual void RenderEndTag(HtmlTextWriter writer)
        {
            writer.RenderEndTag();
        }

        /// <summary>
        /// When overridden in a derived class, renders the contents of the panel into
        /// the specified writer. Does nothing in the base class.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter object that represents the output stream
        /// to render HTML content on the client device.</param>
        protected internal virtual void RenderContents(HtmlTextWriter writer)
        {
        }

        /// <summary>
        /// Renders the content of the control into the specified writer.
        /// </summary>
        /// <param name="writer">An HtmlTextWriter object that represents the output stream
        /// to render HTML content on the client device.</param>
        protected internal virtual void Render(HtmlTextWriter writer)
        {
            // Begin tag, contents, end tag in that order; derived panels override RenderContents
            // to fill the panel, and the base writes an empty element.
            RenderBeginTag(writer);
            RenderContents(writer);
            RenderEndTag(writer);
        }

        /// <summary>
        /// The image cell is written even without an image, hidden with display none, so the
        /// caption row keeps the same cells; the align argument comes from the bucket being
        /// rendered.
        /// </summary>
        private void RenderCaptionImage(HtmlTextWriter writer, string caption)
        {
            string imageUrl = this.GetResolvedImageUrl();

            if (String.IsNullOrEmpty(imageUrl))
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(20).ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Align, caption);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            // Fixed ids SNMSCol, SNMSCol2 and SNMSCol3 mark the image, text and info-text cells,
            // the same for every panel's caption.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "SNMSCol");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);

            writer.AddAttribute(HtmlTextWriterAttribute.Align, "absMiddle");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            if (!String.IsNullOrEmpty(imageUrl))
                writer.AddAttribute(HtmlTextWriterAttribute.Src, imageUrl);
            writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(16).ToString());
            writer.AddAttribute(HtmlTextWriterAttribute.Height, Unit.Pixel(16).ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            if (PanelManager.IsOfficeStyle)
                writer.Write("&nbsp;");

            writer.RenderEndTag();
        }

        /// <summary>
        /// Renders the caption text of the panel.
        /// </summary>
        /// <param name="writer">The HTML writer.</param>
        /// <param name="caption">Specifies the alignment of the text within the container.</param>
        private void RenderCaptionText(HtmlTextWriter writer, string caption)
        {
            // An empty Text still produces the cell, hidden with display none.
            if (Text.Length == 0)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "SNMSCol2");
            writer.AddAttribute(HtmlTextWriterAttribute.Align, caption);
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
            if (!this.PanelManager.HasExplicitWidth)
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "ellipsis");
            writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, "nowrap");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write(Text);
            writer.RenderEndTag();
        }

        private void RenderInfoText(HtmlTextWriter writer, string caption)
        {
            if (InfoText.Length == 0)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            // The info-text style comes from the full group chain, unlike the caption style, which
            // skips parent groups.
            UIFormatStyle infoStyle = ConsolidateInfoTextFormatStyleValueFromHierarchy();
            infoStyle.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Align, caption);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, "SNMSCol3");
            writer.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write(InfoText);
            writer.RenderEndTag();
        }

        /// <summary>
        /// Expects one of the object[] buckets from GetTwoDimensionalArrayForPanelRows and ignores
        /// anything else. Code 0 renders the image, 1 the text, and any other code the info text.
        /// </summary>
        private void RenderCaption(object caption, HtmlTextWriter writer, string align)
        {
            if (caption == null)
                return;
            if (!(caption is object[]))
                return;
            foreach (int attributeIndex in (object[])caption)
            {
                if (attributeIndex == 0)
                    RenderCaptionImage(writer, align);
                else if (attributeIndex == 1)
                    RenderCaptionText(writer, align);
                else
                    RenderInfoText(writer, align);
            }
        }

        /// <summary>
        /// Renders the instantiated caption controls inside a padded cell; the cell is empty when
        /// EnsurePanelControls has not created the container.
        /// </summary>
        private void RenderTemplate(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 4px 0px 4px");
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            if (panelCaptionControlsContainer != null)
            {
                panelCaptionControlsContainer.RenderControl(writer);
            }
            writer.RenderEndTag();
        }

        /// <summary>
        /// Used only for Office 2003 captions: a white background is added when the parent group
        /// shows visible bordered captions, for the first tile of HorizontalTiles or any tile of
        /// VerticalTiles.
        /// </summary>
        private void RenderPanelSpaceAfterButton(HtmlTextWriter writer)
        {
            if (ParentGroup != null)
            {
                UIPanelBase parentPanel = ParentGroup;
                if (ParentGroup.GroupStyle == PanelGroupStyle.HorizontalTiles && parentPanel.ConsolidateCaptionVisibleValueFromHierarchy() && parentPanel.ConsolidateBorderCaptionValueFromHierarchy() && this.Index == 0)
                    writer.AddStyleAttribute("background-color", "white");
                if (ParentGroup.GroupStyle == PanelGroupStyle.VerticalTiles && parentPanel.ConsolidateCaptionVisibleValueFromHierarchy() && parentPanel.ConsolidateBorderCaptionValueFromHierarchy())
                    writer.AddStyleAttribute("background-color", "white");
            }
        }

        /// <summary>
        /// Renders the border that surrounds the caption.
        /// </summary>
        /// <param name="output">The output.</param>
        protected internal virtual void RenderBorderPanelCaption(HtmlTextWriter output)
        {
            // Builds one style value that sets the bottom, top and right border colors and the
            // background color to the resolved caption border color.
            string borderColor = String.Format("border-bottom-color:{0};border-top-color:{0};border-right-color:{0}; background-color:{0}", ColorTranslator.ToHtml(ConsolidateBorderCaptionColorValueFromHierarchy()));
            output.AddStyleAttribute("border", borderColor);
        }

        /// <summary>
        /// Renders the panel caption.
        /// </summary>
        /// <param name="output">The writer to which HTML is rendered.</param>
        protected internal void RenderPanelCaption(HtmlTextWriter output)
        {
            // ShouldRenderCaption returns true in every case, so the caption row is always
            // written.
            if (!ShouldRenderCaption())
                return;
            output.AddAttribute(HtmlTextWriterAttribute.Type, "2");
            if (PanelManager.ShowHyperlinkUnderline)
                output.AddStyleAttribute("display", "none");
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            // Height rules: Office 2003 sets none; other non-Standard styles use 21 pixels for
            // Light captions and 23 otherwise; Standard uses the resolved CaptionHeight, or
            // defaultCaptionHeight when nothing in the chain sets one.
            if (!PanelManager.IsOffice2003Style)
            {
                if (this.PanelManager.VisualStyle != PanelVisualStyle.Standard)
                {
                    if (ConsolidateCaptionStyleValueFromHierarchy() == PanelCaptionStyle.Light)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(schemeHeightLightCaption).ToString());
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(schemeHeightDarkCaption).ToString());
                }
                else
                {
                    Unit captionHeight = this.ConsolidateCaptionHeightValueFromHierarchy();
                    if (captionHeight.IsEmpty)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, this.defaultCaptionHeight.ToString());
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, this.ConsolidateCaptionHeightValueFromHierarchy().ToString());
                }
            }
            // Outside Office 2003 the merged caption style gives a class when it has one,
            // otherwise inline attributes with the optional caption border, hidden overflow and
            // 4-pixel side padding. Office 2003 uses scheme classes chosen by dark or light
            // caption and by the Outlook Navigator rule.
            UIFormatStyle caption = ConsolidateCaptionFormatStyleValueFromHierarchy();
            if (!PanelManager.IsOffice2003Style)
            {
                if (!caption.HasCssClass())
                {
                    if (this.ConsolidateBorderCaptionValueFromHierarchy())
                        RenderBorderPanelCaption(output);
                    caption.AddAttributesToRender(output);
                    output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                    output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 4px 0px 4px");
                }
                else
                    output.AddAttribute(HtmlTextWriterAttribute.Class, caption.CssClass);
            }
            else
            {
                PanelCaptionStyle captionStyle = ConsolidateCaptionStyleValueFromHierarchy();
                if (captionStyle == PanelCaptionStyle.Dark)
                {
                    if (IsStyledAsOutlookNavigator)
                        output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.DarkCaptionEx));
                    else
                        output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.DarkCaption));
                }
                else if (IsStyledAsOutlookNavigator)
                    output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.LightCaptionEx));
                else
                    output.AddAttribute(HtmlTextWriterAttribute.Class, this.PanelManager.GetSchemeProvider().GetSchemeValue(UISchemeElement.LightCaption));
                RenderPanelSpaceAfterButton(output);
            }
            // When the caption border is off, the border style is overridden: fully when the panel
            // border is also off, and only the right border color when the panel border is on.
            if (!ConsolidateBorderCaptionValueFromHierarchy() && !ConsolidateBorderPanelValueFromHierarchy())
            {
                output.AddStyleAttribute("border", "#dbebff 0px solid;");
            }
            else if (!ConsolidateBorderCaptionValueFromHierarchy() && ConsolidateBorderPanelValueFromHierarchy())
            {
                output.AddStyleAttribute("border-right-color", "#dbebff 0px solid;");
            }
            // The header cell holds an inner table; the caption style's CSS attributes, full width
            // and, outside Office 2003 without a class, its fore color go on that table.
            output.RenderBeginTag(HtmlTextWriterTag.Th);
            caption.AddCssStyleAttributesToRender(output);
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
            if (!PanelManager.IsOffice2003Style && !caption.HasCssClass())
                if (!caption.ForeColor.IsEmpty)
                    output.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(caption.ForeColor));
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            // Caption mouse handlers are added only with client script on and only for events the
            // manager's ClientEvents configures.
            if (PanelManager.Enabled)
            {
                if (PanelManager.ClientEvents.MouseOutCaption.Length > 0)
                    output.AddAttribute("onMouseOut", GetClientEvent("SelectTabCaption", new string[] { "'F'", string.Format("'{0}'", ((IScriptObject)this).ObjectID) }));
                if (PanelManager.ClientEvents.MouseOverCaption.Length > 0)
                    output.AddAttribute("onMouseOver", GetClientEvent("SelectTabCaption", new string[] { "'M'", string.Format("'{0}'", ((IScriptObject)this).ObjectID) }));
            }
            output.RenderBeginTag(HtmlTextWriterTag.Table);
            caption.AddAttributesToRender(output);
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            // Template mode renders the template only when one is set; otherwise, and in every
            // other mode, the image, text and info text are laid out in left, center and right
            // cells.
            if (ConsolidateCaptionDisplayModeValueFromHierarchy() == PanelCaptionDisplayMode.Template && panelCaptionTemplate != null)
            {
                RenderTemplate(output);
            }
            else
            {
                object[] captionItemAlignments = GetTwoDimensionalArrayForPanelRows();
                // Throws InvalidOperationException unless the helper returns exactly three
                // buckets.
                if (captionItemAlignments.Length != 3)
                    throw new InvalidOperationException();
                if (captionItemAlignments[0] != null)
                    RenderCaption(captionItemAlignments[0], output, "left");
                if (captionItemAlignments[1] != null)
                    RenderCaption(captionItemAlignments[1], output, "center");
                if (captionItemAlignments[2] != null)
                    RenderCaption(captionItemAlignments[2], output, "right");
            }

            // Closes the inner row, the inner table, the header cell and the caption row, in that
            // order.
            output.RenderEndTag();
            output.RenderEndTag();
            output.RenderEndTag();
            output.RenderEndTag();
        }

        /// <summary>
        /// When overridden in a derived class, assigns input strings to
        /// panel properties or child controls. This method is provided
        /// primarily for internal use.
        /// </summary>
        /// <param name="obj">The parsed output from the ASP.NET page.</param>
        /// <remarks>
        /// <para>The AddParsedSubObject method is called for each element
        /// declared inside the opening and closing tags of a panel.</para>
        /// </remarks>
        protected virtual void AddParsedSubObject(object obj)
        {
            // A UIFormatStyle goes through MapFormatStyle, and a UIStateStyles replaces the tab
            // state styles and tracks if needed. A UICaptionContainer supplies its inner template;
            // a TemplateBuilder is taken only when its tag is PanelCaptionTemplate, compared
            // ignoring case, while any other ITemplate becomes the caption template.
            if (obj is UIFormatStyle)
                MapFormatStyle((UIFormatStyle)obj);
            if (obj is UIStateStyles)
            {
                tabStateStyles = (UIStateStyles)obj;
                if (IsTrackingViewState)
                    ((IStateManager)tabStateStyles).TrackViewState();
            }
            if (obj is UICaptionContainer)
            {
                this.panelCaptionTemplate = (obj as UICaptionContainer).InnerContainerTemplate;
                return;
            }
            if (obj is ITemplate)
            {
                if (obj is TemplateBuilder)
                {
                    if (string.Compare((obj as TemplateBuilder).TagName, "PanelCaptionTemplate", true) == 0)
                    {
                        panelCaptionTemplate = (ITemplate)obj;
                        return;
                    }
                }
                else
                {
                    panelCaptionTemplate = (ITemplate)obj;
                }
            }
        }

        /// <summary>
        /// Ensures that the contained child controls belonging to the templates and panel inner collection
        /// are created.
        /// </summary>
        protected internal virtual void EnsurePanelControlsCore()
        {
            // Instantiates the caption template into a new container, keeps it for RenderTemplate,
            // and adds it to the manager's Controls so the template's controls join the manager's
            // control tree.
            if (panelCaptionTemplate != null)
            {
                UICaptionContainer captionControlsContainer = new UICaptionContainer(this);
                panelCaptionControlsContainer = captionControlsContainer;
                this.panelCaptionTemplate.InstantiateIn(captionControlsContainer);
                this.PanelManager.Controls.Add(captionControlsContainer);
            }
        }

        internal void EnsurePanelControls()
        {
            EnsurePanelControlsCore();
        }

        /// <summary>
        /// Initializes the panel object by setting the Key to unique value if not initialized. 
        /// </summary>
        protected internal virtual void InitializePanelObjectCore()
        {
            // An empty key is generated by IndexedName from the parent group's ID and this panel's
            // position in it, or from the manager's ID and 0 for a top-level panel.
            if (Key.Length == 0)
            {
                if (parentPanelGroup != null)
                {
                    Key = Janus.Web.UI.Internal.Utility.IndexedName(parentPanelGroup.ID, parentPanelGroup.Panels.IndexOf(this));
                }
                else
                {
                    Key = Janus.Web.UI.Internal.Utility.IndexedName(panelMgr.ID, 0);
                }
            }
        }

        internal void InitializePanelObject()
        {
            InitializePanelObjectCore();
        }

        #endregion
        #endregion
    
        #region Members the groups and collections call

        // A closed panel in a tiles group.
        internal virtual bool IITilesClosedPanel
        {
            // Tiles groups read the closed state through this overridable member; the base returns
            // Closed.
            get { return Closed; }
        }

        internal int OriginalHeight
        {
            // Height converted to pixels by PixelValue.
            get { return Janus.Web.UI.Internal.Utility.PixelValue(Height); }
        }

        /// <summary>
        /// Marks every existing piece of state dirty through SetDirtyViewStateCore; nothing is
        /// removed.
        /// </summary>
        internal void ClearViewState()
        {
            SetDirtyViewStateCore();
        }

        // An outlook navigator button; hidden ones are written with display:none.
        internal void RenderContentsOutlook(HtmlTextWriter output, UIPanelGroup parentPanelGroup, bool hidden, string[] css)
        {
            // A hidden button is still written, with display none, so its cell and MT id are
            // present in the page.
            if (hidden)
                output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
            RenderOutlookButton(output, parentPanelGroup, css);
        }

        #endregion
}
}
