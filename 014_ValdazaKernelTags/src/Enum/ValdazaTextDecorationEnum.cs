namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

    // Summary:
    //     Liste des valeurs de l&apos;attribut FontUnderlineAttribType de la feuille de
    //     style XML d&eacute;crivant les attributs communs des composants
	public enum ValdazaTextDecorationEnum : byte
	{

		/// <remarks/>
		[EnumMemberSqlValue("none")]
		None = 1,

		/// <remarks/>
		[EnumMemberSqlValue("underline")]
		Underline = 2,

		/// <remarks/>
		[EnumMemberSqlValue("line-through")]
        LienThrough = 3,
	}

}
