using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents a VisualStyle manager layer for .NET components.
    /// </summary>
    [Designer("Janus.Windows.Common.Design.VisualStyleManagerDesigner, Janus.Windows.Common")]
    public class VisualStyleManager : Component
    {
        #region Static Constructor

        private static bool windows7RendererEnabled = true;

        #region Controlador estático

        /// <summary>
        /// Gets or sets if Windows7 renderer is enabled.
        /// </summary>
        public static bool Windows7RendererEnabled
        {
            get
            {
                return windows7RendererEnabled;
            }
            set
            {
                windows7RendererEnabled = value;
            }
        }
        #endregion

        #endregion

        #region Private vars

        private static bool? defaultUseCompatibleTextRendering;
        private JanusColorSchemeCollection colorSchemes;
        private string defaultColorScheme;
        private ColorSchemeChangedEventHandler colorSchemeChanged;
        #endregion

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether to use the compatible text rendering engine instead of Textrenderer Class.
        /// </summary>
        public static bool DefaultUseCompatibleTextRendering
        {
            get
            {
                if (!defaultUseCompatibleTextRendering.HasValue)
                {
                    Label label = new Label();
                    defaultUseCompatibleTextRendering = label.UseCompatibleTextRendering;
                    label.Dispose();
                }

                return defaultUseCompatibleTextRendering.Value;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Construye una instancia de la clase <see cref="VisualStyleManager"/>.
        /// </summary>
        public VisualStyleManager()
            : base()
        {
            this.Initialize();
        }

        /// <summary>
        /// Construye una instancia de la clase <see cref="VisualStyleManager"/>.
        /// </summary>
        /// <param name="container">Determina el <see cref="IContainer"/> para el que se necesita crear esta instancia.</param>
        public VisualStyleManager(IContainer container)
            : base()
        {
            container.Add(this);
            this.Initialize();
        }

        #endregion

        private void Initialize()
        {
            this.colorSchemes = new JanusColorSchemeCollection(this);
            this.defaultColorScheme = "";
            VisualStyleManager.OfficeDefaultStyleChanged += new System.EventHandler(this.OnOfficeDefaultStyleChanged);
        }

        private void OnOfficeDefaultStyleChanged(object sender, System.EventArgs e)
        {
            foreach (JanusColorScheme colorScheme in this.colorSchemes)
            {
                this.OnColorSchemeChanged(new ColorSchemeChangedEventArgs(colorScheme));
            }
        }

        #region Color Schemes

        /// <summary>
        /// Gets all the color schemes stored in this <see cref="VisualStyleManager"/>.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public JanusColorSchemeCollection ColorSchemes
        {
            get { return this.colorSchemes; }
        }

        /// <summary>
        /// Gets or sets the default color scheme to be used by the UI elements. 
        /// </summary>
        /// <value>It its value is null the default color scheme will depend on the control container.</value>
        [DefaultValue("")]
        [Editor("Janus.Windows.Common.Design.ColorSchemeEditor, Janus.Windows.Common", typeof(UITypeEditor))]
        [TypeConverter("Janus.Windows.Common.Design.ColorSchemeConverter, Janus.Windows.Common")]
        public string DefaultColorScheme
        {
            get { return this.defaultColorScheme; }
            set
            {
                if ((this.defaultColorScheme != value))
                {
                    this.defaultColorScheme = value;
                    this.OnColorSchemeChanged(new ColorSchemeChangedEventArgs(this.ColorSchemes[this.defaultColorScheme]));
                }


            }
        }

        /// <summary>
        /// Gets the gray text color of the default color scheme (the system gray text color when there is no scheme).
        /// </summary>
        [Browsable(false)]
        public System.Drawing.Color GrayTextColor
        {
            get
            {
                JanusColorScheme colorScheme = this.ColorSchemes[null];
                return colorScheme != null ? colorScheme.GrayTextColor : System.Drawing.SystemColors.GrayText;
            }
        }

        #endregion
        /// <summary>
        /// Releases the unmanaged resources used by this component and optionally releases the managed resources.
        /// </summary>
        /// <remarks>
        /// This method overrides <see cref="Component.Dispose(bool)" />.
        /// </remarks>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                VisualStyleManager.OfficeDefaultStyleChanged -= new System.EventHandler(this.OnOfficeDefaultStyleChanged);
            }

            base.Dispose(disposing);
        }

        #region Methods

        /// <summary>
        /// Adds the specified control.
        /// </summary>
        /// <param name="ctl">The CTL.</param>
        /// <param name="includeChildren">if set to <c>true</c> [include children].</param>
        public void AddControl(Control ctl, bool includeChildren)
        {
            #region Asigna el efecto a todos los controles

            if (ctl is ISupportVisualStyles)
            {
                ISupportVisualStyles supportOffice = (ISupportVisualStyles)ctl;
                supportOffice.VisualStyleManager = this;
                supportOffice.ColorScheme = null;
            }
            #endregion

            #region Asigna efectos a controles hijos
            if (includeChildren)
            {
                foreach (Control control in ctl.Controls)
                {
                    this.AddControl(control, true);
                }
            }
            #endregion
        }

        /// <summary>
        /// Adds the specified control.
        /// </summary>
        /// <param name="ctl">The CTL.</param>
        /// <param name="colorScheme">The color scheme.</param>
        /// <param name="includeChildren">if set to <c>true</c> [include children].</param>
        public void AddControl(Control ctl, string colorScheme, bool includeChildren)
        {
            if (ctl is ISupportVisualStyles)
            {
                ISupportVisualStyles supportOffice = (ISupportVisualStyles)ctl;
                supportOffice.VisualStyleManager = this;
                supportOffice.ColorScheme = colorScheme;
            }
            #region Asigna efectos a controles hijos
            if (includeChildren)
            {
                foreach (Control control in ctl.Controls)
                {
                    this.AddControl(control, colorScheme, true);
                }
            }
            #endregion
        }

        #endregion

        #region ColorSchemeChanged Event

        internal void RaiseColorSchemeChanged(JanusColorScheme colorScheme)
        {
            this.OnColorSchemeChanged(new ColorSchemeChangedEventArgs(colorScheme));
        }

        /// <summary>
        /// Represents the method that is executed when the <b>ColorSchemeChanged</b> event occurs.
        /// </summary>
        public event ColorSchemeChangedEventHandler ColorSchemeChanged
        {
            add
            {
                ColorSchemeChangedEventHandler colorSchemeChangedEventHandler1 = this.colorSchemeChanged;
                ColorSchemeChangedEventHandler colorSchemeChangedEventHandler2;
                do
                {
                    colorSchemeChangedEventHandler2 = colorSchemeChangedEventHandler1;
                    ColorSchemeChangedEventHandler colorSchemeChangedEventHandler3 = (ColorSchemeChangedEventHandler)System.Delegate.Combine(colorSchemeChangedEventHandler2, value);
                    colorSchemeChangedEventHandler1 = System.Threading.Interlocked.CompareExchange<ColorSchemeChangedEventHandler>(ref this.colorSchemeChanged, colorSchemeChangedEventHandler3, colorSchemeChangedEventHandler2);
                }
                while ((object)colorSchemeChangedEventHandler1 != (object)colorSchemeChangedEventHandler2);
            }
            remove
            {
                ColorSchemeChangedEventHandler colorSchemeChangedEventHandler1 = this.colorSchemeChanged;
                ColorSchemeChangedEventHandler colorSchemeChangedEventHandler2;
                do
                {
                    colorSchemeChangedEventHandler2 = colorSchemeChangedEventHandler1;
                    ColorSchemeChangedEventHandler colorSchemeChangedEventHandler3 = (ColorSchemeChangedEventHandler)System.Delegate.Remove(colorSchemeChangedEventHandler2, value);
                    colorSchemeChangedEventHandler1 = System.Threading.Interlocked.CompareExchange<ColorSchemeChangedEventHandler>(ref this.colorSchemeChanged, colorSchemeChangedEventHandler3, colorSchemeChangedEventHandler2);
                }
                while ((object)colorSchemeChangedEventHandler1 != (object)colorSchemeChangedEventHandler2);
            }
        }

        /// <summary>
        /// Raise the <see cref="ColorSchemeChanged" /> event.
        /// </summary>
        /// <param name="e"><see cref="ColorSchemeChangedEventArgs" /> object that  holds the event data.</param>
        protected virtual void OnColorSchemeChanged(ColorSchemeChangedEventArgs e)
        {
            if (this.colorSchemeChanged != null)
            {
                this.colorSchemeChanged(this, e);
            }
        }

        #endregion

        #region Office 2007 Support

        /// <summary>
        /// This property is deprecated and it has been replaced by <see cref="DefaultOfficeColorScheme"/> property.
        /// </summary>
        [Obsolete("Deprecated: DefaultOffice2007ColorScheme property was replaced by DefaultOfficeColorScheme property.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Office2007ColorScheme DefaultOffice2007ColorScheme
        {
            get { return CommonHelperFunctions.ConvertOffice2007ColorSchemeTo(VisualStyleManager.DefaultOfficeColorScheme); }
            set { VisualStyleManager.DefaultOfficeColorScheme = CommonHelperFunctions.ConvertOffice2007ColorSchemeFrom(value); }
        }

        /// <summary>
        /// Gets or sets the global default office color scheme to be used by the application. Only will affect UI elements when the Visual Style (Theme) is set to Office 2007 Blue/Silver or Black. 
        /// </summary>
        /// <value>It its value is OfficeColorScheme.Default, 'Blue' will be automatically considered by the UI elements.</value>
        public static OfficeColorScheme DefaultOfficeColorScheme
        {
            get { return VisualStyleManager.defaultOfficeColorScheme; }
            set
            {
                #region vars
                string propertyName;
                #endregion
                if (!System.Enum.IsDefined(typeof(OfficeColorScheme), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                if (value == OfficeColorScheme.Default)
                {
                    value = OfficeColorScheme.Blue;
                }

                if (VisualStyleManager.defaultOfficeColorScheme != value)
                {
                    VisualStyleManager.defaultOfficeColorScheme = value;
                    propertyName = "DefaultOfficeColorScheme";
                    VisualStyleManager.RaiseDefaultStyleChanged(propertyName);

                }


            }
        }

        /// <summary>
        /// This property is deprecated and it has been replaced by <see cref="DefaultOfficeCustomColor"/> property.
        /// </summary>
        [Obsolete("Deprecated: DefaultOffice2007CustomColor was replaced by DefaultOfficeCustomColor property.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static System.Drawing.Color DefaultOffice2007CustomColor
        {
            get { return VisualStyleManager.defaultOfficeCustomColor; }
            set
            {
                #region vars
                string propertyName;
                #endregion
                if (value.IsEmpty)
                {
                    throw new System.ArgumentException("DefaultOfficeCustomColor must be a valid color");
                }
                if (value.A != 255)
                {
                    throw new System.ArgumentException("DefaultOfficeCustomColor can't have any Alpha Compositing");
                }
                if (value != VisualStyleManager.defaultOfficeCustomColor)
                {
                    VisualStyleManager.defaultOfficeCustomColor = value;
                    propertyName = "DefaultOfficeCustomColor";
                    VisualStyleManager.RaiseDefaultStyleChanged(propertyName);

                }


            }
        }

        /// <summary>
        /// Gets or sets custom color to be used by the UI elements when <see cref="DefaultOfficeColorScheme" /> property is set to Office2007ColorScheme.Custom or OfficeColorScheme.Custom value. There is not effect otherwise.
        /// </summary>
        public static System.Drawing.Color DefaultOfficeCustomColor
        {
            get { return VisualStyleManager.defaultOfficeCustomColor; }
            set
            {
                #region vars
                string propertyName;
                #endregion
                if (value.IsEmpty)
                {
                    throw new System.ArgumentException("DefaultOfficeCustomColor must be a valid color");
                }
                if (value.A != 255)
                {
                    throw new System.ArgumentException("DefaultOfficeCustomColor can't have any Alpha Compositing");
                }
                if (value != VisualStyleManager.defaultOfficeCustomColor)
                {
                    VisualStyleManager.defaultOfficeCustomColor = value;
                    propertyName = "DefaultOfficeCustomColor";
                    VisualStyleManager.RaiseDefaultStyleChanged(propertyName);

                }


            }
        }
        #endregion

        #region Global Event

        /// <summary>
        /// Occurs everytime <see cref="DefaultOffice2007ColorScheme" /> property is changed.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Office2007DefaultChanged was replaced by OfficeDefaultStyleChanged event.")]
        public static event System.EventHandler Office2007DefaultChanged
        {
            add { VisualStyleManager.officeDefaultStyleChanged = System.Delegate.Combine(VisualStyleManager.officeDefaultStyleChanged, value) as System.EventHandler; }
            remove { VisualStyleManager.officeDefaultStyleChanged = System.Delegate.Remove(VisualStyleManager.officeDefaultStyleChanged, value) as System.EventHandler; }
        }

        /// <summary>
        /// Occurs everytime <see cref="DefaultOfficeColorScheme" /> property is changed.
        /// </summary>
        public static event System.EventHandler OfficeDefaultStyleChanged
        {
            add { VisualStyleManager.officeDefaultStyleChanged = System.Delegate.Combine(VisualStyleManager.officeDefaultStyleChanged, value) as System.EventHandler; }
            remove { VisualStyleManager.officeDefaultStyleChanged = System.Delegate.Remove(VisualStyleManager.officeDefaultStyleChanged, value) as System.EventHandler; }
        }
        private static OfficeColorScheme defaultOfficeColorScheme = OfficeColorScheme.Blue;
        private static System.Drawing.Color defaultOfficeCustomColor = System.Drawing.SystemColors.Control;
        private static System.EventHandler officeDefaultStyleChanged;

        private static void RaiseDefaultStyleChanged(string propertyName)
        {
            Office2007SchemeInformation.Clear();
            Office2010SchemeInformation.ResetRenderers();
            if (VisualStyleManager.officeDefaultStyleChanged != null)
            {
                //Raise the Event
                VisualStyleManager.officeDefaultStyleChanged(null, System.EventArgs.Empty);
            }
            VisualStyleManager.NotifyListeners();
        }
        #endregion

        #region Methods

        #region Listener methods

        private static System.Collections.Generic.List<System.WeakReference> listeners;

        /// <summary>
        /// Adds a new listener for static events of VisualStyleManager class.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public static void AddListener(IVisualStyleManagerListener listener)
        {
            if (VisualStyleManager.listeners == null)
            {
                VisualStyleManager.listeners = new System.Collections.Generic.List<System.WeakReference>();
            }

            VisualStyleManager.listeners.Add(new System.WeakReference(listener, false));

        }

        /// <summary>
        /// Removes a listener for static events.
        /// </summary>
        /// <param name="listener">Listener to remove.</param>
        public static void RemoveListener(IVisualStyleManagerListener listener)
        {
            if (VisualStyleManager.listeners == null)
            {
                return;
            }

            try
            {
                for (int i = VisualStyleManager.listeners.Count - 1; i >= 0; i--)
                {
                    System.WeakReference item = VisualStyleManager.listeners[i];
                    bool removeInvalidItem = false;
                    try
                    {
                        removeInvalidItem = item == null || !item.IsAlive;
                    }
                    catch
                    {
                        removeInvalidItem = true;
                    }
                    if (removeInvalidItem)
                    {
                        VisualStyleManager.listeners.RemoveAt(i);
                        continue;
                    }

                    try
                    {
                        IVisualStyleManagerListener listenerItem = (IVisualStyleManagerListener)item.Target;
                        if (listenerItem == listener)
                        {
                            VisualStyleManager.listeners.RemoveAt(i);
                            break;
                        }
                    }
                    catch
                    {
                        VisualStyleManager.listeners.RemoveAt(i);
                    }
                }
            }
            catch
            {
                //Do nothing if an error occurs
            }
        }

        private static void NotifyListeners()
        {
            if (VisualStyleManager.listeners != null)
            {
                for (int i = VisualStyleManager.listeners.Count - 1; i >= 0; i--)
                {
                    System.WeakReference item = VisualStyleManager.listeners[i];
                    if (!item.IsAlive)
                    {
                        VisualStyleManager.listeners.RemoveAt(i);
                        continue;
                    }

                    try
                    {
                        IVisualStyleManagerListener listenerItem = (IVisualStyleManagerListener)item.Target;
                        if (listenerItem != null)
                        {
                            listenerItem.OnDefaultSettingsChanged();
                        }
                        else
                        {
                            VisualStyleManager.listeners.RemoveAt(i);
                        }
                    }
                    catch
                    {
                        VisualStyleManager.listeners.RemoveAt(i);
                    }
                }
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Gets or sets the <see cref="T:System.ComponentModel.ISite"/> of the <see cref="T:System.ComponentModel.Component"/>.
        /// </summary>
        /// <returns>The <see cref="T:System.ComponentModel.ISite"/> that binds the <see cref="T:System.ComponentModel.Component"/> to its <see cref="T:System.ComponentModel.Container"/>, or null if the <see cref="T:System.ComponentModel.Component"/> is not encapsulated in a <see cref="T:System.ComponentModel.Container"/>.</returns>
        public override System.ComponentModel.ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                if (this.DesignMode)
                {
                    Janus.Windows.Common.Design.JNSB.a();
                }
            }
        }
    }
}
