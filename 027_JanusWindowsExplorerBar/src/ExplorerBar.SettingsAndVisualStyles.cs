/*
 * Holds the appearance, persistence and measuring logic of the explorer bar control. Format styles
 * are built once in Initialize and grouped into state-style sets. Each style then takes its
 * colours from a blend chosen by its visual style, or by the control's own visual style when the
 * style's is Default. A VisualStyleManager colour scheme, when one is attached and named,
 * overrides the local visual style, Office colours, blend colour and border colour. Changes to
 * styles, borders or the manager end in UpdateStyles and RecalcFormatStyles, which repaint and
 * reset measuring state. The group header and item height helpers later read that state. Layouts
 * are saved to and loaded from application settings as byte arrays through memory streams.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Resources;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Configuration;
using System.IO;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.ExplorerBar.Design;
using Timer = System.Windows.Forms.Timer;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using Graphics = System.Drawing.Graphics;
using Image = System.Drawing.Image;
using Color = System.Drawing.Color;

namespace Janus.Windows.ExplorerBar
{
    public partial class ExplorerBar : Control, IFormatStyleOwner, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
    {
        #region Public properties

        /// <summary>
        /// Represents the object that holds the format styles used to draw the special groups' header in their different states. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Appearance"), Description("Represents the object that holds the format styles used to draw the special groups' header in their different states.")]
        public ExplorerBarStateStyles SpecialGroupsStateStyles
        {
            // Read-only, so designers serialize its content rather than replacing the object; the
            // instance is created in Initialize.
            get
            {
                return this.specialGroupsStateStyles;
            }
        }

        #endregion

        #region Application Settings Support

        /// <summary>
        /// Does nothing at design time, so the designer never loads a user's stored layout over the
        /// form being edited.
        /// </summary>
        public void LoadComponentSettings()
        {
            if (this.DesignMode)
            {
                return;
            }
            // Save the default Layout if nescessary.
            if (this.saveDefaultLayout)
            {
                // When saveDefaultLayout is set, the current layout is captured before any stored
                // layout is loaded. DefaultLayoutSettings therefore keeps the layout as built, not
                // the user's saved one.
                MemoryStream layoutStream = new MemoryStream();
                this.SaveLayoutFile(layoutStream);
                byte[] bytes = layoutStream.ToArray();
                Settings.DefaultLayoutSettings = bytes;
                layoutStream.Close();
                layoutStream.Dispose();
                layoutStream = null;
            }
            // Load the setting
            byte[] settingsBytes = Settings.LayoutSettings;
            // A null or empty LayoutSettings means nothing was saved, so the current layout is
            // left as it is.
            if (settingsBytes != null && settingsBytes.Length > 0)
            {
                MemoryStream settingStream = new MemoryStream(settingsBytes);
                this.LoadLayoutFile(settingStream);
                settingStream.Close();
                settingStream.Dispose();
                settingStream = null;
            }
        }

        /// <summary>
        /// Reset clears the stored settings and the load that follows applies whatever Reset left.
        /// Any default-layout capture also runs again.
        /// </summary>
        public void ResetComponentSettings()
        {
            if (this.DesignMode)
            {
                return;
            }
            Settings.Reset();
            this.LoadComponentSettings();
        }

        /// <summary>
        /// Explicit interface members forward to the public ColorScheme and VisualStyleManager
        /// properties, so their change handling still runs.
        /// </summary>
        string ISupportVisualStyles.ColorScheme
        {
            get
            {
                return ColorScheme;
            }
            set
            {
                ColorScheme = value;
            }
        }

        VisualStyleManager ISupportVisualStyles.VisualStyleManager
        {
            get
            {
                return VisualStyleManager;
            }
            set
            {
                VisualStyleManager = value;
            }
        }        

        /// <summary>
        /// Writes the current layout to a memory stream and stores the bytes as LayoutSettings
        /// before calling Save. Unlike loading, this runs in design mode too; only Dispose guards
        /// on DesignMode.
        /// </summary>
        public void SaveComponentSettings()
        {
            MemoryStream settingsStream = new MemoryStream();
            this.SaveLayoutFile(settingsStream);
            byte[] bytes = settingsStream.ToArray();
            
            Settings.LayoutSettings = bytes;
            Settings.Save();

            settingsStream.Close();
            settingsStream.Dispose();
            settingsStream = null;
        }

        #region ComponentSettings

        /// <summary>
        /// The settings object is created lazily and rebuilt whenever SettingsKey changes, compared
        /// without regard to case. For example, a key change from "bar1" to "Bar1" keeps the same
        /// object, but a change to "bar2" creates a new one tied to the new key.
        /// </summary>
        internal JanusApplicationSettings Settings
        {
            get
            {
                if (this.appSettings == null)
                {
                    this.appSettings = new JanusApplicationSettings(this, this.SettingsKey);
                }
                else if (string.Compare(this.appSettings.SettingsKey, this.SettingsKey, true) != 0)
                {
                    this.appSettings = new JanusApplicationSettings(this, this.SettingsKey);
                }
                
                return this.appSettings;
            }
        }

        /// <summary>
        /// Indicates whether the control should automatically persist its application settings properties. 
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the control should automatically persist its application settings properties.")]
        public bool SaveSettings
        {
            get
            {
                return this.saveSettings;
            }
            set
            {
                this.saveSettings = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the application settings key for the current instance of the control. 
        /// </summary>
        [Description("Gets or sets the value of the application settings key for the current instance of the control.")]
        public string SettingsKey
        {
            // An empty or null key falls back to the control's Name. If Name is also empty, the
            // stored null or empty key is returned unchanged.
            get
            {
                if (this.applicationSettingsKey == null || this.applicationSettingsKey.Length == 0)
                {
                    if(this.Name != null && this.Name.Length>0)
                        return this.Name;
                }
                return this.applicationSettingsKey;
            }
            set
            {
                this.applicationSettingsKey = value;
            }
        }

        #endregion

        #endregion

        internal Janus.Windows.Common.JanusColorScheme CurrentColorScheme()
        {
            return this.janusColorScheme;
        }

        internal void SetJanusColorScheme(Janus.Windows.Common.JanusColorScheme scheme)
        {
            this.janusColorScheme = scheme;
        }

        #region License
        /// <summary>
        /// Valid only after CheckLicence has set licInfo; otherwise the call dereferences a null
        /// field.
        /// </summary>
        internal ExplorerBarLicenseProvider.LicenseManager License()
        {
            return this.licInfo.LicManager();
        }
        public static string GetExplorerBarVersion()
        {
            // EscapedCodeBase is a URI, so it goes through Uri.LocalPath to get a file path that
            // FileVersionInfo can read. The result is the file version of the assembly on disk,
            // not its assembly version.
            string fullName = (new Uri(typeof(ExplorerBar).Assembly.EscapedCodeBase)).LocalPath;
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(fullName);
            return fileVersion.FileVersion;
        }

        private void CheckLicence()
        {
            // The checkLicense flag is set only after a successful runtime validation, so later
            // calls skip the whole check.
            if (!this.checkLicense)
            {
                // At runtime the licence context is swapped, so the global LicenseManager state is
                // changed only while holding a lock on its type. It is locked with the key so no
                // other code can change the context mid-validation.
                if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
                {
                    LicenseContext savedContext;
                    Monitor.Enter(typeof(LicenseManager));
                    try
                    {
                        savedContext = LicenseManager.CurrentContext;
                        try
                        {
                            LicenseManager.CurrentContext =
                                new GLsSupport();
                            LicenseManager.LockContext(key);
                            licInfo =
                                (ExplorerBarLicenseProvider.LicenseInformation)
                                LicenseManager.Validate(typeof(ExplorerBar), this);
                            if (licInfo != null)
                            {
                                checkLicense = true;
                            }
                        }
                        finally
                        {
                            // The context is unlocked and the saved one restored in finally
                            // blocks, so a failed Validate never leaves the process with the
                            // swapped context in place.
                            LicenseManager.UnlockContext(key);
                            LicenseManager.CurrentContext = savedContext;
                        }
                    }
                    finally
                    {
                        Monitor.Exit(typeof(LicenseManager));
                    }
                }
                else
                {
                    // At design time validation runs in the current context and checkLicense is
                    // not set, so each call validates again.
                    licInfo =
                        (ExplorerBarLicenseProvider.LicenseInformation)
                        LicenseManager.Validate(typeof(ExplorerBar), this);
                }
            }
        }

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                // The base site must be set first, because DesignMode is derived from the site.
                base.Site = value;
                if (DesignMode)
                { 
                    DesignHelper.Initialize();
                }
            }
        }
        #endregion

        /// <summary>
        /// Order matters: the group and layout collections and every format style must exist before
        /// the blends, state styles and UpdateStyles use them.
        /// </summary>
        void Initialize()
        {
            this.init = false;
            exBarGroupColl = new ExplorerBarGroupCollection(this);
            exBarBorderStyle = Janus.Windows.ExplorerBar.BorderStyle.SunkenLight3D;
            this.BackColor = SystemColors.Window;
            layoutColl = new ExplorerBarLayoutCollection(this);
            // Set through the property rather than the field, so the Selectable control style is
            // applied as well.
            this.Selectable = true;

            backStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.ControlBackground);

            groupHeaderStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.GroupHeader);

            itemDisabledStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.None);

            itemHotStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.Hot);
            itemSelStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.Selected);
            // Hot items are underlined by default, as in link-like explorer panes.
            itemHotStyle.FontUnderline = TriState.True;

            groupBackgroundStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.GroupBackground);

            groupDisabledStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.None);
            specialGroupHeaderStyle = new ExplorerBarFormatStyle(this, PredefinedStyle.SpecialGroupHeader);

            #region Create blends
            // One blend is built per visual style. CoreSetStyle picks among them and
            // UpdateVisualStyleManagerStyles refreshes all six. The Office blends take the current
            // Office scheme and custom colour at this point.
            office2003Blend = new Blend(VisualStyle.Office2003);
            standardBlend = new Blend(VisualStyle.Standard);
            vs2005Blend = new Blend(VisualStyle.VS2005);
            vs2010Blend = new Blend(VisualStyle.VS2010);
            officeBlend10 = new Blend(VisualStyle.Office2007, OfficeColorScheme, OfficeCustomColor);
            office2010Blend = new Blend(VisualStyle.Office2010, OfficeColorScheme, OfficeCustomColor);
            #endregion

            // Each state-style set combines a normal style with two others: the hot and selected
            // styles for group backgrounds, and the disabled style for headers.
            groupBackgroundStateStyles = new ExplorerBarStateStyles(this, groupBackgroundStyle, itemHotStyle, itemSelStyle);

            itemsStyle = new ExplorerBarStateStyles(this, groupHeaderStyle, itemDisabledStyle, null);
            specialGroupsStateStyles = new ExplorerBarStateStyles(this, specialGroupHeaderStyle, groupDisabledStyle, null);

            // Disabled and pressed states get their predefined looks after the sets are built,
            // through the style objects the sets expose.
            groupBackgroundStateStyles.DisabledFormatStyle.SetStyle(PredefinedStyle.Disabled);
            groupBackgroundStateStyles.PressedFormatStyle.SetStyle(PredefinedStyle.Pressed);            
            itemsStyle.DisabledFormatStyle.SetStyle(PredefinedStyle.Disabled);
            specialGroupsStateStyles.DisabledFormatStyle.SetStyle(PredefinedStyle.Disabled);

            explorerBarVisualStyleAreas = new ExplorerBarVisualStyleAreas(this);

            this.UpdateStyles();

            // The vertical scroll bar starts hidden and is a child control; its handlers drive
            // scrolling of the groups.
            vScrollBar = new ExplorerBarScrollBar(ScrollBarType.Vertical) {Name = "VSB", Visible = false};
            vScrollBar.ValueChanged += VScrollBarValueChanged;
            vScrollBar.Scroll += VScrollBarScroll;
            vScrollBar.VisibleChanged += VScrollBarVisibleChanged;
            vScrollBar.MouseDown += VScrollBarMouseDown;
            vScrollBar.MouseMove += VScrollBarMouseMove;
            vScrollBar.MouseUp += VScrollBarMouseUp;
            Controls.Add(vScrollBar);

            // Registers with the static VisualStyleManager listener list; Dispose removes it
            // again.
            VisualStyleManager.AddListener(this);
        }

        /// <summary>
        /// Returns the ExplorerBarAreasStyle object used to specify the Style for the areas in the ExplorerBar control. 
        /// </summary>
        [Category("Appearance"), Description("Returns the ExplorerBarAreasStyle object used to specify the Style for the areas in the ExplorerBar control."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExplorerBarVisualStyleAreas VisualStyleAreas
        {
            get
            {
                return this.explorerBarVisualStyleAreas;
            }
        }

        /// <summary>
        /// Specifies which corner of the groups' header should be rounded
        /// </summary>
        [Category("Appearance"), Description("Specifies which corner of the groups' header should be rounded"), DefaultValue(HeaderRoundCorners.UseDefault)]
        public HeaderRoundCorners HeaderRoundedCorners
        {
            get
            {
                return this.groupHeaderRoundedCorners;
            }
            set
            {
                // Repaints only on a real change, which avoids needless invalidation when
                // designers reassign the same value.
                if (this.groupHeaderRoundedCorners != value)
                {
                    this.groupHeaderRoundedCorners = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the control should display focus rectangles.
        /// </summary>        
        [DefaultValue(false), Category("Appearance"), Description("Indicates whether the control should display focus rectangles.")]
        public bool ShowFocusRectangle
        {
            get
            {
                return this.showFocusRectangle;
            }
            set
            {
                if (this.showFocusRectangle != value)
                {
                    this.showFocusRectangle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Indicates whether the control can recieve focus
        /// </summary>
        [Category("Behavior"), DefaultValue(true), Description("Indicates whether the control can recieve focus")]
        public bool Selectable
        {
            get
            {
                return this.selectable;
            }
            set
            {
                if (selectable != value)
                {
                    selectable = value;
                    // Turning selection off also clears the active group and item, so no focus
                    // highlight remains on a control that cannot be focused.
                    if (selectable == false)
                    {
                        this.SetStyle(ControlStyles.Selectable, false);
                        if (this.ActiveGroup != null)
                            this.ActiveGroup = null;
                        if (this.ActiveItem != null)
                            this.ActiveItem = null;
                    }
                    else
                        this.SetStyle(ControlStyles.Selectable, true);
                }
            }
        }

        ///<summary>
        ///Specifies the the appearance for the ExplorerBar control.
        ///</summary>
        [Category("Appearance"), Description("Specifies the the appearance for the ExplorerBar control.")]
        public VisualStyle VisualStyle
        {
            get
            {
                // An attached colour scheme wins over the local field. Its VisualStyle is mapped
                // to this control's enum, and any value without a case, such as an Office2003
                // scheme, maps to Office2003.
                if (CurrentColorScheme() != null)
                {
                    switch (this.CurrentColorScheme().VisualStyle)
                    {
                        case Common.VisualStyle.Standard:
                            return VisualStyle.Standard;
                        case Common.VisualStyle.VS2005:
                            return VisualStyle.VS2005;
                        case Common.VisualStyle.VS2010:
                            return VisualStyle.VS2010;
                        case Common.VisualStyle.Office2007:
                            return VisualStyle.Office2007;
                        case Common.VisualStyle.Office2010:
                            return VisualStyle.Office2010;
                        default:
                            return VisualStyle.Office2003;
                    }
                }
                return this.visualStyle;
            }
            set
            {
                // Undefined enum values are rejected, and Default is stored as Standard. Setting
                // Default on a Standard control is therefore a no-op.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value == Janus.Windows.ExplorerBar.VisualStyle.Default)
                    value = Janus.Windows.ExplorerBar.VisualStyle.Standard;
                if (this.visualStyle != value)
                {
                    this.visualStyle = value;

                    // UpdateStyles reapplies colours, and RecalcFormatStyles resets measuring
                    // state and repaints, since fonts and header heights depend on the style.
                    this.UpdateStyles();

                    RecalcFormatStyles();
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVisualStyle()
        {
            // Compares the local field, not the getter, so a style coming from a colour scheme is
            // never serialized.
            return this.visualStyle != VisualStyle.Standard;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetVisualStyle()
        {
            this.VisualStyle = VisualStyle.Standard;
        }
        [DefaultValue(OfficeColorScheme.Default), Localizable(false)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
        public OfficeColorScheme OfficeColorScheme
        {
            get
            {
                // With a colour scheme attached, its Office scheme is converted to this enum.
                // Otherwise the local theme field is returned.
                return (this.janusColorScheme != null)
                           ? OfficeColorSchemeHelper.GetOfficeColorScheme(this.janusColorScheme.OfficeColorScheme)
                           : theme;
            }
            set
            {
                if (!Enum.IsDefined(typeof(OfficeColorScheme), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // Compares against the local field, so setting a value while a colour scheme is
                // attached updates the field even though the getter keeps returning the scheme's
                // value.
                if (value != theme)
                {
                    theme = value;

                    this.UpdateStyles();

                    Invalidate(true);
                }
            }
        }

        [Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
        public Color OfficeCustomColor
        {
            get
            {
                // As with OfficeColorScheme, an attached colour scheme's custom colour hides the
                // local one.
                return (CurrentColorScheme() != null) ? CurrentColorScheme().OfficeCustomColor : customColor;
            }
            set
            {
                if (customColor != value)
                {
                    customColor = value;

                    this.UpdateStyles();

                    Invalidate(true);
                }
            }
        }

        [Description("Represents the style of the scrollbar when the VisualStyle of the control is Office2010"), DefaultValue(OfficeScrollBarStyle.Dark)]
        public OfficeScrollBarStyle OfficeScrollBarStyle
        {
            get
            {
                return officeScrollBarStyle;
            }
            set
            {
                // The new style is pushed to the scroll bar, which draws itself, then children are
                // repainted too.
                if (officeScrollBarStyle != value)
                {
                    officeScrollBarStyle = value;
                    if (vScrollBar != null)
                        vScrollBar.OfficeScrollBarStyle = OfficeScrollBarStyle;

                    this.Invalidate(true);
                }
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
        [Localizable(false)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get
            {
                // The obsolete Office2007 members only convert to and from the OfficeColorScheme
                // and OfficeCustomColor properties. Their ShouldSerialize methods return false, so
                // only the newer properties are written by designers.
                return OfficeColorSchemeHelper.GetOffice2007ColorScheme(this.OfficeColorScheme);
            }
            set
            {
                this.OfficeColorScheme = OfficeColorSchemeHelper.GetOfficeColorScheme(value);
            }
        }
        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007ColorScheme()
        {
            return false;
        }
        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007ColorScheme()
        {
            OfficeColorScheme = OfficeColorScheme.Default;
        }
        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get
            {
                return OfficeCustomColor;
            }
            set
            {
                OfficeCustomColor = value;
            }
        }
        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }
        [Obsolete, EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOffice2007CustomColor()
        {
            ResetOfficeCustomColor();
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeOfficeCustomColor()
        {
            // Color.Empty means no custom colour, so only a set colour is serialized.
            return !customColor.IsEmpty;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetOfficeCustomColor()
        {
            OfficeCustomColor = Color.Empty;
        }

        internal Office2003Colors GetOffice2003Colors()
        {
            // Each colour table is built on first use from the scheme and custom colour in effect
            // at that moment, then reused while the cached field stays set.
            if (cachedOffice2003Colors == null)
                cachedOffice2003Colors = new Office2003Colors(this.OfficeColorScheme, OfficeCustomColor);
            return cachedOffice2003Colors;
        }

        internal VS2005Colors GetVS2005Colors()
        {
            if (vs2005color == null)
                vs2005color = new VS2005Colors();
            return vs2005color;
        }

        internal Office2007Colors GetOffice2007Colors()
        {
            if (cachedOffice2007Colors == null)
                cachedOffice2007Colors = new Office2007Colors(this.OfficeColorScheme, OfficeCustomColor);
            return cachedOffice2007Colors;
        }

        ///<summary>
        ///Represents the VisualStyleManager that defines the appearance of the control.
        ///</summary>
        [Category("Appearance"),
        DefaultValue(null),
        Description("Represents the VisualStyleManager that defines the appearance of the control.")]
        public VisualStyleManager VisualStyleManager
        {
            get
            {
                return this.visualStyleManager;
            }
            set
            {
                // The handler is detached from the old manager before attaching to the new one, so
                // at most one manager raises ColorSchemeChanged on this control.
                if (this.visualStyleManager != value)
                {
                    if (this.visualStyleManager != null)
                        this.visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.ColorSchemeChanged);
                    this.visualStyleManager = value;
                    if (this.visualStyleManager != null)
                        this.visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(this.ColorSchemeChanged);
                    UpdateVisualStyleManagerStyles();
                }
            }
        }
        
        /// <summary>
        /// Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.
        /// </summary>
        [Category("Appearance"),
        DefaultValue(null),
        Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control."),
        Editor(typeof(Design.ColorSchemeEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(Design.ColorSchemeConverter))]
        public string ColorScheme
        {
            get
            {
                return this.visualStyleManagerColorScheme;
            }
            set
            {
                // Changing the scheme name re-resolves the scheme from the current manager; with
                // no manager the resolved scheme stays null.
                if (this.visualStyleManagerColorScheme != value)
                {
                    this.visualStyleManagerColorScheme = value;
                    UpdateVisualStyleManagerStyles();
                }
            }
        }

        void UpdateVisualStyleManagerStyles()
        {
            // The resolved scheme is stored first, because every later step reads it through
            // CurrentColorScheme.
            SetJanusColorScheme(GetJanusColorScheme());

            this.office2003Blend.Update(CurrentColorScheme());
            this.vs2005Blend.Update(CurrentColorScheme());
            this.vs2010Blend.Update(CurrentColorScheme());
            this.standardBlend.Update(CurrentColorScheme());
            this.officeBlend10.Update(CurrentColorScheme());
            this.office2010Blend.Update(CurrentColorScheme());
            
            // The scroll bar takes its colours from the same scheme. Its Theme flag follows the
            // ScrollBar bit of ThemedAreas, so clearing that bit turns scroll-bar theming off.
            this.ScrollBarStyle.UpdateStyles(CurrentColorScheme());
            if ((this.ThemedAreas & ThemedArea.ScrollBar) != 0)
                this.ScrollBarStyle.Theme = true;
            else
                this.ScrollBarStyle.Theme = false;           

            this.UpdateStyles();
            RecalcFormatStyles();
        }     

        internal Janus.Windows.Common.JanusColorScheme GetJanusColorScheme()
        {
            if (this.visualStyleManager != null)
            {
                // Looks up the scheme by the stored name in the manager's ColorSchemes collection.
                return this.visualStyleManager.ColorSchemes[visualStyleManagerColorScheme];
            }
            else
                return null;
        }

        void ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
        {
            // A null scheme in the event arguments applies to every listener. Otherwise only a
            // change to the scheme this control uses triggers the refresh.
            if (e.ColorScheme == null || e.ColorScheme == this.GetJanusColorScheme())
                this.UpdateVisualStyleManagerStyles();
        }

        /// <summary>
        /// Represents the style used to draw the vertical scroll bar. 
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("Appearance"), Description("Represents the style used to draw the vertical scroll bar.")]
        public ControlStyle ScrollBarStyle
        {
            get
            {
                // Returns the scroll bar's own style object, so edits to it act on the scroll bar
                // directly.
                return this.vScrollBar.Style;
            }
        }

        internal Janus.Windows.ExplorerBar.BorderStyle GetExplorerBarBorderStyle()
        {
            // A border of None is kept as None. Otherwise any area border style other than
            // Standard or Default yields Flat; Default follows the control's visual style, and only
            // a Standard style keeps the chosen border. For example, SunkenLight3D with an Office2007 area style draws Flat.
            if (this.BorderStyle == Janus.Windows.ExplorerBar.BorderStyle.None)
                return this.exBarBorderStyle;
            else 
                if ((VisualStyleAreas.BorderStyle != Janus.Windows.ExplorerBar.VisualStyle.Standard &&
                    VisualStyleAreas.BorderStyle != Janus.Windows.ExplorerBar.VisualStyle.Default) ||
                    (VisualStyleAreas.BorderStyle == Janus.Windows.ExplorerBar.VisualStyle.Default &&
                    this.VisualStyle != Janus.Windows.ExplorerBar.VisualStyle.Standard))
            {
                return Janus.Windows.ExplorerBar.BorderStyle.Flat;
            }

            return this.BorderStyle;
        }

        /// <summary>
        /// Represents the ExplorerBar's border style.
        /// </summary>
        [Category("Appearance"), DefaultValue(Janus.Windows.ExplorerBar.BorderStyle.SunkenLight3D), Description("Represents the ExplorerBar's border style.")]
        public Janus.Windows.ExplorerBar.BorderStyle BorderStyle
        {
            get
            {
                return this.exBarBorderStyle;
            }
            set
            {
                if (exBarBorderStyle != value)
                {
                    exBarBorderStyle = value;
                    // Border thickness affects the client area, so the change goes through
                    // RecalcFormatStyles rather than a plain repaint.
                    RecalcFormatStyles();
                }
            }
        }

        /// <summary>
        /// Represents the collection of the ExplorerBarGroup objects contained in this ExplorerBar.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("Data"), Description("Represents the collection of the ExplorerBarGroup objects contained in this ExplorerBar."),
        Editor(typeof(GroupEditor), typeof(UITypeEditor))]
        public ExplorerBarGroupCollection Groups
        {
            get
            {
                return exBarGroupColl;
            }
        }

        /// <summary>
        /// Represents the color that blends with the BackColor and BackColorGradient properties of the ExplorerBarFormatStyle when its Blend or BlendGradient properties are not zero. 
        /// </summary>
        [Category("Appearance"), Description("Represents the color that blends with the BackColor and BackColorGradient properties of the ExplorerBarFormatStyle when its Blend or BlendGradient properties are not zero.")]
        public Color BlendColor
        {
            get
            {
                // An empty stored colour falls back to the scheme's window colour, or to the
                // system window colour when no scheme is attached.
                if (blendColor.IsEmpty)
                {
                    if (CurrentColorScheme() != null)
                        return CurrentColorScheme().WindowColor;
                    return SystemColors.Window;
                }
                return blendColor;
            }
            set
            {
                if (!blendColor.Equals(value))
                {
                    blendColor = value;
                    Invalidate(true);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBlendColor()
        {
            // Checks the field, not the getter, so the fallback colour is never written by
            // designers.
            return !blendColor.IsEmpty;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)] 
        public void ResetBlendColor()
        {
            this.BlendColor = Color.Empty;
        }

        /// <summary>
        /// The color of the control's border when its style is flat.
        /// </summary>
        [Category("Appearance"), Description("The color of the control's border when its style is flat.")]
        public Color FlatBorderColor
        {
            get
            {
                // An empty stored colour falls back to the scheme's ControlDark colour or to the
                // system ControlDark colour.
                if (flatBorderColor.IsEmpty)
                {
                    if (CurrentColorScheme() != null)
                        return CurrentColorScheme().ControlDarkColor;
                    return SystemColors.ControlDark;
                }
                return flatBorderColor;
            }
            
            set
            {
                if (!flatBorderColor.Equals(value))
                {
                    flatBorderColor = value;
                    // Passes the effective colour from the getter, so resetting to Empty gives the
                    // scroll bar the fallback colour rather than Empty.
                    this.ScrollBarStyle.BorderColor = FlatBorderColor;
                    Invalidate(true);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFlatBorderColor()
        {
            return !flatBorderColor.IsEmpty;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFlatBorderColor()
        {
            this.FlatBorderColor = Color.Empty;
        }

        /// <summary>
        /// Indicates the default percentage of the BlendColor to use with the ExplorerBarFormatStyle objects associated with this ExplorerBar. 
        /// </summary>
        [Category("Appearance"), Description("Indicates the default percentage of the BlendColor to use with the ExplorerBarFormatStyle objects associated with this ExplorerBar."), DefaultValue(0.0F)]
        public float DefaultBlend
        {
            get
            {
                return this.defaultBlend;
            }
            set
            {
                // Accepts 0 to 1 inclusive, plus -1 as a reset marker that is stored as 0. For
                // example, 0.5 is stored, -1 becomes 0, and 1.5 throws
                // ArgumentOutOfRangeException.
                if (value < 0.0F || value > 1.0F)
                {
                    if (value != -1.0F)
                        throw new ArgumentOutOfRangeException();
                }

                if (value == -1.0F)
                    value = 0.0F;

                if (value != defaultBlend)
                {
                    defaultBlend = value;
                    Invalidate(true);
                }
            }
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // Settings are saved before anything is torn down, so the layout is still complete
            // when it is written.
            if (this.SaveSettings && !this.DesignMode)
            {
                this.SaveComponentSettings();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }

            Form frm = null;
            this.FindForm(frm);
           
            VisualStyleManager.RemoveListener(this);
            // Remove Message Filter (if installed)
            if (this.appearanceTimer != null)
            {
                // Security permission unmanaged code is needed to call Application.RemoveMessageFilter.
                SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                // Removing the message filter needs UnmanagedCode permission. The assertion is
                // reverted in finally, and any failure while removing is swallowed so disposal
                // goes on.
                sp.Assert();
                try
                {
                    Application.RemoveMessageFilter(this);
                }
                catch { }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
            if (this.visualStyleManager != null)
            {
                // Detaching the handler stops the manager from keeping this control alive and
                // calling it after disposal.
                this.visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.ColorSchemeChanged);
                this.visualStyleManager = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        private void CoreSetStyle(ExplorerBarFormatStyle style)
        {
            // A style with a Default visual style follows the control's resolved VisualStyle. A
            // value without a case leaves the style untouched.
            VisualStyle newvisualStyle = style.StyleInfo();
            if (newvisualStyle == VisualStyle.Default)
                newvisualStyle = this.VisualStyle;
            switch (newvisualStyle)
            {
                case VisualStyle.Office2003:
                    style.SetStyle(this.office2003Blend);
                    break;
                case VisualStyle.Office2007:
                    style.SetStyle(this.officeBlend10);
                    break;
                case VisualStyle.Standard:
                    style.SetStyle(this.standardBlend);
                    break;
                case VisualStyle.VS2005:
                    style.SetStyle(this.vs2005Blend);
                    break;
                case VisualStyle.VS2010:
                    style.SetStyle(this.vs2010Blend);
                    break;
                case VisualStyle.Office2010:
                    style.SetStyle(this.office2010Blend);
                    break;
            }

        }

        internal void UpdateFormatStyle(ExplorerArea ea)
        {
            // A border change needs the full recalculation and returns early, skipping the plain
            // UpdateStyles below.
            if (ea == ExplorerArea.Border)
            {
                this.RecalcFormatStyles();
                return;
            }

            var visualStyle = GetVisualStyle(ea);
            switch (ea)
            {
                case ExplorerArea.Background:
                    backStyle.UpdateStyle(visualStyle);
                    break;
                // Header styles change fonts and header heights, so besides updating both states
                // it also recalculates the layout.
                case ExplorerArea.GroupHeader:
                    this.itemsStyle.FormatStyle.UpdateStyle(visualStyle);
                    this.itemsStyle.HotFormatStyle.UpdateStyle(visualStyle);
                    this.RecalcFormatStyles();
                    break;
                case ExplorerArea.Items:
                    this.groupBackgroundStateStyles.FormatStyle.UpdateStyle(visualStyle);
                    break;
                case ExplorerArea.HoverItem:
                    this.groupBackgroundStateStyles.HotFormatStyle.UpdateStyle(visualStyle);
                    break;
                case ExplorerArea.SelectedItem:
                    this.groupBackgroundStateStyles.SelectedFormatStyle.UpdateStyle(visualStyle);
                    break;
            } 
            UpdateStyles();
        }

        internal void RecalcFormatStyles()
        {
            // Resets the width threshold that GetItemHeight compares against, clears the hot item
            // so no stale highlight stays, and repaints the control and its children.
            maxHeightInGritrow = 30;
            this.needCalcItmHeights = false;
            this.UpdateHotItem(null);
            Invalidate(true);
        }

        private int GetGroupHeaderHeight(Graphics g, ExplorerBarGroup group, ExplorerBarFormatStyle formatStyle)
        {
            int height;

            // Builds the effective header style by layering the group's own normal style onto the
            // given style, and takes the font height from the result.
            ExplorerBarFormatStyle style = formatStyle.SetStyle(group.StateStyles.FormatStyle);

            if ((group.State & ItemState.Focus) != 0)
                style = style.SetStyle(itemDisabledStyle);

            Font font = style.Font(this.Font);

            height = (int)font.GetHeight(g);

            VisualStyle vs = this.GetVisualStyle(ExplorerArea.GroupHeader);

            // Header height is the font height plus padding chosen by the header's visual style.
            // With a font 13 pixels high, Office2003 and VS2010 give 20 and other styles give 25.
            // VS2005 gives 20 when the group has an icon or image; otherwise it gives the measured
            // text height plus 2.
            switch (vs)
            {
                case VisualStyle.VS2005:
                    Image img = GetIcon(group);
                    if (group.Icon != null || img != null)
                        return height + 7;
                    ExplorerBarStringFormat sf = new ExplorerBarStringFormat(!this.UseCompatibleTextRendering);
                    return (int)sf.MeasureString(g, group.Text, font, 0).Height + 2;
                case VisualStyle.Office2003:
                case VisualStyle.VS2010:
                    return height + 7;
                default:
                    return height + 12;
            }


        }

        private Size GetItemIconSize(ExplorerBarItem item)
        {
            // A control-wide iconSize overrides everything. After that come the item's icon, its
            // image and the image list size, with 16 by 16 as the last fallback.
            if (iconSize != Size.Empty)
                return iconSize;
            if (item.Icon != null)
                return item.Icon.Size;
            if (item.Image != null)
                return item.Image.Size;
            if (imageList != null)
                return imageList.ImageSize;
            return new Size(16, 16);
        }

        private Size GetGroupIconSize(ExplorerBarGroup group)
        {
            // Same lookup order as for items but without the control-wide override, so group icons
            // keep their own size.
            if (group.Icon != null)
                return group.Icon.Size;
            if (group.Image != null)
                return group.Image.Size;
            if (imageList != null)
                return imageList.ImageSize;
            return new Size(16, 16);
        }

        /// <summary>
        /// Works out the width left for text, measures the text, and returns the larger of text and
        /// icon height plus 4. For example, with width 200 in grid view, indent 10 and a 16-pixel
        /// left icon, 200 becomes 198, then 188, then 184, then 159 after the icon and gap.
        /// </summary>
        private int GetItemHeight(Graphics g, ExplorerBarItem item, ExplorerBarFormatStyle formatStyle, int grWidth, bool isGritview)
        {
            int textHeight = 0;

            if (isGritview)
                grWidth -= 2;

            if (item.Indent != 0)
                grWidth -= item.Indent;

            Size iconSize = this.GetItemIconSize(item);

            int imageHeight = iconSize.Height;

            // Four pixels are taken off for padding whatever the image alignment.
            grWidth -= 4;

            // Centred images sit apart from the text, so only other alignments take the icon width
            // plus a 9-pixel gap from the text width.
            if (item.ImageAlignment != Alignment.Center)
                if (GetItemImage(item) != null || item.Icon != null)
                    grWidth -= iconSize.Width + 9;

            // With no width left, no text is measured and the height comes from the icon alone.
            if (grWidth > 0)
            {
                ExplorerBarStringFormat sf = new ExplorerBarStringFormat(!UseCompatibleTextRendering);
                if (DesignMode)
                {
                    sf.NoWrap = true;
                }
                sf.LineAlignment = StringAlignment.Center;

                Font txtFont = formatStyle.Font(this.Font);

                // Text is measured on one line when the item does not wrap, or when the remaining
                // width is below maxHeightInGritrow, which RecalcFormatStyles sets to 30. A width
                // below it also sets anyItemOverlap. The item's wrap flag is updated to match the
                // way it was measured.
                if (grWidth < maxHeightInGritrow || !item.WordWrap)
                {
                    if (grWidth < maxHeightInGritrow)
                    {
                        anyItemOverlap = true;
                    }
                    item.SetWordWrap(false);
                    sf.WordWrap = false;

                    SizeF size = sf.MeasureString(g, item.Text, txtFont, 0);
                    textHeight = (int)size.Height;
                }
                else
                {
                    item.SetWordWrap(true);
                    sf.WordWrap = true;
                    // Wrapped text is measured at the remaining width, so long text gives a taller
                    // item. With 159 pixels and a 15-pixel line, one line plus a 16-pixel icon
                    // gives a height of 20.
                    textHeight = (int)sf.MeasureString(g, item.Text, txtFont, grWidth).Height;
                }
            }
            if (imageHeight > textHeight)
                textHeight = imageHeight;

            return textHeight + 4;
        }

        /// <summary>
        /// Specifies how the background image of the ExplorerBar is drawn.
        /// </summary>
        [Category("Appearance"), DefaultValue(ImageDrawMode.Stretched), Description("Specifies how the background image of the ExplorerBar is drawn.")]
        public ImageDrawMode BackgroundImageDrawMode
        {
            get
            {
                return this.backgroundImageDrawMode;
            }
            set
            {
                // Undefined draw modes are rejected before the comparison, so only valid values
                // reach painting.
                if (!Enum.IsDefined(typeof(ImageDrawMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value != backgroundImageDrawMode)
                {
                    backgroundImageDrawMode = value;
                    Invalidate(true);
                }
            }
        }

        internal bool IsThemed(ThemedArea area)
        {
            // An area counts as themed when themes are enabled and its bit is set in ThemedAreas,
            // or when the control's visual style is itself a themed one.
            if (this.themesEnabled && (ThemedAreas & area) != 0)
                return true;
            if (IsThemedStyle(this.VisualStyle))
                return true;
            return false;
        }

        internal bool IsOfficeStyle(VisualStyle style)
        {
            // Default resolves to the control's effective visual style, which may come from a
            // colour scheme, before the Office check.
            if (style == VisualStyle.Default)
                style = this.VisualStyle;
            switch (style)
            {
                case VisualStyle.Office2003:
                case VisualStyle.Office2007:
                case VisualStyle.Office2010:
                    return true;
                default:
                    return false;
            }
        }
    }
}
