// Stand-in for the server's expression naming a resource (a prog or dictionary) by type and name.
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
	public class UbiValdazaResourceExpression : UbiValdazaExpression
	{
		private readonly string _resourceName;
		private readonly string _resourceType;
		private readonly Type _type;

		public UbiValdazaResourceExpression(string resourceName, string resourceType, Type type)
		{
			_resourceName = resourceName;
			_resourceType = resourceType;
			_type = type;
		}

		public string ResourceName { get { return _resourceName; } }
		public string ResourceType { get { return _resourceType; } }
		public override UbiDomain Domain { get { return UbiDomain.ForType(_type); } }
		public override string Format(bool exact) { return _resourceName; }

		public object GetCompileValue(ProgCompileContext compileContext) { return compileContext.GetResource(_resourceType, _resourceName); }

		protected internal override object GetValue(SbfContext context, object thisObj)
		{
			ProgEvalContext pc = context.ExpressionContext as ProgEvalContext;
			return pc == null ? null : GetCompileValue(pc.CompileContext);
		}
	}
}
