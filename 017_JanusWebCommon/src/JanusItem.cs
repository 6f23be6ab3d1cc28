namespace Janus.Web.Common
{
	/// <summary>
	/// A markup element that only groups the tags inside it; the control that parses it keeps nothing of it.
	/// </summary>
	public class JanusItem
	{
	}
}
