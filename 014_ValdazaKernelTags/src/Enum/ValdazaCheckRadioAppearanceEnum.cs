/*
 * Lists check and radio appearances as byte values 1 to 7, each paired with a lowercase string,
 * for example STAR = 7 with "star".
 */
namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;
    /// <summary>
    /// EnumSqlType(typeof(string)) declares the string form as the SQL type.
    /// </summary>
    [EnumSqlType(typeof(string))]
    public enum ValdazaCheckRadioAppearanceEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("normal")]
        NORMAL = 1,

        /// <remarks/>
        [EnumMemberSqlValue("radio")]
        RADIO = 2,

        /// <remarks/>
        [EnumMemberSqlValue("check")]
        CHECK = 3,

        /// <remarks/>
        [EnumMemberSqlValue("cross")]
        CROSS = 4,

        /// <remarks/>
        [EnumMemberSqlValue("diamond")]
        DIAMOND = 5,

        /// <remarks/>
        [EnumMemberSqlValue("square")]
        SQUARE = 6,

        /// <remarks/>
        [EnumMemberSqlValue("star")]
        STAR = 7,
    }
}
