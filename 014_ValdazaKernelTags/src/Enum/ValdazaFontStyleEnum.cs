namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

    // Summary:
    //     Liste des valeurs de l&apos;attribut StyleAttribType de la feuille de style
    public enum ValdazaFontStyleEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("normal")]
        NORMAL = 1,

        /// <remarks/>
        [EnumMemberSqlValue("italic")]
        ITALIC = 2,
    }
}
