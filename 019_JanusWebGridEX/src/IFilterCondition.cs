/*
 * Exposes a read-only GridEXFilterCondition from any implementing type.
 */
namespace Janus.Web.GridEX
{
	public interface IFilterCondition
	{
		GridEXFilterCondition FilterCondition
		{
			get;
		}
	}
}
