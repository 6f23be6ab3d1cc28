// A named layout of a UIPanelManager's panels: where each panel is docked, floats or hides, kept as XML
// (LayoutString). Layouts stand in the manager's Layouts or in another layout's ChildLayouts.
using System;
using System.ComponentModel;
using System.IO;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock
{
	public class UIPanelLayout : IJanusLayout
	{
		private const string RootName = "UIPanelLayout";

		private string _key = "";
		private string _description = "";
		private string _layoutString = "";
		private object _tag;
		private UIPanelLayoutCollection _layoutCollection;
		private UIPanelLayoutCollection _childLayouts;
		private JanusLayoutReferenceCollection _layoutReferences = new JanusLayoutReferenceCollection();

		public UIPanelLayout()
		{
			_childLayouts = new UIPanelLayoutCollection(this);
		}

		/// <summary>
		/// The key that names the layout in its collection (unique there, whatever the case).
		/// </summary>
		[DefaultValue("")]
		public string Key
		{
			get { return _key; }
			set
			{
				if (value == null)
					value = "";
				if (_key == value)
					return;
				if (_layoutCollection != null && string.Compare(_key, value, true) != 0 && _layoutCollection.Contains(value))
					throw new InvalidOperationException("The key is already used by another layout in the collection.");
				_key = value;
			}
		}

		[DefaultValue("")]
		public string Description
		{
			get { return _description; }
			set { _description = value == null ? "" : value; }
		}

		[DefaultValue(null)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		[Browsable(false)]
		public string LayoutString
		{
			get { return _layoutString; }
			set { _layoutString = value == null ? "" : value; }
		}

		[Browsable(false)]
		public JanusLayoutReferenceCollection LayoutReferences
		{
			get { return _layoutReferences; }
		}

		/// <summary>
		/// The collection that holds the layout, or null.
		/// </summary>
		[Browsable(false)]
		public UIPanelLayoutCollection LayoutCollection
		{
			get { return _layoutCollection; }
		}

		[Browsable(false)]
		public UIPanelLayout ParentLayout
		{
			get { return _layoutCollection != null ? _layoutCollection.ParentLayout : null; }
		}

		/// <summary>
		/// True for a layout of the manager's own collection (or one in no collection).
		/// </summary>
		[Browsable(false)]
		public bool IsRoot
		{
			get { return ParentLayout == null; }
		}

		[Browsable(false)]
		public UIPanelLayoutCollection ChildLayouts
		{
			get { return _childLayouts; }
		}

		/// <summary>
		/// The manager of the collections the layout stands in, or null.
		/// </summary>
		[Browsable(false)]
		public UIPanelManager PanelManager
		{
			get { return _layoutCollection != null ? _layoutCollection.GetOwner() : null; }
		}

		[Browsable(false)]
		public bool IsCurrentLayout
		{
			get { return PanelManager != null && PanelManager.CurrentLayout == this; }
		}

		internal void SetLayoutCollection(UIPanelLayoutCollection collection)
		{
			_layoutCollection = collection;
		}

		/// <summary>
		/// Takes the manager's panels as they are now into the layout.
		/// </summary>
		public void Update()
		{
			UIPanelManager manager = PanelManager;
			if (manager != null)
				_layoutString = manager.GetLayout().LayoutString;
		}

		/// <summary>
		/// A copy with the same key, description, tag and panels, in no collection; with
		/// includeChildren, the child layouts are copied too.
		/// </summary>
		public UIPanelLayout CloneLayout(bool includeChildren)
		{
			UIPanelLayout clone = new UIPanelLayout();
			clone._key = _key;
			clone._description = _description;
			clone._tag = _tag;
			clone._layoutString = _layoutString;
			if (includeChildren)
			{
				foreach (UIPanelLayout child in _childLayouts)
					clone.ChildLayouts.Add(child.CloneLayout(true));
			}
			return clone;
		}

		public void Save(Stream stream)
		{
			JanusLayoutWriter writer = new JanusLayoutWriter(new PropertyValue(RootName, this), true);
			writer.FillStream(stream);
		}

		public static UIPanelLayout FromStream(Stream stream)
		{
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			PropertyValue root = reader[RootName];
			if (root == null)
				throw new ArgumentException("The stream holds no panel layout.");
			UIPanelLayout layout = new UIPanelLayout();
			root.DeserializeObject(layout);
			return layout;
		}

		#region IJanusLayout

		string IJanusLayout.DesignTimeName
		{
			get { return _key; }
		}

		object IJanusLayout.Owner
		{
			get { return PanelManager; }
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return _key; }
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
			if (_key.Length > 0)
				writer.AddValue("Key", _key);
			if (_description.Length > 0)
				writer.AddValue("Description", _description);
			if (_tag != null)
				writer.AddValue("Tag", _tag.ToString());
			if (_childLayouts.Count > 0)
				writer.AddValue("ChildLayouts", _childLayouts);
			if (_layoutString.Length > 0)
				writer.AddValue("LayoutString", new RawXML(_layoutString));
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			_key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), "");
			_description = (string)JanusLayoutReader.GetPropertyValue(reader, "Description", typeof(string), "");
			_tag = JanusLayoutReader.GetPropertyValue(reader, "Tag", typeof(string), null);
			_childLayouts.Clear();
			PropertyValue children = reader["ChildLayouts"];
			if (children != null)
				children.DeserializeObject(_childLayouts);
			_layoutString = ((RawXML)JanusLayoutReader.GetPropertyValue(reader, "LayoutString", typeof(RawXML), new RawXML(""))).XML;
		}

		#endregion
	}
}
