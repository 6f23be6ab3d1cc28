/*
 * Represents the text part of a UIComboBase as static text inside the combo's accessibility tree.
 * It is named by the combo's current text and placed at its TextBoxBounds converted to screen
 * coordinates.
 */
using System.Windows.Forms;
using Janus.Windows.EditControls;
using System.Drawing;
using System.Drawing.Design;

namespace Janus.Windows.UI
{
    internal class ComboTextAccessibleObject : AccessibleObject
    {
        UIComboBase comboBox;

        public ComboTextAccessibleObject(UIComboBase comboBox)
        {
            this.comboBox = comboBox;
        }

        public override AccessibleObject Parent
        {
            get
            {
                return comboBox.AccessibilityObject;
            }
        }

        public override AccessibleRole Role
        {
            get
            {
                return AccessibleRole.StaticText;
            }
        }

        public override string Name
        {
            get
            {
                // An empty Text is still returned; only null falls back to the base name.
                if (comboBox.Text != null)
                    return  comboBox.Text;
               
               return base.Name;
            }
            set
            {
                // Setting the name goes to the base object and does not change the combo's Text.
                base.Name = value;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                if (comboBox != null)
                {
                    Rectangle bounds = comboBox.TextBoxBounds;
                    return new Rectangle(this.comboBox.PointToScreen(bounds.Location), bounds.Size);
                }

                return base.Bounds;
            }
        }

    }
}
