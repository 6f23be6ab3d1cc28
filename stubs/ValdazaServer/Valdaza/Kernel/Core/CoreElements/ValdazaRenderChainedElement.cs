// Stand-in for the server's element chained to a resource (by name or set directly) and to a data source.
using System;
using System.Collections;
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
	public class ValdazaRenderChainedElement : ValdazaRenderContainerElement
	{
		public new class Factory : ValdazaRenderContainerElement.Factory
		{
			public readonly UbiValdazaProperty ResourceProperty;
			public readonly UbiValdazaProperty DataSourceProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				ResourceProperty = new UbiValdazaProperty(this, "resourceName", "resource", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
				DataSourceProperty = new UbiValdazaProperty(this, "dataSourceExp", "datasource", UbiCSharpObjectDomain, ValdazaExpressionModeEnum.Expression);
			}

			private static UbiDomain UbiCSharpObjectDomain { get { return Ubiquis.Kernel.Domains.UbiCSharpObject.ObjectDomain; } }
		}

		private object _resourceName;
		private object _dataSource;
		private object _resource;
		private string _destination;
		private bool _popupMode;
		private string _popupInSubContext;

		public ValdazaRenderChainedElement(Factory factory, object parent) : base(factory, parent) { }

		public string ResourceName { get { return Format(_resourceName); } set { _resourceName = Parse(value); } }
		public string DataSourceExp { get { return Format(_dataSource); } set { _dataSource = Parse(value); } }
		public string Destination { get { return _destination; } set { _destination = value; } }
		public bool PopupMode { get { return _popupMode; } set { _popupMode = value; } }
		public string PopupInSubContext { get { return _popupInSubContext; } set { _popupInSubContext = value; } }

		public virtual string SubResourceType { get { return null; } }

		public bool IsDatabound { get { return _dataSource != null; } }

		public virtual int GetNumberColunm() { return 1; }

		public void SetResource(object resource) { _resource = resource; }

		public string GetResourceSt(ProgEvalContext evalCtx) { return GetStringValue(_resourceName, evalCtx); }

		/// <summary>The resource set on this element, else the one its resource attribute names.</summary>
		public object GetResource(RenderingContext ctx)
		{
			if (_resource != null || _resourceName == null) return _resource;
			return GetResource(ctx.CompileContext, ctx.EvalContext, GetResourceSt(ctx.EvalContext), SubResourceType, true, this);
		}

		public object GetDataSource(RenderingContext ctx) { return GetValue(_dataSource, ctx.EvalContext); }

		public object GetDataSource(ProgCompileContext compileContext, ProgEvalContext evalCtx, bool load, object param) { return GetExpression(_dataSource); }

		public virtual object GetDataSourceType(ProgCompileContext cCtx) { return null; }

		public object GetResource(ProgCompileContext compileContext, ProgEvalContext evalCtx, bool load, object param, bool silent)
		{
			if (_resource != null || _resourceName == null) return _resource;
			return GetResource(compileContext, evalCtx, GetStringValue(_resourceName, evalCtx), SubResourceType, load, this);
		}

		/// <summary>The element this one wraps: its first child element, else the resource set on it.</summary>
		public ValdazaElement GetSubElement(ProgCompileContext compileContext, ProgEvalContext evalCtx, bool load)
		{
			foreach (object c in Children)
				if (c is ValdazaElement) return (ValdazaElement) c;
			return _resource as ValdazaElement;
		}

		public virtual void CompileExpressionAfterThis(ProgCompileContext compileContext) { }
		public virtual bool isIgnoreChildAtDesignTime() { return false; }
		public virtual bool isIgnoreSearch() { return false; }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_resourceName = Compile("resource", _resourceName, compileContext);
			_dataSource = Compile("datasource", _dataSource, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			return base.PropagateOperationToExpression(operation, parameter) && operation.ApplyTo(GetExpression(_resourceName), parameter)
				&& operation.ApplyTo(GetExpression(_dataSource), parameter);
		}

		public static ValdazaResource GetResource(ProgCompileContext compileContext, ProgEvalContext evalCtx, object name, string resourceType, bool load, object from)
		{
			string n = name as string ?? GetStringValue(name, evalCtx);
			return compileContext == null ? null : compileContext.GetResource(resourceType, n);
		}

		private static ValdazaElement Named(ProgCompileContext compileContext, ProgEvalContext evalCtx, object name, ValdazaElement from)
		{
			string n = name as string ?? GetStringValue(name, evalCtx);
			ValdazaRenderElement r = from as ValdazaRenderElement;
			return n == null || r == null ? null : r.SearchElementByName(compileContext, evalCtx, n);
		}

		public static ValdazaElement GetOutputControl(ProgCompileContext compileContext, ProgEvalContext evalCtx, object name, ValdazaElement from) { return Named(compileContext, evalCtx, name, from); }
		public static ValdazaElement GetSourceControl(ProgCompileContext compileContext, ProgEvalContext evalCtx, object name, ValdazaElement from) { return Named(compileContext, evalCtx, name, from); }
		public static ValdazaElement GetPopupInControl(ProgCompileContext compileContext, ProgEvalContext evalCtx, object name, ValdazaElement from) { return Named(compileContext, evalCtx, name, from); }
		public static ValdazaElement GetPopupOutControl(ProgCompileContext compileContext, ProgEvalContext evalCtx, object name, ValdazaElement from) { return Named(compileContext, evalCtx, name, from); }
	}
}
