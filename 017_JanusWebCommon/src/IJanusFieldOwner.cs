using System.Collections;

namespace Janus.Web.Common
{
	/// <summary>
	/// Represents an object model that owns IJanusField objects.
	/// </summary>
	public interface IJanusFieldOwner
	{
		IList StoredFilterConditions
		{
			get;
		}
	
		IJanusFilterCondition FilterCondition
		{
			get;
			set;
		}
	}
}
