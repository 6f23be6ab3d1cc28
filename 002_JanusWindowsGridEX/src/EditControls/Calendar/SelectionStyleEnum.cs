/*
 * Three selection modes: Single is 0, Range is 1, Free is 2.
 */
using System;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal enum SelectionStyleEnum
    {
        Single,
        Range,
        Free
    }
}
