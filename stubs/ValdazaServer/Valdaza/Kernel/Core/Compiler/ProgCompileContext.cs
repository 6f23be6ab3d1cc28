// Stand-in for the server's compile context: compiles attribute texts (constants and strings), resolves names, types and resources.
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
	public class ProgCompileContext : UbiCompilationContext
	{
		private readonly ValdazaServer _server;
		private readonly Stack _thisTypes = new Stack();
		private readonly ExpressionCompilerImpl _expressionCompiler = new ExpressionCompilerImpl();
		private bool _ignoreBinding;

		public ProgCompileContext(ValdazaServer server) { _server = server; }

		public ValdazaResourceManager ResourceManager { get { return new ValdazaResourceManager(_server); } }
		public ExpressionCompilerImpl ExpressionCompiler { get { return _expressionCompiler; } }
		public bool IgnoreBinding { get { return _ignoreBinding; } set { _ignoreBinding = value; } }
		public UbiDomain VoidType { get { return UbiDomain.ForType(typeof(void)); } }

		public void PushScope(bool newFrame) { Scope = new UbiScope(Scope); }
		public void PopScope() { if (Scope.Parent != null) Scope = Scope.Parent; }

		/// <summary>Pushes the type (a domain, or a script) that 'this' has in the expressions compiled next.</summary>
		public void PushThisType(object type) { _thisTypes.Push(type); }
		public object PopThisType() { return _thisTypes.Pop(); }

		/// <summary>
		/// Compiles the text of an attribute: a text that starts with '=' is a name that a registered compile-context extender
		/// or a data source resolves; any other text is a string constant.
		/// </summary>
		public UbiExpression Compile(string text) { return Compile(text, null); }

		public UbiExpression Compile(string text, string key)
		{
			if (text == null) return null;
			if (!text.StartsWith("=")) return new UbiConstantExpression(UbiString.DefaultDomain, text);
			string e = text.Substring(1).Trim();
			UbiExpression r = ResolveName(e);
			if (r == null) throw new UbiException((key != null ? key + ": " : "") + "cannot compile expression '" + e + "'");
			return r;
		}

		/// <summary>Asks the registered compile-context extenders, in their order, to resolve a name; else a data source of that name.</summary>
		public UbiExpression ResolveName(string name)
		{
			if (_server == null) return null;
			foreach (ICompileContextExtender ext in _server.CompileContextExtenders)
			{
				UbiExpression r = ext.ResolveName(this, name);
				if (r != null) return r;
			}
			ValdazaResource ds = _server.GetResource(ValdazaResourceStrings.DATASOURCE_RESOURCE, name);
			return ds == null ? null : new UbiValdazaResourceExpression(name, ValdazaResourceStrings.DATASOURCE_RESOURCE, ds.GetType());
		}

		public UbiDomain ResolveType(string name)
		{
			switch (name)
			{
				case "string": return UbiString.DefaultDomain;
				case "int": case "integer": return UbiInteger.Int32Domain;
				case "boolean": case "bool": return UbiBoolean.DefaultDomain;
				case "double": return Ubiquis.Kernel.Core.UbiDouble.DefaultDomain;
				case "void": return VoidType;
				default: return Ubiquis.Kernel.Domains.UbiCSharpObject.ObjectDomain;
			}
		}

		public ValdazaResource GetResource(string resourceType, string name) { return GetResource(resourceType, name, true); }

		public ValdazaResource GetResource(string resourceType, string name, bool load)
		{
			return _server == null ? null : _server.GetResource(resourceType, name);
		}

		/// <summary>Stand-in for the server's expression compiler helpers.</summary>
		public class ExpressionCompilerImpl
		{
			public UbiDomain CompileDomain(string typeName) { return UbiDomain.ForType(Type.GetType(typeName) ?? typeof(object)); }
			public UbiExpression MakeAssignable(UbiExpression target, UbiExpression value) { return value; }
		}
	}
}
