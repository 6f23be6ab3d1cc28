/*
 * Keeps a tree of named command-bar layouts. Each UICommandBarsLayout holds layout XML plus a key,
 * a description, a tag, custom properties and layout references, and owns a
 * UICommandBarsLayoutCollection of children. Each collection points either to its parent layout or
 * to the UICommandManager, so any layout can walk up to its owner. Inserting a layout into a
 * collection links it and turns a child's XML into a diff against its parent's merged result;
 * GetEffectiveLayout rebuilds the full layout by merging down from the root. Serialize and
 * Deserialize on both types move the whole tree to and from XML through JanusLayoutWriter and
 * JanusLayoutReader.
 */
namespace Janus.Windows.UI.CommandBars {
    using System;
    using System.Collections;
    using Janus.Windows.Common.Layouts;

    using System.ComponentModel;
    using System.IO;
    using Janus.Windows.Common;
    using Janus.Windows.UI.Design;
    using System.Drawing.Design;
    using System.Xml;
    using System.Globalization;


    /// <summary>
    /// One node of the layout tree. A root node's LayoutString is a complete layout; a child node's
    /// is a diff that only JanusLayoutMerger can turn back into a full layout.
    /// </summary>
    [TypeConverter(typeof(UICommandBarsLayoutConverter))]
    
    public class UICommandBarsLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport {
        private string key = global::b.a("");
        private UICommandManager manager;
        private Janus.Windows.Common.JanusCustomPropertyCollection customProperties;
        private string xmlLayout= global::b.a("");
        private object layoutTag = null;
        private UICommandBarsLayoutCollection parentCollection;
        private string description = global::b.a("");
        private Janus.Windows.Common.Layouts.JanusLayoutReferenceCollection layoutReferences;
        /// <summary>
        /// Used only while the layout has no owning manager; inside a collection the
        /// IsCurrentLayout property asks the owner instead. Serialize writes this field, not the
        /// property.
        /// </summary>
        internal bool isCurrentLayout = false;
        /// <summary>
        /// When set, IsDirty reports a change without comparing anything; Update clears it.
        /// </summary>
        private bool globalRecreate = false;
        private UICommandBarsLayoutCollection childLayouts;
        
        public static UICommandBarsLayout FromStream(Stream stream) {
            UICommandBarsLayout layout = new UICommandBarsLayout();
            layout.Load(stream);
            return layout;
        }

        /// <summary>
        /// Looks up the root entry under the same name that Save writes. A string without that
        /// entry throws ArgumentException before any field is set.
        /// </summary>
        public static UICommandBarsLayout FromXMLString(string xmlString) {
            UICommandBarsLayout layout = new UICommandBarsLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
            PropertyValue root = reader[global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ")];
            if (root == null)
                throw new ArgumentException(global::b.a("ᒲᓗᓟᓊᓕᓒᓍᒉᓡᓖᓕᒉᓜᓝᓛᓒᓗᓐ"));
            root.DeserializeObject(layout);
            return layout;
        }

        /// <summary>
        /// Loads the whole document into memory first, so the reader is consumed. The root is then
        /// found the same way as in FromXMLString.
        /// </summary>
        public static UICommandBarsLayout FromXMLReader(XmlReader xmlReader) {
            UICommandBarsLayout layout = new UICommandBarsLayout();
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            JanusLayoutReader reader = JanusLayoutReader.FromParentNode(doc);
            PropertyValue root = reader[global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ")];
            if (root == null)
                throw new ArgumentException(global::b.a("ᒲᓗᓟᓊᓕᓒᓍᒉᓡᓖᓕ"));
            root.DeserializeObject(layout);
            return layout;
        }

        /// <summary>
        /// The child collection is built with this layout as its parent, so layouts added to it get
        /// this instance as their ParentLayout.
        /// </summary>
        public UICommandBarsLayout() {
            this.childLayouts = new UICommandBarsLayoutCollection(this);
            this.layoutReferences = new JanusLayoutReferenceCollection();
            this.customProperties = new JanusCustomPropertyCollection();
        }
        
        internal UICommandManager Manager {
            get { 
                return this.manager; 
            }
            // Attaching a manager marks the layout current, and detaching clears the flag.
            // Assigning the manager it already has leaves the flag as it is.
            set {
                if (this.manager != value) {
                    if (value == null) {
                        this.isCurrentLayout = false;
                    }
                    this.manager = value;
                    if (this.manager != null) {
                        this.isCurrentLayout = true;
                    }
                }
            }
        }

        [DefaultValue(""), Description("Represents the key used to identify the layout in a collection")]
        public string Key {
            get {
                return this.key;
            }
            // Uniqueness among siblings is checked without regard to case. Renaming "Main" to
            // "MAIN" passes, because it only compares against itself. Renaming it to "Other"
            // throws if a sibling is keyed "other". A detached layout accepts any key.
            set {
                if (this.key != value) {
                    if (this.parentCollection != null && string.Compare(this.key, value, true, CultureInfo.InvariantCulture) != 0 &&
                        this.parentCollection.Contains(value)) {
                        throw new InvalidOperationException(global::b.a("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓊᓗᓘᓝᓑᓎᓛᒉᓘᓋᓓᓎᓌᓝᒉᓒᓗᒉᓝᓑᓎᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓠᓒᓝᓑᒉᓝᓑᓒᓜᒉᓔᓎᓢᒗ"));
                    }
                    this.key = value;
                }
            }
        }

        [DefaultValue(null)]
        [Editor(typeof(ObjectTypeEditor), typeof(UITypeEditor))]
        public object Tag {
            get {
                return this.layoutTag;
            }
            set {
                this.layoutTag = value;
            }
        }
        
        public JanusCustomPropertyCollection CustomProperties {
            get {
                return this.customProperties;
            }
        }

        [DefaultValue("")]
        [Browsable(false)]
        [Localizable(true)]
        public string LayoutString {
            get {
                return this.xmlLayout;
            }
            set {
                this.xmlLayout = value;
            }
        }

        [DefaultValue(false)]
        public bool IsCurrentLayout {
            get {
                // Inside a collection the owning manager decides, by reference equality with its
                // CurrentLayout. The stored flag is only the fallback for a detached layout.
                if (this.CommandBarsLayoutOwner != null) {
                    return (this.CommandBarsLayoutOwner.CurrentLayout == this);
                }
                return this.isCurrentLayout;
            }
            set {
                // Inside a collection, setting true makes this the owner's current layout, and
                // setting false clears the owner's current layout, whichever layout that was. A
                // detached layout only records the flag.
                if (this.parentCollection != null) {
                    if (value) {
                        this.parentCollection.GetOwner().CurrentLayout = this;
                    }
                    else {
                        this.parentCollection.GetOwner().CurrentLayout = null;
                    }
                } else {
                    this.isCurrentLayout = value;
                }
            }
        }

        /// <summary>
        /// A root returns itself, not a copy. A child first builds its parent's effective layout
        /// recursively, then merges its own diff onto that in a fresh instance. For root A → B → C,
        /// C's result is merge(merge(A, B), C). Callers must not attach the returned object
        /// anywhere.
        /// </summary>
        internal UICommandBarsLayout GetEffectiveLayout() {
            if (this.ParentLayout == null)
                return this;
            JanusLayoutMerger merger = new JanusLayoutMerger();
            UICommandBarsLayout parentLayout = this.ParentLayout.GetEffectiveLayout();
            UICommandBarsLayout effectiveLayout = new UICommandBarsLayout();
            merger.MergeLayouts(effectiveLayout, parentLayout, this);
            return effectiveLayout;
        }
        
        /// <summary>
        /// gets the dynamics Commandbars manager owner
        /// </summary>
        internal UICommandManager CommandBarsLayoutOwner {
            get {
                if (this.parentCollection != null)
                    return this.parentCollection.GetOwner();
                return null;
            }
        }


        [Browsable(false)]
        public UICommandBarsLayout ParentLayout {
            get {
                // A layout in the manager's root collection finds a null Parent there, so it
                // counts as a root.
                if (this.parentCollection != null)
                    return this.parentCollection.Parent;
                return null;
            }
        }

        internal UICommandBarsLayoutCollection GetParentCollection() {
            return this.parentCollection;
        }

        /// <summary>
        /// The name the designer gives the layout: its place in its collection, or TopLevelLayout
        /// for a layout in no collection.
        /// </summary>
        string IJanusLayout.DesignTimeName {
            get {
                if (this.parentCollection == null)
                    return "TopLevelLayout";
                if (this.ParentLayout == null)
                    return "Layout" + this.parentCollection.IndexOf(this).ToString();
                return this.parentCollection.IndexOf(this).ToString();
            }
        }

        /// <summary>
        /// Called only by the collection's insert, remove and clear hooks, which keep this pointer
        /// in step with real membership.
        /// </summary>
        internal void SetParentCollection(UICommandBarsLayoutCollection value) {
            this.parentCollection = value;
        }

        /// <summary>
        /// Captures the manager's live layout into this object. A root stores it whole. A child
        /// stores it, then rewrites it as a diff against the parent's effective layout, so the tree
        /// keeps only the differences. Without a manager nothing happens.
        /// </summary>
        public void Update() {
            if (this.manager != null) {
                if (this.ParentLayout == null) {
                    UICommandBarsLayout managerLayout = this.manager.GetLayout();
                    this.xmlLayout = managerLayout.xmlLayout;
                    this.layoutReferences = managerLayout.layoutReferences;
                    this.globalRecreate = false;
                } else {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    UICommandBarsLayout managerLayout = this.manager.GetLayout();
                    this.xmlLayout = managerLayout.xmlLayout;
                    this.layoutReferences = managerLayout.layoutReferences;

                    // The parent's effective layout must be rebuilt here so the diff is taken
                    // against what the parent really shows, including its own ancestors' settings.
                    merger.CreateIncrementalLayout(this, this.ParentLayout.GetEffectiveLayout(), managerLayout);
                    this.globalRecreate = false;
                }
            }
        }

        public void Save(Stream stream) {
            PropertyValue root = new PropertyValue(global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ"), this);
            root.LayoutType = global::b.a("ᒳᓊᓗᓞᓜᒗᓀᓒᓗᓍᓘᓠᓜᒗᒾᒲᒗᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒗᒾᒲᒬᓘᓖᓖᓊᓗᓍᒶᓊᓗᓊᓐᓎᓛ");
            JanusLayoutWriter writer = new JanusLayoutWriter(root, true);
            writer.FillStream(stream);
        }

        /// <summary>
        /// WriteRaw puts the text into the caller's writer without escaping it, so it lands as
        /// markup inside whatever element the writer has open.
        /// </summary>
        public void Save(XmlWriter xmlWriter) {
            PropertyValue root = new PropertyValue(global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ"), this);
            root.LayoutType = global::b.a("ᒳᓊᓗᓞᓜᒗᓀᓒᓗᓍᓘᓠᓜᒗᒾᒲᒗᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒗᒾᒲᒬᓘᓖᓖᓊᓗᓍᒶᓊᓗᓊᓐᓎᓛ");
            JanusLayoutWriter writer = new JanusLayoutWriter(root, false);
            xmlWriter.WriteRaw(writer.ToString());
        }

        public string GetXmlString() {
            PropertyValue root = new PropertyValue(global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ"), this);
            root.LayoutType = global::b.a("ᒳᓊᓗᓞᓜᒗᓀᓒᓗᓍᓘᓠᓜᒗᒾᒲᒗᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒗᒾᒲᒬᓘᓖᓖᓊᓗᓍᒶᓊᓗᓊᓐᓎᓛ");
            JanusLayoutWriter writer = new JanusLayoutWriter(root, false);
            return writer.ToString();
        }

        /// <summary>
        /// Reached only through FromStream on a fresh instance. The root entry is checked before
        /// deserializing, so an unrecognised stream throws ArgumentException instead of leaving a
        /// half-filled layout.
        /// </summary>
        private void Load(Stream stream) {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue root = reader[global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ")];
            if (root == null)
                throw new ArgumentException(global::b.a("ᒼᓝᓛᓎᓊᓖᒉᓏᓘᓛᓖᓊᓝᒉᓒᓜᒉᓗᓘᓝᒉᓛᓎᓌᓘᓐᓗᓒᓣᓊᓋᓕᓎ"));
            reader.DeserializeObject(global::b.a("ᒾᒲᒬᓘᓖᓖᓊᓗᓍᒫᓊᓛᓜᒵᓊᓢᓘᓞᓝ"), this);
        }

        /// <summary>
        /// Copies the key, XML, description and tag. It adds the same JanusLayoutReference objects
        /// to the clone's own collection and shares the tag object. Custom properties, children and
        /// the parent link are not copied, so the clone starts detached and its key passes any
        /// collection check on insert.
        /// </summary>
        public object Clone() {
            UICommandBarsLayout newLayout = new UICommandBarsLayout();
            newLayout.key = this.key;
            newLayout.xmlLayout = this.xmlLayout;
            foreach (JanusLayoutReference item in this.layoutReferences)
                newLayout.LayoutReferences.Add(item);
            newLayout.layoutTag = this.layoutTag;
            newLayout.description = this.description;
            return newLayout;
        }
		
        /// <summary>
        /// Children are cloned depth-first. Each clone is added to the copy's ChildLayouts, which
        /// runs UpdateIncremental against the copied parent.
        /// </summary>
        public UICommandBarsLayout CloneLayout(bool includeChildren) {
            UICommandBarsLayout clone = (UICommandBarsLayout)this.Clone();
            if (includeChildren) {
                foreach (UICommandBarsLayout child in this.childLayouts) {
                    clone.ChildLayouts.Add(child.CloneLayout(true));
                }
            }
            return clone;
        }

        /// <summary>
        /// Compares the manager's live layout with this layout's merged result, so a child counts
        /// as dirty only when the screen differs from parent plus diff. A layout without a manager
        /// is never dirty.
        /// </summary>
        public bool IsDirty() {
            if (this.manager != null) {
                if (globalRecreate) return true;
                UICommandBarsLayout managerLayout = this.manager.GetLayout();
                bool isDirty = (managerLayout.IsEqualTo(this.GetEffectiveLayout()) == false);
                return isDirty;
            }
            return false;
        }

        private bool IsEqualTo(UICommandBarsLayout layout) {
            if (layout.xmlLayout != this.xmlLayout) return false;
            // Any layout reference on either side makes the two layouts unequal, so only the XML
            // strings are really compared.
            if (layout.LayoutReferences.Count > 0 || this.LayoutReferences.Count > 0) return false;
            return true;
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier {
            get { return this.key; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get { return false; }
        }

        #endregion

        /// <summary>
        /// Every field is reset from the reader, and missing entries fall back to the defaults
        /// given here. That is why Serialize can skip values equal to those defaults.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
            this.key =
                (string)JanusLayoutReader.GetPropertyValue(reader, global::b.a("ᒴᓎᓢ"), typeof(string),
                global::b.a(""));
            // Cleared first so that loading into a reused layout does not keep references from
            // before.
            this.layoutReferences.Clear();
            reader.DeserializeObject(global::b.a("ᒵᓊᓢᓘᓞᓝᒻᓎᓏᓎᓛᓎᓗᓌᓎᓜ"), this.layoutReferences);
            
            this.isCurrentLayout =
                (bool)JanusLayoutReader.GetPropertyValue(reader, global::b.a("ᒲᓜᒬᓞᓛᓛᓎᓗᓝᒵᓊᓢᓘᓞᓝ"), typeof(bool), false);

            this.description =
                (string)JanusLayoutReader.GetPropertyValue(reader, global::b.a("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"), typeof(string), global::b.a(""));

            // now the child layouts
            reader.DeserializeObject(global::b.a("ᒬᓑᓒᓕᓍᒵᓊᓢᓘᓞᓝ"), childLayouts);

            // read the custom properties
            PropertyValue info = reader[global::b.a("ᒬᓞᓜᓝᓘᓖᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ")];
            // With no custom-properties entry the collection is emptied, so loaded data fully
            // replaces the old values.
            if (info != null)
                info.DeserializeObject(customProperties);
            else
                customProperties.Clear();

            string tagValue = (string)JanusLayoutReader.GetPropertyValue(reader, global::b.a("ᒽᓊᓐ"), typeof(string),
                null);
            if (tagValue != null) {
                // Serialize writes a type name only for non-string tags. If that name is present,
                // the text is converted back with Type.GetType. If the conversion throws, the raw
                // string is kept, so a tag whose type cannot be resolved still loads.
                string asm = (string)JanusLayoutReader.GetPropertyValue(reader, 
                    global::b.a("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"), typeof(string),null);
                if (asm == null)
                    this.layoutTag = tagValue;
                else {
                    try {
                        this.layoutTag = PropertyValue.ConvertValue(tagValue, Type.GetType(asm));
                    } catch {
                        this.layoutTag = tagValue;
                    }

                }
            }
            // Stored as RawXML, so the layout markup is embedded as XML rather than escaped text.
            // The fallback RawXML supplies the value when the entry is missing.
            this.xmlLayout = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, global::b.a("ᒵᓊᓢᓘᓞᓝᒼᓝᓛᓒᓗᓐ"),
                typeof(RawXML), new RawXML(global::b.a("")))).XML;
            
        }

        /// <summary>
        /// Writes only non-default values. Deserialize restores the defaults for anything left out,
        /// so output stays small and still round-trips.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
            if (this.key != global::b.a(""))
                writer.AddValue(global::b.a("ᒴᓎᓢ"), this.key);
            if (layoutReferences.Count > 0)
                writer.AddValue(global::b.a("ᒵᓊᓢᓘᓞᓝᒻᓎᓏᓎᓛᓎᓗᓌᓎᓜ"), this.layoutReferences);
            
            if (this.description != global::b.a(""))
                writer.AddValue(global::b.a("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"), this.description);

            if (this.childLayouts.Count > 0)
                writer.AddValue(global::b.a("ᒬᓑᓒᓕᓍᒵᓊᓢᓘᓞᓝ"), childLayouts);

            if (this.xmlLayout != global::b.a(""))
                writer.AddValue(global::b.a("ᒵᓊᓢᓘᓞᓝᒼᓝᓛᓒᓗᓐ"), new RawXML(this.xmlLayout));

            if (isCurrentLayout)
                writer.AddValue(global::b.a("ᒲᓜᒬᓞᓛᓛᓎᓗᓝᒵᓊᓢᓘᓞᓝ"), this.isCurrentLayout);

            if (customProperties.Count > 0)
                writer.AddValue(global::b.a("ᒬᓞᓜᓝᓘᓖᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜ"), customProperties);

            // For a non-string tag the type's FullName is written before the value, so Deserialize
            // can convert it back. String tags are written alone and come back as strings.
            if (layoutTag != null) {
                if (!(layoutTag is string)) {
                    writer.AddValue(global::b.a("ᒽᓊᓐᒽᓢᓙᓎᒷᓊᓖᓎ"),
                        this.layoutTag.GetType().FullName);
                }
                writer.AddValue(global::b.a("ᒽᓊᓐ"), this.layoutTag);
            }
        }

        /// <summary>
        /// Gets or sets a string that can be used to store an informational description
        /// in the layout.
        /// </summary>
        [DefaultValue("")]
        [Description("Represents a string that can be used to store an informational description in the layout.")]
        public string Description {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets a collection that contains the layout references of this layout.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public JanusLayoutReferenceCollection LayoutReferences {
            get { return this.layoutReferences; }
        }

        
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UICommandBarsLayoutCollection ChildLayouts {
            get { return this.childLayouts; }
        }
		
        /// <summary>
        /// Run after this layout joins a collection. A child whose XML is empty or still complete
        /// is rewritten as a diff against its parent's effective layout, with this layout as both
        /// the target and the source. XML that is already incremental is left as it is, so loaded
        /// children are not converted twice.
        /// </summary>
        internal void UpdateIncremental() {
            if (this.ParentLayout != null) {
                if (this.xmlLayout == global::b.a("") ||
                    JanusLayoutMerger.IsIncrementalLayout(xmlLayout) == false) {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this, this.ParentLayout.GetEffectiveLayout(), this);
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that reads only the stored flag, not the owner. It returns
        /// the first flagged layout met, starting with itself, or null.
        /// </summary>
        internal UICommandBarsLayout HasCurrentChildLayout() {
            if (this.isCurrentLayout) return this;
            foreach (UICommandBarsLayout item in this.childLayouts) {
                UICommandBarsLayout currentLayout = item.HasCurrentChildLayout();
                if (currentLayout != null) return currentLayout;
            }
            return null;
        }

        /// <summary>
        /// Walks up while the XML is incremental. A diff is complete only if some ancestor holds a
        /// full layout; a diff with no parent returns false.
        /// </summary>
        internal bool IsCompleteLayout() {
            if (JanusLayoutMerger.IsIncrementalLayout(xmlLayout)) {
                if (this.ParentLayout == null)
                    return false;
                else {
                    return this.ParentLayout.IsCompleteLayout();
                }
            } else
                return true;

        }

        /// <summary>
        /// Empty XML counts as stand-alone, as does any XML the merger does not mark as
        /// incremental.
        /// </summary>
        [Browsable(false)]
        public bool StandAlone {
            get {
                if (xmlLayout != global::b.a("") && JanusLayoutMerger.IsIncrementalLayout(xmlLayout)) {
                    return false;
                } else
                    return true;
            }
        }

        /// <summary>
        /// A stand-alone layout is cloned without children. A diff is flattened through
        /// GetEffectiveLayout into a new full layout that takes this layout's key, tag and
        /// description and is not current. In both cases the result is detached and can go into a
        /// root collection.
        /// </summary>
        public UICommandBarsLayout ConvertToStandAlone() {
            if (this.StandAlone)
                return this.CloneLayout(false);
            else {
                UICommandBarsLayout standAlone = this.GetEffectiveLayout();
                standAlone.isCurrentLayout = false;
                standAlone.key = this.key;
                standAlone.layoutTag = this.layoutTag;
                standAlone.description = this.description;
                return standAlone;
            }
        }

        #region IJanusLayout Members

        /// <summary>
        /// Resolved through the parent chain, so a detached layout has no owner.
        /// </summary>
        object IJanusLayout.Owner {
            get { return this.CommandBarsLayoutOwner; }
        }

        #endregion
    }


    /// <summary>
    /// Holds either a manager's root layouts or one layout's children. The constructor used decides
    /// which: only root collections have CommandManager, and only child collections have Parent.
    /// Insert and remove hooks keep each member's back pointer correct.
    /// </summary>
    public class UICommandBarsLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport {
        internal UICommandManager manager;
        private UICommandBarsLayout parent = null;

        internal UICommandBarsLayoutCollection(UICommandManager manager) {
            this.manager = manager;
        }

        internal UICommandBarsLayoutCollection(UICommandBarsLayout parentLayout) {
            this.parent = parentLayout;
        }


        internal UICommandBarsLayout Parent {
            get { return this.parent; }
        }

        public UICommandManager CommandManager {
            get { return this.manager; }
        }

        /// <summary>
        /// A child collection asks its parent layout, which asks its own collection, until a root
        /// collection returns its manager. A detached tree yields null.
        /// </summary>
        internal UICommandManager GetOwner() {
            if (parent == null) return manager;

            return parent.CommandBarsLayoutOwner;
        }

        public void Add(UICommandBarsLayout layout) {
            this.List.Add(layout);
        }
        
        public void AddRange(UICommandBarsLayout[] layouts) {
            foreach (UICommandBarsLayout layout in layouts) {
                this.Add(layout);
            }
        }

        #region CollectionBase Overrides

        /// <summary>
        /// Rejects null, anything whose type is not exactly UICommandBarsLayout (subclasses too),
        /// and a layout already in some collection. A root collection also rejects diff layouts,
        /// which could not be rebuilt without a parent.
        /// </summary>
        protected override void OnInsert(int index, object value) {
            if (value == null) throw new ArgumentNullException();
            if (value.GetType() != typeof(UICommandBarsLayout))
                throw new InvalidCastException();
            UICommandBarsLayout layout = (UICommandBarsLayout)value;
            if (layout.GetParentCollection() != null) throw new InvalidOperationException();
            if (parent == null && layout.StandAlone == false)
                throw new InvalidOperationException(global::b.a("ᒸᓗᓕᓢᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓊᓍᓍᓎᓍᒉᓝᓘᒉᓝᓑᓎᒉᓛᓘᓘᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓕᓊᓢᓘᓞᓝᓜᒗ"));
        }

        /// <summary>
        /// The parent pointer must be set before UpdateIncremental, because that method finds the
        /// parent through it. In the other order, a child would never be converted to a diff.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {
            UICommandBarsLayout layout = (UICommandBarsLayout)value;
            layout.SetParentCollection(this);
            layout.UpdateIncremental();
        }

        public void Remove(UICommandBarsLayout layout) {
            this.List.Remove(layout);
        }

        /// <summary>
        /// If the removed layout was the manager's current one, the current layout is cleared
        /// first, while GetOwner can still reach the manager. The layout is then detached so it can
        /// be inserted elsewhere.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value) {
            UICommandManager currentManager = this.GetOwner();
            if (currentManager != null && currentManager.CurrentLayout ==
                (UICommandBarsLayout)value) 
                    currentManager.CurrentLayout = null;
            ((UICommandBarsLayout)value).SetParentCollection(null);
        }

        /// <summary>
        /// CollectionBase calls this before emptying the list, so each member is still reachable
        /// here to be detached. The manager's CurrentLayout is not touched here.
        /// </summary>
        protected override void OnClear() {
            foreach (UICommandBarsLayout layout in this) {
                layout.SetParentCollection(null);
            }
        }

        #endregion

        public int IndexOf(UICommandBarsLayout layout) {
            return this.List.IndexOf(layout);
        }

        public UICommandBarsLayout this[int index] {
            get {
                return (UICommandBarsLayout)this.List[index];
            }
        }

        /// <summary>
        /// Returns the first layout whose key matches without regard to case. An unknown key throws
        /// ArgumentOutOfRangeException instead of returning null; use Contains(string) to test
        /// first.
        /// </summary>
        public UICommandBarsLayout this[string key] {
            get {
                CultureInfo ci = CultureInfo.InvariantCulture;
                foreach (UICommandBarsLayout layout in this) {
                    if (string.Compare(layout.Key, key, true, ci) == 0)
                        return layout;
                }
                throw new ArgumentOutOfRangeException();
            }
        }
        
        public bool Contains(UICommandBarsLayout layout) {
            return this.List.Contains(layout);
        }

        /// <summary>
        /// Uses the same case-insensitive rule as the key indexer and the Key setter, so a key
        /// accepted by Key never collides here.
        /// </summary>
        public bool Contains(string layoutKey) {
            CultureInfo ci = CultureInfo.InvariantCulture;
            foreach (UICommandBarsLayout layout in this) {
                if (string.Compare(layout.Key, layoutKey, true, ci) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Searches every member's subtree in order and returns the first layout found with its
        /// stored current flag set.
        /// </summary>
        internal UICommandBarsLayout HasCurrentChildLayout() {
            foreach (UICommandBarsLayout layout in this) {
                UICommandBarsLayout current = layout.HasCurrentChildLayout();
                if (current != null)
                    return current;
            }
            return null;
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier {
            get { return null; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return global::b.a("ᒵᓊᓢᓘᓞᓝ"); }
        }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get { return true; }
        }

        /// <summary>
        /// Reads numbered entries starting at 0 and stops at the first missing number. With entries
        /// 0, 1 and 3, only two layouts are loaded. Each layout is fully deserialized before Add,
        /// so insert checks see its final XML.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info) {
            this.Clear();
            int ind = 0;
            PropertyValue subInfo = info[global::b.a("ᒵᓊᓢᓘᓞᓝ") + ind];
            while (subInfo != null) {
                UICommandBarsLayout layout = new UICommandBarsLayout();
                subInfo.DeserializeObject(layout);
                this.Add(layout);
                ind++;
                subInfo = info[global::b.a("ᒵᓊᓢᓘᓞᓝ") + ind];
            }

            // Only a root collection has a CommandManager, so flags read inside child collections
            // are not applied here. If several root layouts are flagged, the last one becomes
            // current.
            foreach (UICommandBarsLayout layout in this) {
                if (layout.isCurrentLayout) {
                    if (this.CommandManager != null) {
                        this.CommandManager.CurrentLayout = layout;
                    }
                }
            }
        }

        /// <summary>
        /// Numbers entries consecutively from 0, which matches the reader's stop-at-first-gap loop.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info) {
            int ind = 0;
            foreach (UICommandBarsLayout layout in this) {
                info.AddValue(global::b.a("ᒵᓊᓢᓘᓞᓝ") + ind, layout);
                ind++;
            }
        }

        #endregion
    }
}
