// Stand-in for the server's store of script variables of one scope.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public interface IVariableManager
	{
		object GetVar(ProgEvalContext ctx, object script, string name, UbiDomain type);
		void SetVar(ProgEvalContext ctx, object script, string name, object value, bool isInitialAssign, UbiDomain type);
	}
}
