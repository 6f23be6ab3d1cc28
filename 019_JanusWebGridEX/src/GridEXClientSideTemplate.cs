/*
 * Holds a template that is taken from the markup's inner content into ClientSideTemplate. The
 * panel writes no wrapping element of its own.
 */
namespace Janus.Web.GridEX {
	using System.ComponentModel;
	using System.Drawing.Design;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Janus.Web.GridEX.Design;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;

	/// <summary>
	/// This class is used internally to apply a client side template to the JavaScript client objects.
	/// </summary>
	[ToolboxItem(false)]
	[ParseChildren(true,"ClientSideTemplate")]
	[PersistChildren(false)]
	public class GridEXClientSideTemplate: Panel, INamingContainer {

		public GridEXClientSideTemplate() {
		}

		[DefaultValue(null), PersistenceMode(PersistenceMode.InnerProperty)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public ITemplate ClientSideTemplate {
			get{
				return _clientSideTemplate;
			}
			set{
				_clientSideTemplate = value;
			}
		}

		/// <summary>
		/// Left empty so the panel emits no begin tag. With RenderEndTag also empty, the contents
		/// render without a surrounding element.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer) {
		}

		public override void RenderEndTag(HtmlTextWriter writer) {
		}

		private ITemplate _clientSideTemplate;
	}
}
