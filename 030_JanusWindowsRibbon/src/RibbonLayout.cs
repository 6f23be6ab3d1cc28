/*
 * Holds one saved ribbon layout: a layout string with its layout references, plus key,
 * description, tag, custom properties and a tree of child layouts. A nested layout usually keeps
 * only an incremental string relative to its parent, and FullLayout rebuilds the complete layout
 * by merging up the parent chain with JanusLayoutMerger. Update takes a snapshot from the attached
 * ribbon through GetLayout and stores it either whole or as a difference from the parent. Saving
 * and loading all go through the IJanusXmlLayoutsSupport Serialize and Deserialize members, under
 * an entry named "JanusLayoutElementsGroup". Whether a layout is current is decided by the owning
 * ribbon when the layout sits in a collection, and by a local flag otherwise.
 */
using System;
using System.Xml;
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.IO;
using System.ComponentModel.Design.Serialization;
using Janus.Windows.Ribbon.Design;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a saved layout of a <see cref="Ribbon"/>.
    /// </summary>
    [DesignerSerializer(typeof(RibbonLayoutSerializer), typeof(CodeDomSerializer))]
    [TypeConverter(typeof(RibbonLayoutConverter))]
    public class RibbonLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport
    {
        #region · Fields ·

        /// <summary>
        /// Ribbon this layout is attached to; Update does nothing and IsDirty returns false while
        /// it is null.
        /// </summary>
        private Ribbon _ribbon;
        private string key = "";
        private object tag;
        /// <summary>
        /// Used as the current flag when the layout is in no collection; it is persisted as
        /// IsCurrentLayout and searched by GetCurrentLayout.
        /// </summary>
        internal bool isCurrent;
        private JanusCustomPropertyCollection customProperties;
        /// <summary>
        /// Holds either a complete layout or an incremental one, as told by
        /// JanusLayoutMerger.IsIncrementalLayout; an empty string counts as stand alone.
        /// </summary>
        private string layoutString = "";
        private JanusLayoutReferenceCollection layoutReferencesCollection;
        /// <summary>
        /// Constructed with this layout as its owner.
        /// </summary>
        private RibbonLayoutCollection childLayouts;
        /// <summary>
        /// Null for a detached layout; Collection, ParentLayout, IsCurrentLayout and the key
        /// uniqueness check all read it.
        /// </summary>
        private RibbonLayoutCollection parentCollection;
        /// <summary>
        /// When true, IsDirty returns true without comparing layouts; Update sets it back to false.
        /// </summary>
        private bool isDirty;
        private string description = "";

        #endregion

        #region · Constructor ·

        public RibbonLayout()
        {
            childLayouts = new RibbonLayoutCollection(this);
            layoutReferencesCollection = new JanusLayoutReferenceCollection();
            customProperties = new JanusCustomPropertyCollection();
        }

        #endregion

        #region · Static Members ·

        /// <summary>
        /// Throws ArgumentException from LoadStream when the stream has no
        /// "JanusLayoutElementsGroup" entry.
        /// </summary>
        public static RibbonLayout FromStream(Stream stream)
        {
            RibbonLayout ribbon = new RibbonLayout();
            ribbon.LoadStream(stream);
            return ribbon;
        }
        /// <summary>
        /// The string must contain a "JanusLayoutElementsGroup" entry, whose value is deserialized
        /// into a new layout; otherwise ArgumentException is thrown.
        /// </summary>
        public static RibbonLayout FromXMLString(string xmlString)
        {
            RibbonLayout layout1 = new RibbonLayout();
            JanusLayoutReader reader1 = JanusLayoutReader.FromString(xmlString);
            PropertyValue value1 = reader1["JanusLayoutElementsGroup"];
            if (value1 == null)
            {
                throw new ArgumentException("Invalid xml string");
            }
            value1.DeserializeObject(layout1);
            return layout1;
        }

        /// <summary>
        /// The whole reader is loaded into an XmlDocument first, and the group entry is then looked
        /// up as in FromXMLString.
        /// </summary>
        public static RibbonLayout FromXMLReader(XmlReader xmlReader)
        {
            RibbonLayout layout1 = new RibbonLayout();
            XmlDocument document1 = new XmlDocument();
            document1.Load(xmlReader);
            JanusLayoutReader reader1 = JanusLayoutReader.FromParentNode(document1);
            PropertyValue value1 = reader1["JanusLayoutElementsGroup"];
            if (value1 == null)
            {
                throw new ArgumentException("Invalid xml string");
            }
            value1.DeserializeObject(layout1);
            return layout1;
        }
        #endregion

        #region · Properties ·

        /// <summary>
        /// Attaching a ribbon sets isCurrent to true and detaching sets it to false; assigning the
        /// same ribbon again changes nothing.
        /// </summary>
        internal Ribbon Ribbon
        {
            get
            {
                return _ribbon;
            }
            set
            {
                if (_ribbon != value)
                {
                    if (value == null)
                        isCurrent = false;
                    _ribbon = value;
                    if (_ribbon != null)
                        isCurrent = true;
                }

            }
        }

        /// <summary>
        /// Gets or sets the key used to identify the layout in a collection.
        /// </summary>
        [Description("Represents the key used to identify the layout in a collection")]
        [DefaultValue("")]
        public string Key
        {
            get
            {
                return this.key;
            }
            set
            {
                if (key != value)
                {
                    // The duplicate check runs only inside a collection, and only when the new key
                    // differs from the old one by more than letter case (invariant culture), so
                    // renaming "Main" to "MAIN" does not find the layout itself.
                    if (parentCollection != null && string.Compare(key, value, true, System.Globalization.CultureInfo.InvariantCulture) != 0 && parentCollection.Contains(value))
                        throw new InvalidOperationException("A layout with the provided key already exists");
                    key = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets an object to hold custom program data.
        /// </summary>
        [Editor(typeof(ObjectTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue(null)]
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                this.tag = value;
            }
        }

        public JanusCustomPropertyCollection CustomProperties
        {
            get
            {
                return customProperties;
            }
        }

        [Localizable(true)]
        [DefaultValue("")]
        [Browsable(false)]
        public string LayoutString
        {
            get { return layoutString; }
            set { layoutString = value; }
        }

        /// <summary>
        /// Inside a collection whose ribbon is known, the answer compares this layout with the
        /// ribbon's CurrentLayout; otherwise the stored flag is returned.
        /// </summary>
        [DefaultValue(false)]
        public bool IsCurrentLayout
        {
            get
            {
                if (Collection != null)
                {
                    if (Collection.CurrentLayout == this)
                        return true;
                    else
                        return false;
                }
                return isCurrent;
            }
            // Inside a collection this assigns the ribbon's CurrentLayout, so setting false clears
            // the current layout of the ribbon; outside one only the local flag changes.
            set
            {
                if (parentCollection != null)
                {
                    if (value)
                        parentCollection.Ribbon.CurrentLayout = this;
                    else
                        parentCollection.Ribbon.CurrentLayout = null;
                }
                else
                    isCurrent = value;
            }
        }

        /// <summary>
        /// A root layout returns itself, not a copy. A nested layout merges its parent's full
        /// layout with its own into a new object, so for a grandchild the root is merged with the
        /// child and that result with the grandchild, building fresh objects on each call.
        /// </summary>
        internal RibbonLayout FullLayout
        {
            get
            {
                if (ParentLayout == null)
                    return this;
                JanusLayoutMerger merger = new JanusLayoutMerger();
                RibbonLayout parentFullLayout = ParentLayout.FullLayout;
                RibbonLayout newLayout = new RibbonLayout();
                merger.MergeLayouts(newLayout, parentFullLayout, this);
                return newLayout;
            }
        }
        /// <summary>
        /// The ribbon that owns the parent collection, or null when the layout is detached.
        /// </summary>
        internal Ribbon Collection
        {
            get
            {
                if (parentCollection != null)
                    return parentCollection.Ribbon;
                return null;
            }
        }
        /// <summary>
        /// The layout that owns the parent collection, or null when the layout is detached.
        /// </summary>
        [Browsable(false)]
        public RibbonLayout ParentLayout
        {
            get
            {
                if (parentCollection != null)
                    return parentCollection.Layout;
                else
                    return null;
            }
        }

        internal RibbonLayoutCollection ParentCollection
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
        #endregion

        #region · Methods ·

        /// <summary>
        /// A root layout copies the snapshot's string and takes over the snapshot's references
        /// collection object. A nested layout stores only the difference between its parent's full
        /// layout and the snapshot.
        /// </summary>
        public void Update()
        {
            if (_ribbon != null)
            {
                if (ParentLayout == null)
                {
                    RibbonLayout l = _ribbon.GetLayout();
                    layoutString = l.layoutString;
                    this.layoutReferencesCollection = l.layoutReferencesCollection;
                    this.isDirty = false;
                    return;
                }
                JanusLayoutMerger merger = new JanusLayoutMerger();
                RibbonLayout childFullLayout = _ribbon.GetLayout();
                merger.CreateIncrementalLayout(this, ParentLayout.FullLayout, childFullLayout);
                this.isDirty = false;
            }
        }

        /// <summary>
        /// The stream overload passes true to the writer and fills the stream, while the XmlWriter
        /// and string forms pass false and use ToString.
        /// </summary>
        public void Save(Stream stream)
        {
            PropertyValue layoutsGroup = new PropertyValue("JanusLayoutElementsGroup", this);
            layoutsGroup.LayoutType = "janus.layout.elements.group";
            JanusLayoutWriter xmlLayoutWriter = new JanusLayoutWriter(layoutsGroup, true);
            xmlLayoutWriter.FillStream(stream);
        }

        public void Save(XmlWriter xmlWriter)
        {
            PropertyValue layoutsGroup = new PropertyValue("JanusLayoutElementsGroup", this);
            layoutsGroup.LayoutType = "janus.layout.elements.group";
            JanusLayoutWriter xmlLayoutWriter = new JanusLayoutWriter(layoutsGroup, false);
            // WriteRaw inserts the generated text into the writer's output as is, without
            // escaping.
            xmlWriter.WriteRaw(xmlLayoutWriter.ToString());
        }

        public string GetXmlString()
        {
            PropertyValue layoutsGroup = new PropertyValue("JanusLayoutElementsGroup", this);
            layoutsGroup.LayoutType = "janus.layout.elements.group";
            JanusLayoutWriter xmlLayoutWriter = new JanusLayoutWriter(layoutsGroup, false);
            return xmlLayoutWriter.ToString();
        }

        /// <summary>
        /// The group entry is checked before deserializing, so a stream without it raises
        /// ArgumentException.
        /// </summary>
        private void LoadStream(Stream stream)
        {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue value = reader["JanusLayoutElementsGroup"];
            if (value == null)
            {
                throw new ArgumentException("Invalid xml stream");
            }
            reader.DeserializeObject("JanusLayoutElementsGroup", this);
        }

        /// <summary>
        /// Clones the current layout.
        /// </summary>
        public object Clone()
        {
            // Key, layout string, description and tag are copied, with the tag copied as the same
            // reference; references are added one by one into the new collection. Custom
            // properties, child layouts, the current flag and the parent collection are not
            // carried over.
            RibbonLayout newLayout = new RibbonLayout();
            newLayout.key = key;
            newLayout.layoutString = layoutString;
            foreach (JanusLayoutReference Reference in layoutReferencesCollection)
            {
                newLayout.LayoutReferences.Add(Reference);
            }
            newLayout.tag = tag;
            newLayout.description = description;
            return newLayout;
        }

        /// <summary>
        /// With includeChildren, every child is cloned recursively with its own children and added
        /// to the clone's ChildLayouts.
        /// </summary>
        public RibbonLayout CloneLayout(bool includeChildren)
        {
            RibbonLayout clone = (RibbonLayout)this.Clone();
            if (includeChildren)
            {
                foreach (RibbonLayout l in childLayouts)
                    clone.childLayouts.Add(l.CloneLayout(true));
            }
            return clone;
        }

        /// <summary>
        /// Compares the ribbon's live snapshot against this layout's full, merged form; the result
        /// is true when they differ.
        /// </summary>
        public bool IsDirty()
        {
            if (_ribbon != null)
            {
                if (isDirty)
                    return true;
                RibbonLayout focusedElementInfo = _ribbon.GetLayout();
                bool notIsDirty = !focusedElementInfo.Equals(FullLayout);
                return notIsDirty;
            }
            return false;
        }

        /// <summary>
        /// Only layout strings are compared, and any layout references on either side make the
        /// layouts unequal, so a layout with references always reports dirty. This overload takes a
        /// RibbonLayout, so object.Equals is not affected.
        /// </summary>
        private bool Equals(RibbonLayout l)
        {
            if (l.layoutString != layoutString)
                return false;
            if (l.LayoutReferences.Count > 0 || this.LayoutReferences.Count > 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region · IJanusXmlLayoutsSupport Members ·

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return key; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// Reads the values written by Serialize, each with a default for entries that are missing.
        /// References are cleared before reading and custom properties are cleared when absent.
        /// When no Tag entry exists, the current tag is kept.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
            layoutReferencesCollection.Clear();
            reader.DeserializeObject("JanusLayoutReferences", layoutReferencesCollection);
            isCurrent = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsCurrentLayout", typeof(bool), false);
            description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
            reader.DeserializeObject("RibbonLayouts", this.childLayouts);
            PropertyValue p = reader["CustomProperties"];
            if (p != null)
                p.DeserializeObject(customProperties);
            else
                customProperties.Clear();
            string tagv = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
            if (tagv != null)
            {
                string typename = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag.Type", typeof(string), null);
                if (typename == null)
                    tag = tagv;
                else
                {
                    try
                    {
                        // Any exception while resolving the type or converting the value leaves
                        // the tag as the raw string.
                        tag = PropertyValue.ConvertValue(tagv, Type.GetType(typename));
                    }
                    catch
                    {
                        tag = tagv;
                    }
                }

            }
            layoutString = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, "LayoutString", typeof(RawXML), new RawXML(""))).XML;
        }

        /// <summary>
        /// Only non-default values are written, matching the defaults Deserialize falls back to.
        /// Tag.Type is written only for tags that are not strings, so an int tag of 5 writes
        /// Tag.Type "System.Int32" and Tag 5, while a string tag comes back as a string. The layout
        /// string is wrapped in RawXML.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (key != "")
                writer.AddValue("Key", key);
            if (layoutReferencesCollection.Count > 0)
                writer.AddValue("JanusLayoutReferences", layoutReferencesCollection);
            if (description != "")
                writer.AddValue("Description", description);
            if (childLayouts.Count > 0)
                writer.AddValue("RibbonLayouts", childLayouts);
            if (layoutString != "")
                writer.AddValue("LayoutString", new RawXML(layoutString));
            if (isCurrent)
                writer.AddValue("IsCurrentLayout", isCurrent);
            if (customProperties.Count > 0)
                writer.AddValue("CustomProperties", customProperties);
            if (tag != null)
            {
                if (!(tag is string))
                    writer.AddValue("Tag.Type", tag.GetType().FullName);
                writer.AddValue("Tag", tag);
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        #endregion

        #region · IJanusLayout Members ·

        /// <summary>
        /// A detached layout gives "NoParentItem", a top-level layout in a collection gives "Item"
        /// plus its index (for example "Item0"), and a nested layout gives the bare index (for
        /// example "0").
        /// </summary>
        string IJanusLayout.DesignTimeName
        {
            get
            {
                if (ParentCollection == null)
                    return "NoParentItem";
                if (ParentLayout == null)
                    return "Item" + ParentCollection.IndexOf(this).ToString();
                return ParentCollection.IndexOf(this).ToString();
            }
        }

        /// <summary>
        /// For a nested layout this is the parent layout, for a top-level layout it is the owning
        /// ribbon, and for a detached layout it is null.
        /// </summary>
        object IJanusLayout.Owner
        {
            get
            {
                if (ParentLayout == null)
                {
                    if (ParentCollection == null)
                        return null;
                    return ParentCollection.Ribbon;
                }
                return ParentLayout;
            }
        }

        JanusLayoutReferenceCollection IJanusLayout.LayoutReferences
        {
            get { return LayoutReferences; }
        }

        string IJanusLayout.LayoutString
        {
            get
            {
                return LayoutString;
            }
            set
            {
                LayoutString = value;
            }
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Gets or sets a string that can be used to store an informational description in the layout.
        /// </summary>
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

        /// <summary>
        /// Gets the collection of layout references.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get
            {
                return this.layoutReferencesCollection;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RibbonLayoutCollection ChildLayouts
        {
            get
            {
                return childLayouts;
            }
        }
        #endregion

        #region · Files support ·
        /// <summary>
        /// For a nested layout whose string is empty or complete, the string is replaced by an
        /// incremental one relative to the parent's full layout, with this layout used as both
        /// target and source. Root layouts are left unchanged.
        /// </summary>
        internal void MakePersistentLayout()
        {
            if (ParentLayout != null)
            {
                if (layoutString == "" || !JanusLayoutMerger.IsIncrementalLayout(layoutString))
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this, ParentLayout.FullLayout, this);
                }
            }
        }

        /// <summary>
        /// Searches depth first, checking this layout before its children in order, and returns the
        /// first one whose isCurrent flag is set, or null.
        /// </summary>
        internal RibbonLayout GetCurrentLayout()
        {
            if (isCurrent)
                return this;
            foreach (RibbonLayout l in childLayouts)
            {
                RibbonLayout cl = l.GetCurrentLayout();
                if (cl != null)
                    return cl;
            }
            return null;
        }
        #endregion
  
        #region Stand alone properties

        /// <summary>
        /// An incremental layout is usable only if its parent chain leads to a complete layout; an
        /// incremental layout with no parent gives false.
        /// </summary>
        internal bool ValidForClone()
        {
            if (JanusLayoutMerger.IsIncrementalLayout(layoutString))
            {
                if (ParentLayout == null)
                    return false;
                return  ParentLayout.ValidForClone();
            }
            return true;
        }

        /// <summary>
        /// Gets a value indicating whether the layout is a stand alone one or not.
        /// </summary>
        [Browsable(false)]
        public bool StandAlone
        {
            // True when the string is empty or holds a complete layout.
            get
            {
                if (layoutString == "")
                    return true;
                if (JanusLayoutMerger.IsIncrementalLayout(layoutString))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Converts an incremental layout into a stand alone one.
        /// </summary>
        /// <returns>A stand alone copy of the current layout.</returns>
        public RibbonLayout ConvertToStandAlone()
        {
            // A stand-alone layout yields a clone without children. Otherwise the merged full
            // layout gets this layout's key, tag and description, with isCurrent cleared so the
            // copy is not marked current.
            if (StandAlone)
            {
                return this.CloneLayout(false);
            }
            RibbonLayout layout = this.FullLayout;
            layout.isCurrent  = false;
            layout.key = key;
            layout.tag = tag;
            layout.description  = description;
            return layout;
        }
        #endregion
    }
}
