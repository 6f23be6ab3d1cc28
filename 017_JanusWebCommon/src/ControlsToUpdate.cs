// The controls whose HTML a control sends back with
// its callback response, so that the page can replace them (see JanusCallBack.UpdateControls).
using System.Collections;
using System.Web.UI;

namespace Janus.Web.Common
{
	public class ControlsToUpdate : CollectionBase
	{
		public Control this[int index]
		{
			get { return (Control)List[index]; }
		}

		public int Add(Control control)
		{
			return List.Add(control);
		}

		public void Remove(Control control)
		{
			List.Remove(control);
		}

		public bool Contains(Control control)
		{
			return List.Contains(control);
		}
	}
}
