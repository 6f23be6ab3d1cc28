namespace Janus.Windows.Common
{
    /// <summary>
    /// Represents the method that handles a change of a color scheme.
    /// </summary>
    public delegate void ColorSchemeChangedEventHandler(object sender, ColorSchemeChangedEventArgs e);
}
