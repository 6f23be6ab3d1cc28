/*
 * Adapts IDeviceLayout for device layouts that ignore host information. Each host-aware method
 * drops hostControl, parentHostContainer, contextChange and mayRender and calls the shorter
 * abstract overload, which subclasses implement. BeginZone and EndZone already match the interface
 * signatures, so their abstract declarations implement the interface directly. A subclass
 * therefore supplies eight abstract methods and gets the full IDeviceLayout surface.
 */
using System;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;


namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public abstract class IDeviceNotHostLayout : IDeviceLayout
    {
        /// <summary>
        /// These run in place of the host-aware members, so any decision a subclass makes has to
        /// come from ctx, the element or layoutRenderingInfo, since the host arguments are not
        /// passed on.
        /// </summary>
        public abstract int BeginElementRendering(RenderingContext ctx, ValdazaRenderElement elm, LayoutRenderingInfo layoutRenderingInfo);
        public abstract void EndElementRendering(RenderingContext ctx, ValdazaRenderElement elm, LayoutRenderingInfo layoutRenderingInfo);
        public abstract void BeginSection(RenderingContext ctx, ValdazaRenderContainerElement elm, LayoutRenderingInfo layoutRenderingInfo);
        public abstract void EndSection(RenderingContext ctx, ValdazaRenderContainerElement elm, LayoutRenderingInfo layoutRenderingInfo);
        public abstract void BeginLayout(RenderingContext ctx, ValdazaRenderContainerElement elm, LayoutRenderingInfo layoutRenderingInfo);
        public abstract void EndLayout(RenderingContext ctx, ValdazaRenderContainerElement elm, LayoutRenderingInfo layoutRenderingInfo);
        /// <summary>
        /// The zone callbacks need no forwarding overloads because the interface passes them no
        /// host arguments.
        /// </summary>
        public abstract void BeginZone(RenderingContext ctx, ValdazaRenderElement elm, String zoneName, int delimiterType, ZoneDesc desc, LayoutRenderingInfo layoutRenderingInfo);
        public abstract void EndZone(RenderingContext ctx, ValdazaRenderElement elm, String zoneName, int delimiterType, ZoneDesc desc, LayoutRenderingInfo layoutRenderingInfo);


        /// <summary>
        /// The subclass result is returned unchanged, so a value such as Baselayout.RET_STOP_RENDER
        /// reaches LayoutManager's caller as is.
        /// </summary>
        public int BeginElementRendering(RenderingContext ctx, ValdazaRenderElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo)
        {
            return BeginElementRendering(ctx, elm, layoutRenderingInfo);
        }
        /// <summary>
        /// EndElementRendering and the section and layout members below forward the same way and
        /// return nothing.
        /// </summary>
        public void EndElementRendering(RenderingContext ctx, ValdazaRenderElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo)
        {
            EndElementRendering(ctx, elm, layoutRenderingInfo);
        }
        public void BeginSection(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo)
        {
            BeginSection(ctx, elm, layoutRenderingInfo);
        }
        public void EndSection(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo)
        {
            EndSection(ctx, elm, layoutRenderingInfo);
        }
        public void BeginLayout(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo)
        {
            BeginLayout(ctx, elm, layoutRenderingInfo);
        }
        public void EndLayout(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo)
        {
            EndLayout(ctx, elm, layoutRenderingInfo);
        }

        

    }

}
