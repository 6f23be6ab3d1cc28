// Stand-in for the server's base of expressions that the tag package adds to the expression language.
using System;
using System.Collections;
using System.Globalization;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.Compiler
{
	public abstract class UbiValdazaExpression : UbiExpression
	{
		public object UbiHttpSession { get { return null; } }

		public virtual bool PropagateOperation(UbiOperation operation, UbiOperationParameter parameter, bool unused) { return PropagateOperation(operation, parameter); }
	}
}
