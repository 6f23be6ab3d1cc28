/*
 * Delegate for the sizing-cards event, receiving a SizingCardsEventArgs argument.
 */
namespace Janus.Windows.GridEX
{
	public delegate void SizingCardsEventHandler(object sender, SizingCardsEventArgs e);
}
