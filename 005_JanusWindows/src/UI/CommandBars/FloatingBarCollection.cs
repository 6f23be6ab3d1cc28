/*
 * Keeps the floating bar forms of a command manager and finds one by BarName. Names are compared
 * case-insensitively under the invariant culture.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Globalization;
using Janus.Windows.UI;
using Janus.Windows.UI.Internal;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.UI.CommandBars
{
	#region FloatingBarCollection

	/// <summary>
	/// Implements a collection of floating bars.
	/// </summary>
	internal class FloatingBarCollection : System.Collections.CollectionBase
	{
		#region Fields

		private UICommandManager commandManager;
		#endregion

		#region Operations

		public void Add(FloatingBarForm floatingBar)
		{
			base.List.Add(floatingBar);
		}

		public void Remove(FloatingBarForm floatingBar)
		{
			// The Contains check turns removal of an absent form into a no-op, because
			// CollectionBase's Remove throws for an item it does not hold. Dispose in
			// FloatingBarForm depends on this.
			if (base.List.Contains(floatingBar))
			{
				base.List.Remove(floatingBar);
			}
		}

		public FloatingBarForm this[string name]
		{
			get
			{
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				foreach (FloatingBarForm floatingBar in base.List)
				{
					// Returns the first match in insertion order, or null when nothing matches. A
					// null name matches only a form whose BarName is also null.
					if (string.Compare(floatingBar.BarName, name, true, invariantCulture) == 0)
					{
						return floatingBar;
					}
				}
				return null;
			}
		}

		#endregion
	}
	#endregion
}
