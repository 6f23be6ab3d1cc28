/*
 * Column content kinds from Text (1) to Button (7), so zero is unnamed.
 */
namespace Janus.Web.GridEX
{
	public enum ColumnType
	{
		Text = 0x00000001,
		Image = 0x00000002,
		ImageAndText = 0x00000003,
		CheckBox = 0x00000004,
		Template = 0x00000005,
		Link = 0x00000006,
		Button = 0x00000007
	}
}
