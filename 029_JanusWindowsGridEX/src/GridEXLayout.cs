// A saved layout of the grid: the grid's settings as layout XML under the "GridEX" key, the data source and
// member it binds to, and child layouts. A layout in a grid's Layouts collection can become its current
// layout; Update stores the grid's present settings in the current layout.
using System.ComponentModel;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	[System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(Janus.Windows.GridEX.Design.GridEXLayoutSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
	public class GridEXLayout : IJanusLayout, IJanusXmlLayoutsSupport
	{
		private string key = "";
		private string description = "";
		private string layoutString = "";
		private object dataSource;
		private string dataMember = "";
		private PersistenceMode layoutType = PersistenceMode.All;
		private JanusLayoutReferenceCollection layoutReferences = new JanusLayoutReferenceCollection();
		private GridEXLayoutCollection childLayouts;
		private GridEXLayoutCollection collection;
		private GridEX gridEXControl;
		private bool isCurrentLayout;

		// The grid a design-time layout was taken from; the layout carries no binding of its own.
		internal GridEX GridEXLayoutWithoutDataSourceDataMember;

		// Whether the grid's settings changed since the layout was applied or updated.
		internal bool LayoutChanged;

		public GridEXLayout()
		{
			this.childLayouts = new GridEXLayoutCollection(this);
		}

		[DefaultValue("")]
		public string Key
		{
			get { return this.key; }
			set { this.key = value == null ? "" : value; }
		}

		[DefaultValue("")]
		public string Description
		{
			get { return this.description; }
			set { this.description = value == null ? "" : value; }
		}

		[DefaultValue(""), Browsable(false)]
		public string LayoutString
		{
			get { return this.layoutString; }
			set { this.layoutString = value == null ? "" : value; }
		}

		[Browsable(false)]
		public JanusLayoutReferenceCollection LayoutReferences
		{
			get { return this.layoutReferences; }
		}

		[Browsable(false)]
		public GridEXLayoutCollection ChildLayouts
		{
			get { return this.childLayouts; }
		}

		public object DataSource
		{
			get { return this.dataSource; }
			set
			{
				this.dataSource = value;
				this.LayoutChanged = true;
			}
		}

		[DefaultValue("")]
		public string DataMember
		{
			get { return this.dataMember; }
			set
			{
				this.dataMember = value == null ? "" : value;
				this.LayoutChanged = true;
			}
		}

		// The binding the grid hands back when its own data source or member changes.
		internal object DataSourceV
		{
			set { this.dataSource = value; }
		}

		internal string DataMemberV
		{
			set { this.dataMember = value == null ? "" : value; }
		}

		// The parts of the grid the layout persists.
		internal PersistenceMode LayoutType
		{
			get { return this.layoutType; }
			set { this.layoutType = value; }
		}

		// The grid whose current layout this is.
		internal GridEX GridEXControl
		{
			get { return this.gridEXControl; }
			set
			{
				this.gridEXControl = value;
				this.isCurrentLayout = value != null;
			}
		}

		// The grid whose Layouts collection holds this layout (through its parents for a child layout).
		[Browsable(false)]
		public GridEX GridEX
		{
			get { return this.collection == null ? null : this.collection.GridEX; }
		}

		internal GridEXLayoutCollection Collection
		{
			get { return this.collection; }
			set { this.collection = value; }
		}

		public GridEXLayout ParentLayout
		{
			get { return this.collection == null ? null : this.collection.ParentLayout; }
		}

		// Whether the layout can be loaded: one made in code, or one that a grid's Layouts collection holds
		// (through its parents for a child layout).
		internal bool IsExternalLayout
		{
			get { return this.collection == null || this.GridEX != null; }
		}

		// The layout that holds the settings to apply.
		internal GridEXLayout ConnectedLayout
		{
			get { return this; }
		}

		public bool IsCurrentLayout
		{
			get { return this.GridEX != null ? this.GridEX.CurrentLayout == this : this.isCurrentLayout; }
		}

		// Stores the settings of the grid whose current layout this is.
		public void Update()
		{
			if (this.gridEXControl != null)
			{
				GridEXLayout layout = this.gridEXControl.GetLayout();
				this.layoutString = layout.layoutString;
				this.layoutReferences = layout.layoutReferences;
				this.LayoutChanged = false;
			}
		}

		string IJanusLayout.DesignTimeName
		{
			get { return this.key; }
		}

		object IJanusLayout.Owner
		{
			get { return this.GridEX; }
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

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			if (this.key != "")
				writer.AddValue("Key", this.key);
			if (this.description != "")
				writer.AddValue("Description", this.description);
			if (this.dataMember != "")
				writer.AddValue("DataMember", this.dataMember);
			if (this.layoutReferences.Count > 0)
				writer.AddValue("LayoutReferences", this.layoutReferences);
			if (this.childLayouts.Count > 0)
				writer.AddValue("ChildLayouts", this.childLayouts);
			if (this.layoutString != "")
				writer.AddValue("Layout", new RawXML(this.layoutString));
			if (this.IsCurrentLayout)
				writer.AddValue("IsCurrentLayout", true);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
			this.description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
			this.dataMember = (string)JanusLayoutReader.GetPropertyValue(reader, "DataMember", typeof(string), "");
			this.layoutReferences.Clear();
			reader.DeserializeObject("LayoutReferences", this.layoutReferences);
			reader.DeserializeObject("ChildLayouts", this.childLayouts);
			this.isCurrentLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "IsCurrentLayout", typeof(bool), false);
			this.layoutString = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, "Layout", typeof(RawXML), new RawXML(""))).XML;
		}

		internal bool ReadCurrentFlag()
		{
			return this.isCurrentLayout;
		}
	}
}
