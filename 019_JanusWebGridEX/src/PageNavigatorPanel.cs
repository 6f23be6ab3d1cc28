/*
 * Lists the kinds of panel a page navigator can contain, as an internal enumeration.
 */
namespace Janus.Web.GridEX
{
	internal enum PageNavigatorPanel
	{
		/// <summary>
		/// Values count up by one from zero, so each is a separate code, not a combinable bit flag.
		/// </summary>
		Base = 0x00000000,
		Empty = 0x00000001,
		ItemCount = 0x00000002,
		NextPage = 0x00000003,
		PageSelectorDropDown = 0x00000004,
		PageSizeSelectorDropDown = 0x00000005,
		PreviousPage = 0x00000006,
		NextBlock = 0x00000007,
		PreviousBlock = 0x00000008,
		Template = 0x00000009,
		PageSelectorSlide = 0x0000000A
	}
}
