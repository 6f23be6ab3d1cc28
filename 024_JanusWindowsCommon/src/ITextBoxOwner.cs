/*
 * Contract for controls that expose a read-only TextBox and a read-write UseDefaultMenu flag.
 */
using System.Windows.Forms;

namespace Janus.Windows.Common
{
    /// <summary>
    /// Defines a control that owns a text box.
    /// </summary>
    public interface ITextBoxOwner
    {
        TextBox TextBoxControl { get; }

        bool UseDefaultMenu { get; set; }
    }
}
