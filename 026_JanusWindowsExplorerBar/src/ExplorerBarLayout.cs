using System;
using System.ComponentModel;
using System.IO;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Xml;
using Janus.Windows.ExplorerBar.Design;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.ExplorerBar
{
    [TypeConverter(typeof(ExplorerBarLayoutConverter))]
    [DesignerSerializer(typeof(ExplorerBarLayoutSerializer), typeof(CodeDomSerializer))]
    public class ExplorerBarLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport
    {

        #region FromStream
        /// <summary>
        /// Recreate a layout from a stream.
        /// </summary>
        /// <param name="stream">The stream built from a previous GetLayoutStream call.</param>
        /// <returns>An ExplorerBarLayout object.</returns>
        public static ExplorerBarLayout FromStream(Stream stream)
        {
            ExplorerBarLayout eb = new ExplorerBarLayout();
            eb.Load(stream);
            return eb;
        }
        #endregion

        #region FromXML
        /// <summary>
        /// Recreate a layout from an XML string.
        /// </summary>
        /// <param name="xmlString">The string built from a previous GetXmlString call.</param>
        /// <returns>An ExplorerBarLayout object.</returns>
        public static ExplorerBarLayout FromXMLString(string xmlString)
        {
            ExplorerBarLayout eb = new ExplorerBarLayout();
            JanusLayoutReader r = JanusLayoutReader.FromString(xmlString);
            PropertyValue pValue = r["LayoutXml"];
            if (pValue == null)
                throw new ArgumentException("Missing LayoutXml section in Xml.");
            pValue.DeserializeObject(eb);
            return eb;
        }

        /// <summary>
        /// Recreate a layout from an XML string.
        /// </summary>
        /// <param name="xmlReader">The string built from a previous GetXmlString call.</param>
        /// <returns>An ExplorerBarLayout object.</returns>
        public static ExplorerBarLayout FromXMLReader(XmlReader xmlReader)
        {
            ExplorerBarLayout eb = new ExplorerBarLayout();
            XmlDocument d = new XmlDocument();
            d.Load(xmlReader );
            JanusLayoutReader r = JanusLayoutReader.FromParentNode(d);
            PropertyValue pValue = r["LayoutXml"];
            if (pValue == null)
                throw new ArgumentException("Missing LayoutXml section in Xml.");
            pValue.DeserializeObject(eb);
            return eb;
        }  
        #endregion

        #region Data Members

        #region Not serialized
        private ExplorerBar explorerBar;
        private string key = "";
        private object tag;
        private string layoutString = "";
        internal bool isCurrentLayout;
        private ExplorerBarLayoutCollection parentCollection;

        /// <summary>
        /// Used internally.
        /// </summary>
        internal bool layoutChanged;
        /// <summary>
        /// This is used for internal purposes only.        
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public ExplorerBarLayout ParentLayout
        {
            get
            {
                if (parentCollection != null)
                    return parentCollection.ParentLayout;
                return null;
            }
        }
        #endregion

        #region Serialized
        private ExplorerBarLayoutCollection childLayouts;
        private string description = "";
        private JanusLayoutReferenceCollection layoutReferences;
        #endregion Serialized

        #endregion

        #region Original Public Methods (2.2 version)
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExplorerBarLayout()
        {
            childLayouts = new ExplorerBarLayoutCollection(this);
            layoutReferences  = new JanusLayoutReferenceCollection();
        }

        internal ExplorerBar GetOwner()
        {
            if (parentCollection != null)
                return parentCollection.GetExplorerBar();
            return null;
        }

        internal ExplorerBar Owner
        {
            get { return explorerBar; }
            set { explorerBar = value; }
        }

        /// <summary>
        /// Gets or sets the key that identifies the layout in a collection of layouts.
        /// </summary>
        [DefaultValue("")]
        public string Key
        {
            get { return key; }
            set
            {

                if (key != value)
                {
                    if (parentCollection != null &&
                            (string.Compare(key, value, true) != 0 && 
                             parentCollection.Contains(value)))
                        throw new InvalidOperationException("There is already a layout with the given Key.");
                    key = value;
                }
            }
        }

        /// <summary>
        /// Gets or set the Tag object associated with the layout.
        /// </summary>
        [DefaultValue(null)]
        [TypeConverter("System.ComponentModel.StringConverter")]
        public Object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets or sets the XML string that represents all the layout information.  This string can be saved at design-time in an appropriate resource.
        /// </summary>
        [Browsable(false)]
        [Localizable(true)]
        [DefaultValue("")]
        public string LayoutString
        {
            get { return layoutString; }
            set { layoutString = value; }
        }

        /// <summary>
        /// Specifies whether this is the current layout.
        /// </summary>
        [DefaultValue(false)]
        public bool IsCurrentLayout
        {
            get
            {
                if (GetOwner() != null)
                {
                    return GetOwner().CurrentLayout == this;
                }
                return isCurrentLayout;
            }
            set
            {
                if (parentCollection != null)
                {
                    if (value)
                        parentCollection.GetExplorerBar().CurrentLayout = this;
                    else
                        parentCollection.GetExplorerBar().CurrentLayout = null;
                }
                else
                {
                    isCurrentLayout = value;
                }
            }
        }        
        /// <summary>
        /// This method is used internally by the framework.
        /// </summary>
        /// <returns></returns>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ExplorerBarLayout GetFullLayout()
        {
            if (ParentLayout == null)
                return this;

            JanusLayoutMerger merger = new JanusLayoutMerger();

            ExplorerBarLayout parentFullLayout = ParentLayout.GetFullLayout();
            ExplorerBarLayout fullLayout = new ExplorerBarLayout();

            merger.MergeLayouts(fullLayout, parentFullLayout, this);

            return fullLayout;
        }
        /// <summary>
        /// This is used for internal purposes only.        
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal ExplorerBarLayoutCollection ParentCollection
        {
            get { return parentCollection; }
            set { parentCollection = value; }
        }

        /// <summary>
        /// This forces the layout to sync itself with the owner explorer bar.  Call this method prior to calling any saving methods
        /// such as GetXmlString(), etc.
        /// </summary>
        /// <remarks>
        /// If the layout is a child layout, this will also make this layout incremental.
        /// </remarks>
        public void Update()
        {
            if (explorerBar != null)
            {
                if (ParentLayout == null)
                {
                    ExplorerBarLayout il = explorerBar.GetLayout();
                    layoutReferences = il.layoutReferences;
                    layoutString  = il.layoutString;
                    layoutChanged = false;
                }
                else
                {
                    ExplorerBarLayout fl = ParentLayout.GetFullLayout();
	                JanusLayoutMerger merger = new JanusLayoutMerger();
    	            ExplorerBarLayout cl    = explorerBar.GetLayout();
        	        merger.CreateIncrementalLayout(this, ParentLayout.GetFullLayout(), cl);
                    layoutChanged = false;
                }
            }
        }

        /// <summary>
        /// Saves the layout to a stream.
        /// </summary>
        /// <param name="stream">The target stream.</param>
        public void Save(Stream stream)
        {
            PropertyValue v = new PropertyValue("LayoutXml", this);
            v.LayoutType = "Janus.Windows.ExplorerBar.ExplorerBarLayout, Janus.Windows.ExplorerBar.v2";
                       
            JanusLayoutWriter w = new JanusLayoutWriter(v,true);
            w.FillStream(stream);
        }

        /// <summary>
        /// Saves the layout to a xml writer.
        /// </summary>
        /// <param name="xmlWriter">The target XmlWriter.</param>
        public void Save(XmlWriter xmlWriter)
        {
            PropertyValue v = new PropertyValue("LayoutXml", this);
            v.LayoutType = "Janus.Windows.ExplorerBar.ExplorerBarLayout, Janus.Windows.ExplorerBar.v2";
            
            JanusLayoutWriter w = new JanusLayoutWriter(v,false);
            xmlWriter.WriteRaw(w.ToString());
        }

        /// <summary>
        /// Returns the layout XML string.
        /// </summary>
        /// <returns>The layout XML string</returns>
        public string GetXmlString()
        {
            PropertyValue v = new PropertyValue("LayoutXml", this);
            v.LayoutType = "Janus.Windows.ExplorerBar.ExplorerBarLayout, Janus.Windows.ExplorerBar.v2";
            
            JanusLayoutWriter w = new JanusLayoutWriter(v, false);
            return w.ToString();

        }



        private void Load(Stream stream)
        {
            JanusLayoutReader r = JanusLayoutReader.FromStream(stream);
            PropertyValue v     = r["LayoutXml"];

            if (v == null)
                throw new ArgumentException("Missing LayoutXml section in persisted stream");
            r.DeserializeObject("LayoutXml", this);
        }
        #endregion

        #region IClonable Members

        /// <summary>
        /// Clones the layout.
        /// </summary>
        /// <returns>The cloned layout</returns>
        public object Clone()
        {
            ExplorerBarLayout layout = new ExplorerBarLayout();
            layout.key               = key;
            layout.layoutString      = layoutString;
            layout.description       = description;
            layout.tag               = tag;
            foreach (JanusLayoutReference r in this.layoutReferences)
                layout.layoutReferences.Add(new JanusLayoutReference(r.ReferenceId, r.Instance));
            return layout;
        }

        /// <summary>
        /// Clones the layout, optionally including its child layouts.
        /// </summary>
        /// <param name="includeChildren">True if cloning should include child layouts</param>
        /// <returns>The cloned layout.</returns>
        public ExplorerBarLayout CloneLayout(bool includeChildren)
        {
            ExplorerBarLayout layout = (ExplorerBarLayout) Clone();
            if (includeChildren)
            {
                foreach (ExplorerBarLayout child in childLayouts)
                {
                    layout.childLayouts.Add(child.CloneLayout(true));
                }
            }
            return layout;
        }

        #endregion

        /// <summary>
        /// Returns true if the layout is "dirty" (it has changes not applied yet)
        /// </summary>
        /// <returns>True if the layout is dirty else false</returns>
        public bool IsDirty()
        {
            if (explorerBar != null)
            {
                if (layoutChanged)
                    return true;
                ExplorerBarLayout cl = explorerBar.GetLayout();
                return !cl.CompareLayouts(GetFullLayout());
            }
            return false;
        }
        /// <summary>
        /// Represents a string that can be used to store an informational description in the layout.
        /// </summary>
        [Description("Represents a string that can be used to store an informational description in the layout.")]
        [DefaultValue("")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        #region Diry helpers (Hand rolled method to avoid MemberwiseCompare)
        private bool CompareLayouts(ExplorerBarLayout layout)
        {
            if (layout.layoutString != layoutString)
                return false;
            if (layout.LayoutReferences.Count > 0)
                return false;
            if (LayoutReferences.Count > 0)
                return false;
            return true;
        }
        #endregion

        #region IExplorerLayoutsXmlSupport Members
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return key; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            key                           = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
            layoutReferences.Clear();
            reader.DeserializeObject("LayoutReferences", layoutReferences);
            isCurrentLayout               = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsCurrentLayout", typeof(bool), false);
            description                   = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
            reader.DeserializeObject("ChildLayouts", childLayouts);
            string tag                    = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
            if (tag != null)
            {
                string typeName = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag.TypeName",typeof(string), null);
                if (typeName == null)
                    this.tag = tag;
                else
                {
                    try
                    {
                        this.tag = PropertyValue.ConvertValue(tag, Type.GetType(typeName));
                    }
                    catch
                    {
                        this.tag = tag;
                    }
                }
            }
            layoutString = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, "LayoutString", typeof(RawXML), new RawXML(""))).XML;

        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (key != "")            
                writer.AddValue("Key", key);
            if (layoutReferences.Count > 0)
                writer.AddValue("LayoutReferences", layoutReferences);
            if (description != "")
                writer.AddValue("Description", description);
            if (layoutString != "")
                writer.AddValue("LayoutString", new RawXML(layoutString));
            if (isCurrentLayout)
                writer.AddValue("IsCurrentLayout", isCurrentLayout);
            if (tag != null)
            {
                if (tag is string == false)
                    writer.AddValue("Tag.TypeName", tag.GetType().FullName);
                writer.AddValue("Tag", tag);
            }
            if (childLayouts.Count > 0)
                writer.AddValue("ChildLayouts", childLayouts);
        }
        #endregion

        #region IJanusLayout Members

        string IJanusLayout.DesignTimeName
        {
            get 
            {
                if (ParentCollection == null)
                    return "Dynamic layout";
                if (ParentLayout == null)
                    return "Layout" + ParentCollection.IndexOf(this).ToString();
                return ParentCollection.IndexOf(this).ToString();
             }
        }
        object IJanusLayout.Owner
        {
            get 
            {
                if (ParentLayout == null)
                {
                    if (ParentCollection == null)
                        return null;
                    return ParentCollection.GetExplorerBar();
                }
                return ParentLayout;
            }
        }

        #endregion

        /// <summary>
        /// Contains the child layout for this layout (and any layout in the hierarchy).
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ExplorerBarLayoutCollection ChildLayouts
        {
            get { return childLayouts; }
        }

        internal void SetupAsIncrementLayout()
        {
            if (ParentLayout != null)
            {
                if (layoutString == "" || 
                    JanusLayoutMerger.IsIncrementalLayout(layoutString) == false)
                {
                    JanusLayoutMerger m = new JanusLayoutMerger();
                    m.CreateIncrementalLayout(this, ParentLayout.GetFullLayout(), this);
                }
            }

        }

        /// <summary>
        /// Returns the layout marked as current in this layout's hierarchy, or null if there is none.
        /// </summary>
        /// <returns></returns>
        internal ExplorerBarLayout GetCurrentLayout()
        {
            if (isCurrentLayout)
                return this;
            foreach (ExplorerBarLayout childLayout in childLayouts)
            {
                ExplorerBarLayout l = childLayout.GetCurrentLayout();
                if (l != null)
                    return l;
            }
            return null;
        }

        /// <summary>
        /// Checks if the layout is incremental in its whole hierarchy.
        /// </summary>
        /// <returns></returns>
        internal bool IsIncrement()
        {
            if (JanusLayoutMerger.IsIncrementalLayout(layoutString))
            {
                if (ParentLayout == null)
                    return false;
                else
                    return ParentLayout.IsIncrement();
            }
            return true;
        }

        /// <summary>
        /// Gets whether the layout is a stand alone (not incremental) layout.
        /// </summary>
        /// <returns></returns>
        [Browsable(false)]
        public bool StandAlone
        {
            get
            {
                if (layoutString != "" && JanusLayoutMerger.IsIncrementalLayout(layoutString))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Converts an incremental layout into an stand alone layout
        /// </summary>
        /// <returns></returns>
        public ExplorerBarLayout ConvertToStandAlone()
        {
            if (StandAlone)
                return CloneLayout(false);

            ExplorerBarLayout fullLayout = GetFullLayout();
            fullLayout.isCurrentLayout = false;
            fullLayout.key             = key;
            fullLayout.tag             = tag;
            fullLayout.description    = description;
            return fullLayout;
        }

        /// <summary>
        /// Contains a set of JasnLayoutReference allowing to build dynamic layouts.
        /// </summary>
        /// <remarks>
        /// When a JanusLayout UIControl instance is found in this collection, those properties enumerate in the 
        /// collection properties.
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get { return layoutReferences; }
        }       
    }

    #region ExplorerBarLayoutConverter
    /// <summary>
    /// This converter allows the InitializeComponent code generation to not add a Tag incorrectly.
    /// </summary>
    public class ExplorerBarLayoutConverter : TypeConverter
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarLayoutConverter"/> class.
        /// </summary>
        public ExplorerBarLayoutConverter()
            : base()
        {
        }
        #endregion



        #region Overridden Methods
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
            {
                return true;
            }

            return false;

        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) && value != null)
            {
                System.Reflection.ConstructorInfo ci = value.GetType().GetConstructor(new Type[] { });

                System.ComponentModel.Design.Serialization.InstanceDescriptor id = new System.ComponentModel.Design.Serialization.InstanceDescriptor(ci, new object[] { }, false);

                return id;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }
    #endregion
}
