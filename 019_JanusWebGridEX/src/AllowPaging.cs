/*
 * Paging choices where Allways (2) is hidden from property browsers and marked obsolete, and
 * Always (3) takes its place.
 */
using System;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	public enum AllowPaging
	{
		Automatic = 0x00000001,
		[Browsable(false)]
		[Obsolete("'Allways' option is obsolete. Use 'Always' option instead.")]
		Allways = 0x00000002,
		Always = 0x00000003,
		Never = 0x00000004,
		Custom = 0x00000005
	}
}
