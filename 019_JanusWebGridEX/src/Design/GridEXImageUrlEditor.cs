// Design-time editor of the grid's image URL properties (named in [Editor] by its properties): the framework's image
// URL editor, as the grid's other image properties use directly.
using System.Web.UI.Design;

namespace Janus.Web.GridEX.Design
{
	public class GridEXImageUrlEditor : ImageUrlEditor
	{
	}
}
