using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
		/// <summary>
		/// Stores the position directly, without the moves of the other columns that the Position setter does
		/// (the column collection calls it while it shifts its columns itself).
		/// </summary>
		internal void SetPosition(int position)
		{
			this.ViewState["ColIndex"] = position;
		}

		/// <summary>
		/// The raw value of the column in the row, or null when the row has no value for it.
		/// </summary>
		internal object SafeGetValue(GridEXRow row)
		{
			try
			{
				return this.GetValue(row);
			}
			catch
			{
				return null;
			}
		}
	}
}
