namespace Janus.Web.Common
{
	/// <summary>
	/// Represents a field.
	/// </summary>
	public interface IJanusField
	{
		IJanusFieldOwner Owner
		{
			get;
		}
	}
}
