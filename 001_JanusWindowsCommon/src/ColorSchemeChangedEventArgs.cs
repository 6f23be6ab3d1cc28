using System;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Event data for the <see cref="VisualStyleManager.ColorSchemeChanged" /> event.
    /// </summary>
    public class ColorSchemeChangedEventArgs : EventArgs
    {
        private readonly JanusColorScheme colorScheme;

        /// <summary>
        /// Creates a new instance of <see cref="ColorSchemeChangedEventArgs" />.
        /// </summary>
        /// <param name="colorScheme"><see cref="JanusColorScheme" /> that changed.</param>
        internal ColorSchemeChangedEventArgs(JanusColorScheme colorScheme)
            : base()
        {
            this.colorScheme = colorScheme;
        }

        /// <summary>
        /// Gets the color scheme.
        /// </summary>
        public JanusColorScheme ColorScheme
        {
            get { return this.colorScheme; }
        }
    }
}
