/*
 * Hierarchy modes in which ParentChildTable (1) and SelfTable (3) are obsolete and hidden from
 * designers, beside their replacements UseChildTables (2) and SelfReferencing (4).
 */
using System;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	public enum HierarchicalMode
	{
		[Browsable(false)]
		[Obsolete("'ParentChildTable' mode is obsolete. Use 'UseChildTables' mode instead.")]
		ParentChildTable = 0x00000001,
		UseChildTables = 0x00000002,
		[Browsable(false)]
		[Obsolete("'SelfTable' mode is obsolete. Use 'SelfReferencing' mode instead.")]
		SelfTable = 0x00000003,
		SelfReferencing = 0x00000004,
		/// <summary>
		/// SelfReferencingChildList (5) has no obsolete counterpart.
		/// </summary>
		SelfReferencingChildList = 0x00000005
	}
}
