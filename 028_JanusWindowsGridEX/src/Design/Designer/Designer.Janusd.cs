/*
 * Bit flags for designer item features, so values can be combined; All (63) is the OR of all six
 * single-bit values.
 */
using System;

namespace Janus.Windows.GridEX.Design.Designer {
    [Flags]
    internal enum DesignerItemFeatures {
        None = 0, 
        Path = 1, 
        DataMember = 2, 
        NestedDataMemberName = 4, 
        Caption = 8, 
        Image = 16, 
        GroupingEnabled = 32, 
        All = 63, 
    }
}
