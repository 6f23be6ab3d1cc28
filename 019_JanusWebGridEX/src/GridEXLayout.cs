/*
 * Defines a named grid layout held as a layout string; child layouts attached through
 * GridEXLayoutCollection turn layouts into a tree. Key, Description and LayoutString live in a
 * lazily created StateBag, so they survive postbacks through view state, while the data source and
 * data member are plain fields. A child's effective layout (Layout) comes from merging its
 * incremental layout string over its parent's effective layout with JanusLayoutMerger, recursively
 * up to the root. Update does the reverse: it reads the grid's current layout and stores either
 * the whole string (root) or an incremental one relative to the parent (child). XML loading and
 * saving go through the IJanusXmlLayoutsSupport members under the layout element key.
 */
namespace Janus.Web.GridEX
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Web.UI;
	using Janus.Web.GridEX.Design;
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;
    using System.Xml;

	/// <summary>
	/// Implements a user layout and defines how the grid must be changed during runtime across postbacks. 
	/// </summary>
    [PersistChildren(false), ControlBuilderAttribute(typeof(GridEXLayoutControlBuilder)), ParseChildren(false)]
    public class GridEXLayout : ICloneable, IDataBindingsAccessor, IJanusLayout, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
    {
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        private GridEXLayoutCollection layouts;
        private object dataSource;
		private string dataMember = string.Empty;
        /// <summary>
        /// Set only through SetGrid; IsDirty and Update do nothing while it is null. GridInstance
        /// is different, because it comes from the parent collection.
        /// </summary>
        private GridEX grid;

		/// <summary>
		/// Current-layout flag used when no grid is reachable through a collection; SetGrid,
		/// EndParse, Deserialize and the IsCurrentLayout setter (outside a collection) write it,
		/// and FindCurrentLayout and Serialize read it.
		/// </summary>
		internal bool isCurrentLayout;
        /// <summary>
        /// Holds the CurrentLayout value given in page markup; EndParse turns it into
        /// isCurrentLayout.
        /// </summary>
        internal bool useIsCurrentLayout;
        internal string bindingExpression = string.Empty;
        internal string designDataSource = string.Empty;
        /// <summary>
        /// When true, IsDirty reports a change without comparing layouts; Update resets it.
        /// </summary>
        internal bool dirtyLayout;

        private StateBag myViewState;
        private LayoutPersistenceMode persistenceMode = LayoutPersistenceMode.All;
        private GridEXLayoutCollection parentCollection;
        private JanusLayoutReferenceCollection layoutReferences;
        private DataBindingCollection dataBindings;
        private bool isTrackingViewState;
        private EventHandlerList events;

        /// <summary>
        /// Static key object that identifies the DataBinding handlers in the shared
        /// EventHandlerList.
        /// </summary>
        private static readonly object EventDataBinding = new object();
        /// <summary>
        /// occurs when the layout is binded
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public event EventHandler DataBinding
        {
            add
            {
                this.Events.AddHandler(EventDataBinding, value);
            }
            remove
            {
                this.Events.RemoveHandler(EventDataBinding, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GridEXLayout"/> class.
        /// </summary>
        public GridEXLayout()
        {
            this.layouts = new GridEXLayoutCollection(this);
            this.layoutReferences = new JanusLayoutReferenceCollection();
        }

        /// <summary>
        /// Creates a layout and its childrens from a stream. The stream must be XML format.
        /// </summary>
        /// <param name="stream"></param>
        /// <returns>A <see cref="GridEXLayout"/> object</returns>
        public static GridEXLayout FromStream(Stream stream)
        {
            GridEXLayout layout = new GridEXLayout();
            // Throws ArgumentException when the stream has no layout element.
            layout.LoadFromStream(stream);
            return layout;
        }

        /// <summary>
        /// Creates a layout and its childrens from a string. The source must be a XML string layout.
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns>A <see cref="GridEXLayout"/> object</returns>
        public static GridEXLayout FromXMLString(string xmlString)
        {
            GridEXLayout layout = new GridEXLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
            // The XML must contain the layout element key at the top; otherwise an
            // ArgumentException is thrown before anything is deserialized.
            PropertyValue prop = reader[JanusLayoutSerializationConstants.LayoutElementKey];
            if (prop == null)
            {
                throw new ArgumentException("String is not a valid layout.");
            }

            prop.DeserializeObject(layout);
            return layout;
        }

        /// <summary>
        /// Creates a layout and its childrens from an instance of XmlReader. 
        /// </summary>
        /// <param name="xmlReader"></param>
        /// <returns>A <see cref="GridEXLayout"/> object</returns>
        public static GridEXLayout FromXMLReader(XmlReader xmlReader)
        {
            GridEXLayout layout = new GridEXLayout();
            XmlDocument document = new XmlDocument();
            // The whole reader is loaded into a document first, because the layout reader works
            // from a parent node.
            document.Load(xmlReader);
            JanusLayoutReader reader = JanusLayoutReader.FromParentNode(document);
            PropertyValue prop = reader[JanusLayoutSerializationConstants.LayoutElementKey];
            if (prop == null)
            {
                throw new ArgumentException("String is not a valid layout.");
            }

            prop.DeserializeObject(layout);
            return layout;
        }

        /// <summary>
        /// A layout with a full (non-incremental) string is standalone. An incremental one is
        /// standalone only if its ancestors are: a root with a full string makes its incremental
        /// children true, and an incremental layout without a parent is false.
        /// </summary>
        internal bool StandAloneInternal
        {
            get
            {
                if (JanusLayoutMerger.IsIncrementalLayout(this.LayoutString))
                {
                    if (this.ParentLayout == null)
                    {
                        return false;
                    }

                    return this.ParentLayout.StandAloneInternal;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets the binding container.
        /// </summary>
        /// <value>The binding container.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public object BindingContainer
        {
            get
            {
                // Null when the layout is in no collection, because the grid is reached only
                // through the parent collection.
                return this.GridInstance;
            }
        }

        /// <summary>
        /// Gets the child layouts collection.
        /// </summary>
        /// <value>The layouts.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Browsable(false), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]			
        public GridEXLayoutCollection ChildLayouts
        {
            get
            {
                return this.layouts;
            }
        }

        /// <summary>
        /// Gets or sets the data member for this layout.
        /// </summary>
        /// <value>The data member.</value>
        [DefaultValue(""), Browsable(false)]
        public string DataMember
        {
            get
            {
                return this.dataMember;
            }
            set
            {
                if (this.dataMember != value)
                {
                    this.dataMember = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the data source for this layout.
        /// </summary>
        /// <value>The data source.</value>
        [Bindable(true), Browsable(false), DefaultValue((string) null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                if (this.dataSource != value)
                {
                    this.dataSource = value;
                }
            }
        }

        /// <summary>
        /// Sets the name of a datasource control in design-time to use when a collection is specified for the grid control and auto design layouts are necessary. 
        /// </summary>
        /// <value>The name of the datasource control.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public string DesignDataSource
        {
            // The getter always returns an empty string; a set value is kept only in
            // designDataSource.
            get
            {
                return string.Empty;
            }
            set
            {
                this.designDataSource = value;
            }
        }

        /// <summary>
        /// Not used.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DefaultValue("")]
        public string BindingExpression
        {
            get
            {
                return string.Empty;
            }
            set
            {
                this.bindingExpression = value;
            }
        }

        /// <summary>
        /// Defines the data source for the grid when the GridEXLayout is used along with a GridEX control. Also used at design-time to create layouts dynamically.
        /// </summary>
        /// <value>The use data source.</value>
        [DefaultValue(""), Browsable(false), EditorBrowsable(EditorBrowsableState.Never), Bindable(true)]
        public object UseDataSource
        {
            // When a data source is set, the getter returns a binding expression built from
            // UseDataSourceValue, for example <%# Layouts["Main"].Layouts["Detail"] %> for child
            // Detail of root Main. The setter stores the raw value as the data source.
            get
            {
                if (this.dataSource == null)
                {
                    return string.Empty;
                }
                else
                {
                    return string.Format("<%# {0} %>", this.UseDataSourceValue);
                }
            }
            set
            {
                this.dataSource = value;
            }
        }


        /// <summary>
        /// Created on first use; if tracking already began, the new bag starts tracking immediately
        /// so values set afterwards are saved. The constructor argument false makes keys
        /// case-sensitive.
        /// </summary>
        private StateBag ViewState
        {
            get
            {
                if (this.myViewState == null)
                {
                    this.myViewState = new StateBag(false);
                    if (this.isTrackingViewState)
                    {
                        ((IStateManager) this.myViewState).TrackViewState();
                    }
                }

                return this.myViewState;
            }
        }

        /// <summary>
        /// Path expression from the root down to this layout, using each Key; FindLayout matches
        /// against this string.
        /// </summary>
        internal string UseDataSourceValue
        {
            get
            {
                if (this.ParentLayout == null)
                {
                    return string.Format("Layouts[\"{0}\"]", this.Key);
                }
                else
                {
                    return string.Format("{0}.Layouts[\"{1}\"]", this.ParentLayout.UseDataSourceValue, this.Key);
                }
            }
        }
        /// <summary>
        /// Gets or sets the description for this layout.
        /// </summary>
        /// <value>The description.</value>
        [DefaultValue("")]
        public string Description
        {
            get
            {

                // Null and empty are both read back as an empty string; the setter stores null for
                // either.
                string me_tmp = (string) (this.ViewState["Description"]);
                if(!string.IsNullOrEmpty(me_tmp))
                {
                    return me_tmp;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.ViewState["Description"] = null;
                }
                else
                {
                    this.ViewState["Description"] = value;
                }
            }
        }

        internal GridEX Grid
        {
            get
            {
                return this.grid;
            }
        }

        /// <summary>
        /// Does nothing when the grid is unchanged; detaching clears isCurrentLayout, and attaching
        /// a grid sets it.
        /// </summary>
        internal void SetGrid(GridEX grid)
        {
            if (this.grid != grid)
            {
                if (grid == null)
                {
                    this.isCurrentLayout = false;
                }
                this.grid = grid;
                if (this.grid != null)
                {
                    this.isCurrentLayout = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the key for this layout instance. 
        /// </summary>
        /// <value>The key.</value>
        [DefaultValue("")]
        public string Key
        {
            get
            {
                string me_tmp = (string)(this.ViewState["Key"]);
                if (!string.IsNullOrEmpty(me_tmp))
                {
                    return me_tmp;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.ViewState["Key"] = null;
                }
                else
                {
                    this.ViewState["Key"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets if this is the current layout of its container collection.
        /// </summary>
		[DefaultValue(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsCurrentLayout
		{
			// Inside a collection whose grid exists, the answer comes from comparing the grid's
			// CurrentLayout with this instance by reference; otherwise it is the stored flag.
			get
			{
                if (this.GridInstance != null)
                {
                    if (this.GridInstance.CurrentLayout == this)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return this.isCurrentLayout;
                }
			}
			set
			{
                // Inside a collection, true makes this the grid's current layout, and false sets
                // the grid's current layout to null whichever layout it was.
                if (this.parentCollection != null)
                {
                    if (value == true)
                    {
                        this.parentCollection.GridEX.CurrentLayout = this;
                    }
                    else
                    {
                        this.parentCollection.GridEX.CurrentLayout = null;
                    }
                }
                else
                {
    				this.isCurrentLayout = value;
                }
			}
		}

        /// <summary>
        /// Gets or sets if this is the current layout of its container collection.
        /// </summary>
        [Browsable(false), DefaultValue(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CurrentLayout
        {
            // Reads like IsCurrentLayout, but the setter only records the markup value for
            // EndParse and changes nothing at once.
            get
            {
                return this.IsCurrentLayout;
            }
            set
            {
                this.useIsCurrentLayout = value;
            }
        }

        /// <summary>
        /// Returns false without an attached grid. Otherwise it returns true if the flag is set, or
        /// if the grid's current layout differs from this layout's merged Layout under the private
        /// Equals.
        /// </summary>
        public bool IsDirty()
        {
            if(this.grid != null)
            {
                if(this.dirtyLayout)
                {
                    return true;
                }
                else
                {
                    GridEXLayout currentLayout = this.grid.GetLayout();
                    bool isDirty = !currentLayout.Equals(this.Layout);

                    return isDirty;
                }
            }
            else
            {
                return false;
            }
        }


		/// <summary>
		/// Gets or sets a string with the full layout content.
		/// </summary>
		/// <value>The layout string.</value>
        [DefaultValue(""), Browsable(false)]
        public string LayoutString
        {
            get
            {
                string me_tmp = (string)(this.ViewState["LayoutString"]);
                if (!string.IsNullOrEmpty(me_tmp))
                {
                    return me_tmp;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                // Stored as given, unlike Key and Description; a null or empty value still reads
                // back as an empty string.
                this.ViewState["LayoutString"] = value;
            }
        }

		/// <summary>
		/// Gets or sets the parent layout.
		/// </summary>
		/// <value>The parent layout.</value>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXLayout ParentLayout
		{
			get
			{
				// Null for a root layout and for a layout in no collection; the collection
				// supplies the owning layout.
				if (this.parentCollection != null)
				{
					return this.parentCollection.ParentLayout;
				}

				return null;
			}
		}

        internal LayoutPersistenceMode PersistenceModeInternal
        {
            get
            {
                return this.persistenceMode;
            }
            set
            {
                if (value != this.persistenceMode)
                {
                    this.persistenceMode = value;
                }
            }
        }

		/// <summary>
		/// Defines if the XmlString represents a complete layout that does not mix with its parent layout.
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool StandAlone
        {
            get
            {
                // An empty string counts as standalone; unlike StandAloneInternal, this never
                // looks at parent layouts.
                if (this.LayoutString != string.Empty)
                {
                    if (JanusLayoutMerger.IsIncrementalLayout(this.LayoutString))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Data sources are compared by reference. Layout references on either side always make the
        /// result false, so two layouts with identical strings differ once either has a reference.
        /// </summary>
        private bool Equals(GridEXLayout layout)
        {
            if (this.dataSource != layout.dataSource)
            {
                return false;
            }

            if (this.dataMember != layout.dataMember)
            {
                return false;
            }

            if (layout.LayoutString != this.LayoutString)
            {
                return false;
            }

            if (layout.LayoutReferences.Count > 0)
            {
                return false;
            }

            if (this.layoutReferences != null && this.layoutReferences.Count > 0)
            {
                return false;
            }
            
            return true;
        }

		/// <summary>
		/// Gets or sets the layout's collection the layout becomes part of.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue((string) null), EditorBrowsable(EditorBrowsableState.Never)]
        public GridEXLayoutCollection LayoutCollection
        {
            get
            {
                return this.parentCollection;
            }
            set
            {
                this.parentCollection = value;
            }
        }

        /// <summary>
        /// Gets the layout references collection used when the grid is persisted in their original design location.
        /// </summary>
        /// <value>The layout references.</value>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get
            {
                return this.layoutReferences;
            }
        }

        /// <summary>
        /// Clones the current layout without child layouts.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Copies key, description, layout string, data member and data source. The reference
            // entries are added to the clone's own collection, while child layouts, the grid, the
            // parent collection and the current flag are left out.
            GridEXLayout c = new GridEXLayout();
            c.Key = this.Key;
            c.Description = this.Description;
            c.LayoutString = this.LayoutString;
            foreach (JanusLayoutReference r in this.layoutReferences)
            {
                c.LayoutReferences.Add(r);
            }
            c.dataMember = this.dataMember;
            c.dataSource = this.dataSource;
            return c;
        }

        /// <summary>
        /// Clones the layout removing possible references to external layouts and also saving the actual grid state if it is the current layout.
        /// </summary>
        /// <param name="includeChildren">if set to <c>true</c> include the children layouts.</param>
        /// <returns></returns>
        public GridEXLayout CloneLayout(bool includeChildren)
        {
            // With includeChildren, every descendant is cloned recursively and added to the
            // clone's child collection.
            GridEXLayout clone = (GridEXLayout) this.Clone();
            if (includeChildren)
            {
                foreach (GridEXLayout child in this.layouts)
                {
                    clone.layouts.Add((GridEXLayout)child.CloneLayout(true));
                }
            }
            return clone;
        }

        /// <summary>
        /// Returns a string with the Xml Layout.
        /// </summary>
        /// <returns>A string representing the Xml format of the layout definition.</returns>
        public string GetXmlString()
        {
            PropertyValue value = new PropertyValue(JanusLayoutSerializationConstants.LayoutElementKey, this);
            // The layout type written into the XML names the collection type, here and in both
            // Save overloads.
            value.LayoutType = "Janus.Web.GridEX.GridEXLayoutCollection, Janus.Web.GridEX";
            JanusLayoutWriter writer = new JanusLayoutWriter(value, false);
            return writer.ToString();
        }

        /// <summary>
        /// Saves the layout to a stream in Xml format.
        /// </summary>
        /// <param name="stream">The stream where the xml layout is going to be saved.</param>
        public void Save(Stream stream)
        {
            PropertyValue value = new PropertyValue(JanusLayoutSerializationConstants.LayoutElementKey, this);
            value.LayoutType = "Janus.Web.GridEX.GridEXLayoutCollection, Janus.Web.GridEX";
            JanusLayoutWriter writer = new JanusLayoutWriter(value, true);
            writer.FillStream(stream);
        }

        /// <summary>
        /// Saves the layout to a stream in Xml format.
        /// </summary>
        /// <param name="xmlWriter">The instance of an object that implements the interface XmlWriter where the Xml must be written to.</param>
        public void Save(XmlWriter xmlWriter)
        {
            PropertyValue value = new PropertyValue(JanusLayoutSerializationConstants.LayoutElementKey, this);
            value.LayoutType = "Janus.Web.GridEX.GridEXLayoutCollection, Janus.Web.GridEX";
            JanusLayoutWriter writer = new JanusLayoutWriter(value, false);
            // WriteRaw writes the generated XML text into the writer without escaping it.
            xmlWriter.WriteRaw(writer.ToString());
        }

		/// <summary>
		/// Sets the data binding.
		/// </summary>
		/// <param name="dataSource">The data source.</param>
		/// <param name="dataMember">The data member.</param>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            this.dataSource = dataSource;
            this.dataMember = dataMember;
		}

        public void Update()
        {
            // Without an attached grid nothing is updated and dirtyLayout stays as it was.
            if (this.grid != null)
            {
                if (this.ParentLayout == null)
                {
                    // A root takes the grid's whole layout string, and shares its layout reference
                    // collection object instead of copying it.
                    GridEXLayout layout = this.grid.GetLayout();
                    this.LayoutString = layout.LayoutString;
                    this.layoutReferences = layout.LayoutReferences;
                    this.dataSource = layout.dataSource;
                    this.dataMember = layout.dataMember;
                    this.dirtyLayout = false;
                }
                else
                {
                    // A child stores only the difference between its parent's merged layout and
                    // the grid's current layout, so merging it over the parent later gives the
                    // grid layout back.
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    GridEXLayout oldLayout = this.grid.GetLayout();
                    this.dataSource = oldLayout.dataSource;
                    this.dataMember = oldLayout.dataMember;

                    merger.CreateIncrementalLayout(this, this.ParentLayout.Layout, oldLayout);
                    this.dirtyLayout = false;
                }
            }
        }

        internal GridEXLayout FindLayout(string key)
        {
            // The key must be the full path from UseDataSourceValue, such as
            // Layouts["Main"].Layouts["Detail"], compared ignoring case; a bare key does not
            // match. Otherwise the search goes on in the child collection.
            if (string.Compare(this.UseDataSourceValue, key, true) == 0)
            {
                return this;
            }
            else if (this.layouts != null && this.layouts.Count > 0)
            {
                return this.layouts.FindLayout(key);
            }

            return null;
        }

        internal GridEXLayout Layout
        {
            get
            {
                // A root's effective layout is itself; each child builds a new merged layout on
                // every call.
                if (this.ParentLayout == null)
                {
                    return this;
                }
                else
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    // Recursion up the parent chain: for a grandchild, root and child are merged
                    // first and the grandchild's increments are applied over that result.
                    GridEXLayout parentLayout = this.ParentLayout.Layout;
                    GridEXLayout newLayout = new GridEXLayout();
                    merger.MergeLayouts(newLayout, parentLayout, this);
                    // The merged layout carries this layout's own data binding, not the parent's.
                    newLayout.dataMember = this.DataMember;
                    newLayout.dataSource = this.DataSource;
                    return newLayout;
                }
            }
        }

        internal GridEXLayout FindCurrentLayout()
        {
            // Depth-first search that checks a layout before its children and uses the stored
            // flag, not the grid-backed IsCurrentLayout property.
            if (this.isCurrentLayout)
            {
                return this;
            }
            else
            {
                foreach(GridEXLayout layout in this.layouts)
                {
                    GridEXLayout fl = layout.FindCurrentLayout();
                    if (fl != null)
                    {
                        return fl;
                    }
                }
            }
            return null;
        }

        internal GridEX GridInstance
        {
            get
            {
                if (this.parentCollection != null)
                {
                    return this.parentCollection.GridEX;
                }

                return null;
            }
        }

        private void LoadFromStream(Stream stream)
        {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue prop = reader[JanusLayoutSerializationConstants.LayoutElementKey];
            if (prop == null)
            {
                throw new ArgumentException("The stream doesn't contain a valid layout");
            }

            // The element is checked first so a stream without it gets a clear ArgumentException.
            reader.DeserializeObject(JanusLayoutSerializationConstants.LayoutElementKey, this);
        }

        internal void CreateIncrementalLayout()
        {
            if (this.ParentLayout != null)
            {
                // Only a child whose string is empty or full is converted; an already incremental
                // string is left alone. This layout is both the target and the source of the
                // difference against the parent's merged layout.
                if (this.LayoutString == string.Empty || !JanusLayoutMerger.IsIncrementalLayout(this.LayoutString))
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    merger.CreateIncrementalLayout(this, this.ParentLayout.Layout, this);
                }
            }
        }

        /// <summary>
        /// Whether the layout stands in no layouts collection, as one that GetLayout returns or code creates.
        /// </summary>
        internal bool IsNotSaved
        {
            get
            {
                return this.parentCollection == null;
            }
        }

        /// <summary>
        /// Ends the parsing of a layout written in the page: its layout string is decoded and its CurrentLayout
        /// setting makes it the current layout.
        /// </summary>
        internal void EndParse()
        {
            // The string is decoded before the current flag is applied, as child layouts parsed in
            // AddParsedSubObject are.
            this.DecodeLayoutString();
            if (this.useIsCurrentLayout)
            {
                this.isCurrentLayout = true;
            }
        }

        /// <summary>
        /// Marks every value of the layout's state as changed, so that all of it is saved once tracking starts.
        /// </summary>
        internal void OnChanging()
        {
            GridEXHelper.SetBagDirty(this.ViewState);
        }

        internal void DecodeLayoutString()
        {
            // Turns HTML entities in the stored string back into characters; running it twice
            // would also decode text that was meant to keep entities.
            this.LayoutString = System.Web.HttpUtility.HtmlDecode(this.LayoutString);
        }

        internal void RaiseDataBinding()
        {
            // This layout's handlers run first, then each child raises its own event recursively,
            // so a whole tree is notified parent first.
            EventHandler eventHandler = ((EventHandler) (this.Events[EventDataBinding]));
            if (eventHandler != null)
            {
				eventHandler(this, EventArgs.Empty);
            }

			if (this.layouts != null && this.layouts.Count > 0)
            {
                foreach (GridEXLayout layout in this.layouts)
                {
                    layout.RaiseDataBinding();
                }
            }
        }

        /// <summary>
        /// The handler list is created only when a handler is added or an event is raised.
        /// </summary>
        private EventHandlerList Events
        {
            get
            {
                if (this.events == null)
                {
                    this.events = new EventHandlerList();
                }
                return this.events;
            }
        }

        #region IDataBindingsAccessor Members

        DataBindingCollection IDataBindingsAccessor.DataBindings
        {
            get
            {
				// Created on first access; HasDataBindings checks for null so it never creates the
				// collection.
				if (this.dataBindings == null)
				{
					this.dataBindings = new DataBindingCollection();
				}
				return this.dataBindings;
            }
        }

        bool IDataBindingsAccessor.HasDataBindings
        {
            get
            {
				if (this.dataBindings == null)
				{
					return false;
				}
				return (this.dataBindings.Count > 0);
            }
        }

        #endregion

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return this.Key;
            }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
			// Every value falls back to a default when missing, mirroring Serialize, which writes
			// only non-default values; layout references and child layouts are read into the
			// collections created by the constructor.
			this.Key = (string) JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
			PropertyValue prop = info["LayoutReferences"];
            if (prop != null)
            {
                prop.DeserializeObject(this.layoutReferences);
            }
            this.Description = (string)JanusLayoutReader.GetPropertyValue(info, "Description", typeof(string), string.Empty);
            // The layout string is read as RawXML and its XML text is kept.
            this.LayoutString = ((RawXML) JanusLayoutReader.GetPropertyValue(info, "LayoutString", typeof(RawXML), new RawXML(string.Empty))).XML;
            this.isCurrentLayout = (bool) JanusLayoutReader.GetPropertyValue(info, "IsCurrentLayout", typeof(bool), false);

			prop = info["ChildLayouts"];
            if (prop != null)
            {
                prop.DeserializeObject(this.layouts);
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Empty or false values are skipped, and Deserialize restores their defaults.
            if (this.Key != string.Empty)
            {
                writer.AddValue("Key", this.Key);
            }

            if (this.layoutReferences != null && this.layoutReferences.Count > 0)
            {
                writer.AddValue("LayoutReferences", this.layoutReferences);
            }
            if (this.Description != string.Empty)
            {
                writer.AddValue("Description", this.Description);
            }

            if (this.LayoutString != string.Empty)
            {
                PropertyValue layoutstring = new PropertyValue("LayoutString", new RawXML(this.LayoutString));
                writer.AddValue(layoutstring);
            }

            // The stored flag is written, not the grid-backed IsCurrentLayout property.
            if (this.isCurrentLayout)
			{
				writer.AddValue("IsCurrentLayout", this.isCurrentLayout);
			}

            if (this.layouts != null && this.layouts.Count > 0)
            {
                writer.AddValue("ChildLayouts", this.layouts);
            }
        }

        #endregion

        #region IJanusLayout Members

        IJanusLayout IJanusLayout.Clone()
        {
            // Same copy as Clone, so child layouts are not included.
            return (IJanusLayout) this.Clone();
        }

        IJanusControl IJanusLayout.Owner
        {
            get
            {
                return this.GridInstance;
            }
        }

        object Janus.Windows.Common.IJanusLayout.Owner
        {
            get
            {
                return this.GridInstance;
            }
        }

        string Janus.Windows.Common.IJanusLayout.DesignTimeName
        {
            get
            {
                return this.Key;
            }
        }

        #endregion

        #region IParserAccessor Members

        void IParserAccessor.AddParsedSubObject(object obj)
        {
            // Only nested GridEXLayout objects are kept; any other parsed content is ignored, and
            // each layout's string is decoded before it joins the child collection.
            if (obj is GridEXLayout)
            {
                GridEXLayout layout = (GridEXLayout)obj;
                layout.DecodeLayoutString();
                this.ChildLayouts.Add(layout);
            }
        }

        #endregion

        internal void ClearUndefinedChildViewstate()
        {
            // Nothing is done until the state bag exists.
            if (this.myViewState != null)
            {
                GridEXHelper.SetDefinedInViewState(this.myViewState);
            }
        }

        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.isTrackingViewState;
            }
        }

        void IStateManager.TrackViewState()
        {
            this.isTrackingViewState = true;
            // If the bag does not exist yet, the ViewState property starts its tracking when it is
            // created.
            if (this.myViewState != null)
            {
                ((IStateManager) this.myViewState).TrackViewState();
            }
        }

        void IStateManager.LoadViewState(object savedState)
        {
            // A null state is ignored; any other state creates the bag if needed before loading
            // into it.
            if (savedState == null)
            {
                return;
            }
            ((IStateManager)this.ViewState).LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
            // Null when no value was ever stored, so an untouched layout adds nothing to view
            // state.
            if (this.myViewState != null)
            {
                return ((IStateManager) this.myViewState).SaveViewState();
            }
            return null;
        }

        #endregion
    }
}
