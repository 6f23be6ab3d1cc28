// Stand-in for the server's element that holds rendered children.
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
	public class ValdazaRenderContainerElement : ValdazaRenderActionElement
	{
		public new class Factory : ValdazaRenderActionElement.Factory
		{
			public Factory(string name, string valdazaTagName, string valdazaTagPrefix, Type tp) : base(name, valdazaTagName, valdazaTagPrefix, tp) { }
		}

		public ValdazaRenderContainerElement(Factory factory, object parent) : base(factory, parent) { }

		public virtual bool ShouldSetVisibility { get { return true; } }

		/// <summary>The nearest layout resource above this element.</summary>
		public ValdazaResource GetLayoutResource(RenderingContext ctx)
		{
			for (object p = this; p != null; p = p is ValdazaElement ? ((ValdazaElement) p).Parent : null)
			{
				ValdazaResource r = p as ValdazaResource;
				if (r != null && r.ResourceType == ValdazaResourceStrings.LAYOUT_RESOURCE) return r;
			}
			return null;
		}

		public ValdazaResource GetLayoutResource(ProgCompileContext compileContext, bool load) { return GetLayoutResource((RenderingContext) null); }
	}
}
