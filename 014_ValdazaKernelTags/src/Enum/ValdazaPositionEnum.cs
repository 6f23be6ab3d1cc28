namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;
    // Summary:
    //     Liste des valeurs de l&apos;attribut PositiontAttribType de la feuille de style
    [EnumSqlType(typeof(string))]
    public enum ValdazaPositionEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("fix")]
        FIXED = 1,

        /// <remarks/>
        [EnumMemberSqlValue("absolute")]
        ABSOLUTE = 2,

        /// <remarks/>
        [EnumMemberSqlValue("relative")]
        RELATIVE = 3,
    }

}
