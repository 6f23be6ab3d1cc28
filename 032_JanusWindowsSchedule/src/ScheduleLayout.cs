/*
 * Holds one layout of a Schedule: a serialized layout string, layout references, data binding,
 * key, tag, description and a tree of child layouts. A child layout usually stores only its
 * differences from its parent, and GetMergedLayout rebuilds the full layout by merging up the
 * parent chain. Update and IsDirty both compare against schedule.GetLayout(), so they act only
 * once the schedule field has been set through OwnerSchedule. Schedule and ParentLayout are
 * derived from the owning collection instead. The Save overloads and loaders write and read the
 * layout under the root name "ScheduleLayout". The IJanusXmlLayoutsSupport members map the fields
 * to and from named values.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.IO;
using System.Xml;
using Janus.Windows.Schedule.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The converter in HourRangeConverter.cs describes an instance as a call to its parameterless
	/// constructor with no arguments, so designer code first creates an empty layout.
	/// </summary>
	[TypeConverter(typeof(ScheduleLayoutConverter))]
	[DesignerSerializer(typeof(ScheduleLayoutSerializer), typeof(CodeDomSerializer))]
	public class ScheduleLayout : System.ICloneable, Janus.Windows.Common.IJanusLayout, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// The child collection is given this layout as its owner. A new layout has no parent
		/// collection, so Schedule and ParentLayout return null until it is added to a collection.
		/// </summary>
		public ScheduleLayout()
		{
			childLayouts = new ScheduleLayoutCollection(this);
			_layoutReferences = new JanusLayoutReferenceCollection();
			parent = null;
		}

		#region Properties

        /// <summary>
        /// Setting a non-null schedule marks the layout as current, and setting null clears that
        /// flag. Assigning the same schedule again leaves isCurrentLayout untouched.
        /// </summary>
        internal Schedule OwnerSchedule
        {
            get { return schedule; }
            set
            {
                if (schedule != value)
                {
                    if (value == null)
                        isCurrentLayout = false;

                    schedule = value;

                    if (schedule != null)
                        isCurrentLayout = true;
                }
            }
        }

        /// <summary>
        /// A string that can be used to identify a layout within a layout collection.
        /// </summary>
        [DefaultValue("")]
        public string Key
        {
            get { return _key; }
            set 
            {
                if (_key != value)
                {
                    // The check is case-insensitive, so changing "Day" to "day" skips the Contains
                    // test and succeeds. A real clash throws and leaves the old key in place. A
                    // detached layout accepts any key.
                    if (parentCollection != null && String.Compare(_key, value, true) != 0 && parentCollection.Contains(value))
                        throw new InvalidOperationException("Another layout under the same parent with the specified key value already exists");
                    _key = value;
                }
            }
        }

        /// <summary>
        /// A user-specific value which can be used to store extra information in a layout.
        /// </summary>
        [TypeConverter("System.ComponentModel.StringConverter")]
        [DefaultValue(null)]
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        internal PersistenceMode PersistenceMode
        {
            get { return _persistenceMode; }
            set { _persistenceMode = value; }
        }

        [Localizable(true)]
        [Browsable(false)]
        [DefaultValue("")]
        public string LayoutString
		{
			get { return _layoutString; }
			set { _layoutString = value;}
		}

        /// <summary>
        /// Gets or sets the value indicating whether this instance is the current layout of the owning Schedule.
        /// </summary>
        [DefaultValue(false)]
        public bool IsCurrentLayout
        {
            // When the layout belongs to a schedule, the answer comes from Schedule.CurrentLayout.
            // A detached layout, for example one that was just deserialized, reports the stored
            // flag instead.
            get 
            { 
                if (Schedule != null)
                {
                    if (Schedule.CurrentLayout == this)
                        return true;
                    else
                        return false;
                }
                else
                    return isCurrentLayout; 
            }
            set
            {
                if (parentCollection != null)
                {
                    // Setting false clears CurrentLayout only when this layout is the current one.
                    // Another current layout is left alone.
                    if (value)
                        parentCollection.Schedule.CurrentLayout = this;
                    else if (parentCollection.Schedule.CurrentLayout == this)
                        parentCollection.Schedule.CurrentLayout = null;
                }
                else
                    isCurrentLayout = value;
            }
        }

        /// <summary>
        /// Recursive. A root layout returns itself, not a copy. For a grandchild, the root is
        /// merged with the child into a new layout, and that result is then merged with the
        /// grandchild. The merged layout takes this layout's data binding, not the parent's.
        /// </summary>
        internal ScheduleLayout GetMergedLayout()
        {
            if (ParentLayout == null)
                return this;
            
            JanusLayoutMerger merger = new JanusLayoutMerger();
            ScheduleLayout parentLayout = ParentLayout.GetMergedLayout();
            ScheduleLayout mergedLayout = new ScheduleLayout();
            merger.MergeLayouts(mergedLayout, parentLayout, this);

            mergedLayout.dataMember = this.DataMember;
            mergedLayout.dataSource = this.DataSource;

            return mergedLayout;
        }

        /// <summary>
        /// Distinct from the schedule field: this comes from the owning collection, while the field
        /// is set through OwnerSchedule.
        /// </summary>
        internal Schedule Schedule
        {
            get
            {
                if (parentCollection != null)
                    return parentCollection.Schedule;
                return null;
            }
        }

        [Browsable(false)]
        public ScheduleLayout ParentLayout
        {
            get
            {
                // A layout in a top-level collection gets null here, which marks it as a root
                // layout.
                if (parentCollection != null)
                    return parentCollection.ParentLayout;
                return null;
            }
        }
        internal ScheduleLayoutCollection ParentCollection
        {
            get { return parentCollection; }
            set { parentCollection = value; }
        }

		#endregion

		#region Public methods

		/// <summary>
		/// Updates the current layout from the owning control.
		/// </summary>
		public void Update()
		{
			// Does nothing unless the schedule field is set. A root layout takes a full copy of
			// the schedule's current state. A child layout stores only its differences from the
			// parent's merged layout. Both branches clear isDirty.
			if (schedule != null)
			{
                if (ParentLayout == null)
                {
                    ScheduleLayout layout = schedule.GetLayout();
                    this._layoutString = layout._layoutString;
                    // Shares the returned layout's reference collection object instead of copying
                    // its entries.
                    this._layoutReferences = layout._layoutReferences;
                    this.dataSource = layout.dataSource;
                    this.dataMember = layout.dataMember;
                    isDirty = false;
                }
                else
                {
                    JanusLayoutMerger merger = new JanusLayoutMerger();
                    ScheduleLayout currentLayout = schedule.GetLayout();

                    this.dataSource = currentLayout.dataSource;
                    this.dataMember = currentLayout.dataMember;
                    
                    merger.CreateIncrementalLayout(this, ParentLayout.GetMergedLayout(), currentLayout);
                    isDirty = false;
                }
			}
		}

		/// <summary>
		/// Saves the layout as binary data to a stream.
		/// </summary>
		/// <param name="stream">A Stream object used to save layout data to a file.</param>
		public void Save(System.IO.Stream stream)
		{
			// The root name "ScheduleLayout" must match the name the loaders look up, or loading
			// throws ArgumentException.
			PropertyValue property = new PropertyValue("ScheduleLayout", this);
			property.LayoutType = PropertyValue.JanusClassTypeNames.ScheduleLayout;
			JanusLayoutWriter writer = new JanusLayoutWriter(property, true);
		
			writer.FillStream(stream);
		}

		/// <summary>
		/// Saves the layout in Xml format to an XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">An XmlWriter that will save the layout to an XML file.</param>
		public void Save(System.Xml.XmlWriter xmlWriter)
		{
			PropertyValue property = new PropertyValue("ScheduleLayout", this);
			property.LayoutType = PropertyValue.JanusClassTypeNames.ScheduleLayout;
			JanusLayoutWriter writer = new JanusLayoutWriter(property, false);
		
			// WriteRaw passes the writer's text through unchanged, so the XmlWriter adds no
			// escaping or checking.
			xmlWriter.WriteRaw(writer.ToString());
		}

		public string GetXmlString()
		{
			PropertyValue property = new PropertyValue("ScheduleLayout", this);
			property.LayoutType = PropertyValue.JanusClassTypeNames.ScheduleLayout;
			JanusLayoutWriter writer = new JanusLayoutWriter(property, false);

			return writer.ToString();
		}

		public static ScheduleLayout FromStream(Stream stream)
		{
			ScheduleLayout layout = new ScheduleLayout();
			// Load fills this new instance in place. A load that fails throws, and the partly
			// filled layout is discarded.
			layout.Load(stream);
			return layout;
		}

		private void Load(Stream stream)
		{
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			PropertyValue rootProperty = reader["ScheduleLayout"];
			if (rootProperty == null)
                throw new System.ArgumentException("Could not find root property 'ScheduleLayout' in layout data. Perhaps the data is corrupted, or unintended input.");
			// Deserializes by the root name through the reader, whereas the XML loaders call
			// DeserializeObject on the root property itself.
			reader.DeserializeObject("ScheduleLayout", this);
		}

		public static ScheduleLayout FromXMLString(string xmlString)
		{
			ScheduleLayout layout = new ScheduleLayout();
			JanusLayoutReader reader = JanusLayoutReader.FromString(xmlString);
			PropertyValue rootProperty = reader["ScheduleLayout"];
			if (rootProperty == null)
				throw new System.ArgumentException("Could not find root property 'ScheduleLayout' in layout data. Perhaps the data is corrupted, or unintended input.");
			rootProperty.DeserializeObject(layout);
			return layout;
		}

		public static ScheduleLayout FromXMLReader(System.Xml.XmlReader xmlReader)
		{
			ScheduleLayout layout = new ScheduleLayout();
			XmlDocument doc = new XmlDocument();
			// The whole reader is loaded into an XmlDocument before the root property is looked
			// up.
			doc.Load(xmlReader);

			JanusLayoutReader reader = JanusLayoutReader.FromParentNode(doc);
			PropertyValue rootProperty = reader["ScheduleLayout"];
			if (rootProperty == null)
				throw new System.ArgumentException("Could not find root property 'ScheduleLayout' in layout data. Perhaps the data is corrupted, or unintended input.");
			rootProperty.DeserializeObject(layout);
			return layout;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Shallow clone. The reference objects are added to a new collection. Child layouts,
		/// parent collection, schedule, the current flag and PersistenceMode are not copied, so the
		/// clone is detached.
		/// </summary>
		public object Clone()
		{
			ScheduleLayout layout = new ScheduleLayout();

			layout._key = _key;
			layout._layoutString = _layoutString;

			foreach (JanusLayoutReference reference in _layoutReferences)
				layout.LayoutReferences.Add(reference);

			layout.dataMember = dataMember;
			layout.dataSource = dataSource;
			layout._tag = this._tag;
			layout.description = description;

			return layout;
		}

		public ScheduleLayout CloneLayout(bool includeChildren)
		{
			ScheduleLayout layout = (ScheduleLayout) Clone();

			if (includeChildren)
			{
				// Each child is cloned recursively with its own children and added to the clone's
				// collection.
				foreach (ScheduleLayout childLayout in childLayouts)
				{
					layout.childLayouts.Add(childLayout.CloneLayout(true));
				}
			}

			return layout;
		}

		/// <summary>
		/// Returns true if the layout needs to be updated with the Update() method.
		/// </summary>
		/// <returns>True if the layout is out-of-date, otherwise - false.</returns>
		public bool IsDirty()
		{
			// A detached layout never reports dirty. Otherwise the schedule's current state is
			// compared with the merged layout, so an unchanged child counts as clean even though
			// it stores only differences.
			if (schedule != null)
			{
				if (isDirty)
					return true;
				ScheduleLayout newLayout = schedule.GetLayout();
				bool dirty = !newLayout.LayoutEquals(this.GetMergedLayout());
				return dirty;
			}

			return false;
		}

		/// <summary>
		/// The data source is compared by reference and the strings by value. Any layout reference
		/// on either side makes the layouts unequal. For example, identical strings with one
		/// reference on either side still return false.
		/// </summary>
		private bool LayoutEquals(ScheduleLayout layout)
		{
			if (dataSource != layout.dataSource)
				return false;
			if (dataMember != layout.dataMember)
				return false;
			if (layout._layoutString != _layoutString)
				return false;
			if (layout.LayoutReferences.Count > 0 || LayoutReferences.Count > 0)
				return false;
			return true;
		}

		/// <summary>
		/// Returns true, if this layout is a 'stand-alone' layout, or false if it is an incremental layout
		/// that relies on another layout as a base.
		/// </summary>
		[Browsable(false)]
		public bool StandAlone
		{
			get
            { 
                // An empty layout string counts as stand-alone.
                if (_layoutString != "" && JanusLayoutMerger.IsIncrementalLayout(_layoutString) == true)
				    return false;
			    else
				    return true;
            }
		}

        /// <summary>
        /// Converts an incremental layout into a stand-alone layout.
        /// If the layout is already a stand alone layout, the clone of that layout is returned.
        /// </summary>
        public ScheduleLayout ConvertToStandAlone()
        {
            // A stand-alone layout returns a copy without children. An incremental layout returns
            // the merged result, with this layout's identity fields copied onto it and the current
            // flag cleared.
            if (this.StandAlone)
                return this.CloneLayout(false);

            ScheduleLayout mergedLayout = this.GetMergedLayout();
            mergedLayout.dataMember = this.dataMember;
            mergedLayout.dataSource = this.dataSource;
            mergedLayout.isCurrentLayout = false;
            mergedLayout._key = this._key;
            mergedLayout._tag = this._tag;
            mergedLayout.description = this.description;
            return mergedLayout;
        }
		#endregion

        #region IJanusXmlLayoutsSupport Members

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
        {
            get { return _key; }
        }

        bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
        {
            get 
            {
                return null;
            }
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
        {
            // Missing values fall back to the defaults given here. The references are cleared
            // first so that loaded entries replace existing ones. Child layouts are read into the
            // existing collection without clearing it.
            _key = (string) JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
			_layoutReferences.Clear();
			reader.DeserializeObject("LayoutReferences", _layoutReferences);
			isCurrentLayout = (bool) JanusLayoutReader.GetPropertyValue(reader, "IsCurrentLayout", typeof(bool), false);
			description = (string) JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
			reader.DeserializeObject("ChildLayouts", childLayouts);
			
			// A tag is stored as text. When "Tag.Type" is present, the text is converted to that
			// type. If the type cannot be resolved or converted, the raw string is kept.
			string tagValue = (string) JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
			if (tagValue != null)
			{
				string tagType = (string) JanusLayoutReader.GetPropertyValue(reader, "Tag.Type", typeof(string), null);
				if (tagType == null)
				{
					_tag = tagValue;
				}
				else
				{
					try
					{
						_tag = PropertyValue.ConvertValue(tagValue, System.Type.GetType(tagType));
					}
					catch (Exception)
					{
						_tag = tagValue;
					}
				}
			}
			// The layout string is stored as raw XML under the same name as the root element.
			_layoutString = ((RawXML) JanusLayoutReader.GetPropertyValue(reader, "ScheduleLayout", typeof(RawXML), new RawXML(""))).XML;
        }

        void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            // Values equal to their defaults are omitted, and Deserialize restores those defaults.
            // "Tag.Type" is written only for tags that are not strings, which matches the string
            // fallback on reading. IsCurrentLayout is written from the field, not from the
            // property.
            if (_key != "")
                writer.AddValue("Key", _key);
			if (_layoutReferences.Count > 0)
				writer.AddValue("LayoutReferences", _layoutReferences);
			if (description != "")
				writer.AddValue("Description", description);
			if (childLayouts.Count > 0)
				writer.AddValue("ChildLayouts", childLayouts);
			if (_layoutString != "")
				writer.AddValue("ScheduleLayout", new RawXML(_layoutString));
			if (isCurrentLayout)
				writer.AddValue("IsCurrentLayout", isCurrentLayout);

			if (_tag != null)
			{
				if (!(_tag is string))
					writer.AddValue("Tag.Type", _tag.GetType().FullName);
				writer.AddValue("Tag", _tag);
			}
        }

        #endregion

        #region IJanusLayout Members

        string Janus.Windows.Common.IJanusLayout.DesignTimeName
        {
            get
            {
                // For example, a top-level layout at index 2 is named "ScheduleLayout 2", while a
                // child at index 0 is named just "0".
                if (this.ParentCollection == null)
                    return "<Unattached> ScheduleLayout";
                if (this.ParentLayout == null)
                    return "ScheduleLayout " + this.ParentCollection.IndexOf(this).ToString();
                else
                    return this.ParentCollection.IndexOf(this).ToString();
            }
        }

        object Janus.Windows.Common.IJanusLayout.Owner
        {
            get
            {
                // Children report their parent layout and top-level layouts report the
                // collection's schedule. Only a detached layout falls back to the parent field.
                if (this.ParentLayout == null)
                {
                    if (this.ParentCollection == null)
                        return parent;
                    else
                        return this.ParentCollection.Schedule;
                }
                else
                    return this.ParentLayout;
            }
        }

        #endregion

        /// <summary>
        /// Set only through OwnerSchedule. Update, IsDirty and SetDataBinding use this field, while
        /// the DataSource and DataMember setters use the Schedule property.
        /// </summary>
        internal Schedule schedule;
        private object _tag;
        internal bool isCurrentLayout;
        private ScheduleLayoutCollection parentCollection;
        private bool isDirty;
        /// <summary>
        /// Read only by IJanusLayout.Owner, and only when the layout has no parent collection.
        /// </summary>
        internal Schedule parent;
        private object dataSource;
        private JanusLayoutReferenceCollection _layoutReferences;
        private ScheduleLayoutCollection childLayouts;
        /// <summary>
        /// Empty means no key. Serialize omits an empty key and Deserialize restores "" when none
        /// is stored.
        /// </summary>
        private string _key = "";
		private PersistenceMode _persistenceMode = PersistenceMode.All;
        private string _layoutString = "";
        private string description = "";
		private string dataMember = "";
        #region Properties

        [Description("Represents a string that can be used to store an informational description in the layout.")]
        [DefaultValue("")]
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [Browsable(false)]
        [DefaultValue(null)]
		[Description("Represents the data source from which the Schedule control displays its data when this instance is the current layout.")]
		public object DataSource
		{
			get { return dataSource; }
			set 
			{ 
				// The Disposed subscription moves from the old component to the new one. When the
				// bound component is disposed, the binding resets to null and the schedule is
				// rebound.
				if (dataSource != value)
				{
					if (dataSource is System.ComponentModel.IComponent)
						((System.ComponentModel.IComponent)dataSource).Disposed -= new EventHandler(OnDataSourceDisposed);

					dataSource = value;

					if (dataSource is System.ComponentModel.IComponent)
						((System.ComponentModel.IComponent)dataSource).Disposed += new EventHandler(OnDataSourceDisposed);

					if (Schedule != null)
						Schedule.SetDataBinding(dataSource, dataMember);
				}
			}
		}

		private void OnDataSourceDisposed(object sender, EventArgs e)
		{
			// Goes through the property so that the handler is unsubscribed and the schedule is
			// rebound.
			DataSource = null;
		}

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
					if (Schedule != null)
						Schedule.SetDataBinding(dataSource, dataMember);
				}
			}
		}

		/// <summary>
		/// Unlike the property setters, this changes no Disposed subscription and notifies the
		/// schedule field, not Schedule. Both values are assigned before the single rebind, so the
		/// schedule never sees a half-updated binding.
		/// </summary>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			this.dataSource = dataSource;
			this.dataMember = dataMember;
			if (schedule != null)
				schedule.SetDataBinding(this.dataSource, this.dataMember);
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public JanusLayoutReferenceCollection LayoutReferences
        {
            get { return _layoutReferences; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public ScheduleLayoutCollection ChildLayouts
        {
            get { return childLayouts; }
        }

		/// <summary>
		/// Only child layouts are affected. An empty or full layout string is replaced by the
		/// differences from the parent's merged layout, using this layout as both target and
		/// source.
		/// </summary>
		internal void CreateRelativeLayoutIfNeeded()
		{
			if (ParentLayout != null)
			{
				if (this._layoutString == "" || !JanusLayoutMerger.IsIncrementalLayout(this._layoutString))
				{
					JanusLayoutMerger merger = new JanusLayoutMerger();
					merger.CreateIncrementalLayout(this, ParentLayout.GetMergedLayout(), this);
				}
			}
		}

		/// <summary>
		/// Depth-first search that checks this layout before its children. It returns the first
		/// layout whose stored current flag is set, or null when none is set in this subtree.
		/// </summary>
		internal ScheduleLayout GetParentLayoutTopoLayout()
		{
			if (isCurrentLayout)
				return this;
			foreach (ScheduleLayout layout in childLayouts)
			{
				ScheduleLayout returnLayout = layout.GetParentLayoutTopoLayout();
				if (returnLayout != null)
					return returnLayout;
			}
			return null;
		}

		/// <summary>
		/// The message given when a layout whose ancestors are not complete layouts is loaded.
		/// </summary>
		internal const string ChildInvalidLayout = "The layout is an incremental layout without a complete parent layout and can not be loaded.";

		internal bool IsTopoLayout
		{
			get
			{
				// A full layout is complete. An incremental layout is complete only if some
				// ancestor is a full layout, so an incremental root returns false, the case
				// ChildInvalidLayout describes.
				if (JanusLayoutMerger.IsIncrementalLayout(_layoutString))
				{
					if (ParentLayout == null)
						return false;
					else
						return ParentLayout.IsTopoLayout;
				}
				else
					return true;
			}
		}
        #endregion
    }
}
