using System.ComponentModel;
using System.Windows.Forms.Design;

namespace Janus.Windows.EditControls.Design
{
    /// <summary>
    /// Control designer for the edit controls: while the control sizes itself (AutoSize), it can be
    /// moved but not resized.
    /// </summary>
    public class BaseEditControlDesigner : ControlDesigner
    {
        public override SelectionRules SelectionRules
        {
            get
            {
                PropertyDescriptor autoSize = TypeDescriptor.GetProperties(Component)["AutoSize"];
                if (autoSize != null && (bool)autoSize.GetValue(Component))
                    return SelectionRules.Visible | SelectionRules.Moveable;
                return base.SelectionRules;
            }
        }
    }
}
