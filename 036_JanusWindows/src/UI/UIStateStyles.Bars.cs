namespace Janus.Windows.UI
{
    // The bars, the floating window and the buttons overlay state styles under a(), as UIFormatStyle's a() overlays
    // a format style.
    public partial class UIStateStyles
    {
        internal UIStateStyles a(UIStateStyles stateStyles)
        {
            return this.Merge(stateStyles);
        }

        // The bar paints a command with its own state styles only when they set something.
        internal bool IsEmpty
        {
            get { return !this.ShouldSerialize(); }
        }

        // A paint pass frees the state styles it merged under a().
        internal void a()
        {
            this.Dispose();
        }
    }
}
