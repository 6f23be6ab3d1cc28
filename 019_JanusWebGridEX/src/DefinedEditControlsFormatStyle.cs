/*
 * Internal keys, 1 to 6, for the styles of built-in editor parts such as up/down buttons and the
 * combo editor.
 */
namespace Janus.Web.GridEX
{
	internal enum DefinedEditControlsFormatStyle
	{
		DropDownButton = 0x00000001,
		UpDownButtons = 0x00000002,
		UpDownButtonUp = 0x00000003,
		UpDownButtonDown = 0x00000004,
		NumericEditBoxContainer = 0x00000005,
		ComboBoxEditor = 0x00000006
	}
}
