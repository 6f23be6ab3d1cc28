// The layouts of a Ribbon, or the child layouts of a RibbonLayout.
using System;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Ribbon
{
	public class RibbonLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private RibbonLayout parentLayout;
		private Ribbon ribbon;

		internal RibbonLayoutCollection(Ribbon ribbon)
		{
			this.ribbon = ribbon;
		}

		internal RibbonLayoutCollection(RibbonLayout parentLayout)
		{
			this.parentLayout = parentLayout;
		}

		/// <summary>
		/// The layout that holds this collection, or null for the Ribbon's own collection.
		/// </summary>
		internal RibbonLayout Layout
		{
			get { return this.parentLayout; }
		}

		/// <summary>
		/// The Ribbon at the root of the layout tree this collection belongs to.
		/// </summary>
		internal Ribbon Ribbon
		{
			get
			{
				if (this.parentLayout != null)
					return this.parentLayout.Collection;
				return this.ribbon;
			}
		}

		public int Add(RibbonLayout layout)
		{
			return this.List.Add(layout);
		}

		public void Remove(RibbonLayout layout)
		{
			this.List.Remove(layout);
		}

		public bool Contains(RibbonLayout layout)
		{
			return this.List.Contains(layout);
		}

		public bool Contains(string key)
		{
			return this[key] != null;
		}

		public int IndexOf(RibbonLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		public RibbonLayout this[int index]
		{
			get { return (RibbonLayout)this.List[index]; }
		}

		public RibbonLayout this[string key]
		{
			get
			{
				foreach (RibbonLayout layout in this)
				{
					if (string.Compare(layout.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
						return layout;
				}
				return null;
			}
		}

		protected override void OnInsert(int index, object value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			if (((RibbonLayout)value).ParentCollection != null)
				throw new InvalidOperationException("The layout already belongs to a collection.");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((RibbonLayout)value).ParentCollection = this;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Ribbon owner = this.Ribbon;
			if (owner != null && owner.CurrentLayout == value)
				owner.CurrentLayout = null;
			((RibbonLayout)value).ParentCollection = null;
		}

		protected override void OnClear()
		{
			foreach (RibbonLayout layout in this)
				layout.ParentCollection = null;
		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return "RibbonLayout"; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			int i = 0;
			foreach (RibbonLayout layout in this)
			{
				writer.AddValue("RibbonLayout" + i, layout);
				i++;
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Clear();
			int i = 0;
			PropertyValue value = reader["RibbonLayout" + i];
			while (value != null)
			{
				RibbonLayout layout = new RibbonLayout();
				value.DeserializeObject(layout);
				this.Add(layout);
				i++;
				value = reader["RibbonLayout" + i];
			}
		}

		#endregion
	}
}
