// Stand-in for the host kernel's root object of a persistent store (the objects' manager).
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiManagerObject : UbiBaseObject
	{
		/// <summary>Stand-in for the factory of a root object.</summary>
		public new class Factory : UbiBaseObject.Factory
		{
			private bool _isRoot;

			protected Factory(object world, Type tp, string name) : base(world, tp, name) { }

			public bool IsRoot { get { return _isRoot; } }

			public void SetIsRoot() { _isRoot = true; }
		}

		public UbiManagerObject(Factory factory, UbiMainManager mainMng) : base(factory, mainMng) { }

		public object World { get { return ((Factory) GetFactory()).WorldObject; } }

		/// <summary>The objects of the collection whose string value of the column named in the filter (Column='value') matches.</summary>
		public UbiCollection GetAllInstances(UbiProperty property, string filter, string orderBy, string extra)
		{
			UbiCollection all = CollectionPropertyValue(property);
			UbiCollection res = new UbiCollection();
			string column = null, value = null;
			if (!string.IsNullOrEmpty(filter) && filter.IndexOf('=') > 0)
			{
				column = filter.Substring(0, filter.IndexOf('=')).Trim();
				value = filter.Substring(filter.IndexOf('=') + 1).Trim().Trim('\'');
			}
			foreach (UbiBaseObject o in all)
			{
				if (column == null) { res.Add(o); continue; }
				foreach (UbiProperty p in o.GetFactory().Properties)
					if (p.Name == column && Convert.ToString(o[p]) == value) res.Add(o);
			}
			return res;
		}

		public object GetValue(string path) { return null; }
	}
}
