namespace Janus.Windows.UI
{
    // The popup menu and the command bar ask whether a style sets anything under a().
    public partial class UIFormatStyle
    {
        internal bool a()
        {
            return this.IsEmpty();
        }

        // The text colour (empty when the text is transparent) and the font to draw with, as the bar,
        // the buttons and the floating window read them.
        internal System.Drawing.Color czq()
        {
            return this.GetForeColorWithAlpha();
        }

        internal System.Drawing.Color dhb()
        {
            return this.GetForeColorWithAlpha();
        }

        internal System.Drawing.Font dha(System.Drawing.Font inheritedFont)
        {
            return this.GetRenderingFont(inheritedFont);
        }
    }
}
