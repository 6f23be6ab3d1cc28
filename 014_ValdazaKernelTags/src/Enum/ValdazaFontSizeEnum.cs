namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

    // Summary:
    //     Liste des valeurs de l&apos;attribut SizeAttribType de la feuille de style
    [EnumSqlType(typeof(string))]
    public enum ValdazaFontSizeEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("xx-small")]
        XX_SMALL = 1,

        /// <remarks/>
        [EnumMemberSqlValue("x-small")]
        X_SMALL = 2,

        /// <remarks/>
        [EnumMemberSqlValue("small")]
        SMALL = 3,

        /// <remarks/>
        [EnumMemberSqlValue("medium")]
        MEDIUM = 4,

        /// <remarks/>
        [EnumMemberSqlValue("large")]
        LARGE = 5,

        /// <remarks/>
        [EnumMemberSqlValue("x-large")]
        X_LARGE = 6,

        /// <remarks/>
        [EnumMemberSqlValue("xx-large")]
        XX_LARGE = 7,
    }

}
