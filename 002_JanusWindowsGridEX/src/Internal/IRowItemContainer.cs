/*
 * Contract for a container of untyped items tied to a GridEXRow and table, with a
 * rectangle-mapping method.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
    internal interface IRowItemContainer
    {
        GridEXRow GridEXRow { get; }

        Rectangle GetItemRect(Rectangle rect);

        GridEXTable Table { get;}

        System.Collections.IList Items { get; }
    }
}
