using System.Drawing.Design;

namespace Janus.Windows.UI.CommandBars
{
    internal delegate void CommandBarInternalEventHandler(object sender, JNSBJ e);

    /// <summary>
    /// Defines methods of a class that contains UICommandBar objects in a UICommandManager object.
    /// </summary>
    internal interface ICommandBarOwner
    {
        /// <summary>
        /// Gets if the UICommandBars are being loaded.
        /// </summary>
        bool IsInitializing { get; }
        
        /// <summary>
        /// Called when a UICommandBar is added to the collection.
        /// </summary>
        /// <param name="toolBar">The UICommandBar that was added.</param>
        void OnBarAdded(UICommandBar toolBar);
        
        /// <summary>
        /// Called when a UICommandBar is removed from the collection.
        /// </summary>
        /// <param name="toolBar">The UICommandBar that was removed.</param>
        void OnBarRemoved(UICommandBar toolBar);
        
        /// <summary>
        /// Invalidates the owner so that it is repainted.
        /// </summary>
        void Invalidate();
        
        /// <summary>
        /// Gets the UICommandManager object associated with this collection.
        /// </summary>
        /// <returns>The UICommandManager object.</returns>
        UICommandManager GetCommandManagerOwner();
    }
}
