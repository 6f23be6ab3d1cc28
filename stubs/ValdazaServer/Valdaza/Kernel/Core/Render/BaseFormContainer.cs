// Stand-in for the server's container of the values a form edits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Render
{
	public class BaseFormContainer
	{
		private readonly Hashtable _values = new Hashtable();

		public object GetValue(string name) { return _values[name]; }

		/// <summary>The value of a field, else the value of its binding.</summary>
		public object GetValue(string name, object binding) { return _values.ContainsKey(name) || binding == null ? _values[name] : _values[binding]; }
		public void SetValue(string name, object value) { _values[name] = value; }
	}
}
