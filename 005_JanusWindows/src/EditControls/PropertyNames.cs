// The layout property names UIComboBoxItem and UIComboBoxItemCollection write and read. Each name is the property it
// stores, as in the other layouts.
namespace Janus.Windows.EditControls
{
	internal class PropertyNames
	{
		internal const string Image = "Image";
		internal const string ImageIndex = "ImageIndex";
		internal const string Text = "Text";
		internal const string TextType = "TextType";
		internal const string IndentLevel = "IndentLevel";
		internal const string Value = "Value";
		internal const string Item = "Item";
	}
}
