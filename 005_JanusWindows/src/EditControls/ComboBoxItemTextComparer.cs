/*
 * Orders combo box items by their Text using culture-sensitive string comparison, and throws
 * InvalidOperationException when either argument is null or is not a UIComboBoxItem.
 */
using System.Collections;

namespace Janus.Windows.EditControls
{

    internal class ComboBoxItemTextComparer : IComparer
    {

        public int Compare(object x, object y)
        {
            if (!(x is UIComboBoxItem) || !(y is UIComboBoxItem)) {
                throw new System.InvalidOperationException();
            }
            string xs = ((UIComboBoxItem)x).Text;
            string ys = ((UIComboBoxItem)y).Text;
            return xs.CompareTo(ys);
        }
    }
}
