using System;
using System.Collections;
using System.Windows.Forms;
using Janus.Windows.UI;
using System.ComponentModel.Design;

namespace Janus.Windows.EditControls
{
	/// <summary>
	/// Compares two <see cref="UIComboBoxItem"/> objects' Text property. 
	/// </summary>
	internal class JNSBF : IComparer
	{
		internal JNSBF()
		{
		}

		public int Compare(object x, object y)
		{
			if (!(x is UIComboBoxItem) || !(y is UIComboBoxItem)) 
				throw new InvalidOperationException();

			// Case-sensitive comparison of item text
			string a = ((UIComboBoxItem)x).Text;
			string b = ((UIComboBoxItem)y).Text;

			return a.CompareTo(b);
		}
	}

	/// <summary>
	/// Compares two <see cref="UIComboBoxItem"/> objects' Index property. 
	/// </summary>
	internal class JNSBG : IComparer
	{
		internal JNSBG()
		{
		}

		public int Compare(object x, object y)
		{
			if (!(x is UIComboBoxItem) || !(y is UIComboBoxItem)) 
				throw new InvalidOperationException();

			// Comparison of item index
			int a = ((UIComboBoxItem)x)._index;
			int b = ((UIComboBoxItem)y)._index;

			return a.CompareTo(b);
		}
	}
}
