using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ButtonBar
{
    /// <summary >
    /// Represents a cached layout for <see cref="ButtonBar"/>.
    /// </summary >
    [TypeConverter(typeof(ButtonBarLayoutConverter))]
    [DesignerSerializer("Janus.Windows.ButtonBar.Design.ButtonBarLayoutSerializer, Janus.Windows.ButtonBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public partial class ButtonBarLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport
    {
        #region Static

        /// <summary >
        /// Creates a new instance of <see cref="ButtonBarLayout"/> from the specified <see cref="Stream"/>.
        /// </summary >
        /// <param name="stream"><see cref="Stream"/> object.</param >
        /// <returns>a new <see cref="ButtonBarLayout"/> object</returns >
        public static ButtonBarLayout FromStream(Stream stream)
        {
            ButtonBarLayout result = new ButtonBarLayout();
            result.LoadFromStream(stream);
            return result;
        }

        /// <summary >
        /// Converts a XML string into a <see cref="ButtonBarLayout"/> object.
        /// </summary >
        /// <param name="xmlString">layout XML String.</param >
        /// <returns>The corresponding <see cref="ButtonBarLayout"/>.</returns >
        public static ButtonBarLayout FromXMLString(string xmlString)
        {
            ButtonBarLayout result = new ButtonBarLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
            PropertyValue pv = reader[JanusLayoutSerializationConstants.LayoutElementKey];
            if (pv == null)
                throw new ArgumentException("The XML string doesn't contain a valid layout");
            pv.DeserializeObject(result);
            return result;
        }

        /// <summary >
        /// Converts an XML Reader to <see cref="ButtonBarLayout"/>.
        /// </summary >
        /// <param name="xmlReader">The XML READER.</param >
        public static ButtonBarLayout FromXMLReader(XmlReader xmlReader)
        {
            ButtonBarLayout result = new ButtonBarLayout();

            XmlDocument document = new XmlDocument();
            document.Load(xmlReader);

            JanusLayoutReader reader = JanusLayoutReader.FromParentNode(document);
            PropertyValue pv = reader[JanusLayoutSerializationConstants.LayoutElementKey];
            if (pv == null)
                throw new ArgumentException("The XML reader doesn't contain a valid layout");
            pv.DeserializeObject(result);
            return result;
        }
        #endregion

        #region Constructor

        /// <summary >
        /// Initializes a new instance of the <see cref="ButtonBarLayout"/> class.
        /// </summary >
        public ButtonBarLayout()
        {
            this.childsInternal = new ButtonBarLayoutCollection(this);
            this.layoutReferences = new JanusLayoutReferenceCollection();
            this.key = string.Empty;
            this.layoutString = string.Empty;
            this.description = string.Empty;
        }

        #endregion

        #region Properties
        internal ButtonBar ButtonBarInternal
        {
            get
            {
                if (parentLayoutInternal != null)
                {
                    return parentLayoutInternal.ButtonBarInternal;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the parent <see cref="ButtonBarLayout"/> of the current <see cref="ButtonBarLayout"/>.
        /// </summary>
        [Browsable(false)]
        public ButtonBarLayout ParentLayout
        {
            get
            {
                if (this.parentLayoutInternal != null)
                {
                    return this.parentLayoutInternal.ParentLayout;
                }
                return null;
            }
        }

        internal ButtonBar OwnerButtonBar
        {
            get { return this.buttonBarInternal; }
            set
            {
                if (this.buttonBarInternal != value)
                {
                    if (value == null)
                    {
                        this.isCurrentLayout = false;
                    }
                    this.buttonBarInternal = value;
                    if (this.buttonBarInternal != null)
                    {
                        this.isCurrentLayout = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ButtonBarLayout"/> identification key.
        /// </summary>
        [DefaultValue("")]
        public string Key
        {
            get { return this.key; }
            set
            {
                if (this.key != value)
                {
                    if ((this.parentLayoutInternal != null) && (string.Compare(this.key, value, true) != 0))
                    {
                        if (this.parentLayoutInternal.Contains(value))
                        {
                            throw new InvalidOperationException("There is another layout with the same key !");
                        }
                    }
                    this.key = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets an user define object.
        /// </summary>
        [TypeConverter("System.ComponentModel.StringConverter")]
        [DefaultValue(null)]
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Internal use only. 
        /// Gets or sets the layout string. 
        /// This contains the layout's XML string.
        /// </summary>
        [Browsable(false)]
        [DefaultValue("")]
        [Localizable(true)]
        public string LayoutString
        {
            get { return this.layoutString; }
            set { layoutString = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the current layout will be applied 
        /// to the <see cref="ButtonBar"/> after inizialization.
        /// </summary>
        [DefaultValue(false)]
        public bool IsCurrentLayout
        {
            get
            {
                if (this.ButtonBarInternal != null)
                {
                    return this.ButtonBarInternal.CurrentLayout == this;
                }
                return this.isCurrentLayout;
            }
            set
            {
                if (this.parentLayoutInternal != null)
                {
                    if (value)
                    {
                        this.parentLayoutInternal.ButtonBarInternal.CurrentLayout = this;
                    }
                    else
                    {
                        this.parentLayoutInternal.ButtonBarInternal.CurrentLayout = null;
                    }
                }
                else
                {
                    this.isCurrentLayout = value;
                }
            }
        }

        /// <summary>
        /// Internal use only. Build the top-level layout.
        /// </summary>
        /// <returns>it returns the top level <see cref="ButtonBarLayout"/></returns>
        internal ButtonBarLayout BuildLayout()
        {
            if (this.ParentLayout == null)
            {
                return this;
            }
            JanusLayoutMerger merger = new JanusLayoutMerger();
            ButtonBarLayout prntLayout = this.ParentLayout.BuildLayout();
            ButtonBarLayout destButtonBarLayout = new ButtonBarLayout();
            merger.MergeLayouts(destButtonBarLayout, prntLayout, this);
            return destButtonBarLayout;
        }

        /// <summary>
        /// Gets the parent layout <see cref="ButtonBarLayoutCollection"/>.
        /// </summary>
        internal ButtonBarLayoutCollection ParentLayoutInternal
        {
            get { return this.parentLayoutInternal; }
            set { this.parentLayoutInternal = value; }
        }

        /// <summary>
        /// Updates the <see cref="ButtonBarLayout"/> information 
        /// based on a new layout generated from the associated <see cref="ButtonBar"/>.
        /// </summary>
        /// <remarks>
        /// This method is usefull if you want to create a new layout from existing one, 
        /// by changing the data of the associated control.
        /// </remarks>
        public void Update()
        {
            if (buttonBarInternal != null)
            {
                if (this.ParentLayout == null)
                {
                    ButtonBarLayout newLayout = this.buttonBarInternal.GetLayout();
                    this.layoutString = newLayout.layoutString;
                    this.layoutReferences = newLayout.LayoutReferences;
                    this.dirty = false;

                }
                else
                {
                    ButtonBarLayout prntLayout = this.ParentLayout.BuildLayout();
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    ButtonBarLayout newLayout = this.buttonBarInternal.GetLayout();
                    merger.CreateIncrementalLayout(this, prntLayout, newLayout);
                    this.dirty = false;
                }
            }
        }

        /// <summary>
        /// Saves the current <see cref="ButtonBarLayout"/> into a <see cref="Stream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> that the <see cref="ButtonBarLayout"/> is done.</param>
        public void Save(Stream stream)
        {
            PropertyValue pv = new PropertyValue(JanusLayoutSerializationConstants.LayoutElementKey, this);
            pv.LayoutType = typeof(ButtonBar).FullName;
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, true);
            writer.FillStream(stream);
        }

        /// <summary>
        /// Saves the layout to an <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="xmlWriter"><see cref="XmlWriter"/> used to save the layout</param>
        public void Save(XmlWriter xmlWriter)
        {
            PropertyValue pv = new PropertyValue(JanusLayoutSerializationConstants.LayoutElementKey, this);
            pv.LayoutType = typeof(ButtonBar).FullName;
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, false);
            xmlWriter.WriteRaw(writer.ToString());
        }

        public string GetXmlString()
        {
            PropertyValue pv = new PropertyValue(JanusLayoutSerializationConstants.LayoutElementKey, this);
            pv.LayoutType = typeof(ButtonBar).FullName;
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, false);
            return writer.ToString();
        }

        /// <summary>
        /// Load layout from an input <see cref="Stream"/> object.
        /// </summary>
        /// <param name="stream">The input <see cref="Stream"/> object.</param>
        private void LoadFromStream(Stream stream)
        {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue pv = reader[Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.LayoutElementKey];
            if (pv == null)
                throw new ArgumentException("The stream doesn't contain a valid layout");

            reader.DeserializeObject(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.LayoutElementKey, this);
        }

        #endregion

        #region Serializable Properties & Methods

        /// <summary>
        /// Creates a copy of the current <see cref="ButtonBarLayout"/>
        /// </summary>
        public object Clone()
        {
            ButtonBarLayout result = new ButtonBarLayout();

            result.key = this.key;
            result.layoutString = this.layoutString;
            result.description = this.description;

            result.tag = this.tag; // shallow copy

            foreach (JanusLayoutReference value in this.layoutReferences)
            {
                result.LayoutReferences.Add(new JanusLayoutReference(value.ReferenceId, value.Instance));
            }

            return result;
        }

        /// <summary>
        /// Creates a clone of the current <see cref="ButtonBarLayout"/>.
        /// </summary>
        /// <param name="includeChildren">if <b>true</b> all layout's childs are included in the new layout.</param>
        /// <returns>Cloned <see cref="ButtonBarLayout"/>.</returns>
        public ButtonBarLayout CloneLayout(bool includeChildren)
        {
            ButtonBarLayout clone = (ButtonBarLayout)this.Clone();
            if (includeChildren)
            {
                foreach (ButtonBarLayout childLayout in this.childsInternal)
                {
                    clone.ChildLayouts.Add(childLayout.CloneLayout(true));
                }
            }
            return clone;
        }

        /// <summary>
        /// inquire if the current <see cref="ButtonBarLayout"/> object is uptodate, or it should be updated.
        /// </summary>
        /// <returns>if return true, the current <see cref="ButtonBarLayout"/> should be updated.</returns>
        public bool IsDirty()
        {
            if (this.buttonBarInternal != null)
            {
                if (dirty) return true; 
                ButtonBarLayout newLayout = this.buttonBarInternal.GetLayout();
                return (!newLayout.SimpleCompare(this.BuildLayout()));
            }
            return false;
        }

        /// <summary>
        /// Description of the object. This property can also be defined 
        /// directly in the layout string.
        /// </summary>
        [DefaultValue("")]
        [Description("Represents a string that can be used to store an informational description in the layout.")]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Compare with a <see cref="ButtonBarLayout"/>.
        /// </summary>
        /// <param name="l"><see cref="ButtonBarLayout"/> to compare with current instance.</param>
        /// <returns><b>true</b> if the compared objects are the same, otherwise it is informational. </returns>
        private bool SimpleCompare(ButtonBarLayout l)
        {
            if (l.layoutString != this.layoutString)
                return false;

            if ((l.layoutReferences.Count > 0) || (this.layoutReferences.Count > 0))
                return false;

            return true;
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            this.key = (string)JanusLayoutReader.GetPropertyValue(reader, Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.IdentifierKey, typeof(string), "");
            this.LayoutReferences.Clear();
            reader.DeserializeObject(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.ReferencesKey, this.layoutReferences);
            this.description = (string)JanusLayoutReader.GetPropertyValue(reader, Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.DescriptionKey, typeof(string), "");
            this.isCurrentLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.IsCurrentLayoutKey, typeof(bool), false);
            reader.DeserializeObject(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.LayoutsKey, this.childsInternal);

            string tmp = (string)JanusLayoutReader.GetPropertyValue(reader, Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.TagKey, typeof(String), null);
            if (tmp != null)
            {
                string tagTypeName = (string)JanusLayoutReader.GetPropertyValue(reader, Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.TagTypeKey, typeof(string), null);
                if (tagTypeName == null)
                {
                    this.tag = tmp;
                }
                else
                {
                    try
                    {
                        this.tag = PropertyValue.ConvertValue(tmp, System.Type.GetType(tagTypeName));
                    }

                    catch
                    {
                        this.tag = tmp;
                    }
                }
            }
            this.layoutString = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.RawKey, typeof(RawXML), new RawXML(""))).XML;
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (this.key != "")
            {
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.IdentifierKey, this.key);
            }
            if (this.layoutReferences.Count > 0)
            {
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.ReferencesKey, this.layoutReferences);
            }
            if (this.description != "")
            {
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.DescriptionKey, this.description);
            }
            if (this.layoutString != "")
            {
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.RawKey, new RawXML(this.layoutString));
            }
            if (this.isCurrentLayout)
            {
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.IsCurrentLayoutKey, this.isCurrentLayout);
            }
            if (this.tag != null)
            {
                if (!(this.tag is string))
                {
                    writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.TagTypeKey, this.tag.GetType().FullName);
                }
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.TagKey, this.tag);
            }
            if (this.childsInternal.Count > 0)
            {
                writer.AddValue(Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants.LayoutsKey, this.childsInternal);
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return this.key; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        #endregion

        #region IJanusLayout Members

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <value></value>
        /// <returns>A string that identifies this instance of <see cref="ButtonBarLayout"/>.</returns>
        /// <remarks>
        /// This property should be treated as internal utility.
        /// </remarks>
        string IJanusLayout.DesignTimeName
        {
            get
            {
                if (ParentLayoutInternal == null) return "TopLevelLayout";
                if (ParentLayout == null)
                {
                    return "Layout" + ParentLayoutInternal.IndexOf(this).ToString();
                }
                return ParentLayoutInternal.IndexOf(this).ToString();
            }
        }

        /// <summary>
        /// For internal use only.
        /// </summary>
        /// <value>An instance of <see cref="ButtonBar"/> that contains this instance of <see cref="ButtonBarLayout"/>.</value>
        /// <remarks>
        /// This property should be treated as internal utility.
        /// </remarks>
        object IJanusLayout.Owner
        {
            get
            {
                if (this.ParentLayout != null)
                {
                    return this.ParentLayout;
                }
                if (this.ParentLayoutInternal != null)
                {
                    return this.ParentLayoutInternal.ButtonBarInternal;
                }
                return null;
            }
        }
        #endregion

        #region Child Layouts

        /// <summary>
        /// Gets the child <see cref="ButtonBarLayout"/> collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
        public ButtonBarLayoutCollection ChildLayouts
        {
            get { return this.childsInternal; }
        }
        #endregion

        #region Incremental Layouts 

        internal void MakeIncremental()
        {
            if (this.ParentLayout != null)
            {
                if ((this.layoutString == "") || !JanusLayoutMerger.IsIncrementalLayout(this.layoutString))
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this, this.ParentLayout.BuildLayout(), this);
                }
            }
        }


        internal ButtonBarLayout FindCurrentLayout()
        {
            if (this.isCurrentLayout)
            {
                return this;
            }
            foreach (ButtonBarLayout layout in this.childsInternal)
            {
                ButtonBarLayout result = layout.FindCurrentLayout();
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        #endregion

        #region Standalone Layouts

        internal bool TopLevelLayout
        {
            get
            {
                if (JanusLayoutMerger.IsIncrementalLayout(this.layoutString))
                {
                    if (this.ParentLayout == null)
                    {
                        return false;
                    }
                    return this.ParentLayout.TopLevelLayout;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets if a chile layout is standalone or not.
        /// </summary>
        [Browsable(false)]
        public bool StandAlone
        {
            get
            {
                if ((this.layoutString != "") && (JanusLayoutMerger.IsIncrementalLayout(this.layoutString)))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Return a stand alone version of the current layout.
        /// </summary>
        /// <returns><see cref="ButtonBarLayout"/></returns>
        public ButtonBarLayout ConvertToStandAlone()
        {
            if (this.StandAlone)
            {
                return this.CloneLayout(false);
            }
            else
            {
                ButtonBarLayout result = this.BuildLayout();
                result.isCurrentLayout = false;
                result.key = this.key;
                result.tag = this.tag;
                result.description = this.description;

                return result;
            }
        }

        #endregion

        #region Layout References
        /// <summary>
        /// Gets the layout references within a layout.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get { return this.layoutReferences; }
        }
        #endregion

        #region Private Members
        private object tag;
        private string key;
        private ButtonBarLayoutCollection parentLayoutInternal;
        private string layoutString;
        internal bool isCurrentLayout;        
        private ButtonBarLayoutCollection childsInternal;
        private ButtonBar buttonBarInternal;
        private JanusLayoutReferenceCollection layoutReferences;
        private string description;
        private bool dirty;
        #endregion
    }

    /// <summary>
    /// Provides <see cref="TypeConverter"/> for <see cref="ButtonBarLayout"/> object within the ButtonBar.
    /// </summary>
    public class ButtonBarLayoutConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert the object to the specified type.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that provides a type, description, or value for an item in the grid. </param>
        /// <param name="destinationType">A Type that represents the type you wish to convert to. The <paramref name="destinationType"/> parameter is required. </param>
        /// <returns>true if the object can be converted; otherwise false.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return false;
        }

        /// <summary>
        /// Converts the specified value to an Object.
        /// </summary>
        /// <param name="context">An object that specifies the context for the conversion.</param>
        /// <param name="culture">The current <see cref="System.Globalization.CultureInfo"/> being used.</param>
        /// <param name="value">An object to convert</param>
        /// <param name="destinationType">The type to which you want to convert the particular object.</param>
        /// <returns>An Object that represents the desired converted value, or null if, 
        /// for some reason, you cannot convert an object to the specified type. </returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
            {
                if (value != null)
                {
                    ConstructorInfo constructor = value.GetType().GetConstructor(new Type[0]);
                    InstanceDescriptor instance = new InstanceDescriptor(constructor, new object[0], false);
                    return instance;
                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
