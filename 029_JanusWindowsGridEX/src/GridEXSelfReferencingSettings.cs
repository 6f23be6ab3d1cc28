// The self-referencing (tree) settings of a table. No part holds this class; written from its callers (begun).
using Janus.Data;

namespace Janus.Windows.GridEX
{
	public class GridEXSelfReferencingSettings : JanusSelfReferencingSettingsBase
	{
		internal GridEXSelfReferencingSettings(GridEXTable table) : base(table)
		{
		}
	}
}
