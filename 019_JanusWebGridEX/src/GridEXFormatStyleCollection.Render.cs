// The grid's internal styles (GridEX.InternalFormatStyles) that its tables prepare for a rendering: each table keeps
// the styles it works out under keys made from its own key, and reads them back by key.
namespace Janus.Web.GridEX
{
	public partial class GridEXFormatStyleCollection
	{
		/// <summary>
		/// Keeps the style under its key, in place of a style kept earlier under the same key. The style keeps its
		/// owner: the collection only holds it for the rendering.
		/// </summary>
		internal void KeepStyle(GridEXFormatStyle style)
		{
			for (int i = this.InnerList.Count - 1; i >= 0; i--)
			{
				if (string.CompareOrdinal(((GridEXFormatStyle)this.InnerList[i]).Key, style.Key) == 0)
				{
					this.InnerList.RemoveAt(i);
				}
			}
			this.InternalAdd(style);
		}

		/// <summary>
		/// Forgets the styles kept under keys that begin with the given table key.
		/// </summary>
		internal void RemoveTableStyles(string tableKey)
		{
			for (int i = this.InnerList.Count - 1; i >= 0; i--)
			{
				string key = ((GridEXFormatStyle)this.InnerList[i]).Key;
				if (key != null && key.StartsWith(tableKey, System.StringComparison.Ordinal))
				{
					this.InnerList.RemoveAt(i);
				}
			}
		}
	}
}
