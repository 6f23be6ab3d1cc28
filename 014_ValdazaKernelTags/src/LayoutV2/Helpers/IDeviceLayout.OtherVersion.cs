/*
 * Declares the callbacks a device layout receives when a zone opens and closes, with the zone
 * name, delimiter flags, zone description and current layout rendering state.
 */
using System;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;




namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    public interface IDeviceLayout: IBaseDeviceLayout
    {
        

        void BeginZone(RenderingContext ctx, ValdazaRenderElement elm, String zoneName, int delimiterType, ZoneDesc desc, LayoutRenderingInfo layoutRenderingInfo);
        void EndZone(RenderingContext ctx, ValdazaRenderElement elm, String zoneName, int delimiterType, ZoneDesc desc, LayoutRenderingInfo layoutRenderingInfo);
    }
}
