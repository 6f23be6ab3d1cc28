namespace Janus.Web.Common
{
	/// <summary>
	/// Represents a stored filter.
	/// </summary>
	public interface IJanusStoredFilter
	{
		IJanusFilterCondition FilterCondition
		{
			get;
			set;
		}

		IJanusFieldOwner Owner
		{
			get;
		}

		string Key
		{
			get;
			set;
		}

		string Description
		{
			get;
			set;
		}
	}
}
