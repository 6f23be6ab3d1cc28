/*
 * Describes a saved command bar layout whose Key, Description and LayoutString live in a StateBag
 * created on first use. Layouts form a tree through ChildLayouts and the collection that holds
 * each one. A root stores a full layout string, while a child can store an incremental one that
 * JanusLayoutMerger lays over its ancestors' merged layout. Update captures the owning command
 * manager's current arrangement, IsDirty compares that arrangement with the merged result, and
 * CreateNewLayoutFromParent builds the merged result by walking up the tree. The layout is written
 * to and read from XML under the key "layout", and its StateBag takes part in ASP.NET view state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Xml;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.CommandBars {
    public class UICommandBarsLayout : ICloneable, IJanusLayout, IJanusXmlLayoutsSupport, IStateManager {
        private JanusLayoutReferenceCollection layoutReferences;
        /// <summary>
        /// Created with this layout as owner, so each child's ParentLayout resolves back here.
        /// </summary>
        private UICommandBarsLayoutCollection layouts;
        internal bool currentLayout;
        /// <summary>
        /// Used as a flag internally to determine if the layout
        /// is a current layout or a child of the current layout
        /// without assoction to the command manager
        /// </summary>
        internal bool isCurrentLayout;
        /// <summary>
        /// Cleared by Update. While it is set, IsDirty answers true without comparing layouts.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// The collection holding this layout. It supplies both ParentLayout and the manager used
        /// by IsCurrentLayout, and it is null for a layout on its own.
        /// </summary>
        private UICommandBarsLayoutCollection parentCollection;
        /// <summary>
        /// Set through SetOwner; IsDirty and Update do nothing while it is null.
        /// </summary>
        internal UICommandManager cmdManager;
        private StateBag _stateBag;
        private bool isTracking;

        public UICommandBarsLayout() {
            layouts = new UICommandBarsLayoutCollection(this);
            layoutReferences = new JanusLayoutReferenceCollection();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), PersistenceMode(PersistenceMode.InnerProperty)]
        public UICommandBarsLayoutCollection ChildLayouts {
            get {
                return layouts;
            }
        }

        [DefaultValue(""), Description("Gets or sets a string that can be used to store an informational description in the layout.")]
        public string Description {
            get {
                string s = (string)this.StateBag["Description"];
                if (s != null) return s;
                return string.Empty;
            }
            set {
                // An empty or null value is stored as null, and the getter turns a null entry back
                // into an empty string; Key and LayoutString follow the same rule.
                if (value == null || value == string.Empty) {
                    this.StateBag["Description"] = null;
                    return;
                }
                this.StateBag["Description"] = value;
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue(false)]
        public bool CurrentLayout {
            get {
                return IsCurrentLayout;
            }
            set {
                this.currentLayout = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(false), Browsable(false)]
        public bool IsCurrentLayout {
            get {
                // Inside a collection, the answer is whether the owning manager's CurrentLayout is
                // this object; only a layout outside any collection uses its own flag.
                if (GetCurrentCommandManager() != null) {
                    if (GetCurrentCommandManager().CurrentLayout == this)
                        return true;
                    return false;
                } else {
                    return isCurrentLayout;
                }
            }
            set {
                // Inside a collection, the setter changes the manager's CurrentLayout, and setting
                // false clears it even when some other layout is current.
                if (this.parentCollection != null) {
                    if (value)
                        this.parentCollection.CommandManager.CurrentLayout = this;
                    else
                        this.parentCollection.CommandManager.CurrentLayout = null;
                } else {
                    isCurrentLayout = value;
                }
            }
        }

        [Description("Gets or sets the key used to identify an object in a collection.")]
        public string Key {
            get {
                string key = (string)this.StateBag["Key"];
                if (key != null) return key;
                return string.Empty;
            }
            set {
                if (value == null || value.Length == 0) {
                    this.StateBag["Key"] = null;
                    return;
                }
                this.StateBag["Key"] = value;
            }
        }

        public bool IsDirty() {
            // Without an owner, the layout never reports changes. Otherwise, unless dirty is set,
            // it compares the manager's current layout with this layout merged over its ancestors.
            if (this.cmdManager != null) {
                if (this.dirty) return true;
                UICommandBarsLayout currentLayout = this.cmdManager.GetLayout();

                bool result = !currentLayout.Equals(this.CreateNewLayoutFromParent());
                return result;
            }
            return false;
        }

        [DefaultValue(""), Browsable(false)]
        public string LayoutString {
            get {
                string layoutString = (string)this.StateBag["LayoutString"];
                if (layoutString != null) return layoutString;
                return string.Empty;
            }
            set {
                if (value == null || value.Length == 0) {
                    this.StateBag["LayoutString"] = null;
                    return;
                }
                this.StateBag["LayoutString"] = value;
            }
        }

        /// <summary>
        /// Gets the parent layout
        /// Returns null if this is a stand alone layout
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public UICommandBarsLayout ParentLayout {
            get {
                if (this.parentCollection != null) return this.parentCollection.Parent;
                return null;
            }
        }

        /// <summary>
        /// Gets a value that determines whether the layout is a stand alone layout
        /// or if it is a child of another layout
        /// </summary>
        [Description("Gets a value that determines whether the layout is a stand alone layout or if it is a child of another layout."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool StandAlone {
            get {
                // Only a non-empty LayoutString that JanusLayoutMerger sees as incremental makes a
                // layout depend on its parent.
                if (this.LayoutString != "" && JanusLayoutMerger.IsIncrementalLayout(this.LayoutString))
                    return false;

                return true;
            }
        }

        internal string GetReferenceCommandBarKey() {
            // Builds a dotted path from the root. A root with Key A gives .A, and its child B
            // gives ..A.B because the parent's path already starts with a dot; a grandchild C
            // gives ...A.B.C.
            if (this.ParentLayout == null)
                return string.Format(CultureInfo.InvariantCulture, ".{0}", this.Key);

            return string.Format(CultureInfo.InvariantCulture, ".{0}.{1}", this.ParentLayout.GetReferenceCommandBarKey(), this.Key);
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UICommandBarsLayoutCollection LayoutCollection {
            get {
                return this.parentCollection;
            }
            set {
                this.parentCollection = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public JanusLayoutReferenceCollection LayoutReferences {
            get {
                return layoutReferences;
            }
        }

        internal UICommandManager Owner {
            get {
                return this.cmdManager;
            }
        }

        internal void SetOwner(UICommandManager cmdManager) {
            // Attaching to a manager marks this as current through the flag, and detaching clears
            // the flag. Passing the same manager again changes nothing.
            if (this.cmdManager != cmdManager) {
                if (cmdManager == null)
                    this.isCurrentLayout = false;
                this.cmdManager = cmdManager;
                if (this.cmdManager != null)
                    this.isCurrentLayout = true;
            }
        }

        /// <summary>
        /// The data binding members keep nothing: DataMember is always empty, DataSource is always
        /// null and SetDataBinding ignores its arguments.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public string DataMember {
            get {
                return string.Empty;
            }
            set {
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public object DataSource {
            get {
                return null;
            }
            set {
            }
        }

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void SetDataBinding(object dataSource, string dataMember) {
        }

        private StateBag StateBag {
            get {
                // The bag is made on first use. If tracking has already started, the new bag
                // starts tracking at once, so values set afterwards reach view state.
                if (this._stateBag == null) {
                    this._stateBag = new StateBag();
                    if (this.isTracking)
                        ((IStateManager)this._stateBag).TrackViewState();
                }
                return this._stateBag;
            }
        }

        internal bool InheritLayoutFromParent() {
            // A full layout string ends the walk with true. An incremental one defers to the
            // parent, and an incremental layout with no parent gives false. For a full root with
            // an incremental child, the child asks the root and gets true.
            if (JanusLayoutMerger.IsIncrementalLayout(LayoutString)) {
                if (ParentLayout == null)
                    return false;
                return ParentLayout.InheritLayoutFromParent();
            }
            return true;
        }

        public object Clone() {
            // Copies only Key, Description and LayoutString; children, owner, collection and
            // current-layout flags are not carried over.
            UICommandBarsLayout clone = new UICommandBarsLayout();
            clone.Key = this.Key;
            clone.Description = this.Description;
            clone.LayoutString = this.LayoutString;
            return clone;
        }

        public UICommandBarsLayout CloneLayout(bool includeChildren) {
            UICommandBarsLayout clone = (UICommandBarsLayout)this.Clone();
            if (includeChildren) {
                // With includeChildren, the whole subtree is copied recursively, with each copy
                // attached to the new parent's ChildLayouts.
                foreach (UICommandBarsLayout child in this.ChildLayouts)
                    clone.ChildLayouts.Add(child.CloneLayout(includeChildren));
            }
            return clone;
        }

        internal UICommandBarsLayout LocateLayout(string objectId) {
            // Compares the dotted path from GetReferenceCommandBarKey without regard to case, then
            // leaves the search of the subtree to the child collection.
            if (string.Compare(this.GetReferenceCommandBarKey(), objectId, true) == 0)
                return this;

            if (this.layouts != null && this.layouts.Count > 0)
                return this.layouts.InnerFindLayout(objectId);

            return null;
        }

        internal UICommandBarsLayout CreateNewLayoutFromParent() {
            // A root returns itself, not a copy. A child first builds its parent's merged layout
            // and then merges its own layout over it into a new object: for root R, child C and
            // grandchild G, G gives merge(merge(R, C), G).
            if (ParentLayout == null)
                return this;

            JanusLayoutMerger merger = new JanusLayoutMerger();
            UICommandBarsLayout parentLayout = ParentLayout.CreateNewLayoutFromParent();
            UICommandBarsLayout resultLayout = new UICommandBarsLayout();
            merger.MergeLayouts(resultLayout, parentLayout, this);
            return resultLayout;
        }

        // Named by UICommandBarsLayoutCollection: this layout when its
        // key matches, ignoring case, else the first match among the child layouts; and the first
        // layout, depth first, that holds a layout string.
        internal UICommandBarsLayout FindDefinedLayoutByKey(string key) {
            if (string.Compare(this.Key, key, true) == 0)
                return this;
            return this.layouts == null ? null : this.layouts.FindDefinedLayoutByKey(key);
        }

        internal UICommandBarsLayout FindDefinedLayoutCollection() {
            if (this.LayoutString.Length > 0)
                return this;
            return this.layouts == null ? null : this.layouts.FindDefinedLayoutCollection();
        }

        internal UICommandBarsLayout FindCurrentLayout() {
            // Searches depth first, parent before children, by the local flag rather than the
            // IsCurrentLayout property. Returns null when no layout in the subtree has the flag
            // set.
            if (isCurrentLayout)
                return this;

            foreach (UICommandBarsLayout layout in this.layouts) {
                UICommandBarsLayout found = layout.FindCurrentLayout();
                if (found != null)
                    return found;
            } return null;
        }

        public string GetXmlString() {
            // The value is named layout, which is the key that LoadLayout and the From methods
            // look for when reading it back.
            PropertyValue layoutValue = new PropertyValue("layout", this);
            layoutValue.LayoutType = "Janus.Ui.CommandBars.UiCommandBarLayout";
            JanusLayoutWriter writer = new JanusLayoutWriter(layoutValue, false);
            return writer.ToString();
        }

        private void LoadLayout(Stream source) {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(source);
            PropertyValue layoutValue = reader["layout"];
            // A stream without a layout entry raises ArgumentException before anything is written
            // into this object.
            if (layoutValue == null)
                throw new ArgumentException("Cannot deserialize the UICommandBarLayout object, the stream does not contain a valid layout xml string");
            reader.DeserializeObject("layout", this);
        }

        public void Update() {
            // Does nothing without an owner. A root takes the manager's whole layout string, while
            // a child stores only what differs between its ancestors' merged layout and the
            // manager's current layout. In both cases the dirty flag is cleared.
            if (this.cmdManager != null) {
                if (this.ParentLayout == null) {
                    UICommandBarsLayout currentLayout = this.cmdManager.GetLayout();
                    this.LayoutString = currentLayout.LayoutString;
                    this.dirty = false;
                } else {
                    JanusLayoutMerger creator = new JanusLayoutMerger();
                    UICommandBarsLayout parentLayout = this.cmdManager.GetLayout();
                    creator.CreateIncrementalLayout(this, ParentLayout.CreateNewLayoutFromParent(), parentLayout);
                    this.dirty = false;
                }
            }
        }

        public void Save(Stream stream) {
            PropertyValue layoutValue = new PropertyValue("layout", this);
            layoutValue.LayoutType = "Janus.Ui.CommandBars.UiCommandBarLayout";
            JanusLayoutWriter writer = new JanusLayoutWriter(layoutValue, true);
            writer.FillStream(stream);
        }

        public void Save(XmlWriter xmlWriter) {
            PropertyValue layoutValue = new PropertyValue("layout", this);
            layoutValue.LayoutType = "Janus.Ui.CommandBars.UiCommandBarLayout";
            JanusLayoutWriter writer = new JanusLayoutWriter(layoutValue, false);
            // WriteRaw puts the generated text into the output unescaped, so the XmlWriter
            // receives it as markup.
            xmlWriter.WriteRaw(writer.ToString());
        }

        internal UICommandManager GetCurrentCommandManager() {
            // Only the containing collection supplies the manager here, so a layout attached
            // through SetOwner alone still reports no manager.
            if (this.parentCollection != null)
                return this.parentCollection.CommandManager;
            return null;
        }

        internal void CreateLayout() {
            // Affects only child layouts. An empty or full layout string is turned into an
            // incremental one relative to the parent's merged layout, and a string that is already
            // incremental is left alone.
            if (ParentLayout != null) {
                if (this.LayoutString == "" || !JanusLayoutMerger.IsIncrementalLayout(this.LayoutString)) {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this, ParentLayout.CreateNewLayoutFromParent(), this);
                }
            }
        }

        internal void SortCallbackGroups() {
        }

        public static UICommandBarsLayout FromStream(Stream stream) {
            UICommandBarsLayout layout = new UICommandBarsLayout();
            layout.LoadLayout(stream);
            return layout;
        }

        public static UICommandBarsLayout FromXMLString(string xmlString) {
            UICommandBarsLayout layout = new UICommandBarsLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
            PropertyValue layoutValue = reader["layout"];
            if (layoutValue == null)
                throw new ArgumentException("Cannot deserialize UIPanelManagerLayout from the xml string");
            layoutValue.DeserializeObject(layout);
            return layout;
        }

        public static UICommandBarsLayout FromXMLReader(XmlReader xmlReader) {
            UICommandBarsLayout layout = new UICommandBarsLayout();
            // The whole reader is loaded into an XmlDocument first, and the layout entry is then
            // looked up under the document node.
            XmlDocument document = new XmlDocument();
            document.Load(xmlReader);
            JanusLayoutReader reader = JanusLayoutReader.FromParentNode(document);
            PropertyValue layoutValue = reader["layout"];
            if (layoutValue == null)
                throw new ArgumentException("Cannot deserialize UIPanelManagerLayout from the xml string");
            layoutValue.DeserializeObject(layout);
            return layout;
        }
        #region IJanusLayout Members
        IJanusLayout IJanusLayout.Clone() {
            // Returns the shallow Clone, without child layouts.
            return (IJanusLayout)this.Clone();
        }

        IJanusControl IJanusLayout.Owner {
            get { return GetCurrentCommandManager(); }
        }

        object Janus.Windows.Common.IJanusLayout.Owner {
            get { return GetCurrentCommandManager(); }
        }

        string Janus.Windows.Common.IJanusLayout.DesignTimeName {
            get { return Key; }
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members
        // Written through the Windows layout classes: no element name is set for collections.
        string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.Identifier {
            get { return Key; }
        }

        // The same entries as a panel layout's: absent ones read as empty strings and false.
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader) {
            Description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), string.Empty);
            Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);
            LayoutString = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, "LayoutString", typeof(RawXML), new RawXML(""))).XML;
            currentLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "CurrentLayout", typeof(bool), false);
            PropertyValue pv = reader["ChildLayouts"];
            if (pv != null)
                pv.DeserializeObject(ChildLayouts);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) {
            if (Description != "")
                writer.AddValue("Description", Description);
            if (Key != "")
                writer.AddValue("Key", Key);
            if (LayoutString != "")
                writer.AddValue(new PropertyValue("LayoutString", new RawXML(LayoutString)));
            if (currentLayout)
                writer.AddValue("CurrentLayout", currentLayout);
            if (layouts.Count > 0)
                writer.AddValue("ChildLayouts", layouts);
        }
        #endregion

        #region Overridden to Support Dynamic State Change Tracking

        // Purpose and implementation of these methods is same as in StateBag. See Help for more information on these methods
        bool IStateManager.IsTrackingViewState {
            get {
                return this.isTracking;
            }
        }

        void IStateManager.TrackViewState() {
            // If the bag does not exist yet, the StateBag getter starts its tracking when it is
            // created.
            isTracking = true;
            if (this._stateBag != null) {
                ((IStateManager)_stateBag).TrackViewState();
            }
        }

        void IStateManager.LoadViewState(object state) {

            // A null state is ignored; otherwise the bag is created if needed and loads the state.
            if (state == null)
                return;
            ((IStateManager)this.StateBag).LoadViewState(state);
        }

        object IStateManager.SaveViewState() {
            // A layout whose bag was never created saves nothing.
            if (this._stateBag == null)
                return null;
            return ((IStateManager)this.StateBag).SaveViewState();
        }
        #endregion
        internal void ClearViewState() {
            // Does nothing when the bag was never created.
            if (this._stateBag != null) {
                Utility.MarkDirty(this._stateBag);
            }
        }
    
        // Called when the layout is added to a collection:
        // a layout without a key is known by its position.
        internal void SetIndexAlias() {
            if (this.Key.Length == 0 && this.LayoutCollection != null) {
                this.Key = string.Format("Layout{0}", this.LayoutCollection.IndexOf(this));
            }
        }
}
}
