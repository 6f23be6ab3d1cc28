// Stand-in for the server's position of an element in its page-definition file.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.CoreElements
{
	public class ValdazaFilePosition
	{
		public ValdazaFilePosition(string file, int line) { File = file; Line = line; }

		public string File { get; private set; }
		public int Line { get; private set; }

		public override string ToString() { return File + "(" + Line + ")"; }
	}
}
