/*
 * Lists font weights: four keywords at byte values 1 to 4, then the numeric weights 100 to 900 at
 * values 5 to 13.
 */
namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

    /// <summary>
    /// Unlike ValdazaFontSizeEnum, it carries no EnumSqlType attribute. The byte value is not the
    /// weight itself: FIX400 is 8 but maps to the string "400", so read the weight from the
    /// attribute string rather than the number.
    /// </summary>
    public enum ValdazaFontWeightEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("bold")]
        BOLD = 1,

        /// <remarks/>
        [EnumMemberSqlValue("bolder")]
        BOLDER = 2,

        /// <remarks/>
        [EnumMemberSqlValue("lighter")]
        LIGHTER = 3,

        /// <remarks/>
        [EnumMemberSqlValue("normal")]
        NORMAL = 4,

        /// <remarks/>
        [EnumMemberSqlValue("100")]
        FIX100 = 5,

        /// <remarks/>
        [EnumMemberSqlValue("200")]
        FIX200 = 6,

        /// <remarks/>
        [EnumMemberSqlValue("300")]
        FIX300 = 7,

        /// <remarks/>
        [EnumMemberSqlValue("400")]
        FIX400 = 8,

        /// <remarks/>
        [EnumMemberSqlValue("500")]
        FIX500 = 9,

        /// <remarks/>
        [EnumMemberSqlValue("600")]
        FIX600 = 10,

        /// <remarks/>
        [EnumMemberSqlValue("700")]
        FIX700 = 11,

        /// <remarks/>
        [EnumMemberSqlValue("800")]
        FIX800 = 12,

        /// <remarks/>
        [EnumMemberSqlValue("900")]
        FIX900 = 13,
    }

}
