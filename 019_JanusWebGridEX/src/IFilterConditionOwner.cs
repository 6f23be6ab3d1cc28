/*
 * Read-only GridEXTable access, hidden from IntelliSense by EditorBrowsable(Never).
 */
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IFilterConditionOwner
	{
		GridEXTable Table
		{
			get;
		}
	}
}
