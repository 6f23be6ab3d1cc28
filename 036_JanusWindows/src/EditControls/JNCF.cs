using System.Drawing.Design;

namespace Janus.Windows.EditControls
{
    /// <summary>
    /// Defines an interface for controls whose look is driven by a visual style manager.
    /// </summary>
    internal interface IStyleManagerClient
    {
        /// <summary>
        /// Gets the color for the flat border.
        /// </summary>
        System.Drawing.Color FlatBorderColor { get; }
        
        /// <summary>
        /// Called when the style of the control changes.
        /// </summary>
        void OnControlStyleChanged();
    }
}
