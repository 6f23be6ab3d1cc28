/*
 * Cell tooltip choices where Default is 1, so zero names no member.
 */
namespace Janus.Web.GridEX
{
	public enum CellToolTip
	{
		Default = 0x00000001,
		NoToolTip = 0x00000002,
		UseCellToolTipText = 0x00000003,
		UseHeaderToolTip = 0x00000004
	}
}
