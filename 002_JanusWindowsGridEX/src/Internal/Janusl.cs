/*
 * Paints the header selector in place of the Janusat base cell whenever item.agp.UseHeaderSelector
 * is set. The check state comes from Janusu.b over item.q(). A separate selector style provider
 * decides which of three Janusc.a drawing variants is used.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal class Janusl : Janusat
    {
        private Janusae selectorStyleProvider;

        internal Janusl(Janusq owner, Janusae styleProvider, Janusae selectorStyle) : base(owner, styleProvider)
        {
            this.selectorStyleProvider = selectorStyle;
        }

        internal override void a(System.Drawing.Graphics graphics, Janusac item, GridEXFormatStyle formatStyle, System.Drawing.Rectangle bounds, bool firstFlag, bool secondFlag)
        {
            // Nothing is drawn when a(bounds) reports true, and that check comes before the
            // UseHeaderSelector test.
            if (a(bounds))
            {
                return;
            }
            if (!item.agp.UseHeaderSelector)
            {
                base.a(graphics, item, formatStyle, bounds, firstFlag, secondFlag);
                return;
            }
            TriState checkState = TriState.False;
            // The state is True only when Janusu.b returns 0. Otherwise it stays False, so
            // Indeterminate is never produced here.
            if (Janusu.b(item.q(), true, null, true) == 0)
            {
                checkState = TriState.True;
            }
            // The variant is chosen by selectorStyleProvider, not by adx. Only the Office2003
            // variant receives adx.a() colours, while the first two variants receive the agh and
            // agi flags.
            if (selectorStyleProvider.adw == Janus.Windows.GridEX.VisualStyle.Office2003)
            {
                Janus.Windows.GridEX.EditControls.Janusc.a(graphics, bounds, adx.a(), checkState, true, item.agh, item.agi);
                return;
            }
            if (selectorStyleProvider.b)
            {
                Janus.Windows.GridEX.EditControls.Janusc.a(graphics, bounds, checkState, item.agh, item.agi, true);
                return;
            }
            Janus.Windows.GridEX.EditControls.Janusc.a(graphics, bounds, checkState, true);
        }
    }
}
