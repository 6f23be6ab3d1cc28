/*
 * UITabLayout holds one named tab-control layout as a raw XML string. UITabLayoutCollection owns a
 * list of these layouts and belongs either to a UITab or to a parent layout, so the two classes
 * build a tree of layouts. A child layout keeps only its differences from its parents.
 * GetChildMergedParentLayout rebuilds the full settings by merging down the chain from the root.
 * Adding a layout to a collection sets its Parent first and then calls Attach, which turns a
 * child's full layout into an incremental one. Both classes serialize through
 * IJanusXmlLayoutsSupport: they write only values that are set, and they read missing values back
 * as their defaults.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI.Design;
namespace Janus.Windows.UI.Tab
{
    #region UITabLayout
    /// <summary>
    /// Provides a description of a Janus UITab object layout.
    /// </summary>
    [TypeConverter(typeof(UITabLayoutConverter))]
    public class UITabLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport
    {
        #region Private members

        String key = "";
        UITab tabControl;
        private object tag = null;
        JanusCustomPropertyCollection customProperties = null;
        /// <summary>
        /// Raw XML of the control settings; for a child layout this may be an incremental layout
        /// that only has meaning when merged with its parents.
        /// </summary>
        String layout = "";
        /// <summary>
        /// Used as the current-layout flag when no control can be reached; it is internal so the
        /// collection can read it after deserializing and make the flagged layout current.
        /// </summary>
        internal bool isCurrentLayout = false;
        UITabLayoutCollection childLayouts;
        String description = "";
        /// <summary>
        /// Set by the owning collection on insert and cleared on removal or clear; while it is null
        /// the layout is detached and has no ParentLayout or control.
        /// </summary>
        UITabLayoutCollection parentCollection;
        /// <summary>
        /// While set, IsDirty reports true without comparing; Update clears it.
        /// </summary>
        private bool dirty = false;
        JanusLayoutReferenceCollection layoutReferences;
        #endregion

        #region From Factory methods
        /// <summary>
        /// Any reader error surfaces here, including the ArgumentException that Load throws when
        /// the stream has no element named after the type.
        /// </summary>
        public static UITabLayout FromStream(Stream stream)
        {
            UITabLayout layout = new UITabLayout();
            layout.Load(stream);
            return layout;
        }
        /// <summary>
        /// Children read into ChildLayouts are added to this layout's collection, so Attach
        /// converts their layouts to incremental ones during deserialization.
        /// </summary>
        public static UITabLayout FromXMLString(string xmlString)
        {
            UITabLayout layout = new UITabLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
            PropertyValue propertyValue = reader[layout.GetType().Name];
            if (propertyValue == null)
                throw new ArgumentException("Layout attribute not found");
            propertyValue.DeserializeObject(layout);
            return layout;
        }
        public static UITabLayout FromXMLReader(XmlReader xmlReader)
        {
            UITabLayout layout = new UITabLayout();
            // The whole reader content is loaded into a document first, because JanusLayoutReader
            // reads from a parent node rather than from the XmlReader itself.
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlReader);
            JanusLayoutReader reader = JanusLayoutReader.FromParentNode(doc);
            PropertyValue propertyValue = reader[layout.GetType().Name];
            if (propertyValue == null)
                throw new ArgumentException("Layout attribute not found");
            propertyValue.DeserializeObject(layout);
            return layout;
        }
        #endregion
        #region Constructors
        public UITabLayout()
        {
            // The child collection is built with this layout as its parent layout, which is how
            // each child later finds its ParentLayout and, by climbing up, the control.
            childLayouts = new UITabLayoutCollection(this);
            layoutReferences = new JanusLayoutReferenceCollection();
            customProperties = new JanusCustomPropertyCollection();
        }
        #endregion
        #region Internal members

        internal UITab TabControl
        {
            get
            {
                return tabControl;
            }

            set
            {
                // The current flag follows the control assignment: it becomes true when a control
                // is set and false when the control is cleared.
                if (tabControl != value)
                {
                    if (value == null)
                        isCurrentLayout = false;
                    tabControl = value;
                    if (tabControl != null)
                        isCurrentLayout = true;
                    else
                        isCurrentLayout = false;
                }
            }
        }
        #endregion

        #region Public members

        [DefaultValue("")]
        [Description("Represents the key used to identify the layout in a collection")]
        public String Key
        {
            get { return key; }
            set
            {
                // The != test is ordinal, while the duplicate test is case-insensitive and
                // invariant; the duplicate test is skipped when only the case changes, since
                // Contains would otherwise find this layout itself. Example: "Main" to "MAIN" is
                // allowed, but "Main" to "Other" throws if a sibling is keyed "other".
                if (key != value)
                {
                    if (parentCollection != null && String.Compare(key, value, true, System.Globalization.CultureInfo.InvariantCulture)!=0 &&
                        parentCollection.Contains(value))
                        throw new InvalidOperationException("A layout with the same key already exists on this collection");
                    key = value;
                }
            }
        }
        [DefaultValue(null)]
        [EditorAttribute(typeof(ObjectTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public JanusCustomPropertyCollection CustomProperties
        {
            get { return customProperties; }
        }

        [DefaultValue("")]
        [Browsable(false)]
        [Localizable(true)]
        public String LayoutString
        {
            get { return layout; }
            set { layout = value; }
        }

        [DefaultValue(false)]
        public bool IsCurrentLayout
        {
            get
            {
                // When a control is reachable, the answer is whether that control's CurrentLayout
                // is this very instance, and the stored flag is ignored.
                if (GetControl() != null)
                {
                    if (GetControl().CurrentLayout == this)
                        return true;
                    else
                        return false;
                }
                else
                    return isCurrentLayout;
            }

            set
            {
                // A layout that reaches a control changes the current layout on that control;
                // otherwise it only stores the flag.
                if (GetControl() != null)
                {
                    if (value)
                        GetControl().CurrentLayout = this;
                    else if (GetControl().CurrentLayout == this)
                        GetControl().CurrentLayout = null;
                }
                else
                    isCurrentLayout = value;
            }
        }

        /// <summary>
        /// Recursive: the root returns itself (not a copy), and every level below merges its
        /// parent's merged result with its own incremental layout into a new instance. Example: for
        /// C under B under A, A yields A, B yields merge(A, B), and C yields merge(merge(A, B), C).
        /// </summary>
        internal UITabLayout GetChildMergedParentLayout()
        {
            if (ParentLayout == null)
                return this;
            JanusLayoutMerger merger = new JanusLayoutMerger();
            UITabLayout parentTableLayout = ParentLayout.GetChildMergedParentLayout();
            UITabLayout layout = new UITabLayout();
            // The merged result is read from the new, empty layout passed as the first argument.
            merger.MergeLayouts(layout, parentTableLayout, this);
            return layout;
        }

        internal UITab GetControl()
        {
            // ParentCurrent climbs up through parent layouts to the top-level collection, so every
            // layout in the tree reports the same control.
            if (parentCollection != null)
                return parentCollection.ParentCurrent;
            return null;
        }

        [Browsable(false)]
        public UITabLayout ParentLayout
        {
            get
            {
                if (parentCollection != null)
                    return parentCollection.ParentLayout;
                else
                    return null;
            }
        }
        internal UITabLayoutCollection Parent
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

        public void Update()
        {
            // Only the tabControl field is checked here, not GetControl, so a layout that is in a
            // collection but has no control assigned does nothing.
            if (tabControl != null)
            {
                UITabLayout layout;
                if (ParentLayout == null)
                {
                    // A root layout takes the control's full settings, and it shares the
                    // references collection instance of the snapshot returned by the control.
                    layout = tabControl.GetLayout();
                    this.layout = layout.layout;
                    this.layoutReferences = layout.layoutReferences;
                    dirty = false;
                }
                else
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    UITabLayout addTableLayout = tabControl.GetLayout();
                    // A child layout is rewritten to hold only the differences between the
                    // control's current settings and the merged layouts of its parents.
                    merger.CreateIncrementalLayout(this
                        , ParentLayout.GetChildMergedParentLayout(), addTableLayout);
                    dirty = false;
                }
            }
        }

        public void Save(Stream stream)
        {
            PropertyValue pv = new PropertyValue(this.GetType().Name, this);
            // The LayoutType tag marks the saved value as a UITabLayout property bag.
            pv.LayoutType = "PropertyBag.UITabLayout";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, true);
            writer.FillStream(stream);
        }
        public void Save(XmlWriter xmlWriter)
        {
            PropertyValue pv = new PropertyValue(this.GetType().Name, this);
            pv.LayoutType = "PropertyBag.UITabLayout";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, false);
            // WriteRaw writes the text as it is, without escaping, so the generated XML goes into
            // the target writer unchanged.
            xmlWriter.WriteRaw(writer.ToString());
        }
        public String GetXmlString()
        {
            PropertyValue pv = new PropertyValue(this.GetType().Name, this);
            pv.LayoutType = "PropertyBag.UITabLayout";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, false);
            return writer.ToString();
        }

        private void Load(Stream stream)
        {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            // The lookup only checks that the element exists, so that a missing layout raises
            // ArgumentException before anything is deserialized into this instance.
            PropertyValue propertyValue = reader[this.GetType().Name];
            if (propertyValue == null)
                throw new ArgumentException("Layout attribute not found");
            reader.DeserializeObject(this.GetType().Name, this);
        }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// The copy is detached and has no children, custom properties or current flag. The key is
        /// copied through the field, so the duplicate-key check does not run until the copy is
        /// added to a collection. Reference items are added to a new collection, so the two
        /// collections hold the same reference objects.
        /// </summary>
        public object Clone()
        {
            UITabLayout layout = new UITabLayout();
            layout.key = key;
            layout.layout = this.layout;
            foreach (JanusLayoutReference l in this.layoutReferences)
            {
                layout.LayoutReferences.Add(l);
            }
            layout.tag = tag;
            layout.description = description;
            return layout;
        }
        /// <summary>
        /// Each child clone is added to the new layout's child collection, which runs Attach on it;
        /// a child whose layout is already incremental keeps that layout.
        /// </summary>
        public UITabLayout CloneLayout(bool includeChildren)
        {
            UITabLayout layout = (UITabLayout) this.Clone();
            if (includeChildren)
            {
                foreach (UITabLayout l in this.childLayouts)
                {
                    layout.childLayouts.Add(l.CloneLayout(true));
                }
            }
            return layout;
        }
        #endregion
        #region IsDirty implementation
        /// <summary>
        /// Determines if the current object has modifications since the last Save.
        /// </summary>
        /// <returns></returns>
        public bool IsDirty()
        {
            // Without an assigned control, a layout is never reported dirty.
            if (tabControl != null)
            {
                if (dirty)
                    return true;
                UITabLayout layout = tabControl.GetLayout();
                // The control's live settings are compared with this layout's fully merged
                // settings, so a child counts as clean when its parents and its own changes
                // together reproduce the control.
                bool sameLayout = layout.CompareLayout(GetChildMergedParentLayout());
                return sameLayout == false ? true : false;
            }
            return false;
        }
        /// <summary>
        /// Layouts are equal only when their layout strings match exactly and neither has any
        /// layout references; any reference on either side makes the layouts compare as different.
        /// </summary>
        private bool CompareLayout(UITabLayout sourceLayout)
        {
            if (sourceLayout.layout != layout)
                return false;


            if (sourceLayout.layoutReferences.Count != 0 ||
                layoutReferences.Count != 0)
                return false;

            return true;
        }

        #endregion
        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return key; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Every value falls back to its default when it is absent, because Serialize omits
            // values that are empty or false.
            key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
            // References are cleared before reading, so none from an earlier load survive; the
            // child collection clears itself in its own Deserialize.
            this.layoutReferences.Clear();
            reader.DeserializeObject("LayoutReferences", this.layoutReferences);
            isCurrentLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsCurrentLayout", typeof(bool), false);
            description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");

            reader.DeserializeObject("ChildLayouts", this.childLayouts);
            PropertyValue customPropertyValue = reader["CustomProperties"];
            if (customPropertyValue != null)
                customPropertyValue.DeserializeObject(this.customProperties);
            else
                this.customProperties.Clear();
            string strTag = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
            if (strTag != null)
            {
                // A companion "Tag_type" value holds the CLR type name; without it the tag stays a
                // string, and if the conversion throws the raw string is kept instead.
                string strType = (string)JanusLayoutReader.GetPropertyValue(reader, "Tag" + "_type", typeof(string), null);
                if (strType == null)
                    tag = strTag;
                else
                {
                    try
                    {
                        tag = PropertyValue.ConvertValue(strTag, Type.GetType(strType));
                    }
                    catch
                    {
                        tag = strTag;
                    }
                }
            }

            // The layout is read last, as raw XML, and defaults to an empty string.
            layout = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, "Layout", typeof(RawXML), new RawXML(""))).XML;
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Only non-default values are written, which keeps the output small and matches the
            // defaults used by Deserialize.
            if (key != "")
                writer.AddValue("Key", key);
            if (this.layoutReferences.Count>0)
                writer.AddValue("LayoutReferences", this.layoutReferences);
            if (description != "")
                writer.AddValue("Description", description);
            if (this.childLayouts.Count > 0)
                writer.AddValue("ChildLayouts", childLayouts);
            if (layout != "")
                writer.AddValue("Layout", new RawXML(this.layout));
            if (isCurrentLayout)
                writer.AddValue("IsCurrentLayout", isCurrentLayout);
            if (customProperties.Count > 0)
                writer.AddValue("CustomProperties", customProperties);
            if (tag != null)
            {
                // A non-string tag also records its full type name so Deserialize can convert it
                // back. Example: an int tag of 5 writes Tag_type "System.Int32" and Tag 5.
                if (!(tag is string))
                    writer.AddValue("Tag" + "_type", tag.GetType().FullName);
                writer.AddValue("Tag", tag);
            }
        }
        #endregion
        #region Presets
        [DefaultValue("")]
        [Description("Represents a string that can be used to store an informational description in the layout.")]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get { return layoutReferences; }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UITabLayoutCollection ChildLayouts
        {
            get { return childLayouts; }
        }
        /// <summary>
        /// Runs after the collection sets Parent. For a child, an empty or full layout is replaced
        /// by its difference from the merged parents, and an already incremental layout is left
        /// alone; root layouts are never changed.
        /// </summary>
        internal void Attach()
        {
            if (ParentLayout != null)
            {
                if (this.layout == "" || !JanusLayoutMerger.IsIncrementalLayout(this.layout))
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this
                                    , this.ParentLayout.GetChildMergedParentLayout(), this);
                }
            }
        }
        /// <summary>
        /// Depth-first search by the stored flag: this layout is checked before its children, and
        /// the first flagged layout found wins.
        /// </summary>
        internal UITabLayout GetCurrentLayout()
        {
            if (isCurrentLayout){
                return this;
            }
            else
            {
                foreach(UITabLayout layoutChild in this.childLayouts){
                    UITabLayout layout = layoutChild.GetCurrentLayout();
                    if (layout != null)
                        return layout;
                }
                return null;
            }
        }
        /// <summary>
        /// Walks up the chain of parents: any full layout on the way gives true, and an incremental
        /// layout with no parent gives false.
        /// </summary>
        internal bool IsStandAlone()
        {
            if (JanusLayoutMerger.IsIncrementalLayout(this.layout))
            {
                if (ParentLayout == null)
                    return false;
                return ParentLayout.IsStandAlone();
            }
            else
                return true;
        }
        /// <summary>
        /// Unlike IsStandAlone, only this layout's own string is checked, and an empty string
        /// counts as stand-alone.
        /// </summary>
        [Browsable(false)]
        public bool StandAlone
        {
            get
            {
                if (layout != "" && JanusLayoutMerger.IsIncrementalLayout(layout))
                {
                    return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// Returns this UITabLayout instance with the parent settings merged at design-time.
        /// </summary>
        /// <returns></returns>
        public UITabLayout ConvertToStandAlone()
        {
            // A layout that already stands alone is returned as a shallow clone without its
            // children.
            if (StandAlone)
                return CloneLayout(false);
            // A root never reaches here with an incremental layout that it returns as-is; for a
            // child the merge always produces a new instance, so setting identity fields below
            // does not change this layout.
            UITabLayout clone = GetChildMergedParentLayout();
            clone.isCurrentLayout = false;
            clone.key = key;
            clone.tag = tag;
            clone.description = description;
            return clone;
        }
        #endregion
        #region IJanusLayout Members

        string IJanusLayout.DesignTimeName
        {
            get { return key; }
        }

        object IJanusLayout.Owner
        {
            get { return this.GetControl(); }
        }

        #endregion

        #region Owner

        /// <summary>
        /// The tab control whose Layouts (or a layout of which) hold this layout.
        /// </summary>
        internal UITab ControlOwner
        {
            get { return this.GetControl(); }
        }

        /// <summary>
        /// Whether the layout can be applied: it is whole, or an incremental layout with a parent to merge.
        /// </summary>
        internal bool IsValid
        {
            get { return this.IsStandAlone(); }
        }

        /// <summary>
        /// Whether the layout was loaded as part of a transaction on the control; cleared when it stops being
        /// the current layout.
        /// </summary>
        internal bool IsLoadedWithTransaction;

        /// <summary>
        /// Makes the layout the one the given control shows (null: none), which sets its current flag.
        /// </summary>
        internal void SetControlOwner(UITab owner)
        {
            this.TabControl = owner;
        }

        #endregion
    }
    #endregion
    #region UITabLayoutCollection
    /// <summary>
    /// Represents a collection of UITabLayout.
    /// </summary>
    public class UITabLayoutCollection : System.Collections.CollectionBase,IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return typeof(UITabLayout).Name; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        /// <summary>
        /// Entries are read as UITabLayout0, UITabLayout1 and so on until an index is missing, so a
        /// gap in the numbering stops the load. Each entry is added through Add, which attaches it.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.Clear();
            int index = 0;

            string id = typeof(UITabLayout).Name;
            PropertyValue pv = info[id + index];
            while (pv != null)
            {

                UITabLayout layout = new UITabLayout();
                pv.DeserializeObject(layout);
                Add(layout);
                index++;
                pv = info[id + index];
            }
            // Only a collection that owns a control applies the stored flags; if several layouts
            // are flagged, the last one becomes current because each assignment replaces the
            // previous one.
            foreach (UITabLayout layout in this)
            {
                if (layout.isCurrentLayout && TabControl != null)
                {
                    TabControl.CurrentLayout = layout;
                }
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int index = 0;
            foreach (UITabLayout layout in this)
            {
                    // The names written here are the ones Deserialize reads back, starting at zero
                    // and in list order.
                    info.AddValue(typeof(UITabLayout).Name + index, layout);
                index++;
            }
        }
        #endregion
        #region Public methods

        private UITab tabControl;
        private UITabLayout parentLayout = null;
        /// <summary>
        /// Exactly one of tabControl and parentLayout is set: this constructor makes a top-level
        /// collection, and the next one makes a child collection.
        /// </summary>
        internal UITabLayoutCollection(UITab tabControl)
        {
            this.tabControl = tabControl;
        }
        internal UITabLayoutCollection(UITabLayout parentLayout)
        {
            this.parentLayout = parentLayout;
        }
        internal UITabLayout ParentLayout
        {
            get { return parentLayout; }
        }
        public UITab TabControl
        {
            get { return tabControl; }
        }
        internal UITab ParentCurrent
        {
            get
            {
                // A top-level collection returns its own control; a child collection asks its
                // parent layout, which climbs further up when needed.
                if (parentLayout == null)
                return tabControl;
                else
                    return parentLayout.GetControl();
            }
        }
        /// <summary>
        /// The first layout flagged current, searching each layout before its children.
        /// </summary>
        internal UITabLayout GetCurrent()
        {
            foreach (UITabLayout layout in this.List)
            {
                UITabLayout current = layout.GetCurrentLayout();
                if (current != null)
                    return current;
            }
            return null;
        }

        public void Add(UITabLayout layout)
        {
            this.List.Add(layout);
        }

        public void AddRange(UITabLayout[] layouts)
        {
            foreach (UITabLayout layout in layouts)
            {
                Add(layout);
            }
        }
        protected override void OnInsert(int index, object value)
        {
            // Rejects null, any type other than exactly UITabLayout, layouts that already belong
            // to a collection, and incremental layouts at top level. Example: a layout holding an
            // incremental string cannot be added to a control's collection.
            if (value == null)
                throw new ArgumentNullException();
            if (value.GetType() != typeof(UITabLayout))
                throw new InvalidCastException();
            UITabLayout layout = (UITabLayout)value;
            if (layout.Parent != null)
                throw new InvalidOperationException();
            if (this.parentLayout == null && !layout.StandAlone)
                throw new InvalidOperationException("Top-level layouts need to be stand-alone. Only child layouts can reference parent layouts");
        }

        protected override void OnInsertComplete(int index, object value)
        {
            UITabLayout layout = (UITabLayout)value;
            // Parent must be set before Attach, because Attach finds ParentLayout through
            // parentCollection.
            layout.Parent = this;
            layout.Attach();
        }

        public void Remove(UITabLayout layout)
        {
            this.List.Remove(layout);
        }


        protected override void OnRemoveComplete(int index, object value)
        {
            // If the removed layout is the control's current layout, the control is left with no
            // current layout; the removed layout is then detached.
            UITab tab = this.ParentCurrent;
            if (tab != null)
                if (tab.CurrentLayout == (UITabLayout)value)
                    tab.CurrentLayout = null;
            ((UITabLayout)value).Parent = null;
        }

        protected override void OnClear()
        {
            // Layouts are detached before the list is emptied, and the control's CurrentLayout is
            // not reset.
            foreach (UITabLayout layout in this)
            {
                layout.Parent = null;
            }
        }
        public int IndexOf(UITabLayout layout)
        {
            return this.List.IndexOf(layout);
        }
        public UITabLayout this[int index]
        {
            get { return (UITabLayout)this.List[index]; }
        }
        public UITabLayout this[string key]
        {
            get
            {
                // Keys match case-insensitively under the invariant culture, the first match is
                // returned, and a missing key throws ArgumentOutOfRangeException.
                System.Globalization.CultureInfo currentCulture = System.Globalization.CultureInfo.InvariantCulture; 
                foreach (UITabLayout layout in this)
                {
                    if (String.Compare(layout.Key, key,true, currentCulture) == 0)
                        return layout;
                }
                throw new ArgumentOutOfRangeException();
            }
        }
        public bool Contains(UITabLayout layout)
        {
            return this.List.Contains(layout);
        }

        /// <summary>
        /// Uses the same comparison as the key indexer but returns false instead of throwing; the
        /// Key setter uses it to reject duplicates.
        /// </summary>
        public bool Contains(string layoutKey)
        {
            System.Globalization.CultureInfo currentCulture = System.Globalization.CultureInfo.InvariantCulture;
            foreach (UITabLayout layout in this)
            {
                if (String.Compare(layout.Key, layoutKey, true, currentCulture) == 0)
                    return true;
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Checks each top-level layout and its descendants in list order by their stored flags,
        /// not by the control's CurrentLayout.
        /// </summary>
        internal UITabLayout GetCurrentLayout()
        {
            foreach (UITabLayout layout in this)
			{
				UITabLayout currentLayout = layout.GetCurrentLayout();
				if (currentLayout != null)
					return currentLayout;
			}
            return null;
        }
    }
    #endregion
}
