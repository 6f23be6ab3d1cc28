/*
 * Attaches a custom-drawn caption and frame to a host form and keeps it in step with the
 * component's settings. Assigning Form subscribes to the form's handle-creation, MDI-activation
 * and disposal events, and builds a renderer once a window handle exists; reassigning the form or
 * disposing the component removes that renderer again. Color scheme, custom color and visual style
 * are combined into a shared data object by RefreshColors, while changes to the title text and
 * font ask the live renderer to repaint. Licence validation runs first in both constructors. Each
 * instance registers with VisualStyleManager, so changes to the global defaults trigger a color
 * refresh until Dispose removes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security;
using System.Resources;
using System.Diagnostics;
using Janus.Windows.Common;
namespace Janus.Windows.Ribbon
{
	/// <summary>Represents a component capable of attaching the Office 2007 Form look to an existing Form. </summary>
	[ToolboxItem(true)]
	[LicenseProvider(typeof(RibbonLicenseProvider))]
	[Designer("Janus.Windows.Ribbon.Design.OfficeFormAdornerDesigner, Janus.Windows.Ribbon.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
	public class OfficeFormAdorner : Component, ISupportInitialize, IVisualStyleManagerListener
    {
		#region Fields

		/// <summary>
		/// The host form. All event subscriptions and the renderer are tied to it, so change it
		/// only through the Form property.
		/// </summary>
		private Form form;

		/// <summary>
		/// The live renderer for the form's non-client area. It is null while no form is attached,
		/// before the form has a handle, or when the glass effect leaves the frame to the OS.
		/// </summary>
		internal NonClientAreaHandler formAdorner;

        /// <summary>
        /// Rebuilt as a whole by RefreshColors whenever the scheme, custom color or visual style
        /// changes.
        /// </summary>
        internal RibbonColors data;

        private OfficeColorScheme officeColorScheme;
		private System.Drawing.Color officeCustomColor;
		/// <summary>
		/// When empty, the DocumentName getter falls back to the form's Text.
		/// </summary>
		private string documentName;
		private string applicationName;
		private System.Drawing.Font fontTitleBar;
		/// <summary>
		/// The MDI child whose SizeChanged is currently subscribed, kept so the handler can be
		/// removed when another child activates or on Dispose.
		/// </summary>
		private Form activeMdiChild;
		/// <summary>
		/// The key passed to both LockContext and UnlockContext; the two calls must use the same
		/// object.
		/// </summary>
		private static readonly object licenseInstanceKey = new object();
		private RibbonLicenseProvider.LicenseImpl license;
        private VisualStyle visualStyle;
		/// <summary>
		/// Static, so once any instance validates at runtime, later instances skip the check
		/// entirely.
		/// </summary>
		private static bool licenseValidated = false;
		/// <summary>
		/// Read only when the renderer is created, so it has to be set before Form is assigned.
		/// </summary>
		private bool enableGlassEffect = true;

		internal bool initializing;

        private System.ComponentModel.IContainer components = null;
		#endregion


		#region Constructors
		/// <summary>
		/// The licence check runs first, so a failed validation stops construction before the
		/// instance registers with VisualStyleManager.
		/// </summary>
		public OfficeFormAdorner()
		{
			LicenseInternalCheck();
			InitComponent();
			InitProperties();

		}

		/// <summary>
		/// Same sequence as the parameterless constructor, with the instance added to the container
		/// after the licence check so the container disposes it along with its other components.
		/// </summary>
		public OfficeFormAdorner(System.ComponentModel.IContainer container)
		{
			LicenseInternalCheck();
			///
			/// Añade este componente al Container
			///
			container.Add(this);

			InitComponent();
			InitProperties();
		}
		private void InitProperties()
		{
			// Default Properties
			officeColorScheme = OfficeColorScheme.Default;
			officeCustomColor = System.Drawing.Color.Empty;
			documentName = "";
			applicationName = "";
            // Builds the color data here, so data is populated before any Form can be assigned.
            RefreshColors();

			// This registration is undone only in Dispose.
			VisualStyleManager.AddListener(this);
		}

		internal RibbonLicenseProvider.Info CheckLicense()
		{
            // Returns the trial record of the licence object that LicenseInternalCheck stored.
            return license.Info;
		}
		#endregion


		#region Public properties

		
		/// <summary>
		/// Gets the version of the Ribbon component.
		/// </summary>
		/// <returns>The version of the Ribbon component.</returns>
		public static string GetRibbonVersionString()
		{
            Uri codeBaseURI = new Uri(typeof(Ribbon).Assembly.EscapedCodeBase);
			string applicationPath = codeBaseURI.LocalPath;
			FileVersionInfo fileVerisonInfo =  FileVersionInfo.GetVersionInfo(applicationPath);
            return fileVerisonInfo.FileVersion;
		}

		private void LicenseInternalCheck()
		{
            if (licenseValidated == true)
                return;
            // At runtime, validation goes through a dedicated licence context; in design mode the
            // current context is used as is.
            if ( LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime ) {
					// CurrentContext is process-wide, so locking on the LicenseManager type
					// serialises this swap with other code that does the same.
					lock (typeof(LicenseManager)) {
						LicenseContext currentCtx = LicenseManager.CurrentContext;
						try {
							LicenseManager.CurrentContext = new RibbonLicenseContext();
							// While locked, other code cannot replace CurrentContext until
							// UnlockContext is called with the same key.
							LicenseManager.LockContext(OfficeFormAdorner.licenseInstanceKey);
							license = (RibbonLicenseProvider.LicenseImpl) LicenseManager.Validate(typeof(Ribbon), this); 
                    
							// Only a non-null licence sets the static flag;
							// LicenseManager.Validate throws LicenseException when validation
							// fails instead of returning.
							if(license != null)
								licenseValidated = true;
						}
						finally {
							// The finally block restores the previous context even when Validate
							// throws, so a failed check does not leave the custom context
							// installed.
							LicenseManager.UnlockContext(OfficeFormAdorner.licenseInstanceKey);
							LicenseManager.CurrentContext = currentCtx;
                
						}
					}
				}
				else {
					// The design-time path never sets licenseValidated, so every design-time
					// instance validates again.
					license = (RibbonLicenseProvider.LicenseImpl) LicenseManager.Validate(typeof(Ribbon), this); 
				}
        
		}
		/// <summary>
		/// Represents the Form that will be painted with the Office2007 style
		/// </summary>
		[Description("Represents the Form that will be painted with the Office2007 style")]
		[DefaultValue(null)]
		public System.Windows.Forms.Form Form 
		{
			get
			{
				return this.form;
			}
			set
			{
				if(this.form != value)
				{

					// Detaches from the old form first, removing its handlers so it no longer
					// drives this component.
					if ( this.form != null ) {
						this.form.HandleCreated -= new System.EventHandler(this.form_HandleCreated);
						this.form.MdiChildActivate -= new System.EventHandler(this.form_MdiChildActivate);
						this.form.Disposed -= new System.EventHandler(form_Disposed);
						
						if ( this.formAdorner != null ) {
							// A maximized form has its region cleared and its frame invalidated
							// before the renderer is disposed.
							if (form.WindowState == FormWindowState.Maximized)
							{								
								// We reset the region so we can destroy the adorner
								form.Region = null;

								// Force repainting of the non-clients area
								formAdorner.InvalidateNonClientArea();
							}
							this.formAdorner.Dispose();
							this.formAdorner = null;
							try
							{
								// Shrinking the height by one pixel and restoring it puts the form
								// through a resize, so its frame is laid out again without the
								// renderer. This is skipped for forms that are disposed or
								// disposing, and any exception is swallowed.
								if (!form.IsDisposed && !form.Disposing)
								{
									this.form.Height -= 1;								
									this.form.Height +=1;
								}
							}
							catch { }
						}
					}

					this.form = value;
					if ( this.form != null ) {
						this.form.PerformLayout();
						this.form.HandleCreated += new System.EventHandler(this.form_HandleCreated);
						this.form.MdiChildActivate += new System.EventHandler(this.form_MdiChildActivate);
						this.form.Disposed += new System.EventHandler(form_Disposed);

						// Creates the renderer only if the form already has a handle; otherwise
						// form_HandleCreated creates it once the handle appears.
						this.CreateFormAdorner(true, false);
					}
				}

			}
		}
        
		#endregion

		#region Private event handlers

		/// <summary>
		/// Specifies whether the glass effect for the Form's caption is enabled when the
		/// application is running under Windows Vista.
		/// </summary>
		/// <remarks>The glass effect allows for the blending of the form's non client area with that
		/// of the Windows Desktop Window Manager.</remarks>
		[Description("Specifies whether the glass effect for the Form's caption is " +
			"enabled when the application is running under Windows Vista.")]
		[DefaultValue(true)]
		public bool EnableGlassEffect
		{
			get { return enableGlassEffect; }
			set 
			{
				if(enableGlassEffect != value)
				{
					// If we try to change EnableGlassEffect at runtime when there is
                    // already a form, throw an exception.
				    if(form != null && !this.DesignMode)
					{
						throw new InvalidOperationException("EnableGlassEffect property must be " + 
							"set before attaching the ReBarManager to the form.");
					}
					enableGlassEffect = value;
				}
			}
		}

		/// <summary>
		/// True only when a designer's inheritance service reports this component as inherited from
		/// a base form. Without a site, GetService returns null and the result is false.
		/// </summary>
		internal bool IsInheritedFromSite
		{
			get
			{
				IInheritanceService inheritanceService = (IInheritanceService) this.GetService(typeof(IInheritanceService));
				if ((inheritanceService != null) && (inheritanceService.GetInheritanceAttribute(this) == InheritanceAttribute.Inherited))
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Drops the renderer when the form goes away. The event subscriptions are removed only
		/// when Form is reassigned or this component is disposed.
		/// </summary>
		private void form_Disposed(object sender, System.EventArgs e)
		{
			if ( this.formAdorner != null ) {
				this.formAdorner.Dispose();
				this.formAdorner = null;
			}
		}

		/// <summary>
		/// Moves the SizeChanged subscription to the newly active child, then redraws the caption.
		/// </summary>
		private void form_MdiChildActivate(object sender, System.EventArgs e)
		{
			ConfigActiveMdiChild();
			RefreshTextTitleBar();
		}
		private void form_HandleCreated(object sender, System.EventArgs e)
		{
			bool invalidate = true;

			/// Si y estoC inicializado entonces recrear el formAdorner
			if (formAdorner != null) {
				// At runtime the old renderer is discarded and a new one is built with invalidate
				// set to false. In design mode the same renderer is moved onto the new handle
				// instead.
				if (!DesignMode) {
					formAdorner.Dispose();
					formAdorner = null;
					invalidate = false;
				}
				else {
					formAdorner.ReleaseHandle();
					formAdorner.AssignHandle(this.Form.Handle);
					return;
				}
			}
			CreateFormAdorner(invalidate, true);
		}

		private void activeMdiChild_SizeChanged(object sender, System.EventArgs e)
		{	
			RefreshTextTitleBar();
		}

		private void ConfigActiveMdiChild()
		{
			// Remove event from previous activeMdiChild
			if (activeMdiChild != null)
				activeMdiChild.SizeChanged -= new EventHandler(activeMdiChild_SizeChanged);

			// Add event handler if there is a activeMdiChild in the Form.
			if ( this.form != null ) {
				// Assigned before the null check, so the field becomes null when no child is
				// active.
				activeMdiChild = form.ActiveMdiChild;
				if (activeMdiChild != null)
					activeMdiChild.SizeChanged += new EventHandler(activeMdiChild_SizeChanged);
				else
					return;
			}
			else
				activeMdiChild = null;
		}

		private void CreateFormAdorner(bool invalidate, bool performUpdate)
		{
			bool suppotrsGlassEffect = false;
			// Only windows vista or newer
			if (this.enableGlassEffect && Environment.OSVersion.Version.Major >= 6)
			{
				// Calls DwmIsCompositionEnabled => bool suppotrsGlassEffect
				DwmNativeMethods.IsCompositionEnabled(ref suppotrsGlassEffect);						

				// Crash in VS2008. DwmIsCompositionEnabled call fails
				if (suppotrsGlassEffect && DesignMode)
					suppotrsGlassEffect = false;						
			}


			// If glass effect supported give back the non-clients area to the OS.
			if (suppotrsGlassEffect) return;

            if (form != null && form.IsHandleCreated)
            {
                // The two flags are passed through unchanged: the Form setter passes (true,
                // false), and handle creation passes true for performUpdate.
                formAdorner = new OfficeFormNonClientRenderer(Form, this, invalidate, performUpdate);
                formAdorner.InvalidateNonClientArea();
            }
		}
		[Description("Represents the Text of the Form.")]
		[Localizable(true)]
		public string DocumentName
		{
			get
			{
				// Example: with documentName "" and form.Text "Report", the getter returns
				// "Report"; once a non-empty name is set, that name wins.
				// ShouldSerializeDocumentName checks the field, so the fallback text is not
				// serialized.
				if(((this.documentName.Length == 0)) && (this.form != null))
				{
					return this.form.Text;
				}
				return this.documentName;
			}
			set
			{
				// Null is rejected; the empty string is the reset value and turns the fallback to
				// the form's Text back on.
				if (value == null)
					throw new System.ArgumentNullException("DocumentName");
				if ((this.documentName != value))
				{
					this.documentName = value;
					this.RefreshTextTitleBar();
				}
			}
		}
				[DefaultValue("")]
		[Description("Represents the name of the application that will be displayed in the title bar of Form.")]
		[Localizable(true)]
		public string ApplicationName
		{
			get
			{
				return this.applicationName;
			}
			set
			{
				if (value == null)
					throw new System.ArgumentNullException("ApplicationName");


				if ((this.applicationName !=  value))
				{
					this.applicationName = value;
					this.RefreshTextTitleBar();
				}
			}
		}

		public override ISite Site 
		{ 
			get
			{
				return base.Site;
			}
			set
			{
				base.Site = value;
				// The next line determines if there is a valid license in compile time at design 
				// time.
				if (this.DesignMode)
					Janus.Windows.Ribbon.Design.DesignHelper.Init();
			}
		}
        
		[Description("Represents the Font used to draw the text in the title bar of the Form.")]
		[DefaultValue(null)]
		public System.Drawing.Font TitleBarFont
		{
			get
			{
                return fontTitleBar;
            }
			set
			{
				if((this.fontTitleBar != value))
				{
					this.fontTitleBar = value;

                    // Clears the renderer's font field before the non-client area and title bar
                    // are refreshed.
                    if (formAdorner != null)
                        formAdorner.captionFont = null;

                    this.RefreshNonClientsArea();
				}
			}
		}
		
		[Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
		public System.Drawing.Color OfficeCustomColor
		{
			get
			{
				return this.officeCustomColor;
			}
			set
			{
				if((this.officeCustomColor != value))
				{
					this.officeCustomColor = value;
                    RefreshColors();
				}
			}
		}

        [DefaultValue(OfficeColorScheme.Default)]
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
        public OfficeColorScheme OfficeColorScheme
		{
            get { return this.officeColorScheme; }
			set
			{
                if ((this.officeColorScheme != value))
				{
                    this.officeColorScheme = value;
                    RefreshColors();
				}
			}
		}
		
#pragma warning disable 1591
        [Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
		[Localizable(false), Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get {
                // An obsolete alias that converts to and from OfficeColorScheme, so both names
                // share one stored value.
                return RibbonUtilities.ConvertToOffice2007OfficeColorScheme(this.OfficeColorScheme);
			}
			set {
				this.OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(value);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
		public bool ShouldSerializeOffice2007ColorScheme()
		{
			// Returning false keeps the designer from writing the obsolete property; the value
			// persists through OfficeColorScheme instead.
			return false;
		}

        [EditorBrowsable(EditorBrowsableState.Never), Obsolete]
		public void ResetOffice2007ColorScheme()
		{
			this.OfficeColorScheme = OfficeColorScheme.Default;
		}

		[Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom."), Browsable(false)]
		[Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Color Office2007CustomColor
		{
			get {
				return this.OfficeCustomColor;
			}
			set {
                this.OfficeCustomColor = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obsolete]
		public bool ShouldSerializeOffice2007CustomColor()
		{
			return false;
		}
		[EditorBrowsable(EditorBrowsableState.Never), Obsolete]
		public void ResetOffice2007CustomColor()
		{
			this.ResetOfficeCustomColor();
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOfficeCustomColor()
		{
            // The custom color is serialized only when it has been set; Color.Empty is the reset
            // value.
            return !officeCustomColor.IsEmpty;
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOfficeCustomColor()
		{
			this.OfficeCustomColor = Color.Empty;
		}

#pragma warning restore 1591

        [DefaultValue(VisualStyle.Office2007)]
        [Description("Specifies after which appearance style the control will be formatted")]
        public VisualStyle VisualStyle
        {
            get { return visualStyle; }
            set
            {
                if (visualStyle != value)
                {
                    // Both the non-client layout and the color data depend on the style, so both
                    // are refreshed.
                    this.visualStyle = value;
                    RefreshNonClientsArea();
                    RefreshColors();
                }
            }
        }

		internal bool IsDesignMode
		{
			get	{ return this.DesignMode; }
		}
        #endregion

        #region Private methods
        
        private void RefreshColors()
        {
            // Office2010 uses the 2010 scheme tables; every other style uses the 2007 tables. The
            // custom color is passed in both cases.
            if (VisualStyle == VisualStyle.Office2010)
            {
                data = new RibbonColors(Janus.Windows.Common.Office2010SchemeInformation.GetSchemeColors(
                    RibbonUtilities.ConvertOfficeColorScheme(this.OfficeColorScheme), this.OfficeCustomColor), this.VisualStyle);
            }
            else
            {
                data = new RibbonColors(Janus.Windows.Common.Office2007SchemeInformation.GetSchemeColors(
                    RibbonUtilities.ConvertOfficeColorScheme(this.OfficeColorScheme), this.OfficeCustomColor), this.VisualStyle);
            }


            // Without a renderer the new data is only stored; otherwise the frame is invalidated
            // so it repaints with the new colors.
            if (this.formAdorner != null)
                this.formAdorner.InvalidateNonClientArea();
        }

		private void RefreshTextTitleBar()
		{
			if(this.formAdorner != null)
				this.formAdorner.Refresh(false);
		}

		private void RefreshNonClientsArea()
		{
			if(this.formAdorner != null)
			{
				this.formAdorner.ResetNonClientArea();
				this.formAdorner.Refresh(false);
			}
		}
        #endregion

        #region ShouldSerialize and Reset of properties


        
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeDocumentName()
		{
			return this.documentName.Length > 0;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetDocumentName()
		{
			this.DocumentName = "";
		}



        #endregion
		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			// This internal flag is changed only by BeginInit and EndInit.
			this.initializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			this.initializing = false;			
		}
        
		#endregion

		#region IVisualStyleManagerListener Members

		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
            RefreshColors();
		}

		#endregion

		#region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // The listener is removed outside the disposing check, so removal happens on every
            // dispose path.
            VisualStyleManager.RemoveListener(this);

            if (disposing)
            {
                if (components != null) components.Dispose();

                if (activeMdiChild != null)
                    activeMdiChild.SizeChanged -= new EventHandler(activeMdiChild_SizeChanged);
            }
            // Assigning null runs the same detach path as the Form setter: handler removal,
            // renderer disposal and the height nudge.
            Form = null;
            base.Dispose(disposing);
        }

        #endregion

        #region Windows.Forms Class Composition Designer generate code
        
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
