/*
 * Hierarchical grouping modes where AllRowsKeepHierarchy (3) is obsolete, so any use draws a
 * compiler warning.
 */
using System;

namespace Janus.Web.GridEX
{
	public enum HierarchicalGroupMode
	{
		ParentRows = 0x00000001,
		AllRows = 0x00000002,
		[Obsolete("That option is not longer supported by the control")]
		AllRowsKeepHierarchy = 0x00000003
	}
}
