// Stand-in for the host kernel's persistent object: built by its Factory, holds its property values.
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiBaseObject : UbiSerializableObject
	{
		private readonly Factory _factory;
		private readonly Hashtable _values = new Hashtable();

		/// <summary>Stand-in for the host kernel's class object of persistent objects: creates them and declares their properties.</summary>
		public class Factory : UbiClass
		{
			private readonly object _world;
			private readonly string _name;

			protected Factory(object world, Type tp, string name) : base(tp) { _world = world; _name = name; }

			public string Name { get { return _name; } }
			public object WorldObject { get { return _world; } }

			public virtual bool IsAbstract { get { return false; } }

			public virtual UbiBaseObject NewInstance(UbiMainManager mainMng) { throw new UbiException("cannot alloc instance of an abstract class"); }

			public UbiBaseObject NewInstance() { return NewInstance(null); }

			public void MakePrimaryKey(string name, UbiProperty[] properties) { new UbiIndex(this, name, properties, true, true); }

			public void MakePrimaryKey(string name, UbiProperty[] properties, string firstValue) { MakePrimaryKey(name, properties); }
		}

		public UbiBaseObject(Factory factory) { _factory = factory; }

		public UbiBaseObject(Factory factory, UbiMainManager mainMng) : this(factory) { }

		public UbiClass GetFactory() { return _factory; }

		public object this[UbiProperty property]
		{
			get { return _values[property.Name]; }
			set { _values[property.Name] = value; }
		}

		public int IntPropertyValue(UbiProperty property) { return UbiInteger.Unbox(_values[property.Name]); }

		public UbiCollection CollectionPropertyValue(UbiProperty property)
		{
			UbiCollection c = _values[property.Name] as UbiCollection;
			if (c == null) _values[property.Name] = c = new UbiCollection();
			return c;
		}
	}
}
