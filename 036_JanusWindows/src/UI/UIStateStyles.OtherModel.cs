// ApplyInheritableStyles of 036 UIStateStyles.cs as the first commit holds it: written against a format style's
// HasInheritableStyle and ApplyInheritableStyle, which no part has; nothing calls it. The project leaves this file
// out of the build.
namespace Janus.Windows.UI
{
    public partial class UIStateStyles
    {
        internal UIStateStyles ApplyInheritableStyles(UIStateStyles parentStyle)
        {
            UIStateStyles res = new UIStateStyles(this);
            if (!parentStyle.SelectedFormatStyle.HasInheritableStyle())
            {
                res._selectedFormatStyle = res.SelectedFormatStyle.ApplyInheritableStyle(parentStyle.SelectedFormatStyle);
            }
            if (!parentStyle.PressedFormatStyle.HasInheritableStyle())
            {
                res._pressedFormatStyle = res.PressedFormatStyle.ApplyInheritableStyle(parentStyle.PressedFormatStyle);
            }
            if (!parentStyle.DisabledFormatStyle.HasInheritableStyle())
            {
                res._disabledFormatStyle = res.DisabledFormatStyle.ApplyInheritableStyle(parentStyle.DisabledFormatStyle);
            }
            if (!parentStyle.FormatStyle.HasInheritableStyle())
            {
                res._formatStyle = res.FormatStyle.ApplyInheritableStyle(parentStyle.FormatStyle);
            }
            if (!parentStyle.HotFormatStyle.HasInheritableStyle())
            {
                res._hotFormatStyle = res.HotFormatStyle.ApplyInheritableStyle(parentStyle.HotFormatStyle);
            }
            return res;
        }
    }
}
