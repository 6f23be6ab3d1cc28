/*
 * Attaches popup tips to any control by acting as a designer extender: SetSuperTip stores settings
 * per control in a table and hooks that control's mouse enter and leave events. Entering a control
 * raises ToolTipPopUp and, unless a handler cancels, opens a single SuperTipWindow that reads fonts
 * and colours back from this component. Only one form exists at a time, and toolTipForm and
 * currentObject are the shared state; every show path closes the previous form first. Callers can
 * also show a tip directly, with an optional owner, position and duration. They can also register
 * a rectangle whose hover shows a tip, tracked through the owner's MouseMove or, with no owner, an
 * application-wide message filter.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Enables the display of SuperTipsSettings in RichToolTips for any control that extends the Control class.
    /// </summary>
    [ProvideProperty("SuperTip", typeof(Component))]
    public class JanusSuperTip : System.ComponentModel.Component, IExtenderProvider
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Listing of extended objects and respective provided RichToolTips.
        /// </summary>
        private Hashtable extendedObjects;
        /// <summary>
        /// The one open tip form, or null. Every show path closes it before creating another, so at
        /// most one is alive.
        /// </summary>
        private SuperTipWindow toolTipForm;
        /// <summary>
        /// Control whose tip is open. ShowToolTip compares against it, so a repeated entry into the
        /// same control doesn't rebuild the form. It is null for tips opened by Show or by an
        /// owner-less area.
        /// </summary>
        private Control currentObject;
        /// <summary>
        /// Null means inherit: GetActualToolTipFont then falls back to the current control's font,
        /// then to Control.DefaultFont.
        /// </summary>
        private Font font;
        /// <summary>
        /// Null means a bold copy of the body font is used, for both header and footer.
        /// </summary>
        private Font headerFont;
        private Font footerFont;
        private int bodyWidth = 210;
        private bool rightToLeft;
        private int autoPopDelay = 2000;
        private int initialDelay = 900;        
        private bool showAlways;
        private ImageList imgList;
        private Color backColor;
        private Color foreColor;
        /// <summary>
        /// Color.Empty means follow ForeColor; the HeaderForeColor and FooterForeColor getters
        /// resolve this.
        /// </summary>
        private Color headerForeColor;
        private Color footerForeColor;
        private OfficeColorScheme officeColorScheme;
        private Color officeCustomColor;
        /// <summary>
        /// With an owner, this rectangle is tested against the owner's client coordinates in
        /// owner_MouseMove. Without one, OnCheckTimer tests it against the screen cursor position.
        /// </summary>
        private Rectangle toolTipArea;
        private Control toolTipAreaOwner;
        private SuperTipSettings toolTipAreaToolTip;
        /// <summary>
        /// Exists only while an owner-less area is registered. It is added to the application's
        /// filters, so ClearToolTipArea must free it.
        /// </summary>
        private ToolTipAreaMessageFilter areaMessageFilter;
        /// <summary>
        /// Set once OnCheckTimer opens the area tip, so later mouse moves inside the rectangle
        /// don't recreate the form. ClearToolTipArea resets it.
        /// </summary>
        private bool hasMouse;
        /// <summary>
        /// When false, ShowToolTip returns at once; the public Show overloads don't check it.
        /// </summary>
        bool enabled = true;

        #region IDisposable Members

        /// <summary>
        /// Releases the child container, closes any area and tip form, and unhooks the mouse
        /// handlers from every extended control so those controls stop calling into this component.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }

                // Runs before the loop so an area owner's MouseMove handler and any message filter
                // are released as well.
                ClearToolTipArea();

                this.CloseCurrentForm();

                foreach (Control c in extendedObjects.Keys)
                {
                    c.MouseEnter -= new EventHandler(this.OnControlMouseEnter);
                    c.MouseLeave -= new EventHandler(this.OnControlMouseLeave);
                }
                // Clearing and nulling the table means any later GetSuperTip or SetSuperTip call
                // on this instance throws.
                extendedObjects.Clear();
                extendedObjects = null;
            }
            base.Dispose( disposing );
        }

        #endregion

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
        /// <summary>
        /// Constructor
        /// </summary>
        public JanusSuperTip()
        {
            this.InitializeComponent();            
            this.Init();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public JanusSuperTip(IContainer container)
        {
            // Adding to the container lets it dispose this component together with the rest of its
            // members.
            container.Add(this);
            this.InitializeComponent();
            
            this.Init();
        }
        /// <summary>
        /// These defaults must match the comparisons in ShouldSerializeBackColor and
        /// ShouldSerializeForeColor and the values set by the Reset methods. Otherwise the designer
        /// writes or omits colours incorrectly.
        /// </summary>
        private void Init()
        {
            this.extendedObjects = new Hashtable();
            this.autoPopDelay = 2000;
            this.initialDelay = 900;
            this.backColor = SystemColors.Info;
            this.foreColor = Color.FromArgb(76, 76, 76);
            this.headerForeColor = Color.Empty;
            this.footerForeColor = Color.Empty;
            officeColorScheme = OfficeColorScheme.Default;
            this.officeCustomColor = Color.Empty;
            this.bodyWidth = 210;
        }

        /// <summary>
        /// Besides storing the site, calls Common.Design.JNSB.a when the new site puts the
        /// component in design mode. At run time only the base site is set.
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

                if (DesignMode)
                {
                    Common.Design.JNSB.a();
                }
            }
        }

        [DefaultValue(210)]
        public int BodyWidth
        {
            get { return bodyWidth; }
            set { bodyWidth = value; }
        }

        /// <summary>
        /// Determines whether the tooltip is displayed right to left.
        /// </summary>
        [DefaultValue(false)]
        public bool RightToLeft
        {
            get { return rightToLeft; }
            set { rightToLeft = value; }
        }

        /// <summary>
        /// Amount of time in milliseconds in which the tooltip is automatically hidden
        /// </summary>
        [DefaultValue(2000)]
        public int AutoPopDelay
        {
            get { return autoPopDelay; }
            set { autoPopDelay = value; }
        }

        /// <summary>
        /// Amount of time in milliseconds before displaying the tooltip.
        /// </summary>
        [DefaultValue(900)]
        public int InitialDelay
        {
            get { return initialDelay; }
            set { initialDelay = value; }
        }

        /// <summary>
        /// Determines if the tooltip is show even if its parent form is inactive
        /// </summary>
        [DefaultValue(false)]
        public bool ShowAlways
        {
            get { return showAlways; }
            set { showAlways = value; }
        }

        #region IExtenderProvider Members

        /// <summary>
        /// Makes the designer offer the SuperTip property on every Control and on nothing else,
        /// which matches SetSuperTip ignoring non-control components.
        /// </summary>
        bool IExtenderProvider.CanExtend(object target)
        {
            if (target is System.Windows.Forms.Control)
                return true;
            return false;
        }
        /// <summary>
        /// Gets the ToolTip on the specified component.
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        [DefaultValue(null)]
        [TypeConverter( "Janus.Windows.Common.Design.SuperTipSettingsConverter, Janus.Windows.Common")]
        [Editor( "Janus.Windows.Common.Design.SuperTipSettingsEditor, Janus.Windows.Common", typeof( System.Drawing.Design.UITypeEditor ) )]
        public SuperTipSettings GetSuperTip(System.ComponentModel.Component component)
        {
            // Returns null for a component that was never given settings or was cleared by passing
            // null.
            if (this.extendedObjects.ContainsKey(component))
                return this.extendedObjects[component] as SuperTipSettings;
            return null;
        }

        /// <summary>
        /// Gets or sets the image list.
        /// </summary>
        public System.Windows.Forms.ImageList ImageList
        {
            get { return imgList; }
            set { imgList = value; }
        }
        /// <summary>
        /// Sets the ToolTip on the specified component.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="value"></param>
        public void SetSuperTip(System.ComponentModel.Component component, SuperTipSettings value)
        {
            // Non-control components fall through with no effect.
            Control c = component as Control;
            if (c != null)
            {
                // Null detaches the control: it unhooks both handlers and drops the entry. For an
                // unknown control it does nothing.
                if (value == null)
                {
                    if (this.extendedObjects.ContainsKey(component))
                    {
                        c.MouseEnter -= new EventHandler(this.OnControlMouseEnter);
                        c.MouseLeave -= new EventHandler(this.OnControlMouseLeave);
                        this.extendedObjects.Remove(component);
                    }
                }
                else
                {
                    // Replacing settings keeps the existing subscription, so each control is
                    // hooked exactly once however often its settings change.
                    if (this.extendedObjects.ContainsKey(component))
                    {
                        this.extendedObjects[c] = value;
                    }
                    else
                    {
                        this.extendedObjects.Add(c, value);
                        c.MouseEnter += new EventHandler(this.OnControlMouseEnter);
                        c.MouseLeave += new EventHandler(this.OnControlMouseLeave);
                    }

                }
            }
        }
        #endregion

        /// <summary>
        /// If sender isn't a Control, ShowToolTip receives null and just closes any open tip.
        /// </summary>
        private void OnControlMouseEnter(object sender, EventArgs e)
        {
            this.ShowToolTip(sender as Control);
        }

        /// <summary>
        /// Closes whatever tip is open, not only the one belonging to the control being left.
        /// </summary>
        private void OnControlMouseLeave(object sender, EventArgs e)
        {            
            this.CloseCurrentForm();
        }

        /// <summary>
        /// The area owner's settings win over any SuperTip assigned to that same control, so
        /// owner_MouseMove shows the area's tip through ShowToolTip.
        /// </summary>
        private SuperTipSettings getToolTipForControl(Control control)
        {
            if (control == toolTipAreaOwner)
                return toolTipAreaToolTip;
            else
                return this.GetSuperTip(control);
        }

        /// <summary>
        /// Opens the tip for a control unless it is already the current one. Any other open tip is
        /// closed first. ToolTipPopUp is then raised with the resolved settings; if a handler
        /// cancels, currentObject stays null, so the next entry raises the event again.
        /// </summary>
        internal void ShowToolTip(Control control)
        {
            if (!enabled)
                return;
            if (control == null)
            {
                this.CloseCurrentForm();
                return;
            }

            // If not already showing, propose the control to show a RichToolTip            
            if (control != currentObject)
            {
                this.CloseCurrentForm();

                // Raise the tooltippopup event.
                ToolTipPopUpEventArgs ev = new ToolTipPopUpEventArgs(control, this.getToolTipForControl(control));
                this.OnToolTipPopUp(ev);

                // If not canceled, show the tooltip.
                if (!ev.Cancel)
                {
                    this.currentObject = control;

                    // The form is built from the settings carried by the event args, which are the
                    // ones resolved above.
                    this.toolTipForm = new SuperTipWindow(this, ev.ToolTipSettings);
                    toolTipForm.Show(control);
                }
                else
                {
                    this.currentObject = null;
                }
            }
        }

        /// <summary>
        /// Also clears currentObject, so a later MouseEnter on the same control reopens its tip.
        /// </summary>
        internal void CloseCurrentForm()
        {
            if (this.toolTipForm != null)
            {
                this.toolTipForm.Close();
                this.toolTipForm = null;
            }
            this.currentObject = null;
        }

        /// <summary>
        /// Without HeaderFont, builds a new bold Font on each call from the body font. For example,
        /// a 9pt regular body font gives a 9pt bold header.
        /// </summary>
        internal Font GetActualFont()
        {
            if (headerFont != null)
                return headerFont;
            Font baseFont = this.GetActualToolTipFont();
            Font bold = new Font(baseFont, FontStyle.Bold);
            if (this.font == null)
                baseFont.Dispose();
            return bold;
        }

        internal Font GetActuFooterFont()
        {
            if (footerFont != null)
                return footerFont;
            Font baseFont = this.GetActualToolTipFont();
            Font bold = new Font(baseFont, FontStyle.Bold);
            if (this.font == null)
                baseFont.Dispose();
            return bold;
        }

        /// <summary>
        /// With no Font set, returns a clone of the current control's font, or of
        /// Control.DefaultFont when no control is current, as with Show and owner-less area tips.
        /// Disposing the clone leaves the source font untouched.
        /// </summary>
        internal Font GetActualToolTipFont()
        {
            if (this.font == null)
            {
                if (currentObject != null)
                    return currentObject.Font.Clone() as Font;
                return Control.DefaultFont.Clone() as Font;
            }
            return font;
        }
        /// <summary>
        /// Gets or sets the font used for RichToolTips.
        /// </summary>
        [DefaultValue(null)]
        public Font Font
        {
            get { return this.font; }
            set
            {
                if (this.font != value)
                {
                    this.font = value;
                }
            }
        }

        /// <summary>
        /// Overrides the inherited HeaderFont.
        /// </summary>
        [DefaultValue(null)]
        public Font HeaderFont
        {
            get { return headerFont; }
            set
            {
                if (this.headerFont != value)
                {
                    this.headerFont = value;
                }
            }
        }

        /// <summary>
        /// Overrides the inherited FooterFont.
        /// </summary>
        [DefaultValue(null)]
        public Font FooterFont
        {
            get { return footerFont; }
            set
            {
                if (this.footerFont != value)
                {
                    this.footerFont = value;
                }
            }
        }

        /// <summary>
        /// Key into the component's Events list, where ToolTipPopUp handlers are stored instead of
        /// in a delegate field.
        /// </summary>
        private static object EVENT_TOOLTIPPOPUP = new object();
        /// <summary>
        /// Occurs when a tooltip is about to be displayed.
        /// </summary>
        public event ToolTipPopUpEventHandler ToolTipPopUp
        {
            add
            {
                Events.AddHandler(EVENT_TOOLTIPPOPUP, value);
            }
            remove
            {
                Events.RemoveHandler(EVENT_TOOLTIPPOPUP, value);
            }
        }

        /// <summary>
        /// Raised by every show path before a form is built. A handler may set Cancel to suppress
        /// the tip.
        /// </summary>
        protected virtual void OnToolTipPopUp(ToolTipPopUpEventArgs e)
        {
            ToolTipPopUpEventHandler handler = Events[EVENT_TOOLTIPPOPUP] as ToolTipPopUpEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Gets or sets the default back color for the tooltip.
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }
        /// <summary>
        /// Determines if must be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBackColor()
        {
            // The designer writes BackColor only when it differs from the SystemColors.Info
            // default set in Init.
            return !this.backColor.Equals(SystemColors.Info);
        }
        /// <summary>
        /// Resets the color.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetBackColor()
        {
            this.BackColor = System.Drawing.SystemColors.Info;
        }
        /// <summary>
        /// Gets or sets the default fore color (body) for the tooltip.
        /// </summary>
        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }
        /// <summary>
        /// Determines if the property must be serialized.
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeForeColor()
        {
            // Compares with the same (76, 76, 76) default used by Init and ResetForeColor.
            return !this.foreColor.Equals(Color.FromArgb(76, 76, 76));
        }/// <summary>
        /// Resets the property.
        /// </summary>
        /// <returns></returns>
        public void ResetForeColor()
        {
            this.ForeColor = Color.FromArgb(76, 76, 76);
        }
        /// <summary>
        /// Gets or sets the fore color for the tooltip header.
        /// </summary>
        public Color HeaderForeColor
        {
            // An unset header colour follows ForeColor, so changing ForeColor also recolours
            // headers until HeaderForeColor is given its own value.
            get { return headerForeColor.IsEmpty ? ForeColor : headerForeColor; }
            set { headerForeColor = value; }
        }
        /// <summary>
        /// Determines if the property must be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderForeColor()
        {
            // Checks the field, not the getter, so a colour inherited from ForeColor is never
            // serialized.
            return !this.headerForeColor.IsEmpty;
        }
        /// <summary>
        /// Resets the property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetHeaderForeColor()
        {
            this.headerForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the fore color for the tooltip footer.
        /// </summary>
        public Color FooterForeColor
        {
            get { return footerForeColor.IsEmpty ? ForeColor : footerForeColor; }
            set { footerForeColor = value; }
        }
        /// <summary>
        /// Determines if the property must be serialized.
        /// </summary>
        /// <returns></returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeFooterForeColor()
        {
            return !this.footerForeColor.IsEmpty;
        }
        /// <summary>
        /// Resets the property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetFooterForeColor()
        {
            this.footerForeColor = Color.Empty;
        }
        /// <summary>
        /// Gets or set the Office 2007 color scheme.
        /// </summary>
        /// <remarks>It only applies to Office 2007 and VisualStyle properties</remarks>
        /// <see cref="VisualStyle.Office2007"/>
        [DefaultValue(Office2007ColorScheme.Default)]
        [Obsolete("Office2007ColorScheme property was replaced by OfficeColorScheme")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            // Legacy alias: it converts to and from OfficeColorScheme, so both properties share
            // one stored value.
            get { return CommonHelperFunctions.ConvertOffice2007ColorSchemeTo(OfficeColorScheme); }
            set { OfficeColorScheme = CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(value); }
        }

        [DefaultValue(OfficeColorScheme.Default)]
        public OfficeColorScheme OfficeColorScheme
        {
            get { return officeColorScheme; }
            set { officeColorScheme = value; }
        }
        /// <summary>
        /// Gets or sets the Office2007 custom color. Used only when <see cref="Office2007ColorScheme"/> = Custom.
        /// </summary>
        public Color OfficeCustomColor
        {
            get { return officeCustomColor; }
            set { officeCustomColor = value; }
        }
        /// <summary>
        /// Gets or sets the Office2007 custom color. Used only when <see cref="Office2007ColorScheme"/> = Custom.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Office2007CustomColor was replaced by OfficeCustomColor property.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Color Office2007CustomColor
        {
            // Shares officeCustomColor with OfficeCustomColor. It is hidden and never serialized,
            // so only the newer property is written.
            get { return officeCustomColor; }
            set { officeCustomColor = value; }
        }
        /// <summary>
        /// Determines if the <see cref="Office2007CustomColor"/> property must be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete()]
        public bool ShouldSerializeOffice2007CustomColor()
        {
            return false;
        }
        /// <summary>
        /// Resets the Office2007CustomColor property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete()]
        public void ResetOffice2007CustomColor()
        {
            this.officeCustomColor = Color.Empty;
        }
        /// <summary>
        /// Determines if the <see cref="Office2007CustomColor"/> property must be serialized.
        /// </summary>
        public bool ShouldSerializeOfficeCustomColor()
        {
            return !this.officeCustomColor.IsEmpty;
        }
        /// <summary>
        /// Resets the Office2007CustomColor property.
        /// </summary>
        public void ResetOfficeCustomColor()
        {
            this.officeCustomColor = Color.Empty;
        }

        /// <summary>
        /// Displays the RichToolTip using the specified settings.
        /// </summary>
        /// <param name="settings"></param>
        public void Show(SuperTipSettings settings)
        {
            // Uses Point.Empty for the position and AutoPopDelay for the duration.
            this.Show(settings, Point.Empty, this.AutoPopDelay);
        }
        /// <summary>
        /// Displays the RichToolTip using the specified settings and at the specified position.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="position"></param>
        public void Show(SuperTipSettings settings, Point position)
        {
            this.Show(settings, position, this.AutoPopDelay);
        }
        /// <summary>
        /// Displays the RichToolTip using the specified settings, at the specified position and during the specified amount of time.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="position"></param>
        public void Show(SuperTipSettings settings, Point position, int duration)
        {
            // Requires settings; null throws before any open tip or area is touched.
            if (settings == null)
                throw new ArgumentNullException();

            // A direct show closes any open tip and also drops any area registered with
            // SetToolTipArea.
            this.CloseCurrentForm();
            this.ClearToolTipArea();

            // Raise the tooltippopup event.
            ToolTipPopUpEventArgs ev = new ToolTipPopUpEventArgs(null, settings);
            this.OnToolTipPopUp(ev);

            // If not canceled, show the tooltip.
            if (!ev.Cancel)
            {
                // currentObject stays null, so a MouseEnter on any extended control afterwards
                // still replaces this tip.
                this.currentObject = null;

                this.toolTipForm = new SuperTipWindow(this, ev.ToolTipSettings);
                toolTipForm.InitialDelay = InitialDelay;

                // Zero or negative keeps the tip up until it is closed: Show(s, p, 0) stays until
                // HideActiveToolTip, while Show(s, p, 3000) sets AutoPopDelay to 3000 ms.
                if (duration <= 0)
                    this.toolTipForm.ShowAlways = true;
                else
                {
                    this.toolTipForm.ShowAlways = false;
                    this.toolTipForm.AutoPopDelay = duration;
                }
                // Null owner; the form is placed using the position alone.
                this.toolTipForm.Show(null, position);
            }
        }
        /// <summary>
        /// Displays the RichToolTip using the specified settings.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="tooltipOwner"></param>
        public void Show(SuperTipSettings settings, System.Windows.Forms.Control tooltipOwner)
        {
            this.Show(settings, tooltipOwner, Point.Empty, this.AutoPopDelay);
        }
        /// <summary>
        /// Displays the RichToolTip using the specified settings and at the specified position.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="position"></param>
        public void Show(SuperTipSettings settings, System.Windows.Forms.Control tooltipOwner, Point position)
        {
            this.Show(settings, tooltipOwner, position, this.AutoPopDelay);
        }
        /// <summary>
        /// Displays the RichToolTip using the specified settings, at the specified position and during the specified amount of time.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="position"></param>
        public void Show(SuperTipSettings settings, System.Windows.Forms.Control tooltipOwner, Point position, int duration)
        {
            // Same flow as the owner-less overload, except that the form is shown for
            // tooltipOwner.
            if (settings == null)
                throw new ArgumentNullException();

            this.CloseCurrentForm();
            this.ClearToolTipArea();

            // Raise the tooltippopup event.
            ToolTipPopUpEventArgs ev = new ToolTipPopUpEventArgs(null, settings);
            this.OnToolTipPopUp(ev);

            // If not canceled, show the tooltip.
            if (!ev.Cancel)
            {
                this.currentObject = null;

                this.toolTipForm = new SuperTipWindow(this, ev.ToolTipSettings);
                toolTipForm.InitialDelay = InitialDelay;

                if (duration <= 0)
                    this.toolTipForm.ShowAlways = true;
                else
                {
                    this.toolTipForm.ShowAlways = false;
                    this.toolTipForm.AutoPopDelay = duration;
                }
                // Passes the owner through, so a null tooltipOwner behaves like the owner-less
                // overload.
                this.toolTipForm.Show(tooltipOwner, position);
            }
        }
        /// <summary>
        /// Returns true if the is currently a SuperTip displayed.
        /// </summary>
        public bool Active
        {
            // True only when a form exists and reports itself visible.
            get { return this.toolTipForm != null && toolTipForm.IsOpen ? true : false; }
        }
        /// <summary>
        /// Hides any active tooltip.
        /// </summary>
        public void HideActiveToolTip()
        {
            // Besides closing the tip, removes any area registration, including its MouseMove hook
            // or message filter.
            this.CloseCurrentForm();
            this.ClearToolTipArea();
        }
        /// <summary>
        /// Determines if the SuperTips are shown.
        /// </summary>
        [DefaultValue(true)]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                // Disabling hides the current tip and clears any area. Afterwards ShowToolTip
                // ignores mouse entry, though the public Show overloads still display tips.
                if (this.enabled != value)
                {
                    this.enabled = value;

                    if (!this.enabled)
                        this.HideActiveToolTip();                    
                }
            }
        }

        #region Tooltip Area
        /// <summary>
        /// Called by the message filter on each mouse move while an owner-less area is registered.
        /// It checks the screen cursor against toolTipArea and opens the area tip once on entry,
        /// with hasMouse preventing reopening. Leaving the rectangle clears the entire area, filter
        /// included, so SetToolTipArea must be called again.
        /// </summary>
        internal void OnCheckTimer()
        {
            Point p = Cursor.Position;
            if (this.toolTipArea.Contains(p))
            {
                if (!hasMouse)
                {
                    this.CloseCurrentForm();
                    currentObject = null;
                    toolTipForm = new SuperTipWindow(this, toolTipAreaToolTip);
                    // Uses the single-argument Show with Point(0, 0) and no owner.
                    toolTipForm.Show(new Point(0, 0));
                    this.hasMouse = true;
                }
            }
            else
            {
                ClearToolTipArea();
            }
        }
        /// <summary>
        /// Displays a RichToolTip only when the mouse rests over the specified toolTipArea.
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="owner"></param>
        /// <param name="toolTipArea"></param>
        public void SetToolTipArea(SuperTipSettings settings, Control owner, Rectangle toolTipArea)
        {
            // A repeat call with the same owner and rectangle is ignored, even if the settings
            // differ.
            if (owner == toolTipAreaOwner && toolTipArea == this.toolTipArea)
                return;

            this.ClearToolTipArea();

            this.toolTipArea = toolTipArea;
            this.toolTipAreaOwner = owner;
            this.toolTipAreaToolTip = settings;

            // With an owner, hover is tracked through the owner's MouseMove in client coordinates.
            // Without one, an application-wide filter compares the rectangle with the screen
            // cursor.
            if (owner != null)
            {
                owner.MouseMove += new MouseEventHandler(owner_MouseMove);
            }
            else
            {
                this.areaMessageFilter = new ToolTipAreaMessageFilter(this);
            }
        }
        /// <summary>
        /// Clears any toolTipAreaToolTip.
        /// </summary>
        public void ClearToolTipArea()
        {
            // Closes whatever tip is open, not only an area tip, then unhooks the owner's
            // MouseMove and removes the message filter.
            if (this.toolTipForm != null)
            {
                this.toolTipForm.Close();
                this.toolTipForm = null;
            }

            this.hasMouse = false;
            this.currentObject = null;

            this.toolTipArea = Rectangle.Empty;
            if (toolTipAreaOwner != null)
            {
                toolTipAreaOwner.MouseMove -= new MouseEventHandler(owner_MouseMove);
                toolTipAreaOwner = null;
            }
            if (this.areaMessageFilter != null)
            {
                this.areaMessageFilter.Free();
                this.areaMessageFilter = null;
            }
            this.toolTipAreaToolTip = null;
        }

        void owner_MouseMove(object sender, MouseEventArgs e)
        {
            // e.X and e.Y are relative to the owner. Inside the rectangle, ShowToolTip resolves
            // the area settings through getToolTipForControl and opens the form only once, since
            // the owner then becomes currentObject. Outside, the area is removed entirely.
            if (this.toolTipArea.Contains(e.X, e.Y))
            {
                this.ShowToolTip(this.toolTipAreaOwner);
                return;
            }
            ClearToolTipArea();
        }
        #endregion

    }

    /// <summary>
    /// Provides data for the <see cref="JanusSuperTip.ToolTipPopUp"/> event.
    /// </summary>
    public class ToolTipPopUpEventArgs : EventArgs
    {
        /// <summary>
        /// Null for direct Show calls; otherwise the control whose tip is about to open.
        /// </summary>
        private Control control;
        private SuperTipSettings toolTipSettings;
        /// <summary>
        /// Starts false; any handler can set it to stop this tip from opening.
        /// </summary>
        private bool cancel;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolTipPopUpEventArgs"/> class.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="settings"></param>
        internal ToolTipPopUpEventArgs(Control control, SuperTipSettings settings)
            : base()
        {
            this.control = control;
            this.toolTipSettings = settings;
        }
        /// <summary>
        /// Gets the associated control.
        /// </summary>
        /// <remarks>It can be null if it is not a extended control, but
        /// control associated with a area.
        /// </remarks>
        public Control AssociatedControl
        {
            get { return this.control; }
        }
        /// <summary>
        /// Gets the tooltip settings.
        /// </summary>
        public SuperTipSettings ToolTipSettings
        {
            get { return this.toolTipSettings; }
        }
        /// <summary>
        /// Determines if the event was canceled.
        /// </summary>
        public bool Cancel
        {
            get { return this.cancel; }
            set { this.cancel = value; }
        }
    }
    #region Tooltip Area Message Filter
    /// <summary>
    /// Registers itself with Application on construction, so every message of the UI thread's loop
    /// passes through PreFilterMessage until Free is called.
    /// </summary>
    internal class ToolTipAreaMessageFilter : IMessageFilter
    {
        private JanusSuperTip owner;

        internal ToolTipAreaMessageFilter(JanusSuperTip owner)
        {
            // Receive the mouse messages of the application.
            this.owner = owner;
            Application.AddMessageFilter(this);
        }
        
        /// <summary>
        /// Unregisters the filter and drops the owner reference; PreFilterMessage skips the call
        /// once the owner is null.
        /// </summary>
        internal void Free()
        {
            Application.RemoveMessageFilter(this);            
            this.owner = null;
        }

        // Implements IMessageFilter.PreFilterMessage
        public bool PreFilterMessage(ref Message m)
        {
            // Only mouse-move messages trigger the area check. Returning false lets every message
            // continue to its target, so the filter only observes.
            if (m.Msg == 0x200 /*WM_MOUSEMOVE*/ && this.owner != null)
                this.owner.OnCheckTimer();
            return false; // Process the message.
        }
    }

    #endregion
}
