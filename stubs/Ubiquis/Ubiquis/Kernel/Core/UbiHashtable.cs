// Stand-in for the host kernel's hashtable (one that can be made read-only).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiHashtable : Hashtable
	{
		private bool _readOnly;

		public UbiHashtable() { }
		public UbiHashtable(UbiLock lck) { }

		public void SetReadOnly() { _readOnly = true; }
		public override bool IsReadOnly { get { return _readOnly; } }

		public override object this[object key]
		{
			get { return base[key]; }
			set { if (_readOnly) throw new NotSupportedException("read-only"); base[key] = value; }
		}

		public override void Add(object key, object value) { if (_readOnly) throw new NotSupportedException("read-only"); base.Add(key, value); }
		public override void Remove(object key) { if (_readOnly) throw new NotSupportedException("read-only"); base.Remove(key); }
		public override void Clear() { if (_readOnly) throw new NotSupportedException("read-only"); base.Clear(); }
	}
}
