// Stand-in for the server's renderer: walks elements and calls their render hooks in order; writes no markup (the device layer is not rebuilt).
using System;
using System.Collections;
using System.Collections.Generic;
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
	public class RenderEngine
	{
		public void Render(RenderingContext ctx, ValdazaRenderElement page)
		{
			ctx.BeginRender();
			RenderElement(ctx, page, false, null, new HostContainer(), false);
			ctx.EndRender();
		}

		public void RenderMainResource(RenderingContext ctx, object resource) { RenderElement(ctx, resource, false, null, new HostContainer(), false); }

		/// <summary>BeginRender and BeginRefresh, then the children unless BeginRender's result skips them, then EndRefresh and EndRender.</summary>
		public void RenderElement(RenderingContext ctx, object element, bool contextChange, DeviceElement deviceElement, HostContainer parentHostContainer, bool refresh)
		{
			ValdazaRenderElement e = element as ValdazaRenderElement;
			if (e == null || !e.GetConditionResult(ctx.EvalContext)) return;
			DeviceElement de = deviceElement ?? new DeviceElement();
			HostControl hc = new HostControl(e);
			if (parentHostContainer != null) parentHostContainer.Controls.Add(hc);
			ctx.AddLog("begin " + e);
			ValdazaRenderResult r = e.BeginRender(ctx, de, hc, parentHostContainer, contextChange);
			e.BeginRefresh(ctx, de, hc, parentHostContainer, true);
			if (r != ValdazaRenderResult.ValdazaOkSkip && r != ValdazaRenderResult.NextChild)
			{
				HostContainer inner = new HostContainer();
				foreach (object c in e.Children) RenderElement(ctx, c, false, null, inner, refresh);
			}
			e.EndRefresh(ctx, de, hc, parentHostContainer, true);
			e.EndRender(ctx, de, hc, parentHostContainer);
			ctx.AddLog("end " + e);
		}

		public object GetDeviceLayout(RenderingContext ctx, object layoutType) { return null; }

		public OutputPackage GetOutputPackage(string language) { return new OutputPackage(); }

		/// <summary>Stand-in for the server's package of device classes of an output language: it has none.</summary>
		public class OutputPackage
		{
			public object NewInstance(string className, object[] args) { return null; }
		}
	}
}
