// The container of a row's preview template, in the form of GridEXCellTemplate: GridEXRow instantiates the table's
// PreviewRowTemplate in it, and the table's markup parser takes the template from its PreviewRowTemplate property.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	[ToolboxItem(false), ParseChildren(true, "PreviewRowTemplate"), PersistChildren(false)]
	public class GridEXPreviewRowTemplate : WebControl, INamingContainer
	{
		private GridEXRow row;
		private ITemplate templateValue;

		public GridEXPreviewRowTemplate() : base()
		{
		}

		internal GridEXPreviewRowTemplate(GridEXRow row) : this()
		{
			this.row = row;
			this.ID = "PreviewRowTemplate";
		}

		protected override HtmlTextWriterTag TagKey
		{
			get { return HtmlTextWriterTag.Div; }
		}

		/// <summary>
		/// The row whose preview this container shows.
		/// </summary>
		public GridEXRow Row
		{
			get { return this.row; }
		}

		/// <summary>
		/// The template given in markup.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), PersistenceMode(PersistenceMode.InnerProperty), DefaultValue(null)]
		public ITemplate PreviewRowTemplate
		{
			get { return this.templateValue; }
			set { this.templateValue = value; }
		}
	}
}
