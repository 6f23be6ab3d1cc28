namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

    /// <summary>Type d&apos;inclusion de code Html</summary>
	public enum ValdazaIncludeModeEnum : byte
	{

		/// <remarks/>
		[EnumMemberSqlValue("standard")]
		STANDARD = 1,

		/// <remarks/>
		[EnumMemberSqlValue("subsection")]
		SUBSECTION = 2,
	}
}
