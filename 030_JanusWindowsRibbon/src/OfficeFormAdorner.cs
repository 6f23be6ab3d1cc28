/*
 * Paints a form's title bar and borders in an Office2007ColorScheme and checks the component
 * licence before anything else is set up. Setting the Form property hooks the form's
 * handle-created, MDI-activate and disposed events and attaches a JNSAC painter held in akw;
 * clearing it unhooks them and disposes that painter. Scheme, custom colour, caption text and font
 * changes rebuild the colour table in akx or ask the painter to refresh. The painter is skipped
 * when the glass caption is in effect outside design mode. Every instance registers with
 * VisualStyleManager and unregisters in Dispose.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon
{
    #pragma warning disable 1591

    /// <summary>
    /// The licence provider attribute is what LicenseManager.Validate reads when ValidateLicense
    /// runs in each constructor.
    /// </summary>
    [LicenseProvider(typeof(RibbonLicenseProvider))]
    [Designer(typeof(Design.OfficeFormAdornerDesigner))]
    [ToolboxItem(true)]
    public class OfficeFormAdorner : Component, ISupportInitialize, IVisualStyleManagerListener
    {
        private System.ComponentModel.IContainer components;
        private Form form;
        /// <summary>
        /// Null whenever no painter is attached: before a form handle exists, after the form is
        /// cleared or disposed, or when the glass caption is in use.
        /// </summary>
        internal JNSAB akw;
        /// <summary>
        /// Rebuilt from scratch on every scheme or custom colour change rather than updated in
        /// place.
        /// </summary>
        internal JNSAT akx;
        private Office2007ColorScheme colorScheme;
        private Color customColor;
        private string documentName;
        private string applicationName;
        private Font titleBarFont;
        private Form activeMdiChild;
        private RibbonLicenseProvider.ej license;
        /// <summary>
        /// Static, so once one instance validates successfully at runtime, every later instance in
        /// the same AppDomain skips validation.
        /// </summary>
        private static bool licenseValidated;
        /// <summary>
        /// True between ISupportInitialize.BeginInit and EndInit.
        /// </summary>
        internal bool ali;

        protected override void Dispose(bool disposing)
        {
            VisualStyleManager.RemoveListener(this);
            if (disposing && components!=null)
            {
                components.Dispose();
                // Unhooking the MDI child keeps that child's SizeChanged event from holding this
                // adorner alive after disposal.
                if (activeMdiChild!=null) activeMdiChild.SizeChanged-=OnActiveMdiChildSizeChanged;
            }
            // Assigning null runs the Form setter, which unhooks the form events and disposes the
            // painter.
            this.Form = null;
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region Private Members
        private bool enableGlassEffect = true;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public OfficeFormAdorner()
        {
            // Validation comes first so that a failed check throws before any listener or
            // container registration happens.
            ValidateLicense();
            InitializeComponent();
            InitializeSettings();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OfficeFormAdorner(System.ComponentModel.IContainer container)
        {
            ValidateLicense();
            // container.Add places the adorner in the designer's component container so it is
            // disposed with the form.
            container.Add(this);
            InitializeComponent();
            InitializeSettings();
        }

        private void InitializeSettings()
        {
            colorScheme=Office2007ColorScheme.Default;
            customColor=Color.Empty;
            documentName="";
            applicationName="";
            // Colours are built here before akw exists, so UpdateSchemeColors only creates akx and
            // skips the invalidate.
            UpdateSchemeColors();
            VisualStyleManager.AddListener(this);
        }

        internal RibbonLicenseProvider.ek c()
        {
            return license.a();
        }

        /// <summary>
        /// This method returns the full version string of the Ribbon.
        /// </summary>
        public static string GetRibbonVersionString()
        {
            // EscapedCodeBase is a file URI; LocalPath turns it into a file system path that
            // FileVersionInfo can read.
            string escapedCodeBase = new Uri(typeof(Ribbon).Assembly.EscapedCodeBase).LocalPath;
            FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(escapedCodeBase);
            return versionInfo.FileVersion;
        }

        private void ValidateLicense()
        {
            if (licenseValidated) return;

            // At runtime the context is swapped and locked under a process-wide lock on the
            // LicenseManager type, so concurrent validations cannot see each other's context.
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                LicenseContext tempContext;
                lock (typeof(LicenseManager))
                {
                    tempContext = LicenseManager.CurrentContext;
                    try
                    {
                        LicenseManager.CurrentContext = new JNSBF();
                        // LockContext stops other code from replacing CurrentContext until
                        // UnlockContext is called with the same key object.
                        LicenseManager.LockContext(contextLockKey);
                        license = (RibbonLicenseProvider.ej)LicenseManager.Validate(typeof(Ribbon), this);

                        if (license!=null)
                            licenseValidated=true;
                    }
                    finally
                    {
                        // The finally block always unlocks and restores the previous context, even
                        // when Validate throws.
                        LicenseManager.UnlockContext(contextLockKey);
                        LicenseManager.CurrentContext = tempContext;
                    }
                }
            }
            else
            {
                // The design-time path never sets licenseValidated, so every design-time instance
                // validates again.
                license = (RibbonLicenseProvider.ej)LicenseManager.Validate(typeof(Ribbon), this);
            }
        }

        #region Public Properties
        /// <summary>
        /// Represents the Form that will be painted with the Office2007 style
        /// </summary>
        [Description("Represents the Form that will be painted with the Office2007 style")]
        [DefaultValue(null)]
        public Form Form
        {
            get { return form; }
            set
            {
                if (form != value)
                {
                    if (form!=null)
                    {
                        form.HandleCreated-=OnFormHandleCreated;
                        form.MdiChildActivate-=OnFormMdiChildActivate;
                        form.Disposed-=OnFormDisposed;
                        if (akw!=null) {
                            // A maximized form has its Region cleared and its non-client area
                            // invalidated before the painter goes away.
                            if (form.WindowState==FormWindowState.Maximized) {
                                form.Region=null;
                                akw.InvalidateNonClientArea();
                            }
                            akw.Dispose();
                            akw = null;
                            try {
                                if (!form.IsDisposed && !form.Disposing) {
                                    Form extab=form;
                                    // The height is taken down by one and back up, which puts the
                                    // form through two size changes and leaves it at its original
                                    // height.
                                    extab.Height--;
                                    extab.Height++;
                                }
                            } catch {
                                // Form probably gone already.
                            }
                        }
                    }
                    form = value;
                    if (form != null)
                    {
                        form.HandleCreated+=OnFormHandleCreated;
                        form.MdiChildActivate+=OnFormMdiChildActivate;
                        form.Disposed+=OnFormDisposed;
                        // Passing true asks the new painter to invalidate on attach; nothing is
                        // attached yet if the form has no handle, and OnFormHandleCreated does it
                        // later.
                        AttachPainter(true);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies whether the glass effect for the Form's caption is enabled when the application is running under Windows Vista.
        /// </summary>
        /// <remarks>This property cannot be changed once a Form has been set (at runtime) for this OfficeFormAdorner.</remarks>
        [Description("Specifies whether the glass effect for the Form's caption is enabled when the application is running under Windows Vista.")]
        [DefaultValue(true)]
        public bool EnableGlassEffect
        {
            get
            {
                return enableGlassEffect;
            }
            set
            {
                if (enableGlassEffect != value)
                {
                    // At runtime with a Form set, the setter throws InvalidOperationException; in
                    // design mode the change is allowed.
                    if (form!=null && !this.DesignMode)
                        throw new System.InvalidOperationException("Cannot change the EnableGlassEffect while a Form is set for this OfficeFormAdorner.");
                    enableGlassEffect = value;
                }
            }
        }

        internal bool e()
        {
            IInheritanceService inheritanceService = (IInheritanceService)GetService(typeof(IInheritanceService));
            // Returns true only when a designer inheritance service is available and reports this
            // component as inherited from a base class.
            if (inheritanceService != null && inheritanceService.GetInheritanceAttribute(this) == InheritanceAttribute.Inherited)
            {
                return true;
            }
            return false;
        }

        private void OnFormDisposed(object sender, EventArgs e)
        {
            if (akw!=null) {
                akw.Dispose();
                akw = null;
            }
        }

        private void OnFormMdiChildActivate(object sender, EventArgs e)
        {
            UpdateActiveMdiChild();
            RefreshCaption();
        }

        private void OnFormHandleCreated(object sender, EventArgs e)
        {
            // A recreated handle gets a fresh painter; the old one is disposed first and the new
            // one is attached without the initial invalidate.
            if (akw!=null) {
                akw.Dispose();
                akw = null;
                AttachPainter(false);
            } else
                AttachPainter(true);
        }

        private void OnActiveMdiChildSizeChanged(object sender, EventArgs e)
        {
            RefreshCaption();
        }

        private void UpdateActiveMdiChild()
        {
            // The previous child's handler is always removed before the new active child is looked
            // up, so at most one child is hooked at a time.
            if (activeMdiChild!=null) activeMdiChild.SizeChanged-=OnActiveMdiChildSizeChanged;
            if (this.form!=null) {
                activeMdiChild=form.ActiveMdiChild;
                if (activeMdiChild!=null) activeMdiChild.SizeChanged+=OnActiveMdiChildSizeChanged;
            } else activeMdiChild=null;
        }

        private void AttachPainter(bool invalidate)
        {
            bool enableGlass = false;
            // The glass check runs only when EnableGlassEffect is true and the OS major version is
            // 6 or higher; otherwise enableGlass stays false and a painter is attached.
            if (enableGlassEffect && System.Environment.OSVersion.Version.Major >= 6)
            {
                JNSCN.a(ref enableGlass);
                // In design mode the glass caption is never used, so the designer always shows the
                // painted title bar.
                if (enableGlass && this.DesignMode)
                {
                    enableGlass = false;
                }
            }
            // When enableGlass ends up true at runtime, the method returns without creating a
            // painter.
            if (enableGlass)
                return;

            if (form != null && form.IsHandleCreated)
            {
                akw = new JNSAC(this.Form, this, invalidate);
                akw.InvalidateNonClientArea();
            }
        }

        /// <summary>
        /// Represents the Text of the Form.
        /// </summary>
        [Description("Represents the Text of the Form.")]
        [Localizable(true)]
        public string DocumentName
        {
            get
            {
                // An empty DocumentName falls back to the form's Text. Example: with documentName
                // "" and a form titled "Report1", the getter returns "Report1", while
                // ShouldSerializeDocumentName still returns false.
                if (documentName.Length == 0 && form!=null)
                    return form.Text;

                return documentName;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Value should not be set to null.");
                }
                if (documentName != value)
                {
                    documentName = value;
                    RefreshCaption();
                }
            }
        }

        /// <summary>
        /// Represents the name of the application that will be displayed in the title bar of Form.
        /// </summary>
        [Description("Represents the name of the application that will be displayed in the title bar of Form.")]
        [Localizable(true)]
        [DefaultValue("")]
        public string ApplicationName
        {
            get { return applicationName; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Value should not be set to null.");
                }
                if (applicationName != value)
                {
                    applicationName = value;
                    RefreshCaption();
                }
            }
        }

        /// <summary>
        /// Represents the Font used to draw the text in the title bar of the Form.
        /// </summary>
        [Description("Represents the Font used to draw the text in the title bar of the Form.")]
        [DefaultValue(null)]
        public Font TitleBarFont
        {
            get { return titleBarFont; }
            set
            {
                if (titleBarFont != value)
                {
                    titleBarFont = value;
                    // Clearing akw.tl before refreshing keeps the painter from reusing what it had
                    // for the old font.
                    if (akw!=null) akw.tl=null;
                    RefreshCaption();
                }
            }
        }
#endregion

        #region Color Scheme
        /// <summary>
        /// Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.
        /// </summary>
        [Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
        public Color Office2007CustomColor
        {
            get { return customColor; }
            set
            {
                if (customColor != value)
                {
                    customColor = value;
                    UpdateSchemeColors();
                }
            }
        }

        /// <summary>
        /// Specifies the color scheme used when VisualStyle of the control is Office2007.
        /// </summary>
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
        [DefaultValue(Office2007ColorScheme.Default)]
        public Office2007ColorScheme Office2007ColorScheme
        {
            get { return colorScheme; }
            set
            {
                if (colorScheme != value)
                {
                    colorScheme = value;
                    UpdateSchemeColors();
                }
            }
        }

        internal bool g()
        {
            return this.DesignMode;
        }

        private void UpdateSchemeColors()
        {
            // The scheme value is mapped through JNSBH.blw and combined with customColor to fetch
            // the colour set that feeds the new JNSAT.
            akx = new JNSAT(Office2007SchemeInformation.GetSchemeColors(JNSBH.blw(colorScheme), customColor));
            if (akw!=null)
                akw.InvalidateNonClientArea();
        }

        private void RefreshCaption()
        {
            if (akw != null)
            {
                akw.l();
            }
        }

        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDocumentName()
        {
            // Only a non-empty stored value is written, so the fallback to the form's Text never
            // ends up in designer code.
            return documentName.Length > 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetDocumentName()
        {
            this.DocumentName = "";
        }

        void ISupportInitialize.BeginInit()
        {
            ali=true;
            // BeginInit calls a() on the painter only when akw is actually a JNSAC.
            if(akw is JNSAC) ((JNSAC)akw).a();
        }
        void ISupportInitialize.EndInit()
        {
            ali=false;
        }
        void IVisualStyleManagerListener.OnDefaultSettingsChanged()
        {
            // Default visual style changes from VisualStyleManager rebuild the colours the same
            // way a scheme change does.
            this.UpdateSchemeColors();
        }

        /// <summary>
        /// Shared by every instance as the key for LockContext and UnlockContext in
        /// ValidateLicense.
        /// </summary>
        private static readonly object
            contextLockKey = new object();
    }
}
