// A stored scheme entry: a scheme item id with the CSS class that replaces it, given in markup (parsed by JNSAA) or
// by StoredSchemeItemsList.Add; GridEX reads it into its SchemeItems.
namespace Janus.Web.GridEX
{
	public class StoredSchemeItem
	{
		private int useID;
		private string css;

		public StoredSchemeItem()
		{
			this.css = string.Empty;
		}

		public StoredSchemeItem(int id, string css)
		{
			this.useID = id;
			this.css = css;
		}

		/// <summary>
		/// The id of the scheme item this entry replaces.
		/// </summary>
		public int UseID
		{
			get { return this.useID; }
			set { this.useID = value; }
		}

		/// <summary>
		/// The CSS class used for the scheme item.
		/// </summary>
		public string CSS
		{
			get { return this.css; }
			set { this.css = value; }
		}
	}
}
