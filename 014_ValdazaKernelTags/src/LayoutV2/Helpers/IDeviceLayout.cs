namespace Valdaza.Kernel.Tags.LayoutV2.Helpers
{
    using Valdaza.Kernel.Core.CoreElements;
    using Valdaza.Kernel.Core.Render;
    public interface IDeviceLayout : IBaseDeviceLayout
    {


        // Summary:
        //     Surcharge la fonction de base pour &eacute;valuer le filtre avant d&rsquo;effectuer
        //     le rendu. Le r&eacute;sultat de l&rsquo;&eacute;valuation de l&rsquo;expression
        //     est stock&eacute; dans le contexte d&rsquo;ex&eacute;cution.
        // Parameters:
        //   mayRender:
        //     Indicateur g&eacute;n&eacute;r&eacute; par le &quot;host&quot; qui d&eacute;termine
        //     la faisabilit&eacute; du &quot;rendu&quot; courant
        //
        // Returns:
        //     r&eacute;sultat du traitement
        int BeginElementRendering(RenderingContext ctx, ValdazaRenderElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo);
        //
        // Summary:
        //     Fin du rendu d&rsquo;un &eacute;l&eacute;ment.
        // Parameters:
        //   mayRender:
        //     Indicateur g&eacute;n&eacute;r&eacute; par le &quot;host&quot; qui d&eacute;termine
        //     la faisabilit&eacute; du &quot;rendu&quot; courant
        void EndElementRendering(RenderingContext ctx, ValdazaRenderElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo);
        // Summary:
        //     D&eacute;but d&rsquo;une section.
        // Parameters:
        //   elm:
        //     The ELM.
        //
        //   hostControl:
        //     The host control.
        //
        //   contextChange:
        //     true to context change.
        //
        //   mayRender:
        //     Indicateur g&eacute;n&eacute;r&eacute; par le &quot;host&quot; qui d&eacute;termine
        //     la faisabilit&eacute; du &quot;rendu&quot; courant
        void BeginSection(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo);
        // Summary:
        //     Fin d&rsquo;une section.
        // Parameters:
        //   elm:
        //     The ELM.
        //
        //   hostControl:
        //     The host control.
        //
        //   contextChange:
        //     true to context change.
        //
        //   mayRender:
        //     Indicateur g&eacute;n&eacute;r&eacute; par le &quot;host&quot; qui d&eacute;termine
        //     la faisabilit&eacute; du &quot;rendu&quot; courant
        void EndSection(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo);
        // Summary:
        //     D&eacute;but d&rsquo;un &eacute;l&eacute;ment zone. D&eacute;clench&eacute;
        //     par le &quot;host control&quot;
        // Parameters:
        //   ctx:
        //     Contexte d&rsquo;ex&eacute;cution
        //
        //   elm:
        //     &eacute;l&eacute;ment de type &quot;zone&quot;
        void BeginZone(RenderingContext ctx, ValdazaRenderElement elm, string zoneName, int delimiterType, ZoneDesc desc, LayoutRenderingInfo layoutRenderingInfo);
        // Summary:
        //     Fin d&rsquo;un &eacute;l&eacute;ment zone. D&eacute;clench&eacute; par le
        //     &quot;host control&quot;
        // Parameters:
        //   ctx:
        //     Contexte d&rsquo;ex&eacute;cution
        //
        //   elm:
        //     &eacute;l&eacute;ment de type &quot;zone&quot;
        void EndZone(RenderingContext ctx, ValdazaRenderElement elm, string zoneName, int delimiterType, ZoneDesc desc, LayoutRenderingInfo layoutRenderingInfo);
        // Summary:
        //     D&eacute;but d&rsquo;un layout.
        // Parameters:
        //   elm:
        //     The ELM.
        //
        //   hostControl:
        //     The host control.
        //
        //   contextChange:
        //     true to context change.
        //
        //   mayRender:
        //     Indicateur g&eacute;n&eacute;r&eacute; par le &quot;host&quot; qui d&eacute;termine
        //     la faisabilit&eacute; du &quot;rendu&quot; courant
        void BeginLayout(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo);
        // Summary:
        //     Fin d&rsquo;un layout.
        // Parameters:
        //   elm:
        //     The ELM.
        //
        //   hostControl:
        //     The host control.
        //
        //   contextChange:
        //     true to context change.
        //
        //   mayRender:
        //     Indicateur g&eacute;n&eacute;r&eacute; par le &quot;host&quot; qui d&eacute;termine
        //     la faisabilit&eacute; du &quot;rendu&quot; courant
        void EndLayout(RenderingContext ctx, ValdazaRenderContainerElement elm, HostControl hostControl, HostContainer parentHostContainer, bool contextChange, bool mayRender, LayoutRenderingInfo layoutRenderingInfo);
    }
}
