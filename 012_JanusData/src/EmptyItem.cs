/*
 * A placeholder item whose ToString returns an empty string.
 */
namespace Janus.Data
{
	#region EmptyItem

	internal class EmptyItem
	{
		public override string ToString()
		{
			return "";
		}
	}
	#endregion
}
