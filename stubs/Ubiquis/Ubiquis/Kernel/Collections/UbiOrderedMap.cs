// Stand-in for the host kernel's ordered map (built through its Builder).
using System;
using System.Collections;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Collections
{
	public class UbiOrderedMap
	{
		/// <summary>Builds an ordered map: keys kept in the order they were added.</summary>
		public class Builder
		{
			private readonly ArrayList _keys = new ArrayList();
			private readonly Hashtable _values = new Hashtable();

			public Builder(UbiMap.Domain domain) { }

			public int Count { get { return _keys.Count; } }

			/// <summary>The value at a position, in the order the keys were added.</summary>
			public object this[int index] { get { return _values[_keys[index]]; } }

			public void Add(object key, object value)
			{
				if (!_values.ContainsKey(key)) _keys.Add(key);
				_values[key] = value;
			}

			public void Remove(object key)
			{
				_keys.Remove(key);
				_values.Remove(key);
			}
		}
	}
}
