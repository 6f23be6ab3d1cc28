/*
 * Contract exposing a GridEXRow, its GridEXTable, an untyped Items list and a rectangle mapping
 * through GetItemRect.
 */
using System.Drawing;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	internal interface JNSBP
	{
		GridEXRow GridEXRow { get; }
		
        Rectangle GetItemRect(Rectangle rect);

		GridEXTable Table { get; }

		IList Items { get; }
	}
}
