// Stand-in for the server's element that takes part in rendering: the render hooks and the common display attributes.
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
	public class ValdazaRenderElement : ValdazaConditionalElement
	{
		public new class Factory : ValdazaConditionalElement.Factory
		{
			public readonly UbiValdazaProperty IdProperty;
			public readonly UbiValdazaProperty ClassProperty;

			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp)
			{
				IdProperty = new UbiValdazaProperty(this, "id", "id", UbiString.DefaultDomain, ValdazaExpressionModeEnum.STATIC);
				ClassProperty = new UbiValdazaProperty(this, "class", "class", UbiString.DefaultDomain, ValdazaExpressionModeEnum.Expression);
			}
		}

		private object _class;
		private object _width;
		private object _height;

		public ValdazaRenderElement(Factory factory, object parent) : base(factory, parent) { }

		/// <summary>The id of the element: its name.</summary>
		public string Id { get { return Name; } set { Name = value; } }
		public string Class { get { return Format(_class); } set { _class = Parse(value); } }
		public string CssStyle { get; set; }
		public string Width { get { return Format(_width); } set { _width = Parse(value); } }
		public string Height { get { return Format(_height); } set { _height = Parse(value); } }

		public string GetClass(ProgEvalContext ctx) { return GetStringValue(_class, ctx); }
		public string GetWidth(ProgEvalContext ctx) { return GetStringValue(_width, ctx); }
		public string GetHeight(ProgEvalContext ctx) { return GetStringValue(_height, ctx); }
		public string GetWidth() { return Format(_width); }
		public string GetHeight() { return Format(_height); }

		protected override void CompileExpression(ProgCompileContext compileContext)
		{
			base.CompileExpression(compileContext);
			_class = Compile("class", _class, compileContext);
			_width = Compile("width", _width, compileContext);
			_height = Compile("height", _height, compileContext);
		}

		public override bool PropagateOperationToExpression(UbiOperation operation, UbiOperationParameter parameter)
		{
			return base.PropagateOperationToExpression(operation, parameter) && operation.ApplyTo(GetExpression(_class), parameter)
				&& operation.ApplyTo(GetExpression(_width), parameter) && operation.ApplyTo(GetExpression(_height), parameter);
		}

		public virtual ValdazaRenderResult BeginRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange)
		{
			return ValdazaRenderResult.ContinueWithBody;
		}

		public virtual ValdazaRenderResult EndRender(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer)
		{
			return ValdazaRenderResult.OK;
		}

		public virtual ValdazaRenderElement BeginRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh) { return this; }
		public virtual ValdazaRenderElement EndRefresh(RenderingContext ctx, DeviceElement elm, HostControl hostControl, HostContainer parentHostContainer, bool firstRefresh) { return this; }
		public virtual bool DirectRefresh() { return false; }

		public ValdazaElement SearchElementByName(ProgCompileContext compileContext, ProgEvalContext evalCtx, string name)
		{
			for (object p = this; p is ValdazaElement; p = ((ValdazaElement) p).Parent)
			{
				ValdazaElement found = Find((ValdazaElement) p, name);
				if (found != null) return found;
			}
			return null;
		}

		private static ValdazaElement Find(ValdazaElement e, string name)
		{
			if (e.Name == name) return e;
			foreach (object c in e.Children)
			{
				ValdazaElement r = c is ValdazaElement ? Find((ValdazaElement) c, name) : null;
				if (r != null) return r;
			}
			return null;
		}
	}
}
