// Stand-in for the host kernel's evaluation context: a stack of frames of local variables.
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiEvaluationContext
	{
		private readonly ArrayList _frames = new ArrayList();

		public int OpenStackFrame()
		{
			_frames.Add(new Hashtable());
			return _frames.Count - 1;
		}

		public void CloseStackFrame(int frameId)
		{
			while (_frames.Count > frameId) _frames.RemoveAt(_frames.Count - 1);
		}

		public object GetLocal(string name)
		{
			for (int i = _frames.Count - 1; i >= 0; i--)
				if (((Hashtable) _frames[i]).ContainsKey(name)) return ((Hashtable) _frames[i])[name];
			return null;
		}

		public void SetLocal(string name, object value)
		{
			if (_frames.Count == 0) OpenStackFrame();
			((Hashtable) _frames[_frames.Count - 1])[name] = value;
		}
	}
}
