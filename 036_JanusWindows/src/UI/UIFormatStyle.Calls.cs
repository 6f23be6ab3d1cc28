// Callers in all three parts use UIFormatStyle's helpers under other names (`a`, ForeBrush, ctw, czo); each
// member here hands on to the method of the same signature and job, so no job is written twice.
using System.Drawing;
using Janus.Windows.Common;

namespace Janus.Windows.UI
{
    public partial class UIFormatStyle
    {
        internal Brush a(Rectangle backgroundrectangle)
        {
            return this.GetBackgroundBrush(backgroundrectangle);
        }

        internal UIFormatStyle a(UIFormatStyle targetFormatStyle)
        {
            return this.ApplyTo(targetFormatStyle);
        }

        internal Color a(bool selected, bool hasFocus, JanusColorScheme colorScheme)
        {
            return this.GetHighlightColor(selected, hasFocus, colorScheme);
        }

        internal Brush ForeBrush
        {
            get { return this.GetForegroundBrush(); }
        }

        // Called on a style once its painting or measuring is done (005 names it ctw, 036 czo).
        internal void ctw()
        {
            this.DisposeInternal();
        }

        internal void czo()
        {
            this.DisposeInternal();
        }
    }
}
