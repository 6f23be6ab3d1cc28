/*
 * Exposes the owned TextBox instance and a read-write flag that controls whether the default menu
 * is used.
 */
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Defines a control owner of a TextBox instance and provides default property and methods handling.
    /// </summary>
    public interface ITextBoxOwner
    {
        TextBox TextBoxControl { get; }

        bool UseDefaultMenu { get; set; }

    }
}
