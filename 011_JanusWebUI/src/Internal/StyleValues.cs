/*
 * Constants that the style code names:
 * the CSS values given to UIFormatStyle.BackgroundRepeat, Cursor, VerticalAlign and Position, and the attribute names under
 * which UIFormatStyle writes its properties in its style strings (the markup names of the properties).
 */
namespace Janus.Web.UI.Internal
{
	internal static class ImageRepeat
	{
		internal const string RepeatX = "repeat-x";
		internal const string RepeatY = "repeat-y";
		internal const string RepeatNoRepeat = "no-repeat";
	}

	internal static class VerticalAlign
	{
		internal const string Middle = "middle";
	}

	internal static class Position
	{
		internal const string Relative = "relative";
	}

	internal static class StyleMetaAttributes
	{
		internal const string BackgroundColor = "BackColor";
		internal const string BackgroundImage = "BackgroundImage";
		internal const string BackgroundPosition = "BackgroundPosition";
		internal const string BackgroundRepeat = "BackgroundRepeat";
		internal const string BorderBottom = "BorderBottom";
		internal const string BorderLeft = "BorderLeft";
		internal const string BorderRight = "BorderRight";
		internal const string BorderTop = "BorderTop";
		internal const string Cursor = "Cursor";
		internal const string Font = "Font-Names";
		internal const string FontBold = "Font-Bold";
		internal const string FontItalic = "Font-Italic";
		internal const string FontSize = "Font-Size";
		internal const string FontStrikeout = "Font-Strikeout";
		internal const string FontUnderline = "Font-Underline";
		internal const string ForeColor = "ForeColor";
		internal const string Height = "Height";
		internal const string Padding = "Padding";
		internal const string Position = "Position";
		internal const string TextAlign = "TextAlign";
		internal const string Top = "Top";
		internal const string VerticalAlign = "VerticalAlign";
		internal const string Width = "Width";
	}
}

namespace Janus.Web.UI
{
	internal static class Cursors
	{
		internal const string Default = "default";
	}
}
