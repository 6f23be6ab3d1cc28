/*
 * Holds the outcome of a panel drop calculation as internal fields, with the constructor setting
 * defaults for dock state and preview.
 */
using System.Drawing;

namespace Janus.Windows.UI.Dock.Internal
{
    #region Drop Information Helper Class

    /// <summary>
    /// Contains all information related to a drop inside a panel.
    /// </summary>
    public class PanelDropInfo
    {
        internal PanelDockState _dockState;
        internal UIPanelBase _dropContainerPanel;
        internal Rectangle _dropIndicatorRectangle;
        internal PanelDockStyle _dropToDock;
        internal PanelGroupStyle _dropToGroup;
        internal int _dropIndex;
        internal bool _insertAfter;
        internal Rectangle _previewRectangle;
        internal bool _showPreview;

        /// <summary>
        /// Starts as a docked drop with preview shown and an empty preview rectangle; the container
        /// stays null, the index 0 and _insertAfter false until assigned.
        /// </summary>
        internal PanelDropInfo()
        {
            _previewRectangle = Rectangle.Empty;
            _dockState = PanelDockState.Docked;
            _showPreview = true;
        }
    }

    #endregion
}
