using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Janus.Windows.Common.Design;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents the layout of the TimeLine control when assigned to the <see cref="TimeLine.CurrentLayout"/> property.
	/// </summary>
	[TypeConverter (typeof (TimeLineLayoutConverter))]
	[System.ComponentModel.Design.Serialization.DesignerSerializer ("Janus.Windows.TimeLine.Design.TimeLineLayoutSerializer, Janus.Windows.TimeLine.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class TimeLineLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport
	{
        #region Static methods

		/// <summary>
		/// Returns a new <see cref="TimeLineLayout"/> reading the layout from a Stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> instance to read the layout from.</param>
		/// <returns>A <see cref="TimeLineLayout"/> instance representing the layout saved in the stream.</returns>
		public static TimeLineLayout FromStream(Stream stream)
		{
            TimeLineLayout layout = new TimeLineLayout();
			layout.LoadFromStream(stream);
			return layout;
		}

		/// <summary>
		/// Returns a new <see cref="TimeLineLayout"/> reading the layout from a <see cref="System.String"/> instance.
		/// </summary>
		/// <param name="xmlString">The <see cref="System.String"/> to read the layout from.</param>
		/// <returns>A <see cref="TimeLineLayout"/> instance representing the layout saved in the string.</returns>
		public static TimeLineLayout FromXMLString (string xmlString)
		{
            TimeLineLayout layout = new TimeLineLayout();
			JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
			PropertyValue pv = reader["TimeLineLayout"];
			if (pv == null)
				throw new ArgumentException("There is oneTimeLineLayout in the string");
			pv.DeserializeObject(layout);
			return layout;
		}

		/// <summary>
		/// Returns a new <see cref="TimeLineLayout"/> reading the layout from a <see cref="System.Xml.XmlReader"/> instance.
		/// </summary>
		/// <param name="xmlReader">The <see cref="System.Xml.XmlReader"/> to read the layout from.</param>
		/// <returns>A <see cref="TimeLineLayout"/> instance representing the layout saved in the string.</returns>
		public static TimeLineLayout FromXMLReader(XmlReader xmlReader)
		{
            TimeLineLayout layout = new TimeLineLayout();
			XmlDocument doc = new XmlDocument();
			doc.Load(xmlReader);
			JanusLayoutReader reader = JanusLayoutReader.FromParentNode(doc);
			PropertyValue pv = reader["TimeLineLayout"];
			if (pv == null)
				throw new ArgumentException("Unexpected error. doc.Load does not throw exceptions on invalid content.");
			pv.DeserializeObject(layout);
			return layout;
		}

        #endregion

        #region Construction and Destruction Functions

        /// <summary>
        /// Represents the layout of a TimeLine
        /// </summary>
        public TimeLineLayout()
		{
            childLayouts = new TimeLineLayoutCollection(this);
            layoutReferences = new JanusLayoutReferenceCollection();
		}

		#endregion

        #region Implementation

        private string key = "";
        private object tag;
        private PersistenceMode persistenceMode = PersistenceMode.All;
        private string layoutString = "";
        internal bool isCurrent;
        private TimeLineLayoutCollection parentCollection;
		private string description = "";
        private bool isModified;
		internal TimeLine designOwner;
        private string dataMember = "";
        private object dataSource;

        /// <summary>
        /// Obtains the TimeLine associated with this layout.
        /// </summary>
        /// <returns>Returns the TimeLine associated with this layout, or null if none.</returns>
        internal TimeLine GetTimeLine()
        {
            if (parentCollection != null)
                return parentCollection.GetTimeLine();
            return null;
        }

        private TimeLineLayoutCollection childLayouts;
        /// <summary>
        /// Gets the parent layout.
        /// </summary>
        [Browsable(false)]
        public TimeLineLayout ParentLayout
        {
            get { return parentCollection != null ? parentCollection.ParentLayout : null; }
        }

        private TimeLine timeLine;

        /// <summary>
        /// Gets or sets the parent TimeLine objet.
        /// </summary>
        internal TimeLine ParentTimeLine
        {
            get
            {
                return timeLine;
            }
            set
            {
                if (timeLine != value)
                {
                    if (value == null) isCurrent = false;
                    timeLine = value;
                    if (timeLine != null) isCurrent = true;
                }
            }
        }

        /// <summary>
        /// A string that identifies the layout instance.
        /// </summary>
        [DefaultValue("")]
        public string Key
        {
            get { return key; }
            set
            {
                if (key != value)
                {
                    if (parentCollection != null && string.Compare(key, value, true) != 0 && parentCollection.Contains(value))
                    {
                        throw new InvalidOperationException("The current TimeLineLayout collection already contains a layout with the same Key");
                    }
                    key = value;
                }
            }
        }

        /// <summary>
        /// An object that can be used to store custom information about the layout.
        /// </summary>
        /// <remarks>
        /// If the object is serializable (it has a <see cref="Serializable"/> attribute and supports the <see cref="ISerializable"/> interface, or
        /// a <see cref="TypeConverter"/> is associated to its type, the property value will be persisted along with the layout.
        /// </remarks>
        [DefaultValue(null)]
        [TypeConverter(typeof(System.ComponentModel.StringConverter))]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Gets or sets the persistence mode.
        /// </summary>
        internal PersistenceMode Persistence
        {
            get
            {
                return persistenceMode;
            }
            set
            {
                persistenceMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a string representing the XML layout associated with the control.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        [Browsable(false)]
        public string LayoutString
        {
            get { return layoutString; }
            set { layoutString = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating that this layout is the current control layout.
        /// </summary>
        /// <remarks>
        /// A value of <b>true</b> (<b>True</b> in Visual Basic syntax) to indicate that the control is using the current layout.
        /// </remarks>
        [DefaultValue(false)]
        public bool IsCurrentLayout
        {
            get
            {
                if (this.GetTimeLine() != null) return this.GetTimeLine().CurrentLayout == this;
                return isCurrent;
            }
            set
            {
                if (parentCollection != null)
                {
                    if (value) GetTimeLine().CurrentLayout = this;
                    else GetTimeLine().CurrentLayout = null;
                } else isCurrent = value;
            }
        }

        /// <summary>
        /// Returns a <b>TimeLineLayout</b> object representing the current control layout, including parent layout.
        /// </summary>
        // A layout can be read when it holds the XML of a layout.
        internal bool IsCompatible
        {
            get
            {
                string s = this.LayoutString;
                return s != null && s.TrimStart().StartsWith("<");
            }
        }

        internal TimeLineLayout GetMergedLayout()
        {
            if (this.ParentLayout == null) return this;

            JanusLayoutMerger merger = new JanusLayoutMerger();

            TimeLineLayout grandParentLayout = ParentLayout.GetMergedLayout();
            TimeLineLayout res = new TimeLineLayout();
            merger.MergeLayouts(res, grandParentLayout, this);
            res.dataMember = DataMember;
            res.dataSource = dataSource;
            return res;
        }

        /// <summary>
        /// Gets or sets the parent collection.
        /// </summary>
        internal TimeLineLayoutCollection ParentCollection
        {
            get
            {
                return parentCollection;
            }
            set
            {
                parentCollection = value;
            }
        }
        /// <summary>
        /// Updates the current object, snapshotting all control's properties.
        /// </summary>
        public void Update()
        {
            // A layout that is not the current one snapshots the control of its collection.
            TimeLine owner = timeLine != null ? timeLine : GetTimeLine();
            if (owner != null)
            {
                if (ParentLayout == null)
                {
                    TimeLineLayout snapshot = owner.GetLayout();
                    layoutString = snapshot.layoutString;
                    layoutReferences = snapshot.LayoutReferences;
                    dataSource = snapshot.dataSource;
                    dataMember = snapshot.dataMember;
                    isModified = false;
                    return;
                }
                JanusLayoutMerger merger = new JanusLayoutMerger();

                TimeLineLayout grid = owner.GetLayout();
                dataSource = grid.dataSource;
                dataMember = grid.dataMember;

                merger.CreateIncrementalLayout(this, ParentLayout.GetMergedLayout(), grid);
                isModified = false;
            }
        }

        /// <summary>
        /// Saves the current layout to a Stream.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> instance where we are going to save serialization data.</param>
        public void Save(Stream stream)
        {
            PropertyValue pv = new PropertyValue("TimeLineLayout", this);
            pv.LayoutType = "System.Xml.XmlDocument<TimeLineLayout>";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, true);
            writer.FillStream(stream);
        }

        /// <summary>
        /// Saves the current layout to an <see cref="System.Xml.XmlWriter"/>.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="System.Xml.XmlWriter"/> where we are going to save serialization data.</param>
        public void Save(XmlWriter xmlWriter)
        {
            PropertyValue pv = new PropertyValue("TimeLineLayout", this);
            pv.LayoutType = "System.Xml.XmlDocument<TimeLineLayout>";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, false);
            xmlWriter.WriteRaw(writer.ToString());

        }

        /// <summary>
        /// Returns a string representing the current layout, serialized in XML format.
        /// </summary>
        public string GetXmlString()
        {
            PropertyValue pv = new PropertyValue("TimeLineLayout", this);
            pv.LayoutType = "System.Xml.XmlDocument<TimeLineLayout>";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, false);
            return writer.ToString();
        }

        private void LoadFromStream(Stream stream)
        {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue pv = reader["TimeLineLayout"];
            if (pv == null)
                throw new ArgumentException("Invalid stream content, does not contain a layout.");
            reader.DeserializeObject("TimeLineLayout", this);
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a copy of this layout.
        /// </summary>
        public object Clone()
        {
            TimeLineLayout res = new TimeLineLayout();
            res.key = key;
            foreach (JanusLayoutReference jlr in LayoutReferences)
                res.LayoutReferences.Add(jlr);
			res.layoutString = layoutString;
			res.dataMember = dataMember;
			res.dataSource = dataSource;
			res.description = description;
			res.tag = tag;
            return res;
        }

        /// <summary>
        /// Creates a copy of this object.
        /// </summary>
        /// <param name="includeChildren">Indicates whether the children TimeLineLayoutCollection should be also cloned.</param>
        /// <returns>A copy of this object.</returns>
        public TimeLineLayout CloneLayout(bool includeChildren)
        {
            TimeLineLayout res = ((TimeLineLayout)this.Clone());
            if (includeChildren)
            {
                foreach (TimeLineLayout cLayout in childLayouts)
                {
                    res.childLayouts.Add(cLayout.CloneLayout(true));
                }
            }
            return res;
        }

        #endregion

        #region IJanusLayout Members

        /// <summary>
        /// Return true if the layout is dirty
        /// </summary>
        public bool IsDirty()
        {
            if (timeLine != null)
            {
                if (isModified == true) return true;
                TimeLineLayout current = timeLine.GetLayout();
                bool isDirty = !current.IsSameAs(this.GetMergedLayout());
                return isDirty;
            }
            return false;
        }
        /// <summary>
        /// Gets or sets a value indicating the description of this.
        /// </summary>
        /// <remarks>
        /// <note>This property is used at design time by the <see cref="TimeLine"/> layout designer.</note>
        /// </remarks>
        [Description("Represents a string that can be used to store an informational description in the layout.")]
        [DefaultValue("")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        private bool IsSameAs(TimeLineLayout cmp)
        {
            if (dataSource != cmp.dataSource) return false;
            if (dataMember != cmp.dataMember) return false;
            if (cmp.layoutString != layoutString) return false;
            if (cmp.LayoutReferences.Count > 0) return false;
            if (LayoutReferences.Count > 0) return false;
            return true;
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
			key = (string) JanusLayoutReader.GetPropertyValue (reader, "Key", typeof(string), "");
			LayoutReferences.Clear ();
			reader.DeserializeObject ("LayoutReferences", this.LayoutReferences);
            isCurrent = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsCurrentLayout", typeof(bool), false);
            description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
            reader.DeserializeObject("ChildLayouts", childLayouts);
            string tagValue = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
            if (tagValue != null)
            {
                string tagType = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag.Type", typeof(string), null);
                if (tagType == null)
                {
                    tag = tagValue;
                }
                else
                {
                    try
                    {
                        tag = Janus.Windows.Common.Layouts.PropertyValue.ConvertValue(tagValue, TimeLineStoredFilter.FindTagType(tagType));
                    }
                    catch
                    {
                        tag = tagValue;
                    }
                }
            }
			layoutString = ((RawXML) JanusLayoutReader.GetPropertyValue (reader, "LayoutString", 
				typeof (RawXML), new RawXML ("")))
				.XML;
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (key != "")
                writer.AddValue("Key", key);
            if (LayoutReferences.Count > 0)
                writer.AddValue("LayoutReferences", LayoutReferences);
            if (description != "")
                writer.AddValue("Description", description);
            if (layoutString != "")
                writer.AddValue("LayoutString", new RawXML(layoutString));
            if (isCurrent)
                writer.AddValue("IsCurrentLayout", isCurrent);
            if (tag != null)
            {
                if (!(tag is string))
                    writer.AddValue("Tag.Type", tag.GetType ().FullName);
                writer.AddValue("Tag", tag);
            }
            if (childLayouts.Count > 0)
                writer.AddValue("ChildLayouts", childLayouts);
        }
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
        #endregion
        #region IJanusLayout Members
        string IJanusLayout.DesignTimeName
        {
            get
            {
                if (ParentCollection == null)
                {
                    return "Ungrouped TimeLineLayout";
                }
                if (ParentLayout == null)
                {
                    return "Layout" + ParentCollection.IndexOf(this).ToString();
                }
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
                        return designOwner;
                    return ParentCollection.GetTimeLine();
                }
                return ParentLayout;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the data source of the TimeLine when this layout is the current layout.
        /// </summary>
        [Description("Represents the data source from which the TimeLine control displays its data when this instance is the current layout.")]
        [DefaultValue(null)]
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                if (dataSource != value)
                {
                    if (dataSource is System.ComponentModel.IComponent)
                        ((System.ComponentModel.IComponent)dataSource).Disposed -= new EventHandler(DataSource_Disposed);
                    dataSource = value;
                    if (dataSource is System.ComponentModel.IComponent)
                        ((System.ComponentModel.IComponent)dataSource).Disposed += new EventHandler(DataSource_Disposed);
                    if (timeLine != null)
                        timeLine.SetDataBinding(dataSource, dataMember);
                }
            }
        }

        private void DataSource_Disposed(object sender, EventArgs e)
        {
            this.DataSource = null;
        }

        /// <summary>
        /// Gets the name of the list or table in the data source from which the TimeLine control displays its data when this instance is the current layout.
        /// </summary>
        [Description("The name of a list in a data source from which the control displays its data.")]
        [DefaultValue("")]
        public string DataMember
        {
            get { return dataMember; }
            set
            {
                if (dataMember != value)
                {
                    dataMember = value;
                    if (timeLine != null)
                        timeLine.SetDataBinding(dataSource, dataMember);
                }
            }
        }

        /// <summary>
        /// Changes both DataSource and DataMember properties at runtime.
        /// </summary>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            this.dataSource = dataSource;
            this.dataMember = dataMember;
            if (timeLine != null)
                timeLine.SetDataBinding(this.dataSource, this.dataMember);
        }
        #endregion

        [DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public TimeLineLayoutCollection ChildLayouts
        {
            get { return childLayouts; }
        }

        internal void EnsureIncrementalLayout()
        {
            if (ParentLayout != null)
            {
                if (layoutString == "" || !JanusLayoutMerger.IsIncrementalLayout(layoutString))
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this, this.ParentLayout.GetMergedLayout(), this);
                }
            }
        }

        internal TimeLineLayout FindCurrentLayout()
        {
            if (isCurrent) return this;
            foreach (TimeLineLayout gpl in childLayouts)
            {
                TimeLineLayout gpResult = gpl.FindCurrentLayout();
                if (gpResult != null) return gpResult;
            }
            return null;
        }

        internal bool IsResolvable
        {
            get
            {
                if (JanusLayoutMerger.IsIncrementalLayout(this.layoutString))
                {
                    if (ParentLayout == null)
                        return false;
                    return ParentLayout.IsResolvable;
                }
                return true;
            }
        }

        /// <summary>
        /// Returns a value indicating if the layout contains all control information and is independent of parent layouts.
        /// </summary>
        [Browsable (false)]
        public bool StandAlone
        {
            get
            {
                if (this.layoutString != "" && JanusLayoutMerger.IsIncrementalLayout(this.layoutString))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Gets a new standalone layout from this object's snapshot.
        /// </summary>
        public TimeLineLayout ConvertToStandAlone()
        {
            if (this.StandAlone)
                return this.CloneLayout(false);
            TimeLineLayout res = this.GetMergedLayout();
            res.dataMember = dataMember;
            res.dataSource = dataSource;
            res.isCurrent = false;
            res.key = key;
            res.tag = tag;
            res.description = description;
            return res;
        }
        private JanusLayoutReferenceCollection layoutReferences;

        /// <summary>
        /// Gets a collection used to store references to other objects.
        /// </summary>
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get
            {
                return layoutReferences;
            }
        }
	}
}
