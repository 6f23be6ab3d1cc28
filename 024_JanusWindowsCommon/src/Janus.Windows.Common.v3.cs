using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common.Design;
using Janus.Windows.Common.Properties;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Gets the effective visual style for a control from Janus Visual Style Manager. Includes the effective color scheme.
    /// </summary>
    [DesignerAttribute(typeof (VisualStyleManagerDesigner))]
    public class VisualStyleManager : Component
    {
/// <summary>
/// Holds the current Office 2007 color scheme for the skinnable controls.
/// </summary>
private static Office2007ColorScheme defaultOffice2007ColorScheme = Office2007ColorScheme.Blue;

/// <summary>
/// Holds the custom color scheme for the skinnable controls.
/// </summary>
private static Color defaultOffice2007CustomColor = SystemColors.Control;

private static bool? defaultUseCompatibleTextRendering;

        /// <summary>
        /// The color schemes available in a VisualStyleManager component.
        /// </summary>
        private JanusColorSchemeCollection colorSchemes;

        /// <summary>
        /// Holds the name of the DefaultColorScheme property.
        /// </summary>
        private string defaultColorScheme;
        private ColorSchemeChangedEventHandler colorSchemeChanged;

        /// <summary>
        /// The event that is raised when the Default Office 2007 Color Scheme changed.
        /// </summary>
        private static EventHandler office2007DefaultChanged;

        /// <summary>
        /// Specifies a list of referenced listeners.
        /// </summary>
        private static List<WeakReference> listeners;

        /// <summary>
        /// Gets the DefaultUseCompatibleTextRendering value.
        /// </summary>
        public static bool DefaultUseCompatibleTextRendering
        {
            get
            {
                if (!VisualStyleManager.defaultUseCompatibleTextRendering.HasValue)
                {
                    var control = new Label();
                    VisualStyleManager.defaultUseCompatibleTextRendering = control.UseCompatibleTextRendering;
                    control.Dispose();
                }
                return VisualStyleManager.defaultUseCompatibleTextRendering.Value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualStyleManager"/> class.
        /// </summary>
        public VisualStyleManager()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualStyleManager"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public VisualStyleManager(IContainer container)
        {
            container.Add(this);
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            colorSchemes = new JanusColorSchemeCollection(this);
            defaultColorScheme = a.lw("");
            VisualStyleManager.Office2007DefaultChanged += OnDefaultOffice2007Changed;
        }

        /// <summary>
        /// Handles the Office2007DefaultChanged event of the VisualStyleManager class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OnDefaultOffice2007Changed(object sender, EventArgs e)
        {
            foreach (JanusColorScheme colorScheme in ColorSchemes)
            {
                OnColorSchemeChanged(new ColorSchemeChangedEventArgs(colorScheme));
            }
        }

        /// <summary>
        /// Gets the color schemes.
        /// </summary>
        /// <value>The color schemes.</value>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content), Browsable(false)]
        public JanusColorSchemeCollection ColorSchemes
        {
            get
            {
                return colorSchemes;
            }
        }

        /// <summary>
        /// Gets or sets the default color scheme.
        /// </summary>
        /// <value>The default color scheme.</value>
        [TypeConverterAttribute(typeof (ColorSchemeConverter)), EditorAttribute(typeof (ColorSchemeEditor), typeof (System.Drawing.Design.UITypeEditor)), DefaultValueAttribute("")]
        public string DefaultColorScheme
        {
            get
            {
                return defaultColorScheme;
            }
            set
            {
                if (defaultColorScheme != value)
                {
                    defaultColorScheme = value;
                    OnColorSchemeChanged(new ColorSchemeChangedEventArgs(ColorSchemes[defaultColorScheme]));
                }
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                VisualStyleManager.Office2007DefaultChanged -= OnDefaultOffice2007Changed;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds a control to use the effective style of this <see cref="VisualStyleManager"/>.
        /// </summary>
        /// <param name="ctl">Control to be added.</param>
        /// <param name="includeChildren">If false, then only the <paramref name="ctl">control</paramref> is added, else
        /// the entire subtree of controls is added.</param>
        public void AddControl(Control ctl, bool includeChildren)
        {
            if (ctl is ISupportVisualStyles)
            {
                var skinnableControl = (ISupportVisualStyles) ctl;
                skinnableControl.VisualStyleManager = this;
                skinnableControl.ColorScheme = null;
            }
            if (includeChildren)
            {
                foreach (Control child in ctl.Controls)
                {
                    AddControl(child, true);
                }
            }
        }

        /// <summary>
        /// Adds a control to use the effective style of this <see cref="VisualStyleManager"/>.
        /// </summary>
        /// <param name="ctl">Control to be added.</param>
        /// <param name="colorScheme">Name of the color scheme to use.</param>
        /// <param name="includeChildren">If false, then only the <paramref name="ctl">control</paramref> is added, else
        /// the entire subtree of controls is added.</param>
        public void AddControl(Control ctl, string colorScheme, bool includeChildren)
        {
            if (ctl is ISupportVisualStyles)
            {
                var skinnableControl = (ISupportVisualStyles) ctl;
                skinnableControl.VisualStyleManager = this;
                skinnableControl.ColorScheme = colorScheme;
            }
            if (includeChildren)
            {
                foreach (Control child in ctl.Controls)
                {
                    AddControl(child, colorScheme, true);
                }
            }
        }

        /// <summary>
        /// Notifies this style manager that the properties of a ColorScheme has changed, which will propagate to all elements.
        /// </summary>
        /// <param name="colorScheme">Color scheme which has changed.</param>
        internal void NotifyColorSchemeChanged(JanusColorScheme colorScheme)
        {
            OnColorSchemeChanged(new ColorSchemeChangedEventArgs(colorScheme));
        }

        /// <summary>
        /// Occurs when a color scheme configuration changes.
        /// </summary>
        public event ColorSchemeChangedEventHandler ColorSchemeChanged
        {
            add
            {
                colorSchemeChanged = Delegate.Combine(colorSchemeChanged, value) as ColorSchemeChangedEventHandler;
            }
            remove
            {
                colorSchemeChanged = Delegate.Remove(colorSchemeChanged, value) as ColorSchemeChangedEventHandler;
            }
        }

        /// <summary>
        /// Called when [color scheme changed].
        /// </summary>
        /// <param name="e">The <see cref="ColorSchemeChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnColorSchemeChanged(ColorSchemeChangedEventArgs e)
        {
            if (colorSchemeChanged != null)
            {
                colorSchemeChanged(this, e);
            }
        }

        /// <summary>
        /// Gets or sets the default color scheme for Office 2007-styled controls.
        /// </summary>
        /// <value>The default color scheme.</value>
        /// <remarks>This property is used to set the default color scheme to all Skinnable Controls used in
        /// all applications of your process.</remarks>
        public static Office2007ColorScheme DefaultOffice2007ColorScheme
        {
            get
            {
                return VisualStyleManager.defaultOffice2007ColorScheme;
            }
            set
            {
                if (!Enum.IsDefined(typeof (Office2007ColorScheme), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value == Office2007ColorScheme.Default)
                {
                    value = Office2007ColorScheme.Blue;
                }
                if (VisualStyleManager.defaultOffice2007ColorScheme != value)
                {
                    VisualStyleManager.defaultOffice2007ColorScheme = value;
                    VisualStyleManager.RaiseOffice2007DefaultChanged(a.lw("ᒸᓏᓏᓒᓌᓎᒛᒙᒙᒠᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"));
                }
            }
        }

        /// <summary>
        /// Gets or sets the default custom color for Office 2007-styled controls.
        /// </summary>
        /// <value>The default custom color.</value>
        /// <remarks>This property is used to set the default custom color to all Skinnable Controls used in
        /// all applications of your process. Custom color can be used in any standard scheme in order to create a custom scheme.</remarks>
        public static Color DefaultOffice2007CustomColor
        {
            get
            {
                return VisualStyleManager.defaultOffice2007CustomColor;
            }
            set
            {
                if (value.IsEmpty)
                {
                    throw new ArgumentException(a.lw("ᒬᓘᓕᓘᓛᒉᓌᓊᓗᒉᓗᓘᓝᒉᓋᓎᒉᓎᓖᓙᓝᓢ"));
                }
                if (value.A != 255)
                {
                    throw new ArgumentException(a.lw("ᒬᓘᓕᓘᓛᒉᓖᓞᓜᓝᒉᓋᓎᒉᓜᓘᓕᓒᓍ"));
                }
                if (value != VisualStyleManager.defaultOffice2007CustomColor)
                {
                    VisualStyleManager.defaultOffice2007CustomColor = value;
                    VisualStyleManager.RaiseOffice2007DefaultChanged(a.lw("ᒸᓏᓏᓒᓌᓎᒛᒙᒙᒠᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"));
                }
            }
        }

        /// <summary>
        /// Raised when the default color scheme changed.
        /// </summary>
        public static event EventHandler Office2007DefaultChanged
        {
            add
            {
                VisualStyleManager.office2007DefaultChanged = Delegate.Combine(VisualStyleManager.office2007DefaultChanged, value) as EventHandler;
            }
            remove
            {
                VisualStyleManager.office2007DefaultChanged = Delegate.Remove(VisualStyleManager.office2007DefaultChanged, value) as EventHandler;
            }
        }

        /// <summary>
        /// Fire the Default Office 2007 Color Scheme changed event.
        /// </summary>
        private static void RaiseOffice2007DefaultChanged(string reason)
        {
            Office2007SchemeInformation.a();
            if (VisualStyleManager.office2007DefaultChanged != null)
            {
                VisualStyleManager.office2007DefaultChanged(null, EventArgs.Empty);
            }
            VisualStyleManager.NotifyListeners();
        }

        /// <summary>
        /// Adds the listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public static void AddListener(IVisualStyleManagerListener listener)
        {
            if (VisualStyleManager.listeners == null)
            {
                VisualStyleManager.listeners = new List<WeakReference>();
            }
            VisualStyleManager.listeners.Add(new WeakReference(listener, false));
        }

        /// <summary>
        /// Removes the listener.
        /// </summary>
        /// <param name="listener">The listener.</param>
        public static void RemoveListener(IVisualStyleManagerListener listener)
        {
            if (VisualStyleManager.listeners == null)
            {
                return;
            }
            try
            {
                for (int i = (VisualStyleManager.listeners.Count - 1); i >= 0; i--)
                {
                    var refItem = VisualStyleManager.listeners[i];
                    var isDead = false;
                    try
                    {
                        isDead = ((refItem == null) || !refItem.IsAlive);
                    }
                    catch
                    {
                        isDead = true;
                    }
                    if (isDead)
                    {
                        VisualStyleManager.listeners.RemoveAt(i);
                    }
                    else
                    {
                        try
                        {
                            var target = (IVisualStyleManagerListener) refItem.Target;
                            if (((object) target) == listener)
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
            }
            catch
            {
            }
        }

        /// <summary>
        /// Call when default setting changed.
        /// </summary>
        private static void NotifyListeners()
        {
            if (VisualStyleManager.listeners != null)
            {
                for (int i = (VisualStyleManager.listeners.Count - 1); i >= 0; i--)
                {
                    var refItem = VisualStyleManager.listeners[i];
                    if (!refItem.IsAlive)
                    {
                        VisualStyleManager.listeners.RemoveAt(i);
                    }
                    else
                    {
                        try
                        {
                            var target = (IVisualStyleManagerListener) refItem.Target;
                            if (target != null)
                            {
                                target.OnDefaultSettingsChanged();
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
        }
    }

    /// <summary>
    /// Event arguments for the VisualStyleManager.ColorSchemeChanged event.
    /// </summary>
    public class ColorSchemeChangedEventArgs : EventArgs
    {
/// <summary>
/// Color scheme which changed.
/// </summary>
private readonly JanusColorScheme colorScheme;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorSchemeChangedEventArgs"/> class.
        /// </summary>
        /// <param name="colorScheme">The color scheme.</param>
        internal ColorSchemeChangedEventArgs(JanusColorScheme colorScheme)
        {
            this.colorScheme = colorScheme;
        }

        /// <summary>
        /// Gets the color scheme which changed.
        /// </summary>
        public JanusColorScheme ColorScheme
        {
            get
            {
                return colorScheme;
            }
        }
    }
}

namespace Janus.Windows.Common.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
/// <summary>
/// Returns the cached ResourceManager instance used by this class.
/// </summary>
private static ResourceManager resourceMan;

/// <summary>
/// Overrides the current thread's CurrentUICulture property for all
///   resource lookups using this strongly typed resource class.
/// </summary>
private static CultureInfo resourceCulture;
        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    var temp = new ResourceManager(a.lw("ᒳᓊᓗᓞᓜᒗᓀᓒᓗᓍᓘᓠᓜᒗᒬᓘᓖᓖᓘᓗᒗᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒗᒻᓎᓜᓘᓞᓛᓌᓎᓜ"), typeof (Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}

namespace Janus.Windows.Common.Layouts
{
    /// <summary>
    /// Defines a layout reference.
    /// </summary>
    /// <remarks>
    /// Use it as a placeholder instead of a provider.
    /// </remarks>
    [ComVisibleAttribute(false), TypeConverter(typeof (JanusLayoutReferenceConverter))]
    public class JanusLayoutReference : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Identifier of the layout reference.
        /// </summary>
        private string referenceId;

        /// <summary>
        /// Object associated with the layout reference.
        /// </summary>
        private object instance;

        /// <summary>
        /// Gets a string used to represent the object into the XML layout file.
        /// Used internally to serialize the object.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return referenceId;
            }
        }

        /// <summary>
        /// If it is a collection, gets an element name in order to store a single item
        /// of the collection.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// If true, then the object is a collection and the other interface properties
        /// are used.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Creates an object using the information stored in a layout.
        /// </summary>
        /// <param name="info">Information provider used to create the object.</param>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            referenceId = (string) JanusLayoutReader.GetPropertyValue(info, a.lw("ᒻᓎᓏᓎᓛᓎᓗᓌᓎᒲᓍ"), typeof (string), a.lw(""));
            var o = info[a.lw("ᒲᓗᓜᓝᓊᓗᓌᓎ")];
            if (o != null)
            {
                instance = o.a();
            }
        }

        /// <summary>
        /// Serializes the specified JanusControl object using the information in
        /// the info parameter.
        /// </summary>
        /// <param name="info">Information provider used to serialize the object.</param>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (referenceId.Length > 0)
            {
                info.AddValue(a.lw("ᒻᓎᓏᓎᓛᓎᓗᓌᓎᒲᓍ"), referenceId);
            }
            if (instance != null)
            {
                var pv = new PropertyValue(a.lw("ᒲᓗᓜᓝᓊᓗᓌᓎ"), instance);
                pv.ks = true;
                info.AddValue(pv);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusLayoutReference"/> class.
        /// </summary>
        /// <remarks>
        /// Used internally to support deserialization.
        /// </remarks>
        internal JanusLayoutReference()
        {
            referenceId = "";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusLayoutReference"/> class.
        /// </summary>
        /// <param name="referenceId">Specifies the identifier of the layout reference.</param>
        public JanusLayoutReference(string referenceId)
        {
            this.referenceId = referenceId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JanusLayoutReference"/> class.
        /// </summary>
        /// <param name="referenceId">Specifies the identifier of the layout reference.</param>
        /// <param name="instance">Specifies the object associated with the refence.</param>
        public JanusLayoutReference(string referenceId, object instance)
        {
            this.referenceId = referenceId;
            this.instance = instance;
        }

        /// <summary>
        /// Gets or sets the identifier of the layout reference.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ReferenceId
        {
            get
            {
                return referenceId;
            }
            set
            {
                referenceId = value;
            }
        }

        /// <summary>
        /// Gets or sets the instance associated with the refence.
        /// </summary>
        public object Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }
    }
}

namespace Janus.Windows.Common.Design
{
    /// <summary>
    /// Defines the default designer to use with a SkinManager component.
    /// </summary>
    public class VisualStyleManagerDesigner : ComponentDesigner
    {
        public VisualStyleManagerDesigner()
        {
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                System.ComponentModel.Design.DesignerVerb[] dd;
                var dc = new System.ComponentModel.Design.DesignerVerb[1];
                dc[0] = new System.ComponentModel.Design.DesignerVerb(a.lw("ᒬᓘᓗᓏᓒᓐᓞᓛᓎᒉᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒶᓊᓗᓊᓐᓎᓛᒗᒗᒗ"), new EventHandler(OnConfigureVerbClick));
                dd = dc;
                return new DesignerVerbCollection(dd);
            }
        }

        /// <summary>
        /// Handles the DesignerVerb.Click event.
        /// </summary>
        private void OnConfigureVerbClick(object sender, EventArgs e)
        {
            var manager = Component as VisualStyleManager;
            if (manager != null)
            {
                var form = new VisualStyleManagerEditorForm();
                if (form.a(manager, (IDesignerHost) GetService(typeof (IDesignerHost))) == DialogResult.OK)
                {
                    RaiseComponentChanged(null, null, null);
                }
                form.Dispose();
            }
        }
    }
}

namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents a collection of color schemes used with <see cref="VisualStyleManager"/>.
    /// </summary>
    /// <remarks>Use <see cref="VisualStyleManager.ColorSchemes"/> property to return an instance of this class.</remarks>
    public class JanusColorSchemeCollection : CollectionBase
    {
        /// <summary>
        /// Skin manager which owns this color scheme collection.
        /// </summary>
        private VisualStyleManager owner;

        /// <summary>
        /// Notifies the owner of that this collection that a color scheme has changed.
        /// </summary>
        /// <param name="colorScheme">Color scheme which has changed.</param>
        internal void NotifyColorSchemeChanged(JanusColorScheme colorScheme)
        {
            if (owner != null)
            {
                owner.NotifyColorSchemeChanged(colorScheme);
            }
        }

        /// <summary>
        /// Creates a new JanusColorSchemeCollection object.
        /// </summary>
        /// <param name="ownerSkinManager">SkinManager which will use this color scheme collection.</param>
        /// <remarks>
        /// This constructor is inteded for use by the .NET Framework infrastructure and is not intended to be used
        /// directly from your code.
        /// </remarks>
        internal JanusColorSchemeCollection(VisualStyleManager ownerSkinManager)
        {
            owner = ownerSkinManager;
        }

        /// <summary>
        /// Adds a color scheme at the end of the collection.
        /// </summary>
        /// <param name="colorScheme">Color scheme to be added to the collection.</param>
        /// <remarks>
        /// If <paramref name="colorScheme">colorScheme</paramref>'s name is empty, then it will be assigned automatically a name.
        /// All schemes in this collection must have unique names.
        /// </remarks>
        public void Add(JanusColorScheme colorScheme)
        {
            List.Add(colorScheme);
        }

        /// <summary>
        /// Performs additional custom processes before inserting a new element into the <see cref="T:System.Collections.CollectionBase"></see> instance.
        /// </summary>
        protected override void OnInsert(int index, object value)
        {
            if (!(value is JanusColorScheme))
            {
                throw new ArgumentException();
            }
            var item = (JanusColorScheme) value;
            if (item.a() != null)
            {
                throw new InvalidOperationException(a.lw("ᒳᓊᓗᓞᓜᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒉᓌᓊᓗᒉᓗᓘᓝᒉᓋᓎᓕᓘᓗᓐᒉᓝᓘᒉᓝᓠᓘᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓊᓝᒉᓝᓑᓎᒉᓜᓊᓖᓎᒉᓝᓒᓖᓎᒗ"));
            }
            if (((object) item.a()) == ((object) this))
            {
                throw new InvalidOperationException(a.lw("ᒸᓋᓓᓎᓌᓝᒉᓊᓕᓛᓎᓊᓍᓢᒉᓋᓎᓕᓘᓗᓐᓜᒉᓝᓘᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
            }
            if (item.Name == null || item.Name.Length == 0)
            {
                item.Name = GetUniqueName();
            }
            if (Contains(item.Name))
            {
                throw new InvalidOperationException(a.lw("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓊᓗᒉᓘᓋᓓᓎᓌᓝᒉᓠᓒᓝᓑᒉᒷᓊᓖᓎᒉᒦᒉᒐ") + item.Name + a.lw("ᒐᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒗ"));
            }
        }

        /// <summary>
        /// Returns a unique identifier for new items added to the collection.
        /// </summary>
        internal string GetUniqueName()
        {
            var i = 0;
            while (Contains(a.lw("ᒼᓌᓑᓎᓖᓎ") + i))
            {
                i++;
            }
            return a.lw("ᒼᓌᓑᓎᓖᓎ") + i;
        }

        /// <summary>
        /// Performs some additional processing after an element has been inserted into the <see cref="T:System.Collections.CollectionBase"></see> instance.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((JanusColorScheme) value).a(this);
            NotifyColorSchemeChanged((JanusColorScheme) value);
        }

        /// <summary>
        /// Determines whether a JanusColorScheme object is in the current <see cref="ColorSchemes"/> collection.
        /// </summary>
        /// <param name="colorSchemeName">Name of the color scheme to locate in the collection.</param>
        /// <returns>true if the value of the colorScheme parameter is found in the <see cref="ColorSchemes"/>; otherwise, false.</returns>
        public bool Contains(string colorSchemeName)
        {
            return (IndexOf(colorSchemeName) != -1);
        }

        /// <summary>
        /// Performs additional custom processes when clearing the contents of the <see cref="T:System.Collections.CollectionBase"></see> instance.
        /// </summary>
        protected override void OnClear()
        {
            foreach (JanusColorScheme item in this)
            {
                item.a((JanusColorSchemeCollection) null);
            }
        }

        /// <summary>
        /// Performs some additional work after the contents of a collection are cleared.
        /// </summary>
        protected override void OnClearComplete()
        {
            NotifyColorSchemeChanged(null);
        }
        protected override void OnSet(int index, object oldValue, object newValue)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// When overridden in a derived class, performs additional custom processes when removing a value from the <see cref="T:System.Collections.CollectionBase"></see> instance.
        /// </summary>
        protected override void OnRemove(int index, object value)
        {
            ((JanusColorScheme) value).a((JanusColorSchemeCollection) null);
            NotifyColorSchemeChanged(null);
        }

        /// <summary>
        /// Searches for the specified color scheme and returns the zero-based index of the first occurrence within the <see cref="ColorSchemes">collection</see>.
        /// </summary>
        /// <param name="colorSchemeName">Name of the color scheme to locate in the collection.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire <see cref="ColorSchemes">collection</see>, if found; otherwise, -1.</returns>
        public int IndexOf(string colorSchemeName)
        {
            for (var i = 0; i < Count; i++)
            {
                var item = this[i];
                if (string.Compare(item.Name, colorSchemeName, true) == 0)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets a JanusColorScheme by index.
        /// </summary>
        public JanusColorScheme this[int index]
        {
            get
            {
                return (JanusColorScheme) List[index];
            }
        }

        /// <summary>
        /// Removes a color scheme from the <see cref="ColorSchemes">collection</see>.
        /// </summary>
        /// <param name="colorScheme">Color scheme to be removed from the collection.</param>
        public void Remove(JanusColorScheme colorScheme)
        {
            List.Remove(colorScheme);
        }

        /// <summary>
        /// Gets a color scheme by its name.
        /// </summary>
        public JanusColorScheme this[string colorSchemeName]
        {
            get
            {
                if (colorSchemeName == null)
                {
                    colorSchemeName = owner.DefaultColorScheme;
                    if (colorSchemeName == null || colorSchemeName.Length == 0)
                    {
                        if (Count > 0)
                        {
                            return this[0];
                        }
                    }
                }
                foreach (JanusColorScheme scheme in this)
                {
                    if (string.Compare(scheme.Name, colorSchemeName, true) == 0)
                    {
                        return scheme;
                    }
                }
                return null;
            }
        }
    }
}
