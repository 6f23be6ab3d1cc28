using System.Windows.Forms;
using Janus.Windows.UI.StatusBar;

namespace Janus.Windows.UI.StatusBar
{
    /// <summary>
    /// Specifies different kinds of panels.
    /// </summary>
    public enum StatusBarPanelType
    {
        /// <summary>
        /// A normal panel with text.
        /// </summary>
        Item,
        /// <summary>
        /// A panel which contains a control.
        /// </summary>
        ControlContainer,
        /// <summary>
        /// A panel which shows progress.
        /// </summary>
        ProgressBar,
        /// <summary>
        /// A toggle key panel.
        /// </summary>
        ToggleKeyState,
    }

    /// <summary>
    /// Specifies valid toggle key values.
    /// </summary>
    public enum ToggleKeyValue
    {
        /// <summary>
        /// NumLock key.
        /// </summary>
        NumLock = 0,
        /// <summary>
        /// CapsLock key.
        /// </summary>
        CapsLock = 1,
        /// <summary>
        /// Ins key.
        /// </summary>
        Insert = 2,
        /// <summary>
        /// ScrollLock key.
        /// </summary>
        ScrollLock = 3,
    }
}
