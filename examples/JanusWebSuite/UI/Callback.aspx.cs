using System;
using System.Web.UI;
using Janus.Web.UI.Callback;

namespace JanusWebSuite.UI
{
	// One callback instance: the Name box. A callback from it ("ControlCallback:0", as the client sends
	// it) renders the Greeting and Requests labels again with the posted name; without scripts the
	// Greet button posts the page and gives the same labels.
	public partial class CallbackPage : Page
	{
		protected void Page_Init(object sender, EventArgs e)
		{
			UICallbackInstance instance = new UICallbackInstance();
			instance.Key = "NameChanged";
			instance.ControlID = "Name";
			instance.UpdateContentOnCallback = false;
			foreach (string id in new[] { "Greeting", "Requests" })
			{
				UICallbackUpdatableControl control = new UICallbackUpdatableControl();
				control.ControlID = id;
				instance.UpdatableControls.Add(control);
			}
			Callbacks.CallbackInstances.Add(instance);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Greeting.Text = Name.Text.Length == 0 ? "Nobody to greet." : "Hello, " + Name.Text + ".";
			Requests.Text = IsCallback ? "Rendered by a callback." : IsPostBack ? "Rendered by a postback." : "Rendered by a GET.";
		}
	}
}
