// Stand-in for the host kernel's list (one that can be made read-only).
using System;
using System.Collections;

namespace Ubiquis.Kernel.Collections
{
	public class UbiArrayList : ArrayList
	{
		private bool _readOnly;

		public void SetReadOnly() { _readOnly = true; }
		public override bool IsReadOnly { get { return _readOnly; } }
		public override int Add(object value) { if (_readOnly) throw new NotSupportedException("read-only"); return base.Add(value); }
	}
}
